using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Header of one speed channel chunk (TAXO). Its DATA sub-chunk holds dwMarkCount uint
    /// once-per-revolution marks counted in dwResolution units.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct STachoHeader
    {
        public ushort wChannelNumber;
        public ushort wUnitType;
        public uint dwResolution;
        public uint dwMarkCount;
        public float fRotationFrequency;
    }
}
