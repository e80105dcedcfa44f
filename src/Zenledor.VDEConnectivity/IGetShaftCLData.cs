/*
 * Fetches shaft centre-line data from arc trends, fast trends or stop/ways, each call taking an
 * array of filters.
 */
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	public interface IGetShaftCLData
	{
		ShaftCentralLineDO[] GetArcTrendsShaftCL(ShaftCLFilterDO[] filter);
		ShaftCentralLineDO[] GetFastTrendsShaftCL(ShaftCLFilterDO[] filter);
		ShaftCentralLineDO[] GetStopWaysShaftCL(ShaftCLFilterDO[] filter);
	}
}
