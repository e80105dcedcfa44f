using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// One slow trend value (16 bytes). Channel holds the channel type in its two top bits
    /// (vibration 0x0000, speed 0x4000, regime 0x8000) and the 0-based channel number below them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SParamSlow
    {
        public ushort Channel;
        public ushort Parameter;
        public float MinValue;
        public float MaxValue;
        public uint State;
    }
}
