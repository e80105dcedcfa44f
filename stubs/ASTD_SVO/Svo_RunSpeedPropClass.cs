// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class Svo_RunSpeedPropClass : Stubs.ComObject, ISvo_RunSpeedProp
	{
		static Svo_RunSpeedPropClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_DescriptionClass m_Description = new AstdDict_DescriptionClass();

		public IAstdDict_Description Description
		{
			get { return m_Description; }
		}
	}
}
