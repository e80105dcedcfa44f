/*
 * Three export outcomes; HaveData and PROCESS_XLS_OK equal NormalExport, and Impossible equals
 * Unknown.
 */
namespace Zenledor.VDEConnectivity
{
    public enum ProcessXlsState
    {
        Unknown = 0,
        NormalExport = 1,
        NoData = 2,
        HaveData = NormalExport, Impossible = Unknown,
        PROCESS_XLS_OK = NormalExport,
        PROCESS_XLS_NO_DATA = NoData,
    }
}
