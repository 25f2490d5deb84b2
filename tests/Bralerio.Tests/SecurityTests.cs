/*
 * Checks the Security helpers without a database. Each string encrypt/decrypt pair must round-trip
 * and must change when the key changes. The 256 stream and file functions must round-trip and
 * produce the same cipher as each other.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using Bralerio.Shared;

public class SecurityTests
{
    private readonly Security security = new Security();

    [Fact]
    public void StringFunctionsRoundTripAndDependOnTheKey()
    {
        string text = "Folio 1234 / ₹ 5,000";
        foreach (var (encrypt, decrypt) in new (Func<string, string, string>, Func<string, string, string>)[] {
            (security.Encrypt, security.Decrypt), (security.Encrypt64, security.Decrypt64), (security.Encrypt256, security.Decrypt256) })
        {
            string cipher = encrypt("vmgold", text);
            Assert.NotEqual(text, cipher);
            Assert.Equal(text, decrypt(" VMGOLD ", cipher)); // keys are trimmed and upper-cased
            Assert.NotEqual(cipher, encrypt("other", text));
        }
        // Encrypt and Encrypt64 give identical output for the same key and text, while Encrypt256
        // differs.
        Assert.Equal(security.Encrypt("k", text), security.Encrypt64("k", text));
        Assert.NotEqual(security.Encrypt("k", text), security.Encrypt256("k", text));
    }

    [Fact]
    public void StreamAndFileFunctionsRoundTrip()
    {
        // A few thousand bytes ending in a marker, so a lost or padded tail would show in the
        // round trip.
        byte[] data = Encoding.UTF8.GetBytes(new string('x', 2500) + "end");
        MemoryStream cipher = security.EncryptStream256("key", new MemoryStream(data));
        Assert.NotEqual(data, cipher.ToArray());
        Assert.Equal(data, security.DecryptStream256("key", cipher).ToArray());

        string plain = Path.GetTempFileName(), encrypted = plain + ".enc", decrypted = plain + ".dec";
        File.WriteAllBytes(plain, data);
        security.EncryptFile256("key", plain, encrypted);
        security.DecryptFile256("key", encrypted, decrypted);
        // The file cipher matches the stream cipher for the same key and data, so the output is
        // repeatable.
        Assert.Equal(cipher.ToArray(), File.ReadAllBytes(encrypted));
        Assert.Equal(data, File.ReadAllBytes(decrypted));

        // A missing file surfaces as a plain Exception carrying this message.
        var error = Assert.Throws<Exception>(() => security.OpenFile(plain + ".none", FileMode.Open, FileAccess.Read));
        Assert.Contains("File does not exists", error.Message);
    }
}
