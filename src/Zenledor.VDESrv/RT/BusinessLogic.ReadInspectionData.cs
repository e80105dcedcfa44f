/*
 * Writes one orbit snapshot that carries online-device inspection data into a new inspection file
 * in the file cache, and returns the file's path through fileName. The work runs under the
 * business-logic lock for a SaveSelectedOrbits action. It creates one device record, then adds the
 * tacho channels from the orbit's rotation frequencies. Next come the vibro channels in ascending
 * number order, each with its waveform, the synchro waves, the bands and the calculated
 * parameters. The file is closed and the lock released in finally, whether the writing finishes or
 * throws.
 */
namespace Zenledor.VDESrv.RT {
    using global::Astd3DataFileLib;
    using global::Zenledor.AstdFilesCommon;
    using global::Zenledor.Astd3DataFiles;
    using global::Zenledor.DomainObjects;
    using global::Zenledor.VDECommon;
    using global::Zenledor.VDEConnectivity;
    using global::Zenledor.VDEFacade;
    using System;
    using System.Collections.Generic;
    using IRelativeBandPhaseData = global::Zenledor.AstdFilesCommon.ICalcParameterData;

    partial class BusinessLogic {
        public void ConvertInspectionDataToFile(ClientHandler currentClientHandler, uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID, OrbitDO orbitToConvert, ChannelPropertyRepository channelPropertiesRepository, out string fileName, out bool errorExists, out bool fCancelled) {
            fCancelled = false;
            fileName = null;
            errorExists = false;
            Astd3InspectionFile astd3InspectionFile = null;

            // The comparison relies on the declared order of the ConversionTypes values. Orbits
            // below AsOnlineDeviceInspectionDO leave at once with a null fileName, and no lock is
            // taken.
            if (orbitToConvert.SuccessorType < OrbitDO.ConversionTypes.AsOnlineDeviceInspectionDO) { return; }

            OnlineDeviceInspectionDO onlineDeviceInspection = orbitToConvert as OnlineDeviceInspectionDO;

            Lock(currentClientHandler, BLActionType.SaveSelectedOrbits);

            try {
                CheckState();

                // The cache runs in create-to-save mode, and the name it returns is the path that
                // the new file is created at and that the caller receives.
                FileCache FC = new FileCache(CacheMode.CreateFileInCacheToSave);
                fileName = FC.GetTempFileNameInCache;

                astd3InspectionFile = new Astd3InspectionFile();
                // The file is opened in create mode before its code page and system ID are set,
                // and those two are set before any device is added.
                astd3InspectionFile.Open(fileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_CREATE);
                astd3InspectionFile.CodePage = fileCodePage;
                astd3InspectionFile.SystemID = fileSystemID;
                IDeviceData Device = astd3InspectionFile.CreateNewDevice();

                // Both the begin and end inspection times take the orbit's single timestamp,
                // because a snapshot has no duration.
                Device.InspID = orbitToConvert.DOIdentifier;
                Device.BeginInspectionTime = orbitToConvert.DateTime;
                Device.EndInspectionTime = orbitToConvert.DateTime;
                Device.DeviceNumber = onlineDeviceInspection.DeviceNumber;
                Device.DeviceType = onlineDeviceInspection.DeviceType;
                Device.InspectionStatus = onlineDeviceInspection.InspectionStatus;
                Device.ConnectionStatus = onlineDeviceInspection.ConnectionStatus;
                Device.MachineRegimeType = onlineDeviceInspection.MachineRegime;

                #region Запись оборотов в файл
                // Each entry maps a tacho channel number to a rotation frequency. A tacho channel
                // is written only when the repository holds properties for it and its state is
                // RegularChannel; other channels are left out of the file.
                foreach (KeyValuePair<ushort, float> rotationFrequency in orbitToConvert.RotationFrequencies) {
                    ParameterProperties rotationFrequencyPr = channelPropertiesRepository.GetTachoChannelProperyFor(rotationFrequency.Key);

                    if (rotationFrequencyPr != null && onlineDeviceInspection.TachoChannelStates[rotationFrequency.Key].Equals(ChannelStateTypes.RegularChannel)) {
                        IParameterChannelData parameterData = Device.CreateNewTachoChannel();
                        parameterData.ChannelNumber = (short)rotationFrequency.Key;
                        parameterData.MeasurementTime = orbitToConvert.DateTime;
                        parameterData.Properties = channelPropertiesRepository.GetTachoChannelProperyFor(rotationFrequency.Key);
                        // The orbit's per-channel unit type is written onto the properties object
                        // taken from the repository, so the entry must exist in
                        // TachoChannelUnitTypes.
                        parameterData.Properties.UnitType = orbitToConvert.TachoChannelUnitTypes[rotationFrequency.Key];
                        parameterData.FloatValue = rotationFrequency.Value;
                        parameterData.IsFloatValue = true;

                        if (onlineDeviceInspection.TachoChannelStates.ContainsKey(rotationFrequency.Key)) {
                            // Channel states map to validity: ToolarChannel becomes Underload,
                            // RegularChannel becomes NotValidated, NotCalibrated stays
                            // NotCalibrated, and any other state becomes Default.
                            switch (onlineDeviceInspection.TachoChannelStates[rotationFrequency.Key]) {
                                case ChannelStateTypes.ToolarChannel:
                                    parameterData.Validity = ValidityDataTypes.Underload;
                                    break;
                                case ChannelStateTypes.RegularChannel:
                                    parameterData.Validity = ValidityDataTypes.NotValidated;
                                    break;
                                case ChannelStateTypes.NotCalibrated:
                                    parameterData.Validity = ValidityDataTypes.NotCalibrated;
                                    break;
                                default:
                                    parameterData.Validity = ValidityDataTypes.Default;
                                    break;
                            }
                        } else {
                            parameterData.Validity = ValidityDataTypes.Default;
                        }
                    }
                }
                #endregion

                #region Запись вибросигналов в файл
                // The channel list is the union of the waveform channels and the device's vibro
                // channels, holding only RegularChannel states with no duplicates. For example,
                // waveform keys {3, 1} and vibro keys {1, 2}, all regular, give [1, 2, 3] after
                // sorting. Every waveform channel must have an entry in VibroChannelStates,
                // because the first loop indexes it without a ContainsKey check.
                List<ushort> chNumberList = new List<ushort>();

                foreach (ushort chNumber in orbitToConvert.Wave.Keys) {
                    if (!chNumberList.Contains(chNumber) && onlineDeviceInspection.VibroChannelStates[chNumber].Equals(ChannelStateTypes.RegularChannel)) { chNumberList.Add(chNumber); }
                }
                foreach (ushort chNumber in onlineDeviceInspection.VibroChannels.Keys) {
                    if (!chNumberList.Contains(chNumber) && onlineDeviceInspection.VibroChannelStates.ContainsKey(chNumber) && onlineDeviceInspection.VibroChannelStates[chNumber].Equals(ChannelStateTypes.RegularChannel)) { chNumberList.Add(chNumber); }
                }

                // Sorting makes the vibro channels appear in the file in ascending channel-number
                // order, whatever order the dictionaries return.
                chNumberList.Sort();

                foreach (ushort chNumber in chNumberList) {
                    // A channel with no vibro properties in the repository is skipped entirely: no
                    // wave, bands or parameters are written for it.
                    ChannelProperties channelProperties = channelPropertiesRepository.GetChannelPropertyFor(chNumber, ChannelTypes.VibroChannel);

                    if (channelProperties != null) {
                        IVibroChannelData vibroData = Device.CreateNewVibroChannel();
                        vibroData.Properties = channelProperties;
                        vibroData.Properties.OrderNumer = chNumber;

                        // A channel with no waveform in the orbit still gets a vibro channel with
                        // its bands and parameters, but no signal samples. A channel that has a
                        // waveform must also be present in VibroChannels, since its wave
                        // properties and coefficients are read from there.
                        if (orbitToConvert.Wave.ContainsKey(chNumber)) {
                            IWave wave = vibroData.Signal as IWave;
                            wave.Properties = onlineDeviceInspection.VibroChannels[chNumber].WaveProps;
                            // Min and max start at the opposite extremes, so the first sample
                            // replaces both. For samples [2, -1, 5] the result is min -1 and max
                            // 5. An empty waveform leaves min at float.MaxValue and max at
                            // float.MinValue.
                            wave.MinValue = float.MaxValue;
                            wave.MaxValue = float.MinValue;

                            foreach (float value in orbitToConvert.Wave[chNumber]) {
                                if (wave.MinValue > value) { wave.MinValue = value; }
                                if (wave.MaxValue < value) { wave.MaxValue = value; }
                            }

                            wave.MeasurementTime = orbitToConvert.DateTime;

                            // This loop runs once per waveform channel, so every synchro wave in
                            // the orbit is created again for each of those channels. Two waveform
                            // channels and two tacho sync waves produce four synchro-wave records,
                            // each referenced only by its own channel's wave.
                            foreach (KeyValuePair<ushort, SyncWaveData> sw in orbitToConvert.SyncWave) {
                                ISynchroWave synchroWave = Device.CreateNewSynchroWave();
                                synchroWave.TachoChannelNumber = sw.Key;
                                synchroWave.Data.Resolution = sw.Value.Resolution;
                                synchroWave.Data.Values = sw.Value.Data;
                                wave.AddReferenceToSynchroWave(synchroWave);
                            }

                            wave.Data.A = onlineDeviceInspection.VibroChannels[chNumber].KoeffA;
                            wave.Data.B = onlineDeviceInspection.VibroChannels[chNumber].KoeffB;
                            wave.Data.AsFloat = orbitToConvert.Wave[chNumber];
                        }
                        #region Создание полос в файле
                        // Only parameters whose key is a BandProperties become bands. The band
                        // type picks the factory: Proc and SimpleParam make a plain band, Relative
                        // and RisingSideband make a relative band, and Remainder makes a remainder
                        // band. RelativeMultigarmonic and any other type leave bandData null and
                        // are skipped.
                        if (onlineDeviceInspection.VibroChannels.ContainsKey(chNumber)) {
                            foreach (KeyValuePair<ParameterProperties, OnlineDeviceParamDO> param in onlineDeviceInspection.VibroChannels[chNumber].Params) {
                                BandProperties band = param.Key as BandProperties;

                                if (band != null) {
                                    IBandData bandData = null;

                                    switch (band.BandType) {
                                        case BandTypes.Proc:
                                        case BandTypes.SimpleParam:
                                            bandData = vibroData.Signal.CreateNewBand();
                                            break;

                                        case BandTypes.RelativeMultigarmonic:
                                            break;

                                        case BandTypes.Relative:
                                        case BandTypes.RisingSideband:
                                            bandData = vibroData.Signal.CreateNewRelativeBand();
                                            break;

                                        case BandTypes.Remainder:
                                            bandData = vibroData.Signal.CreateNewRemainderBand();
                                            break;
                                    }

                                    if (bandData == null) { continue; }

                                    // Band times come from the inspection's DateTime, whereas the
                                    // waveform and tacho times above come from the orbit's
                                    // DateTime.
                                    bandData.MeasurementTime = onlineDeviceInspection.DateTime;
                                    bandData.Value = param.Value.Value;

                                    switch (band.BandType) {
                                        case BandTypes.Proc:
                                        case BandTypes.SimpleParam:
                                            bandData.Properties = band;
                                            break;

                                        case BandTypes.RelativeMultigarmonic:
                                            break;

                                        case BandTypes.Relative:
                                        case BandTypes.RisingSideband:
                                            IRelativeBandData relBand = bandData as IRelativeBandData;
                                            RelBandProperties relBandProps = band as RelBandProperties;

                                            // A relative band is linked to the tacho channel given
                                            // by its RotationNumber, narrowed to ushort.
                                            relBand.TachoChannelNumber = (ushort)relBandProps.RotationNumber;
                                            relBand.RelProperties = band as RelBandProperties;

                                            // A phase is attached only when the band names a phase
                                            // parameter (PhaseId is not negative) and that
                                            // parameter's validity is not NotEnoughByRank.
                                            // Otherwise the relative band is written without a
                                            // phase.
                                            if (relBandProps.PhaseId >= 0) {
                                                if (onlineDeviceInspection.VibroChannels[chNumber].Params[relBandProps.PhaseId].Value.Validity != ValidityDataTypes.NotEnoughByRank) {
                                                    OnlineDeviceParamDO onlineDeviceParam = onlineDeviceInspection.VibroChannels[chNumber].Params[relBandProps.PhaseId].Value;

                                                    IRelativeBandPhaseData phase = relBand.CreatePhase();
                                                    phase.Value = onlineDeviceParam.Value;
                                                    phase.MeasurementTime = onlineDeviceInspection.DateTime;
                                                    phase.Properties = band;
                                                }
                                            }
                                            break;

                                        case BandTypes.Remainder:
                                            // A remainder band records one relative-band property
                                            // entry for each relative band its properties list, in
                                            // list order, each tied to that band's RotationNumber
                                            // tacho channel.
                                            bandData.Properties = band;

                                            IRemainderBandData remBandData = bandData as IRemainderBandData;

                                            for (int j = 0; j < (band as RemBandProperties).RelBandCount; j++) {
                                                RelBandProperties relPr = (band as RemBandProperties).GetRelBand(j);

                                                IRelativeBandProperties relBandProperties = remBandData.AddNewRelBandProperties();
                                                relBandProperties.RelProperties = relPr;
                                                relBandProperties.TachoChannelNumber = (ushort)relPr.RotationNumber;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Добавление параметров канала
                        // Every parameter of the channel is written as a calculated parameter,
                        // band keys included, so a band parameter appears in the file both as a
                        // band and as a calculated parameter. The factory is chosen by the
                        // parameter's ParameterValueType.
                        if (onlineDeviceInspection.VibroChannels.ContainsKey(chNumber)) {
                            foreach (KeyValuePair<ParameterProperties, OnlineDeviceParamDO> kvp in onlineDeviceInspection.VibroChannels[chNumber].Params) {
                                ICalcParameterData parameterData = vibroData.Signal.CreateCalcParameter(kvp.Key.ParameterValueType);

                                parameterData.MeasurementTime = onlineDeviceInspection.DateTime;
                                parameterData.Properties = kvp.Key;
                                parameterData.Value = kvp.Value.Value;
                            }
                        }
                        #endregion
                    }
                }
                #endregion
            } finally {
                // The file is closed before the lock is released, and only if its object was
                // constructed, so a failure before construction skips Close.
                if (astd3InspectionFile != null) { astd3InspectionFile.Close(); }
                Unlock();
            }
        }
    }
}
