// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// A band or parameter sent to a device: its properties (an IAstdDict_BandProp) and levels (an
	/// IAstdDict_RegionProp, or null when it has none).
	/// </summary>
	public interface IAstdDict_Band
	{
		object BandProperties { get; set; }
		object RegionProperties { get; set; }
	}
}
