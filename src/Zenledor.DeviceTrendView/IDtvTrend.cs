/*
 * COM-visible contract tying a parameter descriptor to its array of DtvTrendData samples.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("348DC8DB-6E86-4caf-B084-87BC492CAD2D")]
    public interface IDtvTrend
    {

		IDtvParameterDescriptor ParameterDescriptor
		{
			get;
			set;
		}

        DtvTrendData[] DataArray
        {
            get;
            set;
        }
    }
}
