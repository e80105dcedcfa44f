// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_Orbit()" makes a CoAstdDict_OrbitClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("42695f9e-d924-4f36-bb4b-1e2cf6245021"), CoClass(typeof(CoAstdDict_OrbitClass))]
	public interface CoAstdDict_Orbit : IAstdDict_Orbit2
	{
	}
}
