/*
 * Resamples cached trends onto a shared series of base times. For each trend it loads the data and
 * gives each base slot, from the trend's start onward, the latest sample not after that slot's
 * time. It then unloads the data again. The result's Data and Handlers get one entry per trend in
 * the same order, and Times is set to baseTimes.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.VDESrv.RT;

namespace Zenledor.VDESrv.RT.Cache
{
    internal static class TrendsTransformer
    {
        public static RTTrends TransformTrends(IEnumerable<TrendHandlerCacheItem> trends, DateTime[] baseTimes)
        {
            RTTrends retMachineTrends = new RTTrends();
            foreach (TrendHandlerCacheItem trend in trends)
            {
                // LoadTrend runs before TrendData is read and is paired with UnloadTrend after
                // resampling.
                trend.LoadTrend();

                DateTime[] times = trend.TrendData.Times;
                float[] data = trend.TrendData.Data;

                RTTrendHandler handler = new RTTrendHandler();
                handler.Parameter = trend.Parameter;
                handler.ParamRegion = trend.ParamRegion;
                // This is the trend's own sample count, not the number of base slots.
                handler.TrendValueCount = (uint)trend.TrendData.Data.Length;

                RTTrendData trendData = new RTTrendData();
                // Slots before the trend's start slot stay at 0 with Ok false.
                trendData.Data = new float[baseTimes.Length];
                trendData.Ok = new bool[baseTimes.Length];

                int trendIndex = 0;
                // The start slot is the first base time at or after the trend's first sample.
                // If none is found, the trend starts at slot 0. Trends need at least two
                // samples.
                for (int i = 0; i < baseTimes.Length; i++)
                {
                    if (times[0] <= baseTimes[i])
                    {
                        trendIndex = i;
                        break;
                    }
                }

                bool shouldContinue = true;
                int currentTimeIndex = 0;
                // Advances to the last sample at or before the start slot's time. Example: times
                // 10,20,30 and a start base time of 25 stop at index 1, the sample at 20.
                while (currentTimeIndex < data.Length - 1 &&
                    times[currentTimeIndex + 1] <= baseTimes[trendIndex])
                    currentTimeIndex++;

                while (shouldContinue)
                {
                    float currentTrendValue = data[currentTimeIndex];
                    trendData.Data[trendIndex] = currentTrendValue;
                    trendData.Ok[trendIndex] = true;
                    trendIndex++;

                    // Each base slot takes the latest trend sample whose time does not pass that
                    // base time. The index stops at the last sample.
                    if (currentTimeIndex < data.Length && trendIndex < baseTimes.Length)
                        while (currentTimeIndex < data.Length - 1 &&
                            (times[currentTimeIndex] < baseTimes[trendIndex] &&
                            times[currentTimeIndex + 1] <= baseTimes[trendIndex]))
                            currentTimeIndex++;

                    // The sample index never passes the last sample, so the loop ends when the
                    // base times run out and later slots repeat the last value.
                    if (trendIndex >= baseTimes.Length || currentTimeIndex >= times.Length)
                        shouldContinue = false;
                }

                trend.UnloadTrend();
                retMachineTrends.Data.Add(trendData);
                retMachineTrends.Handlers.Add(handler);
            }

            retMachineTrends.Times = baseTimes;
            return retMachineTrends;
        }
    }
}
