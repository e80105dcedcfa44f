/*
 * Converts a raw trend buffer from a device into per-tag float values, grouped into one time slice
 * per call. The constructor registers handlers for each chunk id and for DATA sub-chunks keyed by
 * head chunk ids. Convert wraps the buffer pointer, starts a new slice, runs Process over the
 * buffer, and then appends the slice to the collected history. Handlers for header chunks record
 * the current head chunk id and keep typed pointers into the buffer. The tag-info builders compose
 * display names through ConverterHelpers and read alarm regions at fixed byte offsets. Init must
 * run before Convert, because those names use the language id and the configuration that Init
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.AstdDeviceLib.t1410;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.DeviceDataConverters;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    // delegate for FillDataFromChunkXXX_Functions
    public unsafe delegate void FillDataFromChunk_Delegate(byte* pData);


    public partial class ConverterTrendsAdapter : ConverterBase, IDisposable
    {
        #region Data
        /// <summary>
        /// Metadata for one tag: name, value type, unit and alarm regions. The constructor always
        /// sets Index to -1, APFData to null and IsValuesReceived to false, whatever the caller
        /// passes.
        /// </summary>
        private class TagInfoDO
        {
            public ParameterProperties Parameter = new ParameterProperties();
            public ParamRegionProperties Regions = null;
            public DeviceAPFData APFData = null;
            public bool IsValuesReceived = false;
            public int Index;
            public TagInfoDO(string name, ValueTypes valueType, UnitTypes unitType, ParamRegionProperties regions)
            {
                Parameter.Name = name;
                Parameter.ParameterValueType = valueType;
                Parameter.UnitType = unitType;
                Regions = regions;
                APFData = null;
                Index = -1;
                IsValuesReceived = false;
            }
        }
        private class TagDataDO
        {
            public uint TagId;
            public float Data;
            public TagDataDO(uint tagId, float data)
            {
                TagId = tagId; Data = data;
            }
        }
        /// <summary>
        /// One timestamp plus the values read for it. Add only appends, so adding the same tag id
        /// twice leaves two entries rather than replacing the first.
        /// </summary>
        private class TimeSliceDO
        {
            private long m_Time;
            private List<TagDataDO> m_TagDataCollection;
            public TimeSliceDO()
            {
                m_TagDataCollection = new List<TagDataDO>();
            }
            public void Add(uint tagId, float paramValue)
            {
                m_TagDataCollection.Add(new TagDataDO(tagId, paramValue));
            }
            public List<TagDataDO> TagData
            {
                get { return m_TagDataCollection; }
            }
            public long Time
            {
                get { return m_Time; }
                set { m_Time = value; }
            }
        }
        /// <summary>
        /// The slice being filled by the current Convert call. It is replaced at the start of every
        /// call.
        /// </summary>
        private TimeSliceDO m_TagValues;
        // pointers to CTrendProcessor's vars
        private unsafe SHeaderVC* m_pHeaderVC;
        private unsafe SHeaderTC* m_pHeaderTC;
        private ushort m_LangID;
        private ITrendConverterCfg m_ConverterConfig;
        private unsafe NativeInterop.VibroChannelsInfo* m_pVibroChannelsInfo;
        private unsafe NativeInterop.TachoChannelsInfo* m_pTachoChannelsInfo;
        /// <summary>
        /// Sorted by tag id, so enumeration runs in ascending id order.
        /// </summary>
        private SortedDictionary<uint, TagInfoDO> m_TagInfoCollection;
        private List<TimeSliceDO> m_TagValuesCollection;  
        #endregion 

        /// <summary>
        /// Records the head chunk id only. The constructor keys the sub-chunk handlers by these
        /// same ids.
        /// </summary>
        private unsafe void FillDataFromChunkPRED(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRED;
        }
        private unsafe void FillDataFromChunkPRVC(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRVC;
            // The cast stores the address, not a copy. The header is read in place and stays valid
            // only as long as the buffer passed to Convert does.
            m_pHeaderVC = (SHeaderVC*)pBegin;
        }
        private unsafe void FillDataFromChunkPRTC(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRTC;
            m_pHeaderTC = (SHeaderTC*)pBegin;
        }
        /// <summary>
        /// Left empty, so DATA sub-chunks under a PRED head chunk add nothing to the current slice.
        /// </summary>
        private unsafe void FillDataFromChunkPRED_DATA(byte* pBegin)
        {

        }


        /// <summary>
        /// Stores a tacho value as tag channelIndex + 204. For example, channel 1 becomes tag 205
        /// and channel 3 becomes tag 207. Only the first float at pParamValues is read.
        /// </summary>
        private unsafe void FillTachoParametersValues(ushort channelIndex, _TACHO_CHANNEL_INFO_MV03M* tci, float* pParamValues, byte state)
        {
            float* pVal = pParamValues;
            // The alarm region sits 2 bytes into the channel info, the same offset
            // GetTachoParamTagInfo reads. If no region is set, the value is treated as not
            // normalized.
            bool isNormalized = !ConverterHelpers.IsRegionEmpty((_REGION*)((byte*)tci + 2));

            uint tagIndex;
            ValidityDataTypes validity = ConvertParameterValidity(*pVal, state, isNormalized);
            // A value is added to the slice only when its validity comes back as vdNoValidity. Any
            // other result leaves the slice unchanged.
            if (validity == ValidityDataTypes.vdNoValidity)
            {
                tagIndex = channelIndex + 205u - 1;
                m_TagValues.Add(tagIndex, *pVal);
            }
        }
        /// <summary>
        /// Releases the native channel-info blocks through the helpers and nulls each pointer. A
        /// second call sees null and does nothing.
        /// </summary>
        private unsafe void Clear()
        {
            NativeInterop.TachoChannelsInfo* pStdD;
            NativeInterop.VibroChannelsInfo* pStdA;
            if (m_pVibroChannelsInfo != null)
            {
                pStdA = m_pVibroChannelsInfo;
                // Call destructor
                ConverterHelpers.DeleteVibroChannelsInfo(pStdA, 1);
                m_pVibroChannelsInfo = null;
            }
            if (m_pTachoChannelsInfo != null)
            {
                pStdD = m_pTachoChannelsInfo;
                // Call destructor
                ConverterHelpers.DeleteTachoChannelsInfo(pStdD, 1);
                m_pTachoChannelsInfo = null;
            }
        }
        /// <summary>
        /// Wave parameter: the wave unit type is passed as both unit arguments. The name uses an
        /// undefined band with zero frequencies and no tacho. The region starts 4 bytes into the
        /// parameter info.
        /// </summary>
        private unsafe TagInfoDO GetWaveParamTagInfo(_VIBRO_CHANNEL_INFO_MV03M* vci, string stVibroPointCode, int nConfigUnitType, _CALC_PARAMETER_INFO_MV03M* pi)
        {
            string stParamName = null;
            TagInfoDO pTagInfo = null;

            UnitTypes paramUnitType = CheckAndReplace_kPa(nConfigUnitType, vci->wWaveUnitType, vci->wWaveUnitType);

            stParamName = ConverterHelpers.GetVibroParamName(m_LangID, stVibroPointCode,
                (ValueTypes)pi->nParamType, paramUnitType, BandTypes.Undefined, 0, 0, 0, "", 0);

            pTagInfo = new TagInfoDO(stParamName, (ValueTypes)pi->nParamType, paramUnitType, GetRegionProperties((_REGION*)((byte*)pi + 4)));

            return pTagInfo;
        }
        /// <summary>
        /// Absolute band: the name carries the begin and end frequencies. The region starts 14
        /// bytes into the band info.
        /// </summary>
        private unsafe TagInfoDO GetAbsBandParamTagInfo(string stVibroPointCode, ushort wWaveUnitType, int nConfigUnitType, _BAND_INFO_MV03M* pi)
        {
            string stParamName = null;
            TagInfoDO pTagInfo = null;

            UnitTypes paramUnitType = CheckAndReplace_kPa(nConfigUnitType, wWaveUnitType, pi->wParamUnitType);

            stParamName = ConverterHelpers.GetVibroParamName(m_LangID, stVibroPointCode, (ValueTypes)pi->nParamType,
                paramUnitType, BandTypes.btAbsolute, pi->fBegFrequency,
                pi->fEndFrequency, 0, "", 0);

            pTagInfo = new TagInfoDO(stParamName, (ValueTypes)pi->nParamType, paramUnitType, GetRegionProperties((_REGION*)((byte*)pi + 14)));

            return pTagInfo;
        }
        /// <summary>
        /// Relative band: the name also includes the tacho channel number, that channel's name from
        /// the configuration, and fBNumber. The region offset is 14, as for absolute bands.
        /// </summary>
        private unsafe TagInfoDO GetRelBandParamTagInfo(string stVibroPointCode, ushort wWaveUnitType, int nConfigUnitType, _REL_BAND_INFO_MV03M* pi)
        {
            string stParamName = null;
            TagInfoDO pTagInfo = null;

            UnitTypes paramUnitType = CheckAndReplace_kPa(nConfigUnitType, wWaveUnitType, pi->wParamUnitType);

            stParamName = ConverterHelpers.GetVibroParamName(m_LangID, stVibroPointCode, (ValueTypes)pi->nParamType,
                paramUnitType, (BandTypes)pi->nBandType, pi->fRelBegin, pi->fRelEnd, pi->wTachoChannelNumber,
                GetTachoPointName(pi->wTachoChannelNumber), pi->fBNumber);

            pTagInfo = new TagInfoDO(stParamName, (ValueTypes)pi->nParamType, paramUnitType, GetRegionProperties((_REGION*)((byte*)pi + 14)));

            return pTagInfo;
        }
        /// <summary>
        /// Phase of a relative band: the name is built with evUDeg and the band's own unit. The tag
        /// itself gets the fixed unit evUdeg, and its region is read 44 bytes in, separate from the
        /// magnitude region at 14.
        /// </summary>
        private unsafe TagInfoDO GetPhaseParamTagInfo(string stVibroPointCode, ushort wWaveUnitType, int nConfigUnitType, _REL_BAND_INFO_MV03M* bandInfo)
        {
            string stParamName = null;
            TagInfoDO pTagInfo = null;
            UnitTypes paramUnitType = CheckAndReplace_kPa(nConfigUnitType, wWaveUnitType, bandInfo->wParamUnitType);


            // GET EV_UDEG
            stParamName = ConverterHelpers.GetVibroParamName(m_LangID, stVibroPointCode, ValueTypes.evUDeg, paramUnitType,
                (BandTypes)bandInfo->nBandType, bandInfo->fRelBegin, bandInfo->fRelEnd, bandInfo->wTachoChannelNumber,
                GetTachoPointName(bandInfo->wTachoChannelNumber), bandInfo->fBNumber);

            pTagInfo = new TagInfoDO(stParamName, ValueTypes.evUDeg, UnitTypes.evUdeg,
                GetRegionProperties((_REGION*)((byte*)bandInfo + 44)));

            return pTagInfo;
        }
        /// <summary>
        /// Remaining band: the name uses btRemaining with the relative begin and end, and no tacho
        /// data.
        /// </summary>
        private unsafe TagInfoDO GetRemBandParamTagInfo(string stVibroPointCode, ushort wWaveUnitType, int nConfigUnitType, _REM_BAND_INFO_MV03M* bandInfo)
        {
            string stParamName = null;
            TagInfoDO pTagInfo = null;

            UnitTypes paramUnitType = CheckAndReplace_kPa(nConfigUnitType, wWaveUnitType, bandInfo->wParamUnitType);

            stParamName = ConverterHelpers.GetVibroParamName(m_LangID, stVibroPointCode, (ValueTypes)bandInfo->nParamType,
                paramUnitType, BandTypes.btRemaining, bandInfo->fRelBegin,
                bandInfo->fRelEnd, 0, "", 0);

            pTagInfo = new TagInfoDO(stParamName, (ValueTypes)bandInfo->nParamType, paramUnitType, GetRegionProperties((_REGION*)((byte*)bandInfo + 14)));

            return pTagInfo;
        }
        /// <summary>
        /// The tacho point name is used directly as the tag name, with value type evReserved and
        /// the unit cast from wTachoUnitType.
        /// </summary>
        private static unsafe TagInfoDO GetTachoParamTagInfo(_TACHO_CHANNEL_INFO_MV03M* tci, string stTachoPointName)
        {
            TagInfoDO pTagInfo = null;
            pTagInfo = new TagInfoDO(stTachoPointName, ValueTypes.evReserved, (UnitTypes)tci->wTachoUnitType, GetRegionProperties((_REGION*)((byte*)tci + 2)));
            return pTagInfo;
        }
        private string GetVibroPointCode(uint pointIndex)
        {
            string stPointCode = null;
            m_ConverterConfig.GetVibroPointCode(pointIndex, out stPointCode);
            return stPointCode;
        }
        private string GetTachoPointName(uint pointIndex)
        {
            string stTachoPointName = null;
            m_ConverterConfig.GetTachoPointName(pointIndex, out stTachoPointName);
            return stTachoPointName;
        }
        /// <summary>
        /// Always returns a new object. When all four level flags are zero, every field keeps its
        /// default. Otherwise each Have flag is set from whether its byte is nonzero, and each
        /// level is copied even when its flag is zero.
        /// </summary>
        private static unsafe ParamRegionProperties GetRegionProperties(_REGION* regionProps)
        {
            ParamRegionProperties tmpRegions = null;
            tmpRegions = new ParamRegionProperties();
            if ((regionProps->regions.btHighAlarmLevel != 0)
                || (regionProps->regions.btHighWarningLevel != 0)
                || (regionProps->regions.btLowAlarmLevel != 0)
                || (regionProps->regions.btLowWarningLevel != 0))
            {
                tmpRegions.HaveHighAlarmLevel = System.Convert.ToBoolean(regionProps->regions.btHighAlarmLevel);
                tmpRegions.HighAlarmLevel = regionProps->fHighAlarmLevel;

                tmpRegions.HaveHighWarningLevel = System.Convert.ToBoolean(regionProps->regions.btHighWarningLevel);
                tmpRegions.HighWarningLevel = regionProps->fHighWarningLevel;

                tmpRegions.HaveLowAlarmLevel = System.Convert.ToBoolean(regionProps->regions.btLowAlarmLevel);
                tmpRegions.LowAlarmLevel = regionProps->fLowAlarmLevel;

                tmpRegions.HaveLowWarningLevel = System.Convert.ToBoolean(regionProps->regions.btLowWarningLevel);
                tmpRegions.LowWarningLevel = regionProps->fLowWarningLevel;
            }
            return tmpRegions;
        }
        /// <summary>
        /// Eight 4-bit states are packed per uint. For example, paramNumber 10 gives word 10
        /// &gt;&gt; 3 = 1 and shift (10 &amp; 7) &lt;&lt; 2 = 8, so the result is bits 8 to 11 of
        /// pStates[1].
        /// </summary>
        private static unsafe int GetParameterState(ushort paramNumber, uint* pStates)
        {
            // 32 = 4 bits (tetrad) * word
            // Address = sizeof(word)*paramIndex /*word in array*/ + paramNumber % 8
            int nState = (int)(0x0F & (*(pStates + (paramNumber >> 3)) >> ((paramNumber & 0x0007) << 2)));
            return nState;
        }
        /// <summary>
        /// Fills the handler tables before calling the parameterless Init, then creates the tag
        /// collections.
        /// </summary>
        public unsafe ConverterTrendsAdapter()
        {
            m_pVibroChannelsInfo = null;
            m_pTachoChannelsInfo = null;
            m_ImplementationForChunk[CHUNK_BPRM] = new FillDataFromChunk_Delegate(FillDataFromChunkBPRM);
            m_ImplementationForChunk[CHUNK_PRED] = new FillDataFromChunk_Delegate(FillDataFromChunkPRED);
            m_ImplementationForChunk[CHUNK_PRTC] = new FillDataFromChunk_Delegate(FillDataFromChunkPRTC);
            m_ImplementationForChunk[CHUNK_PRVC] = new FillDataFromChunk_Delegate(FillDataFromChunkPRVC);

            // DATA is added as a common chunk. Its handling then depends on which head chunk id is
            // current, through the sub-chunk table filled below.
            AddCommonChunk(CHUNK_DATA);
            m_ImplementationForSubChunk[CHUNK_PRED] = new FillDataFromChunk_Delegate(FillDataFromChunkPRED_DATA);
            m_ImplementationForSubChunk[CHUNK_PRTC] = new FillDataFromChunk_Delegate(FillDataFromChunkPRTC_DATA);
            m_ImplementationForSubChunk[CHUNK_PRVC] = new FillDataFromChunk_Delegate(FillDataFromChunkPRVC_DATA);
            Init();
            m_TagInfoCollection = new SortedDictionary<uint, TagInfoDO>();
            m_TagValuesCollection = new List<TimeSliceDO>();
        }

        private void DestroyInstance()
        {
            FinalizeInstance();
        }
        private void FinalizeInstance()
        {
            Clear();
        }

        #region IConvertor Members

        /// <summary>
        /// OR with 1024 sets bit 10 of the language id; for example, 9 becomes 1033. Both the
        /// language id and the configuration are read later when tag names are built.
        /// </summary>
        public void Init(ushort langID, ITrendConverterCfg converterConfig, string deviceCfg)
        {
            m_LangID = (ushort)(langID | 1024);
            m_ConverterConfig = converterConfig;
            LoadDeviceConfiguration(deviceCfg);   
        }
        /// <summary>
        /// Convert appends the slice after Process returns, even if no values were added, so each
        /// call adds exactly one entry to m_TagValuesCollection.
        /// </summary>
        public unsafe void Convert(IntPtr data, uint dataSize, DeviceTrendFamilyCOM_DO result)
        {
            byte* buffer = (byte*)data.ToPointer(); //conversion of IntPtr to byte*
            m_TagValues = new TimeSliceDO();
            Process(buffer, dataSize);
            m_TagValuesCollection.Add(m_TagValues);
        }
        #endregion
        /// <summary>
        /// Both branches end in Clear: true goes through DestroyInstance and then FinalizeInstance,
        /// while false calls FinalizeInstance directly. The bool is marshalled as one byte.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == true)
            {
                DestroyInstance();
            }
            else
            {
                FinalizeInstance();
            }
        }
        /// <summary>
        /// Finalization is suppressed after the native blocks are released, since Clear has already
        /// run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
