// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_PointProp()" makes a CoAstdDict_PointPropClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("eb389160-9686-4530-974c-6c1f3d42c10d"), CoClass(typeof(CoAstdDict_PointPropClass))]
	public interface CoAstdDict_PointProp : IAstdDict_PointProp2
	{
	}
}
