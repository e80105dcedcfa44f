// Stand-in for the portable device data object type library (PDObjects_AstdDataObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_AstdDataObjectsLib
{
	/// <summary>
	/// A growing array of object references.
	/// </summary>
	public interface IAstdCommon_ObjectRefArray
	{
		void add(object pObject);
		uint GetCount();
	}
}
