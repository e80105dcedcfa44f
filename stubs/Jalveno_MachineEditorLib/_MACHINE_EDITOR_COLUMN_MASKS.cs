// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Level columns of a parameter, as returned by IParameter.GetControlMask.
	/// The native values are not known here; these are distinct bits, so they combine as a mask.
	/// </summary>
	public enum _MACHINE_EDITOR_COLUMN_MASKS
	{
		MEM_LOW_ALARM = 0x0001,
		MEM_HIGH_ALARM = 0x0002,
		MEM_LOW_WARNING = 0x0004,
		MEM_HIGH_WARNING = 0x0008,
		MEM_LEVEL_D = 0x0010,
		MEM_LEVEL_S = 0x0020,
	}
}
