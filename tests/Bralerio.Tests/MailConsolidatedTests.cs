/*
 * Exercises the mail-log and consolidated-folio logic against the seeded test database, which the
 * constructor resets before every test so each case starts from the same rows. The mail tests read
 * logs by a key table and by page. The consolidated tests read folios, save edits through the same
 * DataSet and read them back. They also pull a renewal list through many optional filters.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using Bralerio.AppServices.BusinessLogic.VMGold;
using Bralerio.Shared.DataAccess;

public class MailConsolidatedTests
{
    private readonly CommonGUIBuisnessLogic mail = new CommonGUIBuisnessLogic(Db.Lib());
    private readonly ConsolidatedBusinessLogic consolidated = new ConsolidatedBusinessLogic(Db.Lib());

    public MailConsolidatedTests() => Db.Reset();

    [Fact]
    public void MailLogIsReadByKeysAndByPage()
    {
        DataSet keys = new DataSet();
        keys.Tables.Add().Columns.Add("MailLogID", typeof(int));
        keys.Tables[0].Rows.Add(3);
        keys.Tables[0].Rows.Add(1);
        // Keys 3 then 1 still give One before Three, so rows come back in the query's order, not
        // the key table's.
        Assert.Equal("One,Three", Db.Ids(mail.GetMailDataSet(keys).Tables[0], "Subject"));

        DBParameters page = new DBParameters();
        page.Add(new DBParameter("CurrPage", 2));
        page.Add(new DBParameter("PageSize", 2));
        DataSet paged = mail.GetMailPaging(page);
        Assert.Equal("One", Db.Ids(paged.Tables[0], "Subject"));
        // Tables[1] carries the total of all three logs, as a long, not the size of the page.
        Assert.Equal(3L, paged.Tables[1].Rows[0][0]);
        // The same parameter set is reused by changing its value in place; pages 1 and 2 together
        // give each log once.
        page.Item("CurrPage").Value = 1;
        Assert.Equal("Three,Two", Db.Ids(mail.GetMailPaging(page).Tables[0], "Subject"));
    }

    [Fact]
    public void ConsolidatedDataIsReadAndSavedBack()
    {
        DataSet folios = consolidated.GetConsolidatedData(1);
        Assert.Equal("1,2,3", Db.Ids(folios.Tables[0], "FoliID"));
        folios.Tables[0].Rows[0]["CurrValu"] = 1500m;
        folios.Tables[0].Rows[2]["StopLoss"] = 5m;
        // Saving writes the edited rows of the same DataSet back, and the fresh read proves both
        // changes reached the database.
        Assert.True(consolidated.SaveConsolidatedData(folios));
        DataTable saved = consolidated.GetConsolidatedData(1).Tables[0];
        Assert.Equal(1500m, saved.Rows[0]["CurrValu"]);
        Assert.Equal(5m, saved.Rows[2]["StopLoss"]);
        // An unknown id gives an empty table, not a missing one.
        Assert.Empty(consolidated.GetConsolidatedData(9).Tables[0].Rows.Cast<DataRow>());
    }

    /// <summary>
    /// Defaults mean no filter, the seventh argument is always false here, and only the PoliID
    /// column is returned, comma-joined.
    /// </summary>
    private string Renew(int paraID = 0, string month = "", string year = "", string cate = "", int group = 0, int member = 0,
        int page = 1, int size = 10, int vehicle = 0, int all = 0, string from = "", string to = "", string mode = "",
        string type = "", string review = "") =>
        Db.Ids(consolidated.GetConsolidateRenewList(paraID, month, year, cate, group, member, false, page, size, vehicle, all,
            from, to, mode, type, review), "PoliID");

    [Fact]
    public void RenewListFiltersByDatesAndPolicyFields()
    {
        Assert.Equal("1,2", Renew(paraID: 1, month: "1", year: "2026"));
        Assert.Equal("2,3", Renew(paraID: 2, from: "2026-01-20", to: "2026-02-05"));
        // With all set to 1 the month filter widens beyond policies 1 and 2, and page 2 of size 2
        // holds policies 3 and 4.
        Assert.Equal("3,4", Renew(paraID: 1, month: "1", year: "2026", all: 1, page: 2, size: 2));
        // Two filters combine, so only policies in category 1 with review 0 remain.
        Assert.Equal("1,3,4", Renew(cate: "1", review: "0"));
        Assert.Equal("3,4", Renew(group: 2));
        Assert.Equal("3", Renew(member: 3));
        Assert.Equal("2,3", Renew(vehicle: 3));
        Assert.Equal("2,3", Renew(mode: "CASH"));
        Assert.Equal("2", Renew(type: "HEALTH"));
        Assert.Equal("2,3", Renew(review: "1"));
    }
}
