/*
 * Holds one listing entry; FtpDirectoryListParser fills its fields one by one, and the setters do
 * no checking.
 */
using System;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// One entry of an FTP directory listing.
    /// </summary>
    internal class FtpFile : IFtpFile
    {
        private bool m_IsDirectory;
        private string m_Name;
        private long m_Size;
        private DateTime m_DateTime;

        public bool IsDirectory
        {
            get { return m_IsDirectory; }
            set { m_IsDirectory = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Zero for a DOS directory; a UNIX entry keeps its listed size column, even for a
        /// directory.
        /// </summary>
        public long Size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public DateTime DateTime
        {
            get { return m_DateTime; }
            set { m_DateTime = value; }
        }
    }
}
