// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System.Collections.Generic;

	public class PointArrayClass : IPointArray
	{
		private readonly List<PointClass> m_Items = new List<PointClass>();

		public IPoint Add()
		{
			PointClass item = new PointClass();
			m_Items.Add(item);
			return item;
		}

		public IPoint GetAt(int index)
		{
			return m_Items[index];
		}

		public int GetSize()
		{
			return m_Items.Count;
		}
	}
}
