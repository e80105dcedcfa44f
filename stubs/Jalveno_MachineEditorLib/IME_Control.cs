// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	public interface IME_Control
	{
		/// <summary>
		/// Reads the grid layout from pStorage.
		/// </summary>
		void LoadConfig(IStorage pStorage);
		/// <summary>
		/// Writes the grid layout to pStorage.
		/// </summary>
		void SaveConfig(IStorage pStorage);
		/// <summary>
		/// column is a _MACHINE_VW_COL_IDX value; width is in pixels.
		/// </summary>
		void SetColumnWidth(uint column, int width);
	}
}
