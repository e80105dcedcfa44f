// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// A growing array of unsigned 32-bit values. Counts and indexes are signed.
	/// </summary>
	public interface IOLEIntArray
	{
		/// <summary>
		/// Empties the array and makes room for lCount items.
		/// </summary>
		void OLE_Alloc(int lCount);
		void OLE_SetAutoExpandDelta(int lDelta);
		int OLE_GetCount();
		void OLE_Add(uint value);
		uint OLE_GetAt(int Index);
	}
}
