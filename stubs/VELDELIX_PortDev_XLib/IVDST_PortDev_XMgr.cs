// Stand-in for the portable device manager ActiveX type library (VELDELIX_PortDev_XLib), whose
// interop assembly is not here: only the members the callers use.
namespace VELDELIX_PortDev_XLib
{
    /// <summary>
    /// The device manager control. The devices are route lists of the portable devices; the
    /// manager reports to the callback set with SetCallback.
    /// </summary>
    public interface IVDST_PortDev_XMgr
    {
        void SetCallback(VELDELIX_PortDev_XCallback pICallback);

        void Initialize(string sDirectoryName, object[] pDevices, uint dwLanguageID);

        /// <summary>
        /// Shuts the manager down.
        /// </summary>
        void Finalize();

        void LoadRoutes(object[] pDevices);
    }
}
