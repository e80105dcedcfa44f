// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// A measuring point: its settings, bands, the signals of each channel and the trends shown as
	/// a cascade.
	/// </summary>
	public interface ISvo_Point
	{
		IAstdDict_PointProp settings { get; }
		ISvo_BandPropArray Bands { get; }
		ISvo_TrendsForCascade TrendsForCascade { get; }
		/// <summary>
		/// The signals of channel nChannel (0-based).
		/// </summary>
		ISvo_SignalArray get_Signals(int nChannel);
	}
}
