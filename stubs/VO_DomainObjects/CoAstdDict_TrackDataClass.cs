// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps what is set on it; until they are set it holds empty attributes and records.
	/// </summary>
	public class CoAstdDict_TrackDataClass : CoAstdDict_TrackData
	{
		public CoAstdDict_TrackDataClass()
		{
			Attributes = new CoAstdDict_DataAttributesClass();
			Records = new CoAstdDict_TrackRecordsClass();
		}

		public int ID { get; set; }
		public string TachoChannelName { get; set; }
		public IAstdDict_DataAttributes Attributes { get; set; }
		public IAstdDict_OLETrackRecords Records { get; set; }
	}
}
