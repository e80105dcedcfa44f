// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// The editor's grid. Present shows what was loaded; Commit applies the pending edits.
	/// </summary>
	public interface IMachineEditorGrid
	{
		IME_Config Config();
		IME_DeviceTemplate DeviceTemplate();
		IME_Data Data();
		IME_Control Control();
		void Present();
		void Commit();
	}
}
