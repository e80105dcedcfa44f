// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_BandPropArrayClass : ISvo_BandPropArray
	{
		private readonly List<ISvo_BandProp> m_Items = new List<ISvo_BandProp>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_BandProp GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void Add(out ISvo_BandProp pBandProp)
		{
			pBandProp = new Svo_BandPropClass();
			m_Items.Add(pBandProp);
		}
	}
}
