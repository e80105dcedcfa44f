namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Machine states offered as discrete trend values (same numbering as MachineStateTypes).
	/// </summary>
	public enum MachineStateConstants
	{
		Undefined = -1,
		Unknown = 0,
		Fair = 1,
		Serious = 2,
		Critical = 3
	}
}
