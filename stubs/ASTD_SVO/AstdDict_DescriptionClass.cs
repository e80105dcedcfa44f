// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class AstdDict_DescriptionClass : IAstdDict_Description
	{
		public int Ident { get; set; }
		public string Name { get; set; }
		public string VisibleName { get; set; }
	}
}
