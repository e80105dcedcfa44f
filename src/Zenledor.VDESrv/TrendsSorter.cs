/*
 * Sorts a set of real-time trends in place and keeps each handler paired with its data entry.
 * SortTrends runs a pairwise exchange sort over trends.Handlers and swaps trends.Data at the same
 * positions, so Data needs an entry at every handler index. Compare ranks two handlers by their
 * Parameter properties. It uses the same tiers as the channel comparer, except that
 * time-difference and position-change parameters are ordered by OrderNumer and a phase parameter's
 * partner is found among the handlers by PhaseTag.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    internal static class TrendsSorter
    {
        public static void SortTrends(RTTrends trends)
        {
            // Each pass over i swaps any later element that ranks lower into position i. For
            // example, ranks 3,1,2 become 1,3,2 at i=0 and 1,2,3 at i=1. With fewer than two
            // handlers nothing runs.
            for(int i = 0; i < trends.Handlers.Count - 1; i++)
            {
                for (int j = i + 1; j < trends.Handlers.Count; j++)
                {
                    int res = Compare(trends.Handlers[i], trends.Handlers[j], trends);
                    // Only a positive result swaps, so a tie leaves the pair where it is.
                    if (res >= 1)
                    {
                        // swap 
                        RTTrendHandler tmp1 = trends.Handlers[i];
                        // The handler and data at one index move together; swapping only one list
                        // would pair handlers with the wrong data.
                        RTTrendData tmp2 = trends.Data[i];

                        trends.Handlers[i] = trends.Handlers[j];
                        trends.Data[i] = trends.Data[j];
                        
                        trends.Handlers[j] = tmp1;
                        trends.Data[j] = tmp2;
                    }
                }
            }
        }

        /// <summary>
        /// Negative means x goes first. The tiers are checked in order, and the first one that
        /// separates the pair returns.
        /// </summary>
        private static int Compare(RTTrendHandler x, RTTrendHandler y, RTTrends allTrends)
        {
            // Time-difference and position-change parameters go after every other kind. The next
            // two checks return when exactly one side is of that kind.
            if (x.Parameter.UnitType == UnitTypes.TimeDifference || x.Parameter.UnitType == UnitTypes.PositionChange)
            {
                if (y.Parameter.UnitType != UnitTypes.TimeDifference &&  y.Parameter.UnitType != UnitTypes.PositionChange)
                    return 1;
            }

            if (x.Parameter.UnitType != UnitTypes.TimeDifference && x.Parameter.UnitType != UnitTypes.PositionChange)
            {
                if (y.Parameter.UnitType == UnitTypes.TimeDifference || y.Parameter.UnitType == UnitTypes.PositionChange)
                    return -1;
            }

            if (x.Parameter.UnitType == UnitTypes.TimeDifference || x.Parameter.UnitType == UnitTypes.PositionChange)
            {
                // Both are of that kind, so the OrderNumer difference decides: 12 and 5 give 7,
                // which puts x after y.
                if (y.Parameter.UnitType == UnitTypes.TimeDifference || y.Parameter.UnitType == UnitTypes.PositionChange)
                    return x.Parameter.OrderNumer - y.Parameter.OrderNumer;
            }

            // Each phase is ranked as the handler whose PhaseTag equals its OrderNumer. If several
            // match, the last one in Handlers is used. A phase with no match goes last.
            if (x.Parameter.ParameterValueType == ValueTypes.Phase && y.Parameter.ParameterValueType == ValueTypes.Phase)
            {
                RTTrendHandler trend1 = null, trend2 = null;
                foreach (RTTrendHandler trendHandler in allTrends.Handlers)
                {
                    if (trendHandler.PhaseTag == x.Parameter.OrderNumer)
                        trend1 = trendHandler;
                    if (trendHandler.PhaseTag == y.Parameter.OrderNumer)
                        trend2 = trendHandler;
                }
                if (trend1 != null && trend2 != null)
                    return Compare(trend1, trend2, allTrends);
                else if (trend1 == null && trend2 == null)
                    return 0;
                else if (trend1 == null)
                    return 1;
                else
                    return -1;
            }

            if (x.Parameter.ParameterValueType == ValueTypes.Phase)
            {
                if (y.Parameter.UnitType == UnitTypes.TimeDifference || y.Parameter.UnitType == UnitTypes.PositionChange)
                    return -1;
            }

            // By here neither side is time-difference or position-change, so a phase parameter
            // goes after a non-phase one. The y check below mirrors this.
            if (x.Parameter.ParameterValueType == ValueTypes.Phase)
            {
                if (y.Parameter.UnitType != UnitTypes.TimeDifference && y.Parameter.UnitType != UnitTypes.PositionChange)
                    return 1;
            }

            if (y.Parameter.ParameterValueType == ValueTypes.Phase)
            {
                if (x.Parameter.UnitType == UnitTypes.TimeDifference || x.Parameter.UnitType == UnitTypes.PositionChange)
                    return 1;
            }

            if (y.Parameter.ParameterValueType == ValueTypes.Phase)
            {
                if (x.Parameter.UnitType != UnitTypes.TimeDifference && x.Parameter.UnitType != UnitTypes.PositionChange)
                    return -1;
            }

            // A band with a low range of exactly 10 and a high range of exactly 1000 goes before
            // all other remaining parameters.
            BandProperties bandProp1 = x.Parameter as BandProperties;
            BandProperties bandProp2 = y.Parameter as BandProperties;

            if (bandProp1 != null && bandProp1.LowBandRange == 10 && bandProp1.HighBandRange == 1000 && 
                bandProp2 != null && bandProp2.LowBandRange == 10 && bandProp2.HighBandRange == 1000)
                return 0;
            else if (bandProp1 != null && bandProp1.LowBandRange == 10 && bandProp1.HighBandRange == 1000)
                return -1;
            else if (bandProp2 != null && bandProp2.LowBandRange == 10 && bandProp2.HighBandRange == 1000)
                return 1;

            // Non-band parameters go before bands and rank by their index in the list below. A
            // value type that is not listed gets -1 and goes first; for example, Temperature (0)
            // against Amplitude (2) gives -2.
            if (!(x.Parameter is BandProperties))
            {
                if (y.Parameter is BandProperties)
                    return -1;
                List<ValueTypes> list = new List<ValueTypes>();
                list.Add(ValueTypes.Temperature);
                list.Add(ValueTypes.Speed);
                list.Add(ValueTypes.Amplitude);
                list.Add(ValueTypes.Momentum);

                int index1 = list.IndexOf(x.Parameter.ParameterValueType);
                int index2 = list.IndexOf(y.Parameter.ParameterValueType);

                return index1 - index2;
            }

            // A plain band goes before a RelBand and after a non-band. Two plain bands are ordered
            // by the sign of the low-range difference, then of the high-range difference, so a 0.5
            // gap still yields 1 or -1.
            if (!(x.Parameter is RelBandProperties))
            {
                if (y.Parameter is RelBandProperties)
                    return -1;

                if (!(y.Parameter is BandProperties))
                    return 1;

                BandProperties bd1 = x.Parameter as BandProperties;
                BandProperties bd2 = y.Parameter as BandProperties;

                // ako se ispunava  -- po Lower Band
                float lowBandDiff = bd1.LowBandRange - bd2.LowBandRange;
                if (lowBandDiff != 0)
                    return Convert.ToInt32(lowBandDiff / System.Math.Abs(lowBandDiff));

                // ako se ispunava  -- po High Band
                float highBandDiff = bd1.HighBandRange - bd2.HighBandRange;
                if (highBandDiff != 0)
                    return Convert.ToInt32(highBandDiff / System.Math.Abs(highBandDiff));

                // ako stignes do tuka : 
                return 0;
            }

            // Reached only when x is a RelBand; a y that is not one goes first.
            if (!(y.Parameter is RelBandProperties))
                return 1;

            RelBandProperties rx = x.Parameter as RelBandProperties;
            RelBandProperties ry = y.Parameter as RelBandProperties;

            // ako se ispunava -- po rottation number
            int rotationDiff = x.RotationNumber - y.RotationNumber;
            // The rotation numbers here are read from the handlers x and y rather than from rx and
            // ry, and compare by raw difference.
            if (rotationDiff != 0)
                return rotationDiff;

            // ako se ispunava -- po multiplier
            float multiplierDiff = rx.Multiplier - ry.Multiplier;
            if (multiplierDiff != 0)
                return Convert.ToInt32(multiplierDiff / System.Math.Abs(multiplierDiff));

            // ako se ispunava  -- po overall band
            if (rx.BandType == BandTypes.OverAll && ry.BandType == BandTypes.Envelope)
                return 1;
            if (rx.BandType == BandTypes.Envelope && ry.BandType == BandTypes.OverAll)
                return -1;

            // ako se ispunava  -- po Low Band
            float lowRDiff = System.Math.Abs(rx.LowBandRange) - System.Math.Abs(ry.LowBandRange);
            // Low ranges compare by absolute value, so -50 and 50 tie and the result is 0.
            if (lowRDiff != 0)
                return Convert.ToInt32(lowRDiff / System.Math.Abs(lowRDiff));

            // ako stignes do tuka : 
            return 0;
        }
    }
}
