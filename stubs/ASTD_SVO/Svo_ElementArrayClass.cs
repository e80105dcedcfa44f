// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_ElementArrayClass : Stubs.ComObject, ISvo_ElementArray
	{
		static Svo_ElementArrayClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly List<ISvo_Element> m_Items = new List<ISvo_Element>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_Element GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void DeleteAt(uint nIndex)
		{
			m_Items.RemoveAt((int)nIndex);
		}

		public void Add(out ISvo_Element pElement)
		{
			pElement = new Svo_ElementClass();
			m_Items.Add(pElement);
		}
	}
}
