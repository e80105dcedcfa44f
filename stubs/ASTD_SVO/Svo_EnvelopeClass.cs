// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// An envelope signal (kind 8).
	/// </summary>
	public class Svo_EnvelopeClass : Svo_SignalClass, ISvo_Envelope
	{
		static Svo_EnvelopeClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_EnvelopePropClass m_Settings;
		private readonly Svo_SynchroArrayClass m_Synchro = new Svo_SynchroArrayClass();

		public Svo_EnvelopeClass() : this(new AstdDict_EnvelopePropClass())
		{
		}

		private Svo_EnvelopeClass(AstdDict_EnvelopePropClass settings) : base(Svo_SignalArrayClass.EnvelopeKind, settings)
		{
			m_Settings = settings;
		}

		public IAstdDict_EnvelopeProp settings
		{
			get { return m_Settings; }
		}

		public ISvo_SynchroArray Synchro
		{
			get { return m_Synchro; }
		}
	}
}
