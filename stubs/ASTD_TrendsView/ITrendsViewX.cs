// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// The trends view's own interface. Argument values are OLE automation dates for time
	/// families.
	/// </summary>
	public interface ITrendsViewX
	{
		/// <summary>
		/// Starts the view with its view settings storage, language, unit settings and user
		/// settings storage (each may be null).
		/// </summary>
		void init(object pViewPropStorage, ushort wLangID, UnitPropArray pUnitProps, object pUserPropStorage);
		void finalize();
		void SetArgRange(double dBegin, double dEnd);
		void GetArgCurrentRange(out double pdBegin, out double pdEnd);
	}
}
