// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	public class CoAstdDict_DescriptionClass : IAstdDict_Description
	{
		public int Ident { get; set; }
		public string Name { get; set; }
		public string VisibleName { get; set; }
		public string TextCode { get; set; }
	}
}
