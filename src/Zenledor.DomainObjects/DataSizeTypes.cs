namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Data size identifiers written by the import of an old database.
	/// </summary>
	public enum DataSizeTypes
	{
		eNone = 0,
		eOne = 1
	}
}
