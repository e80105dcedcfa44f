using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Which of the four limits of a _REGION are set (nonzero = set).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _REGION_FLAGS
    {
        public byte btHighAlarmLevel;
        public byte btHighWarningLevel;
        public byte btLowWarningLevel;
        public byte btLowAlarmLevel;
    }
}
