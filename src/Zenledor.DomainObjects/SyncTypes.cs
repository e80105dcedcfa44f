namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Synchronisation of signal averaging (TAVERAGE_SYNC_TYPES); -1 means not set.
	/// </summary>
	public enum SyncTypes
	{
		Undefined = -1,
		SyncTypeUnknown = Undefined,
		/// <summary>No synchronisation.</summary>
		None = 0,
		Off = None,
		eNone = None,
		Tachometer = 1,
		Pulse = 2,
		External = 3,
		Internal = 4,
		External_Young = 5,
		TachoByDevice = 6,
		Downfront = 7,
		synOvl = 8,
		STEACH = 9
	}
}
