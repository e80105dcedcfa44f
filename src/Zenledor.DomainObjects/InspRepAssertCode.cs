namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Assessment of a parameter in an inspection report: the region whose threshold the value crossed.
	/// </summary>
	public enum InspRepAssertCode
	{
		/// <summary>No threshold crossed.</summary>
		Normal = 0,
		/// <summary>Warning level crossed.</summary>
		Warn = 1,
		OnlyWarn = Warn,
		AlarmOnWarningLevel = Warn,
		/// <summary>Alarm level crossed.</summary>
		Alarm = 2,
		OnlyAlarm = Alarm,
		AlarmOnAlarmLevel = Alarm,
		/// <summary>Absolute change threshold crossed.</summary>
		AbsChng = 3,
		AbsChg = AbsChng,
		AlarmOnChanged = AbsChng,
		/// <summary>Relative change threshold crossed.</summary>
		RelChng = 4,
		RelChg = RelChng,
		AlarmChangedChanged = RelChng
	}
}
