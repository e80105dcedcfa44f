namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Technical state of a machine (TMACHINE_STATE_TYPES).
	/// </summary>
	public enum MachineStateTypes
	{
		/// <summary>State not set.</summary>
		Undefined = -1,
		UndefinedMachineState = Undefined,
		/// <summary>State not known.</summary>
		Unknown = 0,
		MachineStateTypeUnknown = Unknown,
		/// <summary>Fair.</summary>
		MachineStateTypeFair = 1,
		Goodwork = MachineStateTypeFair,
		Normal = MachineStateTypeFair,
		/// <summary>Serious.</summary>
		MachineStateTypeSerious = 2,
		Allowablework = MachineStateTypeSerious,
		ToWarning = MachineStateTypeSerious,
		WarningMachineState = MachineStateTypeSerious,
		/// <summary>Critical.</summary>
		MachineStateTypeCritical = 3,
		Emergency = MachineStateTypeCritical,
		ToFault = MachineStateTypeCritical,
		ActiveMachineState = 4,
		ProtectionMachineState = 5,
		ProtectionReadyMachineState = 6
	}
}
