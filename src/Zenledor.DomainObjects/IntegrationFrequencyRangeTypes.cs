namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Frequency range type identifiers of relative band sets written by the import of an old database.
	/// </summary>
	public enum IntegrationFrequencyRangeTypes
	{
		eNone = 0
	}
}
