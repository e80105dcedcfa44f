// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A wave signal (kind 1).
	/// </summary>
	public class Svo_WaveClass : Svo_SignalClass, ISvo_Wave
	{
		static Svo_WaveClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_WavePropClass m_Settings;
		private readonly Svo_SynchroArrayClass m_Synchro = new Svo_SynchroArrayClass();

		public Svo_WaveClass() : this(new AstdDict_WavePropClass())
		{
		}

		private Svo_WaveClass(AstdDict_WavePropClass settings) : base(Svo_SignalArrayClass.WaveKind, settings)
		{
			m_Settings = settings;
		}

		public IAstdDict_WaveProp settings
		{
			get { return m_Settings; }
		}

		public ISvo_SynchroArray Synchro
		{
			get { return m_Synchro; }
		}
	}
}
