/*
 * Reads and writes folios and insurance-style policy rows through the DataLib given to the
 * constructor. GetConsolidatedData lists the folios of every member of a group.
 * GetConsolidateRenewList builds a paged PoliMast query from whichever filters are set, adding a
 * condition and its parameter in step. SaveConsolidatedData writes valuation and target columns
 * back to FoliMast in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold
{
    /// <summary>
    /// PostgreSQL data access of the consolidated data (VMGoldCommonConsolidated.None).
    /// </summary>
    internal class ConsolidatedDAL : IConsolidatedDAL
    {
        /// <summary>
        /// Passed to every DBLibrary call; the constructor sets it once.
        /// </summary>
        private DataLib dataLibrary = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datalib">Data library</param>
        internal ConsolidatedDAL(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        public DataSet GetConsolidatedData(int mfGroupID)
        {
            // Uses the same folio-to-group join as the group branch of GetCustomerReferance,
            // ordered by FoliID.
            return DBLibrary.GetDataSet(dataLibrary,
                "SELECT f.* FROM FoliMast f JOIN MembMast m ON m.MembID = f.MembID WHERE m.GrouID = @GrouID ORDER BY f.FoliID",
                new DBParameter("GrouID", mfGroupID));
        }

        public DataTable GetConsolidateRenewList(int ParaID, string Month, string Year,
            string CateID, int GroupID, int MembID, bool IsInveLog, int CurrPage, int PageSize,
            int VehiTypeID, int IsDispAll, string StarFrom, string EndTo, string Mode, string PoliType, string IsReview)
        {
            // The constant true keeps the WHERE clause valid when no filter applies, and lets each
            // condition be joined with AND.
            List<string> conditions = new List<string> { "true" };
            // CurrPage is one-based: page 1 starts at offset 0, and page 3 of size 20 at offset
            // 40.
            List<DBParameter> parameters = new List<DBParameter>
            {
                new DBParameter("PageSize", PageSize), new DBParameter("Offset", (CurrPage - 1) * PageSize)
            };
            // A filter given as empty or 0 matches every policy.
            void Filter(string condition, string name, object value)
            {
                // Comparing the text form lets one test serve strings and numbers: GroupID 0,
                // CateID "0", null and "" all skip their filter.
                if (value == null || Convert.ToString(value) == "" || Convert.ToString(value) == "0")
                    return;
                conditions.Add(condition);
                parameters.Add(new DBParameter(name, value));
            }

            // ParaID 1 filters by the month and year of RenewDate, and ParaID 2 by a date range.
            // IsDispAll 1, or any other ParaID, applies no date filter.
            if (IsDispAll != 1 && ParaID == 1)
            {
                Filter("EXTRACT(MONTH FROM RenewDate) = CAST(@Month AS integer)", "Month", Month);
                Filter("EXTRACT(YEAR FROM RenewDate) = CAST(@Year AS integer)", "Year", Year);
            }
            else if (IsDispAll != 1 && ParaID == 2)
            {
                Filter("RenewDate >= CAST(@StarFrom AS date)", "StarFrom", StarFrom);
                // Adding 1 day and comparing with < keeps the whole EndTo day inside the range.
                Filter("RenewDate < CAST(@EndTo AS date) + 1", "EndTo", EndTo);
            }
            Filter("CateID = CAST(@CateID AS integer)", "CateID", CateID);
            Filter("GrouID = @GrouID", "GrouID", GroupID);
            Filter("MembID = @MembID", "MembID", MembID);
            Filter("VehiTypeID = @VehiTypeID", "VehiTypeID", VehiTypeID);
            Filter("Mode = @Mode", "Mode", Mode);
            Filter("PoliType = @PoliType", "PoliType", PoliType);
            Filter("IsReview = CAST(@IsReview AS integer)", "IsReview", IsReview);

            return DBLibrary.GetDataTable(dataLibrary, "SELECT * FROM PoliMast WHERE " + string.Join(" AND ", conditions)
                + " ORDER BY RenewDate, PoliID LIMIT @PageSize OFFSET @Offset", parameters.ToArray());
        }

        public bool SaveConsolidatedData(DataSet consolidatedData)
        {
            // For each row of the first table, updates CurrValu, BookProf and StopLoss by FoliID,
            // all in one transaction; other columns are not written.
            return DBLibrary.RunInTransaction(dataLibrary, transaction =>
            {
                foreach (DataRow folioRow in consolidatedData.Tables[0].Rows)
                    DBLibrary.ExecuteNonQuery(dataLibrary, transaction,
                        "UPDATE FoliMast SET CurrValu = @CurrValu, BookProf = @BookProf, StopLoss = @StopLoss WHERE FoliID = @FoliID",
                        new DBParameter("CurrValu", folioRow["CurrValu"]), new DBParameter("BookProf", folioRow["BookProf"]),
                        new DBParameter("StopLoss", folioRow["StopLoss"]), new DBParameter("FoliID", folioRow["FoliID"]));
                return true;
            });
        }
    }
}
