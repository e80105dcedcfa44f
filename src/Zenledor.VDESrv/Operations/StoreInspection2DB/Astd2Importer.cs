/*
 * Loads one parsed Astd2 inspection file into the database, machine by machine, point by point.
 * Import selects the workshop from the file's system ID, then for each machine builds a
 * ParametersAnalyser that orders the machine's points by number and numbers its tacho points.
 * Import then walks those points, maps each file point number to a database point number, and
 * routes it to one of four Write methods. Those methods register points, channels and parameters
 * through the inherited import context and data finder, then add converted values to the machine
 * event. The shared fields m_Panalyser, m_CompatiblePointNumber and m_MachineEvent must be set for
 * the current machine and point before any Write method runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Uses the inherited import context to select the workshop, machine, point and channel, and
    /// the inherited data finder to match file metadata to database IDs and units; any lookup that
    /// fails skips only the item it was made for.
    /// </summary>
    internal sealed class Astd2Importer : ImporterBase
    {
        /// <summary>
        /// Rebuilt for every machine in Import. WriteVibroParameter reads it to resolve tacho
        /// points for synchro waves and relative bands, so it must describe the machine whose
        /// points are being written.
        /// </summary>
        private ParametersAnalyser m_Panalyser = null;
        /// <summary>
        /// Database point number mapped from the file point number that is current in the analyser.
        /// Import sets it before every Write call, and each Write method stamps it on the point
        /// object it registers; 0 means no mapping, and the point is skipped.
        /// </summary>
        private int m_CompatiblePointNumber = 0;
        /// <summary>
        /// Event that collects all data written for the current machine; every Write method adds to
        /// it, so it must be non-null while points are processed.
        /// </summary>
        private InspDBMEvent m_MachineEvent;

        public Astd2Importer(SQLTransactConnection sqlConnection, DBMetaProvider dbMetaProvider,
            RefTableUnits refTableUnits, RefTableDirections refTableDirections,
            MessageWriter mWriter, StoreInspection2DBOperation thisOperation, IFloatDataArrayFileManager fm) 
            : base(sqlConnection, dbMetaProvider, refTableUnits, refTableDirections, mWriter, thisOperation, fm)
        {
        }

        /// <summary>
        /// Returns false only when the workshop cannot be selected or the file holds no machines or
        /// no points; otherwise returns true, even if machines, points or single values were
        /// skipped along the way. Event IDs gather in m_Result, which is cleared on entry.
        /// </summary>
        public bool Import(AstdFilesCommon.Astd2Inspection.Astd2Inspection data)
        {
            this.m_ThisOperation.ReportProgress(0, this.m_MWriter.Source);

            AstdFilesCommon.Astd2Inspection.ASTD2_SYSTEM_ID systemID = data.InspectionFile.SystemID;
            AstdFilesCommon.Astd2Inspection.IMachineData[] machines = data.InspectionFile.MachinesData;

            this.m_Result.Clear();

            InspWShopDO inspWshopDO = new InspWShopDO();

            inspWshopDO.ParentOrganization.Code = (int)systemID.OrganizationCode;
            inspWshopDO.ParentPlant.Code = (int)systemID.PlantCode;
            inspWshopDO.Properties.Code = (int)systemID.WorkShopCode;

            // The workshop is selected first, since each machine below is handed to the context by
            // its number alone.
            if (!this.m_dbImportContext.SetCurrentWShop(inspWshopDO))
            {
                return false;
            }
            try
            {
                // An empty or null machine array ends the import with a warning before any machine
                // event is created.
                if (machines == null || machines.Length < 1)
                {
                    this.m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_NoDataInFile"), "", "");
                    return false;
                }

                // Total point count over all machines, vibro and parameter points alike; it is the
                // denominator for progress reporting.
                int count = 0;

                foreach (AstdFilesCommon.Astd2Inspection.IMachineData machine in machines)
                {
                    count += machine.InpectionVibroPoints.Length;
                    count += machine.InspectionParameterPoints.Length;
                }

                // Machines may exist with no points at all; with a zero total there is nothing to
                // write and no divisor for the step below.
                if (count == 0)
                {
                    this.m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_NoDataInFile"), "", "");
                    return false;
                }

                // Each point advances progress by an equal share of 100. For example, 8 points in
                // total give a step of 12.5, so progress reaches 100 after the last point.
                double step = 100.0 / count;
                double signalCount = 0;
                foreach (AstdFilesCommon.Astd2Inspection.IMachineData machine in machines)
                {
                    // Cleared first so that a machine rejected by SetCurrentMachine leaves no
                    // event behind for the finally block.
                    this.m_MachineEvent = null;
                    InspMachineDO inspMachineDO = new InspMachineDO();
                    inspMachineDO.Properties.Number = (int)machine.MachineNumber;
                    // The machine object is passed by ref, and its Identifier and MustSend are
                    // read afterwards. A machine the context rejects gets no event and no result
                    // entry.
                    if (this.m_dbImportContext.SetCurrentMachine(ref inspMachineDO))
                    {
                        // Compatibility mode is read once per machine; it decides whether a point
                        // whose mapped signal type disagrees with the detected kind is rejected
                        // with a warning.
                        bool compatibilityMode = this.m_dbDataFinder.Compatibility();
                        this.m_Panalyser = new ParametersAnalyser(machine, this.m_RefTableUnits, this.m_MWriter);
                        // The event is created before the stopped-machine check, so an inspection
                        // that is not written still gets an event that is committed and listed
                        // below.
                        this.m_MachineEvent = new InspDBMEvent(this.m_dbConnection, inspMachineDO.Properties.Identifier,
                            machine.BeginInspectionTime, machine.EndInspectionTime, Guid.Empty, machine.MachineRegime,
                            this.m_MetaProvider, this.m_MWriter, this.m_WaveDataManager);
                        // A stopped machine is written only when WriteInspectionOnStoppedMachine
                        // is set; any other regime is always written.
                        bool writeInspection = (machine.MachineRegime != MachineRegimeTypes.Stopped || this.WriteInspectionOnStoppedMachine);
                        
                        if (writeInspection)
                        {
                            AstdFilesCommon.Astd2Inspection.IInspectionVibroPointData vibroPoint = null;
                            AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData regimePoint = null;
                            
                            // Yields the machine's points in ascending point number, one at a
                            // time; vibroPoint and regimePoint are never both set by a true
                            // return.
                            while (this.m_Panalyser.NextParameter(out vibroPoint, out regimePoint))
                            {
                                // signalCount grows for every point returned, including points
                                // skipped below, so later reports still reflect all points passed.
                                signalCount += step;

                                // The mapping is looked up by the file point number; an Undefined
                                // type leaves the number at 0, and that point is skipped.
                                SignalTypes signalType = this.m_dbDataFinder.CompatibilityType(this.m_Panalyser.CurrentPointNumber);
                                this.m_CompatiblePointNumber = 0;

                                if (signalType != SignalTypes.Undefined)
                                {
                                    this.m_CompatiblePointNumber = this.m_dbDataFinder.CompatibilityNumber(this.m_Panalyser.CurrentPointNumber);
                                }

                                if (this.m_CompatiblePointNumber == 0)
                                {
                                    continue;
                                }
                                
                                if (vibroPoint == null && regimePoint == null)
                                {
                                    break;
                                }

                                // Two candidate points are built from the same file point with the
                                // mapped number, one as SPU and one as AV, with cloned channel
                                // properties. The data finder uses them to decide which kind the
                                // database holds.
                                if (vibroPoint != null)
                                {
                                    InspPointDO sauPoint = new InspPointDO();
                                    sauPoint.Properties = vibroPoint.MachinePoint.Clone() as MachinePoint;
                                    sauPoint.ModelProperties = vibroPoint.ModelPointProperties.Clone() as ModelPointProperties;
                                    sauPoint.Properties.Number = this.m_CompatiblePointNumber;
                                    sauPoint.ChannelType = ChannelTypes.SPU;
                                    sauPoint.Channels = new ChannelProperties[vibroPoint.VibroChannels.Length];
                                    for (int i = 0; i < vibroPoint.VibroChannels.Length; i++)
                                    {
                                        sauPoint.Channels[i] = vibroPoint.VibroChannels[i].Properties.Clone() as ChannelProperties;
                                    }

                                    InspPointDO avPoint = new InspPointDO();
                                    avPoint.Properties = vibroPoint.MachinePoint.Clone() as MachinePoint;
                                    avPoint.ModelProperties = vibroPoint.ModelPointProperties.Clone() as ModelPointProperties;
                                    avPoint.Properties.Number = this.m_CompatiblePointNumber;
                                    avPoint.ChannelType = ChannelTypes.AV;
                                    avPoint.Channels = new ChannelProperties[vibroPoint.VibroChannels.Length];
                                    for (int i = 0; i < vibroPoint.VibroChannels.Length; i++)
                                    {
                                        avPoint.Channels[i] = vibroPoint.VibroChannels[i].Properties.Clone() as ChannelProperties;
                                    }

                                    InspWaveDO vibroWave = new InspWaveDO();
                                    // Only channel 0's signal is used for the lookup, so a vibro
                                    // point must carry at least one channel whose signal is an
                                    // IWave.
                                    vibroWave.Properties = ((AstdFilesCommon.IWave)vibroPoint.VibroChannels[0].Signal).Properties.Clone() as WaveProperties;
                                    InspPointDO avPointMeta;
                                    
                                    // When a matching axial-shift parameter is found, the returned
                                    // point's channel type decides the route. AV means the point
                                    // is written as a regime value taken from its average;
                                    // anything else means it is written as vibration.
                                    if (this.m_dbDataFinder.FindAxialShiftParameter(sauPoint, avPoint, vibroWave, out avPointMeta))
                                    {
                                        if (avPointMeta.ChannelType == ChannelTypes.AV)
                                        {
                                            // In compatibility mode, a point the database maps to
                                            // a type other than Regime is refused here with a
                                            // warning and not written.
                                            if (compatibilityMode && this.m_dbDataFinder.CompatibilityType(this.m_Panalyser.CurrentPointNumber) != SignalTypes.Regime)
                                            {
                                                this.m_MWriter.WriteWarning(
                                                    ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspCompError"),
                                                    ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspCompFileData"),
                                                    "");
                                                continue;
                                            }

                                            // This branch and the next end with continue, so no
                                            // progress is reported for these points; signalCount
                                            // has already advanced.
                                            this.WriteRegimeParameterFromAverage(vibroPoint);
                                            continue;
                                        }
                                        else
                                        {
                                            if (compatibilityMode && this.m_dbDataFinder.CompatibilityType(this.m_Panalyser.CurrentPointNumber) != SignalTypes.Vibro)
                                            {
                                                this.m_MWriter.WriteWarning(
                                                    ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspCompError"),
                                                    ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspCompFileData"),
                                                    "");
                                                continue;
                                            }

                                            this.WriteVibroParameter(vibroPoint);
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // No axial-shift match: the point is treated as vibration.
                                        // Unlike the branches above, this path falls through to
                                        // the progress report.
                                        if (compatibilityMode && this.m_dbDataFinder.CompatibilityType(this.m_Panalyser.CurrentPointNumber) != SignalTypes.Vibro)
                                        {
                                            this.m_MWriter.WriteWarning(
                                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspCompError"),
                                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspCompFileData"),
                                                "");
                                            continue;
                                        }

                                        this.WriteVibroParameter(vibroPoint);
                                    }
                                }

                                if (regimePoint != null)
                                {
                                    // The signal type is queried with the file point number, not
                                    // the mapped m_CompatiblePointNumber; the Write methods still
                                    // use the mapped number.
                                    SignalTypes sgType = this.GetSignalTypeForASTD2Point(inspMachineDO.Properties.Identifier, this.m_Panalyser.CurrentPointNumber);

                                    // Signal types other than Tacho and Regime are not written.
                                    switch (sgType)
                                    {
                                        case SignalTypes.Tacho:
                                            this.WriteTachoParameter(regimePoint);
                                            break;
                                        case SignalTypes.Regime:
                                            this.WriteRegimeParameter(regimePoint);
                                            break;
                                    }
                                }

                                // Convert.ToInt32 rounds halves to even. For example, with a step
                                // of 12.5, a signalCount of 12.5 reports 12 and 37.5 reports 38.
                                this.m_ThisOperation.ReportProgress(Convert.ToInt32(signalCount), this.m_MWriter.Source);
                            }
                        }
                        else
                        {
                            // The warning names the machine by its bracketed organization, plant,
                            // workshop and machine-number path.
                            this.m_MWriter.WriteWarning(string.Format(ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspNotWritten"),
                                machine.BeginInspectionTime, "["+ systemID.OrganizationCode + "]\\[" + systemID.PlantCode + "]\\[" + systemID.WorkShopCode+ "]\\[" + machine.MachineNumber + "]"),
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspNotWrittenReason"), 
                                ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspNotWrittenRecom"));
                        }   

                        // The event ID is recorded whether or not the commit succeeds; only
                        // successful commits of machines flagged MustSend also go to the send
                        // list.
                        this.m_Result.MachineEventIDList.Add(this.m_MachineEvent.ID);
                        bool success = this.m_MachineEvent.CommitEvent(machine.InspectionState);

                        if (success && inspMachineDO.MustSend)
                        {
                            this.m_Result.MachineEventIDListForSend.Add(this.m_MachineEvent.ID);
                        }
                    }
                }
            } 
            finally
            {
                // Disposes whichever event the field holds when the method leaves, normally or by
                // exception.
                if (this.m_MachineEvent != null)
                {
                    this.m_MachineEvent.Dispose();
                    this.m_MachineEvent = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes a vibro point as a regime value, using the first calculated parameter with an
        /// Average value type on channel 0's signal. It returns silently if there is no such
        /// parameter, if it is invalid, if the AV point is rejected, or if the parameter is not
        /// found.
        /// </summary>
        private void WriteRegimeParameterFromAverage(AstdFilesCommon.Astd2Inspection.IInspectionVibroPointData vibroPoint)
        {
            AstdFilesCommon.ICalcParameterData averageCalc = null;
            foreach (AstdFilesCommon.ICalcParameterData calcParameter in vibroPoint.VibroChannels[0].Signal.CalcParameters)
            {
                if (calcParameter.Properties.ParameterValueType == ValueTypes.Average)
                {
                    averageCalc = calcParameter;
                    break;
                }
            }

            if (averageCalc == null)
            {
                return;
            }

            if (!this.CheckValidity(averageCalc.Validity))
            {
                return;
            }

            InspPointDO avPoint = new InspPointDO();
            avPoint.Properties = vibroPoint.MachinePoint.Clone() as MachinePoint;
            avPoint.ModelProperties = vibroPoint.ModelPointProperties.Clone() as ModelPointProperties;
            avPoint.ChannelType = ChannelTypes.AV;
            avPoint.Properties.Number = this.m_CompatiblePointNumber;
            // The AV point gets the mapped number and is selected through SetCurrentSAUPoint
            // before the parameter lookup, which relies on this current point.
            if (!this.m_dbImportContext.SetCurrentSAUPoint(ref avPoint))
            {
                return;
            }

            InspParameterDO avParameterMeta = new InspParameterDO();
            avParameterMeta.Properties = averageCalc.Properties.Clone() as ParameterProperties;
            InspParameterFullIDDO avParameterFullID;
            ParameterProperties avParameterMetaToMachine;
            // FindParameter returns the database's properties for this parameter, whose unit type
            // is the target of the conversion below.
            if (!this.m_dbDataFinder.FindParameter(avParameterMeta, out avParameterMetaToMachine, out avParameterFullID))
            {
                return;
            }

            InspDataParameterDO avParameterData = new InspDataParameterDO();
            avParameterData.FullID = avParameterFullID;
            avParameterData.Meta = avParameterMeta;
            avParameterData.MeasurementTime = averageCalc.MeasurementTime;
            // Converts from the file's unit to the database unit; the value type is passed along
            // with both units.
            avParameterData.Value = this.ScalarConvertUnits(averageCalc.Value, avParameterMeta.Properties.UnitType, avParameterMetaToMachine.UnitType,
                avParameterMeta.Properties.ParameterValueType);
            this.m_MachineEvent.AddParameterData(avParameterData);
        }

        /// <summary>
        /// Writes a regime parameter point as one scalar. Validity is checked before the point is
        /// selected, so an invalid channel selects nothing.
        /// </summary>
        private void WriteRegimeParameter(AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData regimePoint)
        {
            InspPointDO regimePointData = new InspPointDO();
            regimePointData.Properties = regimePoint.MachinePoint.Clone() as MachinePoint;
            regimePointData.ModelProperties = regimePoint.ModelPointProperties.Clone() as ModelPointProperties;
            regimePointData.ChannelType = ChannelTypes.AV;

            if (!this.CheckValidity(regimePoint.ParameterChannel.Validity))
            {
                return;
            }
            
            regimePointData.Properties.Number = this.m_CompatiblePointNumber;
            if (!this.m_dbImportContext.SetCurrentSAUPoint(ref regimePointData))
            {
                return;
            }

            InspParameterDO regimeParam = new InspParameterDO();
            regimeParam.Properties = regimePoint.ParameterChannel.Properties.Clone() as ParameterProperties;
            InspParameterFullIDDO regFullID;
            ParameterProperties regParamToMachine;
            if (!this.m_dbDataFinder.FindParameter(regimeParam, out regParamToMachine, out regFullID))
            {
                return;
            }

            InspDataParameterDO result = new InspDataParameterDO();
            result.FullID = regFullID;
            result.Meta = regimeParam;
            result.MeasurementTime = regimePoint.ParameterChannel.MeasurementTime;
            result.Value = this.ScalarConvertUnits(regimePoint.ParameterChannel.FloatValue, regimeParam.Properties.UnitType,
                regParamToMachine.UnitType, regimeParam.Properties.ParameterValueType);
            this.m_MachineEvent.AddParameterData(result);
        }

        /// <summary>
        /// Same steps as WriteRegimeParameter, except the point is selected with
        /// SetCurrentTachoPoint.
        /// </summary>
        private void WriteTachoParameter(AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData tachoPoint)
        {
            InspPointDO regimePointData = new InspPointDO();
            regimePointData.Properties = tachoPoint.MachinePoint.Clone() as MachinePoint;
            regimePointData.ModelProperties = tachoPoint.ModelPointProperties.Clone() as ModelPointProperties;
            regimePointData.ChannelType = ChannelTypes.AV;
            regimePointData.Properties.Number = this.m_CompatiblePointNumber;
            if (!this.CheckValidity(tachoPoint.ParameterChannel.Validity))
            {
                return;
            }

            if (!this.m_dbImportContext.SetCurrentTachoPoint(ref regimePointData))
            {
                return;
            }

            InspParameterDO regimeParam = new InspParameterDO();
            regimeParam.Properties = tachoPoint.ParameterChannel.Properties.Clone() as ParameterProperties;
            InspParameterFullIDDO regFullID;
            ParameterProperties regParamToMachine;
            if (!this.m_dbDataFinder.FindParameter(regimeParam, out regParamToMachine, out regFullID))
            {
                return;
            }

            InspDataParameterDO result = new InspDataParameterDO();
            result.FullID = regFullID;
            result.Meta = regimeParam;
            result.MeasurementTime = tachoPoint.ParameterChannel.MeasurementTime;
            result.Value = this.ScalarConvertUnits(tachoPoint.ParameterChannel.FloatValue, regimeParam.Properties.UnitType,
                regParamToMachine.UnitType, regimeParam.Properties.ParameterValueType);
            this.m_MachineEvent.AddParameterData(result);
        }

        /// <summary>
        /// Writes a vibro point as an SPU point. For each valid channel it writes the waveform with
        /// its synchro waves, then the channel's calculated parameters and bands. A channel whose
        /// steps fail is skipped without affecting the others.
        /// </summary>
        private void WriteVibroParameter(AstdFilesCommon.Astd2Inspection.IInspectionVibroPointData vibroPoint)
        {
            InspPointDO spu = new InspPointDO();
            spu.Properties = vibroPoint.MachinePoint.Clone() as MachinePoint;
            spu.ModelProperties = vibroPoint.ModelPointProperties.Clone() as ModelPointProperties;
            spu.ChannelType = ChannelTypes.SPU;
            spu.Properties.Number = this.m_CompatiblePointNumber;
            // If the SPU point is rejected, none of its channels are written.
            if (!this.m_dbImportContext.SetCurrentPoint(ref spu))
            {
                return;
            }

            foreach (AstdFilesCommon.IVibroChannelData vibroChannel in vibroPoint.VibroChannels)
            {
                InspChannelDO channel = new InspChannelDO();
                channel.Properties = vibroChannel.Properties.Clone() as ChannelProperties;
                // Each channel's signal is used as an IWave; its validity gates the whole channel,
                // including parameters and bands.
                AstdFilesCommon.IWave wave = vibroChannel.Signal as AstdFilesCommon.IWave;

                if (!this.CheckValidity(wave.Validity))
                {
                    continue;
                }

                if (!this.m_dbImportContext.SetCurrentChannel(SignalTypes.Vibro, ref channel))
                {
                    continue;
                }

                InspWaveDO waveMeta = new InspWaveDO();
                waveMeta.Properties = wave.Properties.Clone() as WaveProperties;
                WaveProperties waveMetaToMachine;
                InspParameterFullIDDO waveFullID;
                if (!this.m_dbDataFinder.FindWave(waveMeta, out waveMetaToMachine, out waveFullID))
                {
                    continue;
                }

                InspDataWaveDO waveData = new InspDataWaveDO();
                waveData.FullID = waveFullID;
                waveData.MeasurementTime = wave.MeasurementTime;
                waveData.Meta = waveMeta;
                // The sample array is converted in place, and that same array is stored as the
                // wave data; a failed conversion skips the channel.
                float[] convertData = wave.Data.AsFloat;
                if (!this.VectorConvertUnits(convertData, waveMeta.Properties.UnitType, waveMetaToMachine.UnitType))
                {
                    continue;
                }

                waveData.Data = convertData;
                
                List<InspSynchroWaveDataDO> synchroWaves = new List<InspSynchroWaveDataDO>();
                foreach (AstdFilesCommon.ISynchroWave synchroWave in wave.SynchroWaves)
                {
                    AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData tachoPoint = 
                        this.m_Panalyser.TachoByNumber(synchroWave.TachoChannelNumber);
                    // A synchro wave is kept only when its tacho channel number is a known tacho
                    // point whose unit type is Ue or Uo.
                    if ((tachoPoint == null) || (tachoPoint.ParameterChannel.Properties.UnitType != DomainObjects.UnitTypes.Ue &&
                        tachoPoint.ParameterChannel.Properties.UnitType != DomainObjects.UnitTypes.Uo))
                    {
                        continue;
                    }
                    InspSynchroWaveDataDO synchroWaveData = new InspSynchroWaveDataDO();
                    synchroWaveData.TimePrecision = synchroWave.Data.Resolution;
                    synchroWaveData.Values = synchroWave.Data.Values;
                    // The tacho number is the analyser's sequential tacho index, not the file
                    // point number; the data finder resolves the database tacho point from that
                    // index.
                    int tachoNumber = this.m_Panalyser.TachoNumber(synchroWave.TachoChannelNumber);
                    synchroWaveData.TachoPointID = this.m_dbDataFinder.FindTachoByPointNumber(tachoNumber);
                    synchroWaves.Add(synchroWaveData);
                }
                waveData.SynchroWaves = synchroWaves.ToArray();

                // Parameters and bands are added only after the wave itself has been accepted by
                // the event.
                if (!this.m_MachineEvent.AddWaveData(waveData))
                {
                    continue;
                }

                AstdFilesCommon.ICalcParameterData[] calcParameters = new AstdFilesCommon.ICalcParameterData[vibroChannel.Signal.CalcParameters.Length];

                for (int i = 0; i < vibroChannel.Signal.CalcParameters.Length; i++)
                {
                    calcParameters[i] = vibroChannel.Signal.CalcParameters[i];
                }

                foreach (AstdFilesCommon.ICalcParameterData calcParameter in calcParameters)
                {
                    // Null entries in the calculated-parameter array are tolerated and skipped.
                    if (calcParameter == null)
                    {
                        continue;
                    }

                    if (!this.CheckValidity(calcParameter.Validity))
                    {
                        continue;
                    }

                    InspParameterDO parameterMeta = new InspParameterDO();
                    parameterMeta.Properties = calcParameter.Properties.Clone() as ParameterProperties;
                    ParameterProperties paramMetaToMachine;
                    InspParameterFullIDDO paramFullID;
                    // Calculated parameters are matched with FindControlParameter and added as
                    // control parameter data, unlike the scalar values in the other Write methods.
                    if (!this.m_dbDataFinder.FindControlParameter(parameterMeta, out paramMetaToMachine, out paramFullID))
                    {
                        continue;
                    }

                    InspDataParameterDO parameterData = new InspDataParameterDO();
                    parameterData.FullID = paramFullID;
                    parameterData.MeasurementTime = calcParameter.MeasurementTime;
                    parameterData.Meta = parameterMeta;
                    parameterData.Value = this.ScalarConvertUnits(calcParameter.Value, parameterMeta.Properties.UnitType, paramMetaToMachine.UnitType,
                        parameterMeta.Properties.ParameterValueType);
                    this.m_MachineEvent.AddControlParameterData(parameterData);
                }

                AstdFilesCommon.IBandData[] bands = vibroChannel.Signal.Bands;

                // A signal with no band array contributes no bands.
                if (bands != null)
                {
                    foreach (AstdFilesCommon.IBandData wBandData in bands)
                    {
                        if (this.CheckValidity(wBandData.Validity))
                        {
                            // Relative bands are tied to a tacho channel; they are skipped if that
                            // channel is not a tacho point or if its tacho reading is invalid.
                            if (wBandData is AstdFilesCommon.IRelativeBandData)
                            {
                                // Астд2 ОСГ
                                AstdFilesCommon.IRelativeBandData rBand = wBandData as AstdFilesCommon.IRelativeBandData;

                                InspRelBandDO rBandMeta = new InspRelBandDO();
                                rBandMeta.Properties = rBand.RelProperties.Clone() as RelBandProperties;

                                // TachoNumber returns -1 for a channel number that is not a known
                                // tacho point.
                                rBandMeta.TachoChannelPointNumber = this.m_Panalyser.TachoNumber(rBand.TachoChannelNumber);
                                if (rBandMeta.TachoChannelPointNumber == -1)
                                {
                                    continue;
                                }

                                AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData tacho =
                                    this.m_Panalyser.TachoByNumber(rBand.TachoChannelNumber);
                                if ((tacho != null) && (!this.CheckValidity(tacho.ParameterChannel.Validity)))
                                {
                                    continue;
                                }

                                InspParameterFullIDDO rBandFullID;
                                ParameterProperties rBandMetaToMachine;
                                InspDataParameterDO rBandData = new InspDataParameterDO();
                                // Phase metadata and value are attached only when the band carries
                                // a phase.
                                if ((rBand.Phase != null))
                                {
                                    rBandMeta.Phase = rBand.Phase.Properties.Clone() as ParameterProperties;
                                    rBandData.PhaseValue = rBand.Phase.Value;
                                }
                                ParameterProperties phaseMetaToMachine;
                                // FindBand also returns the database phase metadata, which
                                // replaces the file's phase properties on the band metadata.
                                if (!this.m_dbDataFinder.FindBand(rBandMeta, out phaseMetaToMachine, out rBandMetaToMachine, out rBandFullID))
                                {
                                    continue;
                                }
                                rBandData.FullID = rBandFullID;
                                rBandMeta.Phase = phaseMetaToMachine;

                                rBandData.MeasurementTime = rBand.MeasurementTime;
                                rBandData.Meta = rBandMeta;
                                rBandData.Value = rBand.Value;
                                rBandData.Value = this.ScalarConvertUnits(rBandData.Value, rBandData.Meta.Properties.UnitType, rBandMetaToMachine.UnitType,
                                rBandData.Meta.Properties.ParameterValueType);
                                this.m_MachineEvent.AddBandData(rBandData);
                                continue;
                            }
                            else if (wBandData is AstdFilesCommon.IAST2RemainderBandData)
                            {
                                // Астд2 ОСГ ОХП
                                AstdFilesCommon.IAST2RemainderBandData remBand = wBandData as AstdFilesCommon.IAST2RemainderBandData;

                                InspRemBandDO remBandMeta = new InspRemBandDO();
                                // The band properties are tagged as Remainder before the lookup.
                                // Its contained relative bands are collected with their tacho
                                // numbers, which may be -1 because they are not filtered here.
                                remBandMeta.Properties = wBandData.Properties;
                                ((BandProperties)remBandMeta.Properties).BandType = BandTypes.Remainder;
                                remBandMeta.RBands = new List<InspRelBandDO>();
                                foreach (AstdFilesCommon.IBandData bandData in remBand.Bands)
                                {
                                    AstdFilesCommon.IRelativeBandData rband = bandData as AstdFilesCommon.IRelativeBandData;
                                    if (rband != null)
                                    {
                                        InspRelBandDO rBandMeta = new InspRelBandDO();
                                        rBandMeta.TachoChannelPointNumber = this.m_Panalyser.TachoNumber(rband.TachoChannelNumber);
                                        rBandMeta.Properties = rband.RelProperties.Clone() as RelBandProperties;
                                        remBandMeta.RBands.Add(rBandMeta);
                                    }
                                }
                                ParameterProperties remPhaseMetaToMachine;
                                ParameterProperties remBandMetaToMachine;
                                InspParameterFullIDDO remBandFullID;
                                // As with the other band kinds, the value is converted from the
                                // file unit to the unit FindBand returns.
                                if (!this.m_dbDataFinder.FindBand(remBandMeta, out remPhaseMetaToMachine, out remBandMetaToMachine, out remBandFullID))
                                {
                                    continue;
                                }
                                InspDataParameterDO remBandData = new InspDataParameterDO();
                                remBandData.FullID = remBandFullID;
                                remBandData.MeasurementTime = remBand.MeasurementTime;
                                remBandData.Meta = remBandMeta;
                                remBandData.Value = remBand.Value;
                                remBandData.Value = this.ScalarConvertUnits(remBandData.Value, remBandData.Meta.Properties.UnitType, remBandMetaToMachine.UnitType,
                                remBandData.Meta.Properties.ParameterValueType);
                                this.m_MachineEvent.AddBandData(remBandData);
                                continue;
                            }
                            else
                            {
                                // Стандартная полоса
                                InspBandDO bandMeta = new InspBandDO();
                                // Any other band is matched by its cloned band properties alone,
                                // with no tacho or phase handling.
                                bandMeta.Properties = wBandData.Properties.Clone() as BandProperties;
                                ParameterProperties bandPhaseMetaToMachine;
                                ParameterProperties bandMetaToMachine;
                                InspParameterFullIDDO bandFullID;
                                if (!this.m_dbDataFinder.FindBand(bandMeta, out bandPhaseMetaToMachine, out bandMetaToMachine, out bandFullID))
                                {
                                    continue;
                                }
                                InspDataParameterDO bandData = new InspDataParameterDO();
                                bandData.FullID = bandFullID;
                                bandData.MeasurementTime = wBandData.MeasurementTime;
                                bandData.Meta = bandMeta;
                                bandData.Value = wBandData.Value;
                                bandData.Value = this.ScalarConvertUnits(bandData.Value, bandData.Meta.Properties.UnitType, bandMetaToMachine.UnitType,
                                bandData.Meta.Properties.ParameterValueType);
                                this.m_MachineEvent.AddBandData(bandData);
                                continue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the signal type configured for an Astd2 point number on a machine. It follows the
        /// machine's model setting to its online-device links, then to the Astd2 point link with
        /// that number, then to the channel's parameter setting.
        /// </summary>
        private DomainObjects.SignalTypes GetSignalTypeForASTD2Point(Guid machineID, int astd2PointNumber)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = this.m_dbConnection.CreateCommand(
                @"
                SELECT PS.SIGNAL_TYPE_ID
                FROM TMACHINES M
                INNER JOIN TONL_DEV_MODEL_MM_SETTING_LINKS ODL ON ODL.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                INNER JOIN TASTD2_POINT_LINKS APL ON
	                APL.ONLINE_DEVICE_MODEL_ID = ODL.ONLINE_DEVICE_MODEL_ID AND APL.ASTD2_POINT_NUMBER = @POINT_NUMBER
                INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = APL.CHANNEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID

                WHERE
	                M.MACHINE_ID = @MACHINE_ID");

                cmd.Parameters.AddWithValue("@MACHINE_ID", machineID);
                cmd.Parameters.AddWithValue("@POINT_NUMBER", astd2PointNumber);

                // ExecuteScalar reads the first column of the first row, and the result is cast
                // directly to SignalTypes.
                return (DomainObjects.SignalTypes)cmd.ExecuteScalar();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Indexes one machine's vibro and parameter points by point number for ordered traversal.
        /// Duplicate numbers are dropped with one warning, and tacho parameter points are numbered
        /// for lookup by synchro waves and relative bands.
        /// </summary>
        private sealed class ParametersAnalyser
        {
            /// <summary>
            /// Cursor for NextParameter; it starts at 0 and, after a successful call, holds the
            /// number of the point just returned.
            /// </summary>
            private int m_SelectedNumber = 0;

            /// <summary>
            /// Point number to vibro or parameter point object; a number present in the file more
            /// than once is absent here.
            /// </summary>
            private readonly Dictionary<int, object> m_OrderObjects = new Dictionary<int, object>();
            /// <summary>
            /// Tacho point number to sequential tacho index, starting at 1.
            /// </summary>
            private readonly Dictionary<int, int> m_TachoNumbers = new Dictionary<int, int>();
            /// <summary>
            /// Tacho point number to the tacho point itself; filled together with m_TachoNumbers,
            /// so both hold the same keys.
            /// </summary>
            private readonly Dictionary<int, AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData> m_TachoData =
                new Dictionary<int, AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData>();

            private readonly AstdFilesCommon.Astd2Inspection.IInspectionVibroPointData[] vibroPoints;
            private readonly AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData[] parameterPoints;
            private readonly RefTableUnits m_RefTableUnits;

            /// <summary>
            /// Highest point number ever added, including numbers later removed as duplicates;
            /// NextParameter skips such gaps.
            /// </summary>
            private readonly int m_MaxMachinePointNumber = 0;

            public ParametersAnalyser(AstdFilesCommon.Astd2Inspection.IMachineData machine, RefTableUnits refTableUnits, MessageWriter messageWriter)
            {
                List<int> conflictedSignalNumbers = new List<int>();

                this.m_RefTableUnits = refTableUnits;
                this.vibroPoints = machine.InpectionVibroPoints;
                this.parameterPoints = machine.InspectionParameterPoints;

                // Vibro and parameter points share one number space. For example, vibro 1, 2, 5
                // and parameters 2, 4 leave entries 1, 4 and 5, mark 2 as conflicting, and set the
                // maximum to 5.
                for (int i = 0; i < this.vibroPoints.Length; i++)
                {
                    int currentNumber = this.vibroPoints[i].MachinePoint.Number;

                    if (this.m_OrderObjects.ContainsKey(currentNumber) || conflictedSignalNumbers.Contains(currentNumber))
                    {
                        this.m_OrderObjects.Remove(currentNumber);

                        if (!conflictedSignalNumbers.Contains(currentNumber))
                        {
                            conflictedSignalNumbers.Add(currentNumber);
                        }
                    }
                    else
                    {
                        this.m_OrderObjects.Add(currentNumber, this.vibroPoints[i]);

                        if (this.m_MaxMachinePointNumber < currentNumber)
                        {
                            this.m_MaxMachinePointNumber = currentNumber;
                        }
                    }
                }

                for (int i = 0; i < this.parameterPoints.Length; i++)
                {
                    int currentNumber = this.parameterPoints[i].MachinePoint.Number;

                    // Checking the conflict list as well handles a third copy: its number is
                    // already removed, so Remove does nothing and the number stays excluded.
                    if (this.m_OrderObjects.ContainsKey(currentNumber) || conflictedSignalNumbers.Contains(currentNumber))
                    {
                        this.m_OrderObjects.Remove(currentNumber);

                        if (!conflictedSignalNumbers.Contains(currentNumber))
                        {
                            conflictedSignalNumbers.Add(currentNumber);
                        }
                    }
                    else
                    {
                        this.m_OrderObjects.Add(currentNumber, this.parameterPoints[i]);

                        if (this.m_MaxMachinePointNumber < currentNumber)
                        {
                            this.m_MaxMachinePointNumber = currentNumber;
                        }
                    }
                }

                if (conflictedSignalNumbers.Count != 0)
                {
                    // Conflicting numbers are joined with commas in the order first seen, for
                    // example "2, 7", and reported in one warning.
                    StringBuilder numbers = new StringBuilder();
                    foreach (int number in conflictedSignalNumbers)
                    {
                        if (numbers.Length == 0)
                        {
                            numbers.Append(number);
                            continue;
                        }

                        numbers.Append(", " + number);
                    }
                    string message = string.Format(ResourceLoaderStr.GetString("StoreInspection2DBOperation_DuplicatePointsMessage"), numbers);
                    string reason = ResourceLoaderStr.GetString("StoreInspection2DBOperation_DuplicatePointsReason");
                    string recommendation = ResourceLoaderStr.GetString("StoreInspection2DBOperation_DuplicatePointsRecom");

                    messageWriter.WriteWarning(message, reason, recommendation);
                }

                // Tacho indices follow the dictionary's enumeration order, which is not
                // necessarily point-number order.
                int tachoNumber = 1;
                foreach (KeyValuePair<int, object> item in this.m_OrderObjects)
                {
                    object currentSignal = item.Value;

                    if (currentSignal is AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData)
                    {
                        AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData param = currentSignal as AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData;
                        // A parameter point counts as tacho when its unit type belongs to the
                        // TachoParameters unit group; vibro points are never numbered.
                        RefTableUnitGroup[] unitGroups = this.m_RefTableUnits.GetUnitGroups(param.ParameterChannel.Properties.UnitType);
                        int k = 0;
                        for (; k < unitGroups.Length; k++)
                        {
                            if (unitGroups[k].GroupId == UnitGroups.TachoParameters)
                            {
                                break;
                            }
                        }

                        // The loop stops at the first TachoParameters group, so k below the array
                        // length means a match was found.
                        if (k < unitGroups.Length)
                        {
                            this.m_TachoNumbers.Add(param.MachinePoint.Number, tachoNumber);
                            this.m_TachoData.Add(param.MachinePoint.Number, param);

                            tachoNumber++;
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the tacho point with this point number, or null when the number is not a
            /// tacho point.
            /// </summary>
            public AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData TachoByNumber(int number)
            {
                AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData tachoParameter = null;
                if (this.m_TachoData.TryGetValue(number, out tachoParameter))
                {
                    return tachoParameter;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns the sequential tacho index for a point number, or -1 when the number is not
            /// a tacho point.
            /// </summary>
            public int TachoNumber(int number)
            {
                int result;
                if (!this.m_TachoNumbers.TryGetValue(number, out result))
                {
                    return -1;
                }

                return result;
            }

            public int CurrentPointNumber
            {
                get
                {
                    return this.m_SelectedNumber;
                }
            }

            /// <summary>
            /// Advances to the next existing point number and returns its point in the matching out
            /// parameter. With entries 1, 4 and 5, successive calls return 1, 4, 5 and then false.
            /// </summary>
            public bool NextParameter(out AstdFilesCommon.Astd2Inspection.IInspectionVibroPointData vPoint, out AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData pPoint)
            {
                object resultpoint = null;

                vPoint = null;
                pPoint = null;
                
                // Incrementing first leaves m_SelectedNumber on the returned point, which Import
                // reads through CurrentPointNumber.
                this.m_SelectedNumber++;

                if (this.m_SelectedNumber > this.m_MaxMachinePointNumber)
                {
                    return false;
                }

                while (this.m_SelectedNumber <= this.m_MaxMachinePointNumber)
                {
                    if (this.m_OrderObjects.TryGetValue(this.m_SelectedNumber, out resultpoint))
                    {
                        break;
                    }

                    this.m_SelectedNumber++;
                }

                // Reached when every number above the previous one is a gap, for example a removed
                // duplicate at the maximum.
                if (this.m_SelectedNumber > this.m_MaxMachinePointNumber)
                {
                    return false;
                }

                // An entry that is neither a vibro nor a parameter point also ends the traversal
                // with false.
                if (resultpoint is AstdFilesCommon.Astd2Inspection.IInspectionVibroPointData)
                {
                    vPoint = resultpoint as AstdFilesCommon.Astd2Inspection.IInspectionVibroPointData;
                    return true;
                }
                else if (resultpoint is AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData)
                {
                    pPoint = resultpoint as AstdFilesCommon.Astd2Inspection.IInspectionParameterPointData;
                    return true;
                }

                return false;
            }
        }
    }
}
