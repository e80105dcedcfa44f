// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Band types, with the values the callers write into ISvo_BandProp.BandType.
	/// </summary>
	public enum EN_BAND_TYPES_tag
	{
		EN_BAND_TYPES_ABSOLUTE = 1,
		EN_BAND_TYPES_TACHO = 2,
		EN_BAND_TYPES_REL = 3,
	}
}
