// Stand-in for the portable device manager ActiveX type library (VELDELIX_PortDev_XLib), whose
// interop assembly is not here: only the members the callers use.
namespace VELDELIX_PortDev_XLib
{
    /// <summary>
    /// The device manager control coclass: a plain object that keeps what is set on it. No device
    /// is attached, so it never calls the callback and loads no route into a device.
    /// </summary>
    public class VELDELIX_PortDev_X : IVDST_PortDev_XMgr
    {
        public VELDELIX_PortDev_XCallback Callback { get; private set; }
        public string DirectoryName { get; private set; }
        public object[] Devices { get; private set; }
        public uint LanguageID { get; private set; }
        public object[] Routes { get; private set; }

        public void SetCallback(VELDELIX_PortDev_XCallback pICallback)
        {
            Callback = pICallback;
        }

        public void Initialize(string sDirectoryName, object[] pDevices, uint dwLanguageID)
        {
            DirectoryName = sDirectoryName;
            Devices = pDevices;
            LanguageID = dwLanguageID;
        }

        /// <summary>
        /// Drops the callback, which a shut down manager no longer calls.
        /// </summary>
        public void Finalize()
        {
            Callback = null;
        }

        public void LoadRoutes(object[] pDevices)
        {
            Routes = pDevices;
        }
    }
}
