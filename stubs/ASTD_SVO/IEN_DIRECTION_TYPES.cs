// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The measuring direction of a point channel.
	/// </summary>
	public interface IEN_DIRECTION_TYPES : IOLEIntEnum
	{
	}
}
