// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System.Collections.Generic;

	public class ElementArrayClass : IElementArray
	{
		private readonly List<ElementClass> m_Items = new List<ElementClass>();

		public IElement Add()
		{
			ElementClass item = new ElementClass();
			m_Items.Add(item);
			return item;
		}

		public IElement GetAt(int index)
		{
			return m_Items[index];
		}

		public int GetSize()
		{
			return m_Items.Count;
		}

		public void DeleteAt(int index)
		{
			m_Items.RemoveAt(index);
		}
	}
}
