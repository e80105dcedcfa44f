/*
 * Converts one frame into a ParamsED object: Convert binds the target, runs the chunk walk and
 * afterwards hands over the bad channel mask that the vibration records built up. Vibration
 * records keep their configured parameters, named and given configured units when m_Is_kPa is set;
 * speed records become single parameter values. Both record walks follow the channel mask of a
 * header that its header chunk must have set beforehand, and look channels up in the tables from
 * LoadDeviceConfiguration.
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
    /// Second half of the parameters adapter: device time (BPRM), channel parameters (PRVC) and
    /// speeds (PRTC) of a frame go into the ParamsED object; vibration channels whose state
    /// register is invalid make up the bad channel mask (bit n-1 for channel n).
    /// </summary>
    public partial class ConverterParamsEDAdapter
    {
        public unsafe void Convert(IntPtr data, uint dataSize, ParamsED_DO result)
        {
            m_DataObject = result;
            Initialize();
            // Runs before the mask is handed over, since FillDataFromChunkPRVC_DATA ORs bad
            // channels into it along the way.
            Process((byte*)data.ToPointer(), dataSize);
            ((IAstdDevParamsED_DO)m_DataObject).setBadChannelMask(m_BadChannelMask);
        }

        private unsafe void FillDeviceTimeData(byte* pBegin)
        {
            ((IAstdDevParamsED_DO)m_DataObject).setTime(DeviceTimeToFileTime((SDateTime*)pBegin));
        }

        private unsafe void FillDataFromChunkPRVC(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRVC;
            // Kept for FillDataFromChunkPRVC_DATA, which reads the mask and parameter count
            // through this pointer into the input buffer.
            m_pHeaderVC = (SHeaderVC*)pBegin;
        }

        private unsafe void FillDataFromChunkPRVC_DATA(byte* pBegin)
        {
            byte* pRecord = pBegin;
            int recordSize = VibroRecordSize(m_pHeaderVC);
            ushort paramCount = m_pHeaderVC->wParamCount;
            ushort channel = 0;
            // Bit n-1 stands for channel n; the bit turns 0 after 32 shifts, ending the walk at
            // channel 32.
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
                // Advanced before the checks below, so skipping an unconfigured channel keeps the
                // next record aligned.
                pRecord += recordSize;

                if (IsChannelInvalid(state))
                {
                    // E.g. bad channels 2 and 5 set bits 2 and 16, a mask of 18.
                    m_BadChannelMask |= bit;
                }
                _VIBRO_CHANNEL_INFO_MV03M* vci = NativeMethods.FindVibroChannel(m_pVibroChannelsInfo, channel);
                if (vci == null)
                {
                    continue;
                }
                // A new object per frame replaces any earlier one for this channel.
                OnlineDeviceEDVibroChannelDO channelDO = new OnlineDeviceEDVibroChannelDO();
                List<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> parameters = GetVibroParams(vci, pStates, pValues, paramCount);
                // Names and configured units are applied only with this flag; otherwise parameters
                // keep the units from the channel table.
                if (m_Is_kPa)
                {
                    foreach (KeyValuePair<ParameterProperties, OnlineDeviceParamDO> pair in parameters)
                    {
                        ApplyConverterConfig(pair.Key, m_ConverterConfig, m_LangID, channel, vci->wWaveUnitType);
                    }
                }
                channelDO.Params = parameters;
                m_DataObject.VibroChannels[channel] = channelDO;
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
                // An 8-byte record: a uint state register, of which the low byte is kept, and the
                // float speed.
                byte state = (byte)*(uint*)pRecord;
                float value = *(float*)(pRecord + 4);
                pRecord += 8;

                _TACHO_CHANNEL_INFO_MV03M* tci = NativeMethods.FindTachoChannel(m_pTachoChannelsInfo, channel);
                OnlineDeviceParamDO param = new OnlineDeviceParamDO();
                param.Value = value;
                // Limits count only for a configured channel with at least one limit set;
                // otherwise an unevaluated state cannot make the value NotValidated.
                param.Validity = GetParamValidity(value, state, tci != null && !ConverterHelpers.IsRegionEmpty(&tci->region));
                param.State = GetParamEventState(state);
                m_DataObject.TachoChannels[channel] = param;
            }
        }

        /// <summary>
        /// The machine state from the state register: invalid, failure, warning, normal pins in
        /// that order of precedence; no pin set gives Undefined.
        /// </summary>
        private MachineStateTypes GetMachineState(byte reg)
        {
            // Invalid comes first, so an invalid register gives Unknown even if other pins are
            // set.
            if (IsChannelInvalid(reg))
            {
                return MachineStateTypes.Unknown;
            }
            if ((reg & STATE_PIN_FAILURE) == STATE_PIN_FAILURE)
            {
                return MachineStateTypes.MachineStateTypeCritical;
            }
            if ((reg & STATE_PIN_WARNING) == STATE_PIN_WARNING)
            {
                return MachineStateTypes.MachineStateTypeSerious;
            }
            if ((reg & STATE_PIN_NORMAL) == STATE_PIN_NORMAL)
            {
                return MachineStateTypes.MachineStateTypeFair;
            }
            return MachineStateTypes.Undefined;
        }

        public unsafe void LoadDeviceConfiguration(string deviceCfg)
        {
            Clear();
            XmlElement root = NativeMethods.LoadConfiguration(deviceCfg);
            m_pVibroChannelsInfo = NativeMethods.LoadVibroChannelsInfo(root);
            m_pTachoChannelsInfo = NativeMethods.LoadTachoChannelsInfo(root);
        }
    }
}
