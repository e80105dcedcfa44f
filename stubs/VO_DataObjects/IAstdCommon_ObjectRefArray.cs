// Stand-in for the view objects' data object type library (VO_DataObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DataObjects
{
	/// <summary>
	/// A growing array of object references.
	/// </summary>
	public interface IAstdCommon_ObjectRefArray
	{
		void Add(object pObject);
		int GetCount();
	}
}
