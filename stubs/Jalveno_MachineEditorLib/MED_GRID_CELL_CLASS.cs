// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Cell classes for IME_Config.SetCellsColor.
	/// The native values are not known here; these are distinct.
	/// </summary>
	public enum MED_GRID_CELL_CLASS
	{
		MED_ROW_CELL = 0,
		MED_CELL_SELECTION = 1,
		MED_CELL_COMMENT = 2,
	}
}
