// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Properties of a wave; the object is an IAstdDict_SignalProp too. Averaging is an
	/// IAstdDict_Averaging.
	/// </summary>
	public interface IAstdDict_WaveProp2
	{
		object Averaging { get; }
		float LowFrequency { get; set; }
		float HighFrequency { get; set; }
		int Samples { get; set; }
	}
}
