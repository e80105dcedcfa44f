// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// A unit: its number and its text.
	/// </summary>
	public interface IEN_UNIT_TYPES
	{
		void OLE_SetValue(uint value);
		void OLE_SetDescription(string value);
	}
}
