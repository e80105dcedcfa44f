// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The elements of a machine.
	/// Indexes are 0-based and GetAt gives null past the end; Add appends a new item and hands
	/// it back.
	/// </summary>
	public interface ISvo_ElementArray
	{
		uint Count();
		ISvo_Element GetAt(uint nIndex);
		void DeleteAt(uint nIndex);
		void Add(out ISvo_Element pElement);
	}
}
