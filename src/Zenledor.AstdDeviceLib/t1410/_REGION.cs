using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Alarm and warning limits of a parameter (20 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _REGION
    {
        public _REGION_FLAGS regions;
        public float fHighAlarmLevel;
        public float fHighWarningLevel;
        public float fLowWarningLevel;
        public float fLowAlarmLevel;
    }
}
