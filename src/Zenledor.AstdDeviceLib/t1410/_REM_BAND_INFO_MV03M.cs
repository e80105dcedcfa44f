using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// A remainder band: what is left of fRelBegin..fRelEnd once the listed relative bands
    /// (their parameter numbers) are cut out; its limits start 14 bytes in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct _REM_BAND_INFO_MV03M
    {
        public const int MAX_REL_BANDS = 16;

        public ushort nParamType;
        public ushort wParamUnitType;
        public float fRelBegin;
        public float fRelEnd;
        public ushort wParamNumber;
        public _REGION region;
        public ushort nRelBandCount;
        public fixed ushort wRelBandNumbers[MAX_REL_BANDS];
    }
}
