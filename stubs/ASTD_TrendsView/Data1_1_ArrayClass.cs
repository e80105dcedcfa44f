// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Keeps the items added to it, in order.
	/// </summary>
	public class Data1_1_ArrayClass : Data1_1_Array
	{
		private readonly List<tData1_1> m_Items = new List<tData1_1>();

		public void OLE_Alloc(int lCount)
		{
			m_Items.Clear();
			m_Items.Capacity = lCount;
		}

		public int OLE_GetCount()
		{
			return m_Items.Count;
		}

		public void OLE_Add(tData1_1 value)
		{
			m_Items.Add(value);
		}

		public tData1_1 get_OLE_GetAt(int Index)
		{
			return m_Items[Index];
		}
	}
}
