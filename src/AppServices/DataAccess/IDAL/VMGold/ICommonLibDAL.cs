using System;
using System.Data;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.IDAL.VMGold
{
    /// <summary>
    /// Data access of the common business methods shared by the VMGold applications.
    /// </summary>
    public interface ICommonLibDAL
    {
        #region " Schedules "
        /// <summary>
        /// Gets the application's schedules, or the one with the given ID (0: all).
        /// </summary>
        DataTable GetSchedule(ApplicationName applicationName, int scheduleId);

        /// <summary>
        /// Gets the application's active schedules whose next run time has passed.
        /// </summary>
        DataTable GetScheduleConfig(ApplicationName applicationName);

        /// <summary>
        /// Stores the NextRunDateTime of each schedule row.
        /// </summary>
        bool SetNextRunDateTime(DataTable scheduleTable);

        /// <summary>
        /// Stores the next run time, frequency and active flag of a schedule.
        /// </summary>
        bool SetNextRunDateTime(int scheduleConfigID, int freqTypeID, DateTime nextRunDateTime, bool active);

        /// <summary>
        /// Saves a schedule history row, each parameter named as its column.
        /// </summary>
        bool SaveScheduleHistory(DBParameters scheduleHistory);

        /// <summary>
        /// Gets the next number of the series.
        /// </summary>
        int GetAutoGroupCode(string series);
        #endregion

        #region " Customers "
        /// <summary>
        /// Gets a page of the table named id.
        /// </summary>
        DataTable GetPageData(bool usePaging, string id, string whereClause, string orderByColumn, string sortOrder,
            int currentPage, int pageSize, bool returnRecordCount, ref ulong recordCount, object filterBy, string flag);

        /// <summary>
        /// Gets a page of the given query.
        /// </summary>
        DataTable GetPageData(string selectClause, string fromClause, string whereClause, string orderByColumn,
            string sortOrder, int currentPage, int pageSize, bool returnRecordCount, ref ulong recordCount,
            object filterBy, string primaryKeyColumn, bool isFromMobile);

        /// <summary>
        /// Gets the address IDs of the group and of its head member.
        /// </summary>
        DataRow GetGroupAddressIDs(int groupID);

        /// <summary>
        /// True when no other member of the group has the short name.
        /// </summary>
        bool IsGroupMemberShortNameUnique(int grouID, int membID, string shortName);

        /// <summary>
        /// True when no member has the PAN.
        /// </summary>
        bool IsPANUnique(string panNumber);

        /// <summary>
        /// True when no member has the PAN with the tax status.
        /// </summary>
        bool IsPANUnique(string panNumber, int taxStatID);

        /// <summary>
        /// True when no other IFA has the auto import e-mail.
        /// </summary>
        bool IsAutoImportEmailUnique(string emailID, int IFAID);

        /// <summary>
        /// True when no other IFA has the mobile number.
        /// </summary>
        bool IsIFAMobiNoUnique(string MobiNo, int IFAID);

        /// <summary>
        /// True when no member has the customer ID.
        /// </summary>
        bool IsCustIDUnique(string custID);

        /// <summary>
        /// True when no transaction has the application number.
        /// </summary>
        bool IsApplicationNoUnique(string applNo);

        /// <summary>
        /// Gets the members whose PAN, mobile number or e-mail match.
        /// </summary>
        DataTable IsPanMobUnique(string panNumber, string mobnumber, string emailid);

        /// <summary>
        /// Counts the folios of the member (MemberID) or of the group's members (GroupID).
        /// </summary>
        int GetCustomerReferance(DBParameters parameters, ApplicationName applicationName);

        /// <summary>
        /// Makes the member the group's head.
        /// </summary>
        bool UpdateHeadMember(int groupID, int memberID, int userID);

        /// <summary>
        /// Sets the e-mail, PAN and mobile number of the group's head member.
        /// </summary>
        bool UpdateInvestEmail(long GrouId, string EmailId, string PAN, string Mob);

        /// <summary>
        /// Gets the IFAs matching every criterion given.
        /// </summary>
        DataTable GetIFADetails(string Name, string Domain, int IFAID, string Email, string mobile);

        /// <summary>
        /// Gets the CRM groups.
        /// </summary>
        DataTable GetCRMGrouMast();

        /// <summary>
        /// Gets the relationship managers.
        /// </summary>
        DataTable GetRMMast();
        #endregion

        #region " Widgets and counts "
        /// <summary>
        /// Gets the count and sum of the transactions per type in the dates.
        /// </summary>
        DataTable GetBusinessWidgetData(string StartDate, string EndDate);

        /// <summary>
        /// Gets the transactions in the dates, of the type and filter when given.
        /// </summary>
        DataTable GetTotalInward(string startdate, string enddate, string type, string filterquery);

        /// <summary>
        /// Gets the sum of the filtered transactions per type.
        /// </summary>
        DataSet GetTotalSumm(string startdate, string enddate, string type, string filterquery);

        /// <summary>
        /// Gets the monthly count and sum of purchase or SIP transactions.
        /// </summary>
        DataTable GetSIPPurchaseWidget(bool ISPURCHASE);

        /// <summary>
        /// Gets the members created in the dates.
        /// </summary>
        DataSet GetMembDatails(string startdate, string enddate);

        /// <summary>
        /// Gets the folios that reached their book profit or stop loss.
        /// </summary>
        DataTable GetBookProfitStopLossWidgetData();

        /// <summary>
        /// Counts the members.
        /// </summary>
        int GetCurrentCustomerCount();

        /// <summary>
        /// Counts the sub-brokers.
        /// </summary>
        int GetSubbrokerCount();

        /// <summary>
        /// Saves a portfolio report row.
        /// </summary>
        bool SavePortfolioReport(DBParameters parameters);
        #endregion

        #region " Users and screens "
        /// <summary>
        /// Saves the user's data access row for the application.
        /// </summary>
        bool SaveLoggedInUserDataAccess(int UserID, int ApplID);

        /// <summary>
        /// Saves an active session and returns its ID.
        /// </summary>
        int SaveLoggedInUserLoginDetails(int UserID, int ApplID, int processType);

        /// <summary>
        /// Saves an active session with the IP address and returns its ID.
        /// </summary>
        int SaveLoggedInUserLoginDetails(int UserID, int ApplID, int processType, string ipAddress);

        /// <summary>
        /// Removes the user's data access row and ends the user's sessions of the process type.
        /// </summary>
        void DeleteLoggedInUserDataAccess(int UserID, int ApplID, int processType);

        /// <summary>
        /// Stores the database session's ID on the session.
        /// </summary>
        void UpdateActiveUserSQLSessionID(int logiUserSessID);

        /// <summary>
        /// Counts the users with an active session.
        /// </summary>
        int GetCurrentUserCount();

        /// <summary>
        /// Applies UMS to the application.
        /// </summary>
        bool ApplyUMS(int applID);

        /// <summary>
        /// Applies UMS to the application in the caller's transaction.
        /// </summary>
        bool ApplyUMS(IDbTransaction transaction, int applID);

        /// <summary>
        /// Creates a table of the given name with one column holding the IDs.
        /// </summary>
        void CreateTempTable(IDbTransaction transaction, string tableName, DataTable tblID, string columnName);

        /// <summary>
        /// Gets the user's customer browser settings.
        /// </summary>
        DataTable GetGetCustomerBrowserSettingData(int UserID);

        /// <summary>
        /// Replaces the user's customer browser settings.
        /// </summary>
        bool SaveBrowserSetting(int UserID, DataTable dt);

        /// <summary>
        /// Gets the user's temporary browser details.
        /// </summary>
        DataTable GetTempCustBrowDeta(int UserID);

        /// <summary>
        /// Replaces the user's temporary browser details.
        /// </summary>
        bool SaveTempCustBrowDeta(int UserID, DataTable dt);

        /// <summary>
        /// Runs the given update of the temporary browser details.
        /// </summary>
        bool UpdateTempCustBrowDeta(string Query);

        /// <summary>
        /// Adds the favourite menus not yet saved.
        /// </summary>
        bool SaveFavouriteMenu(DataTable dt);

        /// <summary>
        /// Gets the user's favourite menus.
        /// </summary>
        DataTable GetFavouriteMenu(int UserID);

        /// <summary>
        /// Removes a favourite menu of the user.
        /// </summary>
        bool DeleteFavouriteMenu(int MenuID, int UserID);

        /// <summary>
        /// Inserts a Google Drive document log (docLogID 0) or updates it; returns its ID.
        /// </summary>
        int InsertGoogleDriveDocLog(string docName, string gDriveDocID, string docType, string primKeyValue, int docLogID);

        /// <summary>
        /// Gets the Google Drive document logs.
        /// </summary>
        DataTable GetGDocsFileID();

        /// <summary>
        /// Gets the licence details of the IFA.
        /// </summary>
        DataSet GetLicenseDetails(string ifaid);

        /// <summary>
        /// Gets the versions of the IFA of the type.
        /// </summary>
        DataSet GetVersion(string IFAID, string TYPE);

        /// <summary>
        /// Gets the OTPs of the mobile number and source, newest first.
        /// </summary>
        DataSet GetOTPList(string MobNo, string Source);
        #endregion
    }
}
