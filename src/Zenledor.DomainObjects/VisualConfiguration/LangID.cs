namespace Zenledor.DomainObjects.VisualConfiguration
{
	/// <summary>
	/// Languages of the data containers (Windows language identifiers: English 0x0409, Russian 0x0419).
	/// </summary>
	public enum LangID
	{
		/// <summary>English.</summary>
		ENU = 1033,
		/// <summary>Russian.</summary>
		RUS = 1049
	}
}
