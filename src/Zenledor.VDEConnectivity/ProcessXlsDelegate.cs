/*
 * Declares a callback that takes a report getter and returns an export state.
 */
namespace Zenledor.VDEConnectivity
{
    public delegate ProcessXlsState ProcessXlsDelegate(GetInspReportDelegate dlgtGetInspReport);
}
