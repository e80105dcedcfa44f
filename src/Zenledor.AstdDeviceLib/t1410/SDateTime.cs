using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// Device clock reading (8 bytes); the year is counted from 2000.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SDateTime
    {
        public byte nYear;
        public byte nMonth;
        public byte nDay;
        public byte nHour;
        public byte nMinute;
        public byte nSecond;
        public ushort wMilliSec;
    }
}
