/*
 * COM-visible contract for a data range minimum and maximum plus DtvUnitDataRangeLimits flags
 * stating which ends are fixed.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("8DB74D5B-765A-42c7-BF50-832477AED729")]
    public interface IDtvUnitDataRangeLimits
    {
        float DataRangeMin
        {
            get;
            set;
        }


        float DataRangeMax
        {
            get;
            set;
        }


        DtvUnitDataRangeLimits ActiveDataRangeLimits
        {
            get;
            set;
        }
    }
}
