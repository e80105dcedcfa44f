using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Header of one waveform chunk (WAVE). Its DATA sub-chunk holds dwSampleCount 16-bit
    /// samples; a sample s stands for fKoeffA * s + fKoeffB in the channel's unit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SVibroHeader
    {
        public ushort wChannelNumber;
        public ushort wUnitType;
        public uint dwSampleCount;
        public float fKoeffA;
        public float fKoeffB;
    }
}
