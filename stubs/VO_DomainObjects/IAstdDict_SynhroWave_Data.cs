// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// A synchronisation wave of a tacho: its values at the given resolution.
	/// </summary>
	public interface IAstdDict_SynhroWave_Data
	{
		int TachoNum { get; set; }
		int Resolution { get; set; }
		IOLEIntArray Val { get; set; }
	}
}
