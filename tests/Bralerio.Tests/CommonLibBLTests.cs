/*
 * Tests two helpers of the business logic that need no database rows: the e-mail validator, which
 * must accept a whole list split by semicolons and commas, and the file helpers that write an
 * error log and create and delete files and directories, including repeated calls on paths that
 * already exist or are already gone.
 */
using System;
using System.IO;
using Xunit;
using Bralerio.AppServices.BusinessLogic.VMGold;

public class CommonLibBLTests
{
    private readonly CommonLibBusinessLogic logic = new CommonLibBusinessLogic(Db.Lib());

    [Fact]
    public void IsValidEmailAddressChecksEveryAddressOfTheList()
    {
        Assert.True(logic.IsValidEmailAddress("amit.shah@shah.co.in"));
        Assert.True(logic.IsValidEmailAddress("a@shah.in;b@rao.in,c@[10.0.0.1]"));
        // A blank string passes, so input with no address at all is accepted.
        Assert.True(logic.IsValidEmailAddress("  "));
        // One bad address fails the whole list, even when the others are valid.
        Assert.False(logic.IsValidEmailAddress("a@shah.in;b@rao"));
        Assert.False(logic.IsValidEmailAddress("amit shah@shah.in"));
    }

    [Fact]
    public void FileHelpersWriteTheLogAndCreateAndDelete()
    {
        string path = logic.WriteLog(new InvalidOperationException("disk full"), "BLTest");
        // The log goes under an ErrorLogs folder, named by the second argument plus .txt, with a
        // backslash separator.
        Assert.EndsWith("ErrorLogs\\BLTest.txt", path);
        Assert.Contains("Error Message: disk full", File.ReadAllText(path));
        logic.DeleteFile(path);
        Assert.False(File.Exists(path));
        logic.DeleteFile(path); // a missing file is no error

        string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        logic.CreateDirectoy(directory);
        // The second create on an existing directory must not throw.
        logic.CreateDirectoy(directory);
        File.WriteAllText(Path.Combine(directory, "a.txt"), "a");
        // The directory still holds a file here, so the delete must remove its contents too.
        logic.DeleteDirectoy(directory);
        Assert.False(Directory.Exists(directory));
        logic.DeleteDirectoy(directory);
    }
}
