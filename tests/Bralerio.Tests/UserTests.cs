/*
 * Checks the user-related logic against the seeded database, reset before each test. It covers
 * login sessions and data-access rows, and the UMS flag inside and outside a caller's transaction.
 * It also covers temporary ID tables joined through GetPageData, per-user browser settings and
 * favourite menus, the Drive document log, and the licence, OTP and version lookups. Table builds
 * the input DataTables, and Db reads results back for comparison.
 */
using System;
using System.Data;
using System.Linq;
using Npgsql;
using Xunit;
using Bralerio.AppServices.BusinessLogic.VMGold;

public class UserTests
{
    private readonly CommonLibBusinessLogic logic = new CommonLibBusinessLogic(Db.Lib());

    public UserTests() => Db.Reset();

    /// <summary>
    /// Column types come from the first row's values, so at least one row is needed and that row
    /// must hold no null.
    /// </summary>
    private static DataTable Table(string[] columns, params object[][] rows)
    {
        DataTable table = new DataTable();
        foreach (string column in columns)
            table.Columns.Add(column, rows[0][Array.IndexOf(columns, column)].GetType());
        foreach (object[] row in rows)
            table.Rows.Add(row);
        return table;
    }

    [Fact]
    public void SessionsAreSavedCountedAndEnded()
    {
        Assert.True(logic.SaveLoggedInUserDataAccess(7, 1));
        // Each login returns its new session ID, and consecutive logins get consecutive IDs.
        int first = logic.SaveLoggedInUserLoginDetails(7, 1, 1);
        int second = logic.SaveLoggedInUserLoginDetails(8, 1, 2, "127.0.0.1");
        Assert.Equal(first + 1, second);
        Assert.Equal("127.0.0.1", Db.Scalar("SELECT IPAddr FROM LogiUserSess WHERE LogiUserSessID = @p0", second));
        logic.UpdateActiveUserSQLSessionID(second);
        // The update writes a positive SQL session ID onto the session row.
        Assert.True((int)Db.Scalar("SELECT SQLSessID FROM LogiUserSess WHERE LogiUserSessID = @p0", second) > 0);
        Assert.Equal(2, logic.GetCurrentUserCount());

        // Ending user 7's access removes the data-access row and drops the active session count
        // from 2 to 1.
        logic.DeleteLoggedInUserDataAccess(7, 1, 1);
        Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM LogiUserDataAcce"));
        Assert.Equal(1, logic.GetCurrentUserCount());
        logic.DeleteLoggedInUserDataAccess(8, 1, 1); // another process type leaves the session
        Assert.Equal(1, logic.GetCurrentUserCount());
    }

    [Fact]
    public void ApplyUMSJoinsTheCallersTransaction()
    {
        using (var connection = new NpgsqlConnection(Db.ConnectionString))
        {
            connection.Open();
            using (var transaction = connection.BeginTransaction())
            {
                // Rolling back the caller's transaction leaves UMSApplied false, which shows
                // ApplyUMS worked inside that transaction.
                Assert.True(logic.ApplyUMS(transaction, 1));
                transaction.Rollback();
            }
        }
        Assert.Equal(false, Db.Scalar("SELECT UMSApplied FROM ApplMast"));
        Assert.True(logic.ApplyUMS(1));
        Assert.Equal(true, Db.Scalar("SELECT UMSApplied FROM ApplMast"));
        // An unknown application ID gives false.
        Assert.False(logic.ApplyUMS(99));
    }

    [Fact]
    public void CreateTempTableHoldsTheIdsForALaterJoin()
    {
        ulong count = 0;
        logic.CreateTempTable("TempMemb", Table(new[] { "ID" }, new object[] { 1 }), "MembID");
        // Calling again with the same name replaces the IDs, so only members 2 and 4 join; the
        // third argument names the join column.
        logic.CreateTempTable("TempMemb", Table(new[] { "ID" }, new object[] { 2 }, new object[] { 4 }), "MembID");
        DataTable page = logic.GetPageData("m.MembName", "MembMast m JOIN TempMemb t ON t.MembID = m.MembID", "", "", "", 0, 10, false, ref count, null, "");
        Assert.Equal("Bina Shah;Uma Rao", Db.Rows(page));
    }

