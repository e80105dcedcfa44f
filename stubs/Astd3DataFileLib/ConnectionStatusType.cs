// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// State of the link to a device while its data were read (its ConnectionStatus): 1 is a good
	/// link, as the device converters write it.
	/// </summary>
	public enum ConnectionStatusType
	{
		ASTD_CONNECTION_STATUS_GOOD = 1,
		Completed = ASTD_CONNECTION_STATUS_GOOD
	}
}
