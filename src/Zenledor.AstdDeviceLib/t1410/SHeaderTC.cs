using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Header of the speed (tacho) channels chunk (PRTC). Its DATA sub-chunk holds, for each
    /// channel set in dwChannelMask (bit n-1 for channel n, in ascending order), a uint state
    /// register and the float rotation frequency.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SHeaderTC
    {
        public uint dwChannelMask;
    }
}
