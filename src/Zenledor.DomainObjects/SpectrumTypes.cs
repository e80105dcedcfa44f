namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Spectrum type identifiers written by the import of an old database.
	/// </summary>
	public enum SpectrumTypes
	{
		eNone = 0
	}
}
