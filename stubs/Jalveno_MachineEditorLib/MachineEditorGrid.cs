// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// The grid coclass: a plain object holding its settings, unit list, default point and data. It
	/// shows nothing, so Present has nothing to draw and Commit finds no pending edit to refuse.
	/// </summary>
	public class MachineEditorGrid : IMachineEditorGrid
	{
		private readonly ME_ConfigClass m_Config = new ME_ConfigClass();
		private readonly ME_DeviceTemplateClass m_DeviceTemplate = new ME_DeviceTemplateClass();
		private readonly ME_DataClass m_Data = new ME_DataClass();
		private readonly ME_ControlClass m_Control = new ME_ControlClass();

		public IME_Config Config()
		{
			return m_Config;
		}

		public IME_DeviceTemplate DeviceTemplate()
		{
			return m_DeviceTemplate;
		}

		public IME_Data Data()
		{
			return m_Data;
		}

		public IME_Control Control()
		{
			return m_Control;
		}

		public void Present()
		{
		}

		public void Commit()
		{
		}
	}
}
