/*
 * Reads the MailLog table through the DataLib given to the constructor. GetMailDataSet fetches the
 * rows whose IDs are listed in an input table. GetMailPaging returns one page, newest first, plus
 * a second table with the total row count.
 */
using System;
using System.Data;
using System.Linq;

using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold
{
    /// <summary>
    /// PostgreSQL data access of the CommonGUI mail log (VMGoldCommonGUI.MailLogS).
    /// </summary>
    internal class CommonGUISQLDAL : ICommonGUISQLDAL
    {
        private DataLib dataLibrary = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datalib">Data library</param>
        internal CommonGUISQLDAL(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        public DataSet GetMailDataSet(DataSet parameters)
        {
            // The first column of the first table holds the MailLogIDs.
            int[] mailLogIDs = parameters.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
            // ANY(@MailLogIDs) tests each row against the whole array parameter, so one query
            // serves any number of IDs; an empty input table gives an empty result.
            return DBLibrary.GetDataSet(dataLibrary, "SELECT * FROM MailLog WHERE MailLogID = ANY(@MailLogIDs) ORDER BY MailLogID",
                new DBParameter("MailLogIDs", mailLogIDs));
        }

        public DataSet GetMailPaging(DBParameters dbParam)
        {
            int pageSize = Convert.ToInt32(dbParam.Item("PageSize").Value);
            // CurrPage is one-based: page 3 of size 5 gives OFFSET (3 - 1) * 5 = 10 and skips the
            // ten newest rows. MailLogID DESC breaks ties on SentDate, so pages neither overlap
            // nor skip rows.
            DataSet mailDataSet = DBLibrary.GetDataSet(dataLibrary,
                "SELECT * FROM MailLog ORDER BY SentDate DESC, MailLogID DESC LIMIT @PageSize OFFSET @Offset",
                new DBParameter("PageSize", pageSize),
                new DBParameter("Offset", (Convert.ToInt32(dbParam.Item("CurrPage").Value) - 1) * pageSize));
            // The count comes from a separate query over the whole table and is added as the
            // second table, so callers read it from Tables[1].Rows[0]["TotalCount"].
            mailDataSet.Tables.Add(DBLibrary.GetDataTable(dataLibrary, "SELECT COUNT(*) AS TotalCount FROM MailLog"));
            return mailDataSet;
        }
    }
}
