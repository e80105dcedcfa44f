namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Group of units (TUNIT_GROUP_TYPES) a list of selectable units is built from; -1 means not set.
	/// </summary>
	public enum UnitGroups
	{
		/// <summary>Group not set.</summary>
		Undefined = -1,
		Null = Undefined,
		UnitGroupUnknown = Undefined,
		/// <summary>Velocity units.</summary>
		Velocity = 0,
		UNIT_GROUP_VELOCITY = Velocity,
		/// <summary>Units of the parameters calculated from a vibration signal.</summary>
		ParamFromVibro = 1,
		ParamFromVibroGroup = ParamFromVibro,
		Vibration = 2,
		Acceleration = 3,
		Acceleration_g = 4,
		Velocity_Inches_Second = 5,
		Displacement_Micrometers_PeekToPeek = 6,
		Penetration_Velocity_Inches_Second = 7,
		Penetration_Envelop_Acceleration_gE = 8,
		Passage_Acceleration_g_Peek_60s = 9,
		Accel_Veloc_Displacement_Files = 10,
		SpeedAndAccelerationUnits = 11,
		VibParams = 12,
		Envelope = 13,
		Epsilon = 14,
		Length = 15,
		Pressure = 16,
		Temperature = 17,
		Torque = 18,
		TachoParameters = 19,
		MachineRotationFreqUnitGroup = 20,
		MachineRotationFreqComboUnitGroup = 21,
		ugAccelerationSensor = 22,
		ugVelocitySensor = 23,
		ug_forceValueAccel = 24
	}
}
