// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A run speed (tacho) defined on a machine element.
	/// </summary>
	public interface ISvo_RunSpeedProp
	{
		IAstdDict_Description Description { get; }
	}
}
