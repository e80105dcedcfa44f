// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_RunSpeedPropArrayClass : ISvo_RunSpeedPropArray
	{
		private readonly List<ISvo_RunSpeedProp> m_Items = new List<ISvo_RunSpeedProp>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_RunSpeedProp GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void Add(out ISvo_RunSpeedProp pRunSpeedProp)
		{
			pRunSpeedProp = new Svo_RunSpeedPropClass();
			m_Items.Add(pRunSpeedProp);
		}
	}
}
