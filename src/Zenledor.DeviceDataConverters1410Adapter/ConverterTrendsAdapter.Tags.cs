/*
 * Gathers trend samples from device frames and turns them into a trend family.
 * LoadDeviceConfiguration must run first: it loads the unmanaged vibration and speed channel
 * tables and fills m_TagInfoCollection with one TagInfoDO per configured parameter tag. The chunk
 * readers then walk a frame's raw records through those tables. The BPRM chunk sets the time of
 * the slice in m_TagValues, and the PRVC_DATA and PRTC_DATA chunks add the readings that pass the
 * validity check, under tags built from channel and parameter number. FinalConvert later reads the
 * slices gathered in m_TagValuesCollection, matches their tags against m_TagInfoCollection, fills
 * the family and drops the slices.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zenledor.AstdDeviceLib.t1410;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    /// <summary>
    /// Second half of the trend adapter: the configuration gives one TagInfoDO per channel
    /// parameter (keyed by its tag), each frame adds one time slice of tag values, and
    /// FinalConvert turns the tags that received values into the handlers, samples and APF links
    /// of the trend family.
    /// </summary>
    public partial class ConverterTrendsAdapter
    {
        private unsafe void FillDataFromChunkBPRM(byte* pBegin)
        {
            // The chunk begins with a device date-time, which is converted to a file time and
            // stored as the time of the slice being gathered in m_TagValues.
            m_TagValues.Time = DeviceTimeToFileTime((SDateTime*)pBegin);
        }

        private unsafe void FillDataFromChunkPRVC_DATA(byte* pBegin)
        {
            byte* pRecord = pBegin;
            // Every channel enabled in the mask owns one record of this fixed size, and the
            // records lie back to back in channel-number order.
            int recordSize = VibroRecordSize(m_pHeaderVC);
            ushort paramCount = m_pHeaderVC->wParamCount;
            ushort channel = 0;
            // Walks all 32 bits of the channel mask, with bit 1 standing for channel 1; the loop
            // ends when the shift pushes the bit out and it becomes 0. Example: mask 0x5 yields
            // records for channels 1 and 3, in that order.
            for (uint bit = 1; bit > 0; bit <<= 1)
            {
                channel++;
                if ((m_pHeaderVC->dwChannelMask & bit) != bit)
                {
                    continue;
                }
                // The parameter state words start 4 bytes into the record, and the values start at
                // an offset that depends on the parameter count.
                uint* pStates = (uint*)(pRecord + 4);
                float* pValues = (float*)(pRecord + VibroValuesOffset(paramCount));
                // The pointer advances before the table lookup. A channel that is enabled in the
                // mask but absent from the configuration therefore still has its record skipped,
                // and the following channels stay aligned.
                pRecord += recordSize;

                _VIBRO_CHANNEL_INFO_MV03M* vci = NativeMethods.FindVibroChannel(m_pVibroChannelsInfo, channel);
                if (vci == null)
                {
                    continue;
                }
                // Every parameter kind of the channel is looked up by its parameter number within
                // the same record. A relative band's phase is a separate parameter with its own
                // limits.
                for (uint i = 0; i < vci->nCalcParamCount; i++)
                {
                    FillVibroParameterValue(channel, vci->pCalcParams[i].wParamNumber, &vci->pCalcParams[i].region, pStates, pValues, paramCount);
                }
                for (uint i = 0; i < vci->nBandCount; i++)
                {
                    FillVibroParameterValue(channel, vci->pBands[i].wParamNumber, &vci->pBands[i].region, pStates, pValues, paramCount);
                }
                for (uint i = 0; i < vci->nRelBandCount; i++)
                {
                    FillVibroParameterValue(channel, vci->pRelBands[i].wParamNumber, &vci->pRelBands[i].region, pStates, pValues, paramCount);
                    if (vci->pRelBands[i].wPhaseNumber != NativeMethods.NO_PHASE)
                    {
                        FillVibroParameterValue(channel, vci->pRelBands[i].wPhaseNumber, &vci->pRelBands[i].phaseRegion, pStates, pValues, paramCount);
                    }
                }
                for (uint i = 0; i < vci->nRemBandCount; i++)
                {
                    FillVibroParameterValue(channel, vci->pRemBands[i].wParamNumber, &vci->pRemBands[i].region, pStates, pValues, paramCount);
                }
            }
        }

        private unsafe void FillVibroParameterValue(ushort channel, ushort paramNumber, _REGION* region, uint* pStates, float* pValues, ushort paramCount)
        {
            // A parameter number at or past the record's count would index beyond its values
            // array, so such parameters are ignored.
            if (paramNumber >= paramCount)
            {
                return;
            }
            // The validity check gets the value, the low byte of the parameter's state, and
            // whether the parameter's region is non-empty.
            ValidityDataTypes validity = ConvertParameterValidity(pValues[paramNumber],
                (byte)GetParameterState(paramNumber, pStates), !ConverterHelpers.IsRegionEmpty(region));
            // Only readings judged Valid, which arrive here as vdNoValidity, are added; any other
            // validity leaves the tag out of this slice.
            if (validity == ValidityDataTypes.vdNoValidity)
            {
                m_TagValues.Add(VibroTag(channel, paramNumber), pValues[paramNumber]);
            }
        }

        private unsafe void FillDataFromChunkPRTC_DATA(byte* pBegin)
        {
            byte* pRecord = pBegin;
            ushort channel = 0;
            for (uint bit = 1; bit > 0; bit <<= 1)
            {
                channel++;
                if ((m_pHeaderTC->dwChannelMask & bit) != bit)
                {
                    continue;
                }
                // A speed record is 8 bytes: a 32-bit state word whose low byte is used, then the
                // float value. Example: mask 0x3 puts the records for channels 1 and 2 at offsets
                // 0 and 8.
                byte state = (byte)*(uint*)pRecord;
                float* pValue = (float*)(pRecord + 4);
                pRecord += 8;

                _TACHO_CHANNEL_INFO_MV03M* tci = NativeMethods.FindTachoChannel(m_pTachoChannelsInfo, channel);
                if (tci != null)
                {
                    // A channel that is enabled but missing from the configuration is skipped; its
                    // record has already been passed.
                    FillTachoParametersValues(channel, tci, pValue, state);
                }
            }
        }

        /// <summary>
        /// vdNoValidity marks a reading that goes into the trend; any other result drops it.
        /// </summary>
        private ValidityDataTypes ConvertParameterValidity(float value, byte state, bool isNormalized)
        {
            ValidityDataTypes validity = GetParamValidity(value, state, isNormalized);
            // Valid is folded into vdNoValidity so that callers test a single value for an
            // accepted reading; all other results pass through unchanged.
            return (validity == ValidityDataTypes.Valid) ? ValidityDataTypes.vdNoValidity : validity;
        }

        /// <summary>
        /// Reads the channel tables of the device configuration and names one tag per parameter
        /// through the converter configuration.
        /// </summary>
        public unsafe void LoadDeviceConfiguration(string deviceCfg)
        {
            // Both the adapter state and the tag table are reset, so a repeated call rebuilds the
            // tags from this configuration alone.
            Clear();
            m_TagInfoCollection.Clear();

            XmlElement root = NativeMethods.LoadConfiguration(deviceCfg);
            m_pVibroChannelsInfo = NativeMethods.LoadVibroChannelsInfo(root);
            m_pTachoChannelsInfo = NativeMethods.LoadTachoChannelsInfo(root);

            // The tables loaded above stay in the fields for the chunk readers, which look
            // channels up in them by number.
            for (uint c = 0; c < m_pVibroChannelsInfo->nCount; c++)
            {
                _VIBRO_CHANNEL_INFO_MV03M* vci = m_pVibroChannelsInfo->pChannels + c;
                ushort channel = vci->wChannelNumber;
                string pointCode = GetVibroPointCode(channel);
                int configUnitType;
                m_ConverterConfig.GetVibroPointUnitType(channel, out configUnitType);

                for (uint i = 0; i < vci->nCalcParamCount; i++)
                {
                    _CALC_PARAMETER_INFO_MV03M* pi = vci->pCalcParams + i;
                    // This is an indexer assignment, so a tag that occurs twice in the
                    // configuration keeps the TagInfoDO of its last occurrence.
                    m_TagInfoCollection[VibroTag(channel, pi->wParamNumber)] = GetWaveParamTagInfo(vci, pointCode, configUnitType, pi);
                }
                for (uint i = 0; i < vci->nBandCount; i++)
                {
                    _BAND_INFO_MV03M* bi = vci->pBands + i;
                    m_TagInfoCollection[VibroTag(channel, bi->wParamNumber)] = GetAbsBandParamTagInfo(pointCode, vci->wWaveUnitType, configUnitType, bi);
                }
                for (uint i = 0; i < vci->nRelBandCount; i++)
                {
                    _REL_BAND_INFO_MV03M* rb = vci->pRelBands + i;
                    uint bandTag = VibroTag(channel, rb->wParamNumber);
                    TagInfoDO bandInfo = GetRelBandParamTagInfo(pointCode, vci->wWaveUnitType, configUnitType, rb);
                    m_TagInfoCollection[bandTag] = bandInfo;
                    // A band with a phase gets an APF record on its TagInfoDO. The record links
                    // the band's own tag, the phase tag and the speed tag of the channel named by
                    // the band's shaft number.
                    if (rb->wPhaseNumber != NativeMethods.NO_PHASE)
                    {
                        uint phaseTag = VibroTag(channel, rb->wPhaseNumber);
                        m_TagInfoCollection[phaseTag] = GetPhaseParamTagInfo(pointCode, vci->wWaveUnitType, configUnitType, rb);
                        bandInfo.APFData = new DeviceAPFData();
                        bandInfo.APFData.BandParameterID = bandTag;
                        bandInfo.APFData.PhaseParameterID = phaseTag;
                        bandInfo.APFData.FreqParameterID = TachoTag(rb->wTachoChannelNumber);
                    }
                }
                for (uint i = 0; i < vci->nRemBandCount; i++)
                {
                    _REM_BAND_INFO_MV03M* ri = vci->pRemBands + i;
                    m_TagInfoCollection[VibroTag(channel, ri->wParamNumber)] = GetRemBandParamTagInfo(pointCode, vci->wWaveUnitType, configUnitType, ri);
                }
            }

            for (uint c = 0; c < m_pTachoChannelsInfo->nCount; c++)
            {
                _TACHO_CHANNEL_INFO_MV03M* tci = m_pTachoChannelsInfo->pChannels + c;
                m_TagInfoCollection[TachoTag(tci->wChannelNumber)] = GetTachoParamTagInfo(tci, GetTachoPointName(tci->wChannelNumber));
            }
        }

        /// <summary>
        /// Fills the trend family from the slices gathered so far: one handler per tag that
        /// received a value (in tag order), one sample per slice, and an APF link for each
        /// relative band whose phase also received values. The gathered slices are then dropped.
        /// </summary>
        public void FinalConvert(DeviceTrendFamilyCOM_DO result)
        {
            IDeviceTrendFamilyCOM_DO family = result;
            family.Clear();

            // Received flags and handler indexes are reset first, so the results of an earlier
            // call cannot leak into this one.
            foreach (TagInfoDO tagInfo in m_TagInfoCollection.Values)
            {
                tagInfo.IsValuesReceived = false;
                tagInfo.Index = -1;
            }
            // A tag counts as received if it appears in any gathered slice. Slice tags that the
            // configuration does not know are ignored here and in the passes below.
            foreach (TimeSliceDO slice in m_TagValuesCollection)
            {
                foreach (TagDataDO tagData in slice.TagData)
                {
                    TagInfoDO tagInfo;
                    if (m_TagInfoCollection.TryGetValue(tagData.TagId, out tagInfo))
                    {
                        tagInfo.IsValuesReceived = true;
                    }
                }
            }

            int handlerCount = 0;
            foreach (KeyValuePair<uint, TagInfoDO> pair in m_TagInfoCollection)
            {
                TagInfoDO tagInfo = pair.Value;
                if (!tagInfo.IsValuesReceived)
                {
                    continue;
                }
                // Handler indexes are dense over the received tags, in enumeration order. Example:
                // with tags A, B and C, where only A and C got values, A gets index 0 and C gets
                // index 1, while B keeps -1 and gets no handler.
                tagInfo.Index = handlerCount++;
                ParamRegionProperties regions = tagInfo.Regions;
                family.AddHandler(pair.Key, tagInfo.Parameter.Name, (uint)tagInfo.Parameter.ParameterValueType, (uint)tagInfo.Parameter.UnitType,
                    regions.HighAlarmLevel, regions.HaveHighAlarmLevel ? 1 : 0,
                    regions.HighWarningLevel, regions.HaveHighWarningLevel ? 1 : 0,
                    regions.LowWarningLevel, regions.HaveLowWarningLevel ? 1 : 0,
                    regions.LowAlarmLevel, regions.HaveLowAlarmLevel ? 1 : 0);
            }

            // This pass needs the indexes set above. Every known tag in a slice was marked
            // received, so its Index is never -1 here.
            foreach (TimeSliceDO slice in m_TagValuesCollection)
            {
                List<float> values = new List<float>();
                List<ushort> indexes = new List<ushort>();
                foreach (TagDataDO tagData in slice.TagData)
                {
                    TagInfoDO tagInfo;
                    if (m_TagInfoCollection.TryGetValue(tagData.TagId, out tagInfo))
                    {
                        values.Add(tagData.Data);
                        indexes.Add((ushort)tagInfo.Index);
                    }
                }
                // A slice holding only unknown tags adds no sample. Example: a slice with a value
                // only for C adds one sample with values [c] and indexes [1].
                if (values.Count > 0)
                {
                    family.AddData(slice.Time, values.ToArray(), indexes.ToArray());
                }
            }

            foreach (TagInfoDO tagInfo in m_TagInfoCollection.Values)
            {
                TagInfoDO phaseInfo;
                // The link is added only when both the band and its phase have handlers.
                if (tagInfo.IsValuesReceived && tagInfo.APFData != null
                    && m_TagInfoCollection.TryGetValue(tagInfo.APFData.PhaseParameterID, out phaseInfo) && phaseInfo.IsValuesReceived)
                {
                    family.AddAPFLink(tagInfo.APFData.BandParameterID, tagInfo.APFData.PhaseParameterID, tagInfo.APFData.FreqParameterID);
                }
            }

            result.CalcTrendValueCounts();
            // The slices are dropped only after the family has been filled; the tag table stays in
            // place for the next batch.
            m_TagValuesCollection.Clear();
        }
    }
}
