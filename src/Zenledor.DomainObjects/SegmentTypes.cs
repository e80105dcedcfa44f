namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a segment of an old database (SEGMENT_TYPE_ID).
	/// </summary>
	public enum SegmentTypes
	{
		eDivision = 0,
		ePlant = 1,
		eShop = 2
	}
}
