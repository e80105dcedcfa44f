/*
 * Turns per-parameter raw trend samples into at most pointCount aggregated points for a time
 * window. For each requested id, GetFastTrendsData finds the samples inside the window by binary
 * search, works out the first and last bin holding data, and walks those bins in order, giving
 * each bin's source index range to the continuous or discrete packer. ReadTrendData converts the
 * window from OLE Automation dates, runs this aggregation and the prognosis, and wraps the map in
 * a read-only collection ordered like the requested ids. Raw data must be supplied through
 * SetFastTrendsRawData beforehand.
 */
using Zenledor.VDEConnectivity;
using Zenledor.VDEAppControllers;
using Zenledor.VdeTndVOCommon;
using System;
using System.Collections.Generic;

namespace Zenledor.VDEaxApfTndVO
{
    /// <summary>
    /// Tato trida pomoci agregace (MIN, MAX, prvni a posledni hodnota) pripravi data rychlych trendu
    /// pro vykreslovani grafu.
    /// <para/>
    /// Metoda FastTrendsViewDAO.GetFastTrendsData().
    /// </summary>
    /// <remarks>
    /// Krok agregace se pro jedno volani spocita jen jednou a plati pro vsechny tagy.
    /// </remarks>
    internal sealed class FastTrendsViewDAO : TrendsViewDAO
    {
        /// <summary>
        /// Raw samples per parameter id. Each Times array must be sorted ascending for the binary
        /// searches below.
        /// </summary>
        private IDictionary<uint, TrendRawDataBaseDO> m_FastTrendsRawData;

        /// <summary>
        /// beginTime and endTime arrive as OLE Automation dates, and pointCount becomes the bin
        /// count.
        /// </summary>
        protected override ICollection<TrendDataBaseDO> ReadTrendData(uint[] trendIDs,
            double beginTime, double endTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth)
        {
            IDictionary<uint, TrendDataBaseDO> result = GetFastTrendsData(trendIDs,
                DateTime.FromOADate(beginTime), DateTime.FromOADate(endTime), pointCount);                
            // The prognosis runs on the aggregated values before they are wrapped, with the
            // original OLE window.
            TrendPrognosis.CalcPrognosis(result.Values, beginTime, endTime, shortPrognosisDepth, longPrognosisDepth);
            return new TrendDataBaseDOCollection(trendIDs, result);
        }

        public void SetFastTrendsRawData(IDictionary<uint, TrendRawDataBaseDO> fastTrendsRawData)
        {
            // Keeps the caller's dictionary itself, so changes the caller makes to it afterwards
            // are seen by later calls.
            m_FastTrendsRawData = fastTrendsRawData;
        }
        
        /// <summary>
        /// Vytvori prazdnou sadu surovych dat.
        /// </summary>
        public FastTrendsViewDAO()
        {
            // Until SetFastTrendsRawData is called, every lookup in GetFastTrendsData throws
            // KeyNotFoundException.
            m_FastTrendsRawData = new Dictionary<uint, TrendRawDataBaseDO>();
        }
        
        /// <summary>
        /// Agreguje surova data zadanych parametru do pointCount bodu v danem casovem intervalu.
        /// </summary>
        /// <param name="paramIds">Identifikatory parametru.</param>
        /// <param name="beginDateTime">Zacatek intervalu.</param>
        /// <param name="endDateTime">Konec intervalu.</param>
        /// <param name="pointCount">Pocet cilovych bodu.</param>
        /// <returns>Agregovana data podle identifikatoru parametru.</returns>
        public IDictionary<uint, TrendDataBaseDO> GetFastTrendsData(IList<uint> paramIds,
            DateTime beginDateTime, DateTime endDateTime, Int32 pointCount)
        {
            // SpecifyKind relabels the value as UTC without shifting it, and ToFileTimeUtc then
            // yields 100 ns ticks, the unit the raw Times are compared against.
            long beginTime = DateTime.SpecifyKind(beginDateTime, DateTimeKind.Utc).ToFileTimeUtc();
            long endTime  = DateTime.SpecifyKind(endDateTime, DateTimeKind.Utc).ToFileTimeUtc();
            
            // Integer division floors the bin width. For example, a 10 s window (100,000,000
            // ticks) over 1000 points gives 100,000 ticks. A pointCount of zero throws
            // DivideByZeroException, and a window shorter than pointCount ticks, or reversed,
            // falls back to one tick.
            long targetStep = (endTime - beginTime) / pointCount;
            if (targetStep <= 0)
            {
                targetStep = 1;
            }

            // Add throws ArgumentException if paramIds repeats an id.
            Dictionary<uint, TrendDataBaseDO> result =
                        new Dictionary<uint, TrendDataBaseDO>(paramIds.Count);

            foreach (uint paramID in paramIds)
            {
                // An id with no raw data throws KeyNotFoundException here.
                TrendRawDataBaseDO rawData = m_FastTrendsRawData[paramID];

                KeyValuePair<Int32, Int32> sourceIndexes = GetSourceIndexes(rawData, beginTime, endTime);
                KeyValuePair<Int32, Int32> targetIndexes = GetTargetIndexes(rawData, beginTime, sourceIndexes, pointCount, targetStep);

                // Bins are anchored at the window start, so the first emitted bin begins at
                // beginTime + startBin × step, for example 0 + 2 × 100 = 200.
                Int64 targetBeginTime = beginTime + targetIndexes.Key * targetStep;

                // The cast relies on ParamType matching the concrete raw data class. Any other
                // type throws ArgumentException.
                switch (rawData.ParamType)
                {
                    case ParameterTypes.Continuous:
                        result.Add(paramID, GetContinuousTrendValues((ContinuousTrendRawDataDO)rawData,
                            sourceIndexes, targetIndexes, targetBeginTime, targetStep));
                        break;
                    case ParameterTypes.Discrete:
                        result.Add(paramID, GetDiscreteTrendValues((DiscreteTrendRawDataDO)rawData,
                            sourceIndexes, targetIndexes, targetBeginTime, targetStep));
                        break;
                    default:
                        throw new ArgumentException("Unexpected value ParamType:" + m_FastTrendsRawData[paramID].ParamType);
                }
            }
            return result;
        }

