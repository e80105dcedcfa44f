// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The machines loaded in the view.
	/// Indexes are 0-based and GetAt gives null past the end; Add appends a new item and hands
	/// it back.
	/// </summary>
	public interface ISvo_MachineArray
	{
		uint Count();
		ISvo_Machine GetAt(uint nIndex);
		void DeleteAt(uint nIndex);
		void Add(out ISvo_Machine pMachine);
	}
}
