// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Keeps one unit list and one default point, returned on every call.
	/// </summary>
	public class ME_DeviceTemplateClass : IME_DeviceTemplate
	{
		private readonly NameIDArrayClass m_UnitTypes = new NameIDArrayClass();
		private readonly PointClass m_DefaultPnt = new PointClass();

		public INameIDArray GetUnitTypes()
		{
			return m_UnitTypes;
		}

		public IPoint GetDefaultPnt()
		{
			return m_DefaultPnt;
		}
	}
}
