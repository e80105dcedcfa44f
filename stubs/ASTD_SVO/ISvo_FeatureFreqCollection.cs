// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The feature frequencies of a machine element: grouped ones and single ones.
	/// </summary>
	public interface ISvo_FeatureFreqCollection
	{
		ISvo_FeatureFreqGroupArray Groups { get; }
		ISvo_FeatureFreqArray Freqs { get; }
	}
}
