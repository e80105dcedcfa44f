using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// A band relative to a speed channel: amplitude limits 14 bytes in, phase limits 44 bytes
    /// in. wPhaseNumber is 0xFFFF when the band has no phase.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _REL_BAND_INFO_MV03M
    {
        public ushort nParamType;
        public ushort wParamUnitType;
        public float fRelBegin;
        public float fRelEnd;
        public ushort wParamNumber;
        public _REGION region;
        public short nBandType;
        public ushort wTachoChannelNumber;
        public float fBNumber;
        public ushort wPhaseNumber;
        public _REGION phaseRegion;
    }
}
