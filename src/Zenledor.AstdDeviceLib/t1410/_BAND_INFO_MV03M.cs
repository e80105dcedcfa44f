using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// An absolute band (fixed frequencies); its limits start 14 bytes in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _BAND_INFO_MV03M
    {
        public ushort nParamType;
        public ushort wParamUnitType;
        public float fBegFrequency;
        public float fEndFrequency;
        public ushort wParamNumber;
        public _REGION region;
    }
}
