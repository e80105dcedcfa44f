// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_DataArray()" makes a CoAstdDict_DataArrayClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("4e79ef4f-1691-420a-9c6a-4c42b1dc606d"), CoClass(typeof(CoAstdDict_DataArrayClass))]
	public interface CoAstdDict_DataArray : IAstdDict_DataArray2
	{
	}
}
