// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// The family the view shows. getFamily gives it (null when there is none); getShowingTrends
	/// gives a TagID_Array of the ids of the trends shown.
	/// </summary>
	public interface ITrendsFamily
	{
		void loadFamily(IOLEFamilyData pFamily);
		void getFamily(out object ppFamily);
		void addTrend(Trend pTrend);
		void deleteTag(uint dwTagID);
		void deleteTrends(TagID_Array pTagIDs);
		void clearData();
		void showTrend(uint dwTagID, bool fShow);
		void getShowingTrends(out object ppTagIDs);
	}
}
