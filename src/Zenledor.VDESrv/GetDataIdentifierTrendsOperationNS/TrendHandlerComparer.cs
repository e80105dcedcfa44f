/*
 * Orders TrendHandlerDO items by where their DIdentifier appears in the array given to the
 * constructor, so sorted handlers follow the caller's identifier order.
 */
using System.Collections;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.GetDataIdentifierTrendsOperationNS
{
    class TrendHandlerComparer : IComparer<TrendHandlerDO>
    {
        private readonly SortedDictionary<DataIdentifierDO, int> m_DataIdentifiersMap;

        public TrendHandlerComparer(DataIdentifierDO[] dataIdentifiers)
        {
            m_DataIdentifiersMap = new SortedDictionary<DataIdentifierDO, int>();
            for(int i = 0; i < dataIdentifiers.Length; i++)
            {
                // Add throws if the array holds the same identifier twice; keys are ordered by
                // DataIdentifierDO's default comparer.
                m_DataIdentifiersMap.Add(dataIdentifiers[i], i);
            }

        }

        public int Compare(TrendHandlerDO th1, TrendHandlerDO th2)
        {
            int i1;
            if (!m_DataIdentifiersMap.TryGetValue(th1.DIdentifier, out i1))
            {
                // Identifiers not in the array get -1, so they sort before all listed ones and tie
                // with each other.
                i1 = -1;
            }
            int i2;
            if (!m_DataIdentifiersMap.TryGetValue(th2.DIdentifier, out i2))
            {
                i2 = -1;
            }
            // For example, positions 2 and 0 give 1, so th1 sorts after th2.
            return i1 < i2 ? -1 : i1 > i2 ? 1 : 0;
        }
    }
}
