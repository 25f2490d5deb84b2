/*
 * Checks the dashboard widgets, the counts and the portfolio report export against the seeded
 * database, reset before each test. The widget calls take date ranges, an optional type and an
 * optional SQL condition. The export writes one file per group code, records the saved ones in
 * PortRepo and reports overall success.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using Bralerio.AppServices.BusinessLogic.VMGold;
using CrystalDecisions.CrystalReports.Engine;

public class WidgetTests
{
    private readonly CommonLibBusinessLogic logic = new CommonLibBusinessLogic(Db.Lib());

    public WidgetTests() => Db.Reset();

    [Fact]
    public void TransactionWidgetsFilterByDatesTypeAndQuery()
    {
        // Rows group by type with a count and a two-decimal sum.
        Assert.Equal("PURCHASE,2,3000.00;SIP,2,1000.00", Db.Rows(logic.GetBusinessWidgetData("2026-01-01", "2026-02-28")));
        Assert.Equal("2,3", Db.Ids(logic.GetTotalInward("2026-01-01", "2026-12-31", "SIP", ""), "TranID"));
        // The last argument is a raw SQL condition; here an empty type, and in the next checks a
        // null type or null condition, applies no filter.
        Assert.Equal("1,2", Db.Ids(logic.GetTotalInward("2026-01-01", "2026-01-31", "", "MembID = 1 OR MembID = 3"), "TranID"));
        Assert.Equal("PURCHASE,3000.00;SIP,1000.00", Db.Rows(logic.GetTotalSumm("2026-01-01", "2026-12-31", null, "MembID <> 4").Tables[0]));
        Assert.Equal("SIP,1000.00", Db.Rows(logic.GetTotalSumm("2026-01-01", "2026-12-31", "SIP", null).Tables[0]));
        // The flag picks one of two monthly series; each row is the month's first day, a count and
        // an amount.
        Assert.Equal("2026-01-01,1,1000.00;2026-02-01,1,2000.00", Db.Rows(logic.GetSIPPurchaseWidget(true)));
        Assert.Equal("2026-01-01,1,500.00;2026-02-01,1,500.00", Db.Rows(logic.GetSIPPurchaseWidget(false)));
    }

    [Fact]
    public void MemberAndFolioWidgetsAndCounts()
    {
        Assert.Equal("2,3", Db.Ids(logic.GetMembDatails("2026-02-01", "2026-03-31").Tables[0], "MembID"));
        Assert.Equal("1,2", Db.Ids(logic.GetBookProfitStopLossWidgetData(), "FoliID")); // F3 sets no target, F4 misses both
        Assert.Equal(4, logic.GetCurrentCustomerCount());
        Assert.Equal(3, logic.GetSubbrokerCount());
    }

    [Fact]
    public void SavePortfolioReportExportsEachGroupAndFailsOnAnUnknownOne()
    {
        int tempFiles = Directory.GetFiles(Path.GetTempPath()).Length;
        DataTable groups = new DataTable("MF Portfolio");
        groups.Columns.Add("GroupCode");
        foreach (string code in new[] { "G101", " ", "O'X", "G102" })
            groups.Rows.Add(code);
        ReportDocument report = new ReportDocument();

        // The blank code is passed over and O'X has no group, so the call returns false while
        // still exporting the rest; the formula left on the report is the last group's.
        Assert.False(logic.SavePortfolioReport(report, groups, "Groups.GrouCode", 5));
        Assert.Equal("{Groups.GrouCode} = 'G102'", report.DataDefinition.GroupSelectionFormula);
        // The quote in O'X is doubled in the formula, and the file goes under a folder named by
        // the code's first letter.
        Assert.Contains(Directory.GetFiles("."), f => Path.GetFileName(f).StartsWith(@"VMGoldData\PortFolioReports\O\O'X_")
            && File.ReadAllText(f).EndsWith("{Groups.GrouCode} = 'O''X'"));
        DataTable saved = logic.GetPageData("*", "PortRepo", "RepoTitl = 'MF Portfolio' AND ModiBy = 5", "GrouID", "", 0, 9, false, ref Unused, null, "");
        Assert.Equal("1,2", Db.Ids(saved, "GrouID"));
        foreach (DataRow row in saved.Rows)
        {
            string code = (int)row["GrouID"] == 1 ? "G101" : "G102";
            // Saved paths hold the group code and an eight-character suffix.
            Assert.Matches(@"^VMGoldData\\PortFolioReports\\G\\" + code + @"_\w{8}\.pdf$", (string)row["FilePath"]);
            Assert.EndsWith("'" + code + "'", File.ReadAllText((string)row["FilePath"]));
        }
        // The temp folder holds as many files as before, so the export leaves none behind.
        Assert.Equal(tempFiles, Directory.GetFiles(Path.GetTempPath()).Length);

        groups.Rows.RemoveAt(2);
        // Without O'X every code either exports or is skipped as blank, so the call now returns
        // true.
        Assert.True(logic.SavePortfolioReport(report, groups, "Groups.GrouCode", 5));
    }

    /// <summary>
    /// Receives the row count GetPageData writes back, which this test does not check.
    /// </summary>
    private static ulong Unused;
}
