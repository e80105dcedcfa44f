/*
 * Implements IVdfAdapter explicitly and hands most of its members straight to protected abstract
 * On* hooks, so a concrete data source only has to write those hooks. Because the implementation
 * is explicit, callers reach these members only through an IVdfAdapter reference. The two
 * nearest-lookup methods are built here instead. Each asks its hook for every record of a shop and
 * machine over the full DateTime range, scans the result once for the closest start time on each
 * side of the requested moment, then picks a side by VdfSideModes. Nothing is cached between
 * calls, so each nearest lookup reloads the whole record set.
 */
using System;
using System.Collections.Generic;
using VdeMathLib;
using Zenledor.DomainObjects;

namespace Zenledor.VDFObjects
{
    /// <summary>
    /// Obecný adaptér, pokud máme jen implementovat adaptér pro dané zdroje dat.
    /// </summary>
    public abstract class VdfAdapterBase : IVdfAdapter
    {
        #region Metody implementující rozhraní IVdfAdapter

        /// <summary>
        /// The forwarding members add no logic of their own: whatever the hook returns, including
        /// null, reaches the caller unchanged.
        /// </summary>
        int IVdfAdapter.AppID
        {
            get { return this.OnGetAppID(); }
        }

        DateTime IVdfAdapter.CalcTime
        {
            get { return this.OnGetCalcTime(); }
        }

        int IVdfAdapter.CurrentShopID
        {
            get { return this.OnGetCurrentShopID(); }
        }

        int IVdfAdapter.CurrentMachineNum
        {
            get { return this.OnGetCurrentMachineNum(); }
        }

        VdfInspection IVdfAdapter.CurrentInspection
        {
            get { return this.OnGetCurrentInspection(); }
        }

        VdfParameters IVdfAdapter.CurrentParameters
        {
            get { return this.OnGetCurrentParameters(); }
        }

        VdfInspections IVdfAdapter.GetInspections(int shopID, int machineNum, DateTime beginTime, DateTime endTime, MachineRegimeTypes machineRegime, VdfInspTypes inspType)
        {
            return this.OnGetInspections(shopID, machineNum, beginTime, endTime, machineRegime, inspType);
        }

        VdfInspection IVdfAdapter.GetNearestInspection(int shopID, int machineNum, DateTime time, MachineRegimeTypes machineRegime, VdfInspTypes inspType, VdfSideModes sideMode)
        {
            VdfInspection inspectionBasedOnSideMode = null;

            // Both gaps start at double.MaxValue, so the first record found on a side always
            // becomes that side's candidate; a side with no records keeps MaxValue and a null
            // candidate.
            double leftDif = double.MaxValue;
            VdfInspection inspLeft = null;
            double rightDif = double.MaxValue;
            VdfInspection inspRight = null;

            // Loads every inspection for this shop, machine, regime and type with no time bound,
            // because the nearest one may lie arbitrarily far away. A null collection ends the
            // lookup with null, while an empty one falls through and yields null from the
            // selection below.
            VdfInspections inspections = this.OnGetInspections(shopID, machineNum, DateTime.MinValue, DateTime.MaxValue, machineRegime, inspType);
            if (inspections == null)
            {
                return null;
            }

            for (int i = 0; i < inspections.Count; ++i)
            {
                VdfInspection insp = (VdfInspection)inspections[i];
                double dif;

                // VdfInspection.StartTime drops milliseconds, so the comparison works at
                // whole-second precision: with a requested time of 10:00:00, an inspection
                // starting at 10:00:00.700 counts as an exact match.
                if (insp.StartTime < time)
                {
                    // The gap is in milliseconds to a record strictly before the requested time;
                    // the strict < keeps the first of several records that share the same gap.
                    dif = (time - insp.StartTime).TotalMilliseconds;
                    if (dif < leftDif)
                    {
                        inspLeft = insp;
                        leftDif = dif;
                    }
                }
                else if (insp.StartTime > time)
                {
                    dif = (insp.StartTime - time).TotalMilliseconds;
                    if (dif < rightDif)
                    {
                        inspRight = insp;
                        rightDif = dif;
                    }
                }
                else
                {
                    // An exact match is the answer for every side mode, so both candidates take it
                    // with zero gaps and the scan stops, replacing anything found earlier.
                    leftDif = 0;
                    inspLeft = insp;

                    rightDif = 0;
                    inspRight = insp;

                    break;
                }
            }

            if (sideMode == VdfSideModes.sideModeLeft)
            {
                inspectionBasedOnSideMode = inspLeft;
            }
            else if (sideMode == VdfSideModes.sideModeRight)
            {
                inspectionBasedOnSideMode = inspRight;
            }
            else
            {
                // Any side mode other than left or right means nearest, and a tie goes to the
                // later record. With a time of 10:00:00, a record at 09:59:00 (gap 60000) and one
                // at 10:00:30 (gap 30000) give the right one, and equal gaps give the right one
                // too. When neither side found anything, both gaps are MaxValue and the right
                // candidate, null, is returned.
                inspectionBasedOnSideMode = (leftDif < rightDif) ? inspLeft : inspRight;
            }

            return inspectionBasedOnSideMode;
        }

