namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Level of the structure node an inspection or diagnostic report is made for.
	/// </summary>
	public enum InspRepNodeType
	{
		Unknown = -1,
		Organization = 0,
		Plant = 1,
		Division = 2,
		WorkShop = 3,
		Shop = WorkShop,
		Workshop = WorkShop,
		Machine = 4,
		NodeMachine = Machine
	}
}
