/*
 * Shows one amplitude trend of an APF trend family as a locus: each time sample becomes one track
 * holding a single amplitude, frequency and phase record. InitTrendHandlerOrdersDictionary must
 * run first to map each handler of the family to its column position. InitTrackVOControlWithData
 * then finds the amplitude handler's linked frequency and phase handlers and reads their values
 * from each sample. It loads the tracks with the amplitude parameter's unit and name and any high
 * alarm and warning levels.
 */
using System;
using System.Collections.Generic;

using VO_DataObjects;
using VO_DomainObjects;
using Zenledor.VDECommon;
using SysaBex;
using System.Runtime.InteropServices;
using Zenledor.VDEFacade;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEaxTrackVO
{
    public class TrackViewerWorkerLocus : TrackViewerWorkerBase
    {
        protected List<TrendDataDO> m_lstTrendDataDO;

        protected List<uint> m_unitIDList = new List<uint>();
        
        /// <summary>
        /// Maps each trend handler to its position in the family's Handlers list, which is also its
        /// column in full sample rows.
        /// </summary>
        protected SortedDictionary<TrendHandlerDO, int> m_thOrders = new SortedDictionary<TrendHandlerDO, int>();

        public TrackViewerWorkerLocus(RefTable refTable)
            :base(refTable)
        {
            ViewPropFileName = Application.LocalUserAppDataPath + @"\..\TrackViewer.ViewProp.cfg";
        }

        /// <summary>
        /// Rebuilds the map from scratch; Add throws if the same handler appears twice.
        /// </summary>
        public void InitTrendHandlerOrdersDictionary(TrendsFamilyAPFDataDO tfdapf)
        {
            m_thOrders.Clear();
            for (int i = 0; i < tfdapf.Handlers.Count; i++)
                m_thOrders.Add(tfdapf.Handlers[i], i);
        }
        public void InitTrackVOControlWithData(TrendsFamilyAPFDataDO tfdapf, TrendHandlerDO trendHandlerDO)
        {
            int dataCount = tfdapf.Data.Count;
            IAstdDict_TrackData[] trackDatas = new IAstdDict_TrackData[dataCount];

            TrendHandlerDO FrequencyHandlerDO = tfdapf.APFLinks[trendHandlerDO].FreqTrendHandler;
            TrendHandlerDO PhaseHandlerDO = tfdapf.APFLinks[trendHandlerDO].PhaseTrendHandler;

            int ampIndex;
            // If any of the three handlers has no position, the method returns before LoadData, so
            // the control keeps what it showed before.
            if (!m_thOrders.TryGetValue(trendHandlerDO, out ampIndex))
                return;
            int freqIndex;
            if (!m_thOrders.TryGetValue(FrequencyHandlerDO, out freqIndex))
                return;
            int phaseIndex;
            if (!m_thOrders.TryGetValue(PhaseHandlerDO, out phaseIndex))
                return;

            for (int i = 0; i < tfdapf.Data.Count; i++)
            {
                bool isIndexEmpty = tfdapf.Data[i].Indexes == null;
                DateTime time = tfdapf.Data[i].TimeStamp;
                float ampl = 0;
                float freq = 0;
                bool isFreqReceived = false;
                float phase = 0;
                bool isPhaseReceived = false;

                // A sample without Indexes is a full row, read at each handler's position;
                // otherwise Values is sparse and Indexes[ind] gives the handler position of
                // Values[ind].
                if (isIndexEmpty)
                {
                    ampl = tfdapf.Data[i].Values[ampIndex];
                    freq = tfdapf.Data[i].Values[freqIndex];
                    isFreqReceived = true;
                    phase = tfdapf.Data[i].Values[phaseIndex];
                    isPhaseReceived = true;
                }
                else
                {
                    // Example: Indexes {0, 2} and Values {3.1, 40}, with amplitude 0, frequency 1
                    // and phase 2, give ampl 3.1 and phase 40 but no frequency, so that sample
                    // gets no records.
                    for (int ind = 0; ind < tfdapf.Data[i].Indexes.Count; ind++)
                    {
                        if (tfdapf.Data[i].Indexes[ind] == ampIndex)
                            ampl = tfdapf.Data[i].Values[ind];
                        else if (tfdapf.Data[i].Indexes[ind] == freqIndex)
                        {
                            freq = tfdapf.Data[i].Values[ind];
                            isFreqReceived = true;
                        }
                        else if (tfdapf.Data[i].Indexes[ind] == phaseIndex)
                        {
                            phase = tfdapf.Data[i].Values[ind];
                            isPhaseReceived = true;
                        }
                    }
                }

                CoAstdDict_TrackDataClass trackData = new CoAstdDict_TrackDataClass();
                IAstdDict_TrackData it_td = (IAstdDict_TrackData)trackData;
                CoAstdDict_DataAttributes attributes = GetDataAttributes(time);
                CoAstdDict_TrackRecordsClass records = null;
                // A record is built only when both frequency and phase were found; a missing
                // amplitude stays 0.
                if (isFreqReceived)
                    if (isFreqReceived)
                        if (isPhaseReceived)
                            records = GetStaticTrackDataArray(ampl, freq, phase);
                // Track IDs are sample positions, so they match indexes into tfdapf.Data.
                it_td.ID = i;
                if (attributes != null)
                    it_td.Attributes = attributes;
                if (records != null)
                    it_td.Records = records;

                trackDatas[i] = it_td;
            }

            RefTableUnit unit = m_RefTable.UnitsTables.GetUnit(trendHandlerDO.Parameter.UnitType);
            SysaBex.IJalvenoDict_ParamProp paramProp = (SysaBex.IJalvenoDict_ParamProp)GetParamProp((uint)unit.UnitID, unit.UnitNameAbbrev, trendHandlerDO.Parameter.Name);

            object paramCustomProp = GetStationaryParamCustomProp(trendHandlerDO);

            LoadData(paramProp, paramCustomProp, trackDatas);
        }
        /// <summary>
        /// Only the high alarm and warning levels are passed, and only when the region has them;
        /// the dispersion radius is never set, so its entry carries flag 0.
        /// </summary>
        private object GetStationaryParamCustomProp(TrendHandlerDO trendHandlerDO)
        {
            CUSTOM_DATA_StationaryRegime_Wrapper customParam = new CUSTOM_DATA_StationaryRegime_Wrapper();
            if (trendHandlerDO.ParamRegion.HaveHighAlarmLevel)
                customParam.SetAlarmLevel(trendHandlerDO.ParamRegion.HighAlarmLevel);
            if (trendHandlerDO.ParamRegion.HaveHighWarningLevel)
                customParam.SetWarningLevel(trendHandlerDO.ParamRegion.HighWarningLevel);

            StreamWrapper stream = new StreamWrapper(customParam.AsStream);
            object customParamObject = new UnknownWrapper(stream);

            return customParamObject;
        }
        /// <summary>
        /// Creates a new record collection holding one record at index 0, with the frequency used
        /// as received.
        /// </summary>
        private CoAstdDict_TrackRecordsClass GetStaticTrackDataArray(float ampl, float freq, float phase)
        {
            CoAstdDict_TrackRecordsClass records = new CoAstdDict_TrackRecordsClass();
            IAstdDict_OLETrackRecords it_records = (IAstdDict_OLETrackRecords)records;
            it_records.AddEmptyRecord();
            it_records.set_Ampl(0, ampl);
            it_records.set_Freq(0, freq);
            it_records.set_Phase(0, phase);

            return records;
        }
    }
}
