// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// The unit headers of a family. OLE_Alloc empties the array and makes room for
	/// lCount items; OLE_Add appends.
	/// </summary>
	public interface UnitHeaderArray
	{
		void OLE_Alloc(int lCount);
		void OLE_SetAutoExpandDelta(int lDelta);
		int OLE_GetCount();
		void OLE_Add(tUnitHeader value);
		/// <summary>
		/// Removes the item at lIndex.
		/// </summary>
		void OLE_Detach(int lIndex);
		tUnitHeader get_OLE_GetAt(int Index);
	}
}
