// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// The trends view object: its own interface and its events.
	/// </summary>
	public interface TrendsViewX : ITrendsViewX, ITrendsViewXEvents_Event
	{
	}
}
