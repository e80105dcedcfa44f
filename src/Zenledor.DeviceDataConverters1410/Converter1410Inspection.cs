/*
 * Turns raw online inspection data into an Astd3DataFiles device data tree. Initialize stores the
 * caller's IDeviceData and initializes an internal Converter1410Orbit with this class's own
 * OnlineDeviceInspectionDO, so each Convert call lets the orbit converter decode blocks into that
 * shared object. FinalConvert then copies header fields and walks the valid vibration and tacho
 * channels, creating waves, synchro waves, bands, calculated parameters and tacho channel records
 * in the device data. Initialize must run before Convert and FinalConvert, since both rely on
 * objects it sets.
 */
using System;
using System.Collections.Generic;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.DeviceDataConverters;
using Zenledor.DeviceDataConverters1410Adapter;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;

namespace Zenledor.DeviceDataConverters1410
{
    public class Converter1410Inspection : IAstdDevConverter, IInspectionConverterInit, IDisposable
    {
        /// <summary>
        /// Decodes the raw blocks and fills m_DataObject, because Initialize passes that object to
        /// it.
        /// </summary>
        private readonly Converter1410Orbit m_Converter1410Orbit;
        /// <summary>
        /// Intermediate decoded inspection, created once per instance and reused across
        /// conversions; FinalConvert reads everything from it.
        /// </summary>
        private readonly OnlineDeviceInspectionDO m_DataObject;
        /// <summary>
        /// Output tree supplied by the caller through Initialize; FinalConvert writes into it, and
        /// it stays null until Initialize runs.
        /// </summary>
        private Astd3DataFiles.IDeviceData m_DeviceData;
        private bool m_Disposed;

        public Converter1410Inspection(uint deviceNumber, string channels)
        {
            m_DataObject = new OnlineDeviceInspectionDO();
            m_Converter1410Orbit = new Converter1410Orbit(deviceNumber, channels);
        }

        ~Converter1410Inspection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: the orbit converter is disposed only on an explicit Dispose,
        /// not from the finalizer, and the flag turns repeated calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            if (disposing)
            {
                m_Converter1410Orbit.Dispose();
            }

            m_Disposed = true;
        }

