// Stand-in for the portable device manager ActiveX type library (VELDELIX_PortDev_XLib), whose
// interop assembly is not here: only the members the callers use.
namespace VELDELIX_PortDev_XLib
{
    /// <summary>
    /// Implemented by the client: the manager asks it for routes and hands it what a device
    /// returned.
    /// </summary>
    public interface IVDST_PortDev_XCallback
    {
        /// <summary>
        /// Returns the route list for the device described by DeviceInfo, or null; MessageToUser
        /// is a text to show, or empty.
        /// </summary>
        object GetRoutesList(object DeviceInfo, out string MessageToUser);

        object GetRouteInfo(object Route);

        void AfterGetRouteData(string Route);

        void AfterGetCoastRouteData(string Route);

        void AfterGetBumpRouteData(string Route);

        void AfterLoadRoutesDataErrors(string sFileNames);
    }
}
