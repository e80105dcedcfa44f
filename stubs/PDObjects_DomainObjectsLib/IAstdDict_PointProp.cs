// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Properties of a measuring point. Description is an IAstdDict_Description; each channel has
	/// a direction.
	/// </summary>
	public interface IAstdDict_PointProp
	{
		object Description { get; }
		int PointNumber { get; set; }
		int Channels { get; set; }
		/// <summary>
		/// The direction of channel nChannel (0-based).
		/// </summary>
		IOLEIntEnum get_Direction(int nChannel);
	}
}
