/*
 * COM-visible contract for high and low warning and alarm levels plus a mask of which are active.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("218D2E3A-C9B3-4cbe-AF90-4D100CB6A098")]
    public interface IDtvParameterRegions
    {
        float WarningLevelHigh
        {
            get;
            set;
        }


        float AlarmLevelHigh
        {
            get;
            set;
        }


        float WarningLevelLow
        {
            get;
            set;
        }


        float AlarmLevelLow
        {
            get;
            set;
        }


        /// <summary>
        /// Takes combined DtvParameterRegions bits. In DtvParameterRegionsImpl, a level whose bit
        /// is clear keeps its stored value.
        /// </summary>
        DtvParameterRegions ActiveRegions
        {
            get;
            set;
        }
    }
}
