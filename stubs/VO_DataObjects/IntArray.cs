// Stand-in for the view objects' data object type library (VO_DataObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DataObjects
{
	/// <summary>
	/// The coclass interface: "new IntArray()" makes a IntArrayClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("f13ceec9-6d5c-4e04-8ad4-9a282c108523"), CoClass(typeof(IntArrayClass))]
	public interface IntArray : IOLEIntArray
	{
	}
}
