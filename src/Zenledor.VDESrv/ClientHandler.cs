/*
 * Keeps the state of one connected client: a display name, a database name, user settings and a
 * numeric id drawn from a process-wide counter when the handler is built. Two change flags,
 * StructChanged and DataChanged, are read and written under a per-instance lock, so one thread can
 * set them while another reads and clears them, as the facade's KeepAlive does with DataChanged.
 */
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal class ClientHandler
    {
        public string ClientName = "<none>";
        public string AcData = "<none>";
        public string DBName = string.Empty;
        public Zenledor.VDEConnectivity.UserSettingsDO UserSettings = new Zenledor.VDEConnectivity.UserSettingsDO();

        private bool m_StructChanged = false;

        public ClientHandler()
        {
            GenerateClientID();
        }

        /// <summary>
        /// Bumps the counter shared by all handlers and copies it, so the first handler built in
        /// the process gets id 1, the next 2, and so on.
        /// </summary>
        private void GenerateClientID()
        {
            m_LastClientId++;
            m_ClientId = m_LastClientId;
        }

        /// <summary>
        /// One lock guards both change flags; each accessor holds it only for the single read or
        /// write.
        /// </summary>
        private readonly object m_AccessLocker = new object();

        public bool StructChanged
        {
            get
            {
                bool res;
                lock (m_AccessLocker)
                {
                    res = m_StructChanged;
                }
                return res;
            }
            set
            {
                lock (m_AccessLocker)
                {
                    m_StructChanged = value;
                }
            }
        }

        private bool m_DataChanged = false;
        public bool DataChanged
        {
            get
            {
                bool res;
                lock (m_AccessLocker)
                {
                    res = m_DataChanged;
                }
                return res;
            }
            set
            {
                lock (m_AccessLocker)
                {
                    m_DataChanged = value;
                }
            }
        }

        /// <summary>
        /// Static, so every ClientHandler draws ids from this one counter.
        /// </summary>
        private static int m_LastClientId = 0;
        private int m_ClientId = 0;
        public int ClientId
        {
            get { return m_ClientId; }
        }

        private bool m_IsLocalIP = false;
        public bool IsLocalIP
        {
            get { return m_IsLocalIP; }
            set { m_IsLocalIP = value; }
        }
    }
}
