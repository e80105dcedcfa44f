using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// A speed channel of the device configuration; its limits start 2 bytes in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _TACHO_CHANNEL_INFO_MV03M
    {
        public ushort wTachoUnitType;
        public _REGION region;
        public ushort wChannelNumber;
    }
}
