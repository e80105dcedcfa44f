// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A growing array of floats. Counts and indexes are signed.
	/// </summary>
	public interface IOLEFloatArray
	{
		/// <summary>
		/// Empties the array and makes room for lCount items.
		/// </summary>
		void OLE_Alloc(int lCount);
		void OLE_SetAutoExpandDelta(int lDelta);
		int OLE_GetCount();
		void OLE_Add(float value);
		float OLE_GetAt(int Index);
	}
}
