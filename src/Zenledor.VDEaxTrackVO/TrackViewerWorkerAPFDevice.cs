/*
 * Drives the track view control for a workbench view of APF data. ActivateControl configures the
 * control. InitTrackVOControlWithData turns a list of data sets into one track per set, with one
 * record per frequency bin, and loads them under one parameter description through the base
 * LoadData. It also refills the caller's DataGuids list with the assigned track IDs. The
 * parameter's custom data comes from a stationary-regime wrapper with no levels set.
 */
using System.Collections.Generic;

using Zenledor.VDEConnectivity;
using VO_DataObjects;
using VO_DomainObjects;
using SysaBex;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zenledor.VDEaxTrackVO
{
    public class TrackViewerWorkerAPFDevice : TrackViewerWorkerBase
    {
        /// <summary>
        /// View layout goes to APFTrackViewer.ViewProp.cfg, one folder above the per-user
        /// application data path, apart from the locus viewer's file.
        /// </summary>
        public TrackViewerWorkerAPFDevice(RefTable refTable)
            :
            base(refTable)
        {            
            ViewPropFileName = Application.LocalUserAppDataPath + @"\..\APFTrackViewer.ViewProp.cfg";
        }
        /// <summary>
        /// Hides the base ActivateControl instead of overriding it, so the setup that runs depends
        /// on the reference's static type; this version adds workbench mode, the trend-line view
        /// type and four more panels.
        /// </summary>
        public void ActivateControl()
        {
            DeactivateControl();

            ITrackVO_Init it_init = m_ViewObject.Init();
            it_init.setMode((uint)TrackViewMode.TrackVOas_Workbench_View);
            ushort lang = CommonLocaleInfo.GetVdeRunningLanguage();
            it_init.setLanguage(lang);

            ITrackVO_Config config = m_ViewObject.Configuration();
            config.EnableDragDropAdd(false);
            config.EnableDragDropDelete(false);
            config.EnableViewTypes(
                (uint)TrackViewType.TrackVOas_ParamTrendLine|
                (uint)TrackViewType.TrackVOas_ParamStatLine);
            config.EnablePanels(
                (uint)TrackPanel.TrackVOas_GeneralPanel|
                (uint)TrackPanel.TrackVOas_FilterPanel|
                (uint)TrackPanel.TrackVOas_GraphLineList|
                (uint)TrackPanel.TrackVOas_GraphPropPanel|
                (uint)TrackPanel.TrackVOas_GraphZone|
                (uint)TrackPanel.TrackVOas_HarmonicsPanel|
                (uint)TrackPanel.TrackVOas_TimePeriodPanel|
                (uint)TrackPanel.TrackVOas_PropertiesPanel);
            config.Commit();

            m_Activated = true;
        }
        public void InitTrackVOControlWithData(IList<TrendsAPFDataDO> datas, IEnumerable<string> tachoChannelNames, string paramName, List<uint> DataGuids)
        {
            // The first data set's unit is used for every track, so an empty datas list throws
            // here.
            RefTableUnit unit = m_RefTable.UnitsTables.GetUnit(datas[0].ParamProps.UnitType);

            DataGuids.Clear();

            SysaBex.IJalvenoDict_ParamProp paramProp = (SysaBex.IJalvenoDict_ParamProp)GetParamProp((uint)unit.UnitID, unit.UnitNameAbbrev, paramName);

            object paramCustomProp = GetStationaryParamCustomProp();

            IAstdDict_TrackData[] trackDatas = new IAstdDict_TrackData[datas.Count];
            // Channel names are paired with data sets by position, one MoveNext per set.
            using (IEnumerator<string> iterator = tachoChannelNames.GetEnumerator())
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    iterator.MoveNext();

                    CoAstdDict_TrackDataClass trackData = new CoAstdDict_TrackDataClass();
                    IAstdDict_TrackData it_td = (IAstdDict_TrackData)trackData;
                    CoAstdDict_DataAttributes attributes = GetDataAttributes(datas[i].FirstTime);
                    CoAstdDict_TrackRecordsClass records = new CoAstdDict_TrackRecordsClass();

                    // Frequencies sets the bin count, so AvgAmplitudes and AvgPhases need at least
                    // as many entries; each frequency is divided by 60, e.g. 1500 is stored as 25.
                    for (int bin = 0; bin < datas[i].Frequencies.Length; ++bin)
                        records = GetStaticTrackDataArray(records, bin, datas[i].AvgAmplitudes[bin], datas[i].Frequencies[bin] / 60.0f, datas[i].AvgPhases[bin]);

                    // IDs are positions 0..n-1 in datas, and the same values go back to the caller
                    // through DataGuids.
                    it_td.ID = i;
                    it_td.TachoChannelName = iterator.Current;
                    if (attributes != null)
                        it_td.Attributes = attributes;
                    if (records != null)
                        it_td.Records = records;

                    trackDatas[i] = it_td;

                    DataGuids.Add((uint)it_td.ID);
                }
            }

            LoadData(paramProp, paramCustomProp, trackDatas);
        }
        public int CurrentParameterID
        {
            get
            {
                ITrackVO_Config config = m_ViewObject.Configuration();
                return config.CurrentParameterID;
            }
            set
            {
                ITrackVO_Config config = m_ViewObject.Configuration();
                config.CurrentParameterID = value;
                config.Commit();
            }
        }
        /// <summary>
        /// Keys and names are appended in step, so position i in both arrays is one entry; a
        /// negative key such as -1 becomes 4294967295 after the uint cast.
        /// </summary>
        public void SetRelBandList(IEnumerable<KeyValuePair<int, string>> relBandList)
        {
            VO_DataObjects.IOLEIntArray argsArray = new VO_DataObjects.IntArrayClass();
            VO_DataObjects.IOLEBSTRArray namesArray = new VO_DataObjects.BSTRArrayClass();
            foreach (KeyValuePair<int, string> valuePair in relBandList)
            {
                argsArray.OLE_Add((uint)valuePair.Key);
                namesArray.OLE_Add(valuePair.Value);
            }
            ITrackVO_Config config = m_ViewObject.Configuration();
            config.SetParameterList((SysaBex.IOLEIntArray)argsArray, (SysaBex.IOLEBSTRArray)namesArray);
            config.Commit();
        }
        public new void DestroyActiveX()
        {
            base.DestroyActiveX();
        }

        #region Helper functions

        /// <summary>
        /// UnknownWrapper makes the stream marshal to the control as an IUnknown; no level is set,
        /// so all three entries carry flag 0.
        /// </summary>
        private object GetStationaryParamCustomProp()
        {
            CUSTOM_DATA_StationaryRegime_Wrapper customParam = new CUSTOM_DATA_StationaryRegime_Wrapper();
            StreamWrapper stream = new StreamWrapper(customParam.AsStream);
            object customParamObject = new UnknownWrapper(stream);

            return customParamObject;
        }
        /// <summary>
        /// Appends one empty record and fills it at index, so index must equal the count of records
        /// already present; the calling loop keeps this by passing bins 0, 1, 2 in order.
        /// </summary>
        private CoAstdDict_TrackRecordsClass GetStaticTrackDataArray(CoAstdDict_TrackRecordsClass records, int index, float ampl, float freq, float phase)
        {
            IAstdDict_OLETrackRecords it_records = (IAstdDict_OLETrackRecords)records;
            it_records.AddEmptyRecord();
            it_records.set_Ampl(index, ampl);
            it_records.set_Freq(index, freq);
            it_records.set_Phase(index, phase);

            return records;
        }
        #endregion
    }
}
