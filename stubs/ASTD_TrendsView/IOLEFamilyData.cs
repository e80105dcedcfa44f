// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// A family of trends sharing one argument: its header, its units and its trends. Trends are
	/// found by index (0-based, in the order added) or by their header's tag id.
	/// </summary>
	public interface IOLEFamilyData
	{
		FamilyHeader Header { get; set; }
		UnitHeaderArray UnitArray { get; set; }
		uint TagCount { get; }
		void AddTrend(Trend pTrend);
		/// <summary>
		/// Removes the trend whose tag id is dwTagID.
		/// </summary>
		void RemoveTrend(uint dwTagID);
		Trend get_TrendByIndex(ushort wIndex);
		/// <summary>
		/// The trend whose tag id is dwTagID, or null.
		/// </summary>
		Trend get_TrendByID(uint dwTagID);
	}
}
