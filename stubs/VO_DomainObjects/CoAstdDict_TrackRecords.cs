// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_TrackRecords()" makes a CoAstdDict_TrackRecordsClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("dfeb81cc-9a5f-4c25-a4d4-701ed19d6ead"), CoClass(typeof(CoAstdDict_TrackRecordsClass))]
	public interface CoAstdDict_TrackRecords : IAstdDict_OLETrackRecords
	{
	}
}
