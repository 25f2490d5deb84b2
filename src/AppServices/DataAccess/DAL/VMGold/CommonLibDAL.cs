/*
 * Runs the VMGold common queries against PostgreSQL. Each public method builds SQL text and
 * DBParameters and passes them to DBLibrary together with the DataLib set by the constructor,
 * which is the only state the class keeps. Private helpers share the repeated shapes: GetPage
 * builds paged browser queries, IsUnique builds existence checks, TransactionFilter builds the
 * TranMast date range and ReplaceUserRows builds per-user table rewrites. Writes that span several
 * statements run inside DBLibrary.RunInTransaction, whose lambda gets the transaction to pass on.
 * Single statements pass null as the transaction instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold
{
    /// <summary>
    /// PostgreSQL data access of the common business methods shared by the VMGold applications.
    /// </summary>
    internal class CommonLibDAL : ICommonLibDAL
    {
        /// <summary>
        /// Passed to every DBLibrary call; the constructor sets it once.
        /// </summary>
        private DataLib dataLibrary = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datalib">Data library</param>
        internal CommonLibDAL(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        #region " Schedules "
        /// <summary>
        /// The schedule columns, with CurrentWeekDay the weekday digit of NextRunDateTime (0 = Sunday).
        /// </summary>
        private const string ScheduleSelect = "SELECT ScheConfID, ApplID, FreqTypeID, NextRunDateTime, ScheEndDateTime, "
            + "WeekDays, Active, CAST(EXTRACT(DOW FROM NextRunDateTime) AS integer) AS CurrentWeekDay FROM ScheConf ";

        public DataTable GetSchedule(ApplicationName applicationName, int scheduleId)
        {
            return DBLibrary.GetDataTable(dataLibrary, ScheduleSelect
                + "WHERE ApplID = @ApplID AND (@ScheConfID = 0 OR ScheConfID = @ScheConfID) ORDER BY ScheConfID",
                new DBParameter("ApplID", (int)applicationName), new DBParameter("ScheConfID", scheduleId));
        }

        /// <summary>
        /// Returns the schedules that are due: active, with NextRunDateTime at or before the local
        /// clock time DateTime.Now.
        /// </summary>
        public DataTable GetScheduleConfig(ApplicationName applicationName)
        {
            return DBLibrary.GetDataTable(dataLibrary, ScheduleSelect
                + "WHERE ApplID = @ApplID AND Active AND NextRunDateTime <= @Now ORDER BY ScheConfID",
                new DBParameter("ApplID", (int)applicationName), new DBParameter("Now", DateTime.Now));
        }

        /// <summary>
        /// Writes NextRunDateTime back for each row, keyed by ScheConfID, in one transaction. Only
        /// those two columns of the table are read, so a table shaped like the GetSchedule output
        /// fits.
        /// </summary>
        public bool SetNextRunDateTime(DataTable scheduleTable)
        {
            return DBLibrary.RunInTransaction(dataLibrary, transaction =>
            {
                foreach (DataRow scheduleRow in scheduleTable.Rows)
                    DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                        "UPDATE ScheConf SET NextRunDateTime = @NextRunDateTime WHERE ScheConfID = @ScheConfID",
                        new DBParameter("NextRunDateTime", scheduleRow["NextRunDateTime"]),
                        new DBParameter("ScheConfID", scheduleRow["ScheConfID"]));
                return true;
            });
        }

        /// <summary>
        /// Returns true when a row with that ScheConfID was updated; an unknown ID gives false.
        /// </summary>
        public bool SetNextRunDateTime(int scheduleConfigID, int freqTypeID, DateTime nextRunDateTime, bool active)
        {
            return DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "UPDATE ScheConf SET NextRunDateTime = @NextRunDateTime, FreqTypeID = @FreqTypeID, Active = @Active "
                + "WHERE ScheConfID = @ScheConfID",
                new DBParameter("NextRunDateTime", nextRunDateTime), new DBParameter("FreqTypeID", freqTypeID),
                new DBParameter("Active", active), new DBParameter("ScheConfID", scheduleConfigID)) > 0;
        }

        public bool SaveScheduleHistory(DBParameters scheduleHistory)
        {
            // Each parameter is named as its ScheHist column.
            string columns = string.Join(", ", scheduleHistory.Select(p => p.Name));
            // Columns and placeholders come from the same parameter order, so the nth column gets
            // the nth value. For example, parameters X and Y give INSERT INTO ScheHist (X, Y)
            // VALUES (@X, @Y).
            string values = string.Join(", ", scheduleHistory.Select(p => "@" + p.Name));
            return DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "INSERT INTO ScheHist (" + columns + ") VALUES (" + values + ")", scheduleHistory.ToArray()) > 0;
        }

        /// <summary>
        /// A single upsert both creates and advances the per-series counter. The first call for a
        /// series inserts LastCode 1 and returns 1; later calls add 1 and return the new value (2,
        /// 3, ...). Because it is one statement, concurrent callers cannot read the same code. ON
        /// CONFLICT (Series) needs a unique constraint on Series.
        /// </summary>
        public int GetAutoGroupCode(string series)
        {
            return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null,
                "INSERT INTO AutoCode (Series, LastCode) VALUES (@Series, 1) "
                + "ON CONFLICT (Series) DO UPDATE SET LastCode = AutoCode.LastCode + 1 RETURNING LastCode",
                new DBParameter("Series", series)));
        }
        #endregion

        #region " Customers "
        /// <summary>
        /// When filterBy is given, finds the primary key column of the table named by id in the
        /// pg_index and pg_attribute catalogs, so that GetPage can match that key against filterBy.
        /// id also serves as the FROM clause, with * as the select list.
        /// </summary>
        public DataTable GetPageData(bool usePaging, string id, string whereClause, string orderByColumn, string sortOrder,
            int currentPage, int pageSize, bool returnRecordCount, ref ulong recordCount, object filterBy, string flag)
        {
            string primaryKeyColumn = null;
            if (filterBy != null)
            {
                // The table's own primary key is the column that filterBy names.
                primaryKeyColumn = Convert.ToString(DBLibrary.ExecuteScalar(dataLibrary, null,
                    "SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid "
                    + "AND a.attnum = ANY(i.indkey) WHERE i.indrelid = CAST(@Table AS regclass) AND i.indisprimary",
                    new DBParameter("Table", id)));
            }
            return GetPage(usePaging, "*", id, whereClause, orderByColumn, sortOrder, currentPage, pageSize,
                returnRecordCount, ref recordCount, filterBy, primaryKeyColumn);
        }

        public DataTable GetPageData(string selectClause, string fromClause, string whereClause, string orderByColumn,
            string sortOrder, int currentPage, int pageSize, bool returnRecordCount, ref ulong recordCount,
            object filterBy, string primaryKeyColumn, bool isFromMobile)
        {
            // This overload always pages, and the caller supplies the select list and the key
            // column instead of having them looked up.
            return GetPage(true, selectClause, fromClause, whereClause, orderByColumn, sortOrder, currentPage, pageSize,
                returnRecordCount, ref recordCount, filterBy, primaryKeyColumn);
        }

        /// <summary>
        /// Runs SELECT select FROM from [WHERE where] ORDER BY column sortOrder, a page of it when paging.
        /// </summary>
        private DataTable GetPage(bool usePaging, string selectClause, string fromClause, string whereClause,
            string orderByColumn, string sortOrder, int currentPage, int pageSize, bool returnRecordCount,
            ref ulong recordCount, object filterBy, string primaryKeyColumn)
        {
            // The caller's where text is wrapped in parentheses, so an OR inside it cannot bind
            // across the AND that joins it to the key filter.
            List<string> conditions = new List<string>();
            if (!string.IsNullOrWhiteSpace(whereClause))
                conditions.Add("(" + whereClause + ")");
            // The key is compared as text, so one string parameter serves keys of any type:
            // filterBy 42 becomes '42' and matches integer key 42.
            if (filterBy != null)
                conditions.Add("CAST(" + primaryKeyColumn + " AS text) = @FilterBy");
            // The count query and the page query share this FROM/WHERE text, so the count covers
            // every matching row and not just the page.
            string fromWhere = " FROM " + fromClause + (conditions.Count > 0 ? " WHERE " + string.Join(" AND ", conditions) : "");
            // Built once and passed to both queries. With filterBy null it holds an empty string
            // that no condition references.
            DBParameter filterParameter = new DBParameter("FilterBy", Convert.ToString(filterBy));

            // recordCount is left unchanged when no count is asked for.
            if (returnRecordCount)
                recordCount = Convert.ToUInt64(DBLibrary.ExecuteScalar(dataLibrary, null, "SELECT COUNT(*)" + fromWhere, filterParameter));

            // ORDER BY 1 sorts by the first selected column when no column is given. sortOrder is
            // appended as it stands, e.g. ASC or DESC.
            string sql = "SELECT " + selectClause + fromWhere + " ORDER BY "
                + (string.IsNullOrWhiteSpace(orderByColumn) ? "1" : orderByColumn) + " " + sortOrder;
            // currentPage is zero-based here: currentPage 2 with pageSize 10 gives OFFSET 20,
            // which is rows 21 to 30.
            if (usePaging)
                sql += " LIMIT @PageSize OFFSET @Offset";
            // PageSize and Offset are passed even without paging; the SQL then does not reference
            // them.
            return DBLibrary.GetDataTable(dataLibrary, sql, filterParameter,
                new DBParameter("PageSize", pageSize), new DBParameter("Offset", currentPage * pageSize));
        }

        /// <summary>
        /// Returns null when no group has that ID. The LEFT JOIN keeps the group's own address IDs
        /// when it has no head member, and the head columns are then null.
        /// </summary>
        public DataRow GetGroupAddressIDs(int groupID)
        {
            DataTable addressTable = DBLibrary.GetDataTable(dataLibrary,
                "SELECT g.ResiAddrID AS GrouResiAddrID, g.OffiAddrID AS GrouOffiAddrID, "
                + "h.ResiAddrID AS GrouHeadResiAddrID, h.OffiAddrID AS GrouHeadOffiAddrID "
                + "FROM GrouMast g LEFT JOIN MembMast h ON h.MembID = g.HeadMembID WHERE g.GrouID = @GrouID",
                new DBParameter("GrouID", groupID));
            return addressTable.Rows.Count > 0 ? addressTable.Rows[0] : null;
        }

        /// <summary>
        /// The member's own row is excluded, so re-saving its unchanged short name still counts as
        /// unique within the group.
        /// </summary>
        public bool IsGroupMemberShortNameUnique(int grouID, int membID, string shortName)
        {
            return IsUnique("MembMast WHERE GrouID = @GrouID AND MembID <> @MembID AND ShortName = @ShortName",
                new DBParameter("GrouID", grouID), new DBParameter("MembID", membID), new DBParameter("ShortName", shortName));
        }

        public bool IsPANUnique(string panNumber)
        {
            return IsUnique("MembMast WHERE PAN = @PAN", new DBParameter("PAN", panNumber));
        }

        /// <summary>
        /// A narrower check than the one-argument overload: the same PAN under another TaxStatID
        /// does not count as taken.
        /// </summary>
        public bool IsPANUnique(string panNumber, int taxStatID)
        {
            return IsUnique("MembMast WHERE PAN = @PAN AND TaxStatID = @TaxStatID",
                new DBParameter("PAN", panNumber), new DBParameter("TaxStatID", taxStatID));
        }

        /// <summary>
        /// As with member short names, the IFA's own row is excluded, so keeping its current value
        /// passes the check.
        /// </summary>
        public bool IsAutoImportEmailUnique(string emailID, int IFAID)
        {
            return IsUnique("IFAMast WHERE AutoImpoEmail = @AutoImpoEmail AND IFAID <> @IFAID",
                new DBParameter("AutoImpoEmail", emailID), new DBParameter("IFAID", IFAID));
        }

        public bool IsIFAMobiNoUnique(string MobiNo, int IFAID)
        {
            return IsUnique("IFAMast WHERE MobiNo = @MobiNo AND IFAID <> @IFAID",
                new DBParameter("MobiNo", MobiNo), new DBParameter("IFAID", IFAID));
        }

        public bool IsCustIDUnique(string custID)
        {
            return IsUnique("MembMast WHERE CustID = @CustID", new DBParameter("CustID", custID));
        }

        public bool IsApplicationNoUnique(string applNo)
        {
            return IsUnique("TranMast WHERE ApplNo = @ApplNo", new DBParameter("ApplNo", applNo));
        }

        /// <summary>
        /// True when the FROM ... WHERE text finds no row.
        /// </summary>
        private bool IsUnique(string fromWhere, params DBParameter[] parameters)
        {
            // EXISTS yields one boolean and stops at the first matching row. It is negated so that
            // true means no row matched.
            return !Convert.ToBoolean(DBLibrary.ExecuteScalar(dataLibrary, null,
                "SELECT EXISTS (SELECT 1 FROM " + fromWhere + ")", parameters));
        }

        /// <summary>
        /// Returns the matching rows, not a flag: every member whose PAN, mobile number or e-mail
        /// equals the given value. An empty table means all three are unused. A null value matches
        /// nothing, because = NULL is never true.
        /// </summary>
        public DataTable IsPanMobUnique(string panNumber, string mobnumber, string emailid)
        {
            return DBLibrary.GetDataTable(dataLibrary,
                "SELECT * FROM MembMast WHERE PAN = @PAN OR MobiNo = @MobiNo OR EmailID = @EmailID ORDER BY MembID",
                new DBParameter("PAN", panNumber), new DBParameter("MobiNo", mobnumber), new DBParameter("EmailID", emailid));
        }

        /// <summary>
        /// When a MemberID parameter is present it counts that member's folios and GroupID is
        /// ignored. Otherwise it counts the folios of every member of the group named by GroupID.
        /// </summary>
        public int GetCustomerReferance(DBParameters parameters, ApplicationName applicationName)
        {
            DBParameter member = parameters.Item("MemberID");
            if (member != null)
                return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null,
                    "SELECT COUNT(*) FROM FoliMast WHERE MembID = @MembID", new DBParameter("MembID", member.Value)));
            return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null,
                "SELECT COUNT(*) FROM FoliMast f JOIN MembMast m ON m.MembID = f.MembID WHERE m.GrouID = @GrouID",
                new DBParameter("GrouID", parameters.Item("GroupID").Value)));
        }

        /// <summary>
        /// The first UPDATE matches only when the member belongs to the group. A member of another
        /// group, or an unknown group, therefore returns false before the second statement runs.
        /// </summary>
        public bool UpdateHeadMember(int groupID, int memberID, int userID)
        {
            DBParameter[] parameters = { new DBParameter("GrouID", groupID), new DBParameter("MembID", memberID),
                new DBParameter("ModiBy", userID) };
            return DBLibrary.RunInTransaction(dataLibrary, transaction =>
            {
                if (DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                    "UPDATE GrouMast SET HeadMembID = @MembID, ModiBy = @ModiBy WHERE GrouID = @GrouID "
                    + "AND EXISTS (SELECT 1 FROM MembMast WHERE MembID = @MembID AND GrouID = @GrouID)", parameters) == 0)
                    return false;
                // Sets Head to true for the chosen member and false for every other member of the
                // group, so exactly one member of the group stays flagged.
                DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                    "UPDATE MembMast SET Head = (MembID = @MembID) WHERE GrouID = @GrouID", parameters);
                return true;
            });
        }

        /// <summary>
        /// Updates the group's head member, found through GrouMast.HeadMembID. Returns false when
        /// the group is unknown or has no head, because the subquery then yields NULL and matches
        /// no member.
        /// </summary>
        public bool UpdateInvestEmail(long GrouId, string EmailId, string PAN, string Mob)
        {
            return DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "UPDATE MembMast SET EmailID = @EmailID, PAN = @PAN, MobiNo = @MobiNo "
                + "WHERE MembID = (SELECT HeadMembID FROM GrouMast WHERE GrouID = @GrouID)",
                new DBParameter("EmailID", EmailId), new DBParameter("PAN", PAN), new DBParameter("MobiNo", Mob),
                new DBParameter("GrouID", GrouId)) > 0;
        }

        public DataTable GetIFADetails(string Name, string Domain, int IFAID, string Email, string mobile)
        {
            // An empty criterion, or an IFAID of 0, matches every IFA.
            string sql = "SELECT * FROM IFAMast WHERE (@IFAName = '' OR IFAName = @IFAName) AND (@Domain = '' OR Domain = @Domain) "
                + "AND (@IFAID = 0 OR IFAID = @IFAID) AND (@EmailID = '' OR EmailID = @EmailID) "
                + "AND (@MobiNo = '' OR MobiNo = @MobiNo) ORDER BY IFAID";
            // Nulls become empty strings so that the @x = '' tests switch those criteria off. A
            // null passed straight through would make both tests unknown and match no row.
            return DBLibrary.GetDataTable(dataLibrary, sql, new DBParameter("IFAName", Name ?? ""),
                new DBParameter("Domain", Domain ?? ""), new DBParameter("IFAID", IFAID),
                new DBParameter("EmailID", Email ?? ""), new DBParameter("MobiNo", mobile ?? ""));
        }

        public DataTable GetCRMGrouMast()
        {
            return DBLibrary.GetDataTable(dataLibrary, "SELECT CRMGrouID, CRMGrouName FROM CRMGrouMast ORDER BY CRMGrouName");
        }

        public DataTable GetRMMast()
        {
            return DBLibrary.GetDataTable(dataLibrary, "SELECT RMID, RMName FROM RMMast ORDER BY RMName");
        }
        #endregion

        #region " Widgets and counts "
        /// <summary>
        /// The TranMast condition of the dates, and of the type and filter query when given.
        /// </summary>
        private string TransactionFilter(string type, string filterquery)
        {
            // The dates arrive as strings and PostgreSQL parses them in the casts. Adding 1 to the
            // end date and comparing with < takes in every time on the end day itself, so the
            // range covers whole days from StartDate through EndDate. The filter query is wrapped
            // in parentheses so it cannot bind across the ANDs.
            return " FROM TranMast WHERE TranDate >= CAST(@StartDate AS date) AND TranDate < CAST(@EndDate AS date) + 1"
                + (string.IsNullOrEmpty(type) ? "" : " AND TranType = @TranType")
                + (string.IsNullOrWhiteSpace(filterquery) ? "" : " AND (" + filterquery + ")");
        }

        public DataTable GetBusinessWidgetData(string StartDate, string EndDate)
        {
            // With null type and query, only the date condition applies, so every transaction type
            // in the range is grouped.
            return DBLibrary.GetDataTable(dataLibrary, "SELECT TranType, COUNT(*) AS TranCount, SUM(Amount) AS Amount"
                + TransactionFilter(null, null) + " GROUP BY TranType ORDER BY TranType",
                new DBParameter("StartDate", StartDate), new DBParameter("EndDate", EndDate));
        }

        public DataTable GetTotalInward(string startdate, string enddate, string type, string filterquery)
        {
            // TranType is passed even when type is empty; the SQL then does not reference it.
            return DBLibrary.GetDataTable(dataLibrary, "SELECT *" + TransactionFilter(type, filterquery) + " ORDER BY TranDate, TranID",
                new DBParameter("StartDate", startdate), new DBParameter("EndDate", enddate), new DBParameter("TranType", type));
        }

        public DataSet GetTotalSumm(string startdate, string enddate, string type, string filterquery)
        {
            return DBLibrary.GetDataSet(dataLibrary, "SELECT TranType, SUM(Amount) AS Amount"
                + TransactionFilter(type, filterquery) + " GROUP BY TranType ORDER BY TranType",
                new DBParameter("StartDate", startdate), new DBParameter("EndDate", enddate), new DBParameter("TranType", type));
        }

        public DataTable GetSIPPurchaseWidget(bool ISPURCHASE)
        {
            // Groups by the calendar month of TranDate over all dates. ISPURCHASE true selects
            // PURCHASE rows; false selects SIP rows.
            return DBLibrary.GetDataTable(dataLibrary,
                "SELECT date_trunc('month', TranDate) AS TranMonth, COUNT(*) AS TranCount, SUM(Amount) AS Amount "
                + "FROM TranMast WHERE TranType = @TranType GROUP BY 1 ORDER BY 1",
                new DBParameter("TranType", ISPURCHASE ? "PURCHASE" : "SIP"));
        }

        public DataSet GetMembDatails(string startdate, string enddate)
        {
            // The same whole-day, inclusive end as TransactionFilter, applied to CreaDate.
            return DBLibrary.GetDataSet(dataLibrary,
                "SELECT * FROM MembMast WHERE CreaDate >= CAST(@StartDate AS date) AND CreaDate < CAST(@EndDate AS date) + 1 ORDER BY MembID",
                new DBParameter("StartDate", startdate), new DBParameter("EndDate", enddate));
        }

        /// <summary>
        /// For example, Cost 1000 and CurrValu 1200 is a 20 percent gain, so the folio is listed
        /// when BookProf is above 0 and at most 20. Folios with Cost 0 or less are left out.
        /// </summary>
        public DataTable GetBookProfitStopLossWidgetData()
        {
            // Gain or loss in percent of Cost against the folio's targets; a target of 0 is not set.
            return DBLibrary.GetDataTable(dataLibrary,
                "SELECT * FROM FoliMast WHERE Cost > 0 AND ((BookProf > 0 AND (CurrValu - Cost) * 100 / Cost >= BookProf) "
                + "OR (StopLoss > 0 AND (Cost - CurrValu) * 100 / Cost >= StopLoss)) ORDER BY FoliID");
        }

        public int GetCurrentCustomerCount()
        {
            return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null, "SELECT COUNT(*) FROM MembMast"));
        }

        public int GetSubbrokerCount()
        {
            return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null, "SELECT COUNT(*) FROM SubbMast"));
        }

        public bool SavePortfolioReport(DBParameters parameters)
        {
            // INSERT ... SELECT resolves GroupCode to GrouID, so an unknown code inserts nothing
            // and returns false. The parameters must be named FilePath, RepoTitl, ModiBy and
            // GroupCode.
            return DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "INSERT INTO PortRepo (GrouID, FilePath, RepoTitl, ModiBy) "
                + "SELECT GrouID, @FilePath, @RepoTitl, @ModiBy FROM GrouMast WHERE GrouCode = @GroupCode",
                parameters.ToArray()) > 0;
        }
        #endregion

        #region " Users and screens "
        public bool SaveLoggedInUserDataAccess(int UserID, int ApplID)
        {
            return DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "INSERT INTO LogiUserDataAcce (UserID, ApplID) VALUES (@UserID, @ApplID)",
                new DBParameter("UserID", UserID), new DBParameter("ApplID", ApplID)) > 0;
        }

        public int SaveLoggedInUserLoginDetails(int UserID, int ApplID, int processType)
        {
            // Delegates with a null IP address.
            return SaveLoggedInUserLoginDetails(UserID, ApplID, processType, null);
        }

        public int SaveLoggedInUserLoginDetails(int UserID, int ApplID, int processType, string ipAddress)
        {
            // RETURNING hands back the new session's LogiUserSessID, the ID that
            // UpdateActiveUserSQLSessionID takes.
            return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null,
                "INSERT INTO LogiUserSess (UserID, ApplID, ProcType, IPAddr) VALUES (@UserID, @ApplID, @ProcType, @IPAddr) "
                + "RETURNING LogiUserSessID",
                new DBParameter("UserID", UserID), new DBParameter("ApplID", ApplID),
                new DBParameter("ProcType", processType), new DBParameter("IPAddr", ipAddress)));
        }

        public void DeleteLoggedInUserDataAccess(int UserID, int ApplID, int processType)
        {
            DBParameter[] parameters = { new DBParameter("UserID", UserID), new DBParameter("ApplID", ApplID),
                new DBParameter("ProcType", processType) };
            // Deletes the user's data-access rows for the application and deactivates the user's
            // sessions of that process type, both in one transaction. The session update does not
            // filter on ApplID. The summed row count is discarded.
            DBLibrary.RunInTransaction(dataLibrary, transaction =>
                DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                    "DELETE FROM LogiUserDataAcce WHERE UserID = @UserID AND ApplID = @ApplID", parameters)
                + DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                    "UPDATE LogiUserSess SET Active = false WHERE UserID = @UserID AND ProcType = @ProcType", parameters));
        }

        public void UpdateActiveUserSQLSessionID(int logiUserSessID)
        {
            // pg_backend_pid() is the ID of the server process that runs this statement, so the
            // stored value names the connection used for this update.
            DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "UPDATE LogiUserSess SET SQLSessID = pg_backend_pid() WHERE LogiUserSessID = @LogiUserSessID",
                new DBParameter("LogiUserSessID", logiUserSessID));
        }

        public int GetCurrentUserCount()
        {
            // Counts distinct users, so a user with several active sessions counts once.
            return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null,
                "SELECT COUNT(DISTINCT UserID) FROM LogiUserSess WHERE Active"));
        }

        public bool ApplyUMS(int applID)
        {
            return ApplyUMS(null, applID);
        }

        /// <summary>
        /// Taking a transaction lets the flag be set as part of a caller's unit of work; null runs
        /// it alone. Returns true when the application row exists.
        /// </summary>
        public bool ApplyUMS(IDbTransaction transaction, int applID)
        {
            return DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                "UPDATE ApplMast SET UMSApplied = true WHERE ApplID = @ApplID", new DBParameter("ApplID", applID)) > 0;
        }

        public void CreateTempTable(IDbTransaction transaction, string tableName, DataTable tblID, string columnName)
        {
            // A plain table, not a session temp table: each DAL call has its own connection.
            string columnType = tblID.Columns[0].DataType == typeof(string) ? "text" : "bigint";
            // The column type follows the DataTable's first column: string gives text and any
            // other type gives bigint. The table is dropped, created anew and then filled with one
            // row per ID, taken from each row's first value.
            Func<IDbTransaction, int> create = tx =>
            {
                DBLibrary.ExecuteNonQuery(dataLibrary, tx, "DROP TABLE IF EXISTS " + tableName
                    + "; CREATE TABLE " + tableName + " (" + columnName + " " + columnType + ")");
                foreach (DataRow idRow in tblID.Rows)
                    DBLibrary.ExecuteNonQuery(dataLibrary, tx, "INSERT INTO " + tableName + " VALUES (@ID)",
                        new DBParameter("ID", idRow[0]));
                return tblID.Rows.Count;
            };
            // Without a caller transaction the work gets its own; a given transaction is used as
            // is, so the table and its rows belong to the caller's unit of work.
            if (transaction == null)
                DBLibrary.RunInTransaction(dataLibrary, create);
            else
                create(transaction);
        }

        public DataTable GetGetCustomerBrowserSettingData(int UserID)
        {
            return DBLibrary.GetDataTable(dataLibrary,
                "SELECT ColuName, ColuOrde, Visible FROM CustBrowSett WHERE UserID = @UserID ORDER BY ColuOrde",
                new DBParameter("UserID", UserID));
        }

        public bool SaveBrowserSetting(int UserID, DataTable dt)
        {
            // dt must have ColuName, ColuOrde and Visible columns.
            return ReplaceUserRows("CustBrowSett", UserID, dt, "ColuName", "ColuOrde", "Visible");
        }

        public DataTable GetTempCustBrowDeta(int UserID)
        {
            return DBLibrary.GetDataTable(dataLibrary,
                "SELECT MembID, Selected FROM TempCustBrowDeta WHERE UserID = @UserID ORDER BY MembID",
                new DBParameter("UserID", UserID));
        }

        public bool SaveTempCustBrowDeta(int UserID, DataTable dt)
        {
            // dt must have MembID and Selected columns.
            return ReplaceUserRows("TempCustBrowDeta", UserID, dt, "MembID", "Selected");
        }

        /// <summary>
        /// Replaces the user's rows of the table with the given columns of the DataTable's rows.
        /// </summary>
        private bool ReplaceUserRows(string tableName, int userID, DataTable dt, params string[] columns)
        {
            // The delete and the inserts share one transaction, so the user's rows are replaced as
            // a whole. Columns ColuName and ColuOrde give INSERT INTO t (UserID, ColuName,
            // ColuOrde) VALUES (@UserID, @ColuName, @ColuOrde), and each value is taken from the
            // row's column of the same name. An empty dt leaves the user with no rows.
            return DBLibrary.RunInTransaction(dataLibrary, transaction =>
            {
                DBLibrary.ExecuteNonQuery(dataLibrary, transaction, "DELETE FROM " + tableName + " WHERE UserID = @UserID",
                    new DBParameter("UserID", userID));
                foreach (DataRow row in dt.Rows)
                    DBLibrary.ExecuteNonQuery(dataLibrary, transaction, "INSERT INTO " + tableName + " (UserID, "
                        + string.Join(", ", columns) + ") VALUES (@UserID, @" + string.Join(", @", columns) + ")",
                        columns.Select(c => new DBParameter(c, row[c])).Append(new DBParameter("UserID", userID)).ToArray());
                return true;
            });
        }

        public bool UpdateTempCustBrowDeta(string Query)
        {
            // Runs the caller's SQL text unchanged and returns true whatever the affected row
            // count.
            DBLibrary.ExecuteNonQuery(dataLibrary, null, Query);
            return true;
        }

        public bool SaveFavouriteMenu(DataTable dt)
        {
            // INSERT ... SELECT WHERE NOT EXISTS skips menus the user already has, so saving a
            // duplicate adds no second row. Each row supplies its own UserID, so one table may
            // hold several users.
            return DBLibrary.RunInTransaction(dataLibrary, transaction =>
            {
                foreach (DataRow menuRow in dt.Rows)
                    DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                        "INSERT INTO FavoMenu (UserID, MenuID, MenuName) SELECT @UserID, @MenuID, @MenuName "
                        + "WHERE NOT EXISTS (SELECT 1 FROM FavoMenu WHERE UserID = @UserID AND MenuID = @MenuID)",
                        new DBParameter("UserID", menuRow["UserID"]), new DBParameter("MenuID", menuRow["MenuID"]),
                        new DBParameter("MenuName", menuRow["MenuName"]));
                return true;
            });
        }

        public DataTable GetFavouriteMenu(int UserID)
        {
            return DBLibrary.GetDataTable(dataLibrary,
                "SELECT UserID, MenuID, MenuName FROM FavoMenu WHERE UserID = @UserID ORDER BY MenuName",
                new DBParameter("UserID", UserID));
        }

        public bool DeleteFavouriteMenu(int MenuID, int UserID)
        {
            // Returns true when a favourite was deleted.
            return DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "DELETE FROM FavoMenu WHERE MenuID = @MenuID AND UserID = @UserID",
                new DBParameter("MenuID", MenuID), new DBParameter("UserID", UserID)) > 0;
        }

        public int InsertGoogleDriveDocLog(string docName, string gDriveDocID, string docType, string primKeyValue, int docLogID)
        {
            DBParameter[] parameters = { new DBParameter("DocName", docName), new DBParameter("GDriveDocID", gDriveDocID),
                new DBParameter("DocType", docType), new DBParameter("PrimKeyValu", primKeyValue),
                new DBParameter("DocLogID", docLogID) };
            // docLogID 0 inserts a new row and returns its generated DocLogID. Any other value
            // updates that row and returns the same ID, whether or not a row matched.
            if (docLogID == 0)
                return Convert.ToInt32(DBLibrary.ExecuteScalar(dataLibrary, null,
                    "INSERT INTO GDocLog (DocName, GDriveDocID, DocType, PrimKeyValu) "
                    + "VALUES (@DocName, @GDriveDocID, @DocType, @PrimKeyValu) RETURNING DocLogID", parameters));
            DBLibrary.ExecuteNonQuery(dataLibrary, null,
                "UPDATE GDocLog SET DocName = @DocName, GDriveDocID = @GDriveDocID, DocType = @DocType, "
                + "PrimKeyValu = @PrimKeyValu WHERE DocLogID = @DocLogID", parameters);
            return docLogID;
        }

        public DataTable GetGDocsFileID()
        {
            return DBLibrary.GetDataTable(dataLibrary, "SELECT * FROM GDocLog ORDER BY DocLogID");
        }

        public DataSet GetLicenseDetails(string ifaid)
        {
            // ifaid arrives as text. A non-numeric value makes Convert.ToInt32 throw before any
            // query runs, and null becomes 0.
            return DBLibrary.GetDataSet(dataLibrary, "SELECT * FROM LiceDeta WHERE IFAID = @IFAID ORDER BY ProdName",
                new DBParameter("IFAID", Convert.ToInt32(ifaid)));
        }

        public DataSet GetVersion(string IFAID, string TYPE)
        {
            // Newest release first.
            return DBLibrary.GetDataSet(dataLibrary,
                "SELECT * FROM VersMast WHERE IFAID = @IFAID AND Type = @Type ORDER BY ReleDate DESC",
                new DBParameter("IFAID", Convert.ToInt32(IFAID)), new DBParameter("Type", TYPE));
        }

        public DataSet GetOTPList(string MobNo, string Source)
        {
            // Newest OTP first; OTPID DESC breaks ties on CreaTime.
            return DBLibrary.GetDataSet(dataLibrary,
                "SELECT * FROM OTPDeta WHERE MobiNo = @MobiNo AND Source = @Source ORDER BY CreaTime DESC, OTPID DESC",
                new DBParameter("MobiNo", MobNo), new DBParameter("Source", Source));
        }
        #endregion
    }
}
