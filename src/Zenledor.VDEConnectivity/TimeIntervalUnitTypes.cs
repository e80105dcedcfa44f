/*
 * Units rise from Second (1) to Year (9), and zero is Unknown, so a default value means Unknown.
 */
namespace Zenledor.VDEConnectivity
{
    public enum TimeIntervalUnitTypes
    {
        Unknown = 0,
        Second = 1,
        Minute = 2,
        Hour = 3,
        Day = 4,
        Week = 5,
        TenDays = 6,
        Month = 7,
        Quarter = 8,
        Year = 9,
    }
}
