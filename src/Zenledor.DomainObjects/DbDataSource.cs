namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Source of a rolling bearing record (TROLLING_BEARINGS.SOURCE): the preset records or the records
	/// the user added. Plain int constants: the catalogue keeps the source as an int and tests the
	/// type of the value it is given against int.
	/// </summary>
	public static class DbDataSource
	{
		public const int Preset = 0;
		public const int User = 1;
	}
}
