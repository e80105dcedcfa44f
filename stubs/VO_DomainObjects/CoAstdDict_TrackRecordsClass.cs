// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps the records, each as amplitude, frequency and phase.
	/// </summary>
	public class CoAstdDict_TrackRecordsClass : CoAstdDict_TrackRecords
	{
		private readonly List<float[]> m_Records = new List<float[]>();

		public int Count
		{
			get { return m_Records.Count; }
		}

		public void OLE_Alloc(int lCount)
		{
			m_Records.Clear();
			for (int i = 0; i < lCount; i++)
			{
				AddEmptyRecord();
			}
		}

		public void AddEmptyRecord()
		{
			m_Records.Add(new float[3]);
		}

		public void set_Ampl(int nIndex, float pVal)
		{
			m_Records[nIndex][0] = pVal;
		}

		public void set_Freq(int nIndex, float pVal)
		{
			m_Records[nIndex][1] = pVal;
		}

		public void set_Phase(int nIndex, float pVal)
		{
			m_Records[nIndex][2] = pVal;
		}

		public float get_Ampl(int nIndex)
		{
			return m_Records[nIndex][0];
		}

		public float get_Freq(int nIndex)
		{
			return m_Records[nIndex][1];
		}

		public float get_Phase(int nIndex)
		{
			return m_Records[nIndex][2];
		}
	}
}
