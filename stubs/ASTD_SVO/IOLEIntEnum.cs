// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// An enumerated value held as an unsigned number (unit type, band type, value type, ...).
	/// </summary>
	public interface IOLEIntEnum
	{
		void OLE_SetValue(uint value);
		uint OLE_GetValue();
	}
}
