// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Groups of feature frequencies.
	/// Indexes are 0-based and GetAt gives null past the end; Add appends a new item and hands
	/// it back.
	/// </summary>
	public interface ISvo_FeatureFreqGroupArray
	{
		uint Count();
		ISvo_FeatureFreqGroup GetAt(uint nIndex);
		void Add(ref ISvo_FeatureFreqGroup pFeatureFreqGroup);
	}
}
