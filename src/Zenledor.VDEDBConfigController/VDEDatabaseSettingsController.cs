/*
 * Passes reads and writes of database settings to the remote object held by the shared connection
 * controller, cast to IDbInfoManager. Any exception from either call goes to the controller's
 * CheckException, together with a localized operation name looked up through ResourceLoaderStr.
 * The controller holds no state of its own besides the connection controller passed to its
 * constructor.
 */
using System;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDEAppControllers;
using ResourceLoaderStr = Zenledor.VDEAppControllers.ResourceLoaderStr;

namespace Zenledor.VDEDBConfigController
{
    public class VDEDatabaseSettingsController
    {
        #region Fields

        // Only connection controller need be shared
        private readonly ConnectionController    m_ConnectController;

        #endregion //Fields

        #region Constructor

        // Creates a new instance of VDEDatabaseSettingsController 
        public VDEDatabaseSettingsController(ConnectionController ccontroller)
		{
            this.m_ConnectController = ccontroller;
		}
        #endregion // Constructor

        #region Member methods

        // Operation to set database settings
        public void SetDatabaseSettings(DbSettingsDO mDO)
        {
            try
            {
                ((IDbInfoManager)m_ConnectController.RemoteType).SetDatabaseSettings(mDO);
            }
            catch (Exception e)
            {
                // The looked-up operation name labels the failure for CheckException. If the
                // resource set is missing, the label is "##OpSetDatabaseSettingsOperation##".
                this.m_ConnectController.CheckException(e, ResourceLoaderStr.GetString("OpSetDatabaseSettingsOperation"));
            }
        }

        // Retreives  database settings
        public DbSettingsDO GetDatabaseSettings()
        {
            // If the remote call throws and CheckException returns without throwing, info is still
            // null here, so callers must be ready for a null result.
            DbSettingsDO info = null;
            try
            {
                info = ((IDbInfoManager)m_ConnectController.RemoteType).GetDatabaseSettings();
            }
            catch (Exception e)
            {
                this.m_ConnectController.CheckException(e, ResourceLoaderStr.GetString("OpGetDatabaseSettingsOperation"));
            }
            return info;
        }
        #endregion // Member methods
    }
}
