// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A signal loaded at a point channel. Its kind decides which of ISvo_Wave, ISvo_Spectrum and
	/// ISvo_Envelope it also offers.
	/// </summary>
	public interface ISvo_Signal
	{
		IOLEIntEnum SignalType { get; }
		IAstdDict_DataAttributes Attributes { get; }
		IAstdDict_SignalProp SignalSettings { get; }
		IOLEFloatArray Data { get; }
		ISvo_RunSpeedArray RunSpeeds { get; }
	}
}
