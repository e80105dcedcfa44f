using System;
using System.Runtime.InteropServices;

using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT
{
    internal partial class CommPortAccessObjectDispatcher
    {
        /// <summary>
        /// Creates the serial port object through COM, as the device drivers are, and opens it on
        /// the port of the topology item. A port that cannot be created or opened is reported as
        /// an RTPortAccessException.
        /// </summary>
        protected override object CreatePortAccessObject(DeviceTopologyItem portIdentifier)
        {
            IAstdDevCommPort2 port = null;
            try
            {
                port = (IAstdDevCommPort2)Activator.CreateInstance(Type.GetTypeFromCLSID(typeof(AstdDevCommPort2Class).GUID));
                port.Open(portIdentifier.PortIdentifier);
            }
            catch (COMException ex)
            {
                string message = String.Format(ResourceLoaderStr.GetString("RTMsg_CommPortOpeningError"), portIdentifier.PortIdentifier);
                string reason = String.Format(ResourceLoaderStr.GetString("RTMsg_WinError"), ex.Message, ex.ErrorCode);
                string recommendation = "";

                RTPortAccessException outEx = new RTPortAccessException(ex, message, reason, recommendation);

                throw outEx;
            }

            return port;
        }
    }
}
