namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Group of device types (TDEVICE_TYPES.GROUP_TYPE_ID): 1 portable (temporary) devices, 2 online
	/// (stationary) devices; -1 means not set.
	/// </summary>
	public enum DeviceGroups
	{
		/// <summary>Group not set.</summary>
		DeviceGroupUnknown = -1,
		/// <summary>Portable devices.</summary>
		TEMPORARYDEV = 1,
		Mobile = TEMPORARYDEV,
		/// <summary>Online (stationary) devices.</summary>
		ONLINEDEV = 2,
		Stationary = ONLINEDEV,
		/// <summary>Demonstration devices.</summary>
		DEMODEV = 3,
		ADC384 = 4,
		Acyclic = 5,
		Complex = 6,
		Dat3XX = 7,
		EtherNet = 8,
		MVUnidir = 9,
		MachineInterfacePRD = 10,
		ModularVibrometers = 11,
		PPM = 12,
		PROEGM = 13,
		PostWEDs = 14,
		RBBidir = 15,
		STDUnidir = 16,
		VibroControl = 17
	}
}
