/*
 * Encrypts and decrypts strings, streams and files under a caller-supplied text key. Encrypt,
 * Decrypt and their 64 wrappers use DES with an 8-byte key from GetByteKeys64. The 256 methods use
 * RijndaelManaged with a 24-byte key from GetByteKeys256, and each algorithm is paired with its
 * own fixed IV field. Ciphertext strings are Base64 text of the encrypted UTF-8 bytes, so a value
 * only decrypts with the same algorithm and key that produced it. The file methods open both files
 * through OpenFile and pass the whole input through the stream methods in memory.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Security;
using System.Security.Cryptography;

namespace Bralerio.Shared
{
	internal class Security
	{
		/// <summary>
		/// Sixteen bytes, matching Rijndael's default 128-bit block; changing it stops earlier 256
		/// ciphertext from decrypting.
		/// </summary>
		private byte[] VECTOR_IV_256 ={119, 1, 31, 192, 232, 241, 57, 145, 120, 60, 57, 141, 114, 135, 139, 182};
		/// <summary>
		/// Appended to the caller's key in GetByteKeys256 to fill it out before it is cut to 24
		/// characters.
		/// </summary>
		private string SEED_KEY_BASE = "REPLACE_WITH_SEED_KEY_24";
		/// <summary>
		/// Eight bytes, matching the DES block size, used by Encrypt and Decrypt.
		/// </summary>
		private byte[] VECTOR_IV_64 = {170, 187, 204, 221, 238, 255, 18, 120};

		internal Security()
		{
		}

		#region " Private Key Functions " 
		/// <summary>
		/// Trims and upper-cases the key, so " abc " and "ABC" give the same key, then appends
		/// SEED_KEY_BASE and keeps the first 24 characters. "ABC" becomes those three letters
		/// followed by the seed's first 21 characters. A null key throws at Trim, and non-ASCII
		/// characters give a UTF-8 byte count that Rijndael can reject as a key size.
		/// </summary>
		private byte[] GetByteKeys256(string strKey)
		{
			UTF8Encoding nUTEncoding = null;
			byte[] arrByteKeys = null;
			
			try
			{
				nUTEncoding = new UTF8Encoding();

				strKey = strKey.Trim().ToUpper();
				strKey += SEED_KEY_BASE;
				strKey = strKey.Substring(0, 24);
		
				arrByteKeys = nUTEncoding.GetBytes(strKey);

				return arrByteKeys;
			}
			catch
			{
				throw;
			}
			finally
			{
				nUTEncoding = null;
			}
		}

		/// <summary>
		/// Pads with spaces or cuts to exactly 8 characters: "abc" becomes "ABC" plus five spaces,
		/// "longkeyvalue" becomes "LONGKEYV", and an empty key becomes eight spaces. Non-ASCII
		/// characters make the result longer than the 8 bytes DES accepts.
		/// </summary>
		private byte[] GetByteKeys64(string strKey)
		{
			UTF8Encoding nUTEncoding = null;
			byte[] arrByteKeys = null;
			
			try
			{
				nUTEncoding = new UTF8Encoding();

				strKey = strKey.Trim().ToUpper();
				strKey = strKey.PadRight(8, ' ');
				strKey = strKey.Substring(0, 8);

				arrByteKeys = nUTEncoding.GetBytes(strKey);

				return arrByteKeys;
			}
			catch
			{
				throw;
			}
			finally
			{
				nUTEncoding = null;
			}
		}
		#endregion


		#region Pseudo functions
		/// <summary>
		/// Output is the same DES Base64 text as Encrypt, so Decrypt or Decrypt64 can read it.
		/// </summary>
		internal string Encrypt64(string strKey, string strString)
		{
			try
			{
				return this.Encrypt(strKey, strString);
			}
			catch
			{
				throw;
			}
		}
		
		internal string Decrypt64(string strKey, string strString)
		{
			try
			{
				return this.Decrypt(strKey, strString);
			}
			catch
			{
				throw;
			}
		}
		
		#endregion
		
		#region "Public 64 Bit Functions"
		/// <summary>
		/// Uses the provider's default CBC mode and PKCS7 padding, so an empty string still yields
		/// one 8-byte block, 12 Base64 characters. FlushFinalBlock must run before ToArray, or the
		/// padded last block is missing.
		/// </summary>
		internal string Encrypt(string strKey, string strString)
		{
			UTF8Encoding  nUtf8Encoding =  null;			
			Byte[] arrKeys = null;
			Byte[] arrBytToBeEncrypted = null;
			MemoryStream memoryStream = null;
			CryptoStream objCryptoStrem = null;
			SymmetricAlgorithm objDataEncryption = null;
			string strEncryptedString = "";
			
			try 
			{
				arrKeys = GetByteKeys64(strKey);
				nUtf8Encoding = new UTF8Encoding();
				arrBytToBeEncrypted = nUtf8Encoding.GetBytes(strString);
				memoryStream = new MemoryStream();
           
				objDataEncryption = new DESCryptoServiceProvider();
				objCryptoStrem = new CryptoStream(memoryStream, objDataEncryption.CreateEncryptor(arrKeys, VECTOR_IV_64), CryptoStreamMode.Write);
                
				objCryptoStrem.Write(arrBytToBeEncrypted, 0, arrBytToBeEncrypted.Length);
				objCryptoStrem.FlushFinalBlock();

				strEncryptedString = Convert.ToBase64String(memoryStream.ToArray());

				return strEncryptedString;
			}
			catch
			{
				throw;
			}
			finally
			{
				nUtf8Encoding = null;
				arrKeys = null;
				arrBytToBeEncrypted = null;
				memoryStream = null;
				objDataEncryption = null;
				objCryptoStrem = null;
			}
		}

		/// <summary>
		/// Pushes the decoded bytes through a decrypting write-mode CryptoStream into memoryStream.
		/// Text that is not Base64 throws at FromBase64String, and a wrong key or damaged data
		/// normally throws a CryptographicException at FlushFinalBlock when the padding fails to
		/// check.
		/// </summary>
		internal string Decrypt(string strKey, string strString)
		{
			UTF8Encoding  nUtf8Encoding =  null;			
			Byte[] arrKeys = null;
			Byte[] arrBytes;
			MemoryStream memoryStream = null;
			string strDecryptedString = "";
			SymmetricAlgorithm objDataEncryption = null;
			CryptoStream objCryptoStrem = null;

			try 
			{	
				arrKeys = GetByteKeys64(strKey);
				nUtf8Encoding =  new UTF8Encoding();
				arrBytes = Convert.FromBase64String(strString);
				memoryStream = new MemoryStream();

				objDataEncryption = new DESCryptoServiceProvider();
				objCryptoStrem = new CryptoStream(memoryStream, objDataEncryption.CreateDecryptor(arrKeys, VECTOR_IV_64), CryptoStreamMode.Write);
                    
                    
				objCryptoStrem.Write(arrBytes, 0, arrBytes.Length);
				objCryptoStrem.FlushFinalBlock();
				strDecryptedString = nUtf8Encoding.GetString(memoryStream.ToArray());

				return strDecryptedString;
			}
			catch
			{
				throw;
			}
			finally
			{
				nUtf8Encoding = null;
				arrKeys = null;
				arrBytes = null;
				memoryStream = null;
				objDataEncryption = null;
				objCryptoStrem = null;
			}
		}

		#endregion


		#region "Public 256 Bit Functions"


		#region "String Functions"
		/// <summary>
		/// Output length is the UTF-8 length rounded up to the next multiple of 16, with a full
		/// extra block when it is already a multiple. For example, 20 bytes become 32 bytes, which
		/// is 44 Base64 characters.
		/// </summary>
		internal string Encrypt256(string strKey, string strString)
		{
			UTF8Encoding  nUtf8Encoding =  null;			
			Byte[] arrKeys = null;
			Byte[] arrBytToBeEncrypted = null;
			MemoryStream memoryStream = null;
			CryptoStream objCryptoStrem = null;
			string strEncryptedString = "";
			SymmetricAlgorithm objDataEncryption;
			
			try 
			{
				arrKeys = GetByteKeys256(strKey);
				nUtf8Encoding = new UTF8Encoding();
				arrBytToBeEncrypted = nUtf8Encoding.GetBytes(strString);
				memoryStream = new MemoryStream();
           
				objDataEncryption = new RijndaelManaged();
				objCryptoStrem = new CryptoStream(memoryStream, objDataEncryption.CreateEncryptor(arrKeys, VECTOR_IV_256), CryptoStreamMode.Write);
                
				objCryptoStrem.Write(arrBytToBeEncrypted, 0, arrBytToBeEncrypted.Length);
				objCryptoStrem.FlushFinalBlock();

				strEncryptedString = Convert.ToBase64String(memoryStream.ToArray());

				return strEncryptedString;
			}
			catch
			{
				throw;
			}
			finally
			{
				nUtf8Encoding = null;
				arrKeys = null;
				arrBytToBeEncrypted = null;
				memoryStream = null;
				objDataEncryption = null;
				objCryptoStrem = null;
			}
		}


		/// <summary>
		/// Reads only text made by Encrypt256 with the same key; DES text from Encrypt normally
		/// throws at FlushFinalBlock here.
		/// </summary>
		internal string Decrypt256(string strKey, string strString)
		{
			UTF8Encoding  nUtf8Encoding =  null;			
			Byte[] arrKeys = null;
			Byte[] arrBytes;
			MemoryStream memoryStream = null;
			string strDecryptedString = "";
			CryptoStream objCryptoStrem = null;
			SymmetricAlgorithm objDataEncryption = null;

			try 
			{	
				arrKeys = GetByteKeys256(strKey);
				nUtf8Encoding =  new UTF8Encoding();
				arrBytes = Convert.FromBase64String(strString);
				memoryStream = new MemoryStream();

				objDataEncryption = new RijndaelManaged();
				objCryptoStrem = new CryptoStream(memoryStream, objDataEncryption.CreateDecryptor(arrKeys, VECTOR_IV_256), CryptoStreamMode.Write);
                    
				objCryptoStrem.Write(arrBytes, 0, arrBytes.Length);
				objCryptoStrem.FlushFinalBlock();
				strDecryptedString = nUtf8Encoding.GetString(memoryStream.ToArray());

				return strDecryptedString;
			}
			catch
			{
				throw;
			}
			finally
			{
				nUtf8Encoding = null;
				arrKeys = null;
				arrBytes = null;
				memoryStream = null;
				objDataEncryption = null;
				objCryptoStrem = null;
			}
		}
		#endregion


		#region "Stream Functions"
		/// <summary>
		/// Rewinds inputStream, so it must be seekable and is encrypted whole whatever its
		/// position. The returned stream is left positioned at its end, so callers use ToArray or
		/// WriteTo, or reset Position before reading. The CryptoStream is left open because closing
		/// it would also close tempMemStream.
		/// </summary>
		internal MemoryStream EncryptStream256(string strKey, Stream inputStream)
		{
			Byte[] arrKeys = null;
			MemoryStream tempMemStream = null;
			Byte[] Buff = null;
			int intReadCount = 0;
			SymmetricAlgorithm objDataEncryption = null;
			CryptoStream objCryptoStream = null;

			Buff = new Byte[1000];
			
			try 
			{
				arrKeys = GetByteKeys256(strKey);
				tempMemStream = new MemoryStream();
           
				objDataEncryption = new RijndaelManaged();
				objCryptoStream = new CryptoStream(tempMemStream, objDataEncryption.CreateEncryptor(arrKeys, VECTOR_IV_256), CryptoStreamMode.Write);

				inputStream.Position = 0;
				while ((intReadCount = inputStream.Read(Buff, 0, 1000)) > 0)
				{
					objCryptoStream.Write(Buff, 0, intReadCount);
				}
				// Writes the final padded block; without it the encrypted data would lose its
				// tail.
				objCryptoStream.FlushFinalBlock();
				tempMemStream.Flush();

				return tempMemStream;
			}
			catch
			{
				throw;
			}
			finally
			{
				arrKeys = null;
				objDataEncryption = null;
				objCryptoStream = null;
				Buff = null;
			}
		}

		/// <summary>
		/// Mirrors EncryptStream256. A wrong key or truncated input surfaces at FlushFinalBlock,
		/// after earlier blocks were already written to tempMemStream.
		/// </summary>
		internal MemoryStream DecryptStream256(string strKey, Stream inputStream)
		{
			Byte[] arrKeys = null;
			Byte[] Buff;
			int intReadCount = 0;
			CryptoStream objCryptoStrem = null;
			MemoryStream tempMemStream = null;
			SymmetricAlgorithm objDataEncryption = null;

			Buff = new Byte[1000];

			try 
			{	
				arrKeys = GetByteKeys256(strKey);
				tempMemStream = new MemoryStream();

				objDataEncryption = new RijndaelManaged();
				objCryptoStrem = new CryptoStream(tempMemStream, objDataEncryption.CreateDecryptor(arrKeys, VECTOR_IV_256), CryptoStreamMode.Write);

				inputStream.Position = 0;
				while ((intReadCount = inputStream.Read(Buff, 0, 1000)) > 0)
				{
					objCryptoStrem.Write(Buff, 0, intReadCount);
				}
				objCryptoStrem.FlushFinalBlock();
				tempMemStream.Flush();
				
				return tempMemStream;
			}
			catch
			{
				throw;
			}
			finally
			{
				objDataEncryption = null;
				objCryptoStrem = null;
				arrKeys = null;
				Buff = null;
			}
		}
		#endregion


		#region "File Functions"
		/// <summary>
		/// Only FileMode.Open is checked beforehand, turning a missing file into a plain Exception;
		/// FileMode.Create creates or truncates the file. The caller owns the returned stream and
		/// must close it.
		/// </summary>
		internal Stream OpenFile(string fileName, FileMode fileMode, FileAccess fileAccess)
		{
			Stream stream = null;
			FileInfo fileInfo = null;

			try
			{
				fileInfo = new FileInfo(fileName);

                if (!fileInfo.Exists && (fileMode == FileMode.Open))
                {
                    throw new Exception("System exception occured in Security. File does not exists.");
                }

                stream = new FileStream(fileName, fileMode, fileAccess);
				return stream;
			}
			catch
			{
				throw;
			}
			finally
			{
				fileInfo = null;
			}
		}

		/// <summary>
		/// The output file is created or truncated before encryption starts, so a failure leaves it
		/// empty, and the finally block closes both files on every path. The same name for input
		/// and output fails, because the read stream shares only reading and the write open throws
		/// an IOException.
		/// </summary>
		internal void EncryptFile256(string strKey, string fileNameInput, string fileNameOutput)
		{
			Stream inputStream = null, outputStream = null;
			MemoryStream memOutputStream = null;

			try
			{
				inputStream = this.OpenFile(fileNameInput, FileMode.Open, FileAccess.Read);
				outputStream = this.OpenFile(fileNameOutput, FileMode.Create, FileAccess.Write);
				
				memOutputStream = this.EncryptStream256(strKey, inputStream);
				memOutputStream.WriteTo(outputStream);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (inputStream != null) inputStream.Close();
				if (outputStream != null) outputStream.Close();
				memOutputStream = null;
			}
		}

		/// <summary>
		/// Same flow as EncryptFile256; a wrong key makes DecryptStream256 throw and leaves the new
		/// output file empty.
		/// </summary>
		internal void DecryptFile256(string strKey, string fileNameInput, string fileNameOutput)
		{
			Stream inputStream = null, outputStream = null;
			MemoryStream memOutputStream = null;

			try
			{
				inputStream = this.OpenFile(fileNameInput, FileMode.Open, FileAccess.Read);
				outputStream = this.OpenFile(fileNameOutput, FileMode.Create, FileAccess.Write);

				memOutputStream = this.DecryptStream256(strKey, inputStream);
				memOutputStream.WriteTo(outputStream);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (inputStream != null) inputStream.Close();
				if (outputStream != null) outputStream.Close();
				memOutputStream = null;
			}
		}
		#endregion

		#endregion
	}
}
