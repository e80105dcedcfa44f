// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// The unit list and the default point that new grid points are made from.
	/// </summary>
	public interface IME_DeviceTemplate
	{
		INameIDArray GetUnitTypes();
		IPoint GetDefaultPnt();
	}
}
