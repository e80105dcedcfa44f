// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DomainObjects
{
	/// <summary>
	/// The coclass interface: "new CoAstdDict_SynhroWave_Data()" makes a CoAstdDict_SynhroWave_DataClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("c9f446b5-ab22-42f7-ab81-32f9d2d0fff4"), CoClass(typeof(CoAstdDict_SynhroWave_DataClass))]
	public interface CoAstdDict_SynhroWave_Data : IAstdDict_SynhroWave_Data
	{
	}
}
