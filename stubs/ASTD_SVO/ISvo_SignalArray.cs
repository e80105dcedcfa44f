// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The signals of one point channel.
	/// Indexes are 0-based and GetAt gives null past the end; Add appends a new signal of the given
	/// kind (1 wave, 2 spectrum, 8 envelope) and hands it back.
	/// </summary>
	public interface ISvo_SignalArray
	{
		uint Count();
		ISvo_Signal GetAt(uint nIndex);
		void DeleteAt(uint nIndex);
		void Add(uint nKind, out ISvo_Signal pSignal);
	}
}
