/*
 * Keeps averages keyed by their type's integer value and hands out clones, so callers can't alter
 * the stored entries.
 */
using System;
using System.Collections.Generic;


namespace Zenledor.VDEFacade
{
    using DomainObjects;

    [Serializable]
    public class RefTableAverages
    {
        public RefTableAverage[] GetAllAverages()
        {
            RefTableAverage[] arr = new RefTableAverage[m_arrAvgTypes.Count];
            int cnt = 0;
            // The sorted dictionary makes the array come out in ascending order of type value.
            foreach (KeyValuePair<int, RefTableAverage> val in m_arrAvgTypes)
                arr[cnt++] = (RefTableAverage)val.Value.Clone();
            return arr;
        }

        public void AddAverage(RefTableAverage average)
        {
            // Adding a second average with the same type throws, because SortedDictionary.Add
            // rejects duplicate keys.
            m_arrAvgTypes.Add((int)average.TypeID, average);
        }

        public RefTableAverage GetAverage(AverageTypes avgType)
        {
            RefTableAverage pVal = null;
            if (!m_arrAvgTypes.TryGetValue((int)avgType, out pVal))
                return null;

            return (RefTableAverage)pVal.Clone();
        }

        private SortedDictionary<int, RefTableAverage> m_arrAvgTypes = new SortedDictionary<int, RefTableAverage>();
    }
}
