/*
 * COM-visible contract for three parameter ids plus a dispersion radius. The radius is get-only
 * and is edited in place.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("6F579CAC-6542-48af-9A06-85B4B0166301")]
    public interface IDtvTrackParameters
    {
        uint AmplParameterId
		{
			get;
			set;
		}

		uint PhaseParameterId
		{
			get;
			set;
		}

        uint FreqParameterId
		{
			get;
			set;
		}


		IDtvDispersionRadius DispersionRadius
		{
			get;
		}
    }
}
