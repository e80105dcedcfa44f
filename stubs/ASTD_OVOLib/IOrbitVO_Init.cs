// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
namespace ASTD_OVOLib
{
	/// <summary>
	/// Initial settings of the orbit view.
	/// </summary>
	public interface IOrbitVO_Init
	{
		void SetLanguage(ushort wLangID);
		void SetSystemOfUnits(EN_CALC_NOTATIONS_tag nSystemId);
		void SetWavesCentering(bool fCenter);
	}
}
