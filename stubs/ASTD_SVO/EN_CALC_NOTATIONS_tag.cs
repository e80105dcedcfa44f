// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Systems of units. The callers name the members two ways; the native values are not known
	/// here, so these are distinct.
	/// </summary>
	public enum EN_CALC_NOTATIONS_tag
	{
		ASTD_CALC_NOTATIONS_METRIC = 0,
		ASTD_CALC_NOTATIONS_ENGLISH = 1,
		NOTAT_METRIC = 2,
		NOTAT_IMPERIAL = 3,
	}
}
