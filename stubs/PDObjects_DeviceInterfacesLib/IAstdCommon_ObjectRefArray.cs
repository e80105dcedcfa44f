// Stand-in for the portable device interfaces type library (PDObjects_DeviceInterfacesLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DeviceInterfacesLib
{
	/// <summary>
	/// A growing array of object references; indexes are 0-based.
	/// </summary>
	public interface IAstdCommon_ObjectRefArray
	{
		void add(object pObject);
		uint GetCount();
		object getAtObj(uint nIndex);
		void removeAll();
	}
}
