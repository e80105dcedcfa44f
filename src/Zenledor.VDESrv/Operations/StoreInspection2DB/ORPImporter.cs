/*
 * Imports a portable-device route file into the database, one route at a time. For each route, the
 * vibration points are grouped by machine number. The workshop is set from the file's system ID
 * codes, and each machine with a non-zero number is made current before its points are read. Each
 * point becomes one ORDBPMEvent that collects wave and envelope vectors, calculated parameters and
 * absolute bands, all converted to database units, and the event is committed and then disposed.
 * Parameter and band names are replaced by resource names chosen by value type, and most bands
 * also get a frequency range in the name.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;

using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Astd3DataFileLib;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{    
    /// <summary>
    /// Works on the connection, metadata, unit tables, message writer and wave file manager handed
    /// to ImporterBase; Import is its public entry point.
    /// </summary>
    internal sealed class ORPImporter:ImporterBase
    {
        /// <summary>
        /// Maps model point names to the names written to the database; it holds the same object as
        /// the metadata provider given to the constructor.
        /// </summary>
        private readonly IORDataFinder m_ORFinder = null;

        public ORPImporter(SQLTransactConnection sqlConnection,
                           DBMetaProvider        dbMetaProvider,
                           RefTableUnits         refTableUnits,
                           RefTableDirections    refTableDirections,
                           MessageWriter         mWriter,
                           StoreInspection2DBOperation thisOperation,
                           IFloatDataArrayFileManager fm):
            base(sqlConnection, dbMetaProvider, refTableUnits, refTableDirections, mWriter, thisOperation, fm)
        {
            // The metadata provider is kept a second time under the finder interface, which
            // compiles only because DBMetaProvider can be used as an IORDataFinder.
            m_ORFinder = dbMetaProvider;
        }

        /// <summary>
        /// Returns false and stops at the first route with no points, when the points can't be
        /// grouped by machine, or when the workshop can't be set. Events already committed for
        /// earlier points are not undone here. Returns true otherwise, even when machines, channels
        /// or values were skipped.
        /// </summary>
        public bool Import(Astd3RouteFile data)
        {
            // Resets the progress display for this source to zero before any route is read.
            m_ThisOperation.ReportProgress(0, m_MWriter.Source);

            // Import routes;
            List<IVibroPointData> machineVibroPoints;//for this machine number
            // The system ID is read once for the file, so every route uses the same organization,
            // plant and workshop codes.
            ASTD3_SYSTEM_ID ss = data.SystemID;
            
            IRouteData[] iRoutes = data.Routes;
            // The inherited result list is emptied so that each call starts with no results.
            m_Result.Clear();
            for (int i = 0; i < iRoutes.Length; i++)
            {
                int pointSetSize = 0;
             
                pointSetSize += iRoutes[i].VibroPoints.Length;
                if (pointSetSize == 0)
                {
                    m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_NoDataPortableDevice"), "", "");
                    return false;
                }
                // The 100 percent is split over the points of this route; for example, 4 points
                // give 25. pProgress restarts at 0 for every route and rises by progInc once per
                // machine group, not once per point.
                double progInc = 100 / (double)pointSetSize;
                double pProgress = 0;

                IVibroPointData[] iVibroPointArr = iRoutes[i].VibroPoints;
                if (iVibroPointArr == null)
                {
                    m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_NoDataPortableDevice"), "", "");
                }
                SortedDictionary<uint, List<IVibroPointData>> pointsByMachine = null;
               
                // Grouping goes into a SortedDictionary keyed by machine number, so machines are
                // handled in ascending number order; a failed grouping ends the import with false.
                if (!SeparatePoints4Machines(iVibroPointArr, out pointsByMachine))
                {
                    return false;
                }
                //Set hierarchy;
                InspWShopDO sp = new InspWShopDO();
                // The unsigned codes from the system ID are cast to int for the workshop lookup.
                sp.ParentOrganization.Code = (int)ss.OrganizationCode;
                sp.ParentPlant.Code = (int)ss.PlantCode;
                sp.Properties.Code = (int)ss.WorkShopCode;
                // The workshop is made current before any machine of this route is set; a failure
                // ends the whole import with false.
                if (!m_dbImportContext.SetCurrentWShop(sp)) { return false; }
                
                
                //Import all data
                ORDBPMEvent progress = null;
                foreach (KeyValuePair<uint, List<IVibroPointData>> kvPair in pointsByMachine)
                {
                    progress = null;
                    // The increment happens before the key check, so a group under machine number
                    // 0 still advances the percentage.
                    pProgress += progInc;
                    // Points grouped under machine number 0 are skipped, and nothing is written
                    // for them.
                    if (kvPair.Key > 0)
                    {
                        machineVibroPoints = kvPair.Value;
                        
                        //Set the machine, Import all data and save to database;
                        InspMachineDO machineDO = new InspMachineDO();
                        // Only the number is filled in, with ShortMachineID set to -1 and an empty
                        // identifier. SetCurrentMachine takes machineDO by ref, and the identifier
                        // later given to each event is read from machineDO after that call. A
                        // machine that can't be set is skipped without a warning, and the loop
                        // moves on.
                        machineDO.Properties.Number = (int)kvPair.Key;
                        machineDO.ShortMachineID = -1;
                        machineDO.Properties.Identifier = Guid.Empty;
                        if (m_dbImportContext.SetCurrentMachine(ref machineDO))
                        {
                            foreach (IVibroPointData iVibroPoint in machineVibroPoints)
                            {
                                // The finally block disposes the point's event even when reading,
                                // converting or committing throws. The exception itself is not
                                // caught and leaves Import.
                                try
                                {        
                                    //Set current Machine Point
                                    InspPointDO sPoint = new InspPointDO();

                                    sPoint.Properties = iVibroPoint.MachinePoint.Clone() as MachinePoint;
                                    sPoint.ModelProperties = iVibroPoint.ModelPointProperties.Clone() as ModelPointProperties;
                                    // The model point name from the file is replaced by the name
                                    // the finder returns for it.
                                    sPoint.ModelProperties.Name = m_ORFinder.GetORName(sPoint.ModelProperties.Name);

                                    // Builds one event per point, bound to the machine identifier,
                                    // the point's measurement time and the point. All channel data
                                    // below is added to this event, and it is committed once.
                                    progress = 
                                        new ORDBPMEvent(m_dbConnection, machineDO.Properties.Identifier,
                                                        iVibroPoint.MeasurementTime, sPoint, m_MetaProvider,
                                                        m_MWriter, m_WaveDataManager);

                                    //Vibro channels
                                    foreach (IVibroChannelData iVibroChannelData in iVibroPoint.VibroChannels)
                                    {
                                        InspChannelDO channelDO = new InspChannelDO();
                                        channelDO.Properties            = iVibroChannelData.Properties.Clone() as
                                                                         ChannelProperties;
                                        
                                        // Only WAVE and ENVELOPE signals carry a data vector;
                                        // other signal types go straight on to parameters and
                                        // bands.
                                        if (iVibroChannelData.Signal.SignalType == SignalTypes.WAVE)
                                        {
                                            WaveProperties waveProps = (iVibroChannelData.Signal as IWave).Properties;
                                            InspWaveDO waveDO = new InspWaveDO();
                                            waveDO.Properties = waveProps.Clone() as WaveProperties;

                                            //Import data and convert to database unit.
                                            InspDataWaveDO waveDataDO = new InspDataWaveDO();
                                            float[] fArr = (iVibroChannelData.Signal as IWave).Data.AsFloat;
                                            UnitTypes dbUnitType;
                                            dbUnitType = FindUnitTypeVibro(waveDO.Properties.UnitType);
                                            // With no matching database unit, or a failed
                                            // conversion, `continue` skips the rest of this
                                            // channel, so its calculated parameters and bands are
                                            // not stored either.
                                            if (dbUnitType == UnitTypes.Unknown)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                // fArr is the array handed to VectorConvertUnits and
                                                // then stored as Data; a false return drops the
                                                // whole channel.
                                                if (!VectorConvertUnits(fArr, waveDO.Properties.UnitType, dbUnitType))
                                                {
                                                    continue;
                                                }
                                            }
                                            waveDataDO.MeasurementTime = (iVibroChannelData.Signal as IWave).MeasurementTime;
                                            waveDataDO.Meta = waveDO;
                                            // The stored meta gets the database unit, so it
                                            // describes the values after conversion.
                                            waveDataDO.Meta.Properties.UnitType = dbUnitType;
                                            waveDataDO.Data = fArr;

                                            //Synchro waves;
                                            waveDataDO.SynchroWaves = new InspSynchroWaveDataDO[(iVibroChannelData.Signal as IWave).SynchroWaves.Length];
                                            // The index fills the new array in step with the
                                            // foreach, and the array is sized to the number of
                                            // synchro waves.
                                            int index = 0;
                                            foreach (ISynchroWave syncData in (iVibroChannelData.Signal as IWave).SynchroWaves)
                                            {
                                                waveDataDO.SynchroWaves[index] = new InspSynchroWaveDataDO();
                                                // The tacho point is left as an empty Guid; only the
                                                // resolution and the values from the file are
                                                // carried over.
                                                waveDataDO.SynchroWaves[index].TachoPointID = Guid.Empty;  
                                                waveDataDO.SynchroWaves[index].TimePrecision = syncData.Data.Resolution;
                                                waveDataDO.SynchroWaves[index].Values = syncData.Data.Values;
                                                index++;
                                            }

                                            progress.AddORWaveData(channelDO, waveDataDO);
                                        }
                                        else if ((iVibroChannelData.Signal.SignalType == SignalTypes.ENVELOPE))
                                        {
                                            EnvelopeProperties envProps = (iVibroChannelData.Signal as IEnvelope).Properties;
                                            InspEnvelopeDO envDO = new InspEnvelopeDO();
                                            envDO.Properties = envProps.Clone() as EnvelopeProperties;

                                            //Import data and convert to database unit.
                                            InspDataEnvelopeDO envDataDO = new InspDataEnvelopeDO();
                                            float[] fArr = (iVibroChannelData.Signal as IEnvelope).Data.AsFloat;
                                            UnitTypes dbUnitType;
                                            // Same rule as for waves: an unknown unit or a failed
                                            // conversion skips the rest of the channel.
                                            dbUnitType = FindUnitTypeVibro(envDO.Properties.UnitType);
                                            if (dbUnitType == UnitTypes.Unknown)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                if (!VectorConvertUnits(fArr, envDO.Properties.UnitType, dbUnitType))
                                                {
                                                    continue;
                                                }
                                            }
                                            envDataDO.MeasurementTime = (iVibroChannelData.Signal as IEnvelope).MeasurementTime;
                                            envDataDO.Meta = envDO;
                                            envDataDO.Meta.Properties.UnitType = dbUnitType;
                                            envDataDO.Data = fArr;

                                            //Synchro waves;
                                            envDataDO.SynchroWaves = new InspSynchroWaveDataDO[(iVibroChannelData.Signal as IEnvelope).SynchroWaves.Length];
                                            int index = 0;
                                            foreach (ISynchroWave syncData in (iVibroChannelData.Signal as IEnvelope).SynchroWaves)
                                            {
                                                envDataDO.SynchroWaves[index] = new InspSynchroWaveDataDO();
                                                envDataDO.SynchroWaves[index].TachoPointID = Guid.Empty;  
                                                envDataDO.SynchroWaves[index].TimePrecision = syncData.Data.Resolution;
                                                envDataDO.SynchroWaves[index].Values = syncData.Data.Values;
                                                index++;
                                            }

                                            // The envelope is added to the event together with its
                                            // channel properties.
                                            progress.AddOREnvelopeData(channelDO, envDataDO);
                                        }

                                        //Calculated paarmeters
                                        ICalcParameterData[] arrP = new ICalcParameterData[iVibroChannelData.Signal.CalcParameters.Length];
                                        // Parameters are copied into a local array first, and null
                                        // entries are skipped below.
                                        for (int iParam = 0; iParam < iVibroChannelData.Signal.CalcParameters.Length; iParam++)
                                        {
                                            arrP[iParam] = iVibroChannelData.Signal.CalcParameters[iParam];
                                        }
                                        foreach (ICalcParameterData iParam in arrP)
                                        {
                                            if (iParam != null)
                                            {
                                                InspParameterDO paramDO = new InspParameterDO();
                                                paramDO.Properties = iParam.Properties.Clone() as ParameterProperties;
                                                // Parameters whose unit has no database equivalent
                                                // are dropped. For the others, the value type is
                                                // passed to ScalarConvertUnits along with both
                                                // units.
                                                UnitTypes dbUnitType = FindUnitTypeVibro(paramDO.Properties.UnitType);
                                                if (dbUnitType != UnitTypes.Unknown)
                                                {
                                                    InspDataParameterDO dataDO = new InspDataParameterDO();
                                                    dataDO.MeasurementTime = iParam.MeasurementTime;
                                                    dataDO.Meta = paramDO;
                                                    dataDO.Value = ScalarConvertUnits(iParam.Value, paramDO.Properties.UnitType, dbUnitType, paramDO.Properties.ParameterValueType);
                                                    dataDO.Meta.Properties.UnitType = dbUnitType;
                                                    // The name is set from the value type alone; a plain
                                                    // parameter never gets the band range suffix.
                                                    SetParameterName(dataDO.Meta.Properties);

                                                    progress.AddORControlParameterData(dataDO);
                                                }
                                            }                                
                                        }
                                        //Import Bands...
                                        IBandData[] idataBands = iVibroChannelData.Signal.Bands;
                                        // A null band array is allowed and adds nothing. Relative
                                        // bands (IRelativeBandData) are never imported, and only
                                        // absolute bands reach the event.
                                        if (idataBands != null)
                                        {

                                            foreach (IBandData idataBand in idataBands)
                                            {
                                                if (!(idataBand is IRelativeBandData))
                                                {
                                                    InspBandDO prop = new InspBandDO();
                                                    prop.Properties =
                                                         idataBand.Properties.Clone() as BandProperties;

                                                    InspDataParameterDO dataBand = new InspDataParameterDO();
                                                    UnitTypes dbUnitType = FindUnitTypeVibro(idataBand.Properties.UnitType);
                                                    if (dbUnitType != UnitTypes.Unknown)
                                                    {
                                                        dataBand.MeasurementTime = idataBand.MeasurementTime;
                                                        dataBand.Meta = prop;
                                                        dataBand.Value = ScalarConvertUnits(idataBand.Value, prop.Properties.UnitType, dbUnitType, prop.Properties.ParameterValueType);
                                                        dataBand.Meta.Properties.UnitType = dbUnitType;
                                                        // Unless it is a point or point-phase-N band, the
                                                        // band's name gets its frequency range appended.
                                                        SetParameterName(dataBand.Meta.Properties);
                                                        progress.AddORBandData(dataBand);
                                                    }

                                                }
                                            }
                                        }
                                    }

                                    // The event is committed once per point, after all of its
                                    // channels. Progress is then reported with pProgress rounded
                                    // by Convert.ToInt32; for example, 33.33 gives 33.
                                    progress.CommitEvent(true);
                                    m_ThisOperation.ReportProgress(Convert.ToInt32(pProgress), m_MWriter.Source);
                                }
                                finally
                                {
                                    // The variable is nulled after Dispose so that if the next
                                    // point throws before its event is built, this finally block
                                    // does not dispose the same event again.
                                    if (progress != null)
                                    {
                                        progress.Dispose();
                                        progress = null;
                                    }
                                }
                            }                        
                        }
                    }
                }
            }

            // Reached after all routes, even when some machines, channels, parameters or bands
            // were left out.
            return true;
        }

        /// <summary>
        /// Replaces the name with a resource string chosen by value type; value types not listed in
        /// the switch keep their current name. For BandProperties, a range suffix follows unless
        /// the band is a point band.
        /// </summary>
        private static void SetParameterName(ParameterProperties parameterProperties)
        {
            switch (parameterProperties.ParameterValueType)
            {
                case ValueTypes.RMS:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameRMS");
                    break;
                case ValueTypes.AVERAGE:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameAverage");
                    break;
                case ValueTypes.PEAK:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNamePeak");
                    break;
                case ValueTypes.PEAK2PEAK:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNamePeakPeak");
                    break;
                case ValueTypes.CREST:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameCrest");
                    break;
                case ValueTypes.KURTOSIS:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameKurtosis");
                    break;
                case ValueTypes.SKEWNESS:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameSkewness");
                    break;
                case ValueTypes.MOD_FACTOR:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameModFactor");
                    break;
                case ValueTypes.PEAK_EQUIVALENT:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameEqPeak");
                    break;
                case ValueTypes.PEAK_PEAK_EQUIVALENT:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameEqPeakPeak");
                    break;
                case ValueTypes.WAVE_RMS:
                    parameterProperties.Name = ResourceLoaderStr.GetString("DefaultParamNameWaveRms");
                    break;
            }
            // Only band properties get the range suffix, and it is appended to whatever name is
            // set at this point, including one the switch left unchanged.
            BandProperties bandPropertiesCasted = parameterProperties as BandProperties;
            if (bandPropertiesCasted != null)
            {
                // Point bands and point-phase-N bands keep the value-type name without a range.
                if (bandPropertiesCasted.BandType == BandTypes.POINT_BAND)
                    return;
                if (bandPropertiesCasted.BandType == BandTypes.POINT_PHASE_N_BAND)
                    return;

                // For example, a name N with LowBandRange 10 and HighBandRange 1000 becomes "N",
                // the in-band resource text, "10-1000" and the Hz resource text, joined by spaces.
                parameterProperties.Name = string.Format("{0} {1} {2}-{3} {4}",
                    parameterProperties.Name,
                    ResourceLoaderStr.GetString("DefaultParamNameInBand"),
                    bandPropertiesCasted.LowBandRange,
                    bandPropertiesCasted.HighBandRange,
                    ResourceLoaderStr.GetString("DefaultParamNameHz"));
            }
        }
    }
}
