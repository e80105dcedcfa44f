namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Operating regime of a machine (TMACHINE_REGIME_TYPES): 0 running, 1 stopped; -1 means not known.
	/// </summary>
	public enum MachineRegimeTypes
	{
		/// <summary>Regime not known.</summary>
		Unknown = -1,
		Undefined = Unknown,
		UndefinedMachineRegime = Unknown,
		MachineRegimeTypeUnknown = Unknown,
		rtUnknown = Unknown,
		mrNone = Unknown,
		No = Unknown,
		/// <summary>Machine running.</summary>
		Running = 0,
		MachineRegimeTypeOn = Running,
		mrOperation = Running,
		NORMAL_MEASUREMENT = Running,
		/// <summary>Machine stopped.</summary>
		Stopped = 1,
		Stop = Stopped,
		MachineStop = Stopped,
		MACHINE_STOPPED = Stopped,
		MachineRegimeTypeOff = Stopped,
		mrStopping = Stopped,
		Shutdown = 2,
		Idle = 3,
		Production = 4,
		IdlingProcessRegime = 5,
		RatingProcessRegime = 6,
		RunningProcessRegime = 7,
		AccelerometerDefault = 8,
		New = 9
	}
}
