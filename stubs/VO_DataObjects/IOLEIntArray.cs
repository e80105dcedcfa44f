// Stand-in for the view objects' data object type library (VO_DataObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DataObjects
{
	/// <summary>
	/// A growing array of unsigned 32-bit values.
	/// </summary>
	public interface IOLEIntArray
	{
		void OLE_Add(uint value);
	}
}
