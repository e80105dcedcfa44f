// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	public class CoAstdDict_DescriptionClass : CoAstdDict_Description
	{
		public int Ident { get; set; }
		public string Name { get; set; }
		public string VisibleName { get; set; }
	}
}
