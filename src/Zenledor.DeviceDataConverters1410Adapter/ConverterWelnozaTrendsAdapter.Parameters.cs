/*
 * Turns slow trend records into per-channel series and loads the channel tables those series are
 * checked against. FillVibroParameters and FillTachoChannel read one SParamSlow record by index
 * from m_pWelnozaTrendParam, find or create the channel's entry in m_DataObject, and pass the
 * record to AddValues. The vibration and speed channel lookups and the limits flags they use come
 * from the native tables and link dictionaries that LoadDeviceConfiguration fills. Both link
 * dictionaries share keys built by LinkKey.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zenledor.AstdDeviceLib.t1410;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    using T_TREND_NUMBER = System.UInt32;

    /// <summary>
    /// Second half of the slow trends adapter: each SParamSlow entry appends its minimum, maximum
    /// and validity to the series of its vibration parameter or speed channel.
    /// </summary>
    public partial class ConverterWelnozaTrendsAdapter
    {
        /// <summary>
        /// Key of a channel parameter in the link tables: channel number in the high word,
        /// parameter number in the low word.
        /// </summary>
        private static UInt64 LinkKey(ushort channelNum, ushort paramNumber)
        {
            // Because the parameter number fits in the low 16 bits, each channel and parameter
            // pair gets its own key. For example, channel 3 and parameter 7 give 3 << 16 = 196608,
            // OR 7 = 196615.
            return ((UInt64)channelNum << 16) | paramNumber;
        }

        /// <summary>
        /// A parameter seen for the first time is added with the properties of the configured
        /// parameter of that number (named through the converter configuration when there is
        /// one); a parameter the configuration lacks keeps only its number.
        /// </summary>
        private unsafe void FillVibroParameters(ushort channelNum, uint paramNum)
        {
            // paramNum is a record index, so the pointer moves by whole SParamSlow records.
            SParamSlow* param = m_pWelnozaTrendParam + paramNum;
            ushort paramNumber = param->Parameter;

            OnlineDeviceWelnozaTrendsVibroChannelDO channelDO;
            if (!m_DataObject.VibroChannels.TryGetValue(channelNum, out channelDO))
            {
                channelDO = new OnlineDeviceWelnozaTrendsVibroChannelDO();
                m_DataObject.VibroChannels.Add(channelNum, channelDO);
            }

            // ParameterNumbers and Params grow together, so an index into one is valid in the
            // other.
            int index = channelDO.ParameterNumbers.IndexOf(paramNumber);
            if (index == -1)
            {
                ParameterProperties properties = null;
                _VIBRO_CHANNEL_INFO_MV03M* vci = NativeMethods.FindVibroChannel(m_pVibroChannelsInfo, channelNum);
                if (vci != null)
                {
                    properties = GetVibroParamProperties(vci, paramNumber);
                    // The converter configuration is applied only when m_Is_kPa is set.
                    if (properties != null && m_Is_kPa)
                    {
                        ApplyConverterConfig(properties, m_ConverterConfig, m_LangID, channelNum, vci->wWaveUnitType);
                    }
                }
                // Properties stay null when the channel is not configured or has no parameter of
                // this number.
                if (properties == null)
                {
                    properties = new ParameterProperties();
                    properties.OrderNumer = paramNumber;
                }
                // The count is taken before Add, so it is the index of the entry added next.
                index = channelDO.Params.Count;
                channelDO.Params.Add(new KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>(properties, new OnlineDeviceWelnozaTrendParamMeanDO()));
                channelDO.ParameterNumbers.Add(paramNumber);
            }

            bool isNormalized;
            // TryGetValue leaves false for a pair that was never linked, so such a parameter
            // counts as having no limits.
            m_LinkDataAndRegionsExist.TryGetValue(LinkKey(channelNum, paramNumber), out isNormalized);
            AddValues(channelDO.Params[index].Value, param, isNormalized);
        }

        private unsafe void FillTachoChannel(ushort channelNum, uint paramNum)
        {
            SParamSlow* param = m_pWelnozaTrendParam + paramNum;

            OnlineDeviceWelnozaTrendParamMeanDO channelDO;
            if (!m_DataObject.TachoChannels.TryGetValue(channelNum, out channelDO))
            {
                channelDO = new OnlineDeviceWelnozaTrendParamMeanDO();
                m_DataObject.TachoChannels.Add(channelNum, channelDO);
            }
            _TACHO_CHANNEL_INFO_MV03M* tci = NativeMethods.FindTachoChannel(m_pTachoChannelsInfo, channelNum);
            // A speed channel counts as normalized only when it is configured and its region is
            // not empty.
            AddValues(channelDO, param, tci != null && !ConverterHelpers.IsRegionEmpty(&tci->region));
        }

        private static unsafe void AddValues(OnlineDeviceWelnozaTrendParamMeanDO series, SParamSlow* param, bool isNormalized)
        {
            series.MinValues.Add(param->MinValue);
            series.MaxValues.Add(param->MaxValue);
            // Validity is judged on the maximum value, not the minimum.
            series.Validities.Add((byte)GetParamValidity(param->MaxValue, (int)param->State, isNormalized));
        }

        /// <summary>
        /// Reads the channel tables and notes, for each configured vibration parameter, its
        /// trend number (configuration order) and whether it has limits.
        /// </summary>
        public unsafe void LoadDeviceConfiguration(string deviceCfg)
        {
            // The previous native tables are freed and both link tables are emptied, so nothing
            // from an earlier configuration remains.
            Clear();
            m_LinkDataAndRTWelnozaTrends.Clear();
            m_LinkDataAndRegionsExist.Clear();

            XmlElement root = NativeMethods.LoadConfiguration(deviceCfg);
            m_pVibroChannelsInfo = NativeMethods.LoadVibroChannelsInfo(root);
            m_pTachoChannelsInfo = NativeMethods.LoadTachoChannelsInfo(root);

            // Trend numbers run across all channels in configuration order: calculated parameters,
            // bands, relative bands (each followed by its phase, if it has one), then remaining
            // bands. For example, a first channel with two calculated parameters and one band uses
            // 0, 1 and 2, and the next channel starts at 3.
            T_TREND_NUMBER trendNumber = 0;
            for (uint c = 0; c < m_pVibroChannelsInfo->nCount; c++)
            {
                _VIBRO_CHANNEL_INFO_MV03M* vci = m_pVibroChannelsInfo->pChannels + c;
                for (uint i = 0; i < vci->nCalcParamCount; i++)
                    LinkParameter(vci->wChannelNumber, vci->pCalcParams[i].wParamNumber, &vci->pCalcParams[i].region, trendNumber++);
                for (uint i = 0; i < vci->nBandCount; i++)
                    LinkParameter(vci->wChannelNumber, vci->pBands[i].wParamNumber, &vci->pBands[i].region, trendNumber++);
                for (uint i = 0; i < vci->nRelBandCount; i++)
                {
                    LinkParameter(vci->wChannelNumber, vci->pRelBands[i].wParamNumber, &vci->pRelBands[i].region, trendNumber++);
                    // A phase gets its own trend number and limits only when the band names a
                    // phase number.
                    if (vci->pRelBands[i].wPhaseNumber != NativeMethods.NO_PHASE)
                        LinkParameter(vci->wChannelNumber, vci->pRelBands[i].wPhaseNumber, &vci->pRelBands[i].phaseRegion, trendNumber++);
                }
                for (uint i = 0; i < vci->nRemBandCount; i++)
                    LinkParameter(vci->wChannelNumber, vci->pRemBands[i].wParamNumber, &vci->pRemBands[i].region, trendNumber++);
            }
        }

        private unsafe void LinkParameter(ushort channelNum, ushort paramNumber, _REGION* region, T_TREND_NUMBER trendNumber)
        {
            // When a pair appears twice, the later trend number and limits flag replace the
            // earlier ones.
            m_LinkDataAndRTWelnozaTrends[LinkKey(channelNum, paramNumber)] = trendNumber;
            m_LinkDataAndRegionsExist[LinkKey(channelNum, paramNumber)] = !ConverterHelpers.IsRegionEmpty(region);
        }
    }
}
