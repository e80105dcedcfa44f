namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Machine event kinds selected by identifier when values are read back from the database.
	/// </summary>
	public enum TypeEventIdentifiers
	{
		/// <summary>Values imported from an archive.</summary>
		ArchiveImport = 0
	}
}
