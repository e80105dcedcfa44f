// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_FeatureFreqGroupArrayClass : ISvo_FeatureFreqGroupArray
	{
		private readonly List<ISvo_FeatureFreqGroup> m_Items = new List<ISvo_FeatureFreqGroup>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_FeatureFreqGroup GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void Add(ref ISvo_FeatureFreqGroup pFeatureFreqGroup)
		{
			pFeatureFreqGroup = new Svo_FeatureFreqGroupClass();
			m_Items.Add(pFeatureFreqGroup);
		}
	}
}
