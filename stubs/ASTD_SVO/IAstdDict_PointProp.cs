// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Settings of a measuring point. Each channel of the point has a direction.
	/// </summary>
	public interface IAstdDict_PointProp
	{
		IAstdDict_Description Description { get; }
		int Channels { get; set; }
		string Suffix { get; set; }
		int PointNumber { get; set; }
		/// <summary>
		/// The direction of channel nChannel (0-based).
		/// </summary>
		IEN_DIRECTION_TYPES get_Direction(int nChannel);
		void set_Direction(int nChannel, IEN_DIRECTION_TYPES pVal);
	}
}
