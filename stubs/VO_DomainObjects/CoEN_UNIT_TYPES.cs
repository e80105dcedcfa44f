// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoEN_UNIT_TYPES()" makes a CoEN_UNIT_TYPESClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("525da0e4-f9cb-4923-81be-93c4cc350098"), CoClass(typeof(CoEN_UNIT_TYPESClass))]
	public interface CoEN_UNIT_TYPES : IEN_UNIT_TYPES
	{
	}
}
