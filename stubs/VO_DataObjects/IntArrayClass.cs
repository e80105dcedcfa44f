// Stand-in for the view objects' data object type library (VO_DataObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace VO_DataObjects
{
	/// <summary>
	/// Keeps the values added to it. The view objects' domain library knows the same array as
	/// VO_DomainObjects.IOLEIntArray, so this class is that too.
	/// </summary>
	public class IntArrayClass : IntArray, VO_DomainObjects.IOLEIntArray
	{
		private readonly List<uint> m_Items = new List<uint>();

		/// <summary>
		/// Empties the array and makes room for lCount items.
		/// </summary>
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

		public void OLE_Add(uint value)
		{
			m_Items.Add(value);
		}

		public uint OLE_GetAt(int Index)
		{
			return m_Items[Index];
		}
	}
}
