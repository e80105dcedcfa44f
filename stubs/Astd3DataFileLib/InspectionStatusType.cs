// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	/// <summary>
	/// How the inspection of a device in a data file was taken (its InspectionStatus): 0 is an
	/// inspection the device completed on its own, as the device converters write it.
	/// </summary>
	public enum InspectionStatusType
	{
		ASTD_INSPECTION_STATUS_AUTO = 0,
		InspectionsCompleted = ASTD_INSPECTION_STATUS_AUTO
	}
}
