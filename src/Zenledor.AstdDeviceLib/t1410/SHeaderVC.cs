using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Header of the vibration channels chunk (PRVC). Its DATA sub-chunk holds, for each channel
    /// set in dwChannelMask (bit n-1 for channel n, in ascending order), one record: a uint state
    /// register, (wParamCount + 7) / 8 uints of 4-bit parameter states, then wParamCount float
    /// values indexed by the parameter number of the device configuration.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SHeaderVC
    {
        public uint dwChannelMask;
        public ushort wParamCount;
        public ushort wReserved;
    }
}
