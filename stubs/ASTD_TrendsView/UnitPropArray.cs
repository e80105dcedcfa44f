// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Unit settings handed to the view when it starts.
	/// </summary>
	public interface UnitPropArray
	{
	}
}