        void IAstdDevConverter.Convert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out byte pbPercent)
        {
            ((IAstdDevConverter)m_Converter1410Orbit).Convert(dwNumBlocks, ref pDataBlocks, out pbPercent);
        }

        void IAstdDevConverter.FinalConvert(uint dwNumBlocks, ref OnlineDevices.tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
        {
            // The result is written into m_DeviceData rather than returned, so the out object is
            // null.
            ppvObject = null;
            m_DeviceData.DeviceType = m_DataObject.DeviceType;
            m_DeviceData.MachineRegimeType = m_DataObject.MachineRegime;
            // Begin and end inspection times both take the single timestamp of the decoded
            // inspection.
            m_DeviceData.BeginInspectionTime = m_DataObject.DateTime;
            m_DeviceData.EndInspectionTime = m_DataObject.DateTime;
            // Vibration channels are built first; tacho channels are added afterwards.
            SetVibroChannels();
            SetTachoChannels();
        }

        void IAstdDevConverter.Reset()
        {
        }

        /// <summary>
        /// Adds one signal entry per parameter of a vibration channel, skipping parameters whose
        /// value type is undefined. Band properties become a remainder band, a relative band or a
        /// plain band depending on their runtime type; any other parameter becomes a calculated
        /// parameter. Each entry gets the inspection timestamp, the value and its validity.
        /// </summary>
        private void SetVibroParameters(ISignal signal, IList<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> parameters)
        {
            foreach (KeyValuePair<ParameterProperties, OnlineDeviceParamDO> pair in parameters)
            {
                if (pair.Key.ParameterValueType != ValueTypes.E_VALUE_TYPE_UNDEFINED)
                {
                    BandProperties bandProperties = pair.Key as BandProperties;

                    if (bandProperties != null)
                    {
                        IBandData bandData = null;
                        RemBandProperties remBandProperties = bandProperties as RemBandProperties;
                        if (remBandProperties != null)
                        {
                            // A remainder band copies every related relative band definition into
                            // its own list; for example RelBandCount 2 yields two
                            // AddNewRelBandProperties entries, each with its tacho number,
                            // multiplier, range and value type.
                            IRemainderBandData remainderBandData = signal.CreateNewRemainderBand();
                            for (int i = 0; i < remBandProperties.RelBandCount; i++)
                            {
                                RelBandProperties relBandProps = remBandProperties.GetRelBand(i);
                                IRelativeBandProperties relativeBandData = remainderBandData.AddNewRelBandProperties();
                                // The rotation number is narrowed to ushort to serve as the tacho
                                // channel number.
                                relativeBandData.TachoChannelNumber = (ushort)relBandProps.RotationNumber;
                                relativeBandData.RelProperties.Multiplier = relBandProps.Multiplier;
                                relativeBandData.RelProperties.LowBandRange = relBandProps.LowBandRange;
                                relativeBandData.RelProperties.HighBandRange = relBandProps.HighBandRange;
                                relativeBandData.RelProperties.ParameterValueType = relBandProps.ParameterValueType;
                            }
                            bandData = remainderBandData;
                        }

                        RelBandProperties relBandProperties = bandProperties as RelBandProperties;
                        if (relBandProperties != null)
                        {
                            IRelativeBandData relativeBandData = signal.CreateNewRelativeBand();
                            relativeBandData.RelProperties.Multiplier = relBandProperties.Multiplier;
                            relativeBandData.TachoChannelNumber = (ushort)relBandProperties.RotationNumber;
                            // PhaseId is an index into this same parameter list, and a negative
                            // value means the band has no phase; for example PhaseId 3 reads
                            // parameters[3].Value, which is attached only when that entry is
                            // present.
                            if (relBandProperties.PhaseId >= 0)
                            {
                                KeyValuePair<ParameterProperties, OnlineDeviceParamDO> phaseData = parameters[relBandProperties.PhaseId];
                                if (phaseData.Value.Validity != ValidityDataTypes.E_VALIDITY_DATA_TYPE_NOT_PRESENT)
                                {
                                    OnlineDeviceParamDO phaseDO = parameters[relBandProperties.PhaseId].Value;
                                    ICalcParameterData calcParametrData = relativeBandData.CreatePhase();
                                    calcParametrData.Value = phaseDO.Value;
                                    calcParametrData.Validity = phaseDO.Validity;
                                }
                            }

                            bandData = relativeBandData;
                        }

                        // Neither cast matched, so the band is stored as a plain band.
                        if (bandData == null)
                        {
                            bandData = signal.CreateNewBand();
                        }

                        bandData.MeasurementTime = m_DataObject.DateTime;
                        bandData.Value = pair.Value.Value;
                        bandData.Validity = pair.Value.Validity;
                        // Common band fields are written after the specific kind was created, so
                        // all three kinds receive the same band type, range, value type and unit.
                        BandProperties properties = bandData.Properties;
                        properties.BandType = bandProperties.BandType;
                        properties.LowBandRange = bandProperties.LowBandRange;
                        properties.HighBandRange = bandProperties.HighBandRange;
                        properties.ParameterValueType = pair.Key.ParameterValueType;
                        properties.UnitType = pair.Key.UnitType;
                    }
                    else
                    {
                        // For a non-band parameter the value type selects the calculated
                        // parameter, and the whole properties object is attached as is.
                        ICalcParameterData calcParametrData = signal.CreateCalcParameter(pair.Key.ParameterValueType);
                        calcParametrData.MeasurementTime = m_DataObject.DateTime;
                        calcParametrData.Value = pair.Value.Value;
                        calcParametrData.Validity = pair.Value.Validity;
                        calcParametrData.Properties = pair.Key;
                    }
                }
            }
        }

        /// <summary>
        /// Creates one vibration channel per channel whose state is valid; channels in any other
        /// state are left out, and VibroChannels is indexed by that key with no presence check.
        /// </summary>
        private void SetVibroChannels()
        {
            foreach (KeyValuePair<ushort, ChannelStateTypes> pair in m_DataObject.VibroChannelStates)
            {
                if (pair.Value == ChannelStateTypes.E_CHANNEL_STATE_VALID)
                {
                    IVibroChannelData vibroChannelData = m_DeviceData.CreateNewVibroChannel();
                    vibroChannelData.Properties.OrderNumer = pair.Key;

                    OnlineDeviceInspVibroChannelDO deviceInspVibroChannelDO = m_DataObject.VibroChannels[pair.Key];

                    ISignal signal = vibroChannelData.Signal;
                    // The channel signal is used as a wave here and is also passed on to
                    // SetVibroParameters.
                    var wave = (IWave)signal;
                    wave.Properties = deviceInspVibroChannelDO.WaveProps;
                    wave.MeasurementTime = m_DataObject.DateTime;
                    // KoeffA and KoeffB become the wave's A and B coefficients.
                    wave.Data.A = deviceInspVibroChannelDO.KoeffA;
                    wave.Data.B = deviceInspVibroChannelDO.KoeffB;

                    float[] floatData;
                    // Samples are optional; a channel with no entry in Wave keeps its properties
                    // and coefficients but gets no float data.
                    if (m_DataObject.Wave.TryGetValue(pair.Key, out floatData))
                    {
                        wave.Data.AsFloat = floatData;
                    }

                    // Every synchro wave whose tacho channel is valid is referenced from this
                    // vibration wave, and new synchro wave objects are created per vibration
                    // channel: with two valid vibration channels and one valid tacho, two are
                    // created here. A tacho key missing from TachoChannelStates is skipped.
                    foreach (KeyValuePair<ushort, SyncWaveData> syncWavePair in m_DataObject.SyncWave)
                    {
                        ChannelStateTypes tachoState;
                        if (m_DataObject.TachoChannelStates.TryGetValue(syncWavePair.Key, out tachoState)
                            && tachoState == ChannelStateTypes.E_CHANNEL_STATE_VALID)
                        {
                            ISynchroWave synchroWave = m_DeviceData.CreateNewSynchroWave();
                            synchroWave.TachoChannelNumber = syncWavePair.Key;
                            synchroWave.Data.Resolution = syncWavePair.Value.Resolution;
                            synchroWave.Data.Values = syncWavePair.Value.Data;
                            wave.AddReferenceToSynchroWave(synchroWave);
                        }
                    }

                    SetVibroParameters(signal, deviceInspVibroChannelDO.Params);
                }
            }
        }

        /// <summary>
        /// Creates one tacho channel record per valid tacho channel, plus a further synchro wave
        /// when sync data exists for that channel.
        /// </summary>
        private void SetTachoChannels()
        {
            foreach (KeyValuePair<ushort, ChannelStateTypes> pair in m_DataObject.TachoChannelStates)
            {
                if (pair.Value == ChannelStateTypes.E_CHANNEL_STATE_VALID)
                {
                    SyncWaveData syncWaveData;
                    // Sync data is optional per tacho channel, while the unit type and rotation
                    // frequency below are read by the same key with no presence check.
                    if (m_DataObject.SyncWave.TryGetValue(pair.Key, out syncWaveData))
                    {
                        ISynchroWave synchroWave = m_DeviceData.CreateNewSynchroWave();
                        ISynchroWaveData data = synchroWave.Data;
                        synchroWave.TachoChannelNumber = pair.Key;
                        data.Resolution = syncWaveData.Resolution;
                        data.Values = syncWaveData.Data;
                    }

                    IParameterChannelData tachoChannel = m_DeviceData.CreateNewTachoChannel();
                    // The ushort channel key is cast to short for ChannelNumber.
                    tachoChannel.ChannelNumber = (short)pair.Key;
                    tachoChannel.MeasurementTime = m_DataObject.DateTime;
                    tachoChannel.Properties.UnitType = m_DataObject.TachoChannelUnitTypes[pair.Key];
                    // The rotation frequency is stored as the float value; the integer fields are
                    // zeroed, IsFloatValue marks which one applies, and validity is set to normal.
                    tachoChannel.FloatValue = m_DataObject.RotationFrequencies[pair.Key];
                    tachoChannel.IntValue = 0;
                    tachoChannel.MinInt = 0;
                    tachoChannel.MaxInt = 0;
                    tachoChannel.IsFloatValue = true;
                    tachoChannel.Validity = ValidityDataTypes.E_VALIDITY_DATA_TYPE_NORMAL;
                }
            }
        }

        /// <summary>
        /// dataObject is kept as the output tree, while the orbit converter receives this class's
        /// own data object and a channel count of 0.
        /// </summary>
        void IInspectionConverterInit.Initialize(object dataObject, string deviceCfg, DateTime mesurementTime)
        {
            m_DeviceData = (Astd3DataFiles.IDeviceData)dataObject;
            ((IOrbitConverterInit)m_Converter1410Orbit).Initialize(m_DataObject, deviceCfg, 0);
        }

        /// <summary>
        /// Finalization is forwarded to the orbit converter, which disposes its adapter.
        /// </summary>
        void IInspectionConverterInit.Finalize()
        {
            ((IOrbitConverterInit)m_Converter1410Orbit).Finalize();
        }
    }
}
