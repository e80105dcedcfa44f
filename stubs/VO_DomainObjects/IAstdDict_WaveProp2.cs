// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Settings of a wave.
	/// </summary>
	public interface IAstdDict_WaveProp2
	{
		IEN_UNIT_TYPES UnitType { get; }
		int Samples { get; set; }
		float LowFrequency { get; set; }
		float HighFrequency { get; set; }
	}
}
