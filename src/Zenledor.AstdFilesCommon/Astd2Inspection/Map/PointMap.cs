/*
 * Holds the channels of one measurement point. A point is either a vibration point with a list of
 * VibroChannelMap entries or a parameter point with a single ParamChannelMap, never both. AddWave
 * and AddParameter throw if the other kind was already added, and AddBand only attaches bands to
 * existing vibration channels. The MinInt and MaxInt given to the constructor are copied into
 * every channel the point creates, and the getters hand out channels sorted for output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Map
{
    internal sealed class PointMap : IPointMap
    {
        ushort m_Id;
        string m_Suffix;
        int m_MinInt;
        int m_MaxInt;

        List<VibroChannelMap> m_VibroChannels;
        /// <summary>
        /// Null until AddParameter runs, so GetParamChannel returns null for a point that has no
        /// channels yet.
        /// </summary>
        ParamChannelMap m_ParamChannel;

        internal PointMap(ushort Id, string PontSuffix, int MinInt, int MaxInt)
        {
            m_Id = Id;
            m_Suffix = PontSuffix;
            m_MinInt = MinInt;
            m_MaxInt = MaxInt;

            m_VibroChannels = new List<VibroChannelMap>();
            m_ParamChannel = null;
        }

        /// <summary>
        /// False both for parameter points and for points with no channels yet.
        /// </summary>
        public bool IsVibro
        {
            get { return m_VibroChannels.Count > 0; }
        }

        public ushort Id
        {
            get { return m_Id; }
        }

        public string Suffix
        {
            get { return m_Suffix; }
        }

        /// <summary>
        /// A second parameter channel is rejected, so a parameter point maps to exactly one
        /// ParamIdx.
        /// </summary>
        public void AddParameter(ushort ParamIdx)
        {
            if (m_VibroChannels.Count > 0)
            { throw new Astd2InspectionFileException("ErrorItIsVibroPoint"); }

            if (m_ParamChannel != null)
            { throw new Astd2InspectionFileException("ErrorMultipleParamChannels"); }

            m_ParamChannel = new ParamChannelMap(ParamIdx, m_MinInt, m_MaxInt);
        }

        public void AddWave(ushort WaveIdx, ushort Direction)
        {
            if (m_ParamChannel != null) { throw new Astd2InspectionFileException("ErrorItIsParameterPoint"); }

            // A channel is identified by the pair of wave index and direction, so the same wave in
            // two directions gives two channels.
            Predicate<VibroChannelMap> inte = (vChannel) => { return vChannel.WaveIdx == WaveIdx && vChannel.DirectionId == Direction; };
            lock (m_VibroChannels)
            {
                // An empty list and a pair not found both add a channel; an existing pair throws
                // ErrorDuplicatedVibroChannel instead of being ignored.
                if (m_VibroChannels.Count == 0)
                {
                    m_VibroChannels.Add(new VibroChannelMap(Direction, (WaveIdx), m_MinInt, m_MaxInt));
                }
                else if (m_VibroChannels.FindIndex(inte) == -1)
                {
                    m_VibroChannels.Add(new VibroChannelMap(Direction, (WaveIdx), m_MinInt, m_MaxInt));
                }
                else
                { throw new Astd2InspectionFileException("ErrorDuplicatedVibroChannel"); }
            }
        }

        public void AddBand(ushort BandIdx, ushort Direction)
        {
            if (m_ParamChannel != null) { throw new Astd2InspectionFileException("ErrorItIsParameterPoint"); }

            // Bands match on direction only, so a band goes to every wave channel of that
            // direction. With channels (dir 1, wave 0), (dir 1, wave 2) and (dir 2, wave 0),
            // AddBand(5, 1) adds band 5 to the first two. Waves for that direction must be added
            // first, otherwise ErrorChannelIsNotAvailable is thrown.
            Predicate<VibroChannelMap> inte = (vChannel) => { return vChannel.DirectionId == Direction; };
            lock (m_VibroChannels)
            {
                List<VibroChannelMap> subjects = m_VibroChannels.FindAll(inte);

                if (subjects.Count.Equals(0)) { throw new Astd2InspectionFileException("ErrorChannelIsNotAvailable"); }

                subjects.ForEach((channel) => { channel.AddBand(BandIdx); });
            }
        }

        #region IPointMap Members

        /// <summary>
        /// Orders by WaveIdx alone, so channels that share a wave but differ in direction compare
        /// equal, and List.Sort leaves their relative order open.
        /// </summary>
        public int VibroChannelMapCompare(VibroChannelMap left, VibroChannelMap right)
        {
            if (left.WaveIdx < right.WaveIdx)
            {
                return -1;
            }
            else if (left.WaveIdx > right.WaveIdx)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Orders parameter channels by ascending ParamIdx.
        /// </summary>
        public int ParamChannelMapCompare(ParamChannelMap left, ParamChannelMap right)
        {
            if (left.ParamIdx < right.ParamIdx)
            {
                return -1;
            }
            else if (left.ParamIdx > right.ParamIdx)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Throws for a vibration point; for a point with no channels it returns null.
        /// </summary>
        void IPointMap.GetParamChannel(out IParamChannelMap subject)
        {
            if (!m_VibroChannels.Count.Equals(0)) { throw new Astd2InspectionFileException("ErrorItIsVibroPoint"); }

            subject = m_ParamChannel;
        }

        void IPointMap.GetVibroChannels(out IVibroChannelMap[] subject)
        {
            if (m_ParamChannel != null) { throw new Astd2InspectionFileException("ErrorItIsParametersPoint"); }

            lock (m_VibroChannels)
            {
                // Sorts in place on each call; the returned array is new but holds the same
                // channel objects.
                m_VibroChannels.Sort(VibroChannelMapCompare);
                subject = m_VibroChannels.ToArray();
            }
        }
        #endregion
    }
}
