// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// The point editor control (vibration and regime point editors share it).
	/// </summary>
	public interface IJalveno_MachineEditor
	{
		void SetName(string sStr);
		void SetLanguage(ushort wLangID);
		/// <summary>
		/// Both flags are ints: nonzero is on.
		/// </summary>
		void CreateToolbar(int bSmallIcons, int bShowText);
		MachineEditorGrid GetGrid();
		void HideSwitchButtons();
	}
}
