// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_DataAttributes()" makes a CoAstdDict_DataAttributesClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("fb0eb313-e344-4365-b758-17da44a6841a"), CoClass(typeof(CoAstdDict_DataAttributesClass))]
	public interface CoAstdDict_DataAttributes : IAstdDict_DataAttributes
	{
	}
}
