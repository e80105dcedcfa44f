// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	public interface IME_Config
	{
		void SetCallback(IMachineCallback pICallback);
		/// <summary>
		/// cellClass is a MED_GRID_CELL_CLASS value; color is a COLORREF (0x00BBGGRR).
		/// </summary>
		void SetCellsColor(uint cellClass, uint color);
		/// <summary>
		/// groups is a mask of column groups.
		/// </summary>
		void HideGroups(uint groups);
		void SetRegime(uint regime, int param);
		void SetPointNumberColVisible(bool fVisible);
	}
}
