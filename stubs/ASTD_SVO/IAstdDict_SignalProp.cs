// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Settings common to every signal kind.
	/// </summary>
	public interface IAstdDict_SignalProp
	{
		IAstdDict_Description Description { get; }
		IOLEIntEnum UnitType { get; }
	}
}
