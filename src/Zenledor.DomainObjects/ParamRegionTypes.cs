namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a parameter region (set of thresholds): the warning/alarm region, the absolute
	/// difference region and the relative difference region.
	/// </summary>
	public enum ParamRegionTypes
	{
		/// <summary>No region.</summary>
		None = -1,
		ParamRegionNone = None,
		/// <summary>Warning and alarm thresholds of the value.</summary>
		regular = 0,
		R = regular,
		Main = regular,
		Normal = regular,
		PRT_WRN_ALRM_REGION = regular,
		ParamAbsolutRegion = regular,
		AbsoluteRegion = regular,
		Absolute = regular,
		AbsNormLimits = regular,
		Limits = regular,
		Level = regular,
		Warning = regular,
		ActiveRegion = regular,
		Overall = regular,
		/// <summary>Thresholds of the absolute difference from a reference value.</summary>
		absolute = 1,
		A = absolute,
		AbsDiff = absolute,
		AbsDiffRegion = absolute,
		ParamAbsDiffRegion = absolute,
		PRT_ABSDIFF_REGION = absolute,
		AbsoluteDifference = absolute,
		Difference = absolute,
		AbsChange = absolute,
		/// <summary>Thresholds of the relative difference from a reference value.</summary>
		relative = 2,
		D = relative,
		RelDiff = relative,
		RelDiffRegion = relative,
		ParamRelDiffRegion = relative,
		PRT_RELDIFF_REGION = relative,
		RelativeDifference = relative,
		Relative = relative,
		RelChange = relative,
		RelativeRegion = relative,
		All = 3,
		Band = 4,
		Machine = 5,
		ParamRegionModel = 6,
		PointParameter = 7,
		REM = 8,
		Scalar = 9,
		SingleValuedWithoutLimits = 10,
		SlowRegion = 11,
		Steady = 12,
		Trend = 13,
		TrendDynAct = 14,
		TrendStatAct = 15,
		TYPE_PARAM_REGION = 16,
		UnAllowed = 17
	}
}
