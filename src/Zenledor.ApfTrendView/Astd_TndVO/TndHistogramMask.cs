// Stand-in for the trends view control of src/Astd_TndVO (Astd_TndVO.TrendsView), which cannot
// be built: its native half is not in the tree. Only the members the callers use. It is kept in the
// library, not in stubs/, because it implements the library's own interfaces (Zenledor.Astd_TndDO).
// It draws nothing and keeps what is set on it.
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// The bars of a trend's histogram that count when its data is asked for: every bar of the
	/// histogram it was made from (the bars are chosen on the drawing, which is not here).
	/// </summary>
	internal class TndHistogramMask : ITrendHistogramMask
	{
		public TndHistogramMask(ITrendHistogram histogram)
		{
			BeginArg = histogram.BeginArg;
			DeltaArg = histogram.DeltaArg;
			BarEnabled = new bool[histogram.Bars.Length];
			for (int i = 0; i < BarEnabled.Length; i++)
			{
				BarEnabled[i] = true;
			}
		}

		public float BeginArg { get; set; }

		public float DeltaArg { get; set; }

		public bool[] BarEnabled { get; set; }

		/// <summary>
		/// False when the histogram's bars are laid out otherwise (count, start or width): the mask
		/// is then made anew.
		/// </summary>
		public bool Fits(ITrendHistogram histogram)
		{
			return BarEnabled.Length == histogram.Bars.Length && BeginArg == histogram.BeginArg && DeltaArg == histogram.DeltaArg;
		}
	}
}
