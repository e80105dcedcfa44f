/*
 * Loads trend data for a single measurement point into a signal-viewer COM object and shows a
 * chosen time interval of it as cascade trends. Either PrepareChannelData overload first clears
 * the cached data. It then builds one machine, element and point in the view object, adds
 * run-speed and band entries, and caches the run-speed, band RMS and phase series in dictionaries
 * along with one timeline of OLE automation dates. ShowForInterval later cuts an index range out
 * of that timeline and hands the cached series to the data wrapper. SetCursorPosition relies on
 * the range start kept by ShowForInterval, so ShowForInterval must run after a successful
 * PrepareChannelData. Each COM interface obtained is released in a finally block.
 */
using AxASTD_SVO;
using ASTD_SVO;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Zenledor.VDEaxSVO
{
    public class SignalViewerWorkerTnd : SignalViewerWorkerBase
    {
        /// <summary>
        /// Returns true at once when both arguments are the same reference, including when both are
        /// null. Otherwise it compares the lengths, then the elements from last to first. For
        /// example, {1,2,3} against {1,2,4} fails on the first element checked, index 2.
        /// </summary>
        private static Boolean TimeArraysAreEqual(Int64[] times1, Int64[] times2)
        {
            if (times1 != times2)
            {
                if (times1.Length != times2.Length)
                {
                    return false;
                }
                int n = times1.Length;
                while (n-- > 0)
                {
                    if (times1[n] != times2[n])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the point's settings for one channel. The ident and point number come from the
        /// node's MachinePoint properties, and the name and suffix come from its model point.
        /// </summary>
        protected override void InitSvoPoint(ASTD_SVO.ISvo_Point svoPoint, PointNode pointNode)
        {
            var machinePoint = pointNode.Properties as MachinePoint;
            var modelPoint = pointNode.ModelPoint.MPointProperties;
            svoPoint.settings.Channels = 1;
            svoPoint.settings.Description.Ident = machinePoint.OrderNumer;
            svoPoint.settings.Description.Name = modelPoint.Name;
            svoPoint.settings.Suffix = modelPoint.Suffix;
            svoPoint.settings.PointNumber = machinePoint.Number;
        }

        /// <summary>
        /// Turns the cached series into cascade trend data in ShowForInterval and is emptied by
        /// ClearData.
        /// </summary>
        private AxASTD_SVODataWrapper m_DataWrapper = new AxASTD_SVODataWrapper();
        /// <summary>
        /// The outer key is svo_index, which is 0 in both PrepareChannelData overloads, and the
        /// inner key is the band parameter ID. Phase series are keyed by band ID rather than phase
        /// ID, so each phase array pairs with the RMS array of the same band.
        /// </summary>
        private Dictionary<int, Dictionary<int, float[]>> m_bandPhaseValues = new Dictionary<int, Dictionary<int, float[]>>();
        private Dictionary<int, Dictionary<int, float[]>> m_bandRMSValues = new Dictionary<int, Dictionary<int, float[]>>();
        /// <summary>
        /// Keyed by tacho parameter ID. Several links that share one tacho add its series and unit
        /// only once.
        /// </summary>
        private Dictionary<int, float[]> m_runSpeedValues = new Dictionary<int, float[]>();
        private Dictionary<int, uint> m_runSpeedUnits = new Dictionary<int, uint>();
        /// <summary>
        /// OLE automation dates, one per sample of the cached series; null until a
        /// PrepareChannelData overload reaches its commit.
        /// </summary>
        private double[] m_times;
        /// <summary>
        /// First timeline index of the range last passed to the wrapper. SetCursorPosition uses it
        /// to turn absolute sample indexes into positions inside the shown range.
        /// </summary>
        private int m_BeginIndex;

        public void SetupGUI()
        {
            SetupLanguage();
            uint ViewPanels = 5u;
            m_ViewObject.showViewPanels(ViewPanels);
            uint useSignalSortType = 1u;
            m_ViewObject.setSignalSortType(useSignalSortType, false, false);
            // Every value of _VIEW_SIGNAL_TYPE is switched off first, so afterwards only signal
            // types 6 and 7 are enabled, and 7 becomes the active view type.
            foreach (_VIEW_SIGNAL_TYPE signalType in Enum.GetValues(typeof(_VIEW_SIGNAL_TYPE)))
            {
                m_ViewObject.useSignalType((int)signalType, false);
            }
            m_ViewObject.useSignalType(6, true);
            m_ViewObject.useSignalType(7, true);
            Boolean Index_tacho = false;
            int Tacho_param_index = 0;
            m_ViewObject.setProfileParams(Index_tacho, Tacho_param_index);
            m_ViewObject.setViewSignalType(7);
        }

        public Boolean PrepareChannelData(PointNode point, DirectionTypes dir, RTTrends tdo)
        {
            // Clearing first keeps series from an earlier call out of the dictionaries, because
            // the Add calls below throw ArgumentException on a key that is already present.
            ClearData();
            // Returns false before any COM object is created when there are no times or no links.
            if (tdo == null || tdo.Times == null || tdo.Times.Length == 0 || tdo.ApfLinks.Count == 0)
            {
                return false;
            }
            ISvo_Update svoUpdate = null;
            ISvo_Machine svoMachine = null;
            ISvo_Element svoElement = null;
            ISvo_Point svoPoint = null;
            try
            {
                // The hierarchy and properties are built inside one update and become visible only
                // at Commit. If an exception occurs, Commit is skipped and the finally block still
                // releases the update.
                svoUpdate = m_ViewObject.beginUpdate();
                int svo_index = 0;
                m_ViewObject.getData().Add(out svoMachine);
                InitSvoMachine(svoMachine, point.ParentMachine);
                svoMachine.Elements.Add(out svoElement);
                InitSvoElementProp(svoElement, point.ParentMachineElement.ParentMachineElement);
                svoElement.Points.Add(out svoPoint);
                InitSvoPoint(svoPoint, point);
                InitSvoPointDirection(svoPoint, dir);

                // Each link adds one band to the point, an optional phase series, and a run speed
                // on the element, which is registered only the first time its tacho ID appears.
                foreach (DeviceAPFData link in tdo.ApfLinks)
                {
                    int tachPointId = (int)link.FreqParameterID;
                    if (!m_runSpeedValues.ContainsKey(tachPointId))
                    {
                        int j = -1;
                        ParameterProperties param = null;
                        // Handlers and Data are indexed in parallel, so the position of the
                        // handler whose OrderNumer matches the tacho ID selects its series in
                        // tdo.Data.
                        for (int i = 0; i < tdo.Handlers.Count; i++)
                        {
                            if (tdo.Handlers[i].Parameter.OrderNumer == tachPointId)
                            {
                                j = i;
                                param = tdo.Handlers[i].Parameter;
                                break;
                            }
                        }
                        m_runSpeedValues.Add(tachPointId, tdo.Data[j].Data);
                        m_runSpeedUnits.Add(tachPointId, (uint)param.UnitType);
                        ISvo_RunSpeedProp runSpeedProp = null;
                        try
                        {
                            // The run-speed entry's Ident is the same tacho ID that each band
                            // stores in TachoPointId below, which ties the bands to their run
                            // speed.
                            svoElement.RunSpeeds.Add(out runSpeedProp);
                            runSpeedProp.Description.Ident = tachPointId;
                            runSpeedProp.Description.Name = param.Name;
                        }
                        finally
                        {
                            if (runSpeedProp != null)
                            {
                                Marshal.ReleaseComObject(runSpeedProp);
                            }
                        }
                    }

                    int bandPointId = (int)link.BandParameterID;
                    if (!m_bandRMSValues.ContainsKey(svo_index))
                    {
                        m_bandRMSValues.Add(svo_index, new Dictionary<int, float[]>());
                    }
                    int k = -1;
                    RelBandProperties param1 = null;
                    for (int l = 0; l < tdo.Handlers.Count; l++)
                    {
                        if (tdo.Handlers[l].Parameter.OrderNumer == bandPointId)
                        {
                            k = l;
                            param1 = tdo.Handlers[l].Parameter as RelBandProperties;
                            break;
                        }
                    }
                    // Two links that name the same band parameter make this Add throw, because the
                    // inner dictionary is keyed by band ID.
                    m_bandRMSValues[svo_index].Add(bandPointId, tdo.Data[k].Data);
                    ISvo_BandProp prop = null;
                    try
                    {
                        svoPoint.Bands.Add(out prop);
                        prop.BandType.OLE_SetValue((uint)param1.BandType);
                        prop.HighBandRange = param1.HighBandRange;
                        prop.LowBandRange = param1.LowBandRange;
                        prop.UnitType.OLE_SetValue((uint)param1.UnitType);
                        prop.ValueType.OLE_SetValue((uint)param1.ParameterValueType);
                        prop.TachoPointId = tachPointId;
                        prop.CentralFreqType.OLE_SetValue(3u);
                        // The band's Multiplier is passed as the central frequency value, together
                        // with central frequency type 3.
                        prop.CentralFreqValue = (float)param1.Multiplier;
                        prop.Description.Ident = bandPointId;
                    }
                    finally
                    {
                        if (prop != null)
                        {
                            Marshal.ReleaseComObject(prop);
                        }
                    }

                    int phasePointId = (int)link.PhaseParameterID;
                    // A phase ID of 0 marks a link without phase data, so no phase series is
                    // stored for that band.
                    if (phasePointId != 0)
                    {
                        if (!m_bandPhaseValues.ContainsKey(svo_index))
                        {
                            m_bandPhaseValues.Add(svo_index, new Dictionary<int, float[]>());
                        }
                        int j = -1;
                        for (int i = 0; i < tdo.Handlers.Count; i++)
                        {
                            if (tdo.Handlers[i].Parameter.OrderNumer == phasePointId)
                            {
                                j = i;
                                break;
                            }
                        }
                        // Stored under bandPointId rather than phasePointId so that it lines up
                        // with the RMS entry of the same band.
                        m_bandPhaseValues[svo_index].Add(bandPointId, tdo.Data[j].Data);
                    }
                }

                // Converts the DateTime stamps to OLE automation dates, because ShowForInterval
                // compares them with begin and end as doubles.
                m_times = new double[tdo.Times.Length];
                for (int t = 0; t < tdo.Times.Length; t++)
                {
                    m_times[t] = tdo.Times[t].ToOADate();
                }
                svoUpdate.Commit();
            }
            finally
            {
                // Released from the innermost object outwards: point, element, machine, and then
                // the update.
                if (svoPoint != null)
                {
                    Marshal.ReleaseComObject(svoPoint);
                }
                if (svoElement != null)
                {
                    Marshal.ReleaseComObject(svoElement);
                }
                if (svoMachine != null)
                {
                    Marshal.ReleaseComObject(svoMachine);
                }
                if (svoUpdate != null)
                {
                    Marshal.ReleaseComObject(svoUpdate);
                }
            }
            return true;
        }

        /// <summary>
        /// Same build as the RTTrends overload, except that series are looked up by parameter ID in
        /// family.RawData and family.Parameters. All series must also share one timeline.
        /// </summary>
        public Boolean PrepareChannelData(PointNode point, DirectionTypes dir, FastTrendsFamilyDO family)
        {
            ClearData();
            if (family == null ||
                family.Parameters == null ||
                family.ApfLinks == null ||
                family.ApfLinks.Count <= 0)
            {
                return false;
            }
            ISvo_Update svoUpdate = null;
            ISvo_Machine svoMachine = null;
            ISvo_Element svoElement = null;
            ISvo_Point svoPoint = null;
            try
            {
                svoUpdate = m_ViewObject.beginUpdate();
                int svo_index = 0;
                m_ViewObject.getData().Add(out svoMachine);
                InitSvoMachine(svoMachine, point.ParentMachine);
                svoMachine.Elements.Add(out svoElement);
                InitSvoElementProp(svoElement, point.ParentMachineElement.ParentMachineElement);
                svoElement.Points.Add(out svoPoint);
                InitSvoPoint(svoPoint, point);
                InitSvoPointDirection(svoPoint, dir);
                // The first timeline met becomes the reference. Each later series must match it
                // element by element, or the method returns false.
                Int64[] times = null;

                foreach (DeviceAPFData link in family.ApfLinks)
                {
                    uint tachPointId = link.FreqParameterID;
                    if (!m_runSpeedValues.ContainsKey((int)tachPointId))
                    {
                        // Values go into the dictionaries before the timeline check, so after a
                        // false return they stay cached until the next ClearData.
                        m_runSpeedValues.Add((int)tachPointId, (family.RawData[tachPointId] as ContinuousTrendRawDataDO).Values);
                        m_runSpeedUnits.Add((int)tachPointId, (uint)(family.Parameters[tachPointId].ParamProps.UnitType));

                        if (times == null)
                        {
                            times = family.RawData[tachPointId].Times;
                        }
                        // For example, if the run-speed series has 100 stamps and a band series
                        // has 99, the length check fails and the method returns false. The finally
                        // block still releases the COM objects, but Commit is never reached.
                        if (!TimeArraysAreEqual(times, family.RawData[tachPointId].Times))
                        {
                            return false;
                        }

                        ISvo_RunSpeedProp runSpeedProp = null;
                        try
                        {
                            svoElement.RunSpeeds.Add(out runSpeedProp);
                            runSpeedProp.Description.Ident = (int)tachPointId;
                            runSpeedProp.Description.Name = family.Parameters[tachPointId].ParamProps.Name;
                        }
                        finally
                        {
                            if (runSpeedProp != null)
                            {
                                Marshal.ReleaseComObject(runSpeedProp);
                            }
                        }
                    }

                    uint bandPointId = link.BandParameterID;
                    if (!m_bandRMSValues.ContainsKey(svo_index))
                    {
                        m_bandRMSValues.Add(svo_index, new Dictionary<int, float[]>());
                    }
                    // The band parameter's properties are read as RelBandProperties, which
                    // supplies the range, type, unit and multiplier set on the band below.
                    var dd = family.Parameters[bandPointId].ParamProps as RelBandProperties;
                    m_bandRMSValues[svo_index].Add((int)bandPointId, (family.RawData[bandPointId] as ContinuousTrendRawDataDO).Values);

                    if (times == null)
                    {
                        times = family.RawData[bandPointId].Times;
                    }
                    if (!TimeArraysAreEqual(times, family.RawData[bandPointId].Times))
                    {
                        return false;
                    }

                    ISvo_BandProp prop = null;
                    try
                    {
                        svoPoint.Bands.Add(out prop);
                        prop.BandType.OLE_SetValue((uint)dd.BandType);
                        prop.HighBandRange = dd.HighBandRange;
                        prop.LowBandRange = dd.LowBandRange;
                        prop.UnitType.OLE_SetValue((uint)dd.UnitType);
                        prop.ValueType.OLE_SetValue((uint)dd.ParameterValueType);
                        prop.TachoPointId = (int)tachPointId;
                        prop.CentralFreqType.OLE_SetValue(3u);
                        prop.CentralFreqValue = (float)dd.Multiplier;
                        prop.Description.Ident = (int)bandPointId;
                    }
                    finally
                    {
                        if (prop != null)
                        {
                            Marshal.ReleaseComObject(prop);
                        }
                    }

                    uint phasePointId = link.PhaseParameterID;
                    if (phasePointId != 0)
                    {
                        if (!m_bandPhaseValues.ContainsKey(svo_index))
                        {
                            m_bandPhaseValues.Add(svo_index, new Dictionary<int, float[]>());
                        }
                        m_bandPhaseValues[svo_index].Add((int)bandPointId, (family.RawData[phasePointId] as ContinuousTrendRawDataDO).Values);

                        if (times == null)
                        {
                            times = family.RawData[phasePointId].Times;
                        }
                        if (!TimeArraysAreEqual(times, family.RawData[phasePointId].Times))
                        {
                            return false;
                        }
                    }
                }

                // A RawData entry whose Times is null leaves times null, and TimeArraysAreEqual
                // treats two null arrays as equal. This guard therefore rejects the family instead
                // of allocating from a null timeline.
                if (times == null)
                {
                    return false;
                }

                m_times = new double[times.Length];
                int t = 0;
                foreach (Int64 time in times)
                {
                    // Each Int64 is read as a Windows file time, in 100-nanosecond ticks since
                    // 1601 UTC, and then converted to an OLE automation date like the RTTrends
                    // timeline.
                    m_times[t++] = DateTime.FromFileTimeUtc(time).ToOADate();
                }
                svoUpdate.Commit();
            }
            finally
            {
                if (svoPoint != null)
                {
                    Marshal.ReleaseComObject(svoPoint);
                }
                if (svoElement != null)
                {
                    Marshal.ReleaseComObject(svoElement);
                }
                if (svoMachine != null)
                {
                    Marshal.ReleaseComObject(svoMachine);
                }
                if (svoUpdate != null)
                {
                    Marshal.ReleaseComObject(svoUpdate);
                }
            }
            return true;
        }

        /// <summary>
        /// Needs a prior successful PrepareChannelData, since it reads m_times and the first point
        /// built there.
        /// </summary>
        public void ShowForInterval(DateTime begin, DateTime end)
        {
            ISvo_Update svoUpdate = null;
            ISvo_TrendsForCascade trendsForCascade = null;
            try
            {
                svoUpdate = m_ViewObject.beginUpdate();
                // The GetAt(0) chain reaches the single machine, element and point that
                // PrepareChannelData creates.
                trendsForCascade = m_ViewObject.getData().GetAt(0).Elements.GetAt(0).Points.GetAt(0).TrendsForCascade;

                double dbegin = begin.ToOADate();
                double dend = end.ToOADate();
                // Scans forward for the first sample at or after begin. If none exists,
                // m_BeginIndex ends at m_times.Length.
                for (m_BeginIndex = 0; m_BeginIndex < m_times.Length; m_BeginIndex++)
                {
                    if (m_times[m_BeginIndex] >= dbegin)
                        break;
                }
                int endindex;
                // Scans backward for the last sample at or before end. If none exists, endindex
                // ends at -1.
                for (endindex = m_times.Length - 1; endindex > -1; endindex--)
                {
                    if (m_times[endindex] <= dend)
                        break;
                }

                // For example, with times {1,2,3,4,5}, begin 2.5 and end 4.2, the scans give
                // m_BeginIndex 2 and endindex 3, so size is 2. With a single matching sample, or
                // none, size is at most 1 and the cascade is emptied.
                int size = endindex - m_BeginIndex + 1;
                if (size <= 1)
                {
                    trendsForCascade.DataSize = 0;
                    svoUpdate.Commit();
                    return;
                }

                // The range from m_BeginIndex to endindex is inclusive at both ends.
                m_DataWrapper.SetTrendsData(trendsForCascade, m_times, m_runSpeedValues, m_runSpeedUnits, m_bandRMSValues, m_bandPhaseValues, m_BeginIndex, endindex);
                svoUpdate.Commit();
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Only this HRESULT shuts the view object down and is rethrown as a VDException
                // built from localized resource strings. Every other COMException is rethrown
                // unchanged.
                if (ex.ErrorCode.Equals(unchecked((int)(0x80006036))))
                {
                    m_ViewObject.shutDown();

                    VDException vdex = new VDException(
                        ResourceLoaderStr.GetString("txtTndSpecCascadeWindowOpening"),
                        MessageType.Error,
                        ex.ErrorCode,
                        ex.Source,
                        ResourceLoaderStr.GetString("txtUnitTypesConflct"),
                        ReportType.NoReport);
                    vdex.DetailType = DetailType.SimpleDetails;
                    throw vdex;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                if (trendsForCascade != null)
                {
                    Marshal.ReleaseComObject(trendsForCascade);
                }
                if (svoUpdate != null)
                {
                    Marshal.ReleaseComObject(svoUpdate);
                }
            }
        }

        public override void ClearData()
        {
            // The base clearing runs only when a view object exists, while the local caches are
            // emptied in every case.
            if (m_ViewObject != null)
            {
                base.ClearData();
            }
            m_DataWrapper.Clear();
            m_bandPhaseValues.Clear();
            m_bandRMSValues.Clear();
            m_runSpeedValues.Clear();
            m_runSpeedUnits.Clear();
            // With m_times null, ShowForInterval cannot run until a PrepareChannelData overload
            // succeeds again.
            m_times = null;
        }

        /// <summary>
        /// Takes an absolute index into Times. For example, with m_BeginIndex 40, index 45 makes
        /// signal 5 of the shown range active.
        /// </summary>
        public void SetCursorPosition(int index)
        {
            if (m_ViewObject != null)
            {
                // Reaches setActiveSignal through the IAstd_SignalViewObject interface of the same
                // view object.
                var obj = (object)m_ViewObject as ASTD_SVO.IAstd_SignalViewObject;
                obj.setActiveSignal(index - m_BeginIndex);
            }
        }

        /// <summary>
        /// Returns the cached array itself, not a copy, so changes made by a caller alter the
        /// timeline that ShowForInterval scans.
        /// </summary>
        public double[] Times
        {
            get { return m_times; }
        }
    }
}
