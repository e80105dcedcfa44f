using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;
using Zenledor.VdeMath;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	/// <summary>
	/// Inspection event of one machine: writes the inspection measurements, whose points,
	/// channels and parameters the importer has already found in the database (FullID), and the
	/// rotation values measured with them. An inspection that was exported with its event
	/// identifier keeps it; an event that already exists under that identifier is not imported
	/// again.
	/// </summary>
	internal sealed class InspDBMEvent : DBMEvent
	{
		/// <summary>Signal type of the rotation (RPM) parameters of tacho channels.</summary>
		private const int SIGNAL_TYPE_RPM = 5;

		/// <summary>Wave measurements written so far, by vibro point.</summary>
		private readonly Dictionary<Guid, List<Guid>> m_WaveMeasurements = new Dictionary<Guid, List<Guid>>();

		/// <summary>Wave measurements already linked to a rotation, with the rotation parameter.</summary>
		private readonly Dictionary<Guid, List<Guid>> m_LinkedRotations = new Dictionary<Guid, List<Guid>>();

		public InspDBMEvent(SQLTransactConnection dbConnection, Guid machineID, DateTime beginTime, DateTime endTime,
			Guid inspectionID, MachineRegimeTypes machineRegime, DBMetaProvider dbMetaProvider, MessageWriter mWriter,
			IFloatDataArrayFileManager waveDataManager)
			: base(dbConnection, dbMetaProvider, mWriter, waveDataManager)
		{
			bool eventExists;
			CreateInspectionEvent(machineID, beginTime, endTime, inspectionID, machineRegime, out eventExists);
		}

		/// <summary>
		/// eventExists tells that an event with the identifier inspectionID is already in the
		/// database; no event is created then.
		/// </summary>
		public InspDBMEvent(SQLTransactConnection dbConnection, Guid machineID, DateTime beginTime, DateTime endTime,
			Guid inspectionID, MachineRegimeTypes machineRegime, DBMetaProvider dbMetaProvider, MessageWriter mWriter,
			out bool eventExists, IFloatDataArrayFileManager waveDataManager)
			: base(dbConnection, dbMetaProvider, mWriter, waveDataManager)
		{
			CreateInspectionEvent(machineID, beginTime, endTime, inspectionID, machineRegime, out eventExists);
		}

		private void CreateInspectionEvent(Guid machineID, DateTime beginTime, DateTime endTime, Guid inspectionID,
			MachineRegimeTypes machineRegime, out bool eventExists)
		{
			eventExists = false;
			if (inspectionID != Guid.Empty)
			{
				using (SqlCommand command = m_DBTransactConnection.CreateCommand(
					"SELECT COUNT(*) FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @MACHINE_EVENT_ID"))
				{
					command.Parameters.AddWithValue("@MACHINE_EVENT_ID", inspectionID);
					eventExists = Convert.ToInt32(command.ExecuteScalar()) > 0;
				}
				if (eventExists)
					return;
				m_eventID = inspectionID;
			}

			m_eventTime = beginTime;
			CreateMachineEvent(machineID, MachineEventTypes.Inspection, machineRegime);

			using (SqlCommand command = m_DBTransactConnection.CreateCommand(
				"UPDATE TMACHINE_EVENTS SET EVENT_END_TIME = @EVENT_END_TIME WHERE MACHINE_EVENT_ID = @MACHINE_EVENT_ID"))
			{
				command.Parameters.AddWithValue("@EVENT_END_TIME", endTime);
				command.Parameters.AddWithValue("@MACHINE_EVENT_ID", m_eventID);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Writes a wave; false when it was not found in the database (no parameter in its FullID),
		/// and nothing is written then.
		/// </summary>
		public bool AddWaveData(InspDataWaveDO waveData)
		{
			return AddVibroData(waveData);
		}

		public bool AddEnvelopeData(InspDataEnvelopeDO envelopeData)
		{
			return AddVibroData(envelopeData);
		}

		private bool AddVibroData(InspVibroDataDO vibroData)
		{
			if (vibroData.FullID == null || vibroData.FullID.ParameterID == Guid.Empty || vibroData.Data == null)
				return false;
			Guid measurementID = AddWave2DB(vibroData);
			List<Guid> measurements;
			if (!m_WaveMeasurements.TryGetValue(vibroData.FullID.PointID, out measurements))
			{
				measurements = new List<Guid>();
				m_WaveMeasurements.Add(vibroData.FullID.PointID, measurements);
			}
			measurements.Add(measurementID);
			m_DataWrited = true;
			return true;
		}

		public void AddControlParameterData(InspDataParameterDO parameterData)
		{
			AddParameterData(parameterData);
		}

		/// <summary>
		/// Writes a band; a relative band with a phase found in the database also gets its phase
		/// value as a measurement of the phase parameter.
		/// </summary>
		public void AddBandData(InspDataParameterDO bandData)
		{
			AddParameterData(bandData);
			InspRelBandDO relBand = bandData.Meta as InspRelBandDO;
			if (relBand == null || relBand.Phase == null || relBand.Phase.Identifier == Guid.Empty || bandData.FullID == null)
				return;
			InspDataParameterDO phaseData = new InspDataParameterDO();
			phaseData.MeasurementTime = bandData.MeasurementTime;
			phaseData.Meta = new InspParameterDO();
			phaseData.Meta.Properties = relBand.Phase;
			phaseData.Value = bandData.PhaseValue;
			phaseData.FullID = new InspParameterFullIDDO();
			phaseData.FullID.MachineID = bandData.FullID.MachineID;
			phaseData.FullID.PointID = bandData.FullID.PointID;
			phaseData.FullID.ChannelID = bandData.FullID.ChannelID;
			phaseData.FullID.ParameterID = relBand.Phase.Identifier;
			AddParameterData(phaseData);
		}

		/// <summary>
		/// Writes a value; NaN and infinite values and values not found in the database are left
		/// out.
		/// </summary>
		public void AddParameterData(InspDataParameterDO parameterData)
		{
			if (parameterData.FullID == null || parameterData.FullID.ParameterID == Guid.Empty)
				return;
			if (AddParameter2DB(parameterData) != Guid.Empty)
				m_DataWrited = true;
		}

		/// <summary>
		/// Rotation frequency (Hz) of the tacho point with the number tachoPointNumber, measured
		/// with the point pointID (a relative band of multiplier 0).
		/// </summary>
		public void AddNewRotationData(Guid machineID, Guid pointID, IVibroChannelData channel, int tachoPointNumber, float value)
		{
			AddRotation(machineID, pointID, Guid.Empty, tachoPointNumber, UnitTypes.Hertz, value);
		}

		/// <summary>
		/// Rotation value (in unitType) of the tacho point tachoPointID, measured with the point
		/// pointID.
		/// </summary>
		public void AddNewRotationData(RefTableUnits refTableUnits, Guid machineID, Guid pointID, IVibroChannelData[] vibroChannels,
			Guid tachoPointID, UnitTypes unitType, float value)
		{
			if (refTableUnits != null && !refTableUnits.IsUnitsConvertable(unitType, UnitTypes.Hertz))
				return;
			AddRotation(machineID, pointID, tachoPointID, -1, unitType, value);
		}

		/// <summary>
		/// Finds the rotation parameter of the tacho point (by identifier, or by number when the
		/// identifier is empty), converts the value into its unit and writes it once for each wave
		/// measurement of the point, linked to it; without wave measurements it is written for the
		/// tacho channel alone.
		/// </summary>
		private void AddRotation(Guid machineID, Guid pointID, Guid tachoPointID, int tachoPointNumber, UnitTypes unitType, float value)
		{
			Guid tachoID = Guid.Empty;
			Guid channelSettingID = Guid.Empty;
			Guid parameterSettingID = Guid.Empty;
			UnitTypes parameterUnit = UnitTypes.Undefined;
			using (SqlCommand command = m_DBTransactConnection.CreateCommand(
				@"
				SELECT TOP 1
					P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID
				FROM TMACHINES M
				INNER JOIN TPOINT_MM_SETTINGS_LINKS PEMML ON PEMML.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
				INNER JOIN TPOINT P ON P.POINT_ID = PEMML.POINT_ID
				INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
				INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
				INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
				WHERE
					PS.SIGNAL_TYPE_ID = @SIGNAL_TYPE_ID AND M.MACHINE_ID = @MACHINE_ID AND
					((@TACHO_POINT_ID IS NOT NULL AND P.POINT_ID = @TACHO_POINT_ID) OR
					 (@TACHO_POINT_ID IS NULL AND P.POINT_NUMBER = @TACHO_POINT_NUMBER))"))
			{
				command.Parameters.AddWithValue("@SIGNAL_TYPE_ID", SIGNAL_TYPE_RPM);
				command.Parameters.AddWithValue("@MACHINE_ID", machineID);
				command.Parameters.Add(new SqlParameter("@TACHO_POINT_ID", SqlDbType.UniqueIdentifier)).Value =
					tachoPointID == Guid.Empty ? (object)DBNull.Value : tachoPointID;
				command.Parameters.AddWithValue("@TACHO_POINT_NUMBER", tachoPointNumber);
				using (SqlDataReader reader = command.ExecuteReader())
				{
					if (!reader.Read())
						return;
					tachoID = reader.GetGuid(0);
					channelSettingID = reader.GetGuid(1);
					parameterSettingID = reader.GetGuid(2);
					parameterUnit = (UnitTypes)reader.GetInt32(3);
				}
			}

			float parameterValue;
			if (FunctionCallWrapper.ConvertUnitValue(value, (int)unitType, (int)parameterUnit, out parameterValue) != (int)eRC.RC_SUCCESS)
				return;

			InspDataParameterDO rotation = new InspDataParameterDO();
			rotation.MeasurementTime = m_eventTime;
			rotation.Value = parameterValue;
			rotation.FullID = new InspParameterFullIDDO();
			rotation.FullID.MachineID = machineID;
			rotation.FullID.PointID = tachoID;
			rotation.FullID.ParameterID = parameterSettingID;

			List<Guid> waveMeasurements;
			if (!m_WaveMeasurements.TryGetValue(pointID, out waveMeasurements) || waveMeasurements.Count == 0)
			{
				rotation.FullID.ChannelID = channelSettingID;
				AddParameterData(rotation);
				return;
			}

			foreach (Guid vibroMeasurementID in waveMeasurements)
			{
				List<Guid> linked;
				if (!m_LinkedRotations.TryGetValue(vibroMeasurementID, out linked))
				{
					linked = new List<Guid>();
					m_LinkedRotations.Add(vibroMeasurementID, linked);
				}
				if (linked.Contains(parameterSettingID))
					continue;
				Guid tachoMeasurementID = AddParameter2DB(rotation);
				if (tachoMeasurementID == Guid.Empty)
					return;
				using (SqlCommand command = m_DBTransactConnection.CreateCommand(
					"INSERT INTO TVIBRO_MEAS_TO_TACHO_MEAS_LINKS(VIBRO_MEAS_ID, TACHO_MEAS_ID) VALUES(@VIBRO_MEAS_ID, @TACHO_MEAS_ID)"))
				{
					command.Parameters.AddWithValue("@VIBRO_MEAS_ID", vibroMeasurementID);
					command.Parameters.AddWithValue("@TACHO_MEAS_ID", tachoMeasurementID);
					command.ExecuteNonQuery();
				}
				linked.Add(parameterSettingID);
				m_DataWrited = true;
			}
		}
	}
}
