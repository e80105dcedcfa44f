/*
 * Exposes a TCP driver and an FTP driver through read-only properties.
 */
namespace Zenledor.OnlineDevices
{
    public interface IEthernetDriver 
    {
        ITcpDriver TcpDriver { get; }

        IFtpDriver FtpDriver { get; }    
    }
}
