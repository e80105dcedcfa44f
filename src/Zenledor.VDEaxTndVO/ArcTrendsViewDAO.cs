/*
 * Fetches archived trend data for numeric parameter ids and returns it as a read-only collection.
 * Each id is mapped to a data identifier through the dictionary given at construction. The
 * analysis-mode controller is queried for the OLE Automation time range. The result is wrapped so
 * that enumeration yields one item per requested identifier, in request order. An identifier the
 * controller did not return yields null instead of being skipped, and every mutating or search
 * member throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VdeTndVOCommon;
using Zenledor.VDEAppControllers;
using Zenledor.VDEFacade;

namespace Zenledor.VDEaxTndVO
{
    sealed class ArcTrendsViewDAO : TrendsViewDAO
    {
        private readonly IDictionary<uint, TrendParamBaseDO> m_TrendsIds;
        private readonly AnalysisModeController m_AnalysisModeController;

        public ArcTrendsViewDAO(AnalysisModeController analysisModeController, IDictionary<uint, TrendParamBaseDO> trendsIds)
        {
            m_AnalysisModeController = analysisModeController;
            m_TrendsIds = trendsIds;
        }

        protected override ICollection<TrendDataBaseDO> ReadTrendData(uint[] paramIDs, double beginTime, double endTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth)
        {
            DataIdentifierDO[] paramIds = new DataIdentifierDO[paramIDs.Length];
            for (int i = 0; i < paramIDs.Length; i++)
            {
                // Uses the indexer rather than TryGetValue, so an id absent from m_TrendsIds
                // throws KeyNotFoundException before the controller is called.
                paramIds[i] = m_TrendsIds[paramIDs[i]].DIdentifier;
            }
            // beginTime and endTime are OLE Automation day counts, which FromOADate turns into
            // DateTime values.
            IDictionary<DataIdentifierDO, TrendDataBaseDO> result = m_AnalysisModeController.GetArcTrendsData(paramIds, DateTime.FromOADate(beginTime), DateTime.FromOADate(endTime), pointCount, shortPrognosisDepth, longPrognosisDepth);
            // The requested identifiers are passed along with the result so that enumeration
            // follows their order and count, not the dictionary's keys.
            return new TrendDataBaseDOCollection(paramIds, result);
        }

        private class TrendDataBaseDOCollection : ICollection<TrendDataBaseDO>
        {
            private readonly DataIdentifierDO[] m_ParamIds;
            private readonly IDictionary<DataIdentifierDO, TrendDataBaseDO> m_Result;

            public TrendDataBaseDOCollection(DataIdentifierDO[] paramIds, IDictionary<DataIdentifierDO, TrendDataBaseDO> result)
            {
                m_ParamIds = paramIds;
                m_Result = result;
            }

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

            public int Count
            {
                // Counts requested identifiers rather than returned entries, which matches
                // enumeration because a missing entry still produces a null item.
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
                // Each call creates a new enumerator positioned before the first item, so
                // concurrent or repeated enumerations do not interfere.
                return new TrendDataBaseDOEnumerator(m_ParamIds, m_Result);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            private class TrendDataBaseDOEnumerator : IEnumerator<TrendDataBaseDO>
            {
                private readonly DataIdentifierDO[] m_ParamIds;
                private readonly IDictionary<DataIdentifierDO, TrendDataBaseDO> m_Result;
                private int m_CurrentIndex;

                public TrendDataBaseDOEnumerator(DataIdentifierDO[] paramIds, IDictionary<DataIdentifierDO, TrendDataBaseDO> result)
                {
                    m_ParamIds = paramIds;
                    m_Result = result;
                    // Setting the index to -1 makes the first MoveNext land on index 0.
                    Reset();
                }

                public TrendDataBaseDO Current
                {
                    get 
                    {
                        // Guards the position before the first MoveNext, when the index is -1.
                        if (m_CurrentIndex < 0 || m_CurrentIndex >= m_ParamIds.Length)
                        {
                            throw new InvalidOperationException();
                        }
                        TrendDataBaseDO data;
                        // When the controller returned no entry for this identifier, TryGetValue
                        // leaves data at its default of null, and that null is returned.
                        m_Result.TryGetValue(m_ParamIds[m_CurrentIndex], out data);
                        return data;
                    }
                }

                public void Dispose()
                {
                }

                object System.Collections.IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    // With two identifiers the index goes from -1 to 0 and then to 1, each
                    // returning true; the third call computes 2, returns false and leaves the
                    // index at 1.
                    int next = m_CurrentIndex + 1;
                    if (next >= m_ParamIds.Length)
                    {
                        return false;
                    }
                    ++m_CurrentIndex;
                    return true;
                }

                public void Reset()
                {
                    m_CurrentIndex = -1;
                }
            }
        }
    }
}
