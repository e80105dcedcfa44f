namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Alarm state of a value or an event. Values are the alarm identifiers of the database
	/// (TPARAM_REGION_VALUES.ALARM_ID, where 2 is the passive state); stored as a signed byte.
	/// </summary>
	public enum EventStatusTypes
	{
		/// <summary>State not known.</summary>
		Undefined = -1,
		EST_UNKNOWN = Undefined,
		/// <summary>No state.</summary>
		None = 0,
		Zero = None,
		EST_NONE = None,
		Absence = None,
		/// <summary>Normal.</summary>
		Normal = 1,
		NormalState = Normal,
		EventStatusNormal = Normal,
		NoAlarm = Normal,
		/// <summary>Passive.</summary>
		Passive = 2,
		Inactive = Passive,
		/// <summary>Warning.</summary>
		Warning = 3,
		Warning1 = Warning,
		WarningActive = Warning,
		WarningOnMeasurement = Warning,
		NewWarning = Warning,
		/// <summary>Alarm.</summary>
		Alarm = 4,
		Alarm1 = Alarm,
		AlarmActive = Alarm,
		AlarmOnMeasurement = Alarm,
		Critical = Alarm,
		Unknown = 5,
		NA = 6,
		Attention = 7,
		Dangerous = 8,
		Afirmative = 9,
		Alarm1Acknowledged = 10,
		Alarm2 = 11,
		Alarm2Acknowledged = 12,
		AlarmEquipments = 13,
		AlarmForging = 14,
		AlarmInactive = 15,
		CriticalCrossedDown = 16,
		CriticalCrossedUp = 17,
		DangerOscill = 18,
		DangerValue = 19,
		DevicesError = 20,
		Doubtful = 21,
		EST_CLOSED = 22,
		EST_DELETED = 23,
		EST_DELETING = 24,
		EST_FALLING = 25,
		EST_INPROG = 26,
		EST_RISING = 27,
		EST_SETTING = 28,
		Evident = 29,
		IlluminatedAlarm = 30,
		PreAlarmOscill = 31,
		PreAlarmValue = 32,
		Requsted = 33,
		RevisionForecast = 34,
		RevisionRequired = 35,
		Started = 36,
		Unreliable = 37,
		Warning2 = 38,
		WarningAcknowledged = 39,
		WarningForging = 40,
		WarningInactive = 41,
		WarningIsIlluminated = 42
	}
}
