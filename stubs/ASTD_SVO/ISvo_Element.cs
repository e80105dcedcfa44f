// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A machine element: its settings, run speeds, feature frequencies and points.
	/// </summary>
	public interface ISvo_Element
	{
		IAstdDict_MachineElementProp settings { get; }
		ISvo_RunSpeedPropArray RunSpeeds { get; }
		ISvo_FeatureFreqCollection FeatureFreqs { get; }
		ISvo_PointArray Points { get; }
	}
}
