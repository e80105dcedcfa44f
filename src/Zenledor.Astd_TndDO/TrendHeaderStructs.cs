using System;

namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Flags: combine with bitwise OR; for example 5 means HighWarningLevel and HighAlarmLevel.
    /// </summary>
    [Flags]
    public enum TrendsThresholdFields
    {
        None = 0,
        HighWarningLevel = 1,
        LowWarningLevel = 2,
        HighAlarmLevel = 4,
        LowAlarmLevel = 8
    };

    /// <summary>
    /// Codes live in the top two bits of a uint; Absent and No both mean no value but differ in
    /// bits.
    /// </summary>
    public enum ValueVisibilities : UInt32
    {
        Absent = 0,         // No Value
        No = 0x40000000,    // No Value
        Part = 0x80000000,  // Value Cut Off
        Yes = 0xC0000000,   // Valid Value
        /// <summary>
        /// Yes and Mask share a value, so a name lookup for 0xC0000000 may return either.
        /// </summary>
        Mask = 0xC0000000   // Value Visibility Mask
    };
}
