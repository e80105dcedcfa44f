using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Header of a slow trend record (STND): its time and the number of SParamSlow entries in
    /// its DATA sub-chunk.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct STrendSlowHeader
    {
        public SDateTime dtTrendTime;
        public ushort nTrendCount;
        public ushort wReserved;
    }
}
