/*
 * Contract for three uint parameter ids named Ampl, Phase and Freq, plus a read-only
 * IApftvDispersionRadius reference.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("0AEA7DBA-A087-4961-8272-C66DDFAC5FFF")]
	public interface IApftvTrackParameters
	{
		uint AmplParameterId{get; set;}
		uint PhaseParameterId{get; set;}
		uint FreqParameterId{get; set;}
		IApftvDispersionRadius DispersionRadius{get;}
	}
}
