// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_FeatureFreqArrayClass : ISvo_FeatureFreqArray
	{
		private readonly List<ISvo_FeatureFreq> m_Items = new List<ISvo_FeatureFreq>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_FeatureFreq GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void Add(ref ISvo_FeatureFreq pFeatureFreq)
		{
			pFeatureFreq = new Svo_FeatureFreqClass();
			m_Items.Add(pFeatureFreq);
		}
	}
}
