/*
 * Imports one device inspection file into the database as a single machine event. Import finds the
 * workshop from the file's system ID and the machine from the device numbers. It then opens an
 * InspDBMEvent using the timing and regime of the first device, and walks each device's vibration,
 * tacho and regime channels. Each channel is matched to a configured point and channel, and the
 * matching waves, parameters and bands are added to the event. The Write helpers share
 * m_MachineEvent and the import context set by the SetCurrent* calls, so they only work inside
 * Import. Import commits the event at the end and disposes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using astdINSP = Zenledor.Astd3DataFiles;
using astdWaveDataFile = Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using mtImpMathMeasDecorated = Zenledor.AstdFilesCommon;
using Zenledor.Astd3DataFiles;
using Zenledor.VDEDataArrayFilesManager;
using UnitType = Zenledor.DomainObjects.UnitTypes;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Импортер устройств 
    /// </summary>
    internal sealed class DeviceImporter:ImporterBase
    {
        /// <summary>
        /// данные
        /// </summary>
        private readonly IDeviceDataFinder m_dbDeviceFinder;

        /// <summary>
        /// The event being built by the current Import call. It is created once the machine is
        /// resolved, filled by every Write helper, and disposed and set to null in Import's finally
        /// block, so it is null between calls.
        /// </summary>
        private InspDBMEvent m_MachineEvent;
    
        /// <summary>
        /// Создает экземпляр
        /// </summary>
        /// <param name="sqlConnection"></param>
        /// <param name="dbMetaProvider"></param>
        /// <param name="refTableUnits"></param>
        /// <param name="refTableDirections"></param>
        /// <param name="mWriter"></param>
        /// <param name="parentOperation"></param>
        /// <param name="fm"></param>
        public DeviceImporter(SQLTransactConnection sqlConnection, DBMetaProvider dbMetaProvider, Zenledor.VDEFacade.RefTableUnits refTableUnits, Zenledor.VDEFacade.RefTableDirections refTableDirections, MessageWriter mWriter, StoreInspection2DBOperation parentOperation, IFloatDataArrayFileManager fm): base(sqlConnection, dbMetaProvider, refTableUnits, refTableDirections, mWriter, parentOperation, fm)
        {
            // The metadata provider must also implement IDeviceDataFinder; if it does not, this
            // cast throws InvalidCastException when the importer is constructed.
            this.m_dbDeviceFinder = (IDeviceDataFinder)dbMetaProvider;
        }
        /// <summary>
        /// Импортировать файл данных по устройствам
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Import(Astd3InspectionFile data)
        {
            try
            {
                // Progress starts at 0 and later rises by step for each channel walked, toward
                // 100.
                m_ThisOperation.ReportProgress(0, m_MWriter.Source);
                Astd3DataFileLib.ASTD3_SYSTEM_ID systemId = data.SystemID;
                InspWShopDO objWShop = new InspWShopDO();
                objWShop.ParentOrganization.Code = (int)systemId.OrganizationCode;
                objWShop.ParentPlant.Code = (int)systemId.PlantCode;
                objWShop.Properties.Code = (int)systemId.WorkShopCode;
                // The workshop codes come straight from the file's system ID; if the context
                // rejects that workshop, the whole file is skipped.
                if (!m_dbImportContext.SetCurrentWShop(objWShop))
                {
                    return false;
                }
                InspMachineDO objMachine = new InspMachineDO();
                // Guid.Empty comes back when the devices belong to different machines or no
                // machine could be resolved, and the file is then skipped.
                objMachine.Properties.Identifier = CheckMachineDevice(data.Devices);
                if (objMachine.Properties.Identifier == Guid.Empty)
                {
                    return false;
                }
                // objMachine is passed by ref, so after the call it is whatever object the context
                // left in it; its MustSend flag is read at the end to decide whether the event
                // goes on the send list.
                objMachine.Properties.Number = -1;
                objMachine.ShortMachineID = -1;
                if (!m_dbImportContext.SetCurrentMachine(ref objMachine))
                {
                    return false;
                }

                // Devices[0] is used below for the event's timing and regime, so at least one
                // device is required.
                if (data.Devices.Length <= 0)
                {
                    m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_DeviceNotHaveData"), "", "");
                    return false;
                }

                // Every channel of every device is counted, including channels that later turn out
                // to have no configured point, so tick still advances for them.
                int totalCount = 0;
                for (int i = 0; i < data.Devices.Length; i++)
                {
                    totalCount += data.Devices[i].VibroChannels.Length;
                    totalCount += data.Devices[i].TachoChannels.Length;
                    totalCount += data.Devices[i].RegimeChannels.Length;                    
                }

                // A file with no channels has nothing to import and is rejected with the same
                // warning before step is computed.
                if (totalCount == 0)
                {
                    m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_DeviceNotHaveData"), "", "");
                    return false;
                }

                // Example: 8 channels give a step of 12.5; after the third channel tick is 37.5,
                // and Convert.ToInt32 rounds that to even, giving 38.
                double step = 100.0 / totalCount;
                double tick = 0;
                bool isExArr;
                // Begin and end time, inspection id and machine regime are taken from the first
                // device only; other devices' values are not used for the event.
                m_MachineEvent = new InspDBMEvent(m_dbConnection, objMachine.Properties.Identifier, data.Devices[0].BeginInspectionTime,
                    data.Devices[0].EndInspectionTime, data.Devices[0].InspID, data.Devices[0].MachineRegimeType, m_MetaProvider, m_MWriter, out isExArr, m_WaveDataManager);
                // Returning here still runs the finally block, which disposes the half-built
                // event.
                if (isExArr) return false;//если в результате выполнения конструктора произошла ошибка.
                //если в ModuleConfig отключена вставка данных по остановленному станку, данные устройств не пишутся.
                bool writeDeviceData = (data.Devices[0].MachineRegimeType != MachineRegimeTypes.Stopped) || WriteInspectionOnStoppedMachine;

                // When this is false, the loops are skipped but the event is still added and
                // committed below, so the inspection is recorded without any channel data.
                if (writeDeviceData)
                {
                    for (int i = 0; i < data.Devices.Length; i++)
                    {
                        Astd3DataFiles.IDeviceData device = data.Devices[i];
                        int devNumber = (int)device.DeviceNumber;

                        // Tacho channels are indexed by channel number so that WriteVibroChannel
                        // can find the tacho for synchro waves and relative bands; if two channels
                        // share a number, the first one is kept.
                        Dictionary<int, astdWaveDataFile.IParameterChannelData> tchannelsDict =
                            new Dictionary<int, astdWaveDataFile.IParameterChannelData>();
                        foreach (astdWaveDataFile.IParameterChannelData tcannel in device.TachoChannels)
                        {
                            if (!tchannelsDict.ContainsKey(tcannel.ChannelNumber))
                            {
                                tchannelsDict.Add(tcannel.ChannelNumber, tcannel);
                            }
                        }                    

                        foreach (astdWaveDataFile.IVibroChannelData vibroChannel in device.VibroChannels)
                        {
                            // tick advances even when no point is found, but progress is only
                            // reported for channels that map to a point.
                            tick += step;

                            InspDeviceChannel deviceChannel = new InspDeviceChannel();
                            // A vibration channel is located by its Properties.OrderNumer, whereas
                            // tacho and regime channels use ChannelNumber.
                            deviceChannel.ChannelNumber = vibroChannel.Properties.OrderNumer;
                            deviceChannel.DeviceNumber = devNumber;
                            InspPointDO point;
                            InspChannelDO channel;
                            if (m_dbDeviceFinder.FindPointChannel(deviceChannel, out point, out channel))
                            {
                                // The point's configured type decides what is stored. A vibration
                                // point gets the full wave, parameters and bands. An SAU point
                                // gets only the average calculated parameter, stored as a regime
                                // value. Any other type writes nothing, but progress is still
                                // reported.
                                switch (point.ChannelType)
                                { 
                                    case ChannelTypes.vt_OMMMvibration:
                                        WriteVibroChannel(deviceChannel, vibroChannel, point, channel, tchannelsDict);
                                        break;
                                    case ChannelTypes.vt_SAU:
                                        WriteRegimeParameterFromAverage(vibroChannel, point);
                                        break;
                                }
                                m_ThisOperation.ReportProgress(Convert.ToInt32(tick), m_MWriter.Source);
                            }
                        }
                        
                        foreach (astdWaveDataFile.IParameterChannelData tchannel in device.TachoChannels)
                        {
                            tick += step;

                            InspDeviceChannel devChannel = new InspDeviceChannel();
                            devChannel.ChannelNumber = tchannel.ChannelNumber;
                            devChannel.DeviceNumber = devNumber;
                            InspParameterDO tachoParameter = new InspParameterDO();
                            tachoParameter.Properties = tchannel.Properties.Clone() as ParameterProperties;
                            InspPointDO tpoint;
                            InspChannelDO tchannel2;

                            if (m_dbDeviceFinder.FindPointTachoChannel(devChannel, out tpoint, out tchannel2))
                            {
                                WriteTachoParameter(tchannel, tpoint);
                                m_ThisOperation.ReportProgress(Convert.ToInt32(tick), m_MWriter.Source);
                            }
                        }

                        foreach (astdWaveDataFile.IParameterChannelData regChannel in device.RegimeChannels)
                        {
                            tick += step;
                            InspDeviceChannel regChan = new InspDeviceChannel();
                            regChan.ChannelNumber = regChannel.ChannelNumber;
                            regChan.DeviceNumber = devNumber;
                            InspParameterDO regParam = new InspParameterDO();
                            regParam.Properties = regChannel.Properties.Clone() as ParameterProperties;
                            InspPointDO regPoint;
                            InspChannelDO regChan2;

                            if (m_dbDeviceFinder.FindPointSAUChannel(regChan, out regPoint, out regChan2))
                            {
                                WriteRegimeParameter(regChannel, regPoint);
                                m_ThisOperation.ReportProgress(Convert.ToInt32(tick), m_MWriter.Source);
                            }
                        }//for
                    }
                }
                // The event ID is recorded before committing, so it appears in MachineEventIDList
                // whether or not the commit succeeds; only a successful commit for a machine
                // flagged MustSend also adds it to the send list.
                m_Result.MachineEventIDList.Add(m_MachineEvent.ID);
                bool committed = m_MachineEvent.CommitEvent(true);
                if (committed && objMachine.MustSend)
                {
                    m_Result.MachineEventIDListForSend.Add(m_MachineEvent.ID);
                }
                if (!committed)
                {
                    return false;
                }
            }
            finally
            {
                // This runs on every exit path, including early returns and exceptions, so
                // m_MachineEvent never outlives a single Import call.
                if (m_MachineEvent != null)
                {
                    m_MachineEvent.Dispose();
                    m_MachineEvent = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores the first calculated parameter of type vtfAverage from a vibration channel as a
        /// regime parameter of an SAU point. Each failed step skips the channel silently: no
        /// average found, point rejected by the context, invalid data, or parameter unknown to the
        /// database.
        /// </summary>
        private void WriteRegimeParameterFromAverage(astdWaveDataFile.IVibroChannelData vibroChannel, InspPointDO point)
        {
            astdWaveDataFile.ICalcParameterData param = null;
            
            foreach(var cpara in vibroChannel.Signal.CalcParameters)
            {
                if (cpara.Properties.ParameterValueType == ValueTypes.vtfAverage)
                {
                    param = cpara;
                    break;
                }
            }
            if (param == null)
            {
                return;
            }

            // point is passed by ref and may be replaced by the context's own object.
            if (!m_dbImportContext.SetCurrentSAUPoint(ref point))
            {
                return;
            }

            if (!CheckValidity(param.Validity))
            {
                return;
            }

            {
                InspParameterDO paramDesc = new InspParameterDO();
                paramDesc.Properties = param.Properties.Clone() as ParameterProperties;
                InspParameterFullIDDO fullID;
                ParameterProperties dbProps;
                // The lookup returns the database's properties for this parameter; their UnitType
                // is the target for the unit conversion below.
                if (!m_dbDataFinder.FindParameter(paramDesc, out dbProps, out fullID))
                {
                    return;
                }

                InspDataParameterDO dataParam = new InspDataParameterDO();
                dataParam.FullID = fullID;
                dataParam.Meta = paramDesc;
                dataParam.MeasurementTime = param.MeasurementTime;
                // The file value is converted from the unit recorded in the file to the unit the
                // database stores for this parameter.
                dataParam.Value = ScalarConvertUnits(param.Value, paramDesc.Properties.UnitType, dbProps.UnitType, paramDesc.Properties.ParameterValueType);

                m_MachineEvent.AddParameterData(dataParam);

            }
        }

        /// <summary>
        /// Stores a regime channel's FloatValue as a parameter of its SAU point. The point is set
        /// in the context before the validity check, and any failed step skips the channel without
        /// a message.
        /// </summary>
        private void WriteRegimeParameter(astdWaveDataFile.IParameterChannelData regimeChannel, InspPointDO point)
        {
            if (!m_dbImportContext.SetCurrentSAUPoint(ref point)) 
            {
                return;
            }

            if (!CheckValidity(regimeChannel.Validity))
            {
                return;
            }

            InspParameterDO paramDesc = new InspParameterDO();
            paramDesc.Properties = regimeChannel.Properties.Clone() as ParameterProperties;
            InspParameterFullIDDO fullID;
            ParameterProperties dbProps;
            if (!m_dbDataFinder.FindParameter(paramDesc, out dbProps, out fullID))
            {
                return;
            }

            InspDataParameterDO dataParam = new InspDataParameterDO();
            dataParam.FullID = fullID;
            dataParam.Meta = paramDesc;
            dataParam.MeasurementTime = regimeChannel.MeasurementTime;
            dataParam.Value = ScalarConvertUnits(regimeChannel.FloatValue, paramDesc.Properties.UnitType, dbProps.UnitType, paramDesc.Properties.ParameterValueType);
            
            m_MachineEvent.AddParameterData(dataParam);
        }

        /// <summary>
        /// Stores a tacho channel's FloatValue in the same way as WriteRegimeParameter, but
        /// registers the point through SetCurrentTachoPoint instead of the SAU variant.
        /// </summary>
        private void WriteTachoParameter(astdWaveDataFile.IParameterChannelData tachoChannel, InspPointDO point)
        {
            if (!m_dbImportContext.SetCurrentTachoPoint(ref point))
            {
                return;
            }
            if (!CheckValidity(tachoChannel.Validity))
            {
                return;
            }

            InspParameterDO paramDesc = new InspParameterDO();
            paramDesc.Properties = tachoChannel.Properties.Clone() as ParameterProperties;
            InspParameterFullIDDO fullID;
            ParameterProperties dbProps;
            if (!m_dbDataFinder.FindParameter(paramDesc, out dbProps, out fullID))
            {
                return;
            }

            InspDataParameterDO dataParam = new InspDataParameterDO();
            dataParam.FullID = fullID;
            dataParam.Meta = paramDesc;
            dataParam.MeasurementTime = tachoChannel.MeasurementTime;
            dataParam.Value = ScalarConvertUnits(tachoChannel.FloatValue, paramDesc.Properties.UnitType, dbProps.UnitType, paramDesc.Properties.ParameterValueType);
            
            m_MachineEvent.AddParameterData(dataParam);
        }

        /// <summary>
        /// Writes one vibration channel: first the waveform and its synchro waves, then the
        /// calculated control parameters, then the bands. If the wave is invalid, unknown to the
        /// database, fails unit conversion, or is refused by the event, the parameters and bands of
        /// that channel are not written either.
        /// </summary>
        private void WriteVibroChannel(
            InspDeviceChannel deviceChannel, 
            astdWaveDataFile.IVibroChannelData vibroChannel, 
            InspPointDO point, 
            InspChannelDO channel, 
            IDictionary<int, astdWaveDataFile.IParameterChannelData> tchannelsDict)
        {
            // The cast requires a vibration channel's Signal to implement IWave; otherwise it
            // throws InvalidCastException.
            astdWaveDataFile.IWave wave = (astdWaveDataFile.IWave)vibroChannel.Signal;

            // Here validity is checked before the point and channel are set in the context, the
            // opposite order to the scalar helpers.
            if (!CheckValidity(wave.Validity))
            {
                return;
            }

            if (!m_dbImportContext.SetCurrentPoint(ref point))
            {
                return;
            }

            // The channel is registered as an analog signal.
            if (!m_dbImportContext.SetCurrentChannel(SignalTypes.vt_Analog, ref channel))
            {
                return;
            }

            
            InspParameterFullIDDO fullID;
            InspWaveDO waveDesc = new InspWaveDO();
            waveDesc.Properties = wave.Properties.Clone() as WaveProperties;

            WaveProperties dbProps;
            if (!m_dbDataFinder.FindWave(waveDesc, out dbProps, out fullID))
            {
                return;
            }

            InspDataWaveDO dataWave = new InspDataWaveDO();
            dataWave.FullID = fullID;
            dataWave.MeasurementTime = wave.MeasurementTime;
            dataWave.Meta = waveDesc;
            // The same array is stored in dataWave.Data after VectorConvertUnits, so any
            // conversion has to take place inside that array; a false result drops the wave and
            // the rest of this channel.
            float[] Values = wave.Data.AsFloat;
            
            if (!VectorConvertUnits(Values, waveDesc.Properties.UnitType, dbProps.UnitType))
            {
                return;
            }

            dataWave.Data = Values;
            
            List<InspSynchroWaveDataDO> tdata = new List<InspSynchroWaveDataDO>();
            // A synchro wave is kept only when its tacho channel is in the file's dictionary and
            // measured in Time or Revolution. If the tacho has no configured point, the wave is
            // still kept, with TachoPointID set to Guid.Empty.
            foreach (astdWaveDataFile.ISynchroWave sw in wave.SynchroWaves)
            {
                astdWaveDataFile.IParameterChannelData tchannel;
                
                bool found = tchannelsDict.TryGetValue(sw.TachoChannelNumber, out tchannel);
                if (found)
                {
                    if (tchannel.Properties.UnitType == UnitType.Time || tchannel.Properties.UnitType == UnitType.Revolution)
                    {
                        InspSynchroWaveDataDO swdata = new InspSynchroWaveDataDO();
                        swdata.TimePrecision = sw.Data.Resolution;
                        swdata.Values = sw.Data.Values;
                        InspDeviceChannel devChannel = new InspDeviceChannel();
                        devChannel.DeviceNumber = deviceChannel.DeviceNumber;
                        devChannel.ChannelNumber = sw.TachoChannelNumber;
                        InspPointDO tidentPoint;
                        InspChannelDO tidenfChan;

                        swdata.TachoPointID = m_dbDeviceFinder.FindPointTachoChannel(devChannel, out tidentPoint, out tidenfChan) ? tidentPoint.Properties.Identifier : Guid.Empty;
                        
                        tdata.Add(swdata);
                    }
                }
            }
            dataWave.SynchroWaves = tdata.ToArray();
            
            // If the event refuses the wave, the channel's parameters and bands are skipped as
            // well.
            if (!m_MachineEvent.AddWaveData(dataWave))
            {
                return;
            }

            #region Parameters

            //parameters
            {
                // The loop runs over a copy of the CalcParameters array and skips null entries.
                // These are stored as control parameters, through FindControlParameter and
                // AddControlParameterData, apart from the regular parameters.
                foreach (astdWaveDataFile.ICalcParameterData calcParam in
                    (astdWaveDataFile.ICalcParameterData[])vibroChannel.Signal.CalcParameters.Clone())
                {
                    if (calcParam != null && CheckValidity(calcParam.Validity))
                    {
                        InspParameterDO paramDesc = new InspParameterDO();
                        paramDesc.Properties = calcParam.Properties.Clone() as ParameterProperties;
                        ParameterProperties dbProp;
                        if (m_dbDataFinder.FindControlParameter(paramDesc, out dbProp, out fullID))
                        {
                            InspDataParameterDO dParam = new InspDataParameterDO();
                            dParam.FullID = fullID;
                            dParam.MeasurementTime = calcParam.MeasurementTime;
                            dParam.Meta = paramDesc;
                            // The raw value is stored first and then replaced by its
                            // unit-converted form.
                            dParam.Value = calcParam.Value;
                            dParam.Value = ScalarConvertUnits(dParam.Value, paramDesc.Properties.UnitType, dbProp.UnitType,
                                paramDesc.Properties.ParameterValueType);

                            m_MachineEvent.AddControlParameterData(dParam);
                        }
                    }
                }
            }
            #endregion

            #region Bands
            //bands
            {
                astdWaveDataFile.IBandData[] bands = vibroChannel.Signal.Bands;

                // A null band array is treated as having no bands.
                if (bands != null)
                {
                    foreach (astdWaveDataFile.IBandData bandData in bands)
                    {
                        if (CheckValidity(bandData.Validity))
                        {
                            // Bands are dispatched by type: relative bands are tied to one tacho
                            // channel, remainder bands carry a list of relative sub-bands, and
                            // anything else is a plain band. The relative test comes first, so an
                            // object implementing both interfaces goes down the relative path.
                            if (bandData is astdWaveDataFile.IRelativeBandData)
                            {
                                #region relative
                                astdWaveDataFile.IRelativeBandData relBandData = bandData as astdWaveDataFile.IRelativeBandData;
                                
                                if (CheckValidity(bandData.Validity))
                                {    
                                    InspRelBandDO relBand = new InspRelBandDO();
                                    relBand.Properties = relBandData.RelProperties.Clone() as RelBandProperties;
                                    InspDeviceChannel tacho = new InspDeviceChannel();
                                    tacho.DeviceNumber = deviceChannel.DeviceNumber;
                                    tacho.ChannelNumber = relBandData.TachoChannelNumber;
                                    InspPointDO tachoPoint;
                                    InspChannelDO tachoChannel;
                                    // A relative band is only written if its tacho channel maps to
                                    // a configured point; that point's Number identifies the tacho
                                    // in the band description.
                                    if (m_dbDeviceFinder.FindPointTachoChannel(tacho, out tachoPoint, out tachoChannel))
                                    {
                                        relBand.TachoChannelPointNumber = tachoPoint.Properties.Number;
                                        bool allIsValid = true;
                                        // Only a tacho channel in the file with the same number
                                        // can block the band, and only if it is invalid. If that
                                        // number is absent from the dictionary, allIsValid stays
                                        // true and the band is still written.
                                        foreach (astdWaveDataFile.IParameterChannelData tchannel2 in tchannelsDict.Values)
                                        {
                                            if (tchannel2.ChannelNumber == relBandData.TachoChannelNumber && !CheckValidity(tchannel2.Validity))
                                            {
                                                allIsValid = false;
                                                break;
                                            }
                                        }
                                        if (allIsValid)
                                        {
                                            InspDataParameterDO dataBand = new InspDataParameterDO();
                                            // The file's phase properties go into the lookup;
                                            // after a match, relBand.Phase is replaced by the
                                            // tacho frequency properties returned from the
                                            // database.
                                            if (relBandData.Phase != null)
                                            {
                                                relBand.Phase = relBandData.Phase.Properties.Clone() as ParameterProperties;
                                                dataBand.PhaseValue = relBandData.Phase.Value;
                                            }

                                            if (m_dbDataFinder.FindBand(relBand, out ParameterProperties tachofreqProps, out ParameterProperties bandProps, out fullID))
                                            {
                                                dataBand.FullID = fullID;
                                                relBand.Phase = tachofreqProps;
                                                dataBand.MeasurementTime = relBandData.MeasurementTime;
                                                dataBand.Meta = relBand;
                                                dataBand.Value = relBandData.Value;
                                                dataBand.Value = ScalarConvertUnits(dataBand.Value, dataBand.Meta.Properties.UnitType,
                                                    bandProps.UnitType, dataBand.Meta.Properties.ParameterValueType);

                                                m_MachineEvent.AddBandData(dataBand);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            else if (bandData is astdWaveDataFile.IRemainderBandData)
                            {
                                #region remainder
                                InspRemBandDO remBand = new InspRemBandDO();
                                astdWaveDataFile.IRemainderBandData remBandData = bandData as astdWaveDataFile.IRemainderBandData;
                                remBand.Properties = bandData.Properties.Clone() as BandProperties;
                                remBand.RBands = new List<InspRelBandDO>();
                                // Sub-bands whose tacho channel has no configured point are left
                                // out of RBands; the remainder band is still looked up with
                                // whatever sub-bands remain, even if there are none.
                                foreach (astdWaveDataFile.IRelativeBandProperties relBand in remBandData.Bands)
                                {
                                    InspRelBandDO relationalBand = new InspRelBandDO();
                                    relationalBand.Properties = relBand.RelProperties.Clone() as RelBandProperties;

                                    InspDeviceChannel tacho = new InspDeviceChannel();
                                    tacho.DeviceNumber = deviceChannel.DeviceNumber;
                                    tacho.ChannelNumber = relBand.TachoChannelNumber;

                                    InspPointDO tachoPoint;
                                    InspChannelDO tachoChannel;

                                    if (m_dbDeviceFinder.FindPointTachoChannel(tacho, out tachoPoint, out tachoChannel))
                                    {
                                        relationalBand.TachoChannelPointNumber = tachoPoint.Properties.Number;
                                        remBand.RBands.Add(relationalBand);
                                    }
                                }
                                if (m_dbDataFinder.FindBand(remBand, out ParameterProperties tachofreqProps, out ParameterProperties bandProps, out fullID))
                                {
                                    InspDataParameterDO dataBand = new InspDataParameterDO();
                                    dataBand.FullID = fullID;
                                    dataBand.MeasurementTime = bandData.MeasurementTime;
                                    dataBand.Meta = remBand;
                                    dataBand.Value = bandData.Value;
                                    dataBand.Value = ScalarConvertUnits(dataBand.Value, dataBand.Meta.Properties.UnitType,
                                        bandProps.UnitType, dataBand.Meta.Properties.ParameterValueType);

                                    m_MachineEvent.AddBandData(dataBand);
                                }
                                #endregion
                            }
                            else
                            {
                                #region else
                                // A plain band needs only its own properties for the database
                                // lookup, with no tacho.
                                InspBandDO bandDesc = new InspBandDO();
                                bandDesc.Properties = bandData.Properties.Clone() as BandProperties;
                                if (m_dbDataFinder.FindBand(bandDesc, out ParameterProperties tachofreqProps, out ParameterProperties bandProps, out fullID))
                                {
                                    InspDataParameterDO dataBand = new InspDataParameterDO();
                                    dataBand.FullID = fullID;
                                    dataBand.MeasurementTime = bandData.MeasurementTime;
                                    dataBand.Meta = bandDesc;
                                    dataBand.Value = bandData.Value;
                                    dataBand.Value = ScalarConvertUnits(dataBand.Value, dataBand.Meta.Properties.UnitType,
                                        bandProps.UnitType, dataBand.Meta.Properties.ParameterValueType);

                                    m_MachineEvent.AddBandData(dataBand);
                                }
                                #endregion
                            }
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// проверяет на принадлежность в машине в устройствам
        /// </summary>
        /// <param name="devices">устройства</param>
        private Guid CheckMachineDevice(System.Collections.Generic.IList<global::Zenledor.Astd3DataFiles.IDeviceData> devices)
        {
            // Each device number is mapped to a machine, and all devices must agree. For example,
            // devices 1 and 2 both on machine A return A, while A and B give a warning and
            // Guid.Empty. An empty list returns Guid.Empty. An empty first result does not count
            // as a conflict: [Empty, A] returns A, but [A, Empty] gives a warning.
            Guid machineId = Guid.Empty;

            for (int i = 0; i < devices.Count; i++)
            {
                Guid findingMachineId = m_dbDeviceFinder.QueryMachine((int)devices[i].DeviceNumber);
                if (machineId != Guid.Empty && machineId != findingMachineId)
                {
                    m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_NotMachineDevice"), "", "");
                    return Guid.Empty;
                }
                machineId = findingMachineId;
            }

            return machineId;
        }
    }
}
