// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A feature frequency: a multiple (freqCoeff) of the run speed of tacho freqRunSpeedIdent.
	/// </summary>
	public interface ISvo_FeatureFreq
	{
		string freqName { get; set; }
		float freqCoeff { get; set; }
		int freqRunSpeedIdent { get; set; }
		bool freqVisible { get; set; }
	}
}