        private static ContinuousTrendDataDO GetContinuousTrendValues(
            ContinuousTrendRawDataDO rawData,
            KeyValuePair<Int32, Int32> sourceIndexes,
            KeyValuePair<Int32, Int32> targetIndexes,
            Int64 targetBeginTime,
            Int64 targetStep)
        {
            // count spans the bins from the first to the last bin holding data, and the packer
            // drops the empty ones between them.
            Int32 count = targetIndexes.Value - targetIndexes.Key;
            ContinuousTrendPacker packer = new ContinuousTrendPacker(rawData, count);

            Int32 startIdx = sourceIndexes.Key;
            Int64 currentTime = targetBeginTime;

            for (Int32 i = 0; i < count; i++)
            {
                // Bin i covers [targetBeginTime + i·step, targetBeginTime + (i+1)·step). With
                // begin 200 and step 100, the first bound is 300, and a sample exactly at 300
                // falls into the next bin.
                currentTime += targetStep;

                Int32 endIdx = startIdx;
                // endIdx only moves forward and startIdx carries over, so the source range is
                // scanned once and each sample lands in at most one bin. Samples past the last
                // bin's bound are not packed.
                while (endIdx < sourceIndexes.Value && rawData.Times[endIdx] < currentTime)
                {
                    endIdx++;
                }
                
                packer.PackValues(startIdx, endIdx, i);
                startIdx = endIdx;
            }

            return packer.GetResultData();
        }

        private static DiscreteTrendDataDO GetDiscreteTrendValues(
            DiscreteTrendRawDataDO rawData,
            KeyValuePair<Int32, Int32> sourceIndexes,
            KeyValuePair<Int32, Int32> targetIndexes,
            Int64 targetBeginTime,
            Int64 targetStep)
        {
            // This is the same bin walk as for continuous data, with half-open bin bounds and the
            // discrete packer.
            Int32 count = targetIndexes.Value - targetIndexes.Key;
            DiscreteTrendPacker packer = new DiscreteTrendPacker(rawData, count);

            Int32 startIdx = sourceIndexes.Key;
            Int64 currentTime = targetBeginTime;

            for (Int32 i = 0; i < count; i++)
            {
                currentTime += targetStep;

                Int32 endIdx = startIdx;
                while (endIdx < sourceIndexes.Value && rawData.Times[endIdx] < currentTime)
                {
                    endIdx++;
                }

                packer.PackValues(startIdx, endIdx, i);
                startIdx = endIdx;
            }
            return packer.GetResultData();
        }

        public static KeyValuePair<Int32, Int32> GetSourceIndexes(TrendRawDataBaseDO data, long beginTime, long endTime)
        {
            // A miss returns the complement of the insertion point, so startIdx becomes the first
            // sample at or after beginTime, or Times.Length. Among equal timestamps, any one of
            // them may be returned.
            Int32 startIdx = Array.BinarySearch(data.Times, beginTime);
            if (startIdx < 0)
            {
                startIdx = ~startIdx;
            }

            // Searching only from startIdx keeps endIdx >= startIdx. A sample exactly at endTime
            // is excluded, which gives [beginTime, endTime). Example: Times 10, 20, 30, 40 with
            // the window 15..30 give [1, 2), so only the sample at 20.
            Int32 endIdx = Array.BinarySearch(data.Times, startIdx, data.Times.Length - startIdx, endTime);
            if (endIdx < 0)
            {
                endIdx = ~endIdx;
            }

            return new KeyValuePair<Int32, Int32>(startIdx, endIdx);
        }

