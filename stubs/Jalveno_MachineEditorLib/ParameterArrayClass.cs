// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System.Collections.Generic;

	public class ParameterArrayClass : IParameterArray
	{
		private readonly List<ParameterClass> m_Items = new List<ParameterClass>();

		public IParameter Add()
		{
			ParameterClass item = new ParameterClass();
			m_Items.Add(item);
			return item;
		}

		public IParameter GetAt(int index)
		{
			return m_Items[index];
		}
	}
}
