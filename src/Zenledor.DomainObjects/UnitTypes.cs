namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Measurement unit of a parameter or signal. Values are the unit type identifiers of the database
	/// table TUNIT_TYPES and of the device files (the same numbering as the unit codes of the view
	/// objects, e.g. 101 m/s2, 102 mm/s, 103 um, 113 mils, 201 Hz, 202 rpm, 602 s); -1 means no unit.
	/// </summary>
	public enum UnitTypes
	{
		/// <summary>No unit (not set).</summary>
		Undefined = -1,
		UnitTypeUnknown = Undefined,
		Unknown = Undefined,
		NotAssigned = Undefined,
		NoType = Undefined,
		NoUnitType = Undefined,
		None = Undefined,
		utNone = Undefined,
		eNone = Undefined,
		UnitTypeNone = Undefined,
		MUT_UNACCEPTABLE = Undefined,
		DataTypeLess = Undefined,
		/// <summary>Dimensionless value (integer code).</summary>
		UnitTypeWithoutDimension = 1,
		UnitTypeTimes = UnitTypeWithoutDimension,
		Ku = UnitTypeWithoutDimension,
		/// <summary>Acceleration, m/s2.</summary>
		UnitTypeMPerSecond2 = 101,
		m_s2 = UnitTypeMPerSecond2,
		MPerSq = UnitTypeMPerSecond2,
		MetersPerSecondSquared = UnitTypeMPerSecond2,
		AcsMSec2 = UnitTypeMPerSecond2,
		UTAcceleration = UnitTypeMPerSecond2,
		Acceleration = UnitTypeMPerSecond2,
		Acceleration_a = UnitTypeMPerSecond2,
		ACCEL = UnitTypeMPerSecond2,
		/// <summary>Velocity, mm/s.</summary>
		UnitTypeMMPerSecond = 102,
		mm_s = UnitTypeMMPerSecond,
		MMPS = UnitTypeMMPerSecond,
		VelMmSec = UnitTypeMMPerSecond,
		MillimeterPerSecond = UnitTypeMMPerSecond,
		MillimetersPerSecond = UnitTypeMMPerSecond,
		eMilliMeterPerSec = UnitTypeMMPerSecond,
		utMmSec = UnitTypeMMPerSecond,
		mms = UnitTypeMMPerSecond,
		UTVelocity = UnitTypeMMPerSecond,
		Velocity = UnitTypeMMPerSecond,
		Velocity_v = UnitTypeMMPerSecond,
		/// <summary>Displacement, um.</summary>
		UnitTypeMicron = 103,
		mkm = UnitTypeMicron,
		Micron = UnitTypeMicron,
		Microns = UnitTypeMicron,
		Micrometer = UnitTypeMicron,
		UMICRON = UnitTypeMicron,
		DispMicron = UnitTypeMicron,
		UTDisplacement = UnitTypeMicron,
		MICRO = UnitTypeMicron,
		Distance = UnitTypeMicron,
		Displacement_s = UnitTypeMicron,
		/// <summary>Voltage, mV.</summary>
		Millivolt = 104,
		/// <summary>Acceleration, g.</summary>
		UnitTypeG = 111,
		g = UnitTypeG,
		Gs = UnitTypeG,
		AcsG = UnitTypeG,
		UTAccG = UnitTypeG,
		/// <summary>Velocity, in/s.</summary>
		UnitTypeInch = 112,
		InchPerSecond = UnitTypeInch,
		IPS = UnitTypeInch,
		VelInSec = UnitTypeInch,
		UTVelocIn = UnitTypeInch,
		eInchPerSec = UnitTypeInch,
		/// <summary>Displacement, mils.</summary>
		UnitTypeMil = 113,
		Mil = UnitTypeMil,
		Mils = UnitTypeMil,
		UMIL = UnitTypeMil,
		UTDisplMils = UnitTypeMil,
		thou = UnitTypeMil,
		/// <summary>Frequency, Hz.</summary>
		Hertz = 201,
		Hz = Hertz,
		HZ = Hertz,
		hz = Hertz,
		/// <summary>Rotation speed, rpm.</summary>
		RPM = 202,
		rpm = RPM,
		utRPM = RPM,
		RevolutionsMin = RPM,
		Rounds_per_minute = RPM,
		UT_FREQUENCY_RPM = RPM,
		RPM101 = RPM,
		MachineRotationFrequency = RPM,
		/// <summary>Frequency, cycles per minute.</summary>
		CPM = 203,
		UnitFrequencyCPM = CPM,
		/// <summary>Rotation speed, revolutions per second.</summary>
		RPS = 205,
		/// <summary>Temperature, degrees Celsius.</summary>
		UnitTypeDegreeC = 301,
		/// <summary>Temperature, kelvin.</summary>
		UnitTypeDegreeK = 302,
		/// <summary>Voltage, V.</summary>
		UnitTypeV = 324,
		Volt = UnitTypeV,
		/// <summary>Percent.</summary>
		UnitTypePercent = 326,
		Percent = UnitTypePercent,
		Percents = UnitTypePercent,
		PercentUnit = UnitTypePercent,
		/// <summary>Mass, kg.</summary>
		kg = 333,
		/// <summary>Length, mm.</summary>
		UnitTypeMM = 334,
		mm = UnitTypeMM,
		Mm = UnitTypeMM,
		millimeter = UnitTypeMM,
		Millimeter = UnitTypeMM,
		/// <summary>Length, cm.</summary>
		centimeter = 335,
		/// <summary>Length, m.</summary>
		m = 336,
		Meter = m,
		Metres = m,
		/// <summary>Velocity, m/s.</summary>
		m_s = 337,
		MeterPerSecond = m_s,
		eMeterPerSec = m_s,
		/// <summary>Angle, radian.</summary>
		UnitTypeRad = 501,
		Radian = UnitTypeRad,
		/// <summary>Angle, degree.</summary>
		UnitTypeDegree = 502,
		degr = UnitTypeDegree,
		DegreesUnit = UnitTypeDegree,
		ANGLE_DEG_TYPE = UnitTypeDegree,
		evUdeg = UnitTypeDegree,
		/// <summary>Time, ms.</summary>
		MilliSeconds = 601,
		/// <summary>Time, s.</summary>
		UnitTypeSecond = 602,
		Second = UnitTypeSecond,
		Time = UnitTypeSecond,
		/// <summary>Temperature, degrees Fahrenheit.</summary>
		UnitTypeDegreeF = 603,
		/// <summary>Current, A.</summary>
		UnitTypeA = 604,
		Ampere = UnitTypeA,
		/// <summary>Unit calculated by a formula.</summary>
		UnitTypeCalcSH = 605,
		/// <summary>Length, inch.</summary>
		inch = 606,
		/// <summary>Velocity, cm/s.</summary>
		cm_s = 607,
		/// <summary>Acceleration, cm/s2.</summary>
		cm_s2 = 608,
		/// <summary>Acceleration, mm/s2.</summary>
		mm_s2 = 609,
		/// <summary>Area, mm2.</summary>
		qmm = 610,
		/// <summary>Force, lb.</summary>
		ForceLb = 611,
		/// <summary>Velocity, um/s.</summary>
		VelMicronSec = 612,
		MICRO_M_PER_SEC = VelMicronSec,
		eMkMeterPerSec = VelMicronSec,
		ums = VelMicronSec,
		/// <summary>Sensor sensitivity, pV/(m/s2).</summary>
		PIKOVOLT_PER_METZ = 613,
		/// <summary>Sensor sensitivity, pV/(m/s).</summary>
		PIKOVOLT_PER_METZ_PER_SEC = 614,
		/// <summary>Sensor sensitivity unit.</summary>
		utSensitivity = 615,
		/// <summary>Acceleration sensor output unit.</summary>
		Accel_Acom = 616,
		/// <summary>Acceleration on a logarithmic scale.</summary>
		ACCELGRAYLOG = 617,
		/// <summary>Unit of the USIL3 sensors.</summary>
		USIL3Unit = 618,
		/// <summary>Unit defined by the program.</summary>
		ProgramDefinedUnit = 619,
		/// <summary>Arbitrary unit.</summary>
		UTArbitrary = 620,
		/// <summary>Discrete (state) value.</summary>
		Discret = 621,
		/// <summary>Spectrum frequency unit.</summary>
		Spectrum_f = 622,
		/// <summary>Machine blade pass frequency.</summary>
		MachinePalenessFrequency = 623,
		/// <summary>Time between two events.</summary>
		TimeBetween = 624,
		/// <summary>Time difference.</summary>
		TimeDifference = 625,
		/// <summary>Position change.</summary>
		PositionChange = 626,
		/// <summary>Tacho unit Ue.</summary>
		Ue = 627,
		/// <summary>Tacho unit Uo.</summary>
		Uo = 628,
		/// <summary>Unit of a control system (SAU) parameter.</summary>
		SAU = 629,
		/// <summary>Unit of a tacho parameter.</summary>
		Tacho = 630,
		/// <summary>Unit of a vibration parameter.</summary>
		Vibro = 631,
		/// <summary>Velocity, in/s, shaft 1.</summary>
		InchPerSecondShaft1 = 632,
		/// <summary>Velocity, in/s, shaft 2.</summary>
		InchPerSecondShaft2 = 633,
		/// <summary>Velocity, in/s, shaft 3.</summary>
		InchPerSecondShaft3 = 634,
		/// <summary>Velocity, in/s, spacing.</summary>
		InchPerSecondSpacing = 635,
		/// <summary>Displacement, um peak to peak, shaft 1.</summary>
		MicronsPeakToPeakShaft1 = 636,
		/// <summary>Displacement, um peak to peak, shaft 2.</summary>
		MicronsPeakToPeakShaft2 = 637,
		/// <summary>Displacement, um peak to peak, shaft 3.</summary>
		MicronsPeakToPeakShaft3 = 638,
		/// <summary>Displacement, um peak to peak, spacing.</summary>
		MicronsPeakToPeakSpacing = 639,
		/// <summary>Velocity, mm/s, shaft 1.</summary>
		MillimetersPerSecondShaft1 = 640,
		/// <summary>Velocity, mm/s, shaft 2.</summary>
		MillimetersPerSecondShaft2 = 641,
		/// <summary>Velocity, mm/s, shaft 3.</summary>
		MillimetersPerSecondShaft3 = 642,
		/// <summary>Velocity, mm/s, spacing.</summary>
		MillimetersPerSecondSpacing = 643,
		Revolution = RPM,
		percentg = UnitTypePercent
	}
}
