// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Identity of a view item: its number and its names.
	/// </summary>
	public interface IAstdDict_Description
	{
		int Ident { get; set; }
		string Name { get; set; }
		string VisibleName { get; set; }
	}
}
