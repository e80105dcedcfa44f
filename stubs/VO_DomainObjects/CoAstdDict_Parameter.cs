// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_Parameter()" makes a CoAstdDict_ParameterClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("67a86689-d360-410b-8312-3266b973ab5e"), CoClass(typeof(CoAstdDict_ParameterClass))]
	public interface CoAstdDict_Parameter : IAstdDict_Parameter
	{
	}
}
