// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
using System.Runtime.InteropServices;

namespace ASTD_OVOLib
{
	/// <summary>
	/// Structured storage as the orbit view's type library names it. Callers only pass storages
	/// through to the view; the interface id is the standard OLE IStorage one, so a storage object
	/// created by the system casts to it.
	/// </summary>
	[ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IStorage
	{
	}
}
