// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The spectrum bands of a point.
	/// Indexes are 0-based and GetAt gives null past the end; Add appends a new item and hands
	/// it back.
	/// </summary>
	public interface ISvo_BandPropArray
	{
		uint Count();
		ISvo_BandProp GetAt(uint nIndex);
		void Add(out ISvo_BandProp pBandProp);
	}
}
