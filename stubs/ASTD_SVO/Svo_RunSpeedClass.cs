// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class Svo_RunSpeedClass : Stubs.ComObject, ISvo_RunSpeed
	{
		static Svo_RunSpeedClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		public int Ident { get; set; }
		public float RunSpeed { get; set; }
	}
}
