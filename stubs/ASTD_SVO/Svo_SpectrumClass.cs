// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A spectrum signal (kind 2).
	/// </summary>
	public class Svo_SpectrumClass : Svo_SignalClass, ISvo_Spectrum
	{
		static Svo_SpectrumClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_SpectrumPropClass m_Settings;

		public Svo_SpectrumClass() : this(new AstdDict_SpectrumPropClass())
		{
		}

		private Svo_SpectrumClass(AstdDict_SpectrumPropClass settings) : base(Svo_SignalArrayClass.SpectrumKind, settings)
		{
			m_Settings = settings;
		}

		public IAstdDict_SpectrumProp settings
		{
			get { return m_Settings; }
		}
	}
}
