using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// A parameter calculated from the waveform (peak, peak-peak, average, crest, wave RMS);
    /// its limits start 4 bytes in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _CALC_PARAMETER_INFO_MV03M
    {
        public ushort nParamType;
        public ushort wParamNumber;
        public _REGION region;
    }
}
