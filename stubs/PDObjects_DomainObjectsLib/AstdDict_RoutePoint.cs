// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// The route point object.
	/// </summary>
	public interface AstdDict_RoutePoint : IAstdDict_RoutePoint
	{
	}
}
