// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class AstdDict_SynhroWave_DataClass : Stubs.ComObject, IAstdDict_SynhroWave_Data
	{
		static AstdDict_SynhroWave_DataClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly IntArrayClass m_Val = new IntArrayClass();

		public int TachoNum { get; set; }
		public int Resolution { get; set; }

		public IOLEIntArray Val
		{
			get { return m_Val; }
		}
	}
}
