// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// An update of a view that draws nothing: Commit has nothing to redraw.
	/// </summary>
	public class Svo_UpdateClass : Stubs.ComObject, ISvo_Update
	{
		static Svo_UpdateClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		public void Commit()
		{
		}
	}
}
