// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_RunSpeedArrayClass : ISvo_RunSpeedArray
	{
		private readonly List<ISvo_RunSpeed> m_Items = new List<ISvo_RunSpeed>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_RunSpeed GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void Add(out ISvo_RunSpeed pRunSpeed)
		{
			pRunSpeed = new Svo_RunSpeedClass();
			m_Items.Add(pRunSpeed);
		}
	}
}
