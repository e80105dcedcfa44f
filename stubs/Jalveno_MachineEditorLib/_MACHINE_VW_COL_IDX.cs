// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Column indexes for IME_Control.SetColumnWidth.
	/// The native values are not known here; these are distinct.
	/// </summary>
	public enum _MACHINE_VW_COL_IDX
	{
		MEM_PCHART_TAGNAME = 0,
		MEM_PCHART_SINGLE_VALUED = 1,
		MEM_PCHART_DATA_TYPE = 2,
		MEM_PCHART_DISPLAY_FORMAT = 3,
		MEM_UNITS = 4,
		MEM_PCHART_DEFAULT = 5,
		MEM_GROUP_MEMBER = 6,
		MEM_LOW_ALARM = 7,
		MEM_HIGH_ALARM = 8,
		MEM_LOW_WARNING = 9,
		MEM_HIGH_WARNING = 10,
	}
}
