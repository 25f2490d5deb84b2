using System;
using System.Data;

using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold;


namespace Bralerio.AppServices.BusinessLogic.VMGold
{
    /// <summary>
    /// CommonLib CommonGUI The Business Loigic Class is used to Access The Datalayer for the Resources
    /// This Contains methods to Access The DAL and perform the operations on the Reource Generalwise to
    /// uniqueness about the Entity
    /// this Business loigic class contains the Methods of the Data Access Layer methods of CommonGUIDAL
    /// This class Will control and perform set of operations to Enitity attribute and throw back 
    /// the appropriate Objec to the Enitity to Fill its values which is acess by Presentation Layer
    /// </summary>
    public class CommonGUIBuisnessLogic
    {
        /// <summary>
        /// Dll File Assign to the Dataaccess Layer
        /// </summary>
        private DataLib dataLibrary;

        /// <summary>
        /// Intialising the Data layer instance
        /// </summary>
        private ICommonGUISQLDAL iCommonGUISQLDAL = null;

        /// <summary>
        /// Contructor which pivots the class instance and returns the instacnce
        /// </summary>
        /// <param name="datalib"></param>
        public CommonGUIBuisnessLogic(DataLib datalib)
        {
            // Only stores the DataLib. The DAL behind it is built later, on the first call that
            // needs it.
            dataLibrary = datalib;
        }

        /// <summary>
        /// This Methods is used to Retriev The Mail Details in the Dataset format
        /// from the DataBase through the parameters that are passed to it
        /// </summary>
        /// <param name="parameters">DataSet having the Primary Key and the Resource for Which it Needs to Be Performed</param>
        /// <returns>returns the Mail details as Dataset</returns>
        public DataSet GetMailDataSet(DataSet parameters)
        {
            try
            {
                // Must run before the DAL call below, because iCommonGUISQLDAL stays null until
                // CreateDALInstance has run once on this instance.
                this.CreateDALInstance();
                return iCommonGUISQLDAL.GetMailDataSet(parameters);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This Methods is used to Retriev The Mail Details page wise in the Dataset format
        /// from the DataBase through the parameters that are passed to it
        /// </summary>
        /// <param name="dbParam">Parameters for the page to be Retrieved</param>
        /// <returns>returns the Mail details as Dataset</returns>
        public DataSet GetMailPaging(DBParameters dbParam)
        {
            try
            {
                this.CreateDALInstance();
                return iCommonGUISQLDAL.GetMailPaging(dbParam);
            }
            catch
            {
                throw;
            }
        }
        #region Private functions

        /// <summary>
        /// Builds the DAL only on the first call and reuses it afterwards. It is always requested
        /// for VMGoldCommonGUI.MailLogS, so GetMailDataSet and GetMailPaging share one DAL
        /// instance.
        /// </summary>
        private void CreateDALInstance()
        {
            CommonLibDALFactory dalFactory = null;

            try
            {
                if (iCommonGUISQLDAL == null)
                {
                    dalFactory = new CommonLibDALFactory(this.dataLibrary);
                    iCommonGUISQLDAL = dalFactory.GetCommonGUIDAL(VMGoldCommonGUI.MailLogS);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
       
    }

}
