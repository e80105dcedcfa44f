/*
 * COM-visible contract naming a parameter by name, parameter id and unit id, with its threshold
 * regions.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("A3F258F2-6FE4-4aea-BB14-ECAF7FB3FB53")]
    public interface IDtvParameterDescriptor
    {
        string Name
        {
            get;
            set;
        }


        uint ParameterId
        {
            get;
            set;
        }


        uint UnitId
        {
            get;
            set;
        }


        /// <summary>
        /// Get-only, so callers edit the owned regions object in place.
        /// </summary>
        IDtvParameterRegions Regions
        {
            get;
        }
    }
}
