/*
 * Two command values; Undefined aliases Unknown (-1), Care aliases GetCurrentData (1).
 */
namespace Zenledor.VDEConnectivity
{
    public enum RealTimeCommandTypes
    {
        Unknown = -1,
        GetCurrentData = 1,
        Undefined = Unknown,
        Care = GetCurrentData
    }
}
