using System;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Definition of methods for Analysis Mode in Fast Trends term
    /// </summary>
    public interface IAnalysisModeFastTrends
    {
        /// <summary>
        /// The family comes as a FamilyInfoCacheItem, such as those returned by
        /// GetFamiliesForFastTrends.
        /// </summary>
        FastTrendsFamilyDO GetFastTrendsFamily(Guid machineID, Guid sliceID, FamilyInfoCacheItem family);

        /// <summary>
        /// Single-channel counterpart of GetFastTrendsFamily, picked by point and channel setting.
        /// </summary>
        FastTrendsFamilyDO GetFastTrendsChannel(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID);
    }
}
