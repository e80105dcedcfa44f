// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
namespace ASTD_OVOLib
{
	/// <summary>
	/// Systems of units and ways of showing values. The native values are not known here; these
	/// are distinct.
	/// </summary>
	public enum EN_CALC_NOTATIONS_tag
	{
		CN_EU = 0,
		CN_USA = 1,
		CALC_POLAR = 2,
		CALC_RECTANGLE = 3,
	}
}
