// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Grid modes for IME_Config.SetRegime.
	/// The native values are not known here; these are distinct.
	/// </summary>
	public enum _enuRegime
	{
		modeEditor = 0,
		modeRunTime = 1,
	}
}
