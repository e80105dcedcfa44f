using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// A vibration channel of the device configuration with its parameter tables (unmanaged
    /// arrays owned by the channel table, freed with it).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct _VIBRO_CHANNEL_INFO_MV03M
    {
        public ushort wChannelNumber;
        public ushort wWaveUnitType;
        public uint nCalcParamCount;
        public _CALC_PARAMETER_INFO_MV03M* pCalcParams;
        public uint nBandCount;
        public _BAND_INFO_MV03M* pBands;
        public uint nRelBandCount;
        public _REL_BAND_INFO_MV03M* pRelBands;
        public uint nRemBandCount;
        public _REM_BAND_INFO_MV03M* pRemBands;
    }
}
