/*
 * Flags for which ends of a data range are fixed; FixedMin | FixedMax is 0x0003.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Flags]
    [ComVisible(true)]
    [Guid("6DBCB235-B3D3-444a-963B-35EAF3D2712A")]
    public enum DtvUnitDataRangeLimits : int
    {
        FixedMin = 0x0001,
        FixedMax = 0x0002
    }
}
