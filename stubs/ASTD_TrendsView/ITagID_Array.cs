// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Trend (tag) ids. OLE_Alloc empties the array and makes room for
	/// lCount items; OLE_Add appends.
	/// </summary>
	public interface ITagID_Array
	{
		void OLE_Alloc(int lCount);
		int OLE_GetCount();
		void OLE_Add(uint value);
		uint get_OLE_GetAt(int Index);
	}
}
