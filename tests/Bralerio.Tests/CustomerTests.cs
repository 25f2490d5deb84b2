/*
 * Tests the customer lookups of the business logic against a fixed set of groups, members, IFAs
 * and folios: paging over views and tables, address marking, the uniqueness checks, the folio
 * count message, the head member and e-mail updates, and the IFA, CRM group and RM lookups. xUnit
 * builds a new instance for each fact, so the constructor runs before every one of them.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using Bralerio.AppServices.BusinessLogic.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.Common;

public class CustomerTests
{
    private readonly CommonLibBusinessLogic logic = new CommonLibBusinessLogic(Db.Lib());

    public CustomerTests() => Db.Reset();

    [Fact]
    public void GetPageDataOfTheCustomerBrowserMarksTheAddresses()
    {
        ulong count = 0;
        DataTable page = logic.GetPageData("*", "vwCustomerBrowser", "", "MembID", "", 0, 10, true, ref count, null, "MembID");
        Assert.Equal(4UL, count);
        Assert.Equal("2,0,2,2", Db.Ids(page, "CheckResAddr")); // own, group's, head's own, other
        Assert.Equal("2,1,2,0", Db.Ids(page, "CheckOffAddr")); // Bina shares the head's; Uma has none

        // Page index 1 with size 1 in descending name order returns the second of the group's two
        // members, so pages count from zero; the count still reports both matches, not the page
        // size.
        page = logic.GetPageData("*", "vwCustomerBrowser", "GrouID = 1", "MembName", "DESC", 1, 1, true, ref count, null, "MembID");
        Assert.Equal(2UL, count);
        Assert.Equal("Amit Shah", Db.Ids(page, "MembName"));

        // Passing 3 as the filter with MembID as the key narrows the OR clause to that one member,
        // and the count drops to 1; an empty order column is accepted.
        page = logic.GetPageData("MembName", "MembMast", "GrouID = 1 OR GrouID = 2", "", "", 0, 10, true, ref count, 3, "MembID");
        Assert.Equal("Ravi Rao", Db.Ids(page, "MembName"));
        Assert.Equal(1UL, count);
    }

    [Fact]
    public void GetPageDataDropsTheSchemaPrefixOnlyForOracle()
    {
        ulong count = 0;
        var oracle = new CommonLibBusinessLogic(Db.Lib(DatabaseType.Oracle));
        // The Oracle library drops the schema prefix, while the default library below keeps it and
        // the query throws.
        DataTable page = oracle.GetPageData("*", "dbo.vwCustomerBrowser", "", "", "", 0, 10, false, ref count, null, "MembID");
        Assert.Equal("2,0,2,2", Db.Ids(page, "CheckResAddr"));
        Assert.ThrowsAny<Exception>(() => logic.GetPageData("*", "dbo.vwCustomerBrowser", "", "", "", 0, 10, false, ref count, null, "MembID"));
    }

    [Fact]
    public void GetPageDataOfATableFiltersOnItsPrimaryKey()
    {
        ulong count = 0;
        // With no order column, DESC still reverses the rows of the group.
        DataTable page = logic.GetPageData(true, "MembMast", "GrouID = 2", "", "DESC", 0, 10, true, ref count, null, "");
        Assert.Equal("Uma Rao,Ravi Rao", Db.Ids(page, "MembName"));
        // With paging off, the filter 4 picks that member by primary key.
        page = logic.GetPageData(false, "MembMast", "", "", "", 0, 1, true, ref count, 4, "");
        Assert.Equal("Uma Rao", Db.Ids(page, "MembName"));
        // With paging off and no filter, the page size of 1 is ignored and all four rows come
        // back.
        page = logic.GetPageData(false, "MembMast", "", "", "", 0, 1, true, ref count, null, "");
        Assert.Equal(4, page.Rows.Count);
        Assert.Equal(4UL, count);
    }

    [Fact]
    public void GetGroupAddressIDsReadsTheGroupAndItsHead()
    {
        DataRow ids = logic.GetGroupAddressIDs(1);
        Assert.Equal(new[] { 10, 20, 11, 21 }, new[] { "GrouResiAddrID", "GrouOffiAddrID", "GrouHeadResiAddrID", "GrouHeadOffiAddrID" }
            .Select(c => (int)ids[c]));
        // An unknown group gives null rather than an empty row.
        Assert.Null(logic.GetGroupAddressIDs(99));
    }

    [Fact]
    public void UniquenessChecksLookAtTheRowsAsTheyStand()
    {
        // A member's own short name does not clash with itself, but it clashes for another member
        // of the same group and is free in another group.
        Assert.True(logic.IsGroupMemberShortNameUnique(1, 1, "AMIT"));
        Assert.False(logic.IsGroupMemberShortNameUnique(1, 2, "AMIT"));
        Assert.True(logic.IsGroupMemberShortNameUnique(2, 3, "AMIT"));
        Assert.False(logic.IsPANUnique("ABCDE1234F"));
        Assert.True(logic.IsPANUnique("ZZZZZ9999Z"));
        Assert.False(logic.IsPANUnique("ABCDE1234F", 1));
        Assert.True(logic.IsPANUnique("ABCDE1234F", 2));
        Assert.False(logic.IsCustIDUnique("C001"));
        Assert.True(logic.IsCustIDUnique("C999"));
        Assert.False(logic.IsApplicationNoUnique("A100"));
        Assert.True(logic.IsApplicationNoUnique("A999"));
        // An IFA's own e-mail and mobile number do not count against it, though they block any
        // other IFA.
        Assert.True(logic.IsAutoImportEmailUnique("import@vasant.in", 1));
        Assert.False(logic.IsAutoImportEmailUnique("import@vasant.in", 2));
        Assert.True(logic.IsIFAMobiNoUnique("9900000001", 1));
        Assert.False(logic.IsIFAMobiNoUnique("9900000001", 2));
        // A member is returned when any one of the three values matches, so three different
        // members each match one field.
        Assert.Equal("1,3,4", Db.Ids(logic.IsPanMobUnique("ABCDE1234F", "9800000003", "uma@rao.in"), "MembID"));
    }

    /// <summary>
    /// Builds the parameters the folio count reads: a MemberID or GroupID key with its ID, plus the
    /// name quoted in the message.
    /// </summary>
    private string Referance(string key, int id, string name, ApplicationName application = ApplicationName.Power)
    {
        DBParameters parameters = new DBParameters();
        parameters.Add(new DBParameter(key, id));
        parameters.Add(new DBParameter("MembOrGrpName", name));
        return logic.GetCustomerReferance(parameters, application);
    }

    [Fact]
    public void GetCustomerReferanceCountsTheFolios()
    {
        Assert.Equal("Amit Shah has 2 folios and will be deleted.\n\nDo you still want to continue?", Referance("MemberID", 1, "Amit Shah"));
        Assert.StartsWith("Bina Shah has 1 folio and", Referance("MemberID", 2, "Bina Shah"));
        // The group message totals the folios of all its members, here 2 plus 1 gives 3.
        Assert.Equal("Group 'Shah Family' has 3 folios for all of its members and\nwill be deleted.\n\nDo you still want to continue?",
            Referance("GroupID", 1, "Shah Family"));
        // With no folios, or with an application number the enum does not define, the message is
        // empty.
        Assert.Equal("", Referance("MemberID", 3, "Ravi Rao"));
        Assert.Equal("", Referance("MemberID", 1, "Amit Shah", (ApplicationName)0));
    }

    [Fact]
    public void UpdateHeadMemberAndInvestEmail()
    {
        // A member outside the group cannot become its head.
        Assert.False(logic.UpdateHeadMember(1, 3, 7)); // Ravi is not in the group
        Assert.True(logic.UpdateHeadMember(1, 2, 7));
        // The update stamps ModiBy with the user ID, and afterwards only the new head carries the
        // Head flag.
        Assert.Equal(2, Db.Scalar("SELECT HeadMembID FROM GrouMast WHERE GrouID = 1 AND ModiBy = 7"));
        Assert.Equal("2", Db.Scalar("SELECT string_agg(MembID::text, ',') FROM MembMast WHERE Head AND GrouID = 1"));

        // Group 2's head is member 3, so that member gets the new e-mail, PAN and mobile number.
        Assert.True(logic.UpdateInvestEmail(2, "new@rao.in", "NEWPN1234K", "9700000000"));
        Assert.Equal("new@rao.in NEWPN1234K 9700000000", Db.Scalar("SELECT concat_ws(' ', EmailID, PAN, MobiNo) FROM MembMast WHERE MembID = 3"));
        Assert.False(logic.UpdateInvestEmail(99, "x@y.in", "", ""));
    }

    [Fact]
    public void LookupsOfIFAsCRMGroupsAndRMs()
    {
        // Empty criteria and ID 0 match both IFAs; a null domain is treated the same as an empty
        // one.
        Assert.Equal(2, logic.GetIFADetails("", "", 0, "", "").Rows.Count);
        Assert.Equal("2", Db.Ids(logic.GetIFADetails("Kiran Wealth", null, 0, "", ""), "IFAID"));
        // Criteria combine, so a domain of one IFA with the ID of the other matches nothing.
        Assert.Empty(logic.GetIFADetails("", "vasant.in", 2, "", "").Rows.Cast<DataRow>());
        Assert.Equal("1", Db.Ids(logic.GetIFADetails("", "", 0, "info@vasant.in", "9900000001"), "IFAID"));
        Assert.Equal("HNI,Retail", Db.Ids(logic.GetCRMGrouMast(), "CRMGrouName"));
        Assert.Equal("Asha,Zubin", Db.Ids(logic.GetRMMast(), "RMName"));
    }
}
