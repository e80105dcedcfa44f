namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Which points an inspection report lists.
	/// </summary>
	public enum InspRepRegionsFilter
	{
		/// <summary>Every point the model defines.</summary>
		All = 0,
		NoFiltration = All,
		PointOnly = All,
		ModelDefined = All,
		CtrlRegions = All,
		WorkAndReserv = All,
		/// <summary>Only the points with a crossed threshold.</summary>
		OnlyWithAlarm = 1,
		BreachedPointsOnly = OnlyWithAlarm,
		AlarmWarningPointsOnly = OnlyWithAlarm,
		ModelDefinedAndAlarm = OnlyWithAlarm
	}
}
