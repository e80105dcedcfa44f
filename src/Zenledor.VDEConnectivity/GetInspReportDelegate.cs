/*
 * Signature for a callback that takes an InspRep_FilterDO filter and returns InspRepDataDO.
 */
namespace Zenledor.VDEConnectivity
{
	public delegate InspRepDataDO GetInspReportDelegate(InspRep_FilterDO filter);
}
