using System;
using System.Drawing;

namespace Zenledor.VDE
{
    /// <summary>
    /// One device type as a menu entry: the device's group and type, the name its menu item is
    /// keyed by, its icon and its names for the menu text.
    /// </summary>
    public interface IToolStripMenuForDevicesCompatible
    {
        int DeviceGroupId { get; }

        int DeviceTypeId { get; }

        String UniqueName { get; }

        Icon MenuItemIcon { get; }

        String DeviceName { get; }

        String LocalizedDeviceName { get; }

        String LocalizedDeviceShortName { get; }
    }
}
