// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Properties of a band or parameter sent to a device.
	/// </summary>
	public interface IAstdDict_BandProp
	{
		IOLEIntEnum BandType { get; }
		IOLEIntEnum ValueType { get; }
		IOLEIntEnum UnitType { get; }
		IOLEIntEnum CentralFreqType { get; }
		float CentralFreqValue { get; set; }
		float LowBandRange { get; set; }
		float HighBandRange { get; set; }
		int OrderNumber { get; set; }
	}
}
