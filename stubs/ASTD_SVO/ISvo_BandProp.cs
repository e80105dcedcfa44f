// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A spectrum band of a point and its levels.
	/// </summary>
	public interface ISvo_BandProp
	{
		IAstdDict_Description Description { get; }
		IOLEIntEnum BandType { get; }
		IOLEIntEnum UnitType { get; }
		IOLEIntEnum ValueType { get; }
		IOLEIntEnum CentralFreqType { get; }
		float CentralFreqValue { get; set; }
		float LowBandRange { get; set; }
		float HighBandRange { get; set; }
		float alarmLevel { get; set; }
		float warnLevel { get; set; }
		int TachoPointId { get; set; }
		int OrderNumber { get; set; }
	}
}
