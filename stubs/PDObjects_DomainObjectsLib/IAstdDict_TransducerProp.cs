// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Properties of a transducer.
	/// </summary>
	public interface IAstdDict_TransducerProp
	{
		float Sensivity { get; set; }
		float Displacement { get; set; }
		IOLEIntEnum UnitType { get; }
	}
}
