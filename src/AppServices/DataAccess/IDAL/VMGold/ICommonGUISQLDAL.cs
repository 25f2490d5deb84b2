using System;
using System.Data;

using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.DataAccess.IDAL.VMGold
{
    /// <summary>
    /// Data access of the CommonGUI resources (the mail log).
    /// </summary>
    public interface ICommonGUISQLDAL
    {
        /// <summary>
        /// Gets the mail rows whose keys stand in the first table of the DataSet.
        /// </summary>
        DataSet GetMailDataSet(DataSet parameters);

        /// <summary>
        /// Gets a page of the mail rows (CurrPage, PageSize) and the total count.
        /// </summary>
        DataSet GetMailPaging(DBParameters dbParam);
    }
}
