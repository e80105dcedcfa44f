// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Keeps the items added to it, in order.
	/// </summary>
	public class UnitHeaderArrayClass : UnitHeaderArray
	{
		private readonly List<tUnitHeader> m_Items = new List<tUnitHeader>();

		public void OLE_Alloc(int lCount)
		{
			m_Items.Clear();
			m_Items.Capacity = lCount;
		}

		/// <summary>
		/// Only tells how much room to make.
		/// </summary>
		public void OLE_SetAutoExpandDelta(int lDelta)
		{
			m_Items.Capacity = System.Math.Max(m_Items.Capacity, m_Items.Count + lDelta);
		}

		public int OLE_GetCount()
		{
			return m_Items.Count;
		}

		public void OLE_Add(tUnitHeader value)
		{
			m_Items.Add(value);
		}

		public void OLE_Detach(int lIndex)
		{
			m_Items.RemoveAt(lIndex);
		}

		public tUnitHeader get_OLE_GetAt(int Index)
		{
			return m_Items[Index];
		}
	}
}
