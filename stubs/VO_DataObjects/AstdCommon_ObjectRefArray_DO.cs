// Stand-in for the view objects' data object type library (VO_DataObjects), whose interop
// assembly is not here: only the members the callers use.
using System.Runtime.InteropServices;

namespace VO_DataObjects
{
	/// <summary>
	/// The coclass interface: "new AstdCommon_ObjectRefArray_DO()" makes a AstdCommon_ObjectRefArray_DOClass.
	/// The interface id is the stand-in's own.
	/// </summary>
	[ComImport, Guid("8b4b20d2-f41d-4a61-a2c5-fd2d7e64a9ab"), CoClass(typeof(AstdCommon_ObjectRefArray_DOClass))]
	public interface AstdCommon_ObjectRefArray_DO : IAstdCommon_ObjectRefArray
	{
	}
}
