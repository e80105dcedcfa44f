// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_ParamProp()" makes a CoAstdDict_ParamPropClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("659a282b-7fb5-4c4f-8cf2-46c283b10f9b"), CoClass(typeof(CoAstdDict_ParamPropClass))]
	public interface CoAstdDict_ParamProp : IAstdDict_ParamProp
	{
	}
}
