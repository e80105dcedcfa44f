// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A signal of a kind the stand-in knows no more about. The kind given to the signal array's
	/// Add is its SignalType until one is set. SignalSettings is the signal's own settings object,
	/// which the wave, spectrum and envelope signals also hand out as settings.
	/// </summary>
	public class Svo_SignalClass : Stubs.ComObject, ISvo_Signal
	{
		static Svo_SignalClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly OLEIntEnumClass m_SignalType;
		private readonly AstdDict_DataAttributesClass m_Attributes = new AstdDict_DataAttributesClass();
		private readonly AstdDict_SignalPropClass m_Settings;
		private readonly FloatArrayClass m_Data = new FloatArrayClass();
		private readonly Svo_RunSpeedArrayClass m_RunSpeeds = new Svo_RunSpeedArrayClass();

		public Svo_SignalClass(uint nKind) : this(nKind, new AstdDict_SignalPropClass())
		{
		}

		protected Svo_SignalClass(uint nKind, AstdDict_SignalPropClass settings)
		{
			m_SignalType = new OLEIntEnumClass(nKind);
			m_Settings = settings;
		}

		public IOLEIntEnum SignalType
		{
			get { return m_SignalType; }
		}

		public IAstdDict_DataAttributes Attributes
		{
			get { return m_Attributes; }
		}

		public IAstdDict_SignalProp SignalSettings
		{
			get { return m_Settings; }
		}

		public IOLEFloatArray Data
		{
			get { return m_Data; }
		}

		public ISvo_RunSpeedArray RunSpeeds
		{
			get { return m_RunSpeeds; }
		}
	}
}
