// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Identity of an item: its number and its names.
	/// </summary>
	public interface IAstdDict_Description
	{
		int Ident { get; set; }
		string Name { get; set; }
		string VisibleName { get; set; }
	}
}
