// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// An empty set of unit settings: callers create it and hand it over as it is.
	/// </summary>
	public class UnitPropArrayClass : UnitPropArray
	{
	}
}
