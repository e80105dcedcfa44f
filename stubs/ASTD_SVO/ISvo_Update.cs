// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// An update of the view's data opened by beginUpdate; Commit ends it.
	/// </summary>
	public interface ISvo_Update
	{
		void Commit();
	}
}
