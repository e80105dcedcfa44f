// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// A family's header object; FamilyDataHeader is the fDataHeader of its Data.
	/// </summary>
	public interface FamilyHeader
	{
		tFamilyHeader Data { get; set; }
		tFamilyDataHeader FamilyDataHeader { get; set; }
	}
}
