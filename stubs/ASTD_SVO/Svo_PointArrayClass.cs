// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_PointArrayClass : Stubs.ComObject, ISvo_PointArray
	{
		static Svo_PointArrayClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly List<ISvo_Point> m_Items = new List<ISvo_Point>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_Point GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void DeleteAt(uint nIndex)
		{
			m_Items.RemoveAt((int)nIndex);
		}

		public void Add(out ISvo_Point pPoint)
		{
			pPoint = new Svo_PointClass();
			m_Items.Add(pPoint);
		}
	}
}
