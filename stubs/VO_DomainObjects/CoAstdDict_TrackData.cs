// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_TrackData()" makes a CoAstdDict_TrackDataClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("209371ec-eac0-4fe0-bf69-1f614fe5b742"), CoClass(typeof(CoAstdDict_TrackDataClass))]
	public interface CoAstdDict_TrackData : IAstdDict_TrackData
	{
	}
}
