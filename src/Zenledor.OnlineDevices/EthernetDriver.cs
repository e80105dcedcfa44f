/*
 * Bundles one TCP driver and one FTP client behind IEthernetDriver and exposes them as read-only
 * properties.
 */
namespace Zenledor.OnlineDevices
{
	public class EthernetDriver : IEthernetDriver
    {
        private ITcpDriver m_TcpDriver;
        private IFtpDriver m_FtpDriver;

        /// <summary>
        /// Each instance creates its own TcpDriver and FtpClient, and both stay the same for the
        /// object's lifetime.
        /// </summary>
        public EthernetDriver()
        {
            m_TcpDriver = new TcpDriver();
            m_FtpDriver = new FtpClient();
        }

        public ITcpDriver TcpDriver
        {
            get
            {
                return m_TcpDriver;
            }
        }

        public IFtpDriver FtpDriver
        {
            get
            {
                return m_FtpDriver;
            }
        }
    }
}
