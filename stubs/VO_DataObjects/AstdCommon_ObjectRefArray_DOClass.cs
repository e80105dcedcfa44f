// Stand-in for the view objects' data object type library (VO_DataObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace VO_DataObjects
{
	/// <summary>
	/// Keeps the references added to it, in order.
	/// </summary>
	public class AstdCommon_ObjectRefArray_DOClass : AstdCommon_ObjectRefArray_DO
	{
		private readonly List<object> m_Items = new List<object>();

		public IList<object> Items
		{
			get { return m_Items.AsReadOnly(); }
		}

		public void Add(object pObject)
		{
			m_Items.Add(pObject);
		}

		public int GetCount()
		{
			return m_Items.Count;
		}
	}
}
