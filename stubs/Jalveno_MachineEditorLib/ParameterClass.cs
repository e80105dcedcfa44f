// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// A control parameter: keeps its unit, levels, interval and user data. Setting a level turns
	/// its column on in the control mask, as entering it in the grid does.
	/// </summary>
	public class ParameterClass : IParameter
	{
		private readonly UserDataBytes m_UserData = new UserDataBytes();
		private uint m_ControlMask;
		private float m_LowAlarmLevel;
		private float m_HighAlarmLevel;
		private float m_LowWarningLevel;
		private float m_HighWarningLevel;
		private float m_LevelD;
		private float m_LevelS;

		public uint UnitType { get; set; }
		public uint TimeInterval { get; set; }

		public float LowAlarmLevel
		{
			get { return m_LowAlarmLevel; }
			set { m_LowAlarmLevel = value; m_ControlMask |= (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LOW_ALARM; }
		}

		public float HighAlarmLevel
		{
			get { return m_HighAlarmLevel; }
			set { m_HighAlarmLevel = value; m_ControlMask |= (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_HIGH_ALARM; }
		}

		public float LowWarningLevel
		{
			get { return m_LowWarningLevel; }
			set { m_LowWarningLevel = value; m_ControlMask |= (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LOW_WARNING; }
		}

		public float HighWarningLevel
		{
			get { return m_HighWarningLevel; }
			set { m_HighWarningLevel = value; m_ControlMask |= (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_HIGH_WARNING; }
		}

		public float LevelD
		{
			get { return m_LevelD; }
			set { m_LevelD = value; m_ControlMask |= (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LEVEL_D; }
		}

		public float LevelS
		{
			get { return m_LevelS; }
			set { m_LevelS = value; m_ControlMask |= (uint)_MACHINE_EDITOR_COLUMN_MASKS.MEM_LEVEL_S; }
		}

		public uint GetControlMask()
		{
			return m_ControlMask;
		}

		public void SetUserData(ref byte pData, uint size)
		{
			m_UserData.Set(ref pData, size);
		}

		public void GetUserData(ref byte pData, ref uint size)
		{
			m_UserData.Get(ref pData, ref size);
		}
	}
}
