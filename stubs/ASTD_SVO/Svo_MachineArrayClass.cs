// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_MachineArrayClass : Stubs.ComObject, ISvo_MachineArray
	{
		static Svo_MachineArrayClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly List<ISvo_Machine> m_Items = new List<ISvo_Machine>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_Machine GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void DeleteAt(uint nIndex)
		{
			m_Items.RemoveAt((int)nIndex);
		}

		public void Add(out ISvo_Machine pMachine)
		{
			pMachine = new Svo_MachineClass();
			m_Items.Add(pMachine);
		}
	}
}
