/*
 * Holds mail configuration: an enable flag, a host name, port, user name and password, a POP3 host
 * and port, a sender, and a dictionary of mail tasks keyed by task type. The constructor sets
 * HostPort to 25, the standard SMTP port, and HostPortPop3 to 110, the standard POP3 port. It also
 * creates an empty task dictionary.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class MailSettingsDO : BaseDO
    {
        /// <summary>
        /// Defaults to false, so a new settings object has mail turned off until it is enabled.
        /// </summary>
        private Boolean m_Enable;
        public Boolean Enable
        {
            get { return this.m_Enable; }
            set { this.m_Enable = value; }
        }

        private String m_HostName;
        public String HostName
        {
            get { return this.m_HostName; }
            set { this.m_HostName = value; }
        }

        private String m_UserName;
        public String UserName
        {
            get { return this.m_UserName; }
            set { this.m_UserName = value; }
        }

        private String m_Password;
        public String Password
        {
            get { return this.m_Password; }
            set { this.m_Password = value; }
        }
        /// <summary>
        /// Plain Int32 with no range check; any value set here is used as is.
        /// </summary>
        private Int32 m_HostPort;
        public Int32 HostPort
        {
            get { return this.m_HostPort; }
            set { this.m_HostPort = value; }
        }
        private String m_HostNamePop3;
        public String HostNamePop3
        {
            get { return this.m_HostNamePop3; }
            set { this.m_HostNamePop3 = value; }
        }
        private Int32 m_HostPortPop3;
        public Int32 HostPortPop3
        {
            get { return this.m_HostPortPop3; }
            set { this.m_HostPortPop3 = value; }
        }

        private String m_Sender;
        public String Sender
        {
            get { return this.m_Sender; }
            set { this.m_Sender = value; }
        }

        public MailSettingsDO()
        {
            // Created first, so Tasks is not null on a new object; because keys are MailTaskType,
            // each type can hold at most one task, and adding a second task of the same type with
            // Add throws.
            m_Tasks = new Dictionary<MailTaskType, MailTaskDO>();
            m_HostPort = 25;
            m_HostPortPop3 = 110;
        }

        /// <summary>
        /// Declared after the constructor but assigned in it; the setter may replace the
        /// dictionary.
        /// </summary>
        private Dictionary<MailTaskType, MailTaskDO> m_Tasks;
        public Dictionary<MailTaskType, MailTaskDO> Tasks
        {
            get { return this.m_Tasks; }
            set { this.m_Tasks = value; }
        }
    }
}
