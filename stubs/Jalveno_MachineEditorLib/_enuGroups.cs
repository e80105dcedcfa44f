// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Column groups of the grid, for IME_Config.HideGroups.
	/// The native values are not known here; each group is its own bit of the HideGroups mask.
	/// </summary>
	public enum _enuGroups
	{
		_Channels = 0x0001,
	}
}
