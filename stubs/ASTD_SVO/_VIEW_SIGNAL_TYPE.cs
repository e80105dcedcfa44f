// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// What the view shows of its signals. The native values are not known here; callers also pass
	/// 2, 3, 6 and 7 as raw numbers, so the named members take other values.
	/// </summary>
	public enum _VIEW_SIGNAL_TYPE
	{
		viewWaveType = 0,
		viewSpectrum = 1,
		viewEnvelopeType = 4,
		viewEnvelopeSpectrumType = 5,
		viewFScopeType = 8,
	}
}
