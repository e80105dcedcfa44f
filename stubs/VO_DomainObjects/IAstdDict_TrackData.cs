// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// A track: its id, tacho channel name, attributes and records.
	/// </summary>
	public interface IAstdDict_TrackData
	{
		int ID { get; set; }
		string TachoChannelName { get; set; }
		IAstdDict_DataAttributes Attributes { get; set; }
		IAstdDict_OLETrackRecords Records { get; set; }
	}
}
