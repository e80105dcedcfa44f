// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_SynchroArrayClass : ISvo_SynchroArray
	{
		private readonly List<IAstdDict_SynhroWave_Data> m_Items = new List<IAstdDict_SynhroWave_Data>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public IAstdDict_SynhroWave_Data GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void Add(out IAstdDict_SynhroWave_Data pSynhroWaveData)
		{
			pSynhroWaveData = new AstdDict_SynhroWave_DataClass();
			m_Items.Add(pSynhroWaveData);
		}
	}
}
