// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	/// <summary>
	/// Keeps the values added to it. The expand delta only tells how much room
	/// to make.
	/// </summary>
	public class FloatArrayClass : IOLEFloatArray
	{
		private readonly List<float> m_Items = new List<float>();

		public void OLE_Alloc(int lCount)
		{
			m_Items.Clear();
			m_Items.Capacity = lCount;
		}

		public void OLE_SetAutoExpandDelta(int lDelta)
		{
			m_Items.Capacity = System.Math.Max(m_Items.Capacity, m_Items.Count + lDelta);
		}

		public int OLE_GetCount()
		{
			return m_Items.Count;
		}

		public void OLE_Add(float value)
		{
			m_Items.Add(value);
		}

		public float OLE_GetAt(int Index)
		{
			return m_Items[Index];
		}
	}
}
