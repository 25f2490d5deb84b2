using System;
using System.Data;

using Bralerio.Shared.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared;
using Bralerio.Shared.CommonLibrary;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;

namespace Bralerio.AppServices.BusinessLogic.VMGold
{
    /// <summary>
    /// This class containes the method for Fetching Consolidated Data from VMGold DB
    /// </summary>
    public class ConsolidatedBusinessLogic
    {
        /// <summary>
        /// Built lazily on first use by CreateIConsolidatedDALInstance, then reused.
        /// </summary>
        private IConsolidatedDAL iConsolidatedDAL = null;
        private DataLib dataLibrary = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datalib">Data library</param>
        public ConsolidatedBusinessLogic(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        /// <summary>
        /// This method helps to Get Consolidated Data
        /// </summary>
        /// <param name="mfGroupID">MFGroupID (MFGroupID)</param>
        /// <returns>A Dataset which containes all consolidated data forr the passed mfGroupID</returns>
        public DataSet GetConsolidatedData(int mfGroupID)
        {
            try
            {
                CreateIConsolidatedDALInstance();
                return iConsolidatedDAL.GetConsolidatedData(mfGroupID);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method helps to fetch page wise renewal list data from DB
        /// </summary>
        /// <param name="ParaID">PARAID</param>
        /// <param name="Month">MONTH</param>
        /// <param name="Year">YEAR</param>
        /// <param name="CateID">CATEID</param>
        /// <param name="GroupID">GROUPID</param>
        /// <param name="MembID">MEMBID</param>
        /// <param name="IsInveLog">bool value for isinvelog</param>
        /// <param name="CurrPage">Current Page No</param>
        /// <param name="PageSize">Pagesize</param>
        /// <param name="VehiTypeID">VehiTypeID</param>
        /// <param name="IsDispAll">Display All or Not value</param>
        /// <returns> A Datatable containes first page records for the passed parameters</returns>
        public DataTable GetConsolidateRenewList(int ParaID, string Month, string Year,
            string CateID, int GroupID, int MembID, bool IsInveLog, int CurrPage, int PageSize,
            int VehiTypeID, int IsDispAll, string StarFrom, string EndTo, string Mode, string PoliType, string IsReview)
        {
            // Unlike the other methods in this class, this one has no try/catch. Behaviour is the
            // same, because the others only rethrow.
            CreateIConsolidatedDALInstance();
            return iConsolidatedDAL.GetConsolidateRenewList(ParaID, Month, Year,
                CateID, GroupID, MembID, IsInveLog, CurrPage, PageSize, VehiTypeID, IsDispAll, StarFrom,
                EndTo, Mode, PoliType, IsReview);
        }

        /// <summary>
        /// This method helps to Save Consolidated Data
        /// </summary>
        /// <param name="consolidatedData">ConsolidatedData (ConsolidatedData)</param>
        /// <returns>True if successful else False</returns>
        public bool SaveConsolidatedData(DataSet consolidatedData)
        {
            try
            {
                CreateIConsolidatedDALInstance();
                return iConsolidatedDAL.SaveConsolidatedData(consolidatedData);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Create instance of IConsolidatedDAL
        /// </summary>
        /// <exception cref="Exception">gets thrown</exception>
        private void CreateIConsolidatedDALInstance()
        {
            CommonLibDALFactory dalFactory = null;
            try
            {
                // The DAL is created only once per instance. This check is not thread-safe.
                if (iConsolidatedDAL == null)
                {
                    dalFactory = new CommonLibDALFactory(dataLibrary);
                    // The consolidated DAL is requested with VMGoldCommonConsolidated.None through
                    // the same factory that supplies the common DAL.
                    iConsolidatedDAL = dalFactory.GetConsolidatedDAL(VMGoldCommonConsolidated.None);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                dalFactory = null;
            }
        }
    }
}
