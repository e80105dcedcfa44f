// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A named group of feature frequencies (e.g. those of one bearing).
	/// </summary>
	public interface ISvo_FeatureFreqGroup
	{
		string groupName { get; set; }
		bool groupVisible { get; set; }
		ISvo_FeatureFreqArray Freqs { get; }
	}
}
