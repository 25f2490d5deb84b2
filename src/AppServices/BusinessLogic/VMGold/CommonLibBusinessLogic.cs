using System;
using System.Data;
using System.Configuration;
using System.Security;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.Common;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared;
using Bralerio.Shared.CommonLibrary;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;

namespace Bralerio.AppServices.BusinessLogic.VMGold
{
    /// <summary>
    /// This class containes the common business methods shared by the
    /// VMGold applications.
    /// </summary>
    public class CommonLibBusinessLogic
    {
        /// <summary>
        /// Created lazily by CreateICommonLibDALInstance on the first call that needs it, then
        /// reused for the lifetime of this object.
        /// </summary>
        private ICommonLibDAL iCommonLibDAL = null;
        private DataLib dataLibrary = null;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datalib">Data library</param>
        public CommonLibBusinessLogic(DataLib datalib)
        {
            // The data library is stored but no DAL is built here, so constructing this class
            // costs nothing and never touches the database.
            dataLibrary = datalib;
        }

        /// <summary>
        /// This Method gets Schedule Data.
        /// </summary>
        /// <returns>Successful or not</returns>
        public DataTable GetSchedule(ApplicationName applicationName)
        {
            try
            {
                // Every public method calls this before using iCommonLibDAL, because the field
                // stays null until the first call.
                CreateICommonLibDALInstance();
                // The zero schedule ID is passed to the DAL for the overload that has no
                // scheduleId argument.
                return iCommonLibDAL.GetSchedule(applicationName, 0);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This Method gets Schedule Data.
        /// </summary>
        /// <returns>Successful or not</returns>
        public DataRow GetSchedule(ApplicationName applicationName, int scheduleId)
        {
            DataRow scheduleDataRow = null;
            CommonLibBL commonLibBL = null;
            try
            {
                // Schedule lookups and next-run calculations are delegated to CommonLibBL, which
                // is given the shared DAL instead of creating its own.
                commonLibBL = new CommonLibBL(dataLibrary);
                CreateICommonLibDALInstance();
                scheduleDataRow = commonLibBL.GetSchedule(applicationName, scheduleId, iCommonLibDAL);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
            return scheduleDataRow;
        }

        /// <summary>
        /// This Method Sets Schedule Next RunDateTime.
        /// </summary>
        /// <returns>Successful or not</returns>
        public bool SetNextRunDateTime(ApplicationName applicationName)
        {
            bool isSuccess = false;
            CommonLibBL commonLibBL = null;
            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                CreateICommonLibDALInstance();
                // CommonLibBL works out and stores the next run time. This method only passes its
                // result through.
                isSuccess = commonLibBL.SetNextRunDateTime(applicationName, 
                    iCommonLibDAL);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
            return isSuccess;
        }

        /// <summary>
        /// This Method Sets Schedule Next RunDateTime.
        /// </summary>
        /// <returns>Successful or not</returns>
        public bool SetNextRunDateTime(DataRow scheduleDataRow)
        {
            bool isSuccess = false;
            CommonLibBL commonLibBL = null;
            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                CreateICommonLibDALInstance();
                // This overload takes a schedule row that is already loaded, such as one returned
                // by GetSchedule(applicationName, scheduleId).
                isSuccess = commonLibBL.SetNextRunDateTime(scheduleDataRow, 
                    iCommonLibDAL);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
            return isSuccess;
        }

        /// <summary>
        /// This Method Saves Schedule History.
        /// </summary>
        /// <returns>Successful or not</returns>
        public bool SaveScheduleHistory(DBParameters scheduleHistory)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.SaveScheduleHistory(scheduleHistory);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method gets auto code.
        /// </summary>
        /// <param name="series">series</param>
        /// <returns>Auto Code</returns>
        public string GetAutoGroupCode(string series)
        {
            string autoGroupCode = "";
            CommonLibBL commonLibBL = null;
            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                CreateICommonLibDALInstance();
                // The code generation for the series is left to CommonLibBL. An empty string is
                // returned only if that call returns one.
                autoGroupCode = commonLibBL.GetAutoGroupCode(series, iCommonLibDAL);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
            return autoGroupCode;
        }

        /// <summary>
        /// Gets a paged data for main grids by calling a stored procedure. 
        /// This allows better performance when sorting, paging or filtering
        /// is used.
        /// </summary>
        /// <param name="usePaging">Specifies if the result is to contain all rows, or
        /// a paged subset.</param>
        /// <param name="id">The main table's name</param>
        ///<param name="whereClause">The where clause of the Query</param> 
        /// <param name="orderByColumn">A column to sort by. If this parameter is an empty
        /// string, the stored procedure will attempt to sort by the first column in the Sp</param>
        /// <param name="sortOrder">The sort order (i.e. ASC or DESC)</param>
        /// <param name="currentPage">A zero-based index representing the current page. Default
        /// is 0</param>
        /// <param name="pageSize">The number of rows to serve per page</param>
        /// <param name="returnRecordCount">Returns total record count</param>
        /// <param name="recordCount">Returns the total page count</param>
        /// <param name="filterBy">Filter by an optional key</param>
        /// <returns>A datatable of a specified page (view) of the data source</returns>
        public DataTable GetPageData(bool usePaging, string id, string whereClause,
            string orderByColumn, string sortOrder, int currentPage, int pageSize,
            bool returnRecordCount, ref ulong recordCount, object filterBy, string flag)
        {
            try
            {
                CreateICommonLibDALInstance();
                // recordCount is passed by ref, so the count the DAL writes into it reaches the
                // caller unchanged.
                return iCommonLibDAL.GetPageData(
                                                        usePaging, 
                                                        id,
                                                        whereClause, 
                                                        orderByColumn, 
                                                        sortOrder,
                                                        currentPage,
                                                        pageSize,
                                                        returnRecordCount, 
                                                        ref recordCount,
                                                        filterBy, 
                                                        flag
                                                        );
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Get Customer Browser Saved Settings Data
        /// </summary>
        /// <param name="UserID">User ID</param>
        /// <returns>return browser setting data</returns>
        public DataTable GetGetCustomerBrowserSettingData(int UserID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetGetCustomerBrowserSettingData(UserID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Get Intermediary Group Mast List
        /// </summary>
        public DataTable GetCRMGrouMast() 
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetCRMGrouMast();
            }
            catch
            {
                throw;
            }
            
        }

        /// <summary>
        /// Get CRM RM Mast List
        /// </summary>
        public DataTable GetRMMast() 
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetRMMast();
            }
            catch
            {
                throw;
            }
            
        }

        /// <summary>
        /// Get Temporary Saved Browser Detail
        /// </summary>
        /// <param name="UserID">User ID</param>
        public DataTable GetTempCustBrowDeta(int UserID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetTempCustBrowDeta(UserID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This Method validates Email Address.
        /// </summary>
        /// <returns>Valid or not</returns>
        public bool IsValidEmailAddress(string emailAddress)
        {
            bool valid = false;
            CommonLibBL commonLibBL = null;
            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                // CommonLibBL is created here without a DAL, so validating an e-mail address makes
                // no database call.
                valid = commonLibBL.IsValidEmailAddress(emailAddress);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
            return valid;
        }

        ///<summary>
        /// Determines if the passed member id and the group id is different.
        /// </summary>
        /// <param name="grouID">Group ID</param>
        /// <param name="membID">Member or the Head Member ID</param>
        /// <param name="shortName">Short Name</param>
        /// <returns>Returns true if uniqe</returns>
        public bool IsGroupMemberShortNameUnique(int grouID, int membID, string shortName)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsGroupMemberShortNameUnique(grouID, membID, shortName);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method Validates PAN Number
        /// </summary>
        /// <param name="panNumber">PAN Number</param>
        /// <returns>true or false</returns>
        public bool IsPANUnique(string panNumber)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsPANUnique(panNumber);
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// This method Validates PAN Number
        /// </summary>
        /// <param name="panNumber">PAN Number</param>
        /// <param name="taxStatID">TaxStatus ID</param>
        /// <returns>true or false</returns>
        public bool IsPANUnique(string panNumber, int taxStatID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsPANUnique(panNumber, taxStatID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method Checks Auto import Email ID quality
        /// </summary>
        /// <param name="emailID">Email ID</param>
        /// <returns>true or false</returns>
        public bool IsAutoImportEmailUnique(string emailID, int IFAID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsAutoImportEmailUnique(emailID, IFAID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method Checks IFA Mobile Number quality
        /// </summary>
        /// <param name="MobiNo">Mobile Number</param>
        /// <returns>true or false</returns>
        public bool IsIFAMobiNoUnique(string MobiNo, int IFAID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsIFAMobiNoUnique(MobiNo, IFAID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method Checks Auto CUSTID quality
        /// </summary>
        /// <param name="custID">Customer ID</param>
        /// <returns>true or false</returns>
        public bool IsCustIDUnique(string custID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsCustIDUnique(custID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method Checks Auto APPLNO quality
        /// </summary>
        /// <param name="applNo">Application No</param>
        /// <returns>true or false</returns>
        public bool IsApplicationNoUnique(string applNo)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsApplicationNoUnique(applNo);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the delete confirmation text for a member or group. It returns an empty string
        /// unless the application is Power and the DAL reports at least one folio, so callers can
        /// treat an empty result as "no warning needed".
        /// </summary>
        public string GetCustomerReferance(DBParameters parameters, ApplicationName applicationName)
        {
            string customerReferenceMessage = "";
            int customerReferenceCount;
            string folioCountUnitWord = " folios";

            CreateICommonLibDALInstance();

            if (applicationName == ApplicationName.Power)
            {
                customerReferenceCount = iCommonLibDAL.GetCustomerReferance(parameters, applicationName);

                if (customerReferenceCount > 0)
                {
                    // Singular unit for a count of exactly 1, for example "has 1 folio". Any
                    // larger count keeps " folios".
                    if (customerReferenceCount == 1)
                        folioCountUnitWord = " folio";

                    // The message wording depends on whether the parameters contain MemberID or
                    // GroupID. If both are present, the one that comes later in the collection
                    // decides the text. If neither is present, the message stays empty even when
                    // the count is positive.
                    foreach (DBParameter dbParam in parameters)
                    {
                        
                        // parameters must hold a "MembOrGrpName" entry. A null value turns into an
                        // empty name through ?. and the string concatenation.
                        if (dbParam.Name.Equals("MemberID"))
                            customerReferenceMessage = parameters.Item("MembOrGrpName").Value?.ToString() + " has "
                                + customerReferenceCount.ToString() + folioCountUnitWord + " and will be deleted."
                                + "\n\nDo you still want to continue?";
                        else if (dbParam.Name.Equals("GroupID"))
                            customerReferenceMessage = "Group '" + parameters.Item("MembOrGrpName").Value?.ToString() + "' has "
                                + customerReferenceCount.ToString() + folioCountUnitWord + " for all of its members and"
                                + "\nwill be deleted.\n\nDo you still want to continue?";
                    }
                }
            }
            return customerReferenceMessage;
        }

        /// <summary>
        /// Gets a paged data for main grids by calling a stored procedure. 
        /// This allows better performance when sorting, paging or filtering
        /// is used.
        /// </summary>
        /// <param name="selectClause">Select of the Query</param>
        /// <param name="fromClause">From of the Query</param>
        /// <param name="whereClause">The where clause of the Query</param> 
        /// <param name="orderByColumn">A column to sort by. If this parameter is an empty
        /// string, the stored procedure will attempt to sort by the first column in the Sp</param>
        /// <param name="sortOrder">The sort order (i.e. ASC or DESC)</param>
        /// <param name="currentPage">A zero-based index representing the current page. Default
        /// is 0</param>
        /// <param name="pageSize">The number of rows to serve per page</param>
        /// <param name="returnRecordCount">Returns total record count</param>
        /// <param name="recordCount">Returns the total page count</param>
        /// <param name="filterBy">Filter by an optional key</param>
        /// <param name="primaryKeyColumn">Primary key of the View/Table</param>
        /// <returns>A datatable of a specified page (view) of the data source</returns>
        public DataTable GetPageData(string selectClause, string fromClause,
            string whereClause, string orderByColumn, string sortOrder, int currentPage,
            int pageSize, bool returnRecordCount, ref ulong recordCount, object filterBy, string primaryKeyColumn, bool isFromMobile = false)
        {
            DataTable returnValue = null;
            CommonLibBL commonLibBL = null;

            try
            {
                CreateICommonLibDALInstance();
                // Keeps only the text after the last dot. For example, "dbo.vwCustomerBrowser"
                // becomes "vwCustomerBrowser", and a name with no dot is kept as it is.
                string[] fromClauseArray = fromClause.Split('.');
                String objectName = fromClauseArray[fromClauseArray.Length - 1];

                // Only Oracle receives the bare object name. Other databases get fromClause
                // exactly as the caller passed it.
                if (dataLibrary.Database == DatabaseType.Oracle)
                {
                    fromClause = objectName;
                }

                returnValue = iCommonLibDAL.GetPageData(selectClause, fromClause, whereClause, orderByColumn,
                    sortOrder, currentPage, pageSize, returnRecordCount, ref recordCount, filterBy, primaryKeyColumn, isFromMobile);


                // The view name check ignores case and surrounding spaces. Only this view's page
                // is post-processed by ModifyMemberDetails, and the processed table replaces the
                // DAL result.
                if (objectName.Trim().ToUpper() == "VWCUSTOMERBROWSER")
                {
                    commonLibBL = new CommonLibBL(dataLibrary);
                    returnValue = commonLibBL.ModifyMemberDetails(returnValue, iCommonLibDAL);
                }
                return returnValue;
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
        }

        /// <summary>
        /// Checks whether the passed PAN, mobile number and email id are already in use.
        /// </summary>
        /// <param name="panNumber">PAN Number</param>
        /// <param name="mobnumber">Mobile Number</param>
        /// <param name="emailid">Email ID</param> 
        /// <returns>A datatable of the matching records</returns>
        public DataTable IsPanMobUnique(string panNumber, string mobnumber, string emailid)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.IsPanMobUnique(panNumber, mobnumber, emailid);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Business Widget Data
        /// </summary>
        /// <param name="StartDate">startdate</param>
        /// <param name="EndDate">enddate</param>
        /// <returns>A datatable of Business Widget data</returns>
        public DataTable GetBusinessWidgetData(string StartDate, string EndDate)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetBusinessWidgetData(StartDate, EndDate);
            }
            catch
            {
                throw;
            }
        }


        public DataTable GetBookProfitStopLossWidgetData()
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetBookProfitStopLossWidgetData();
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// This method Saves MF Portfolio Report datatable
        /// </summary>
        /// <param name="rptDocument">report Document</param>
        /// <param name="groupCodeTable">Group Code Table</param>
        /// <param name="tableFieldName">Report field holding the group code</param>
        /// <param name="userID">User ID</param>
        /// <returns>true or false</returns>
        public bool SavePortfolioReport(CrystalDecisions.CrystalReports.Engine.ReportDocument rptDocument,
            DataTable groupCodeTable, string tableFieldName, int userID)
        {
            // If groupCodeTable has no rows, or every group code is blank, no report is exported
            // and true is returned.
            bool OK = true;
            string strGroupCode = "";
            string strQuery = "";
            string strFilePath = "";
            string RepoTitl = "";

            try
            {
                CreateICommonLibDALInstance();

                foreach (DataRow groupCodeRow in groupCodeTable.Rows)
                {
                    // Rows with a blank GroupCode are skipped. The column must exist, or the
                    // indexer throws.
                    strGroupCode = groupCodeRow["GroupCode"].ToString().Trim();
                    if (strGroupCode != "")
                    {
                        // The PDF path is created before the export, because GetFileName also
                        // creates the folders the export writes into.
                        strFilePath = GetFileName(strGroupCode);

                        // Single quotes in the code are doubled so a code like O'NEIL stays inside
                        // the quoted literal of the selection formula, giving {field} = 'O''NEIL'.
                        strQuery = "{" + tableFieldName.Trim() + "} = '" + strGroupCode.Replace("'", "''") + "'";
                        // The same report document is filtered again for each group. Because it is
                        // shared, the last group's formula is still set on it when the method
                        // returns.
                        rptDocument.DataDefinition.GroupSelectionFormula = strQuery;
                        rptDocument.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat,
                            strFilePath);

                        // The report title stored with each file is the DataTable's TableName, so
                        // it is the same for every group in one call.
                        RepoTitl = groupCodeTable.TableName;

                        DBParameters saveParams = new DBParameters();
                        saveParams.Add(new DBParameter("GroupCode", strGroupCode));
                        saveParams.Add(new DBParameter("FilePath", strFilePath));
                        saveParams.Add(new DBParameter("RepoTitl", RepoTitl));
                        saveParams.Add(new DBParameter("ModiBy", userID));

                        // Every group is saved, and OK stays false once any group's save has
                        // failed.
                        OK = iCommonLibDAL.SavePortfolioReport(saveParams) && OK;
                    }
                }
                return OK;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method helps to Update Invest Email
        /// </summary>
        /// <param name="GrouId">Group ID</param>
        /// <param name="EmailId">Email</param>
        /// <param name="PAN">PAN</param>
        /// <param name="Mob">Mobile</param>
        /// <returns>true or false</returns>
        public bool UpdateInvestEmail(long GrouId, string EmailId, string PAN, string Mob)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.UpdateInvestEmail(GrouId, EmailId, PAN, Mob);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method used to save logged in user detail
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <param name="ApplID">ApplID</param>
        /// <returns>true or false</returns>
        public bool SaveLoggedInUserDataAccess(int UserID, int ApplID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.SaveLoggedInUserDataAccess(UserID, ApplID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method used to save logged in user detail
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <param name="ApplID">ApplID</param>
        /// <returns>Logged in user session ID</returns>
        public int SaveLoggedInUserLoginDetails(int UserID, int ApplID, int processType)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.SaveLoggedInUserLoginDetails(UserID, ApplID, processType);
            }
            catch
            {
                throw;
            }
        }

        public int SaveLoggedInUserLoginDetails(int UserID, int ApplID, int processType, string ipAddress)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.SaveLoggedInUserLoginDetails(UserID, ApplID, processType, ipAddress);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method used to delete logged in user data access
        /// </summary>
        /// <param name="UserID">UserID</param>
        /// <param name="ApplID">ApplID</param>
        public void DeleteLoggedInUserDataAccess(int UserID, int ApplID, int processType)
        {
            try
            {
                CreateICommonLibDALInstance();
                iCommonLibDAL.DeleteLoggedInUserDataAccess(UserID, ApplID, processType);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Save Browser Setting
        /// </summary>
        /// <param name="UserID">User ID</param>
        /// <param name="dt">Browser settings</param>
        /// <returns>true or false</returns>
        public bool SaveBrowserSetting(int UserID, DataTable dt)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.SaveBrowserSetting(UserID, dt);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Save Temporary Customer Browser Detail
        /// </summary>
        /// <param name="UserID">User ID</param>
        /// <param name="dt">Browser details</param>
        public bool SaveTempCustBrowDeta(int UserID, DataTable dt)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.SaveTempCustBrowDeta(UserID, dt);
            }
            catch
            {
                throw;
            }
        }

        public bool UpdateTempCustBrowDeta(string Query)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.UpdateTempCustBrowDeta(Query);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// This method Apply UMS
        /// </summary>
        /// <param name="applID">Application ID</param>
        /// <returns>true or false</returns>
        public bool ApplyUMS(int applID)
        {
            try
            {
                // A null transaction sends the call to the DAL overload that does not take a
                // transaction.
                return ApplyUserMgmtSystem(null, applID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method Apply UMS
        /// </summary>
        /// <param name="transaction">Transaction</param>
        /// <param name="applID">Application ID</param>
        /// <returns>true or false</returns>
        public bool ApplyUMS(IDbTransaction transaction, int applID)
        {
            try
            {
                return ApplyUserMgmtSystem(transaction, applID);
            }
            catch
            {
                throw;
            }
        }

        public void UpdateActiveUserSQLSessionID(int logiUserSessID)
        {
            try
            {
                CreateICommonLibDALInstance();
                iCommonLibDAL.UpdateActiveUserSQLSessionID(logiUserSessID);
            }
            catch
            {
                throw;
            }
        }

        public void CreateTempTable(string tableName, DataTable tblID, string columnName)
        {
            try
            {
                CreateICommonLibDALInstance();
                // The null first argument means no transaction is passed to the DAL for the temp
                // table.
                iCommonLibDAL.CreateTempTable(null, tableName, tblID, columnName);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Updates the head member of a group.
        /// </summary>
        /// <param name="groupID">Group ID</param>
        /// <param name="memberID">Member ID</param>
        public bool UpdateHeadMember(int groupID, int memberID, int userID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.UpdateHeadMember(groupID, memberID, userID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This Method Writes Log Information.
        /// </summary>
        /// <param name="ex">Exception Object</param>
        /// <param name="fileName">File Name</param>
        /// <returns>File Path</returns>
        public string WriteLog(Exception ex, string fileName)
        {
            CommonLibBL commonLibBL = null;

            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                return commonLibBL.WriteLog(ex, fileName);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
        }

        /// <summary>
        /// This Method Creates Directory.
        /// </summary>
        /// <param name="directory">Directory Path</param>
        public void CreateDirectoy(string directory)
        {
            CommonLibBL commonLibBL = null;

            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                commonLibBL.CreateDirectoy(directory);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
        }

        /// <summary>
        /// This Method Deletes Directory.
        /// </summary>
        /// <param name="directory">Directory Path</param>
        public void DeleteDirectoy(string directory)
        {
            CommonLibBL commonLibBL = null;

            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                commonLibBL.DeleteDirectoy(directory);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
        }

        /// <summary>
        /// This Method Deletes File.
        /// </summary>
        /// <param name="file">File Path</param>
        public void DeleteFile(string file)
        {
            CommonLibBL commonLibBL = null;

            try
            {
                commonLibBL = new CommonLibBL(dataLibrary);
                commonLibBL.DeleteFile(file);
            }
            catch
            {
                throw;
            }
            finally
            {
                commonLibBL = null;
            }
        }

        /// <summary>
        /// This method helps to Insert Google Drive DocType Log
        /// </summary>
        /// <param name="docName">Document Name</param>
        /// <param name="gDriveDocID">Google Document ID</param>
        /// <param name="docType">Document Type</param>
        /// <param name="primKeyValue">Primary Key Value</param>
        /// <param name="docLogID">Doc Log ID</param>
        /// <returns>Doc Log ID</returns>
        public int InsertGoogleDriveDocLog(string docName, string gDriveDocID, string docType, string primKeyValue, int docLogID)
        {
            try
            {
                CreateICommonLibDALInstance();
                // The docLogID value that was passed in is sent to the DAL, and whatever the DAL
                // returns replaces it as the result.
                docLogID = iCommonLibDAL.InsertGoogleDriveDocLog(docName, gDriveDocID, docType, primKeyValue, docLogID);
            }
            catch
            {
                throw;
            }
            return docLogID;
        }

        /// <summary>
        /// This method helps to Get current user count (logged in user count)
        /// </summary>
        /// <returns>user count</returns>
        public int GetCurrentUserCount()
        {
            int userCount = 0;
            try
            {
                CreateICommonLibDALInstance();
                userCount = iCommonLibDAL.GetCurrentUserCount();
            }
            catch
            {
                throw;
            }
            return userCount;
        }

        public int GetCurrentCustomerCount()
        {
            int customerCount = 0;
            try
            {
                CreateICommonLibDALInstance();
                customerCount = iCommonLibDAL.GetCurrentCustomerCount();
            }
            catch
            {
                throw;
            }
            return customerCount;
        }

        public DataTable GetGDocsFileID()
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetGDocsFileID();
            }
            catch
            {
                throw;
            }
        }

        public DataSet GetLicenseDetails(string ifaid)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetLicenseDetails(ifaid);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This Method Creates instance of CommonLibDAL class.
        /// </summary>
        private void CreateICommonLibDALInstance()
        {
            CommonLibDALFactory dalFactory = null;
            try
            {
                // The DAL is built once per instance. This check is not locked, so two threads
                // that share an instance could each build one.
                if (iCommonLibDAL == null)
                {
                    dalFactory = new CommonLibDALFactory(dataLibrary);
                    iCommonLibDAL = dalFactory.GetCommonLibDAL();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method Apply UMS
        /// </summary>
        /// <param name="transaction">Transaction</param>
        /// <param name="applID">Application ID</param>
        /// <returns>true or false</returns>
        private bool ApplyUserMgmtSystem(IDbTransaction transaction, int applID)
        {
            try
            {
                CreateICommonLibDALInstance();
                // Picks the DAL overload that matches the caller. A supplied transaction lets the
                // UMS work join the caller's unit of work.
                if (transaction == null)
                {
                    return iCommonLibDAL.ApplyUMS(applID);
                }
                else
                {
                    return iCommonLibDAL.ApplyUMS(transaction, applID);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method helps to generates PortFolioReport File path based on passed group code
        /// </summary>
        /// <param name="groupCode">Given Group Code</param>
        /// <returns>FilePath</returns>
        private string GetFileName(string groupCode)
        {
            string filePath = "";

            String reportPath = "";
            // Throws if the ApplicationFolder app setting is missing, because ToString is called
            // on null.
            reportPath = ConfigurationManager.AppSettings["ApplicationFolder"].ToString();
            reportPath += @"\PortFolioReports";

            if (!System.IO.Directory.Exists(reportPath))
            {
                System.IO.Directory.CreateDirectory(reportPath);
            }

            // Files are sorted into subfolders named after the first character of the group code.
            // For example, a code of "G102" goes under PortFolioReports\G. The code must not be
            // empty, which SavePortfolioReport checks before calling this.
            reportPath = reportPath + @"\" + groupCode.Substring(0, 1);

            if (!System.IO.Directory.Exists(reportPath))
            {
                System.IO.Directory.CreateDirectory(reportPath);
            }

            // The random part of the file name comes from Path.GetRandomFileName, which creates
            // no file, so repeated exports for the same group do not overwrite each other. For
            // example, "G102_kx3f0q2d.pdf".
            filePath = reportPath + @"\" + groupCode + @"_"
                + System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".pdf";


            return filePath;
        }

        public DataRow GetGroupAddressIDs(int groupID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetGroupAddressIDs(groupID);
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetTotalInward(string startdate, string enddate, string type, string filterquery)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetTotalInward(startdate, enddate, type, filterquery);
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetSIPPurchaseWidget(bool ISPURCHASE)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetSIPPurchaseWidget(ISPURCHASE);
            }
            catch
            {
                throw;
            }
        }

        public DataSet GetTotalSumm(string startdate, string enddate, string type, string filterquery)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetTotalSumm(startdate, enddate, type, filterquery);
            }
            catch
            {
                throw;
            }
        }

        public DataSet GetMembDatails(string startdate, string enddate)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetMembDatails(startdate, enddate);
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetIFADetails(string Name, string Domain,int IFAID, string Email, string mobile)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetIFADetails(Name, Domain, IFAID, Email, mobile);
            }
            catch
            {
                throw;
            }
        }

        public int GetSubbrokerCount()
        {
            int subbrokerCount = 0;
            try
            {
                CreateICommonLibDALInstance();
                subbrokerCount = iCommonLibDAL.GetSubbrokerCount();
            }
            catch
            {
                throw;
            }
            return subbrokerCount;
        }

        public DataSet GetOTPList(string MobNo, string Source)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetOTPList(MobNo, Source);
            }
            catch
            {
                throw;
            }
        }

        public DataSet GetVersion(string IFAID, string TYPE)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetVersion(IFAID, TYPE);
            }
            catch
            {
                throw;
            }
        }

        public bool SaveFavouriteMenu(DataTable dt)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.SaveFavouriteMenu(dt);
            }
            catch
            {
                throw;
            }
        }

        public DataTable GetFavouriteMenu(int UserID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.GetFavouriteMenu(UserID);
            }
            catch
            {
                throw;
            }
        }

        public bool DeleteFavouriteMenu(int MenuID,int UserID)
        {
            try
            {
                CreateICommonLibDALInstance();
                return iCommonLibDAL.DeleteFavouriteMenu(MenuID, UserID);
            }
            catch
            {
                throw;
            }
        }
        
    }
}
