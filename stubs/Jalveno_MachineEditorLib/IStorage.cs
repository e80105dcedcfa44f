// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// The structured storage IStorage as this type library imports it. It is only passed through as
	/// an interface pointer, so no member is declared.
	/// </summary>
	[ComImport()]
	[Guid("0000000B-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IStorage
	{
	}
}
