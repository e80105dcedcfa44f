// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_BandClass : IAstdDict_Band
	{
		public object BandProperties { get; set; }
		public object RegionProperties { get; set; }
	}
}
