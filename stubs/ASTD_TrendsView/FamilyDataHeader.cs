// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// A family's data header object; ArgTag is the fArgTag of its Data.
	/// </summary>
	public interface FamilyDataHeader
	{
		tFamilyDataHeader Data { get; set; }
		tTagHeader ArgTag { get; set; }
	}
}
