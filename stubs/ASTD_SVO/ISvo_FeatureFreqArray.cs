// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Feature frequencies.
	/// Indexes are 0-based and GetAt gives null past the end; Add appends a new item and hands
	/// it back.
	/// </summary>
	public interface ISvo_FeatureFreqArray
	{
		uint Count();
		ISvo_FeatureFreq GetAt(uint nIndex);
		void Add(ref ISvo_FeatureFreq pFeatureFreq);
	}
}
