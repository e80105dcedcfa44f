// Stand-in for the view objects' data object type library (VO_DataObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace VO_DataObjects
{
	/// <summary>
	/// Keeps the strings added to it.
	/// </summary>
	public class BSTRArrayClass : IOLEBSTRArray
	{
		private readonly List<string> m_Items = new List<string>();

		public IList<string> Items
		{
			get { return m_Items.AsReadOnly(); }
		}

		public void OLE_Add(string value)
		{
			m_Items.Add(value);
		}
	}
}
