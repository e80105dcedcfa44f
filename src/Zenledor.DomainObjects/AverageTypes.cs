namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Averaging of a signal or spectrum (TAVERAGE_TYPES); -1 means not set.
	/// </summary>
	public enum AverageTypes
	{
		Undefined = -1,
		/// <summary>No averaging.</summary>
		eNone = 0,
		Linear = 1,
		AtLinear = Linear,
		ATLINEAR = Linear,
		RMS = 2,
		avtRMS = RMS,
		Max = 3,
		AtPeakHold = Max,
		Exponential = 4,
		AtExponential = Exponential,
		Blok = 5
	}
}
