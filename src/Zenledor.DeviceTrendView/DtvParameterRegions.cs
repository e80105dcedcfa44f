/*
 * Flag bits selecting which of the four threshold levels apply. The bits are distinct and combine,
 * e.g. HighAlarmLevel | LowAlarmLevel is 0x000A.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Flags]
    [ComVisible(true)]
    [Guid("5979BD58-4BAA-40e7-AC47-58A98020A789")]
    public enum DtvParameterRegions : int
    {
        HighWarningLevel = 0x0001,
        HighAlarmLevel = 0x0002,
        LowWarningLevel = 0x0004,
        LowAlarmLevel = 0x0008
    }
}
