// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_Description()" makes a CoAstdDict_DescriptionClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("84a08a13-354d-4389-8af7-6497e15930f2"), CoClass(typeof(CoAstdDict_DescriptionClass))]
	public interface CoAstdDict_Description : IAstdDict_Description
	{
	}
}