        private static KeyValuePair<Int32, Int32> GetTargetIndexes(
            TrendRawDataBaseDO data,
            long beginTime,
            KeyValuePair<Int32, Int32> sourceIndexes,
            Int32 pointCount,
            long targetStep)
        {
            // pointCount here means no bins, which is the result when no sample lies at or after
            // beginTime.
            Int32 startIdx = pointCount;
            if (sourceIndexes.Key < data.Times.Length)
            {
                startIdx = 0;
                Int64 time = data.Times[sourceIndexes.Key];
                if (time >= beginTime)
                {
                    startIdx = pointCount;
                    // The bin of the first in-window sample. Example: begin 0, step 100,
                    // pointCount 10, and a first sample at 250 give bin 2. A bin at or past
                    // pointCount also means no bins.
                    Int64 idx = (time - beginTime) /  targetStep;
                    if (idx < pointCount)
                    {
                        startIdx = (Int32)idx;
                    }
                }
            }

            // Without a start bin, endIdx equals startIdx and the bin count is zero.
            Int32 endIdx = startIdx;
            if (startIdx < pointCount && sourceIndexes.Value > 0)
            {
                endIdx = 0;
                // The last sample of the source range sets the exclusive end bin. A sample at 730
                // lies in bin 7, so endIdx is 8 and bins 2 to 7 are walked. A sample past the last
                // bin clamps endIdx to pointCount.
                Int64 time = data.Times[sourceIndexes.Value - 1];
                if (time >= beginTime)
                {
                    endIdx = pointCount;
                    Int64 idx = (time - beginTime) / targetStep;

                    if (idx < pointCount)
                    {
                        endIdx = (Int32)idx + 1;
                    }
                }
            }

            return new KeyValuePair<Int32, Int32>(startIdx, endIdx);
        }

        /// <summary>
        /// A read-only view that yields results in the order of the requested ids. Count is the
        /// number of ids, including any without a result, and Add, Clear, Contains, CopyTo and
        /// Remove throw NotSupportedException.
        /// </summary>
        private class TrendDataBaseDOCollection : ICollection<TrendDataBaseDO>
        {
            private readonly uint[] m_ParamIds;
            private readonly IDictionary<uint, TrendDataBaseDO> m_Result;

            public TrendDataBaseDOCollection(uint[] paramIds, IDictionary<uint, TrendDataBaseDO> result)
            {
                m_ParamIds = paramIds;
                m_Result = result;
            }

#region ICollection<TrendDataBaseDO>
            public void Add(TrendDataBaseDO item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(TrendDataBaseDO item)
            {
                throw new NotSupportedException();
            }

            public void CopyTo(TrendDataBaseDO[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            public Int32 Count
            {
                get { return m_ParamIds.Length; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public bool Remove(TrendDataBaseDO item)
            {
                throw new NotSupportedException();
            }

            public IEnumerator<TrendDataBaseDO> GetEnumerator()
            {
                return new TrendDataBaseDOEnumerator(m_ParamIds, m_Result);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        #endregion ICollection<TrendDataBaseDO>

            private class TrendDataBaseDOEnumerator : IEnumerator<TrendDataBaseDO>
            {
                private readonly uint[] m_ParamIds;
                private readonly IDictionary<uint, TrendDataBaseDO> m_Result;
                private int m_CurrentIndex;

                public TrendDataBaseDOEnumerator(uint[] paramIds, IDictionary<uint, TrendDataBaseDO> result)
                {
                    m_ParamIds = paramIds;
                    m_Result = result;

                    Reset();
                }

            #region IEnumerator
                public TrendDataBaseDO Current
                {
                    get
                    {
                        // The index is -1 until the first MoveNext, so Current throws before
                        // enumeration starts.
                        if (m_CurrentIndex < 0 || m_CurrentIndex >= m_ParamIds.Length)
                        {
                            throw new InvalidOperationException();
                        }

                        TrendDataBaseDO result;
                        // An id missing from the map yields the default value instead of throwing.
                        m_Result.TryGetValue(m_ParamIds[m_CurrentIndex], out result);
                        return result;
                    }
                }

                public void Dispose()
                {}

                object System.Collections.IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    // The index stops at the last item, so after MoveNext returns false, Current
                    // still yields that item.
                    int newIdx = m_CurrentIndex + 1;
                    if (newIdx >= m_ParamIds.Length)
                    {
                        return false;
                    }

                    m_CurrentIndex++;
                    return true;
                }

                public void Reset()
                {
                    m_CurrentIndex = -1;
                }
            #endregion IEnumerator
            }
        }
    }
}
