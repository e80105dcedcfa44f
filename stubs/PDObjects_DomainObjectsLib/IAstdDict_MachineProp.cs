// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Properties of a machine. Description is an IAstdDict_Description.
	/// </summary>
	public interface IAstdDict_MachineProp
	{
		object Description { get; }
	}
}
