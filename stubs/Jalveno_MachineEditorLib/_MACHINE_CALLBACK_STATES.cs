// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// States passed to IMachineCallback.StateChanged.
	/// The native values are not known here; these are distinct.
	/// </summary>
	public enum _MACHINE_CALLBACK_STATES
	{
		MEC_STATE_SELECTED = 0,
		MEC_STATE_DELETED = 1,
	}
}
