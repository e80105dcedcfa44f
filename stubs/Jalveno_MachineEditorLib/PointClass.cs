// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// A grid point: keeps its texts, number, parameters and user data.
	/// </summary>
	public class PointClass : IPoint
	{
		private readonly ParameterArrayClass m_Control = new ParameterArrayClass();
		private readonly UserDataBytes m_UserData = new UserDataBytes();

		public string Name { get; set; }
		public string Description { get; set; }
		public string Suffix { get; set; }
		public uint PointNumber { get; set; }

		public IParameterArray Control()
		{
			return m_Control;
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
