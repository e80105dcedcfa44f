/*
 * Turns the chunks of an inspection frame into the inspection object. The PRVC and PRTC header
 * chunks only keep a pointer to their header, and the data chunk that follows reads its channel
 * mask and counts through it, so each header must be handled before its data. Waveforms and speed
 * marks are copied into arrays keyed by channel number, and parameter and speed records are walked
 * channel by channel along the mask. The channel tables from LoadDeviceConfiguration supply
 * parameter layouts and speed units.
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
    /// Second half of the orbit adapter: waveforms (WAVE), speed marks (TAXO), speed values
    /// (PRTC) and channel parameters (PRVC) of an inspection frame go into the inspection object.
    /// </summary>
    public partial class ConverterOrbitAdapter
    {
        private unsafe void FillDataFromChunkPRVC(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRVC;
            // Pointer into the input buffer, kept for FillDataFromChunkPRVC_DATA; the buffer must
            // stay valid until that chunk is read.
            m_pHeaderVC = (SHeaderVC*)pBegin;
        }

        private unsafe void FillDataFromChunkPRTC(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRTC;
            m_pHeaderTC = (SHeaderTC*)pBegin;
        }

        /// <summary>
        /// The samples become values of the channel's unit (A * sample + B); the wave properties
        /// take the sample count, the unit and the configured frequency range.
        /// </summary>
        private unsafe void FillDataFromChunkWAVE_DATA(byte* pBegin)
        {
            ushort channel = m_pVibroHeader->wChannelNumber;
            float koeffA = m_pVibroHeader->fKoeffA;
            float koeffB = m_pVibroHeader->fKoeffB;
            // Samples are 16-bit signed; e.g. with A = 0.01 and B = -0.5, a sample of 100 gives
            // 0.5.
            short* pSamples = (short*)pBegin;
            // The count comes from the waveform header that m_pVibroHeader must already point at.
            float[] wave = new float[m_pVibroHeader->dwSampleCount];
            for (int i = 0; i < wave.Length; i++)
            {
                wave[i] = koeffA * pSamples[i] + koeffB;
            }
            m_DataObject.Wave[channel] = wave;

            OnlineDeviceInspVibroChannelDO channelDO = GetVibroChannel(channel);
            channelDO.KoeffA = koeffA;
            channelDO.KoeffB = koeffB;
            channelDO.WaveProps.Samples = wave.Length;
            channelDO.WaveProps.UnitType = (UnitTypes)m_pVibroHeader->wUnitType;
            if (m_pWaveSettings != null)
            {
                channelDO.WaveProps.LowFrequency = m_pWaveSettings->fMin;
                channelDO.WaveProps.HighFrequency = m_pWaveSettings->fMax;
            }
        }

        private unsafe void FillDataFromChunkTAXO_DATA(byte* pBegin)
        {
            ushort channel = m_pTachoHeader->wChannelNumber;
            uint[] marks = new uint[m_pTachoHeader->dwMarkCount];
            uint* pMarks = (uint*)pBegin;
            for (int i = 0; i < marks.Length; i++)
            {
                marks[i] = pMarks[i];
            }
            m_DataObject.SyncWave[channel] = new SyncWaveData(m_pTachoHeader->dwResolution, marks);
            m_DataObject.RotationFrequencies[channel] = m_pTachoHeader->fRotationFrequency;
            m_DataObject.TachoChannelUnitTypes[channel] = (UnitTypes)m_pTachoHeader->wUnitType;
        }

        /// <summary>
        /// A channel whose state register is invalid loses its valid state.
        /// </summary>
        private unsafe void FillDataFromChunkPRTC_DATA(byte* pBegin)
        {
            byte* pRecord = pBegin;
            ushort channel = 0;
            // The bit walks 1, 2, 4 ... and becomes 0 after the 32nd shift, so channels 1 to 32
            // are checked; bit n-1 stands for channel n.
            for (uint bit = 1; bit > 0; bit <<= 1)
            {
                channel++;
                if ((m_pHeaderTC->dwChannelMask & bit) != bit)
                {
                    // Only channels in the mask have a record, so the record pointer is not
                    // advanced for skipped ones.
                    continue;
                }
                // Each record is 8 bytes: a uint state register, of which the low byte is kept,
                // then the float speed.
                byte state = (byte)*(uint*)pRecord;
                float value = *(float*)(pRecord + 4);
                pRecord += 8;

                _TACHO_CHANNEL_INFO_MV03M* tci = NativeMethods.FindTachoChannel(m_pTachoChannelsInfo, channel);
                m_DataObject.RotationFrequencies[channel] = value;
                m_DataObject.TachoChannelUnitTypes[channel] = (tci != null) ? (UnitTypes)tci->wTachoUnitType : UnitTypes.Hertz;
                // Only a state that is already present is overwritten; no new entry is made.
                if (IsChannelInvalid(state) && m_DataObject.TachoChannelStates.ContainsKey(channel))
                {
                    m_DataObject.TachoChannelStates[channel] = ChannelStateTypes.Undefined;
                }
            }
        }

        private unsafe void FillDataFromChunkPRVC_DATA(byte* pBegin)
        {
            byte* pRecord = pBegin;
            // E.g. with 10 parameters the states take (10+7)/8 = 2 uints, values start at 4 + 8 =
            // 12 and the record is 12 + 40 = 52 bytes.
            int recordSize = VibroRecordSize(m_pHeaderVC);
            ushort paramCount = m_pHeaderVC->wParamCount;
            ushort channel = 0;
            for (uint bit = 1; bit > 0; bit <<= 1)
            {
                channel++;
                if ((m_pHeaderVC->dwChannelMask & bit) != bit)
                {
                    continue;
                }
                byte state = (byte)*(uint*)pRecord;
                uint* pStates = (uint*)(pRecord + 4);
                float* pValues = (float*)(pRecord + VibroValuesOffset(paramCount));
                // Advanced before any check, so the next channel in the mask reads from its own
                // record.
                pRecord += recordSize;

                if (IsChannelInvalid(state) && m_DataObject.VibroChannelStates.ContainsKey(channel))
                {
                    m_DataObject.VibroChannelStates[channel] = ChannelStateTypes.Undefined;
                }
                _VIBRO_CHANNEL_INFO_MV03M* vci = NativeMethods.FindVibroChannel(m_pVibroChannelsInfo, channel);
                OnlineDeviceInspVibroChannelDO channelDO = GetVibroChannel(channel);
                // Without a configured channel the record is stepped over but no parameters are
                // set.
                if (vci != null)
                {
                    channelDO.Params = GetVibroParams(vci, pStates, pValues, paramCount);
                }
            }
        }

        private OnlineDeviceInspVibroChannelDO GetVibroChannel(ushort channel)
        {
            OnlineDeviceInspVibroChannelDO channelDO;
            // Get-or-create, so the WAVE and PRVC data of one channel fill one object in either
            // order.
            if (!m_DataObject.VibroChannels.TryGetValue(channel, out channelDO))
            {
                channelDO = new OnlineDeviceInspVibroChannelDO();
                m_DataObject.VibroChannels.Add(channel, channelDO);
            }
            return channelDO;
        }

        public unsafe void LoadDeviceConfiguration(string deviceCfg)
        {
            Clear();
            // The channel tables and wave settings loaded here are what the FindVibroChannel and
            // FindTachoChannel lookups and the waveform frequency range read.
            XmlElement root = NativeMethods.LoadConfiguration(deviceCfg);
            m_pVibroChannelsInfo = NativeMethods.LoadVibroChannelsInfo(root);
            m_pTachoChannelsInfo = NativeMethods.LoadTachoChannelsInfo(root);
            m_pWaveSettings = NativeMethods.LoadWaveSettings(root);
        }
    }
}
