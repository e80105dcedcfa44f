// Stand-in for the portable device data object type library (PDObjects_AstdDataObjectsLib), whose
// interop assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace PDObjects_AstdDataObjectsLib
{
	/// <summary>
	/// Keeps the references added to it, in order.
	/// </summary>
	public class AstdCommon_ObjectRefArray_DOClass : IAstdCommon_ObjectRefArray
	{
		private readonly List<object> m_Items = new List<object>();

		public IList<object> Items
		{
			get { return m_Items.AsReadOnly(); }
		}

		public void add(object pObject)
		{
			m_Items.Add(pObject);
		}

		public uint GetCount()
		{
			return (uint)m_Items.Count;
		}
	}
}
