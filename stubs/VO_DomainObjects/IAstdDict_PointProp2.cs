// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Settings of a measuring point; each channel has a direction and an angle.
	/// </summary>
	public interface IAstdDict_PointProp2
	{
		IAstdDict_Description Description { get; }
		int Channels { get; set; }
		int PointNumber { get; set; }
		string Suffix { get; set; }
		/// <summary>
		/// The direction of channel nChannel (0-based).
		/// </summary>
		IEN_DIRECTION_TYPES get_Direction(int nChannel);
		/// <summary>
		/// The angle (azimuth, degrees) of channel nChannel (0-based).
		/// </summary>
		void set_Angle(int nChannel, ushort pVal);
	}
}
