// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_WaveProp()" makes a CoAstdDict_WavePropClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("63dcf518-6557-490a-b24a-db8720812116"), CoClass(typeof(CoAstdDict_WavePropClass))]
	public interface CoAstdDict_WaveProp : IAstdDict_WaveProp2
	{
	}
}
