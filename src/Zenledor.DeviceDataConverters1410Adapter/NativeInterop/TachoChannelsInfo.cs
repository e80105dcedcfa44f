using System.Runtime.InteropServices;
using Zenledor.AstdDeviceLib.t1410;

namespace Zenledor.DeviceDataConverters1410Adapter.NativeInterop
{
    /// <summary>
    /// Unmanaged table of the speed channels read from the device configuration
    /// (NativeMethods.LoadTachoChannelsInfo builds it, DeleteTachoChannelsInfo frees it).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct TachoChannelsInfo
    {
        public uint nCount;
        public _TACHO_CHANNEL_INFO_MV03M* pChannels;
    }
}
