// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// How a wave is averaged.
	/// </summary>
	public interface IAstdDict_Averaging
	{
		int AverageCount { get; set; }
		IOLEIntEnum AverageSyncType { get; }
	}
}
