namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Machine regimes offered as discrete trend values; the values are identifiers of
	/// TMACHINE_REGIME_TYPES, numbered after the running (0) and stopped (1) regimes.
	/// </summary>
	public enum VDEMachineRegimeType
	{
		Undefined = -1,
		StartStop = 2,
		CoastDown = 3,
		POUSE = 4
	}
}
