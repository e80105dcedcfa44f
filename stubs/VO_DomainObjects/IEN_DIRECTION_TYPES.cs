// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// The measuring direction of a point channel.
	/// </summary>
	public interface IEN_DIRECTION_TYPES
	{
		void OLE_SetValue(uint value);
	}
}
