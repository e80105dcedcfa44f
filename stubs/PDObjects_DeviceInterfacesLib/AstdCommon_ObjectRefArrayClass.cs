// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// Keeps the references added to it, in order.
	/// </summary>
	public class AstdCommon_ObjectRefArrayClass : IAstdCommon_ObjectRefArray
	{
		private readonly List<object> m_Items = new List<object>();

		public void add(object pObject)
		{
			m_Items.Add(pObject);
		}

		public uint GetCount()
		{
			return (uint)m_Items.Count;
		}

		public object getAtObj(uint nIndex)
		{
			return m_Items[(int)nIndex];
		}

		public void removeAll()
		{
			m_Items.Clear();
		}
	}
}
