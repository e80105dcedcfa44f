namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Validity of a measured value. Stored as a signed byte; where validities are combined, the larger
	/// value wins, so the order Unknown, Valid, PassiveAlarm, NoAlarm, PassiveWarning, ReadyForRegime,
	/// NotApplicable, Absent is kept.
	/// </summary>
	public enum ValidityDataTypes
	{
		/// <summary>Validity not known.</summary>
		Unknown = -1,
		vdt_Unknown = Unknown,
		vdNoValidity = Unknown,
		UninitializeAll = Unknown,
		/// <summary>Valid value.</summary>
		Valid = 0,
		VALID = Valid,
		Good = Valid,
		OK = Valid,
		Ok = Valid,
		Normal = Valid,
		ValidityOK = Valid,
		vdtValid = Valid,
		VDT_VALID = Valid,
		Valid0 = Valid,
		E_VALIDITY_DATA_TYPE_NORMAL = Valid,
		None = Valid,
		Default = Valid,
		vdtData = Valid,
		/// <summary>Passive alarm.</summary>
		PassiveAlarm = 1,
		/// <summary>No alarm.</summary>
		NoAlarm = 2,
		/// <summary>Passive warning.</summary>
		PassiveWarning = 3,
		/// <summary>Ready for the regime.</summary>
		ReadyForRegime = 4,
		/// <summary>Not applicable.</summary>
		NotApplicable = 5,
		/// <summary>No value present.</summary>
		Absent = 6,
		NoData = Absent,
		E_VALIDITY_DATA_TYPE_NOT_PRESENT = Absent,
		/// <summary>Invalid value.</summary>
		INVALID = 7,
		VDT_INVALID = INVALID,
		vdtNoValid = INVALID,
		ValideType_Fail = INVALID,
		ALARMED = 8,
		Alarim = 9,
		CalibrationPoint = 10,
		FILE_OPA_FAULT = 11,
		MAYBE = 12,
		NotCalibrated = 13,
		NotEnoughByRank = 14,
		NotValidated = 15,
		Overload = 16,
		PARAMETER_SWITCHED_OFF = 17,
		Stale = 18,
		Test = 19,
		Underload = 20,
		VDT_DEAD_PROC = 21,
		VDT_DEAD_PROX = 22,
		VDT_DEAD_TNSM = 23,
		VDT_LOW_PROC = 24,
		VDT_LOW_PROX = 25,
		ValidityInaccuratePhases = 26,
		vdt_Execute = 27,
		NotExists = Absent
	}
}
