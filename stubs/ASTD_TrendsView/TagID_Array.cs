// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace ASTD_TrendsView
{
	/// <summary>
	/// The coclass interface: "new TagID_Array()" makes a TagID_ArrayClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("175f4686-136e-49dd-aba9-fcdc4714d59e"), CoClass(typeof(TagID_ArrayClass))]
	public interface TagID_Array : ITagID_Array
	{
	}
}
