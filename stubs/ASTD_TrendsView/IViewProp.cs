// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// The view settings, kept in a storage.
	/// </summary>
	public interface IViewProp
	{
		void loadProp(object pStorage);
		void saveProp(object pStorage);
		void editProp(object pStorage);
	}
}
