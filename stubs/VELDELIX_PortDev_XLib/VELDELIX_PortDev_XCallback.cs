// Stand-in for the portable device manager ActiveX type library (VELDELIX_PortDev_XLib), whose
// interop assembly is not here: only the members the callers use.
namespace VELDELIX_PortDev_XLib
{
    /// <summary>
    /// The callback coclass, which the client implements.
    /// </summary>
    public interface VELDELIX_PortDev_XCallback : IVDST_PortDev_XCallback
    {
    }
}
