/*
 * Callback contract for a receiver that is handed FTP data as bytes.
 */
namespace Zenledor.OnlineDevices
{
    public interface IFtpDataReceiver
    {
        void OnReceiveFtpData(byte[] data);
    }
}
