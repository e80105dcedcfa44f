using System.Runtime.InteropServices;
using Zenledor.AstdDeviceLib.t1410;

namespace Zenledor.DeviceDataConverters1410Adapter.NativeInterop
{
    /// <summary>
    /// Unmanaged table of the vibration channels read from the device configuration
    /// (NativeMethods.LoadVibroChannelsInfo builds it, DeleteVibroChannelsInfo frees it).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct VibroChannelsInfo
    {
        public uint nCount;
        public _VIBRO_CHANNEL_INFO_MV03M* pChannels;
    }
}
