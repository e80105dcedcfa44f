/*
 * Imports long-signal (waveform) measurements from a route file into the database over one shared
 * transactional connection. LSImporter.Import checks that the file holds exactly one route,
 * selects the workshop from the file's system codes, and groups the vibration points by machine
 * number. For each point on a machine found in the database, it opens an LSDBMEvent and looks up
 * every channel's long signal through the finder. It converts the samples to the stored unit,
 * writes them with AddLongSignalDataToDB, then commits and disposes the event. LSDBMEvent first
 * inserts any missing point, channel and parameter metadata, in that order, using lazily prepared
 * insert commands. It then writes the samples as an ordinary wave.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    using Zenledor.VDEConnectivity;
    using Zenledor.VDEDataArrayFilesManager;
    using Zenledor.VDEFacade;
    using Zenledor.AstdFilesCommon;
    using Zenledor.Astd3DataFiles;
    using Zenledor.DomainObjects;
    using ResourceLoaderStr = Zenledor.VDESrv.ResourceLoaderStr;

    /// <summary>
    /// Machine event for one long-signal measurement; the base class receives the link table name
    /// "TLSPOINT_MACHINE_LINKS" and the wave file manager used when samples are stored.
    /// </summary>
    internal sealed class LSDBMEvent : MachinePointsDBMEvent
    {
        public LSDBMEvent(SQLTransactConnection dbConnection, Guid machineId, DateTime eventTime,
                         DBMetaProvider dbMetaProvider, MessageWriter mWriter, IFloatDataArrayFileManager waveDataManager)
            : base(dbConnection, eventTime, dbMetaProvider, mWriter, waveDataManager, "TLSPOINT_MACHINE_LINKS")
        {
            // The event id is reset, and the machine event is created right in the constructor as
            // LongSignalMeasurement with no regime, so each instance stands for one event of
            // machineId at eventTime.
            m_eventID = Guid.Empty;
            CreateMachineEvent(machineId, MachineEventTypes.LongSignalMeasurement, MachineRegimeTypes.No);
        }

        /// <summary>
        /// Fills in whatever part of FullID is missing, as a cascade. An empty PointID creates
        /// point, channel and parameter metadata. An empty ChannelID creates channel and parameter
        /// metadata. An empty ParameterID creates only the parameter. Each creation step copies the
        /// new identifier from Meta into FullID before the next step reads it. The data is then
        /// repackaged as a wave and stored.
        /// </summary>
        public void AddLongSignalDataToDB(InspDataLongSignalDO longSignalData)
        {
            if (longSignalData.FullID.PointID == Guid.Empty)
            {
                // The point identifier is read back from Meta after this call, so the channel and
                // parameter steps below use the point just created.
                CreatePointMeta(ref longSignalData.Meta.Point);
                longSignalData.FullID.PointID = longSignalData.Meta.Point.Properties.Identifier;
                // The channel is attached to the point's ModelProperties.Identifier, while the
                // parameter further down uses FullID.PointID.
                CreateChannelMeta(longSignalData.Meta.Point.ModelProperties.Identifier, ref longSignalData.Meta.Channel);
                longSignalData.FullID.ChannelID = longSignalData.Meta.Channel.Properties.Identifier;
                CreateParameterMeta(longSignalData.FullID.PointID, longSignalData.FullID.ChannelID, ref longSignalData.Meta.LongSignal);
                longSignalData.FullID.ParameterID = longSignalData.Meta.LongSignal.Identifier;
            }
            else if (longSignalData.FullID.ChannelID == Guid.Empty)
            {
                // The point already exists, but Meta.Point.ModelProperties must still be filled,
                // because the new channel is attached to it.
                CreateChannelMeta(longSignalData.Meta.Point.ModelProperties.Identifier, ref longSignalData.Meta.Channel);
                longSignalData.FullID.ChannelID = longSignalData.Meta.Channel.Properties.Identifier;
                CreateParameterMeta(longSignalData.FullID.PointID, longSignalData.FullID.ChannelID, ref longSignalData.Meta.LongSignal);
                longSignalData.FullID.ParameterID = longSignalData.Meta.LongSignal.Identifier;
            }
            else if (longSignalData.FullID.ParameterID == Guid.Empty)
            {
                // Point and channel exist; only the long-signal parameter and its links are
                // inserted.
                CreateParameterMeta(longSignalData.FullID.PointID, longSignalData.FullID.ChannelID, ref longSignalData.Meta.LongSignal);
                longSignalData.FullID.ParameterID = longSignalData.Meta.LongSignal.Identifier;
            }
            
            // The wave's Meta is a fresh InspWaveDO with default WaveProperties; identifiers,
            // samples, time and synchro waves all come from the long-signal data.
            InspDataWaveDO waveData = new InspDataWaveDO();
            waveData.FullID = longSignalData.FullID;
            waveData.Data = longSignalData.Data;
            waveData.Meta = new InspWaveDO();
            waveData.Meta.Properties = new WaveProperties();
            waveData.MeasurementTime = longSignalData.MeasurementTime;
            waveData.SynchroWaves = longSignalData.SynchroWaves;

            AddWave2DB(waveData);
            // Set only after AddWave2DB returns, so an exception during the write leaves the flag
            // unchanged.
            m_DataWrited = true;
        }

        /// <summary>
        /// Gives the channel a new Guid, written into the caller's object, and inserts one channel
        /// settings row under pointSettingsID.
        /// </summary>
        private void CreateChannelMeta(Guid pointSettingsID, ref InspChannelDO createdChannel)
        {
            createdChannel.Properties.Identifier = Guid.NewGuid();
            InitCreateChannelSettingsQuery();

            m_sqlCreateChannelSettings.Parameters["ChannelSettingId"].Value = createdChannel.Properties.Identifier;
            m_sqlCreateChannelSettings.Parameters["ChannelName"].Value = createdChannel.Properties.Name;
            m_sqlCreateChannelSettings.Parameters["DirectionTypeId"].Value = createdChannel.Properties.Direction;
            m_sqlCreateChannelSettings.Parameters["SyncroGroupId"].Value = createdChannel.Properties.SyncroId;
            m_sqlCreateChannelSettings.Parameters["ChannelNumber"].Value = createdChannel.Properties.OrderNumer;
            m_sqlCreateChannelSettings.Parameters["PointSettingId"].Value = pointSettingsID;

            // Direction maps to ANGLE as X→0, Y→90, Z→0, Guide45→45, Guide315→135; any other
            // direction assigns no ANGLE value here.
            switch (createdChannel.Properties.Direction)
			{
			    case DirectionTypes.Axis_X:
				    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 0;
				    break;
			    case DirectionTypes.Axis_Y:
				    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 90;
				    break;
			    case DirectionTypes.Axis_Z:
				    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 0;
				    break;
			    case DirectionTypes.Guide45:
				    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 45;
				    break;
			    case DirectionTypes.Guide315:
				    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 135;
				    break;
			    default:
				    break;
			}
            
            m_sqlCreateChannelSettings.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates the parameter under a new Guid and then runs five inserts in order. They are the
        /// parameter settings, the channel link, the parent-channel link, the long-signal settings
        /// and the plant link. The parameter row goes first; every later row carries its
        /// identifier.
        /// </summary>
        private void CreateParameterMeta(Guid pointId, Guid channelSettingsId, ref LongSignalProperties longSignal)
        {
            longSignal.Identifier = Guid.NewGuid();

            // Each Init call builds its command only when it does not exist yet, so repeated
            // parameters on one event reuse the prepared commands.
            InitCreateParameterSettingsQuery();
            InitCreateChannelToParameterLinkQuery();
            InitCreateParentChannelToParameterLinkQuery();
            InitCreateLSSettingsQuery();
            InitCreatePlantToParameterLinkQuery();

            #region create long signal parameter
            m_sqlCreateParameterSettings.Parameters["ParameterSettingId"].Value = longSignal.Identifier;
            // Fixed description for every long signal: waveform value, 4-byte float samples, name
            // "LongSignal", OrderId -1, not calculated; only the unit comes from the input.
            m_sqlCreateParameterSettings.Parameters["ValueTypeId"].Value = ValueTypes.Waveform;
            m_sqlCreateParameterSettings.Parameters["UnitTypeId"].Value = longSignal.UnitType;
            m_sqlCreateParameterSettings.Parameters["ParameterName"].Value = "LongSignal";
            m_sqlCreateParameterSettings.Parameters["ParameterComment"].Value = "";
            m_sqlCreateParameterSettings.Parameters["OrderId"].Value = -1;
            m_sqlCreateParameterSettings.Parameters["DataTypeId"].Value = DataTypes.Float;
            m_sqlCreateParameterSettings.Parameters["DataSizeId"].Value = DataSizes.r4byte;
            m_sqlCreateParameterSettings.Parameters["SignalTypeId"].Value = SignalTypes.LongSignal;
            m_sqlCreateParameterSettings.Parameters["IsCalculated"].Value = 0;
            m_sqlCreateParameterSettings.ExecuteNonQuery();
            #endregion
            #region create link between channel and parameter
            m_sqlCreateChannelToParameterLink.Parameters["ChannelSettingId"].Value = channelSettingsId;
            m_sqlCreateChannelToParameterLink.Parameters["ParameterSettingId"].Value = longSignal.Identifier;

            m_sqlCreateChannelToParameterLink.ExecuteNonQuery();

            m_sqlCreateParentChannelToParameterLink.Parameters["ChannelSettingId"].Value = channelSettingsId;
            m_sqlCreateParentChannelToParameterLink.Parameters["ParameterSettingId"].Value = longSignal.Identifier;

            m_sqlCreateParentChannelToParameterLink.ExecuteNonQuery();
            #endregion create link between channel and parameter


            // This settings row gets its own fresh Guid, which is not kept; it is reachable
            // through PARAMETER_SETTING_ID.
            m_sqlCreateLSSettings.Parameters["LongSignalSettingId"].Value = Guid.NewGuid();
            m_sqlCreateLSSettings.Parameters["ParameterSettingId"].Value = longSignal.Identifier;
            m_sqlCreateLSSettings.Parameters["LSSamples"].Value = longSignal.Samples;
            m_sqlCreateLSSettings.Parameters["LSHighFrequency"].Value = longSignal.HighFrequency;
            m_sqlCreateLSSettings.Parameters["LSLowFrequency"].Value = longSignal.LowFrequency;
            m_sqlCreateLSSettings.ExecuteNonQuery();

            m_sqlCreatePlantToParameterLink.Parameters["ParameterSettingId"].Value = longSignal.Identifier;
            // The machine comes from the base event state, not from a parameter, so it is the
            // machine this event was created for.
            m_sqlCreatePlantToParameterLink.Parameters["MachineId"].Value = m_CurrentMachine;
            m_sqlCreatePlantToParameterLink.Parameters["PointId"].Value = pointId;
            m_sqlCreatePlantToParameterLink.Parameters["ChannelSettingId"].Value = channelSettingsId;
            m_sqlCreatePlantToParameterLink.ExecuteNonQuery();

        }

        /// <summary>
        /// Builds the long-signal settings insert once per event; samples and both frequencies are
        /// sent as SQL float.
        /// </summary>
        private void InitCreateLSSettingsQuery()
        {
            if (m_sqlCreateLSSettings != null)
            { return; }

            string strSQLCommand =
                @"INSERT INTO TLONG_SIGNAL_SETTINGS (LONG_SIGNAL_SETTING_ID, PARAMETER_SETTING_ID,
                                                     LS_SAMPLES, LS_HIGH_FREQUENCY, LS_LOW_FREQUENCY)
                VALUES (@LongSignalSettingId, @ParameterSettingId,
                        @LSSamples, @LSHighFrequency, @LSLowFrequency)";

            m_sqlCreateLSSettings = m_DBTransactConnection.CreateCommand(strSQLCommand);
            m_sqlCreateLSSettings.Parameters.Add("LongSignalSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateLSSettings.Parameters.Add("ParameterSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateLSSettings.Parameters.Add("LSSamples", SqlDbType.Float);
            m_sqlCreateLSSettings.Parameters.Add("LSHighFrequency", SqlDbType.Float);
            m_sqlCreateLSSettings.Parameters.Add("LSLowFrequency", SqlDbType.Float);

            m_sqlCreateLSSettings.Prepare();
            // In ADO.NET a zero CommandTimeout means no time limit, so large imports are not cut
            // off by the default timeout.
            m_sqlCreateLSSettings.CommandTimeout = 0;
        }

        /// <summary>
        /// Same lazy pattern for the row that ties the parameter to machine, point and channel; all
        /// four values are uniqueidentifiers.
        /// </summary>
        private void InitCreatePlantToParameterLinkQuery()
        {
            if (m_sqlCreatePlantToParameterLink != null)
            { return; }

            string strSQLCommand = 
                @"INSERT INTO TMODEL_PLANT_PARAMETER_LINKS
                    (PARAMETER_SETTING_ID, MACHINE_ID, POINT_ID, CHANNEL_SETTING_ID)
                VALUES
                    (@ParameterSettingId,@MachineId,@PointId,@ChannelSettingId )";

            m_sqlCreatePlantToParameterLink = m_DBTransactConnection.CreateCommand(strSQLCommand);
            m_sqlCreatePlantToParameterLink.Parameters.Add("ParameterSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePlantToParameterLink.Parameters.Add("MachineId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePlantToParameterLink.Parameters.Add("PointId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePlantToParameterLink.Parameters.Add("ChannelSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePlantToParameterLink.Prepare();
            m_sqlCreatePlantToParameterLink.CommandTimeout = 0;
        }
        
    }
    
    internal sealed class LSImporter : ImporterBase
    {
        /// <summary>
        /// The meta provider seen through its long-signal lookup interface; it finds stored long
        /// signals for a point and caches points written during this import.
        /// </summary>
        private readonly ILongSignalDataFinder m_dbLSDataFinder;
        public LSImporter(SQLTransactConnection sqlConnection, DBMetaProvider dbMetaProvider,
                          RefTableUnits refTableUnits, RefTableDirections refTableDirections,
                          MessageWriter mWriter, StoreInspection2DBOperation thisOperation,
                          IFloatDataArrayFileManager fm)
            : base(sqlConnection, dbMetaProvider, refTableUnits, refTableDirections, mWriter, thisOperation, fm)
        {
            m_dbLSDataFinder = dbMetaProvider;
        }
        
        /// <summary>
        /// Returns false when the route count, workshop or point list is unusable, or when the
        /// points cannot be split by machine. Otherwise it returns true once all groups are
        /// processed, even if channels or whole machines were skipped. Exceptions from the database
        /// writes are not caught here.
        /// </summary>
        public bool Import(Astd3RouteFile data)
        {
            var fileSystemID = data.SystemID;
            var routes = data.Routes;

            m_Result.Clear();
            // Both zero and several routes count as a failure; only this case writes a warning.
            if (routes.Length != 1)
            {
                m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_OnlyOneRoute"), "", "");
                return false;
            }

            var shop = new InspWShopDO();
            shop.ParentOrganization.Code = (int)fileSystemID.OrganizationCode;
            shop.ParentPlant.Code = (int)fileSystemID.PlantCode;
            shop.Properties.Code = (int)fileSystemID.WorkShopCode;
            if (!m_dbImportContext.SetCurrentWShop(shop))
            {
                return false;
            }

            var route = routes[0];
            var vibroPoints = route.VibroPoints;
            // A null point list aborts the import; an empty array continues and imports nothing.
            if (vibroPoints == null)
            { return false; }

            SortedDictionary<uint, List<IVibroPointData>> result; // vibro points array separated by machines
            // Groups the points by machine number; the SortedDictionary makes machines run in
            // ascending number order.
            if (!SeparatePoints4Machines(vibroPoints, out result))
            {
                return false;
            }
            foreach (var machineVibroPointMapItem in result)
			{
				LSDBMEvent dbme = null;
                List<IVibroPointData> machineVibroPointList = machineVibroPointMapItem.Value;
                // Points under key 0 have no machine number and are not imported.
                if (machineVibroPointMapItem.Key > 0)
                {
					// The machine is searched by number only. It is passed by ref, and its
					// Properties.Identifier after the call is the machine id given to every event
					// below; an unknown machine skips its whole group.
					InspMachineDO machine = new InspMachineDO();
					machine.Properties.Identifier = Guid.Empty;
					machine.Properties.Number = (int)machineVibroPointMapItem.Key;
					machine.ShortMachineID = -1;
                    if (m_dbImportContext.SetCurrentMachine(ref machine))
                    {

                        // One event per vibration point, so each point is committed separately
                        // with its own measurement time.
                        foreach (IVibroPointData vibroPoint in machineVibroPointList)
						{	
							// No catch: a failing insert leaves Import through the exception, but
							// the finally block still disposes the event.
							try
							{
                                dbme = new LSDBMEvent(m_dbConnection, machine.Properties.Identifier, vibroPoint.MeasurementTime, m_MetaProvider, m_MWriter, m_WaveDataManager);
                                
								InspLongSignalPointDO longSignalPoint = new InspLongSignalPointDO();
															
								longSignalPoint.Point = new InspPointDO();
								// Point properties are taken through Clone with 'as' casts; a
								// Clone result of another type would yield null here.
								longSignalPoint.Point.Properties = vibroPoint.MachinePoint.Clone() as MachinePoint;
								longSignalPoint.Point.ModelProperties = vibroPoint.ModelPointProperties.Clone() as ModelPointProperties;
								longSignalPoint.Point.Channels = new ChannelProperties[vibroPoint.VibroChannels.Length];
								// Fills Point.Channels with the properties of every channel of the
								// point.
								for (int i = 0; i < vibroPoint.VibroChannels.Length; i++)
								{
									IVibroChannelData vibroChannel = vibroPoint.VibroChannels[i];
									longSignalPoint.Point.Channels[i] = vibroChannel.Properties.Clone() as ChannelProperties;
									// A signal that is not an IWave yields null, and the next
									// property access throws.
									IWave wavePar = vibroChannel.Signal as IWave;

									longSignalPoint.Channel = new InspChannelDO();
                                    longSignalPoint.Channel.Properties = vibroChannel.Properties.Clone() as ChannelProperties;

                                    longSignalPoint.LongSignal = new LongSignalProperties();
									longSignalPoint.LongSignal.Identifier = wavePar.Properties.Identifier;
									longSignalPoint.LongSignal.UnitType = wavePar.Properties.UnitType;
									longSignalPoint.LongSignal.Samples = wavePar.Properties.Samples;
									longSignalPoint.LongSignal.HighFrequency = wavePar.Properties.HighFrequency;
									longSignalPoint.LongSignal.LowFrequency = wavePar.Properties.LowFrequency;
								}
								// For each channel, longSignalPoint's Channel and LongSignal are
								// replaced with that channel's values before the lookup. The same
								// point object is therefore reused for all channels.
								for (int i = 0; i < vibroPoint.VibroChannels.Length; i++)
								{
									longSignalPoint.Channel = new InspChannelDO();
                                    longSignalPoint.Channel.Properties = vibroPoint.VibroChannels[i].Properties.Clone() as ChannelProperties;
                                    IWave wavePar = vibroPoint.VibroChannels[i].Signal as IWave;
                                    longSignalPoint.LongSignal = new LongSignalProperties();
                                    longSignalPoint.LongSignal.Identifier = wavePar.Properties.Identifier;
                                    longSignalPoint.LongSignal.UnitType = wavePar.Properties.UnitType;
                                    longSignalPoint.LongSignal.Samples = wavePar.Properties.Samples;
                                    longSignalPoint.LongSignal.HighFrequency = wavePar.Properties.HighFrequency;
                                    longSignalPoint.LongSignal.LowFrequency = wavePar.Properties.LowFrequency;

                                    #region Search long signal for needed point
                                    LongSignalProperties dbLongSignal;
                                    InspParameterFullIDDO fullId;
                                    // Only a true result leads to a write. With a true result and
                                    // a null dbLongSignal, the target unit comes from
                                    // FindUnitTypeVibro on the file's unit, and NoType skips the
                                    // channel.
                                    if (m_dbLSDataFinder.FindLongSignal(longSignalPoint, out dbLongSignal, out fullId))
                                    {
                                        InspDataLongSignalDO longSignalData = new InspDataLongSignalDO();
                                        UnitTypes dbLongSignalUnitType;
                                        if (dbLongSignal == null)
                                        { 
                                            dbLongSignalUnitType = FindUnitTypeVibro(longSignalPoint.LongSignal.UnitType);
                                            if (dbLongSignalUnitType == UnitTypes.NoType)
                                            { continue; }
                                        }
                                        else
                                        { dbLongSignalUnitType = dbLongSignal.UnitType; }

                                        IVibroChannelData fChannel = vibroPoint.VibroChannels[i];
                                        var dataLongSignal = fChannel.Signal as IWave;
                                        float[] parameterData = dataLongSignal.Data.AsFloat;
                                        // The array passed for conversion is the one stored as
                                        // Data below; a false result skips the channel without a
                                        // message.
                                        if (VectorConvertUnits(parameterData, longSignalPoint.LongSignal.UnitType, dbLongSignalUnitType))
                                        {
                                            longSignalData.FullID = fullId;
                                            // Meta is longSignalPoint itself, not a copy. The unit
                                            // set below and the identifiers created in
                                            // AddLongSignalDataToDB therefore also land in
                                            // longSignalPoint.
                                            longSignalData.Meta = longSignalPoint;

                                            longSignalData.MeasurementTime = dataLongSignal.MeasurementTime;
                                            longSignalData.Meta.LongSignal.UnitType = dbLongSignalUnitType;
                                            longSignalData.Data = parameterData;
                                            // Each synchro wave keeps its resolution as
                                            // TimePrecision and its values, with no tacho point
                                            // assigned.
                                            longSignalData.SynchroWaves = new InspSynchroWaveDataDO[dataLongSignal.SynchroWaves.Length];
                                            for (int idx = 0; idx < dataLongSignal.SynchroWaves.Length; idx++)
                                            {
                                                longSignalData.SynchroWaves[idx] = new InspSynchroWaveDataDO();
                                                longSignalData.SynchroWaves[idx].TimePrecision = dataLongSignal.SynchroWaves[idx].Data.Resolution;
                                                longSignalData.SynchroWaves[idx].TachoPointID = Guid.Empty;
                                                longSignalData.SynchroWaves[idx].Values = dataLongSignal.SynchroWaves[idx].Data.Values;
                                            }

                                            dbme.AddLongSignalDataToDB(longSignalData);
                                            // Cached after the write, so the cached point carries
                                            // the identifiers created during it and later lookups
                                            // in this import can find it.
                                            m_dbLSDataFinder.AddLongSignalPointToMachineCache(longSignalPoint);
                                        }
                                    }
                                    #endregion Search long signal for needed point
                                }
								// Commits once per point after all its channels, even when no
								// channel was written.
								dbme.CommitEvent(true);
							}
							finally
							{
								if (dbme != null)
								{ dbme.Dispose(); 
								  // Cleared so the next point's finally block never disposes an
								  // event twice.
								  dbme = null;
								}
							}
						}
					}
				}
			}
            return true;
        }
    }
}
