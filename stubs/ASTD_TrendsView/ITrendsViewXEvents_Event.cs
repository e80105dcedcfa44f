// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// The view's events as the type library's event interface offers them.
	/// </summary>
	public interface ITrendsViewXEvents_Event
	{
		event ITrendsViewXEvents_FamilyDataChangeEventHandler FamilyDataChange;
		event ITrendsViewXEvents_TrendDataChangeEventHandler TrendDataChange;
		event ITrendsViewXEvents_OnErrorEventHandler OnError;
	}
}
