// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Identity of an item: its number, names and text code.
	/// </summary>
	public interface IAstdDict_Description
	{
		int Ident { get; set; }
		string Name { get; set; }
		string VisibleName { get; set; }
		string TextCode { get; set; }
	}
}
