using System;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Trend metadata (TrendsFamilyDO) and its data are fetched by separate calls; data calls key
    /// each result by DataIdentifierDO.
    /// </summary>
    public interface IAnalysisModeArcTrends
    {
        TrendsFamilyDO GetPointParameters(Guid machineID, Guid pointID, DirectionTypes directionType, NamesPointsShowModes smNamePoint);

        TrendsFamilyDO GetORTPointParameter(Guid machineID, Guid pointID, Guid channelSettingID);

        TrendsFamilyDO GetParameter(Guid machineID, Guid pointID);

        TrendsFamilyDO GetRegimeParameters(Guid machineID);

        TrendsFamilyDO GetMachineFormula(Guid machineID, Guid parameterID);

        TrendsFamilyDO GetMachineFormulas(Guid machineID);

        TrendsFamilyDO GetFamilyParameters(Guid machineID, Guid familyID, NamesPointsShowModes smPointName);

        /// <summary>
        /// pointCount and the two prognosis depths are passed through with each request; every
        /// result is keyed by the identifier it was asked for.
        /// </summary>
        IDictionary<DataIdentifierDO, TrendDataBaseDO> GetArcTrendsData(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth);

        /// <summary>
        /// Answers whether or not data is present at any of the parameters for the specified DateTime interval
        /// </summary>
        /// <param name="paramIds">Parameters to be tested</param>
        /// <param name="beginTime">start time</param>
        /// <param name="endTime">end time</param>
        /// <returns></returns>
        IDictionary<DataIdentifierDO, bool> GetArcTrendDataPresence(IList<DataIdentifierDO> paramIds, DateTime beginTime, DateTime endTime);

        /// <summary>
        /// Extracts the existing for the specified parameters and DateTime interval arc trend slices
        /// </summary>
        /// <param name="paramIds">parameters to look for</param>
        /// <param name="beginTime">start time</param>
        /// <param name="endTime">end time</param>
        /// <returns></returns>
        IDictionary<DateTime, TrendsSliceDO> GetArcTrendSlices(IList<DataIdentifierDO> paramIds, DateTime beginTime, DateTime endTime);


        /// <summary>
        /// Raw counterpart of GetArcTrendsData; it takes no point count or prognosis depths.
        /// </summary>
        IDictionary<DataIdentifierDO, TrendRawDataBaseDO> GetArcTrendsRawData(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime);
    }
}
