/*
 * Orders fast-trend parameter IDs by looking each ID up in the trends family and ranking the two
 * property objects in fixed tiers. Compare resolves both IDs through m_AllTrends.Parameters and
 * passes them to CompareFastTrends, which checks the tiers from top to bottom and returns at the
 * first one that tells the two apart. Phase parameters are ranked through the band parameters
 * linked to them in ApfLinks. Time-difference and position-change parameters are ranked by the
 * tags in m_ParamIDToTagMap.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal class ChannelFastTrendComparer : IComparer<UInt32>
    {
        private readonly FastTrendsFamilyDO m_AllTrends;
        /// <summary>
        /// Maps a parameter's OrderNumer, cast to UInt32, to the tag that orders time-difference
        /// and position-change parameters among themselves. Each such parameter that is compared
        /// needs an entry, or the dictionary indexer throws.
        /// </summary>
        private readonly Dictionary<UInt32, Int64> m_ParamIDToTagMap;

        /// <summary>
        /// Negative means x goes first and positive means y does.
        /// </summary>
        private int CompareFastTrends(FastTrendParamBaseDO x, FastTrendParamBaseDO y)
        {
            // Time-difference and position-change parameters go after every other kind, so when
            // exactly one side is of that kind the result is 1 or -1.
            if (x.ParamProps.UnitType == UnitTypes.TimeDifference || x.ParamProps.UnitType == UnitTypes.PositionChange)
            {
                if (y.ParamProps.UnitType != UnitTypes.TimeDifference && y.ParamProps.UnitType != UnitTypes.PositionChange)
                    return 1;
            }

            if (x.ParamProps.UnitType != UnitTypes.TimeDifference && x.ParamProps.UnitType != UnitTypes.PositionChange)
            {
                if (y.ParamProps.UnitType == UnitTypes.TimeDifference || y.ParamProps.UnitType == UnitTypes.PositionChange)
                    return -1;
            }

            // Both sides are of that kind, so the tag difference decides: tags 7 and 4 give 3,
            // which puts x after y.
            if (x.ParamProps.UnitType == UnitTypes.TimeDifference || x.ParamProps.UnitType == UnitTypes.PositionChange)
            {
                if (y.ParamProps.UnitType == UnitTypes.TimeDifference || y.ParamProps.UnitType == UnitTypes.PositionChange)
                    return (int)(m_ParamIDToTagMap[(UInt32)x.ParamProps.OrderNumer] - m_ParamIDToTagMap[(UInt32)y.ParamProps.OrderNumer]);
            }

            // Two phase parameters are ranked as their linked band parameters would be, and the
            // recursion reruns every tier on those. A phase with no link goes last. If several
            // links match, the last one in ApfLinks wins, because the loop never stops early.
            if (x.ParamProps.ParameterValueType == ValueTypes.Phase && y.ParamProps.ParameterValueType == ValueTypes.Phase)
            {
                FastTrendParamBaseDO trend1 = null, trend2 = null;

                foreach (DeviceAPFData apfLink in m_AllTrends.ApfLinks)
                {
                    if ((Int64)apfLink.PhaseParameterID == x.ParamProps.OrderNumer)
                        trend1 = m_AllTrends.Parameters[apfLink.BandParameterID];
                    if ((Int64)apfLink.PhaseParameterID == y.ParamProps.OrderNumer)
                        trend2 = m_AllTrends.Parameters[apfLink.BandParameterID];
                }

                if (trend1 != null && trend2 != null)
                    return CompareFastTrends(trend1, trend2);
                else if (trend1 == null && trend2 == null)
                    return 0;
                else if (trend1 == null)
                    return 1;
                else
                    return -1;
            }

            if (x.ParamProps.ParameterValueType == ValueTypes.Phase)
            {
                if (y.ParamProps.UnitType == UnitTypes.TimeDifference || y.ParamProps.UnitType == UnitTypes.PositionChange)
                    return -1;
            }

            // By here neither side is time-difference or position-change, so a phase parameter
            // goes after any non-phase one. The check on y below mirrors this.
            if (x.ParamProps.ParameterValueType == ValueTypes.Phase)
            {
                if (y.ParamProps.UnitType != UnitTypes.TimeDifference && y.ParamProps.UnitType != UnitTypes.PositionChange)
                    return 1;
            }

            if (y.ParamProps.ParameterValueType == ValueTypes.Phase)
            {
                if (x.ParamProps.UnitType == UnitTypes.TimeDifference || x.ParamProps.UnitType == UnitTypes.PositionChange)
                    return 1;
            }

            if (y.ParamProps.ParameterValueType == ValueTypes.Phase)
            {
                if (x.ParamProps.UnitType != UnitTypes.TimeDifference && x.ParamProps.UnitType != UnitTypes.PositionChange)
                    return -1;
            }

            // A band whose low range is exactly 10 and whose high range is exactly 1000 goes
            // before every other remaining parameter. Two such bands compare equal.
            BandProperties bandProp1 = x.ParamProps as BandProperties;
            BandProperties bandProp2 = y.ParamProps as BandProperties;

            if (bandProp1 != null && bandProp1.LowBandRange == 10 && bandProp1.HighBandRange == 1000 &&
                bandProp2 != null && bandProp2.LowBandRange == 10 && bandProp2.HighBandRange == 1000)
                return 0;
            else if (bandProp1 != null && bandProp1.LowBandRange == 10 && bandProp1.HighBandRange == 1000)
                return -1;
            else if (bandProp2 != null && bandProp2.LowBandRange == 10 && bandProp2.HighBandRange == 1000)
                return 1;

            // Non-band parameters go before band ones and rank among themselves by their position
            // in the list below. For example, Speed (1) against Momentum (3) gives -2. A value
            // type not in the list has index -1, so it goes before every listed type.
            if (!(x.ParamProps is BandProperties))
            {
                if (y.ParamProps is BandProperties)
                    return -1;
                List<ValueTypes> list = new List<ValueTypes>();
                list.Add(ValueTypes.Temperature);
                list.Add(ValueTypes.Speed);
                list.Add(ValueTypes.Amplitude);
                list.Add(ValueTypes.Momentum);

                int index1 = list.IndexOf(x.ParamProps.ParameterValueType);
                int index2 = list.IndexOf(y.ParamProps.ParameterValueType);

                return index1 - index2;
            }

            // Here x is a plain band. It goes before a RelBand and after a non-band, and against
            // another plain band it ranks by low range, then by high range.
            if (!(x.ParamProps is RelBandProperties))
            {
                if (y.ParamProps is RelBandProperties)
                    return -1;

                if (!(y.ParamProps is BandProperties))
                    return 1;

                BandProperties bd1 = x.ParamProps as BandProperties;
                BandProperties bd2 = y.ParamProps as BandProperties;

                // ako se ispunava  -- po Lower Band
                float lowBandDiff = bd1.LowBandRange - bd2.LowBandRange;
                // Dividing by the absolute value turns any nonzero difference into exactly 1 or
                // -1, so a gap of 0.5 still orders the pair instead of truncating to 0. For
                // example, low ranges 5 and 20 give -15/15 = -1.
                if (lowBandDiff != 0)
                    return Convert.ToInt32(lowBandDiff / Math.Abs(lowBandDiff));

                // ako se ispunava  -- po High Band
                float highBandDiff = bd1.HighBandRange - bd2.HighBandRange;
                if (highBandDiff != 0)
                    return Convert.ToInt32(highBandDiff / Math.Abs(highBandDiff));

                // ako stignes do tuka : 
                return 0;
            }

            // This is reached only when x is both a BandProperties and a RelBandProperties. A y
            // that is not a RelBand goes first.
            if (!(y.ParamProps is RelBandProperties))
                return 1;

            // Rotation numbers compare by raw difference (3 against 1 returns 2). After that come
            // the sign of the multiplier difference, then OverAll after Envelope, then the
            // absolute low range.
            RelBandProperties rx = x.ParamProps as RelBandProperties;
            RelBandProperties ry = y.ParamProps as RelBandProperties;

            // ako se ispunava -- po rottation number
            int rotationDiff = rx.RotationNumber - ry.RotationNumber;
            if (rotationDiff != 0)
                return rotationDiff;

            // ako se ispunava -- po multiplier
            float multiplierDiff = rx.Multiplier - ry.Multiplier;
            if (multiplierDiff != 0)
                return Convert.ToInt32(multiplierDiff / Math.Abs(multiplierDiff));

            // ako se ispunava  -- po overall band
            if (rx.BandType == BandTypes.OverAll && ry.BandType == BandTypes.Envelope)
                return 1;
            if (rx.BandType == BandTypes.Envelope && ry.BandType == BandTypes.OverAll)
                return -1;

            // ako se ispunava  -- po Low Band
            float lowRDiff = Math.Abs(rx.LowBandRange) - Math.Abs(ry.LowBandRange);
            // Low ranges compare by magnitude, so -50 and 50 tie and the pair falls through to 0.
            if (lowRDiff != 0)
                return Convert.ToInt32(lowRDiff / Math.Abs(lowRDiff));

            // ako stignes do tuka : 
            return 0;
        }

        public ChannelFastTrendComparer(FastTrendsFamilyDO trends, Dictionary<UInt32, Int64> paramIDToTagMap)
        {
            m_AllTrends = trends;
            m_ParamIDToTagMap = paramIDToTagMap;
        }

        #region IComparer<uint> Members
        /// <summary>
        /// IDs missing from Parameters compare equal to anything.
        /// </summary>
        public int Compare(UInt32 x, UInt32 y)
        {
            if (m_AllTrends.Parameters.ContainsKey(x) && m_AllTrends.Parameters.ContainsKey(y))
                return CompareFastTrends(m_AllTrends.Parameters[x], m_AllTrends.Parameters[y]);

            return 0;
        }
        #endregion
    }
}
