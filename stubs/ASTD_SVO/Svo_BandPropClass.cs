// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class Svo_BandPropClass : Stubs.ComObject, ISvo_BandProp
	{
		static Svo_BandPropClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_DescriptionClass m_Description = new AstdDict_DescriptionClass();
		private readonly OLEIntEnumClass m_BandType = new OLEIntEnumClass();
		private readonly OLEIntEnumClass m_UnitType = new OLEIntEnumClass();
		private readonly OLEIntEnumClass m_ValueType = new OLEIntEnumClass();
		private readonly OLEIntEnumClass m_CentralFreqType = new OLEIntEnumClass();

		public IAstdDict_Description Description
		{
			get { return m_Description; }
		}

		public IOLEIntEnum BandType
		{
			get { return m_BandType; }
		}

		public IOLEIntEnum UnitType
		{
			get { return m_UnitType; }
		}

		public IOLEIntEnum ValueType
		{
			get { return m_ValueType; }
		}

		public IOLEIntEnum CentralFreqType
		{
			get { return m_CentralFreqType; }
		}

		public float CentralFreqValue { get; set; }
		public float LowBandRange { get; set; }
		public float HighBandRange { get; set; }
		public float alarmLevel { get; set; }
		public float warnLevel { get; set; }
		public int TachoPointId { get; set; }
		public int OrderNumber { get; set; }
	}
}
