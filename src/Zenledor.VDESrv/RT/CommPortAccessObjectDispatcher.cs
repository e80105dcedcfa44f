/*
 * Closes and releases the COM communication-port objects held by the base dispatcher, so ports can
 * be freed in ReleasePorts.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Zenledor.VDECommon;
using Zenledor.VDFObjects;
using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT
{
    internal partial class CommPortAccessObjectDispatcher: PortAccessObjectDispatcher
    {

        #region .ctor

		public CommPortAccessObjectDispatcher(List<DeviceTopologyItem> portIdentifierList):base(portIdentifierList)
		{
		}

        #endregion

        protected override void ReleasePortAccessObject(object port)
        {
            // ReleasePorts passes each stored port, so a null entry is skipped. Any other object
            // must implement IAstdDevCommPort2, or the cast throws InvalidCastException.
            if (port != null)
            {
                IAstdDevCommPort2 p = ((IAstdDevCommPort2)port);
                p.Close();
                // The port is closed before its COM wrapper is released, because after
                // ReleaseComObject it can no longer be called.
                Marshal.ReleaseComObject(p);
            }
        }
    }
}
