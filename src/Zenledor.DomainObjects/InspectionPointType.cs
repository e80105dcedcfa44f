namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a point record in an inspection file.
	/// </summary>
	public enum InspectionPointType
	{
		VIBRO = 0,
		TACHO = 1,
		SAU = 2
	}
}
