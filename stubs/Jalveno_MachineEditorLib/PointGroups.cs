// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Point column groups of the grid, for IME_Config.HideGroups.
	/// The native values are not known here; each group is its own bit of the HideGroups mask.
	/// </summary>
	public enum PointGroups
	{
		MachinePointUnitGroup = 0x0002,
	}
}
