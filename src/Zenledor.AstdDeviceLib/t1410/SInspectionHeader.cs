using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Header of an inspection (orbit) frame (INSP): the time the measurement started.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SInspectionHeader
    {
        public SDateTime dtStart;
    }
}
