// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Keeps the header, units and trends set on it; until they are set it holds an empty header
	/// and no units.
	/// </summary>
	public class FamilyDataClass : Stubs.ComObject, FamilyData
	{
		static FamilyDataClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly List<Trend> m_Trends = new List<Trend>();

		public FamilyDataClass()
		{
			Header = new FamilyHeaderClass();
			UnitArray = new UnitHeaderArrayClass();
		}

		public FamilyHeader Header { get; set; }
		public UnitHeaderArray UnitArray { get; set; }

		public uint TagCount
		{
			get { return (uint)m_Trends.Count; }
		}

		public void AddTrend(Trend pTrend)
		{
			m_Trends.Add(pTrend);
		}

		public void RemoveTrend(uint dwTagID)
		{
			Trend trend = get_TrendByID(dwTagID);
			if (trend != null)
			{
				m_Trends.Remove(trend);
			}
		}

		public Trend get_TrendByIndex(ushort wIndex)
		{
			return m_Trends[wIndex];
		}

		public Trend get_TrendByID(uint dwTagID)
		{
			return m_Trends.Find(delegate(Trend trend) { return trend.Header.Data.fTagID == dwTagID; });
		}
	}
}
