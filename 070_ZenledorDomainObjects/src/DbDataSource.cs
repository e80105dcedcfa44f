namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Source of a rolling bearing record (TROLLING_BEARINGS.SOURCE): the preset records or the records
	/// the user added.
	/// </summary>
	public enum DbDataSource
	{
		Preset = 0,
		User = 1
	}
}
