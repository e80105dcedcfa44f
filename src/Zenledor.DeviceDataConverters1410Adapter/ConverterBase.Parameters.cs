using System;
using System.Collections.Generic;
using Zenledor.AstdDeviceLib.t1410;
using Zenledor.DeviceDataConverters;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    /// <summary>
    /// What the 1410 adapters share: the device time, the parameter states and values of a
    /// vibration channel record, and the parameter properties built from the channel table of
    /// the device configuration.
    /// </summary>
    public abstract partial class ConverterBase
    {
        /// <summary>
        /// Tag of a vibration channel parameter: 20000 + (channel - 1) * 1000 + parameter number.
        /// </summary>
        protected static uint VibroTag(ushort channelNumber, ushort paramNumber)
        {
            return 20000u + (uint)(channelNumber - 1) * 1000u + paramNumber;
        }

        /// <summary>
        /// Tag of a speed channel: 205 for channel 1, 206 for channel 2, ...
        /// </summary>
        protected static uint TachoTag(ushort channelNumber)
        {
            return channelNumber + 205u - 1;
        }

        /// <summary>
        /// The device clock runs in local time; the result is a FILETIME in UTC.
        /// </summary>
        protected static unsafe long DeviceTimeToFileTime(SDateTime* dateTime)
        {
            DateTime dt = new DateTime(
                dateTime->nYear + YEAR_SHIFT,
                dateTime->nMonth + MONTH_SHIFT,
                dateTime->nDay,
                dateTime->nHour,
                dateTime->nMinute,
                dateTime->nSecond,
                dateTime->wMilliSec,
                DateTimeKind.Local);
            return dt.ToFileTimeUtc();
        }

        /// <summary>
        /// Size of one channel record in the DATA of a PRVC chunk: state register, parameter
        /// states (8 per uint) and values.
        /// </summary>
        protected static unsafe int VibroRecordSize(SHeaderVC* header)
        {
            return VibroValuesOffset(header->wParamCount) + 4 * header->wParamCount;
        }

        /// <summary>
        /// Offset of the parameter values in a channel record: after the state register and the
        /// parameter states.
        /// </summary>
        protected static int VibroValuesOffset(ushort paramCount)
        {
            return 4 + 4 * ((paramCount + 7) / 8);
        }

        /// <summary>
        /// The 4-bit state of a parameter, eight states per uint.
        /// </summary>
        protected static unsafe int GetParamState(ushort paramNumber, uint* pStates)
        {
            return (int)((pStates[paramNumber >> 3] >> ((paramNumber & 0x07) << 2)) & STATE_PIN_MASK);
        }

        /// <summary>
        /// Invalid state pin: invalid; the all-ones value: no data; a parameter with limits whose
        /// state has no pin set was not evaluated by the device; else valid.
        /// </summary>
        protected static unsafe ValidityDataTypes GetParamValidity(float value, int state, bool isNormalized)
        {
            if ((state & STATE_PIN_INVALID) == STATE_PIN_INVALID)
            {
                return ValidityDataTypes.INVALID;
            }
            if (*(uint*)&value == INVALID_PARAM_VALUE)
            {
                return ValidityDataTypes.Absent;
            }
            if (isNormalized && (state & STATE_PIN_MASK) == 0)
            {
                return ValidityDataTypes.NotValidated;
            }
            return ValidityDataTypes.Valid;
        }

        protected static EventStatusTypes GetParamEventState(int state)
        {
            if ((state & STATE_PIN_FAILURE) == STATE_PIN_FAILURE)
            {
                return EventStatusTypes.Alarm;
            }
            if ((state & STATE_PIN_WARNING) == STATE_PIN_WARNING)
            {
                return EventStatusTypes.Warning;
            }
            if ((state & STATE_PIN_NORMAL) == STATE_PIN_NORMAL)
            {
                return EventStatusTypes.Normal;
            }
            return EventStatusTypes.None;
        }

        /// <summary>
        /// A parameter measured in the signal's own unit takes the unit the point is configured
        /// with (e.g. kPa for a pressure point, which the device does not know); -1 means no
        /// configured unit.
        /// </summary>
        protected static UnitTypes CheckAndReplace_kPa(int nConfigUnitType, ushort wWaveUnitType, ushort wParamUnitType)
        {
            if (nConfigUnitType != -1 && wParamUnitType == wWaveUnitType)
            {
                return (UnitTypes)nConfigUnitType;
            }
            return (UnitTypes)wParamUnitType;
        }

        /// <summary>
        /// Names a parameter after the point configured for the channel and puts the configured
        /// unit in place of the signal unit.
        /// </summary>
        protected static void ApplyConverterConfig(ParameterProperties parameter, ITrendConverterCfg converterConfig, ushort langID,
            ushort channelNumber, ushort wWaveUnitType)
        {
            string pointCode;
            int configUnitType;
            converterConfig.GetVibroPointCode(channelNumber, out pointCode);
            converterConfig.GetVibroPointUnitType(channelNumber, out configUnitType);
            if (parameter.ParameterValueType != ValueTypes.Phase)
            {
                parameter.UnitType = CheckAndReplace_kPa(configUnitType, wWaveUnitType, (ushort)parameter.UnitType);
            }

            BandProperties band = parameter as BandProperties;
            RelBandProperties relBand = parameter as RelBandProperties;
            string tachoPointName = "";
            if (relBand != null)
            {
                converterConfig.GetTachoPointName((uint)relBand.RotationNumber, out tachoPointName);
            }
            parameter.Name = ConverterHelpers.GetVibroParamName(langID, pointCode, parameter.ParameterValueType, parameter.UnitType,
                (band == null) ? BandTypes.Undefined : band.BandType,
                (band == null) ? 0 : band.LowBandRange, (band == null) ? 0 : band.HighBandRange,
                (relBand == null) ? 0 : (uint)relBand.RotationNumber, tachoPointName,
                (relBand == null) ? 0 : relBand.Multiplier);
        }

        /// <summary>
        /// The parameters of a vibration channel in configuration order: calculated parameters,
        /// absolute bands, relative bands each followed by its phase (PhaseId is the phase's index
        /// in the list), then remainder bands with the relative bands they cut out. A parameter
        /// number at or beyond paramCount has no value in the record and is marked absent.
        /// </summary>
        protected static unsafe List<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> GetVibroParams(
            _VIBRO_CHANNEL_INFO_MV03M* vci, uint* pStates, float* pValues, ushort paramCount)
        {
            List<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> result = new List<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>>();
            Dictionary<ushort, RelBandProperties> relBands = new Dictionary<ushort, RelBandProperties>();

            for (uint i = 0; i < vci->nCalcParamCount; i++)
            {
                _CALC_PARAMETER_INFO_MV03M* pi = vci->pCalcParams + i;
                result.Add(new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>(MakeCalcParamProperties(vci, pi),
                    GetParamValue(pi->wParamNumber, &pi->region, pStates, pValues, paramCount)));
            }
            for (uint i = 0; i < vci->nBandCount; i++)
            {
                _BAND_INFO_MV03M* bi = vci->pBands + i;
                result.Add(new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>(MakeBandProperties(bi),
                    GetParamValue(bi->wParamNumber, &bi->region, pStates, pValues, paramCount)));
            }
            for (uint i = 0; i < vci->nRelBandCount; i++)
            {
                _REL_BAND_INFO_MV03M* rb = vci->pRelBands + i;
                RelBandProperties relBand = MakeRelBandProperties(rb);
                relBands[rb->wParamNumber] = relBand;
                result.Add(new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>(relBand,
                    GetParamValue(rb->wParamNumber, &rb->region, pStates, pValues, paramCount)));
                if (rb->wPhaseNumber != NativeMethods.NO_PHASE)
                {
                    relBand.PhaseId = result.Count;
                    result.Add(new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>(MakePhaseProperties(rb),
                        GetParamValue(rb->wPhaseNumber, &rb->phaseRegion, pStates, pValues, paramCount)));
                }
            }
            for (uint i = 0; i < vci->nRemBandCount; i++)
            {
                _REM_BAND_INFO_MV03M* ri = vci->pRemBands + i;
                RemBandProperties remBand = MakeRemBandProperties(ri);
                for (int k = 0; k < ri->nRelBandCount; k++)
                {
                    RelBandProperties relBand;
                    if (relBands.TryGetValue(ri->wRelBandNumbers[k], out relBand))
                    {
                        remBand.AddRelBand(relBand);
                    }
                }
                result.Add(new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>(remBand,
                    GetParamValue(ri->wParamNumber, &ri->region, pStates, pValues, paramCount)));
            }
            return result;
        }

        /// <summary>
        /// The properties of the configured parameter with this number, or null when the channel
        /// has none.
        /// </summary>
        protected static unsafe ParameterProperties GetVibroParamProperties(_VIBRO_CHANNEL_INFO_MV03M* vci, ushort paramNumber)
        {
            for (uint i = 0; i < vci->nCalcParamCount; i++)
            {
                if (vci->pCalcParams[i].wParamNumber == paramNumber)
                    return MakeCalcParamProperties(vci, vci->pCalcParams + i);
            }
            for (uint i = 0; i < vci->nBandCount; i++)
            {
                if (vci->pBands[i].wParamNumber == paramNumber)
                    return MakeBandProperties(vci->pBands + i);
            }
            for (uint i = 0; i < vci->nRelBandCount; i++)
            {
                if (vci->pRelBands[i].wParamNumber == paramNumber)
                    return MakeRelBandProperties(vci->pRelBands + i);
                if (vci->pRelBands[i].wPhaseNumber == paramNumber)
                    return MakePhaseProperties(vci->pRelBands + i);
            }
            for (uint i = 0; i < vci->nRemBandCount; i++)
            {
                _REM_BAND_INFO_MV03M* ri = vci->pRemBands + i;
                if (ri->wParamNumber == paramNumber)
                {
                    RemBandProperties remBand = MakeRemBandProperties(ri);
                    for (int k = 0; k < ri->nRelBandCount; k++)
                    {
                        for (uint j = 0; j < vci->nRelBandCount; j++)
                        {
                            if (vci->pRelBands[j].wParamNumber == ri->wRelBandNumbers[k])
                                remBand.AddRelBand(MakeRelBandProperties(vci->pRelBands + j));
                        }
                    }
                    return remBand;
                }
            }
            return null;
        }

        private static unsafe OnlineDeviceParamDO GetParamValue(ushort paramNumber, _REGION* region, uint* pStates, float* pValues, ushort paramCount)
        {
            OnlineDeviceParamDO param = new OnlineDeviceParamDO();
            if (paramNumber >= paramCount)
            {
                param.Validity = ValidityDataTypes.Absent;
                return param;
            }
            int state = GetParamState(paramNumber, pStates);
            param.Value = pValues[paramNumber];
            param.Validity = GetParamValidity(param.Value, state, !ConverterHelpers.IsRegionEmpty(region));
            param.State = GetParamEventState(state);
            return param;
        }

        private static unsafe ParameterProperties MakeCalcParamProperties(_VIBRO_CHANNEL_INFO_MV03M* vci, _CALC_PARAMETER_INFO_MV03M* pi)
        {
            ParameterProperties parameter = new ParameterProperties();
            parameter.OrderNumer = pi->wParamNumber;
            parameter.ParameterValueType = (ValueTypes)pi->nParamType;
            parameter.UnitType = (UnitTypes)vci->wWaveUnitType;
            return parameter;
        }

        private static unsafe BandProperties MakeBandProperties(_BAND_INFO_MV03M* bi)
        {
            BandProperties band = new BandProperties();
            band.OrderNumer = bi->wParamNumber;
            band.ParameterValueType = (ValueTypes)bi->nParamType;
            band.UnitType = (UnitTypes)bi->wParamUnitType;
            band.BandType = BandTypes.Absolute;
            band.LowBandRange = bi->fBegFrequency;
            band.HighBandRange = bi->fEndFrequency;
            return band;
        }

        private static unsafe RelBandProperties MakeRelBandProperties(_REL_BAND_INFO_MV03M* rb)
        {
            RelBandProperties band = new RelBandProperties();
            band.OrderNumer = rb->wParamNumber;
            band.ParameterValueType = (ValueTypes)rb->nParamType;
            band.UnitType = (UnitTypes)rb->wParamUnitType;
            band.BandType = (BandTypes)rb->nBandType;
            band.LowBandRange = rb->fRelBegin;
            band.HighBandRange = rb->fRelEnd;
            band.Multiplier = rb->fBNumber;
            band.RotationNumber = rb->wTachoChannelNumber;
            band.PhaseId = -1;
            return band;
        }

        private static unsafe ParameterProperties MakePhaseProperties(_REL_BAND_INFO_MV03M* rb)
        {
            ParameterProperties phase = new ParameterProperties();
            phase.OrderNumer = rb->wPhaseNumber;
            phase.ParameterValueType = ValueTypes.Phase;
            phase.UnitType = UnitTypes.UnitTypeDegree;
            return phase;
        }

        private static unsafe RemBandProperties MakeRemBandProperties(_REM_BAND_INFO_MV03M* ri)
        {
            RemBandProperties band = new RemBandProperties();
            band.OrderNumer = ri->wParamNumber;
            band.ParameterValueType = (ValueTypes)ri->nParamType;
            band.UnitType = (UnitTypes)ri->wParamUnitType;
            band.BandType = BandTypes.Remainder;
            band.LowBandRange = ri->fRelBegin;
            band.HighBandRange = ri->fRelEnd;
            return band;
        }
    }
}
