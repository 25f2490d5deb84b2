/*
 * Builds a PostgreSQL DataLib from the ConnectionString app setting and hands it to three
 * business-logic classes, then prints sample results: a group code, an e-mail check, schedule and
 * customer counts, a page of the customer browser view, a page of the mail log and the folios of
 * group 1. Every class gets the same DataLib, so all calls use one connection string.
 */
using System;
using System.Configuration;
using System.Data;

using Bralerio.AppServices.BusinessLogic.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.Common;

// Builds a DataLib for the local database named in App.config, then calls a few jobs.
DataLib dataLib = new DataLib(DatabaseType.PostgreSQL, ConfigurationManager.AppSettings["ConnectionString"]);
CommonLibBusinessLogic commonLib = new CommonLibBusinessLogic(dataLib);

Console.WriteLine("Next group code of series G: " + commonLib.GetAutoGroupCode("G"));
Console.WriteLine("Valid e-mail list: " + commonLib.IsValidEmailAddress("amit@shah.in;bina@shah.in"));
Console.WriteLine("Schedules of Power: " + commonLib.GetSchedule(ApplicationName.Power).Rows.Count);
Console.WriteLine("Customers: " + commonLib.GetCurrentCustomerCount());

// recordCount is passed by ref so that GetPageData can write the total number of matching rows
// into it, beside the page it returns.
ulong recordCount = 0;
DataTable page = commonLib.GetPageData("*", "vwCustomerBrowser", "", "MembName", "ASC",
    0, 10, true, ref recordCount, null, "MembID");
Console.WriteLine("Customer browser, " + recordCount + " in all:");
foreach (DataRow row in page.Rows)
    Console.WriteLine("  " + row["MembName"] + " (" + row["GrouName"] + "), address check " + row["CheckResAddr"]);

DBParameters mailPage = new DBParameters();
mailPage.Add(new DBParameter("CurrPage", 1));
mailPage.Add(new DBParameter("PageSize", 5));
DataSet mails = new CommonGUIBuisnessLogic(dataLib).GetMailPaging(mailPage);
// The DataSet's first table holds the page of mail rows and the second a single row whose
// TotalCount counts the whole log.
Console.WriteLine("Mail log: " + mails.Tables[0].Rows.Count + " on the first page of " + mails.Tables[1].Rows[0]["TotalCount"]);
DataSet folios = new ConsolidatedBusinessLogic(dataLib).GetConsolidatedData(1);
Console.WriteLine("Folios of group 1: " + folios.Tables[0].Rows.Count);
