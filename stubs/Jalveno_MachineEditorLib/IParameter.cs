// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// A control parameter with its levels. GetControlMask tells which level columns are on
	/// (_MACHINE_EDITOR_COLUMN_MASKS bits).
	/// </summary>
	public interface IParameter
	{
		uint UnitType { get; set; }
		float LowAlarmLevel { get; set; }
		float HighAlarmLevel { get; set; }
		float LowWarningLevel { get; set; }
		float HighWarningLevel { get; set; }
		float LevelD { get; set; }
		float LevelS { get; set; }
		/// <summary>
		/// In days.
		/// </summary>
		uint TimeInterval { get; set; }
		uint GetControlMask();
		void SetUserData(ref byte pData, uint size);
		void GetUserData(ref byte pData, ref uint size);
	}
}
