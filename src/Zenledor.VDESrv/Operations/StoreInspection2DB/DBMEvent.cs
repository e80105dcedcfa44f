/*
 * Stores one machine inspection event in the database within a single transaction that the
 * constructor opens. CreateMachineEvent inserts the event row. The Add methods then insert one
 * measurement row per parameter value or wave, each linked to that event and to its point, channel
 * and parameter. Wave samples go to a file manager, while sync data and parameter values go to
 * tables. CommitEvent then rewrites the event's time and comment, checks for a clashing regime-1
 * event and commits or rolls back. Dispose rolls back and releases the cached commands, which are
 * built on first use and reused with new parameter values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Zenledor.VDEFacade;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	/// <summary>
	/// Owns a transaction from construction to disposal, so an instance covers exactly one event
	/// and must be disposed even after a successful commit.
	/// </summary>
	internal class DBMEvent: IDisposable
	{
		protected const uint S_OK = 0x00;

		/// <summary>
		/// Generated on the first CreateMachineEvent call and then reused, so every measurement row
		/// and the final update point at the same event.
		/// </summary>
		protected		Guid							m_eventID = Guid.Empty;
		/// <summary>
		/// Set by CreateMachineEvent; GetMachineFullPath looks up this machine, so it stays
		/// Guid.Empty until an event has been created.
		/// </summary>
		protected		Guid							m_CurrentMachine = Guid.Empty;
		protected		RefTableUnits					m_RefTableUnits;
		protected		RefTableDirections				m_RefTableDirections;
		/// <summary>
		/// Starts at DateTime.MinValue, which SQL datetime cannot hold, so it must be given a real
		/// time before CreateMachineEvent validates it.
		/// </summary>
		protected		DateTime						m_eventTime;
		protected		SQLTransactConnection			m_DBTransactConnection;
		protected		MachineRegimeTypes				m_MachineRegime;

		protected		SqlCommand						m_sqlInsertMachineEvent;
	
		protected		SqlCommand						m_sqlAddParamMeasure;
		protected		SqlCommand						m_sqlAddParamValue;
		protected		SqlCommand						m_sqlAddWave;
		protected		SqlCommand						m_sqlAddSynchroWave;

		protected		SqlCommand						m_sqlCreatePointSettings;
		protected		SqlCommand						m_sqlCreatePoint;
		protected		SqlCommand						m_sqlCreatePointToMachineLink;
		protected		SqlCommand						m_sqlCreateSpectrumSettings;
		protected		SqlCommand						m_sqlCreateEnvelopeSpectrumSettings;
		protected		SqlCommand						m_sqlCreateParameterSettings;
		protected		SqlCommand						m_sqlCreatePlantToParameterLink;
		protected		SqlCommand						m_sqlCreateLSSettings;
		protected		SqlCommand						m_sqlCreateWaveSettings;
		protected		SqlCommand						m_sqlCreatePassBand;
		protected		SqlCommand						m_sqlCreateEnvelopeSettings;
		protected		SqlCommand						m_sqlCreateChannelToParameterLink;
		protected		SqlCommand						m_sqlCreateChannelSettings;
		protected		SqlCommand						m_sqlCreateParamInMachineLink;
		protected		SqlCommand						m_sqlCreateBandSettings;
		protected		SqlCommand						m_sqlCreateParentChannelToParameterLink;

		protected		MessageWriter					m_MWriter;

		protected		IInspDataFinder					m_DataFinder;
		protected		IFloatDataArrayFileManager		m_WaveDataManager;

		/// <summary>
		/// Chooses the time CommitEvent writes: when set, the earliest measurement time; otherwise
		/// m_eventTime.
		/// </summary>
		protected		bool							m_DataWrited;

		/// <summary>
		/// Starts at MaxValue so that the first measurement stored always replaces it;
		/// AddMeasureRecord2DB then keeps only earlier times.
		/// </summary>
		private			DateTime						m_FirstMeasurementTimeWithData = DateTime.MaxValue;
		public DBMEvent(SQLTransactConnection dbConnection, DBMetaProvider dbMetaProvider, MessageWriter mWriter, IFloatDataArrayFileManager waveDataManager)
		{
			m_DBTransactConnection = dbConnection;
			m_WaveDataManager = waveDataManager;

			m_MWriter			= mWriter;
			m_eventTime			= DateTime.MinValue;
			m_sqlInsertMachineEvent = null;

			// The meta provider is held through its IInspDataFinder role.
			m_DataFinder		= dbMetaProvider;

			// Every insert issued by this instance runs inside this transaction, so nothing
			// becomes visible until CommitEvent commits.
			m_DBTransactConnection.BeginTransaction();
		}

		public virtual void Dispose()
		{
			// Undoes any work not yet committed; this runs on every disposal, including after
			// CommitEvent has already committed or rolled back.
			m_DBTransactConnection.Rollback();
			
			if (m_sqlInsertMachineEvent != null)
			{
				m_sqlInsertMachineEvent.Dispose();
			}

			if (m_sqlAddParamMeasure != null)
			{
				m_sqlAddParamMeasure.Dispose();
			}

			if (m_sqlAddParamValue != null)
			{
				m_sqlAddParamValue.Dispose();
			}

			if (m_sqlAddWave != null)
			{
				m_sqlAddWave.Dispose();
			}

			if (m_sqlAddSynchroWave != null)
			{
				m_sqlAddSynchroWave.Dispose();
			}

			if (m_sqlCreatePointSettings != null)
			{
				m_sqlCreatePointSettings.Dispose();
			}

			if (m_sqlCreatePoint != null)
			{
				m_sqlCreatePoint.Dispose();
			}

			if (m_sqlCreateSpectrumSettings != null)
			{
				m_sqlCreateSpectrumSettings.Dispose();
			}

			if (m_sqlCreateParameterSettings != null)
			{
				m_sqlCreateParameterSettings.Dispose();
			}

			if (m_sqlCreateWaveSettings != null)
			{
				m_sqlCreateWaveSettings.Dispose();
			}

			if (m_sqlCreateChannelToParameterLink != null)
			{
				m_sqlCreateChannelToParameterLink.Dispose();
			}

			if (m_sqlCreateEnvelopeSettings != null)
			{
				m_sqlCreateEnvelopeSettings.Dispose();
			}

			if (m_sqlCreateEnvelopeSpectrumSettings != null)
			{
				m_sqlCreateEnvelopeSpectrumSettings.Dispose();
			}

			if (m_sqlCreatePassBand != null)
			{
				m_sqlCreatePassBand.Dispose();
			}

			if (m_sqlCreateChannelSettings != null)
			{
				m_sqlCreateChannelSettings.Dispose();
			}

			if (m_sqlCreateParamInMachineLink != null)
			{
				m_sqlCreateParamInMachineLink.Dispose();
			}

			if (m_sqlCreateBandSettings != null)
			{
				m_sqlCreateBandSettings.Dispose();
			}

			if (m_sqlCreateLSSettings != null)
			{
				m_sqlCreateLSSettings.Dispose();
			}

			if (m_sqlCreatePlantToParameterLink != null)
			{
				m_sqlCreatePlantToParameterLink.Dispose();
			}

			if (m_sqlCreateParentChannelToParameterLink != null)
			{
				m_sqlCreateParentChannelToParameterLink.Dispose();
			}

		}

		/// <summary>
		/// Returns false and leaves the transaction open when the machine is stopped, inspection
		/// data exists and nothing was written; disposal then rolls that work back. In all other
		/// cases it updates the event and commits, unless a clash is found.
		/// </summary>
		public virtual bool CommitEvent(bool inspectionDataExists)
		{
			if (m_DataWrited || m_MachineRegime != MachineRegimeTypes.Stop || !inspectionDataExists)
			{
				SqlCommand sqlCommand = null;
				try
				{
					sqlCommand		= m_DBTransactConnection.CreateCommand(
						@"
						DECLARE @MACHINE_ID UNIQUEIDENTIFIER
						DECLARE @CNT INT
						
						SELECT @MACHINE_ID = ME.MACHINE_ID
						FROM TMACHINE_EVENTS ME
						WHERE ME.MACHINE_EVENT_ID = @MACHINE_EVENT_ID

						SELECT ME.EVENT_TIME
						FROM TMACHINE_EVENTS ME
						WHERE
							(ME.EVENT_TIME = @EVENT_TIME OR ME.MACHINE_EVENT_ID = @MACHINE_EVENT_ID)
							AND ME.MACHINE_ID = @MACHINE_ID
							AND ME.REGIME = 1

						UPDATE
							TMACHINE_EVENTS
						SET
							EVENT_TIME = @EVENT_TIME,
							COMMENT = @COMMENT
						WHERE
							MACHINE_EVENT_ID = @MACHINE_EVENT_ID"
						);
					sqlCommand.Parameters.AddWithValue("@MACHINE_EVENT_ID", m_eventID);
					// Example: measurements at 10:05 and 10:02 with m_DataWrited set give 10:02,
					// replacing the time used at insert.
					sqlCommand.Parameters.AddWithValue("@EVENT_TIME", m_DataWrited ? m_FirstMeasurementTimeWithData : m_eventTime);
					string eventComment = string.Empty;
					// The comment is filled only for a stopped machine with no inspection data; it
					// embeds the machine path from GetMachineFullPath, so CreateMachineEvent must
					// already have run. Otherwise an empty string overwrites any earlier comment.
					if (!inspectionDataExists && m_MachineRegime == MachineRegimeTypes.Stop)
					{
						eventComment = string.Format(ResourceLoaderStr.GetString("StoreInspection2DBOperation_InspDataNotExistsReason"), GetMachineFullPath());
					}

					sqlCommand.Parameters.AddWithValue("@COMMENT", eventComment);
					// Fill is used instead of ExecuteNonQuery because the duplicate check needs
					// the rows returned by the SELECT in the same batch that runs the UPDATE.
					SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
					DataTable resultsTable = new DataTable();
					sda.Fill(resultsTable);

					// The batch returns one result set: rows of regime-1 events for this machine
					// at @EVENT_TIME, plus this event itself when its regime is 1. More than one
					// row means another such event already exists at that time, so the whole
					// transaction is rolled back and nothing is stored.
					if (resultsTable.Rows.Count >1)
					{
						m_DBTransactConnection.Rollback();
						return false;
					}
					else
					{
						m_DBTransactConnection.Commit();
						return true;
					}
				}
				finally
				{
					if (sqlCommand != null)
					{
						sqlCommand.Dispose();
					}
				}				
			}
			else
			{
				return false;
			}
		}

		public Guid ID
		{
			get{return m_eventID;}
		}

		public DateTime FirstMeasurementTimeWithData
		{
			get{return m_FirstMeasurementTimeWithData;}
		}

		/// <summary>
		/// Packs the floats back to back, four bytes each, in the byte order of BitConverter on
		/// this machine. Example: two floats give an 8-byte array, with the second value starting
		/// at offset 4.
		/// </summary>
		protected byte[] ConvertToByteArray(float[] src)
		{
			int	pos = 0;
			byte[] otherBytes;
			byte[] retVal = new byte[src.Length * sizeof(float)];
			foreach(float f in src)
			{
				otherBytes = BitConverter.GetBytes(f);
				otherBytes.CopyTo(retVal, pos);
				pos += sizeof (Single);
			}
			return retVal;

		}

		/// <summary>
		/// Maps a raw integer linearly from [iMin, iMax] onto [fMin, fMax]. Example: 512 with a
		/// range of 0..1024 mapped to -10..10 gives 0.5 * 20 - 10 = 0. The ushort operands are
		/// promoted to int, so a value below iMin extrapolates below fMin instead of wrapping.
		/// </summary>
		protected float Word2Float (ushort iValue, ushort iMin, ushort iMax, float fMin, float fMax)
		{
			return ((float) (iValue-iMin) / (iMax - iMin) * (fMax - fMin) + fMin);
		}

		/// <summary>
		/// Same layout as the float overload, four bytes per value; AddWave2DB uses it to turn sync
		/// wave values into the binary column.
		/// </summary>
		protected byte[] ConvertToByteArray(uint[] src)
		{
			int	pos = 0;

			byte[] retVal = new byte[src.Length * sizeof(uint)];
			foreach(uint f in src)
			{
				byte[] otherBytes = BitConverter.GetBytes(f);
				otherBytes.CopyTo(retVal, pos);
				pos += sizeof (uint);
			}
			return retVal;
		}

		/// <summary>
		/// Accepts exactly four validity states and rejects every other value.
		/// </summary>
		protected bool IsAcceptable(ValidityDataTypes validity)
		{
			return		validity == ValidityDataTypes.None 
				||	validity == ValidityDataTypes.CalibrationPoint
				||	validity == ValidityDataTypes.Overload
				||	validity == ValidityDataTypes.Alarim;
		}

		protected void CreateMachineEvent(Guid machineID, MachineEventTypes eventType, MachineRegimeTypes machineRegime)
		{
			try
			{
				// Building a SqlDateTime fails for times outside the SQL datetime range, such as
				// the initial DateTime.MinValue. The failure is passed to the message writer
				// before any row is inserted.
				new SqlDateTime(m_eventTime);
			}
			catch
			{
				m_MWriter.ThrowException(string.Format(ResourceLoaderStr.GetString("NonValidInspectionTime"),m_eventTime.ToString()), "", "");
			}
			m_MachineRegime = machineRegime;

			// A repeated call keeps the existing ID, so a second call would insert another row
			// with the same MACHINE_EVENT_ID.
			if (m_eventID == Guid.Empty)
			{
				m_eventID = Guid.NewGuid();
			}

			// The command is created and prepared once per instance; later calls only change the
			// parameter values.
			if(m_sqlInsertMachineEvent == null)
			{
				m_sqlInsertMachineEvent = m_DBTransactConnection.CreateCommand(
					@"
                        INSERT INTO TMACHINE_EVENTS(MACHINE_EVENT_ID, EVENT_TIME, TYPE_EVENT_ID, MACHINE_ID, REGIME)
                        VALUES(@MachineEventID, @EventTime, @TypeEventID, @MachineID, @Regime)");
				m_sqlInsertMachineEvent.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
				m_sqlInsertMachineEvent.Parameters.Add(new SqlParameter("EventTime", SqlDbType.DateTime));
				m_sqlInsertMachineEvent.Parameters.Add(new SqlParameter("TypeEventID", SqlDbType.Int));
				m_sqlInsertMachineEvent.Parameters.Add(new SqlParameter("MachineID", SqlDbType.UniqueIdentifier));
				m_sqlInsertMachineEvent.Parameters.Add(new SqlParameter("Regime", SqlDbType.Int));
				m_sqlInsertMachineEvent.Prepare();
				m_sqlInsertMachineEvent.CommandTimeout = 0;  
			}

			m_sqlInsertMachineEvent.Parameters["MachineEventID"].Value			= m_eventID;
			m_sqlInsertMachineEvent.Parameters["EventTime"].Value				= m_eventTime;
			m_sqlInsertMachineEvent.Parameters["TypeEventID"].Value				= (int) eventType;
			m_sqlInsertMachineEvent.Parameters["MachineID"].Value				= machineID;
			// The enum value is stored as the integer REGIME, which the duplicate check in
			// CommitEvent compares with 1.
			m_sqlInsertMachineEvent.Parameters["Regime"].Value					= m_MachineRegime;

			m_sqlInsertMachineEvent.ExecuteNonQuery();

			m_CurrentMachine = machineID;

		}

		/// <summary>
		/// Inserts the row that every stored value hangs from and returns its new ID, so that
		/// callers can link value, wave and file data to it.
		/// </summary>
		protected Guid AddMeasureRecord2DB(InspMeasurement measurement)
		{
			Guid measurementID = Guid.NewGuid();

			if(m_sqlAddParamMeasure == null)
			{
				m_sqlAddParamMeasure = m_DBTransactConnection.CreateCommand(
@"INSERT INTO 
                                            TMEASUREMENTS(MEASUREMENT_ID, 
                                                          MEASURE_TIME, 
                                                          MACHINE_EVENT_ID,
                                                          POINT_ID, 
                                                          CHANNEL_SETTING_ID, 
                                                          PARAMETER_SETTING_ID)
                                            VALUES(@MeasurementID, 
                                                   @MeasureTime, 
                                                   @MachineEventID,
                                                   @PointID, 
                                                   @ChannelSettingID, 
                                                   @ParameterSettingID)");
				m_sqlAddParamMeasure.Parameters.Add(new SqlParameter("MeasurementID", SqlDbType.UniqueIdentifier));
				m_sqlAddParamMeasure.Parameters.Add(new SqlParameter("MeasureTime", SqlDbType.DateTime));
				m_sqlAddParamMeasure.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
				m_sqlAddParamMeasure.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
				m_sqlAddParamMeasure.Parameters.Add(new SqlParameter("ChannelSettingID", SqlDbType.UniqueIdentifier));
				m_sqlAddParamMeasure.Parameters.Add(new SqlParameter("ParameterSettingID", SqlDbType.UniqueIdentifier));	
				m_sqlAddParamMeasure.Prepare();
				m_sqlAddParamMeasure.CommandTimeout = 0;  
			}

			m_sqlAddParamMeasure.Parameters["MeasurementID"].Value = measurementID;
			m_sqlAddParamMeasure.Parameters["MeasureTime"].Value = measurement.MeasurementTime;
			m_sqlAddParamMeasure.Parameters["MachineEventID"].Value = m_eventID;

			// Guid.Empty in any part of the full ID is stored as NULL, so a measurement that is
			// missing a point, channel or parameter still gets a row.
			if (measurement.FullID.PointID != Guid.Empty)
			{
				m_sqlAddParamMeasure.Parameters["PointID"].Value = measurement.FullID.PointID;
			}
			else
			{
				m_sqlAddParamMeasure.Parameters["PointID"].Value = DBNull.Value;
			}

			if (measurement.FullID.ChannelID != Guid.Empty)
			{
				m_sqlAddParamMeasure.Parameters["ChannelSettingID"].Value = measurement.FullID.ChannelID;
			}
			else
			{
				m_sqlAddParamMeasure.Parameters["ChannelSettingID"].Value = DBNull.Value;
			}

			if (measurement.FullID.ParameterID != Guid.Empty)
			{
				m_sqlAddParamMeasure.Parameters["ParameterSettingID"].Value = measurement.FullID.ParameterID;
			}
			else
			{
				m_sqlAddParamMeasure.Parameters["ParameterSettingID"].Value = DBNull.Value;
			}


			m_sqlAddParamMeasure.ExecuteNonQuery();

			// Runs only after the insert succeeds, so a failed insert does not move the earliest
			// time that CommitEvent writes.
			if (m_FirstMeasurementTimeWithData > measurement.MeasurementTime)
			{
				m_FirstMeasurementTimeWithData = measurement.MeasurementTime;
			}

			return measurementID;
		}

		/// <summary>
		/// Writes a measurement row and a wave row, hands the sample array to the file manager and
		/// adds one sync row per synchro wave. All of these share the measurement ID.
		/// </summary>
		public Guid AddWave2DB(InspVibroDataDO vibroDO)
		{
			// Both wave commands are built on the first call and reused for later waves; unlike
			// the other insert commands they are not prepared.
			if(m_sqlAddWave == null)
			{
				m_sqlAddWave = m_DBTransactConnection.CreateCommand(
					@"INSERT INTO 
                                            TWAVE_DATA(WAVE_DATA_ID, 
                                                       WAVE_VALIDITY, 
                                                       MEASUREMENT_ID)
                                            VALUES(@WaveDataID, 
                                                   @Validity, 
                                                   @MeasurementID)");
				m_sqlAddWave.Parameters.Add(new SqlParameter("WaveDataID", SqlDbType.UniqueIdentifier));
				m_sqlAddWave.Parameters.Add(new SqlParameter("Validity", SqlDbType.Int));
				m_sqlAddWave.Parameters.Add(new SqlParameter("MeasurementID", SqlDbType.UniqueIdentifier));	
				m_sqlAddWave.CommandTimeout = 0;  
			}

			if(m_sqlAddSynchroWave == null)
			{
				m_sqlAddSynchroWave = m_DBTransactConnection.CreateCommand(
					@"INSERT INTO 
                                            TSYNC_DATA(SYNC_DATA_ID, 
                                                       SYNC_DATA, 
                                                       COUNT, 
                                                       TIME_PRECISION, 
                                                       WAVE_DATA_ID, 
                                                       TACHO_POINT_ID)
                                            VALUES(@SyncDataID, 
                                                   @SyncData, 
                                                   @Count, 
                                                   @TimePrecision, 
                                                   @WaveDataID, 
                                                   @TachoPointID)");
				m_sqlAddSynchroWave.Parameters.Add(new SqlParameter("SyncDataID", SqlDbType.UniqueIdentifier));
				m_sqlAddSynchroWave.Parameters.Add(new SqlParameter("SyncData", SqlDbType.Image));
				m_sqlAddSynchroWave.Parameters["SyncData"].IsNullable = true;
				m_sqlAddSynchroWave.Parameters["SyncData"].Direction = ParameterDirection.Input;
				m_sqlAddSynchroWave.Parameters.Add(new SqlParameter("Count", SqlDbType.Int));	
				m_sqlAddSynchroWave.Parameters.Add(new SqlParameter("TimePrecision", SqlDbType.Int));	
				m_sqlAddSynchroWave.Parameters.Add(new SqlParameter("WaveDataID", SqlDbType.UniqueIdentifier));	
				m_sqlAddSynchroWave.Parameters.Add(new SqlParameter("TachoPointID", SqlDbType.UniqueIdentifier));	
				m_sqlAddSynchroWave.CommandTimeout = 0;  
			}

			// The measurement row must exist first, because the wave row and the file data are
			// keyed by its ID.
			Guid measurementID = AddMeasureRecord2DB(vibroDO);
			Guid waveDataID	= Guid.NewGuid();

			m_sqlAddWave.Parameters["WaveDataID"].Value = waveDataID;
			// Every wave row is stored with validity None, whatever the validity of the source
			// data.
			m_sqlAddWave.Parameters["Validity"].Value	= ValidityDataTypes.None;
			m_sqlAddWave.Parameters["MeasurementID"].Value = measurementID;
			m_sqlAddWave.ExecuteNonQuery();

			// The file is addressed by machine, point, channel and parameter IDs, and the sample
			// data inside it by measurement ID, so the samples are not stored in any table.
			FileIdentifier fileID = new FileIdentifier();
			fileID.id1 = vibroDO.FullID.MachineID;
			fileID.id2 = vibroDO.FullID.PointID;
			fileID.id3 = vibroDO.FullID.ChannelID;
			fileID.id4 = vibroDO.FullID.ParameterID;
			m_WaveDataManager.SetParameterData(fileID, measurementID, vibroDO.Data);
			
			// The same wave data ID links each sync row to its wave; an empty SynchroWaves list
			// adds no sync rows.
			foreach(InspSynchroWaveDataDO synchWave in vibroDO.SynchroWaves)
			{
				Guid syncWaveID = Guid.NewGuid();
				m_sqlAddSynchroWave.Parameters["SyncDataID"].Value = syncWaveID;
				m_sqlAddSynchroWave.Parameters["SyncData"].Value = ConvertToByteArray(synchWave.Values);
				// Count holds the number of values, not bytes. Example: 3 values give 12 bytes of
				// SyncData and a Count of 3.
				m_sqlAddSynchroWave.Parameters["Count"].Value = synchWave.Values.Length;
				m_sqlAddSynchroWave.Parameters["TimePrecision"].Value = synchWave.TimePrecision;
				m_sqlAddSynchroWave.Parameters["WaveDataID"].Value = waveDataID;
				m_sqlAddSynchroWave.Parameters["TachoPointID"].Value = synchWave.TachoPointID;
				m_sqlAddSynchroWave.ExecuteNonQuery();
			}
			return measurementID;
		}

		/// <summary>
		/// Stores one scalar value under a new measurement row and returns that row's ID.
		/// </summary>
		protected Guid AddParameter2DB(InspDataParameterDO paramDO)
		{
			// NaN and infinite values cannot be stored as SQL float, so they are skipped with no
			// measurement row, and Guid.Empty tells the caller that nothing was written.
			if (float.IsNaN(paramDO.Value) || float.IsInfinity(paramDO.Value))
			{
				return Guid.Empty;
			}

			if(m_sqlAddParamValue == null)
			{
				m_sqlAddParamValue = m_DBTransactConnection.CreateCommand(
					@"
                    INSERT INTO TPARAM_VALUES( PARAM_VALUE_ID, VALUE, MEASUREMENT_ID)
                    VALUES(@PARAMVALUEID, @VALUE, @MEASUREMENTID)");
				m_sqlAddParamValue.Parameters.Add(new SqlParameter("ParamValueID", SqlDbType.UniqueIdentifier));
				m_sqlAddParamValue.Parameters.Add(new SqlParameter("Value", SqlDbType.Float));
				m_sqlAddParamValue.Parameters.Add(new SqlParameter("MeasurementID", SqlDbType.UniqueIdentifier));	
				m_sqlAddParamValue.Prepare();
				m_sqlAddParamValue.CommandTimeout = 0;  
			}

			Guid measurementID = AddMeasureRecord2DB(paramDO);

			Guid paramID = Guid.NewGuid();
			m_sqlAddParamValue.Parameters["ParamValueID"].Value = paramID;
			// The single-precision value widens to the double-precision SQL float column.
			m_sqlAddParamValue.Parameters["Value"].Value = paramDO.Value;
			m_sqlAddParamValue.Parameters["MeasurementID"].Value = measurementID;
			m_sqlAddParamValue.ExecuteNonQuery();

			return measurementID;
		}

		/// <summary>
		/// Builds an organization, plant, shop and machine path separated by backslashes for the
		/// current machine. It runs on the open transaction, so it sees rows inserted but not yet
		/// committed.
		/// </summary>
		public string GetMachineFullPath()
		{
			string retVal;
			SqlCommand sqlCommand = null;
			try
			{
				sqlCommand		= m_DBTransactConnection.CreateCommand(
					@"
                    SELECT
	                    O.NAME + '\' + P.NAME + '\' + S.NAME + '\' + M.NAME
                    FROM TMACHINES M
                    INNER JOIN TSHOPS S ON S.SHOP_ID = M.SHOP_ID
                    INNER JOIN TPLANTS P ON  P.PLANT_ID = S.PLANT_ID
                    INNER JOIN TORGANIZATIONS O ON O.ORGANIZATION_ID = P.ORGANIZATION_ID
                    WHERE
                        M.MACHINE_ID = @MACHINE_ID");
				sqlCommand.Parameters.AddWithValue("@MACHINE_ID", m_CurrentMachine);
				// ExecuteScalar returns null when no machine row matches, so the result is null in
				// that case.
				retVal = (string)sqlCommand.ExecuteScalar();
			}
			finally
			{
				if (sqlCommand != null)
				{
					sqlCommand.Dispose();
				}
			}
			return retVal;
		}
	}
}
