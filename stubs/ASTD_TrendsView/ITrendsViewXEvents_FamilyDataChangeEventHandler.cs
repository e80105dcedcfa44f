// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Raised when the family shown changes.
	/// </summary>
	public delegate void ITrendsViewXEvents_FamilyDataChangeEventHandler();
}
