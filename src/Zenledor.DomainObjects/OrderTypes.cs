namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Order identifiers written by the import of an old database (-1: no order).
	/// </summary>
	public enum OrderTypes
	{
		eNone = -1
	}
}
