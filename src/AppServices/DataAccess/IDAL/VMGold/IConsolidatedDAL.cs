using System;
using System.Data;

namespace Bralerio.AppServices.DataAccess.IDAL.VMGold
{
    /// <summary>
    /// Data access of the consolidated data.
    /// </summary>
    public interface IConsolidatedDAL
    {
        /// <summary>
        /// Gets the folios of the group's members.
        /// </summary>
        DataSet GetConsolidatedData(int mfGroupID);

        /// <summary>
        /// Gets a page of the policies by renewal date.
        /// </summary>
        DataTable GetConsolidateRenewList(int ParaID, string Month, string Year,
            string CateID, int GroupID, int MembID, bool IsInveLog, int CurrPage, int PageSize,
            int VehiTypeID, int IsDispAll, string StarFrom, string EndTo, string Mode, string PoliType, string IsReview);

        /// <summary>
        /// Writes the folio values of each row back.
        /// </summary>
        bool SaveConsolidatedData(DataSet consolidatedData);
    }
}
