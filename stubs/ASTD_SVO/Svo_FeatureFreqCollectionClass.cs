// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	public class Svo_FeatureFreqCollectionClass : ISvo_FeatureFreqCollection
	{
		private readonly Svo_FeatureFreqGroupArrayClass m_Groups = new Svo_FeatureFreqGroupArrayClass();
		private readonly Svo_FeatureFreqArrayClass m_Freqs = new Svo_FeatureFreqArrayClass();

		public ISvo_FeatureFreqGroupArray Groups
		{
			get { return m_Groups; }
		}

		public ISvo_FeatureFreqArray Freqs
		{
			get { return m_Freqs; }
		}
	}
}