        VdfTrends IVdfAdapter.GetTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime, object rareMode)
        {
            return this.OnGetTrends(shopID, machineNum, beginTime, endTime, rareMode);
        }

        VdfArcTrends IVdfAdapter.GetArcTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime)
        {
            return this.OnGetArcTrends(shopID, machineNum, beginTime, endTime);
        }
        
        VdfBlackBoxes IVdfAdapter.GetBlackBoxes(int shopID, int machineNum, DateTime beginTime, DateTime endTime)
        {
            return this.OnGetBlackBoxes(shopID, machineNum, beginTime, endTime);
        }

        /// <summary>
        /// Runs the same scan as GetNearestInspection, over every black box from OnGetBlackBoxes
        /// with no regime or type filter, comparing StartTime exactly as the black box exposes it.
        /// </summary>
        VdfBlackBox IVdfAdapter.GetNearestBlackBox(int shopID, int machineNum, DateTime time, VdfSideModes sideMode)
        {
            VdfBlackBox blackBoxBasedOnSideMode = null;

            double leftDif = double.MaxValue;
            VdfBlackBox bbLeft = null;
            double rightDif = double.MaxValue;
            VdfBlackBox bbRight = null;

            VdfBlackBoxes blackBoxes = this.OnGetBlackBoxes(shopID, machineNum, DateTime.MinValue, DateTime.MaxValue);
            if (blackBoxes == null)
            {
                return null;
            }

            for (int i = 0; i < blackBoxes.Count; ++i)
            {
                VdfBlackBox bb = (VdfBlackBox)blackBoxes[i];
                double dif;

                if (bb.StartTime < time)
                {
                    dif = (time - bb.StartTime).TotalMilliseconds;
                    if (dif < leftDif)
                    {
                        bbLeft = bb;
                        leftDif = dif;
                    }
                }
                else if (bb.StartTime > time)
                {
                    dif = (bb.StartTime - time).TotalMilliseconds;
                    if (dif < rightDif)
                    {
                        bbRight = bb;
                        rightDif = dif;
                    }
                }
                else
                {
                    leftDif = 0;
                    bbLeft = bb;

                    rightDif = 0;
                    bbRight = bb;

                    break;
                }
            }

            if (sideMode == VdfSideModes.sideModeLeft)
            {
                blackBoxBasedOnSideMode = bbLeft;
            }
            else if (sideMode == VdfSideModes.sideModeRight)
            {
                blackBoxBasedOnSideMode = bbRight;
            }
            else
            {
                // As with inspections, a tie goes to the later black box.
                blackBoxBasedOnSideMode = (leftDif < rightDif) ? bbLeft : bbRight;
            }

            return blackBoxBasedOnSideMode;
        }

        VdfWaves IVdfAdapter.GetInspectionWaves(object context)
        {
            return this.OnGetInspectionWaves(context);
        }

        VdfEnvelopes IVdfAdapter.GetInspectionEnvelopes(object context)
        {
            return this.OnGetInspectionEnvelopes(context);
        }

        VdfParameters IVdfAdapter.GetInspectionParameters(object context)
        {
            return this.OnGetInspectionParameters(context);
        }

        IVdeWaveChannelData2 IVdfAdapter.GetWaveData(object context, VdfWaveProperties waveProperties)
        {
            return this.OnGetWaveData(context, waveProperties);
        }

        IVdeEnvelopeChannelData2 IVdfAdapter.GetEnvelopeData(object context, VdfEnvelopeProperties envelopeProperties)
        {
            return this.OnGetEnvelopeData(context, envelopeProperties);
        }

        /// <summary>
        /// The out lists are passed back exactly as the hook assigns them, and C# requires the hook
        /// to assign all seven.
        /// </summary>
        void IVdfAdapter.LoadParameterTrend(object context, VdfTrendTypes vdfTrendType, int paramIndex,
            out List<DateTime> times, out List<int> timesMSec, 
            out List<float> valuesAsFloat, out List<int> valuesAsInt, out List<byte> valuesAsBool, 
            out List<sbyte> states, out List<sbyte> validities)
        {
            OnLoadParameterTrend(context, vdfTrendType, paramIndex, out times, out timesMSec, 
                out valuesAsFloat, out valuesAsInt, out valuesAsBool, out states, out validities);
        }
        #endregion
        #region Metody, přes které probíhá realizace IVdfAdapter

        /// <summary>
        /// These are the hooks a derived adapter must supply. OnGetInspections and OnGetBlackBoxes
        /// also feed the nearest lookups above, which pass DateTime.MinValue and DateTime.MaxValue
        /// as bounds, so those hooks must handle the full range.
        /// </summary>
        protected abstract int OnGetAppID();

        protected abstract DateTime OnGetCalcTime();

        protected abstract int OnGetCurrentShopID();

        protected abstract int OnGetCurrentMachineNum();

        protected abstract VdfInspection OnGetCurrentInspection();

        protected abstract VdfParameters OnGetCurrentParameters();

        protected abstract VdfInspections OnGetInspections(int shopID, int machineNum, DateTime beginTime, DateTime endTime, MachineRegimeTypes machineRegime, VdfInspTypes inspType);

        protected abstract VdfTrends OnGetTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime, object rareMode);

        protected abstract VdfArcTrends OnGetArcTrends(int shopID, int machineNum, DateTime beginTime, DateTime endTime);

        protected abstract VdfBlackBoxes OnGetBlackBoxes(int shopID, int machineNum, DateTime beginTime, DateTime endTime);

        /// <summary>
        /// The context hooks receive the object that VdfInspection.Initialize stored, so its
        /// meaning is defined by the derived adapter alone.
        /// </summary>
        protected abstract VdfWaves OnGetInspectionWaves(object context);

        protected abstract VdfEnvelopes OnGetInspectionEnvelopes(object context);

        protected abstract VdfParameters OnGetInspectionParameters(object context);

        protected abstract IVdeWaveChannelData2 OnGetWaveData(object context, VdfWaveProperties waveProperties);

        protected abstract IVdeEnvelopeChannelData2 OnGetEnvelopeData(object context, VdfEnvelopeProperties envelopeProperties);

        protected abstract void OnLoadParameterTrend(object context, VdfTrendTypes vdfTrendType, int paramIndex,
            out List<DateTime> times, out List<int> timesMSec,
            out List<float> valuesAsFloat, out List<int> valuesAsInt, out List<byte> valuesAsBool,
            out List<sbyte> states, out List<sbyte> validities);
        #endregion
    }
}
