namespace Zenledor.DomainObjects
{
	/// <summary>
	/// How a point of a route was saved.
	/// </summary>
	public enum SavedPointTypes
	{
		Normal0 = 0,
		Missing = 1
	}
}
