/*
 * Calculates the parameters of one machine event from its stored waves and writes them to the
 * database, while reporting progress and stopping early when asked to. It first builds rotation
 * data, vibro-point script objects and parameter script objects, then deletes the parameters
 * calculated before for the event. Next it reads waves in windows of 400 point numbers. For each
 * window it loads the sync waves and resets the wave cache. For each wave it looks up the point
 * settings, calculates a spectrum when a band needs one, then calculates bands, phases and point
 * formulas. Every value goes into one sorted dictionary, which is stored once after all windows,
 * once the machine formulas have been queued.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;

using Zenledor.VDESrv.CalcInspectionDataOperationNameSpace;

using Zenledor.DomainObjects;
using Zenledor.VdeMath;

using Zenledor.VDEScripting;
using Zenledor.VDECommon;

using Formulas = Zenledor.VDECommon.Formulas;

using Zenledor.VDEDataArrayFilesManager;

using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.TagConversionUtilsLib;
using Status = VdeMathLib.ROTATION_VALUE_VALIDITY;

#endregion

namespace Zenledor.VDESrv 
{
	internal partial class CalcInspectionDataOperation : BaseOperation
	{
        #region Calculate Parameters

        /// <summary>
        /// The caller passes the progress range as absolute values, and every progress step below
        /// is a percentage from 0 to 100 mapped into that range. Shared fields such as m_Rotations,
        /// m_SyncWaves, m_WCache and m_CurrentVDEPointData are set here and read by the helper
        /// calculators, so the helpers are only valid inside this call.
        /// </summary>
        protected void CalcParams(Guid machineEventID, float progressValueMin, float progressValueMax)
        {
            // Output slot for the phase math calls, which pass it by ref. CalculateRotationPhase
            // writes it and ConvertPhaseSVA converts it in place. It is reused for every phase and
            // holds only the last result.
            float v = 0.0f;
            // One percent of the caller's range. For example, min 10 and max 50 give 0.4, so
            // progress 0 maps to 10, progress 50 maps to 30 and progress 100 maps to 50.
            float progressValueRange = (progressValueMax - progressValueMin) / 100.0f;
            float progressValueBegin = progressValueMin;

            // Collects every calculated value, keyed first by wave and then by band, phase or
            // formula id. Nothing reaches the database until StoreCalculatedParametersToDB runs at
            // the end, so a stop before then writes nothing.
            SortedDictionary<WaveInfoKey, SortedDictionary<Guid, CalcParamValue>> calcParamValues =
                new SortedDictionary<WaveInfoKey, SortedDictionary<Guid, CalcParamValue>>();

            float progress = 0.0f;
            int progressValue = Convert.ToInt32(progressValueRange * progress + progressValueBegin);
            _SendProgress(progressValue);

            // Environment.TickCount counts milliseconds. dt is reset after each stage, so each
            // trace line shows only the time of the stage just finished.
            int dt = Environment.TickCount;

            Trace.WriteLine("CalcInspectionDataOperation::CalcParams begin");

            // Rotations must be filled first, because FillVibroPointScriptObjects takes
            // m_Rotations, and the band and phase loops below index m_Rotations by element model
            // and rotation number.
            FillRotations(machineEventID);

            Trace.WriteLine("CalcInspectionDataOperation::CalcParams CreateRotations duration " +
                (Environment.TickCount - dt).ToString());
            dt = Environment.TickCount;

            FillVibroPointScriptObjects(machineEventID, m_Rotations);

            Trace.WriteLine("CalcInspectionDataOperation::CalcParams CreateVibroPointScriptObjects duration " +
                (Environment.TickCount - dt).ToString());
            dt = Environment.TickCount;

            FillParametersScriptObjects(machineEventID);

            Trace.WriteLine("CalcInspectionDataOperation::CalcParams CreateParametersScriptObjects duration " +
                (Environment.TickCount - dt).ToString());
            dt = Environment.TickCount;

            progress = PROGRESS_CALC_PARAMS_PREPARE;
            progressValue = Convert.ToInt32(progressValueRange * progress + progressValueBegin);
            _SendProgress(progressValue);
            // A stop here returns before anything in the database has been touched.
            if (IsStopped())
            {
                return;
            }

            // Old results for the event are deleted before any new value is calculated. From this
            // point on, a return or a stop that skips StoreCalculatedParametersToDB leaves the
            // event with no calculated parameters.
            m_sqlDeleteCalculatedParameters.Parameters["MachineEventID"].Value = machineEventID;
            m_sqlDeleteCalculatedParameters.ExecuteNonQuery();

            Trace.WriteLine("CalcInspectionDataOperation::CalcParams SelectCalcParameters duration " +
                (Environment.TickCount - dt).ToString());
            dt = Environment.TickCount;

            progress = PROGRESS_CALC_PARAMS_GET_PREVIOUS;
            progressValue = Convert.ToInt32(progressValueRange * progress + progressValueBegin);
            _SendProgress(progressValue);
            if (IsStopped())
            {
                return;
            }

            // The total wave count sets the share of progress given to each wave, so all waves
            // together advance progress by 72 points. For example, 36 waves give 2 points per
            // wave, and 0 waves give a step of 0 instead of dividing by zero.
            int nWaveCount = m_WCache.GetWaveCount(m_TransactedConnection, machineEventID);
            // Waves are processed in windows of point numbers: first 1 to 400, then 401 to 800,
            // and so on. n counts the waves handled in the current window, and it decides when the
            // window loop ends.
            int pointNumberBegin = 1, pointNumberEnd = 400, n = 0;
            float progressStep = (nWaveCount > 0 ? 72.0f / nWaveCount : 0.0f);

            Trace.WriteLine("CalcInspectionDataOperation::CalcParams WaveCount duration " +
                (Environment.TickCount - dt).ToString());
            dt = Environment.TickCount;

            // When no bands, element point formulas, phases or machine formulas are configured,
            // this loop never runs, and no wave is read at all.
            while (!IsStopped() && (m_HaveCalcBands || m_HaveElementPointFormulas || m_HaveCalcPhases || m_HaveMachineFormulas))
            {
                // The sync waves are cleared for each window, so phase lookups only see sync data
                // whose point numbers fall in the current window.
                m_SyncWaves.Clear();
                m_sqlSelectSyncData.Parameters["MachineEventID"].Value = machineEventID;
                m_sqlSelectSyncData.Parameters["PointNumberBegin"].Value = pointNumberBegin;
                m_sqlSelectSyncData.Parameters["PointNumberEnd"].Value = pointNumberEnd;
                using (SqlDataReader readerSW = m_sqlSelectSyncData.ExecuteReader())
                {
                    while (readerSW.Read() && !IsStopped())
                    {
                        Guid measureID = readerSW.GetGuid(0);
                        Guid pointID = readerSW.GetGuid(1);
                        int rotationNumber = readerSW.GetInt32(2);
                        int timePrecision = readerSW.GetInt32(3);
                        Guid separationChannelID = readerSW.GetGuid(4);
                        // Column 5 is raw binary, which ConvertToUInt32Array turns into the sync
                        // data passed later to CalculateRotationPhase.
                        uint[] syncData = ConvertToUInt32Array(readerSW.GetSqlBinary(5).Value);

                        // The sync waves are grouped by measure id and then by separation channel
                        // id. Dictionary.Add throws if the same separation channel shows up twice
                        // for one measure in a window.
                        if (!m_SyncWaves.ContainsKey(measureID))
                        {
                            m_SyncWaves.Add(measureID, new Dictionary<Guid, SyncWaveItem>());
                        }
                        SyncWaveItem syncWave = new SyncWaveItem(pointID, rotationNumber, timePrecision, syncData);
                        m_SyncWaves[measureID].Add(separationChannelID, syncWave);
                    }
                }

                Trace.WriteLine("CalcInspectionDataOperation::CalcParams SelectSynchWaves duration " +
                    (Environment.TickCount - dt).ToString());
                dt = Environment.TickCount;

                // Reset loads the wave ids of the current window, and NextWaveIds then hands them
                // out one at a time until the window is used up.
                m_WCache.Reset(m_TransactedConnection, machineEventID, pointNumberBegin, pointNumberEnd);

                Trace.WriteLine("CalcInspectionDataOperation::CalcParams SelectWaveData duration " +
                    (Environment.TickCount - dt).ToString());
                dt = Environment.TickCount;

                while (m_WCache.NextWaveIds(out CacheForCalcWaves.WaveIds waveIDs) && !IsStopped())
                {
                    dt = Environment.TickCount;

                    Dictionary<int, float[]> dictCalcSpectrum = new Dictionary<int, float[]>(3);
                    Dictionary<int, float> dictCalcSpectrumScale = new Dictionary<int, float>(3);

                    DateTime measureTime = waveIDs.MeasureTime;
                    Guid pointID = waveIDs.PointId;
                    Guid channelSettingID = waveIDs.ChannelSettingID;
                    Guid parameterSettingID = waveIDs.ParameterSettingID;
                    Guid waveDataID = waveIDs.WaveDataID;
                    Guid measureID = waveIDs.MeasureID;

                    // The file key is made from the machine, the point, the channel setting and
                    // the parameter setting. The measure id then picks the samples within that
                    // file.
                    FileIdentifier waveFile = new FileIdentifier();
                    waveFile.id1 = m_CurrentMachineID;
                    waveFile.id2 = pointID;
                    waveFile.id3 = channelSettingID;
                    waveFile.id4 = parameterSettingID;
                    float[] waveData = m_WaveDataManager.GetParameterData(waveFile, measureID);

                    Trace.WriteLine("CalcInspectionDataOperation::CalcParams WaveDataReaded duration " +
                        (Environment.TickCount - dt).ToString());
                    dt = Environment.TickCount;

                    ChannelData channelData = null;
                    PointSettingData pointSettingData = null;

                    Guid elementModelInMMSettingID = Guid.Empty;
                    Guid elementModelSettingID = Guid.Empty;
                    Guid vdePointID = Guid.Empty;
                    int vdePointNumber = 0;
                    string vdePointSuffix = "";
                    DirectionTypes vibroDirectionType = DirectionTypes.Unknown;
                    string vibroDirectionTypeSymbol = "";

                    // Settings are resolved in a chain: the point in the MM configuration, then
                    // its channel, then the wave or envelope point settings for the element model,
                    // then the VDE point. Each step overwrites IsSettings, so a failed lookup at
                    // any level leaves it false, and the wave goes to the error branch at the end
                    // of this block.
                    bool IsSettings = m_CfgMMPointsData.TryGetValue(pointID, out MMPointsData pointData);
                    if (IsSettings)
                    {
                        elementModelInMMSettingID = pointData.ElementModelInMMSettingID;
                        elementModelSettingID = pointData.ElementModelSettingID;
                        vdePointID = pointData.PointSettingID;
                        vdePointNumber = pointData.PointNumber;
                        vdePointSuffix = pointData.Suffix;
                        IsSettings = pointData.Channels.TryGetValue(channelSettingID, out channelData);
                        if (IsSettings)
                        {
                            vibroDirectionType = channelData.DirectionType;
                            vibroDirectionTypeSymbol = channelData.DirectionTypeSymbol;
                            if (channelData.SignalType == SignalTypes.Wave)
                            {
                                IsSettings = m_CfgWavePointSettingsData.TryGetValue(elementModelSettingID, out SortedDictionary<Guid, PointSettingData> cfgWavePointSetting);
                                if (IsSettings)
                                {
                                    IsSettings = cfgWavePointSetting.TryGetValue(vdePointID, out pointSettingData);
                                }
                            }
                            else if (channelData.SignalType == SignalTypes.Envelope)
                            {
                                IsSettings = m_CfgEnvelopePointSettingsData.TryGetValue(elementModelSettingID, out SortedDictionary<Guid, PointSettingData> cfgEnvelopePointSetting);
                                if (IsSettings)
                                {
                                    IsSettings = cfgEnvelopePointSetting.TryGetValue(vdePointID, out pointSettingData);
                                }
                            }
                        }
                    }
                    if (IsSettings)
                    {
                        // The key used to look up a rotation that has been overridden for this
                        // point number and channel.
                        MachineVibroChannelID machVibroChID = new MachineVibroChannelID(vdePointNumber, channelSettingID);
                        string pointCode = MakePointCode(vdePointNumber, vibroDirectionTypeSymbol, vdePointSuffix);
                        WaveProps waveProps = new WaveProps();
                        SpectrumProps pectrumProps = new SpectrumProps();

                        // Signal type decides which configuration the wave and spectrum properties
                        // come from. They are the same entries that were found during the settings
                        // lookup above.
                        if (channelData.SignalType == SignalTypes.Wave)
                        {
                            waveProps = m_CfgWavePointSettingsData[elementModelSettingID][vdePointID].WaveProps;
                            pectrumProps = m_CfgWavePointSettingsData[elementModelSettingID][vdePointID].SpectrumProps;
                        }
                        if (channelData.SignalType == SignalTypes.Envelope)
                        {
                            waveProps = m_CfgEnvelopePointSettingsData[elementModelSettingID][vdePointID].WaveProps;
                            pectrumProps = m_CfgEnvelopePointSettingsData[elementModelSettingID][vdePointID].SpectrumProps;
                        }
                        // The number of samples must match the configuration. For example, 2048
                        // samples read against a count of 4096 is logged as an error. The continue
                        // skips n++ and the progress step, so a window whose waves all fail here
                        // counts as empty and ends the window loop.
                        if (waveData.Length != waveProps.nSamplesCount)
                        {
                            string sError = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculateParametersUnderWave");
                            string sErrorMessage = string.Format(ResourceLoaderStr
                                .GetString("CalcInspectionDataOperation_BadWaveReason"),
                                pointCode, waveData.Length, waveProps.nSamplesCount);
                            string sRecommendation = ResourceLoaderStr.GetString("CalcInspectionDataOperation_BadWaveRecom");
                            WriteLogMessage(sError, sErrorMessage, sRecommendation, m_OperationName, MessageType.Error);
                            m_fErrorExists = true;
                            continue;
                        }
                        // A spectrum is needed only if some band is an amplitude of a root,
                        // harmonic, gear or phase band, or uses one of the ffs value types. If no
                        // band qualifies, the FFT is skipped, and dictCalcSpectrum stays empty for
                        // this wave.
                        bool IsSpectrumCalcReqired = false;
                        foreach (BandData bandData in pointSettingData.Bands.Values)
                        {
                            if (((bandData.BandType == BandTypes.Root || bandData.BandType == BandTypes.Harmonic ||
                                bandData.BandType == BandTypes.Gear || bandData.BandType == BandTypes.Phase) &&
                                bandData.ValueType == ValueTypes.Amplitude) ||
                                (bandData.ValueType == ValueTypes.ffs ||
                                bandData.ValueType == ValueTypes.ffs1 || bandData.ValueType == ValueTypes.ffs2))
                            {
                                IsSpectrumCalcReqired = true;
                                break;
                            }
                        }

                        if (IsSpectrumCalcReqired)
                        {
                            dt = Environment.TickCount;

                            // CalcSpectrum fills dictCalcSpectrum and dictCalcSpectrumScale, which
                            // are keyed by unit type. The spectrum calculators below read them,
                            // and CalcRemBand indexes them by pectrumProps.nUnitType. An error
                            // skips the whole wave.
                            CalcOperationResult result = CalcSpectrum(
                                waveData, waveProps, pectrumProps,
                                pointCode, dictCalcSpectrum, dictCalcSpectrumScale);
                            if (result == CalcOperationResult.Error)
                            {
                                m_fErrorExists = true;
                                continue;
                            }

                            Trace.WriteLine("CalcInspectionDataOperation::CalcParams SpectrumCalc duration " +
                                (Environment.TickCount - dt).ToString());
                        }

                        // Per-wave cache of sideband time limits, so SideBands runs at most once
                        // for each unit type, however many bands share it.
                        Dictionary<UnitTypes, TimeLimit> sidebandLimits =
                            new Dictionary<UnitTypes, TimeLimit>(Enum.GetValues(typeof(UnitTypes)).Length);

                        dt = Environment.TickCount;

                        foreach (KeyValuePair<Guid, BandData> bandPair in pointSettingData.Bands)
                        {
                            Guid bandId = bandPair.Key;
                            BandData band = bandPair.Value;

                            RotationItem rotationItem = null;

                            // Rotation number 0 means the band has no rotation, and rotationItem
                            // stays null. Otherwise the base rotation is used, unless
                            // m_ExtendedRotations holds an item for this element model, rotation
                            // number and channel, in which case that item replaces it.
                            if (band.RotationNumber != 0)
                            {
                                // The indexers throw if the element model or the rotation number
                                // is missing from m_Rotations, so every nonzero band rotation must
                                // have been created by FillRotations.
                                rotationItem = m_Rotations[elementModelInMMSettingID][(int)band.RotationNumber];

                                Dictionary<int, Dictionary<MachineVibroChannelID, RotationItemExt>> forMach = null;
                                if (m_ExtendedRotations.ContainsKey(elementModelInMMSettingID))
                                {
                                    forMach = m_ExtendedRotations[elementModelInMMSettingID];
                                    Dictionary<MachineVibroChannelID, RotationItemExt> vibChan = null;
                                    if (forMach.ContainsKey((int)band.RotationNumber))
                                    {
                                        vibChan = forMach[(int)band.RotationNumber];
                                        if (vibChan.ContainsKey(machVibroChID))
                                        {
                                            rotationItem = vibChan[machVibroChID];
                                        }
                                    }
                                }
                            }

                            // The filtered wave is calculated for every band, even one that later
                            // takes its value from the spectrum. An error moves on to the next
                            // band and does not stop the wave.
                            CalcOperationResult result = CalcFilteredWave(
                                waveData, waveProps, band,
                                pointCode, rotationItem, out float[] filteredWave);
                            if (result == CalcOperationResult.Error)
                            {
                                m_fErrorExists = true;
                                continue;
                            }

                            float sbLowerTime;
                            float sbUpperTime;
                            if (sidebandLimits.ContainsKey(band.UnitType))
                            {
                                TimeLimit sbLimits = sidebandLimits[band.UnitType];
                                sbLowerTime = sbLimits.LowerTime;
                                sbUpperTime = sbLimits.UpperTime;
                            }
                            else
                            {
                                SideBands(waveProps, band.UnitType, out sbLowerTime, out sbUpperTime);
                                sidebandLimits.Add(band.UnitType, new TimeLimit(sbLowerTime, sbUpperTime));
                            }

                            float calcedValue = 0f;
                            // Calculators are tried in a fixed order: a wave or spectrum control
                            // parameter, then the modulation factor, then the absolute or relative
                            // band, then the remaining band. Each one runs only if the one before
                            // returned NotCalculated, and an Error at any stage skips the band.
                            if (IsWaveCalcParameter(band.ValueType))
                            {
                                result = CalcWaveControlParameter(waveData, filteredWave, band,
                                    pointCode, waveProps, channelData,
                                    sbLowerTime, sbUpperTime, out calcedValue);
                            }
                            else
                            {
                                result = CalcSpectrumControlParameter(waveData, dictCalcSpectrum, pectrumProps,
                                    band, waveProps, pointCode, out calcedValue);
                            }
                            if (result == CalcOperationResult.Error)
                            {
                                m_fErrorExists = true;
                                continue;
                            }
                            if (result == CalcOperationResult.NotCalculated)
                            {
                                result = CalcModulationFactor(waveData, dictCalcSpectrum, dictCalcSpectrumScale,
                                    pectrumProps, waveProps, band, pointCode, rotationItem, out calcedValue);
                            }
                            if (result == CalcOperationResult.Error)
                            {
                                m_fErrorExists = true;
                                continue;
                            }
                            if (result == CalcOperationResult.NotCalculated)
                            {
                                result = CalcAbsRelBand(waveData, dictCalcSpectrum, pectrumProps, band, waveProps,
                                    pointCode, rotationItem, out calcedValue);
                            }
                            if (result == CalcOperationResult.Error)
                            {
                                m_fErrorExists = true;
                                continue;
                            }
                            if (result == CalcOperationResult.NotCalculated)
                            {
                                // Takes the spectrum for the spectrum's unit type directly from
                                // dictCalcSpectrum. The indexer throws if that spectrum was never
                                // calculated.
                                result = CalcRemBand(dictCalcSpectrum[pectrumProps.nUnitType], pectrumProps,
                                    waveProps, elementModelInMMSettingID, pointCode, band,
                                    m_Rotations, vdePointNumber, channelSettingID, out calcedValue);
                            }
                            if (result == CalcOperationResult.Error)
                            {
                                m_fErrorExists = true;
                                continue;
                            }

                            // Any result other than Error reaches this point, so the value from
                            // the last calculator that ran is saved under the band id.
                            SaveCalculatedParameter(calcParamValues, pointID, channelSettingID, bandId,
                                measureTime, calcedValue);

                            if (IsStopped())
                            {
                                break;
                            }
                        }

                        Trace.WriteLine("CalcInspectionDataOperation::CalcParams BandsCalc duration " +
                            (Environment.TickCount - dt).ToString());
                        dt = Environment.TickCount;

                        // A stop inside the band loop only ends that loop, so the check is
                        // repeated here to leave the wave loop as well.
                        if (IsStopped())
                        {
                            break;
                        }

                        foreach (KeyValuePair<Guid, PhaseData> phasePair in pointSettingData.Phases)
                        {
                            Guid phaseId = phasePair.Key;
                            PhaseData phase = phasePair.Value;

                            // Phases always use the base rotation from m_Rotations. The
                            // per-channel override that bands use is not applied here.
                            RotationItem rotationItem = m_Rotations[elementModelInMMSettingID][(int)phase.RotationNumber];

                            // A rotation whose link or link frequency is invalid has no frequency
                            // to phase against, so the phase is reported and skipped.
                            if (rotationItem.Validity == Status.DIA_InvalidLink ||
                                rotationItem.Validity == Status.DIA_InvalidLinkFreq)
                            {
                                ReportNoLinkFrequencyForPhaseMessage(pointCode, phase.ParentBandName);
                                m_fErrorExists = true;
                                continue;
                            }
                            // Sync data is looked up by the wave data id and then by the
                            // rotation's point id. If either key is missing from the current
                            // window, the phase is reported as having no sync data and skipped.
                            if (!m_SyncWaves.ContainsKey(waveDataID))
                            {
                                ReportNoSyncDataForPhaseMessage(pointCode, phase.ParentBandName);
                                m_fErrorExists = true;
                                continue;
                            }
                            if (!m_SyncWaves[waveDataID].TryGetValue(rotationItem.PointID, out SyncWaveItem syncWaveItem))
                            {
                                ReportNoSyncDataForPhaseMessage(pointCode, phase.ParentBandName);
                                m_fErrorExists = true;
                                continue;
                            }

                            // Sample interval taken as 1 / (2.56 * high frequency). For example, a
                            // high frequency of 1000 gives 1/2560, about 0.00039 s.
                            float flocWaveTimeStep = 1.0f / (2.56f * waveProps.fHighFrequency);

                            uint mathRetVal = (uint)FunctionCallWrapper.CalculateRotationPhase(
                                waveData, waveProps.nSamplesCount, flocWaveTimeStep,
                                syncWaveItem.SyncData, syncWaveItem.Count, (uint)syncWaveItem.TimePrecision,
                                phase.Multiplier, ref v);

                            if (!CheckMathResultForCalcPhase(pointCode, phase.ParentBandName, mathRetVal))
                            {
                                m_fErrorExists = true;
                                continue;
                            }

                            // Converts v in place from the unit type of the wave to the unit type
                            // of the phase's parent band, so the stored phase matches the band it
                            // belongs to.
                            mathRetVal = (uint)FunctionCallWrapper.ConvertPhaseSVA(
                                waveProps.nUnitType, (int)phase.ParentBandUnitType, ref v);

                            if (!CheckMathResultForCalcPhase(pointCode, phase.ParentBandName, mathRetVal))
                            {
                                m_fErrorExists = true;
                                continue;
                            }

                            SaveCalculatedParameter(calcParamValues, pointID, channelSettingID, phaseId,
                                measureTime, v);

                            if (IsStopped())
                            {
                                break;
                            }
                        }

                        Trace.WriteLine("CalcInspectionDataOperation::CalcParams Phase duration " +
                            (Environment.TickCount - dt).ToString());
                        dt = Environment.TickCount;

                        if (IsStopped())
                        {
                            break;
                        }

                        // The current point data is cleared for every wave, so the formulas of one
                        // wave never see the samples of a previous wave.
                        m_CurrentVDEPointData = null;
                        if (m_HaveElementPointFormulas || m_HaveMachineFormulas)
                        {
                            // The script object name is built from the signal type, point number
                            // and direction. Only the first name is used, and the indexer throws
                            // if that name was not created by FillVibroPointScriptObjects.
                            m_VibroParamsScriptObject.SetVibroChannel(channelData.SignalType, 
                                vdePointNumber, vibroDirectionType);
                            List<string> scriptObjectName = Formulas.MakeScriptObjectNames(
                                channelData.SignalType, ValueTypes.WaveForm,
                                vdePointNumber, vibroDirectionType);
                            string scriptObjectNameReal = scriptObjectName[0];
                            SignalScriptObjectItem scriptObject = m_ScriptSignalObjects[scriptObjectNameReal];
                            m_CurrentVDEPointData = InitWaveScriptObject(waveData, scriptObject, pectrumProps);
                            // The initialized wave data is cached by script object name only while
                            // the cache has room for its full length. Otherwise it is used for
                            // this wave and not kept.
                            if (m_WaveCache.FreeSize >= waveData.Length)
                            {
                                m_WaveCache.Add(scriptObjectNameReal, m_CurrentVDEPointData);
                            }
                        }

                        if (m_HaveElementPointFormulas)
                        {
                            foreach (KeyValuePair<Guid, FormulaData> formulaPair in pointSettingData.Formulas)
                            {
                                Guid formulaId = formulaPair.Key;
                                FormulaData formula = formulaPair.Value;

                                // Each formula is run with tags that depend on whether the channel
                                // carries a wave or an envelope.
                                if (channelData.SignalType == SignalTypes.Wave)
                                {
                                    m_FormulaExecutionInfo = new FormulaExecutionInfo(formula.Formula, "WAV", "WAVPARAMS");
                                }
                                else if (channelData.SignalType == SignalTypes.Envelope)
                                {
                                    m_FormulaExecutionInfo = new FormulaExecutionInfo(formula.Formula, "ENV", "ENVPARAMS");
                                }

                                // The interrupt flag and reason are shared fields read after
                                // CalculateFormula. They are reset first so that an interruption
                                // in an earlier formula does not mark this one as failed.
                                m_ScriptExecutingIsInterrupted = false;
                                m_ScriptInterruptReason = "";
                                CalculateFormula();

                                // A formula counts as successful only with error code 0 and no
                                // interruption. Otherwise the branches below report whichever of
                                // the two happened.
                                bool IsScriptExecutedSuccessfully = m_ScriptResultInfo.ErrorCode == 0 &&
                                    !m_ScriptExecutingIsInterrupted;

                                if (IsScriptExecutedSuccessfully)
                                {
                                    try
                                    {
                                        // The script result must convert to a finite float. NaN
                                        // and infinity are turned into NotFiniteNumberException,
                                        // which derives from ArithmeticException, so they end up
                                        // in the same report as an overflow or a conversion
                                        // failure.
                                        float calcedValue = Convert.ToSingle(m_ScriptResultInfo.Result);
                                        if (Single.IsNaN(calcedValue) || Single.IsInfinity(calcedValue))
                                        {
                                            throw new NotFiniteNumberException();
                                        }
                                        SaveCalculatedParameter(calcParamValues, pointID, channelSettingID, formulaId,
                                            measureTime, calcedValue);
                                    }
                                    catch (InvalidCastException)
                                    {
                                        ReportCalcPointFormulaConvertError(formula.Name, pointCode, m_ScriptResultInfo.Result);
                                        m_fErrorExists = true;
                                    }
                                    catch (FormatException)
                                    {
                                        ReportCalcPointFormulaConvertError(formula.Name, pointCode, m_ScriptResultInfo.Result);
                                        m_fErrorExists = true;
                                    }
                                    catch (ArithmeticException)
                                    {
                                        ReportCalcPointFormulaConvertError(formula.Name, pointCode, m_ScriptResultInfo.Result);
                                        m_fErrorExists = true;
                                    }
                                }
                                else if (m_ScriptExecutingIsInterrupted)
                                {
                                    ReportCalcPointFormulaInterrupted(formula.Name, pointCode);
                                    m_fErrorExists = true;
                                }
                                else if (m_ScriptResultInfo.ErrorCode != 0)
                                {
                                    ReportCalcPointFormulaErrorMessage(formula.Name, pointCode, ref m_ScriptResultInfo);
                                    m_fErrorExists = true;
                                }

                                if (IsStopped())
                                {
                                    break;
                                }
                            }
                        }

                        Trace.WriteLine("CalcInspectionDataOperation::CalcParams WaveFormulas duration " +
                            (Environment.TickCount - dt).ToString());
                        dt = Environment.TickCount;
                    }
                    else
                    {
                        // Reached when any settings lookup failed. The wave data id is logged in
                        // uppercase D format, as in 0A1B...-....
                        string sError = ResourceLoaderStr.GetString("CalcInspectionDataOperation_CannotCalculateParametersUnderWave");
                        string sErrorMessage = string.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_NoWaveSettingsReason"), waveDataID.ToString("D").ToUpper());
                        WriteLogMessage(sError, sErrorMessage, "", m_OperationName, MessageType.Error);
                        m_fErrorExists = true;
                    }

                    if (IsStopped())
                    {
                        break;
                    }

                    // Only waves that reach this point count toward n and move progress forward.
                    // Waves skipped by continue do neither.
                    n++;
                    progress += progressStep;
                    progressValue = Convert.ToInt32(progressValueRange * progress + progressValueBegin);
                    _SendProgress(progressValue);
                }

                // A window with no counted waves ends the window scan, even if higher point
                // numbers might still hold waves.
                if (n == 0)
                {
                    break;
                }

                // Moves to the next block of 400 point numbers, for example from 1 to 400 on to
                // 401 to 800.
                pointNumberBegin += 400;
                pointNumberEnd += 400;
                n = 0;
            }

            progress = PROGRESS_CALC_PARAMS_POINT_DATA;
            progressValue = Convert.ToInt32(progressValueRange * progress + progressValueBegin);
            _SendProgress(progressValue);

            {
                // The machine formulas are always queued as one entry for this event, even when
                // the list is empty or m_HaveMachineFormulas is false. The list is copied element
                // by element, so the queued entry does not share the configuration's list object.
                MachineEventFormulas formulaMachineEventSense = new MachineEventFormulas();
                formulaMachineEventSense.MachineEventID = machineEventID;
                formulaMachineEventSense.Formulas = new List<FormulaData>();
                for (int i = 0; i < m_CfgMachineFormulas.Count; i++)
                {
                    formulaMachineEventSense.Formulas.Add(m_CfgMachineFormulas[i]);
                }
                m_MachineFormulasToCalculate.Add(formulaMachineEventSense);
            }

            // A stop here returns after the old parameters were deleted and before any new ones
            // are written.
            if (IsStopped())
            {
                return;
            }

            dt = Environment.TickCount;

            // Storing gets the last quarter of the caller's range. With min 10 and max 50 it
            // reports progress from 40 to 50.
            float progressValueStep = progressValueRange * 75 + progressValueBegin;
            float progressValueMax1 = progressValueRange * 100 + progressValueBegin;

            StoreCalculatedParametersToDB(machineEventID, calcParamValues, progressValueStep, progressValueMax1);

            Trace.WriteLine("CalcInspectionDataOperation::CalcParams WriteCalcData duration " +
                (Environment.TickCount - dt).ToString());
            dt = Environment.TickCount;

            // Progress ends at 100 percent, which maps exactly to progressValueMax.
            progress = 100.0f;
            progressValue = Convert.ToInt32(progressValueRange * progress + progressValueBegin);
            _SendProgress(progressValue);
        }

        #endregion
    }
}
