// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// An enumerated value held as an unsigned number (unit type, direction, band type, ...).
	/// </summary>
	public interface IOLEIntEnum
	{
		void OLE_SetValue(uint value);
	}
}
