// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Implemented by the client and set with IME_Config.SetCallback: the grid reports a state
	/// change (_MACHINE_CALLBACK_STATES) of pIObject (a point, a parameter, ...).
	/// </summary>
	public interface IMachineCallback
	{
		void StateChanged(uint eState, object pIObject);
	}
}
