// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Keeps the frequency's settings; a new frequency is visible.
	/// </summary>
	public class Svo_FeatureFreqClass : ISvo_FeatureFreq
	{
		public Svo_FeatureFreqClass()
		{
			freqVisible = true;
		}

		public string freqName { get; set; }
		public float freqCoeff { get; set; }
		public int freqRunSpeedIdent { get; set; }
		public bool freqVisible { get; set; }
	}
}