    [Fact]
    public void BrowserSettingsAndDetailsAreReplacedPerUser()
    {
        string[] columns = { "ColuName", "ColuOrde", "Visible" };
        Assert.True(logic.SaveBrowserSetting(7, Table(columns, new object[] { "PAN", 2, false }, new object[] { "MembName", 1, true })));
        Assert.True(logic.SaveBrowserSetting(8, Table(columns, new object[] { "PAN", 1, true })));
        // User 8's save leaves user 7 alone, and rows come back ordered by ColuOrde, not by
        // insertion.
        Assert.Equal("MembName,1,True;PAN,2,False", Db.Rows(logic.GetGetCustomerBrowserSettingData(7)));
        // A later save replaces the user's whole setting list.
        logic.SaveBrowserSetting(7, Table(columns, new object[] { "CustID", 1, true }));
        Assert.Equal("CustID,1,True", Db.Rows(logic.GetGetCustomerBrowserSettingData(7)));

        Assert.True(logic.SaveTempCustBrowDeta(7, Table(new[] { "MembID", "Selected" }, new object[] { 3, false }, new object[] { 1, false })));
        // The update runs the given SQL as written.
        Assert.True(logic.UpdateTempCustBrowDeta("UPDATE TempCustBrowDeta SET Selected = true WHERE MembID = 3"));
        Assert.Equal("1,False;3,True", Db.Rows(logic.GetTempCustBrowDeta(7)));
    }

    [Fact]
    public void FavouriteMenuAddsOnlyNewMenus()
    {
        string[] columns = { "UserID", "MenuID", "MenuName" };
        Assert.True(logic.SaveFavouriteMenu(Table(columns, new object[] { 7, 10, "Groups" }, new object[] { 8, 10, "Groups" })));
        // The pair already saved is skipped, so only menu 11 is new for user 7.
        Assert.True(logic.SaveFavouriteMenu(Table(columns, new object[] { 7, 10, "Groups" }, new object[] { 7, 11, "Folios" })));
        Assert.Equal("7,11,Folios;7,10,Groups", Db.Rows(logic.GetFavouriteMenu(7)));
        Assert.True(logic.DeleteFavouriteMenu(10, 7));
        // The arguments are menu then user; a second delete finds nothing and gives false.
        Assert.False(logic.DeleteFavouriteMenu(10, 7));
        Assert.Equal("7,11,Folios", Db.Rows(logic.GetFavouriteMenu(7)));
    }

    [Fact]
    public void DocumentLogAndIFALookups()
    {
        int docLogID = logic.InsertGoogleDriveDocLog("kyc.pdf", "g1", "KYC", "3", 0);
        Assert.Equal(docLogID + 1, logic.InsertGoogleDriveDocLog("pan.pdf", "g2", "PAN", "3", 0));
        // Passing an existing log ID updates that row and returns its ID instead of adding a row.
        Assert.Equal(docLogID, logic.InsertGoogleDriveDocLog("kyc2.pdf", "g3", "KYC", "4", docLogID));
        Assert.Equal(docLogID + ",kyc2.pdf,g3,KYC,4;" + (docLogID + 1) + ",pan.pdf,g2,PAN,3", Db.Rows(logic.GetGDocsFileID()));

        DataRow licence = logic.GetLicenseDetails("1").Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(new DateTime(2027, 3, 31), licence["ExpiDate"]);
        Assert.Equal(5, licence["NoOfUsers"]);
        Assert.Equal("2222,1111", string.Join(",", logic.GetOTPList("9800000001", "APP").Tables[0].Rows.Cast<DataRow>().Select(r => r["OTP"])));
        Assert.Equal("2.0", logic.GetVersion("1", "MOBILE").Tables[0].Rows.Cast<DataRow>().Single()["Version"]);
    }
}
