// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class Svo_ElementClass : Stubs.ComObject, ISvo_Element
	{
		static Svo_ElementClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_MachinePropClass m_Settings = new AstdDict_MachinePropClass();
		private readonly Svo_RunSpeedPropArrayClass m_RunSpeeds = new Svo_RunSpeedPropArrayClass();
		private readonly Svo_FeatureFreqCollectionClass m_FeatureFreqs = new Svo_FeatureFreqCollectionClass();
		private readonly Svo_PointArrayClass m_Points = new Svo_PointArrayClass();

		public IAstdDict_MachineElementProp settings
		{
			get { return m_Settings; }
		}

		public ISvo_RunSpeedPropArray RunSpeeds
		{
			get { return m_RunSpeeds; }
		}

		public ISvo_FeatureFreqCollection FeatureFreqs
		{
			get { return m_FeatureFreqs; }
		}

		public ISvo_PointArray Points
		{
			get { return m_Points; }
		}
	}
}
