/*
 * Stores one trend as three parallel arrays (sample times, float values and validity flags), all
 * allocated at the same length in the constructor. Index i of each array describes the same
 * sample. Dispose drops the three array references, so the getters return null afterwards.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT.Cache
{
    [Serializable]
    internal sealed class TrendDataCacheItem : IDisposable
    {
        private DateTime[] m_Times;
        private float[] m_Data;
        private ValidityDataTypes[] m_Validity;

        /// <summary>
        /// A negative valuesCount makes the first array allocation throw; zero gives three empty
        /// arrays.
        /// </summary>
        public TrendDataCacheItem(int valuesCount)
        {
            m_Times = new DateTime[valuesCount];
            m_Data = new float[valuesCount];
            m_Validity = new ValidityDataTypes[valuesCount];
        }

        public DateTime[] Times
        {
            get { return m_Times; }
        }

        public float[] Data
        {
            get { return m_Data; }
        }

        public ValidityDataTypes[] Validity
        {
            get { return m_Validity; }
        }

        public void Dispose()
        {
            m_Times = null;
            m_Data = null;
            m_Validity = null;  
        }
    }
}
