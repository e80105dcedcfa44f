/*
 * Groups database-related settings into serializable objects. DbSettingsDO holds mail settings and
 * write-data settings, and its constructor creates both. DbWriteDataSettingsDO holds a single
 * Boolean that starts as true.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class DbWriteDataSettingsDO : BaseDO
    {
        private Boolean m_WriteStopMachineInsp;
        public Boolean WriteStopMachineInsp
        {
            get { return this.m_WriteStopMachineInsp; }
            set { this.m_WriteStopMachineInsp = value; }
        }

        public DbWriteDataSettingsDO()
        {
            // Defaults to true, so a new object has this flag set until a caller clears it.
            m_WriteStopMachineInsp = true;
        }
    }

    [Serializable]
    public class DbSettingsDO : BaseDO
    {
        private MailSettingsDO m_MailSettings;
        public MailSettingsDO MailSettings
        {
            get { return this.m_MailSettings; }
            set { this.m_MailSettings = value; }
        }  

        private DbWriteDataSettingsDO m_DbWriteDataSettings;
        public DbWriteDataSettingsDO DbWriteDataSettings
        {
            get { return this.m_DbWriteDataSettings; }
            set { this.m_DbWriteDataSettings = value; }
        }

        public DbSettingsDO()
        {
            // Both children are created here, so a new DbSettingsDO never starts with null
            // settings; the setters can still replace them with any value, null included.
            m_DbWriteDataSettings = new DbWriteDataSettingsDO();
            m_MailSettings = new MailSettingsDO();
        }
    }
}
