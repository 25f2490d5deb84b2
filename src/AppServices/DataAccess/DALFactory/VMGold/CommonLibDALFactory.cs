using System;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.CommonLibrary;
using Bralerio.AppServices.DataAccess.DAL.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;

namespace Bralerio.AppServices.DataAccess.DALFactory.VMGold
{
    /// <summary>
    /// Creates the DAL classes of the VMGold business classes for a data library.
    /// </summary>
    public class CommonLibDALFactory
    {
        private DataLib dataLibrary = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datalib">Data library</param>
        public CommonLibDALFactory(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        /// <summary>
        /// Creates the common DAL.
        /// </summary>
        public ICommonLibDAL GetCommonLibDAL()
        {
            return new CommonLibDAL(dataLibrary);
        }

        /// <summary>
        /// Creates the CommonGUI DAL of the resource.
        /// </summary>
        /// <param name="resource">Resource (MailLogS)</param>
        public ICommonGUISQLDAL GetCommonGUIDAL(VMGoldCommonGUI resource)
        {
            return new CommonGUISQLDAL(dataLibrary);
        }

        /// <summary>
        /// Creates the consolidated DAL.
        /// </summary>
        /// <param name="resource">Resource (None)</param>
        public IConsolidatedDAL GetConsolidatedDAL(VMGoldCommonConsolidated resource)
        {
            return new ConsolidatedDAL(dataLibrary);
        }
    }
}
