/*
 * Describes one vibration channel of a point, identified by direction and wave index. It carries
 * the point's interval bounds and a set of band indexes. AddBand collects unique band indexes, and
 * GetBands returns them in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Map
{
    internal sealed class VibroChannelMap : IVibroChannelMap
    {
        ushort m_Direction;
        ushort m_WaveIdx;
        int m_MinInt;
        int m_MaxInt;

        /// <summary>
        /// Band indexes without duplicates, in insertion order until GetBands sorts them.
        /// </summary>
        List<ushort> m_Bands;

        internal VibroChannelMap(ushort direction, ushort waveIdx, int MinInt, int MaxInt)
        {
            m_Direction = direction;
            m_WaveIdx = waveIdx;
            m_MinInt = MinInt;
            m_MaxInt = MaxInt;

            m_Bands = new List<ushort>();
        }

        #region IVibroChannelMap Members

        /// <summary>
        /// The explicit interface members forward to the internal properties that PointMap uses for
        /// matching.
        /// </summary>
        ushort IVibroChannelMap.DirectionId
        {
            get { return DirectionId; }
        }

        ushort IVibroChannelMap.WaveIdx
        {
            get { return WaveIdx; }
        }

        public int MinInt
        {
            get { return m_MinInt; }
        }

        public int MaxInt
        {
            get { return m_MaxInt; }
        }

        bool IVibroChannelMap.AnyBand
        {
            get { return !m_Bands.Count.Equals(0); }
        }

        void IVibroChannelMap.GetBands(out ushort[] subject)
        {
            lock (m_Bands)
            {
                // Sorts the stored list in place; the caller receives a new array copy.
                m_Bands.Sort();
                subject = m_Bands.ToArray();
            }
        }
        #endregion

        internal ushort DirectionId
        { get { return m_Direction; } }

        internal ushort WaveIdx
        { get { return m_WaveIdx; } }

        internal void AddBand(ushort Idx)
        {
            Predicate<ushort> inte = (bandIdx) => { return bandIdx == Idx; };
            lock (m_Bands)
            {
                // Adding an index that is already present is silently ignored, unlike a duplicate
                // wave in PointMap, which throws.
                if (!m_Bands.Exists(inte))
                {
                    m_Bands.Add(Idx);
                }
            }
        }
    }
}
