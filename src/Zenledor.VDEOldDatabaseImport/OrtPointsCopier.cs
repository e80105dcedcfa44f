/*
 * Reads one machine's ORT points out of the old database and rebuilds them as rows in the database
 * the connection is on. Old tables are addressed through a database-qualified prefix, while
 * inserts use bare table names. CopyMachineOrtPoints drives the work: for each old point it writes
 * the point rows, calls CopyWaveSetting once per old wave setting to build a map from old setting
 * ID to new parameter ID, and then hands that map to CopyWaves. CopyWaves creates the events,
 * measurements and wave data rows, and streams each sample blob to WaveDataCopier. Each result set
 * is read into a list before any insert runs on the shared connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDEOldDatabaseImport
{
	/// <summary>
	/// Copies the ORT points (points outside the route, bound to one machine) of the old database
	/// into the new one. An old ORT point is a TPOINTS row with MACHINE_ID set. In the new database
	/// it becomes a point with its own point setting and one channel, linked to the machine through
	/// TORTPOINT_MACHINE_LINKS; each old wave setting of the point becomes a wave parameter of the
	/// channel, and the point's old waves become measurements whose samples go to the wave files.
	/// </summary>
	internal class OrtPointsCopier
	{
		private sealed class OldOrtPoint
		{
			public int PointSettingID;
			public string Name;
			public string Suffix;
			public string SettingComment;
			public int DirectionTypeID;
			public string PointComment;
		}

		private sealed class OldWaveValue
		{
			public int WaveValueID;
			public int WaveSettingID;
			public int PointEventID;
			public DateTime PointEventTime;
			public object Comment;
		}

		private readonly SqlConnection m_dbConn;
		private readonly string m_oldDbName;
		private readonly IFloatDataArrayFileManager m_WavesDataManager;

		public OrtPointsCopier(SqlConnection dbConn, string oldDbName, IFloatDataArrayFileManager WavesDataManager)
		{
			m_dbConn = dbConn;
			m_oldDbName = oldDbName;
			m_WavesDataManager = WavesDataManager;
		}

		/// <summary>
		/// Copies the ORT points of the old machine under the new machine, in old point number
		/// order, numbering them 1, 2, ... Points without wave settings are not copied.
		/// </summary>
		public void CopyMachineOrtPoints(int oldMachineId, Guid newMachineId)
		{
			// A three-part name such as OldDb.dbo.TPOINTS lets reads from the old database share
			// m_dbConn with the unqualified inserts, which land in the connection's current
			// database.
			string dbPrefix = OldModelsHelper.QuoteDbName(m_oldDbName) + ".dbo.";
			// The counter only advances for points that are copied, so skipped points leave no
			// gaps. For example, if old points A (no wave settings), B and C arrive in that order,
			// B gets 1 and C gets 2 as ORDER_ID, SHORT_POINT_ID and POINT_NUMBER.
			int pointNumber = 1;
			foreach (OldOrtPoint oldPoint in LoadOldOrtPoints(dbPrefix, oldMachineId))
			{
				// The IDs are buffered and the reader is closed before the inserts below run on
				// the same connection, which SqlClient requires unless multiple active result sets
				// are enabled.
				List<int> oldWaveSettingIds = new List<int>();
				using (SqlCommand command = new SqlCommand("SELECT WAVE_SETTING_ID FROM " + dbPrefix + "TWAVE_SETTINGS WHERE POINT_SETTING_ID = @PointSettingID", m_dbConn))
				{
					command.Parameters.AddWithValue("@PointSettingID", oldPoint.PointSettingID);
					using (SqlDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
							oldWaveSettingIds.Add(reader.GetInt32(0));
					}
				}
				if (oldWaveSettingIds.Count == 0)
					continue;
				Guid pointSettingId = Guid.NewGuid();
				Guid pointId = Guid.NewGuid();
				Guid channelId = Guid.NewGuid();
				// The point setting is inserted first because the TPOINT and TCHANNEL_SETTINGS
				// rows below carry its new ID.
				Execute(@"INSERT INTO TPOINT_SETTINGS (POINT_SETTING_ID, NAME, SUFFIX, COMMENT, ORDER_ID)
					VALUES (@PointSettingID, @Name, @Suffix, @Comment, @OrderID)",
					"@PointSettingID", pointSettingId, "@Name", oldPoint.Name, "@Suffix", oldPoint.Suffix,
					"@Comment", oldPoint.SettingComment, "@OrderID", pointNumber);
				Execute(@"INSERT INTO TPOINT (POINT_ID, SHORT_POINT_ID, POINT_SETTING_ID, POINT_NUMBER, COMMENT)
					VALUES (@PointID, @ShortPointID, @PointSettingID, @PointNumber, @Comment)",
					"@PointID", pointId, "@ShortPointID", pointNumber, "@PointSettingID", pointSettingId,
					"@PointNumber", pointNumber, "@Comment", oldPoint.PointComment);
				Execute("INSERT INTO TORTPOINT_MACHINE_LINKS (MACHINE_ID, POINT_ID) VALUES (@MachineID, @PointID)",
					"@MachineID", newMachineId, "@PointID", pointId);
				// Each copied point gets exactly one channel, with channel number 1, sync group 1
				// and an empty name; it takes the old point setting's direction type.
				Execute(@"INSERT INTO TCHANNEL_SETTINGS (CHANNEL_SETTING_ID, NAME, DIRECTION_TYPE_ID, SYNCRO_GROUP_ID, CHANNEL_NUMBER, POINT_SETTING_ID)
					VALUES (@ChannelSettingID, @Name, @DirectionTypeID, @SyncroGroupID, @ChannelNumber, @PointSettingID)",
					"@ChannelSettingID", channelId, "@Name", String.Empty, "@DirectionTypeID", oldPoint.DirectionTypeID,
					"@SyncroGroupID", 1, "@ChannelNumber", 1, "@PointSettingID", pointSettingId);
				// This runs after all inserts for the point, so every row of the point used the
				// same number.
				pointNumber++;
				// Maps each old WAVE_SETTING_ID to its new PARAMETER_SETTING_ID. CopyWaves uses it
				// to give each old wave its parameter and to drop waves whose setting has no
				// entry.
				Dictionary<int, Guid> waveParams = new Dictionary<int, Guid>();
				foreach (int oldWaveSettingId in oldWaveSettingIds)
				{
					waveParams[oldWaveSettingId] = CopyWaveSetting(dbPrefix, oldWaveSettingId, channelId);
				}
				CopyWaves(dbPrefix, oldMachineId, oldPoint.PointSettingID, newMachineId, pointId, channelId, waveParams);
			}
		}

		/// <summary>
		/// Returns every old point of the machine ordered by POINT_NUMBER. Nullable suffix and
		/// comments become empty strings, and a missing direction becomes eNone.
		/// </summary>
		private List<OldOrtPoint> LoadOldOrtPoints(string dbPrefix, int oldMachineId)
		{
			List<OldOrtPoint> points = new List<OldOrtPoint>();
			using (SqlCommand command = new SqlCommand(@"SELECT P.POINT_SETTING_ID, PS.POINT_SETTING_NAME, PS.POINT_CODE_SUFFIX, PS.COMMENT,
					PS.DIRECTION_TYPE_ID, P.COMMENT
				FROM " + dbPrefix + "TPOINTS AS P JOIN " + dbPrefix + @"TPOINT_SETTINGS AS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
				WHERE P.MACHINE_ID = @MachineID
				ORDER BY P.POINT_NUMBER", m_dbConn))
			{
				command.Parameters.AddWithValue("@MachineID", oldMachineId);
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						OldOrtPoint point = new OldOrtPoint();
						point.PointSettingID = reader.GetInt32(0);
						point.Name = reader.GetString(1);
						point.Suffix = reader.IsDBNull(2) ? String.Empty : reader.GetString(2);
						point.SettingComment = reader.IsDBNull(3) ? String.Empty : reader.GetString(3);
						// Convert.ToInt32 on the boxed value accepts any integer column width,
						// such as tinyint or smallint, where GetInt32 would only accept int.
						point.DirectionTypeID = reader.IsDBNull(4) ? (int)DirectionTypes.eNone : Convert.ToInt32(reader.GetValue(4));
						point.PointComment = reader.IsDBNull(5) ? String.Empty : reader.GetString(5);
						points.Add(point);
					}
				}
			}
			return points;
		}

		/// <summary>
		/// Adds the wave parameter of the channel for one old wave setting, as the element model
		/// copy does for vibration channels, and returns its parameter setting ID.
		/// </summary>
		private Guid CopyWaveSetting(string dbPrefix, int oldWaveSettingId, Guid channelId)
		{
			Guid parameterId = Guid.NewGuid();
			// A single batch of four statements. The first two copy the unit type, comment, sync
			// flag, high frequency, sample count and averaging settings from the old wave setting
			// row, with NULLs replaced by 0 or None and the low frequency fixed at 0. The last two
			// link the new parameter to the channel both as a channel parameter and as a parent
			// channel parameter.
			using (SqlCommand command = new SqlCommand(@"
				INSERT INTO TPARAMETER_SETTINGS (PARAMETER_SETTING_ID, VALUE_TYPE_ID, UNIT_TYPE_ID, NAME, COMMENT, ORDER_ID,
					DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID, IS_CALCULATED)
				SELECT @ParameterSettingID, @ValueTypeID, WS.UNIT_TYPE_ID, @Name, ISNULL(WS.COMMENT, ''), @OrderID,
					@DataTypeID, @DataSizeID, @SignalTypeID, 0
				FROM " + dbPrefix + @"TWAVE_SETTINGS AS WS WHERE WS.WAVE_SETTING_ID = @WaveSettingID

				INSERT INTO TWAVE_SETTINGS (WAVE_SETTING_ID, PARAMETER_SETTING_ID, IS_SYNCRO, WAVE_HIGH_FREQUENCY, WAVE_LOW_FREQUENCY,
					SAMPLES, WAVE_AVERAGE_TYPE_ID, WAVE_AVERAGE_SYNC_TYPE_ID, WAVE_AVERAGE_NUMBER, WAVE_AVERAGE_ATTENUATION)
				SELECT NEWID(), @ParameterSettingID, ISNULL(WS.IS_SYNCHRO, 0), WS.HIGH_FREQUENCY_SYSTEM, 0,
					WS.SAMPLES_SYSTEM, ISNULL(WS.AVERAGE_TYPE_ID, @AverageTypeNone), ISNULL(WS.AVERAGE_SYNC_TYPE_ID, @SyncTypeNone),
					ISNULL(WS.AVERAGE_NUMBER, 0), ISNULL(WS.AVERAGE_ATTENUATION, 0)
				FROM " + dbPrefix + @"TWAVE_SETTINGS AS WS WHERE WS.WAVE_SETTING_ID = @WaveSettingID

				INSERT INTO TCHANNEL_PARAMETER_LINKS (CHANNEL_SETTING_ID, PARAMETER_SETTING_ID) VALUES (@ChannelSettingID, @ParameterSettingID)
				INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS (CHANNEL_SETTING_ID, PARAMETER_SETTING_ID) VALUES (@ChannelSettingID, @ParameterSettingID)",
				m_dbConn))
			{
				// A timeout of 0 lets the command run without a time limit.
				command.CommandTimeout = 0;
				command.Parameters.AddWithValue("@ParameterSettingID", parameterId);
				command.Parameters.AddWithValue("@ValueTypeID", (int)ValueTypes.eWave);
				command.Parameters.AddWithValue("@Name", "Wave");
				command.Parameters.AddWithValue("@OrderID", (int)OrderTypes.eNone);
				command.Parameters.AddWithValue("@DataTypeID", (int)DataTypes.eNone);
				command.Parameters.AddWithValue("@DataSizeID", (int)DataSizeTypes.eNone);
				command.Parameters.AddWithValue("@SignalTypeID", (int)SignalTypes.eVibro);
				command.Parameters.AddWithValue("@WaveSettingID", oldWaveSettingId);
				command.Parameters.AddWithValue("@AverageTypeNone", (int)AverageTypes.eNone);
				command.Parameters.AddWithValue("@SyncTypeNone", (int)SyncTypes.eNone);
				command.Parameters.AddWithValue("@ChannelSettingID", channelId);
				command.ExecuteNonQuery();
			}
			return parameterId;
		}

		/// <summary>
		/// Copies the old waves of the point: each old point event gets one machine event of the
		/// out-of-route type, each wave one measurement and one wave data row, and the wave samples
		/// are written to the wave files under (machine, point, channel, parameter) and the
		/// measurement ID.
		/// </summary>
		private void CopyWaves(string dbPrefix, int oldMachineId, int oldPointSettingId, Guid machineId, Guid pointId, Guid channelId,
			Dictionary<int, Guid> waveParams)
		{
			// All of the point's old waves are buffered in event-time order first, so the reader
			// is closed before the per-wave inserts use the connection.
			List<OldWaveValue> waveValues = new List<OldWaveValue>();
			using (SqlCommand command = new SqlCommand(@"SELECT WV.WAVE_VALUE_ID, WV.WAVE_SETTING_ID, PE.POINT_EVENT_ID, PE.POINT_EVENT_TIME, PE.COMMENT
				FROM " + dbPrefix + "TWAVE_VALUES AS WV JOIN " + dbPrefix + @"TPOINT_EVENTS AS PE ON PE.POINT_EVENT_ID = WV.POINT_EVENT_ID
				WHERE PE.MACHINE_ID = @MachineID AND PE.POINT_SETTING_ID = @PointSettingID
				ORDER BY PE.POINT_EVENT_TIME", m_dbConn))
			{
				command.CommandTimeout = 0;
				command.Parameters.AddWithValue("@MachineID", oldMachineId);
				command.Parameters.AddWithValue("@PointSettingID", oldPointSettingId);
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						OldWaveValue waveValue = new OldWaveValue();
						waveValue.WaveValueID = reader.GetInt32(0);
						waveValue.WaveSettingID = reader.GetInt32(1);
						waveValue.PointEventID = reader.GetInt32(2);
						waveValue.PointEventTime = reader.GetDateTime(3);
						// Comment is an object so that a NULL stays DBNull.Value. A null reference
						// passed to AddWithValue would leave the parameter without a value instead
						// of sending SQL NULL.
						waveValue.Comment = reader.IsDBNull(4) ? (object)DBNull.Value : reader.GetString(4);
						waveValues.Add(waveValue);
					}
				}
			}
			// Maps each old POINT_EVENT_ID to the machine event created for it. For example, if
			// event 7 holds two waves, one TMACHINE_EVENTS row is written and both measurements
			// reference it.
			Dictionary<int, Guid> machineEvents = new Dictionary<int, Guid>();
			foreach (OldWaveValue waveValue in waveValues)
			{
				Guid parameterId;
				// Waves whose setting has no new parameter produce no rows at all.
				if (!waveParams.TryGetValue(waveValue.WaveSettingID, out parameterId))
					continue;
				Guid machineEventId;
				if (!machineEvents.TryGetValue(waveValue.PointEventID, out machineEventId))
				{
					machineEventId = Guid.NewGuid();
					Execute("INSERT INTO TMACHINE_EVENTS (MACHINE_EVENT_ID, EVENT_TIME, TYPE_EVENT_ID, MACHINE_ID) VALUES (@MachineEventID, @EventTime, @TypeEventID, @MachineID)",
						"@MachineEventID", machineEventId, "@EventTime", waveValue.PointEventTime,
						"@TypeEventID", (int)MachineEventTypes.OutOfRoute, "@MachineID", machineId);
					machineEvents[waveValue.PointEventID] = machineEventId;
				}
				Guid measurementId = Guid.NewGuid();
				// The measurement takes the old point event's time and comment and references the
				// new point, channel, parameter and machine event.
				Execute(@"INSERT INTO TMEASUREMENTS (MEASUREMENT_ID, MEASURE_TIME, PARAMETER_SETTING_ID, MACHINE_EVENT_ID, POINT_ID, CHANNEL_SETTING_ID, COMMENT)
					VALUES (@MeasurementID, @MeasureTime, @ParameterSettingID, @MachineEventID, @PointID, @ChannelSettingID, @Comment)",
					"@MeasurementID", measurementId, "@MeasureTime", waveValue.PointEventTime, "@ParameterSettingID", parameterId,
					"@MachineEventID", machineEventId, "@PointID", pointId, "@ChannelSettingID", channelId, "@Comment", waveValue.Comment);
				Execute("INSERT INTO TWAVE_DATA (WAVE_DATA_ID, WAVE_VALIDITY, MEASUREMENT_ID) VALUES (@WaveDataID, @Validity, @MeasurementID)",
					"@WaveDataID", Guid.NewGuid(), "@Validity", (int)ValidityDataTypes.None, "@MeasurementID", measurementId);
				// The columns are in the order WaveDataCopier reads them.
				using (SqlCommand command = new SqlCommand(@"SELECT @MachineID, @PointID, @ChannelSettingID, @ParameterSettingID, @MeasurementID, WD.WAVE_DATA
					FROM " + dbPrefix + "TWAVE_VALUES AS WV JOIN " + dbPrefix + @"TWAVE_DATA AS WD ON WD.WAVE_DATA_ID = WV.WAVE_DATA_ID
					WHERE WV.WAVE_VALUE_ID = @WaveValueID", m_dbConn))
				{
					command.CommandTimeout = 0;
					// The new keys are sent as parameters and selected back as constant columns,
					// so each reader row carries both the target identifiers and the old WAVE_DATA
					// value. If the WAVE_VALUE_ID matches no data row, the reader is empty.
					command.Parameters.AddWithValue("@MachineID", machineId);
					command.Parameters.AddWithValue("@PointID", pointId);
					command.Parameters.AddWithValue("@ChannelSettingID", channelId);
					command.Parameters.AddWithValue("@ParameterSettingID", parameterId);
					command.Parameters.AddWithValue("@MeasurementID", measurementId);
					command.Parameters.AddWithValue("@WaveValueID", waveValue.WaveValueID);
					using (SqlDataReader reader = command.ExecuteReader())
					{
						// The reader is consumed inside the using block, so it is closed before
						// the next wave's inserts run on the connection.
						new WaveDataCopier(reader, m_WavesDataManager).CopyData();
					}
				}
			}
		}

		/// <summary>
		/// Runs one statement with the given name/value parameter pairs.
		/// </summary>
		private void Execute(string sql, params object[] nameValuePairs)
		{
			// Each statement gets its own command with no explicit transaction. The parameter SQL
			// types are inferred from the CLR type of each value, for example Guid becomes
			// uniqueidentifier.
			using (SqlCommand command = new SqlCommand(sql, m_dbConn))
			{
				command.CommandTimeout = 0;
				// Arguments alternate name, value, name, value. An odd-length array makes the read
				// at i + 1 throw IndexOutOfRangeException before the statement runs.
				for (int i = 0; i < nameValuePairs.Length; i += 2)
				{
					command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1]);
				}
				command.ExecuteNonQuery();
			}
		}
	}
}
