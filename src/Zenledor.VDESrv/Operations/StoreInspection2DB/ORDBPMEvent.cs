/*
 * Writes one machine point's online-route measurements to the database. The constructor records an
 * online machine event and the point's metadata, and each Add method then writes descriptive rows
 * before handing the data to the base class. Waves and envelopes each create a new channel row and
 * a new parameter setting, and they leave the ids in m_CurrentChannel and m_CurrentVibro. Control
 * parameters and bands create no channel and instead attach to those two fields as the latest wave
 * or envelope call left them, so a wave or envelope must be added first. Each INSERT is a lazily
 * built, prepared SqlCommand held in a field and re-executed with new values. m_DataWrited records
 * whether any data was stored.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	/// <summary>
	/// Stores online route measurements of a machine point into the database.
	/// </summary>
	internal sealed class ORDBPMEvent : MachinePointsDBMEvent
	{
		/// <summary>
		/// The base class receives the connection, event time, helpers and the name
		/// "TORTPOINT_MACHINE_LINKS". The body then creates the machine event first and the point
		/// metadata second. Both run here, so they always happen before any Add method can be
		/// called on the instance.
		/// </summary>
		public ORDBPMEvent
		(					SQLTransactConnection dbConnection, 
					Guid machineId, DateTime eventTime, 
					InspPointDO inspPoint,
					DBMetaProvider dbMetaProvider, 
					MessageWriter mWriter, 
					IFloatDataArrayFileManager waveDataManager
		) : base(dbConnection, eventTime, dbMetaProvider, mWriter, waveDataManager, "TORTPOINT_MACHINE_LINKS")
		{
			// The event is always typed as online with no regime, whatever the point holds.
			// machineId is used only by this call and is not kept by this file.
			CreateMachineEvent(machineId, MachineEventTypes.meOnline, MachineRegimeTypes.mrNone);
			// The ref points at the constructor's own parameter, so any reassignment inside
			// CreatePointMeta stays local to this constructor and the caller's variable is
			// unchanged.
			CreatePointMeta(ref inspPoint);
		}

		/// <summary>
		/// Stores one wave. The order is: a fresh channel row, then the parameter, wave and
		/// spectrum settings and two channel links, then the samples through AddWave2DB. Every call
		/// makes its own channel, so two waves measured on the same physical channel produce two
		/// channel rows.
		/// </summary>
		public void AddORWaveData(InspChannelDO channel, InspDataWaveDO waveData)
		{
			// Must come before CreateWaveMeta, because the link rows written there read
			// m_CurrentChannel, and this call sets it to the new channel id.
			CreateChannelMeta(ref channel);
			
			// Meta is a field passed by ref; CreateWaveMeta only sets values on it. Afterwards
			// m_CurrentVibro holds the new TPARAMETER_SETTINGS key, which later control parameters
			// and bands use as their source.
			CreateWaveMeta(ref waveData.Meta);
			// FullID is replaced rather than updated, so any id the caller set beforehand is
			// discarded. The four parts then point at the rows just written.
			waveData.FullID = new InspParameterFullIDDO();
			waveData.FullID.MachineID = m_CurrentMachine;
			waveData.FullID.PointID = m_CurrentPoint;
			waveData.FullID.ChannelID = m_CurrentChannel;
			// For waves the parameter id is m_CurrentVibro, the TPARAMETER_SETTINGS key. It is not
			// Meta's Properties.Identifier, which is the separate TWAVE_SETTINGS key.
			waveData.FullID.ParameterID = m_CurrentVibro;
			// Runs only after FullID is filled, so AddWave2DB receives the complete machine,
			// point, channel and parameter ids.
			AddWave2DB(waveData);
			// Set to true unconditionally. No result of AddWave2DB is consulted here, unlike the
			// parameter methods, which check the returned id.
			m_DataWrited = true;
		}

		/// <summary>
		/// Same sequence as AddORWaveData, but it writes envelope, pass band and envelope spectrum
		/// settings in place of wave and spectrum settings.
		/// </summary>
		public void AddOREnvelopeData(InspChannelDO channel, InspDataEnvelopeDO envelopeData)
		{
			CreateChannelMeta(ref channel);
			
			// Sets m_CurrentVibro to the envelope's parameter setting id. Any control parameters
			// or bands added next link to this envelope rather than to an earlier wave.
			CreateEnvelopeMeta(ref envelopeData.Meta);
			envelopeData.FullID = new InspParameterFullIDDO();
			envelopeData.FullID.MachineID = m_CurrentMachine;
			envelopeData.FullID.PointID = m_CurrentPoint;
			envelopeData.FullID.ChannelID = m_CurrentChannel;
			// As with waves, the parameter id is m_CurrentVibro and not the envelope settings id
			// held in Meta.
			envelopeData.FullID.ParameterID = m_CurrentVibro;
			// Envelope data goes through the same AddWave2DB call that waves use, with the FullID
			// filled just above.
			AddWave2DB(envelopeData);
			// Set to true regardless of the outcome of AddWave2DB, as for waves.
			m_DataWrited = true;
		}

		/// <summary>
		/// Adds one control parameter under the channel and the wave or envelope last created. It
		/// writes no channel row of its own, so it must follow an AddORWaveData or
		/// AddOREnvelopeData call for the intended channel.
		/// </summary>
		public void AddORControlParameterData(InspDataParameterDO parameter)
		{
			
			// Sets m_CurrentParameter to the new Properties.Identifier and writes the settings and
			// link rows before FullID is built.
			CreateControlParamMeta(ref parameter.Meta);
			parameter.FullID = new InspParameterFullIDDO();
			parameter.FullID.MachineID = m_CurrentMachine;
			parameter.FullID.PointID = m_CurrentPoint;
			parameter.FullID.ChannelID = m_CurrentChannel;
			// Here m_CurrentParameter equals the parameter's Properties.Identifier, so FullID and
			// the TPARAMETER_SETTINGS row share one key.
			parameter.FullID.ParameterID = m_CurrentParameter;
			// A Guid.Empty return from AddParameter2DB counts as nothing stored; any other id
			// counts as stored.
			bool attach = (AddParameter2DB(parameter) != Guid.Empty);

			// This only ever raises the flag. Example: a stored wave sets it to true, and a later
			// parameter that returns Guid.Empty leaves it true. With nothing stored before, a
			// parameter with a non-empty id sets it to true.
			if (!m_DataWrited) m_DataWrited = attach;
		}

		/// <summary>
		/// Adds one band value under the channel and wave or envelope last created. Like control
		/// parameters, it writes no channel row of its own.
		/// </summary>
		public void AddORBandData(InspDataParameterDO band)
		{
			
			// band.Meta must be an InspBandDO. Otherwise `as` yields null, and CreateBandMeta
			// throws NullReferenceException on its first read of subject.Properties.
			InspBandDO bdand = band.Meta as InspBandDO;
			// The ref reaches only the local bdand. CreateBandMeta sets values on the object that
			// band.Meta also refers to, because `as` only works with reference types.
			CreateBandMeta(ref bdand);
			band.FullID = new InspParameterFullIDDO();
			band.FullID.MachineID = m_CurrentMachine;
			band.FullID.PointID = m_CurrentPoint;
			band.FullID.ChannelID = m_CurrentChannel;
			// For bands, m_CurrentParameter is the TPARAMETER_SETTINGS key. It differs from the
			// band's Properties.Identifier, which keys TBAND_SETTINGS.
			band.FullID.ParameterID = m_CurrentParameter;
			// Same success test as for control parameters: a non-empty id means the band was
			// stored.
			bool attach = (AddParameter2DB(band) != Guid.Empty);

			// The flag is only raised, never cleared, so a failed band after stored data leaves it
			// true.
			if (!m_DataWrited) m_DataWrited = attach;
		}

		/// <summary>
		/// Builds the TSPECTRUM_SETTINGS insert once per instance. Callers invoke it before every
		/// use, and after the first build the call returns at once.
		/// </summary>
		private void InitCreateSpectrumSettingsQuery()
		{
			// Null means the command is not yet built. After the first build, the same prepared
			// command is reused and only its parameter values change between executions.
			if (m_sqlCreateSpectrumSettings == null)
            {
                m_sqlCreateSpectrumSettings = m_DBTransactConnection.CreateCommand("INSERT INTO\r\n" +
                    "                                            TSPECTRUM_SETTINGS ( SPECTRUM_SETTING_ID,\r\n" +
                    "                                                                 WAVE_SETTING_ID,\r\n" +
                    "                                                                 SPECTRUM_TYPE_ID,\r\n" +
                    "                                                                 SPECTRUM_HIGH_FREQUENCY,\r\n" +
                    "                                                                 SPECTRUM_LOW_FREQUENCY,\r\n" +
                    "                                                                 LINES,\r\n" +
                    "                                                                 WINDOW_TYPE_ID,\r\n" +
                    "                                                                 OVERLAP_VALUE,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_TYPE_ID,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_SYNC_TYPE_ID,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_ATTENUATION,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_NUMBER,\r\n" +
                    "                                                                 COMMENT )\r\n" +
                    "                                            VALUES ( @SpectrumSettingId,\r\n" +
                    "                                                     @WaveSettingId,\r\n" +
                    "                                                     @SpectrumTypeId,\r\n" +
                    "                                                     @SpectrumHighFrequency,\r\n" +
                    "                                                     @SpectrumLowFrequency,\r\n" +
                    "                                                     @Lines,\r\n" +
                    "                                                     @WindowTypeId,\r\n" +
                    "                                                     @OverlapValue,\r\n" +
                    "                                                     @SpectrumAverageTypeId,\r\n" +
                    "                                                     @SpectrumAverageSyncTypeId,\r\n" +
                    "                                                     @SpectrumAverageAttenuation,\r\n" +
                    "                                                     @SpectrumAverageNumber,\r\n" +
                    "                                                     @Comment )");
				// Each placeholder in the text gets a typed parameter. The values are filled in by
				// CreateWaveMeta before each execution.
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("WaveSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumTypeId", SqlDbType.Int));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumHighFrequency", SqlDbType.Float));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumLowFrequency", SqlDbType.Float));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("Lines", SqlDbType.Int));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("WindowTypeId", SqlDbType.Int));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("OverlapValue", SqlDbType.Float));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageTypeId", SqlDbType.Int));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageSyncTypeId", SqlDbType.Int));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageAttenuation", SqlDbType.Float));
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageNumber", SqlDbType.Int));
				// The explicit size of 1024 matters because SqlCommand.Prepare requires a declared
				// size for variable-length types such as NVarChar.
				m_sqlCreateSpectrumSettings.Parameters.Add(new SqlParameter("Comment", SqlDbType.NVarChar, 1024));
				// Prepare comes after every parameter is declared, because it sends their types to
				// the server.
				m_sqlCreateSpectrumSettings.Prepare();
				// A CommandTimeout of 0 means no time limit, so the insert waits as long as the
				// server needs.
				m_sqlCreateSpectrumSettings.CommandTimeout = 0;
			}
		}

		/// <summary>
		/// Builds the TENVELOPE_SPECTRUM_SETTINGS insert once per instance. It has the same columns
		/// as the spectrum settings insert, but its key points to an envelope setting instead of a
		/// wave setting.
		/// </summary>
		private void InitCreateEnvelopeSpectrumSettingsQuery()
		{
			// The same lazy build as the other Init methods: only the first call per instance
			// creates and prepares the command.
			if (m_sqlCreateEnvelopeSpectrumSettings == null)
            {
                m_sqlCreateEnvelopeSpectrumSettings = m_DBTransactConnection.CreateCommand(
                    "INSERT INTO\r\n" +
                    "                                   TENVELOPE_SPECTRUM_SETTINGS ( ENVELOPE_SPECTRUM_SETTING_ID,\r\n" +
                    "                                                                 ENVELOPE_SETTING_ID,\r\n" +
                    "                                                                 SPECTRUM_TYPE_ID,\r\n" +
                    "                                                                 SPECTRUM_HIGH_FREQUENCY,\r\n" +
                    "                                                                 SPECTRUM_LOW_FREQUENCY,\r\n" +
                    "                                                                 LINES,\r\n" +
                    "                                                                 WINDOW_TYPE_ID,\r\n" +
                    "                                                                 OVERLAP_VALUE,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_TYPE_ID,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_SYNC_TYPE_ID,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_ATTENUATION,\r\n" +
                    "                                                                 SPECTRUM_AVERAGE_NUMBER,\r\n" +
                    "                                                                 COMMENT )\r\n" +
                    "                                            VALUES ( @EnvelopeSpectrumSettingId,\r\n" +
                    "                                                     @EnvelopeSettingId,\r\n" +
                    "                                                     @SpectrumTypeId,\r\n" +
                    "                                                     @SpectrumHighFrequency,\r\n" +
                    "                                                     @SpectrumLowFrequency,\r\n" +
                    "                                                     @Lines,\r\n" +
                    "                                                     @WindowTypeId,\r\n" +
                    "                                                     @OverlapValue,\r\n" +
                    "                                                     @SpectrumAverageTypeId,\r\n" +
                    "                                                     @SpectrumAverageSyncTypeId,\r\n" +
                    "                                                     @SpectrumAverageAttenuation,\r\n" +
                    "                                                     @SpectrumAverageNumber,\r\n" +
                    "                                                     @Comment )");
				// The two key parameters differ from the spectrum command; the remaining eleven
				// match it in name and type, so CreateEnvelopeMeta fills them the same way.
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("EnvelopeSpectrumSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("EnvelopeSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumTypeId", SqlDbType.Int));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumHighFrequency", SqlDbType.Float));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumLowFrequency", SqlDbType.Float));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("Lines", SqlDbType.Int));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("WindowTypeId", SqlDbType.Int));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("OverlapValue", SqlDbType.Float));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageTypeId", SqlDbType.Int));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageSyncTypeId", SqlDbType.Int));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageAttenuation", SqlDbType.Float));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("SpectrumAverageNumber", SqlDbType.Int));
				m_sqlCreateEnvelopeSpectrumSettings.Parameters.Add(new SqlParameter("Comment", SqlDbType.NVarChar, 1024));
				m_sqlCreateEnvelopeSpectrumSettings.Prepare();
				// No time limit, as for the other commands in this class.
				m_sqlCreateEnvelopeSpectrumSettings.CommandTimeout = 0;
			}
		}

		/// <summary>
		/// Builds the TWAVE_SETTINGS insert once per instance. CreateWaveMeta executes it exactly
		/// once per wave.
		/// </summary>
		private void InitCreateWaveSettingsQuery()
		{
			if (m_sqlCreateWaveSettings == null)
            {
                // PARAMETER_SETTING_ID links each wave row to the TPARAMETER_SETTINGS row written
                // just before it.
                m_sqlCreateWaveSettings = m_DBTransactConnection.CreateCommand("INSERT INTO\r\n" +
                    "                                            TWAVE_SETTINGS ( WAVE_SETTING_ID,\r\n" +
                    "                                                             PARAMETER_SETTING_ID,\r\n" +
                    "                                                             IS_SYNCRO,\r\n" +
                    "                                                             WAVE_HIGH_FREQUENCY,\r\n" +
                    "                                                             WAVE_LOW_FREQUENCY,\r\n" +
                    "                                                             SAMPLES,\r\n" +
                    "                                                             WAVE_AVERAGE_TYPE_ID,\r\n" +
                    "                                                             WAVE_AVERAGE_SYNC_TYPE_ID,\r\n" +
                    "                                                             WAVE_AVERAGE_NUMBER,\r\n" +
                    "                                                             WAVE_AVERAGE_ATTENUATION )\r\n" +
                    "                                            VALUES ( @WaveSettingId,\r\n" +
                    "                                                     @ParameterSettingId,\r\n" +
                    "                                                     @IsSyncro,\r\n" +
                    "                                                     @WaveHighFrequency,\r\n" +
                    "                                                     @WaveLowFrequency,\r\n" +
                    "                                                     @Samples,\r\n" +
                    "                                                     @WaveAverageTypeId,\r\n" +
                    "                                                     @WaveAverageSyncTypeId,\r\n" +
                    "                                                     @WaveAverageNumber,\r\n" +
                    "                                                     @WaveAverageAttenuation )");
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("WaveSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("ParameterSettingId", SqlDbType.UniqueIdentifier));
				// IsSyncro is declared SmallInt. CreateWaveMeta always stores 0 in it.
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("IsSyncro", SqlDbType.SmallInt));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("WaveHighFrequency", SqlDbType.Float));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("WaveLowFrequency", SqlDbType.Float));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("Samples", SqlDbType.Int));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("WaveAverageTypeId", SqlDbType.Int));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("WaveAverageSyncTypeId", SqlDbType.Int));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("WaveAverageNumber", SqlDbType.Int));
				m_sqlCreateWaveSettings.Parameters.Add(new SqlParameter("WaveAverageAttenuation", SqlDbType.Float));
				m_sqlCreateWaveSettings.Prepare();
				m_sqlCreateWaveSettings.CommandTimeout = 0;
			}
		}

		/// <summary>
		/// Builds the TENVELOPE_SETTINGS insert once per instance. Its layout mirrors the wave
		/// settings insert, with envelope-named columns.
		/// </summary>
		private void InitCreateEnvelopeSettingsQuery()
		{
			if (m_sqlCreateEnvelopeSettings == null)
            {
                // Like the wave row, this row refers to its TPARAMETER_SETTINGS row through
                // PARAMETER_SETTING_ID.
                m_sqlCreateEnvelopeSettings = m_DBTransactConnection.CreateCommand("INSERT INTO\r\n" +
                    "                                        TENVELOPE_SETTINGS ( ENVELOPE_SETTING_ID,\r\n" +
                    "                                                             PARAMETER_SETTING_ID,\r\n" +
                    "                                                             IS_SYNCRO,\r\n" +
                    "                                                             ENVELOPE_HIGH_FREQUENCY,\r\n" +
                    "                                                             ENVELOPE_LOW_FREQUENCY,\r\n" +
                    "                                                             SAMPLES,\r\n" +
                    "                                                             ENVELOPE_AVERAGE_TYPE_ID,\r\n" +
                    "                                                             ENVELOPE_AVERAGE_SYNC_TYPE_ID,\r\n" +
                    "                                                             ENVELOPE_AVERAGE_NUMBER,\r\n" +
                    "                                                             ENVELOPE_AVERAGE_ATTENUATION )\r\n" +
                    "                                            VALUES ( @EnvelopeSettingId,\r\n" +
                    "                                                     @ParameterSettingId,\r\n" +
                    "                                                     @IsSyncro,\r\n" +
                    "                                                     @EnvelopeHighFrequency,\r\n" +
                    "                                                     @EnvelopeLowFrequency,\r\n" +
                    "                                                     @Samples,\r\n" +
                    "                                                     @EnvelopeAverageTypeId,\r\n" +
                    "                                                     @EnvelopeAverageSyncTypeId,\r\n" +
                    "                                                     @EnvelopeAverageNumber,\r\n" +
                    "                                                     @EnvelopeAverageAttenuation )");
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("EnvelopeSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("ParameterSettingId", SqlDbType.UniqueIdentifier));
				// As for waves, CreateEnvelopeMeta always stores 0 in IsSyncro.
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("IsSyncro", SqlDbType.SmallInt));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("EnvelopeHighFrequency", SqlDbType.Float));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("EnvelopeLowFrequency", SqlDbType.Float));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("Samples", SqlDbType.Int));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("EnvelopeAverageTypeId", SqlDbType.Int));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("EnvelopeAverageSyncTypeId", SqlDbType.Int));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("EnvelopeAverageNumber", SqlDbType.Int));
				m_sqlCreateEnvelopeSettings.Parameters.Add(new SqlParameter("EnvelopeAverageAttenuation", SqlDbType.Float));
				m_sqlCreateEnvelopeSettings.Prepare();
				m_sqlCreateEnvelopeSettings.CommandTimeout = 0;
			}
		}

		/// <summary>
		/// Builds the TPASS_BANDS insert. CreateEnvelopeMeta executes it once for each filter of
		/// the envelope, so one envelope can own zero or more pass band rows.
		/// </summary>
		private void InitCreatePassBandQuery()
		{
			if (m_sqlCreatePassBand == null)
            {
                // Each pass band row refers to its envelope through ENVELOPE_SETTING_ID.
                m_sqlCreatePassBand = m_DBTransactConnection.CreateCommand("INSERT INTO\r\n" +
                    "                                            TPASS_BANDS (   PASS_BAND_ID,\r\n" +
                    "                                                            ENVELOPE_SETTING_ID,\r\n" +
                    "                                                            PASS_HIGH_FREQUENCY,\r\n" +
                    "                                                            PASS_LOW_FREQUENCY )\r\n" +
                    "                                            VALUES ( @PassBandID,\r\n" +
                    "                                                     @EnvelopeSettingID, \r\n" +
                    "                                                     @PassHighFrequency, \r\n" +
                    "                                                     @PassLowFrequency )");
				m_sqlCreatePassBand.Parameters.Add(new SqlParameter("PassBandID", SqlDbType.UniqueIdentifier));
				m_sqlCreatePassBand.Parameters.Add(new SqlParameter("EnvelopeSettingID", SqlDbType.UniqueIdentifier));
				m_sqlCreatePassBand.Parameters.Add(new SqlParameter("PassHighFrequency", SqlDbType.Float));
				m_sqlCreatePassBand.Parameters.Add(new SqlParameter("PassLowFrequency", SqlDbType.Float));
				m_sqlCreatePassBand.Prepare();
				m_sqlCreatePassBand.CommandTimeout = 0;
			}
		}

		/// <summary>
		/// Builds the TPARAMS_IN_MACHINE_LINKS insert, which pairs a derived parameter with the
		/// parameter it comes from on a given machine.
		/// </summary>
		private void InitCreateParamInMachineLinkQuery()
		{
			if (m_sqlCreateParamInMachineLink == null)
            {
                // DST_PARAMETER_SETTING_ID takes @SubjectParamSettingId, the control parameter or
                // band. SRC_PARAMETER_SETTING_ID takes @WaveParamSettingId, the wave or envelope.
                m_sqlCreateParamInMachineLink = m_DBTransactConnection.CreateCommand("INSERT INTO\r\n" +
                    "                                        TPARAMS_IN_MACHINE_LINKS ( MACHINE_ID,\r\n" +
                    "                                                                   DST_PARAMETER_SETTING_ID,\r\n" +
                    "                                                                   SRC_PARAMETER_SETTING_ID )\r\n" +
                    "                                        VALUES ( @MachineId,\r\n" +
                    "                                                 @SubjectParamSettingId,\r\n" +
                    "                                                 @WaveParamSettingId )");

				// The parameters are added in a different order than the placeholders appear.
				// SqlClient binds parameters by name, so this order has no effect.
				m_sqlCreateParamInMachineLink.Parameters.Add(new SqlParameter("MachineId", SqlDbType.UniqueIdentifier));
				m_sqlCreateParamInMachineLink.Parameters.Add(new SqlParameter("WaveParamSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateParamInMachineLink.Parameters.Add(new SqlParameter("SubjectParamSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateParamInMachineLink.Prepare();
				m_sqlCreateParamInMachineLink.CommandTimeout = 0;
			}
		}

		/// <summary>
		/// Builds the TBAND_SETTINGS insert once per instance. CreateBandMeta executes it once per
		/// band.
		/// </summary>
		private void InitCreateBandSettingsQuery()
		{
			if (m_sqlCreateBandSettings == null)
            {
                // PARAMETER_SETTING_ID ties the band row to its TPARAMETER_SETTINGS row, which
                // CreateBandMeta writes first.
                m_sqlCreateBandSettings = m_DBTransactConnection.CreateCommand("INSERT INTO\r\n" +
                    "                                        TBAND_SETTINGS ( BAND_SETTING_ID,\r\n" +
                    "                                                         PARAMETER_SETTING_ID,\r\n" +
                    "                                                         LOW_BAND_RANGE,\r\n" +
                    "                                                         HIGH_BAND_RANGE,\r\n" +
                    "                                                         BAND_TYPE_ID )\r\n" +
                    "                                        VALUES ( @BandSettingId,\r\n" +
                    "                                                 @ParameterSettingId,\r\n" +
                    "                                                 @LowBandRange,\r\n" +
                    "                                                 @HighBandRange,\r\n" +
                    "                                                 @BandTypeId )");

				m_sqlCreateBandSettings.Parameters.Add(new SqlParameter("BandSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateBandSettings.Parameters.Add(new SqlParameter("ParameterSettingId", SqlDbType.UniqueIdentifier));
				m_sqlCreateBandSettings.Parameters.Add(new SqlParameter("LowBandRange", SqlDbType.Float));
				m_sqlCreateBandSettings.Parameters.Add(new SqlParameter("HighBandRange", SqlDbType.Float));
				// BandTypeId is an Int and takes BandProperties.BandType directly.
				m_sqlCreateBandSettings.Parameters.Add(new SqlParameter("BandTypeId", SqlDbType.Int));
				m_sqlCreateBandSettings.Prepare();
				m_sqlCreateBandSettings.CommandTimeout = 0;
			}
		}


		/// <summary>
		/// Writes five rows for one wave: parameter settings, wave settings, spectrum settings and
		/// two channel links, in that order. Each later row refers to an id written by an earlier
		/// row or by CreateChannelMeta.
		/// </summary>
		private void CreateWaveMeta(ref InspWaveDO subject)
		{
			// Two separate ids are created. m_CurrentVibro keys TPARAMETER_SETTINGS, and the new
			// Properties.Identifier keys TWAVE_SETTINGS.
			m_CurrentVibro = Guid.NewGuid();
			subject.Properties.Identifier = Guid.NewGuid();

			//Создаем SqlCommand`ы
			InitCreateParameterSettingsQuery();
			// The parameter settings command and the two link commands used below are inherited
			// fields. Their Init calls build them in the same lazy way as the commands in this
			// file.
			InitCreateWaveSettingsQuery();
			// Every wave gets exactly one spectrum row, so this command is always needed here.
			InitCreateSpectrumSettingsQuery();
			InitCreateChannelToParameterLinkQuery();
			// The Init calls only build commands; nothing is written until the first
			// ExecuteNonQuery below.
			InitCreateParentChannelToParameterLinkQuery();

			//Заполняем метаинформацию 
			WaveProperties wp = subject.Properties as WaveProperties;
			//---------------------------------------------------
			//		TPARAMETER_SETTINGS
			//---------------------------------------------------

			m_sqlCreateParameterSettings.Parameters["ParameterSettingId"].Value 	= m_CurrentVibro;
			// The common columns come from the base Properties; only SignalTypeId needs the
			// WaveProperties cast.
			m_sqlCreateParameterSettings.Parameters["ValueTypeId"].Value		= subject.Properties.ParameterValueType;
			m_sqlCreateParameterSettings.Parameters["UnitTypeId"].Value		= subject.Properties.UnitType;;
			m_sqlCreateParameterSettings.Parameters["ParameterName"].Value 		= subject.Properties.Name;
			m_sqlCreateParameterSettings.Parameters["ParameterComment"].Value 	= subject.Properties.Comments;
			m_sqlCreateParameterSettings.Parameters["OrderId"].Value 		= subject.Properties.OrderNumer;
			m_sqlCreateParameterSettings.Parameters["DataTypeId"].Value 		= subject.Properties.DataType;
			m_sqlCreateParameterSettings.Parameters["DataSizeId"].Value 		= subject.Properties.DataSize;
	  		// wp is null when Properties is not a WaveProperties. In that case this line throws
	  		// before the first row of this method is written.
	  		m_sqlCreateParameterSettings.Parameters["SignalTypeId"].Value		= wp.SignalType;
	  		// Parameters stored by this class are always marked as not calculated.
	  		m_sqlCreateParameterSettings.Parameters["IsCalculated"].Value		= 0;
			//Выполняем ADO функцию
			m_sqlCreateParameterSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TWAVE_SETTINGS
			//---------------------------------------------------

			m_sqlCreateWaveSettings.Parameters["WaveSettingId"].Value 		= subject.Properties.Identifier;
			// Refers back to the TPARAMETER_SETTINGS row executed just above, through
			// m_CurrentVibro.
			m_sqlCreateWaveSettings.Parameters["ParameterSettingId"].Value 		= m_CurrentVibro;
			// Waves are always stored as not synchronous here, whatever wp holds.
			m_sqlCreateWaveSettings.Parameters["IsSyncro"].Value		 	= 0;
			m_sqlCreateWaveSettings.Parameters["WaveHighFrequency"].Value		= wp.HighFrequency;
			m_sqlCreateWaveSettings.Parameters["WaveLowFrequency"].Value 		= wp.LowFrequency;
			m_sqlCreateWaveSettings.Parameters["Samples"].Value 		 	= wp.Samples;
			m_sqlCreateWaveSettings.Parameters["WaveAverageTypeId"].Value 		= wp.AverageType;
			m_sqlCreateWaveSettings.Parameters["WaveAverageSyncTypeId"].Value 	= wp.AverageSyncType;
			m_sqlCreateWaveSettings.Parameters["WaveAverageNumber"].Value 		= wp.AverageNumber;
			m_sqlCreateWaveSettings.Parameters["WaveAverageAttenuation"].Value	= wp.AverageAttenuation;
			//Выполняем ADO функцию
			m_sqlCreateWaveSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TSPECTRUM_SETTINGS
			//---------------------------------------------------

			m_sqlCreateSpectrumSettings.Parameters["SpectrumSettingId"].Value 		= Guid.NewGuid();
			// The spectrum row's own id is a new Guid that is not kept anywhere. This
			// WaveSettingId is the only thing that connects it to the wave.
			m_sqlCreateSpectrumSettings.Parameters["WaveSettingId"].Value 			= subject.Properties.Identifier;
			m_sqlCreateSpectrumSettings.Parameters["SpectrumTypeId"].Value 		= wp.Spectrum.DataType;
			m_sqlCreateSpectrumSettings.Parameters["SpectrumHighFrequency"].Value 		= wp.Spectrum.HighFrequency;
			m_sqlCreateSpectrumSettings.Parameters["SpectrumLowFrequency"].Value		= wp.Spectrum.LowFrequency;
			m_sqlCreateSpectrumSettings.Parameters["Lines"].Value		 		= wp.Spectrum.Lines;
			m_sqlCreateSpectrumSettings.Parameters["WindowTypeId"].Value		 	= wp.Spectrum.WindowType;
			m_sqlCreateSpectrumSettings.Parameters["OverlapValue"].Value		 	= wp.Spectrum.OverlapValue;
			m_sqlCreateSpectrumSettings.Parameters["SpectrumAverageTypeId"].Value		= wp.Spectrum.AverageType;
			m_sqlCreateSpectrumSettings.Parameters["SpectrumAverageSyncTypeId"].Value 	        = wp.Spectrum.AverageSyncType;
			// The spectrum attenuation is always stored as 1, whatever wp.Spectrum holds, unlike
			// the wave attenuation above, which comes from wp.
			m_sqlCreateSpectrumSettings.Parameters["SpectrumAverageAttenuation"].Value	= 1;
			m_sqlCreateSpectrumSettings.Parameters["SpectrumAverageNumber"].Value 		= wp.Spectrum.AverageNumber;
			m_sqlCreateSpectrumSettings.Parameters["Comment"].Value 			= wp.Spectrum.Comments;
			//Выполняем ADO функцию
			m_sqlCreateSpectrumSettings.ExecuteNonQuery();

			 //---------------------------------------------------
			//		TCHANNEL_TO_PARAMETER_LINKS
			//---------------------------------------------------

			m_sqlCreateChannelToParameterLink.Parameters["ChannelSettingId"].Value 		= m_CurrentChannel;
			// Both link rows pair the new parameter with m_CurrentChannel, so CreateChannelMeta
			// must already have run for the intended channel.
			m_sqlCreateChannelToParameterLink.Parameters["ParameterSettingId"].Value 	= m_CurrentVibro;
			//Выполняем ADO функцию
			m_sqlCreateChannelToParameterLink.ExecuteNonQuery();

			 //---------------------------------------------------
			//		TPARENT_CHNL_TO_PARAM_LINKS
			//---------------------------------------------------

			m_sqlCreateParentChannelToParameterLink.Parameters["ChannelSettingId"].Value 	= m_CurrentChannel;
			// The same pair is also written to the parent link table. Control parameters and bands
			// write only this parent link.
			m_sqlCreateParentChannelToParameterLink.Parameters["ParameterSettingId"].Value 	= m_CurrentVibro;
			//Выполняем ADO функцию
			m_sqlCreateParentChannelToParameterLink.ExecuteNonQuery();
		}

		/// <summary>
		/// Same five-step pattern as CreateWaveMeta, plus one TPASS_BANDS row per filter. The
		/// envelope spectrum row follows the pass bands.
		/// </summary>
		private void CreateEnvelopeMeta(ref InspEnvelopeDO subject)
		{
			// As for waves, m_CurrentVibro keys TPARAMETER_SETTINGS, and the new
			// Properties.Identifier keys TENVELOPE_SETTINGS, TPASS_BANDS and
			// TENVELOPE_SPECTRUM_SETTINGS.
			m_CurrentVibro = Guid.NewGuid();
			subject.Properties.Identifier = Guid.NewGuid();

			//Создаем SqlCommand`ы
			InitCreateParameterSettingsQuery();
			InitCreateEnvelopeSettingsQuery();
			InitCreatePassBandQuery();
			InitCreateEnvelopeSpectrumSettingsQuery();
			InitCreateChannelToParameterLinkQuery();
			// All six commands are built before any row is written. A failure in construction
			// therefore stops the method before its first insert.
			InitCreateParentChannelToParameterLinkQuery();
	
			//Заполняем метаинформацию 
			EnvelopeProperties ep = subject.Properties as EnvelopeProperties;
			//---------------------------------------------------
			//		TPARAMETER_SETTINGS
			//---------------------------------------------------

			m_sqlCreateParameterSettings.Parameters["ParameterSettingId"].Value 	= m_CurrentVibro;
			m_sqlCreateParameterSettings.Parameters["ValueTypeId"].Value		= subject.Properties.ParameterValueType;
			m_sqlCreateParameterSettings.Parameters["UnitTypeId"].Value		= subject.Properties.UnitType;;
			m_sqlCreateParameterSettings.Parameters["ParameterName"].Value 		= subject.Properties.Name;
			m_sqlCreateParameterSettings.Parameters["ParameterComment"].Value 	= subject.Properties.Comments;
			m_sqlCreateParameterSettings.Parameters["OrderId"].Value 		= subject.Properties.OrderNumer;
			m_sqlCreateParameterSettings.Parameters["DataTypeId"].Value 		= subject.Properties.DataType;
			m_sqlCreateParameterSettings.Parameters["DataSizeId"].Value 		= subject.Properties.DataSize;
	  		// ep is null when Properties is not an EnvelopeProperties, and this line then throws
	  		// before anything in this method is written.
	  		m_sqlCreateParameterSettings.Parameters["SignalTypeId"].Value		= ep.SignalType;
	  		m_sqlCreateParameterSettings.Parameters["IsCalculated"].Value		= 0;
			//Выполняем ADO функцию
			m_sqlCreateParameterSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TENVELOPE_SETTINGS
			//---------------------------------------------------

			m_sqlCreateEnvelopeSettings.Parameters["EnvelopeSettingId"].Value 	    = subject.Properties.Identifier;
			// The envelope settings row refers to the parameter row written just above.
			m_sqlCreateEnvelopeSettings.Parameters["ParameterSettingId"].Value 	    = m_CurrentVibro;
			m_sqlCreateEnvelopeSettings.Parameters["IsSyncro"].Value		    = 0;
			m_sqlCreateEnvelopeSettings.Parameters["EnvelopeHighFrequency"].Value       = ep.HighFrequency;
			m_sqlCreateEnvelopeSettings.Parameters["EnvelopeLowFrequency"].Value	    = ep.LowFrequency;
			m_sqlCreateEnvelopeSettings.Parameters["Samples"].Value 		    = ep.Samples;
			m_sqlCreateEnvelopeSettings.Parameters["EnvelopeAverageTypeId"].Value       = ep.AverageType;
			m_sqlCreateEnvelopeSettings.Parameters["EnvelopeAverageSyncTypeId"].Value   = ep.AverageSyncType;
			m_sqlCreateEnvelopeSettings.Parameters["EnvelopeAverageNumber"].Value       = ep.AverageNumber;
			m_sqlCreateEnvelopeSettings.Parameters["EnvelopeAverageAttenuation"].Value  = ep.AverageAttenuation;
			//Выполняем ADO функцию
			m_sqlCreateEnvelopeSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TPASS_BANDS
			//---------------------------------------------------

			for (int i = 0; i < ep.FiltersCount; i++)
			{
				// Filters are read by index from 0 to FiltersCount - 1. With FiltersCount 0, no
				// pass band rows are written. With 3, three rows are written, each with its own
				// new id and the same EnvelopeSettingID.
				PassBand pb = ep.GetFilter(i);
				m_sqlCreatePassBand.Parameters["PassBandID"].Value 		= Guid.NewGuid();
				// Every pass band of this envelope shares this key.
				m_sqlCreatePassBand.Parameters["EnvelopeSettingID"].Value 	= subject.Properties.Identifier;
				m_sqlCreatePassBand.Parameters["PassHighFrequency"].Value 	= pb.HighFrequency;
				m_sqlCreatePassBand.Parameters["PassLowFrequency"].Value 	= pb.LowFrequency;
				//Выполняем ADO функцию
				m_sqlCreatePassBand.ExecuteNonQuery();
			}

			//---------------------------------------------------
			//		TENVELOPE_SPECTRUM_SETTINGS
			//---------------------------------------------------

			m_sqlCreateEnvelopeSpectrumSettings.Parameters["EnvelopeSpectrumSettingId"].Value 	= Guid.NewGuid();
			// The envelope spectrum row gets its own new id that is not kept. This key is the only
			// link back to the envelope.
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["EnvelopeSettingId"].Value 			= subject.Properties.Identifier;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["SpectrumTypeId"].Value 			= ep.EnvelopeSpectrum.DataType;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["SpectrumHighFrequency"].Value 		= ep.EnvelopeSpectrum.HighFrequency;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["SpectrumLowFrequency"].Value		= ep.EnvelopeSpectrum.LowFrequency;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["Lines"].Value		 		= ep.EnvelopeSpectrum.Lines;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["WindowTypeId"].Value		 	= ep.EnvelopeSpectrum.WindowType;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["OverlapValue"].Value		 	= ep.EnvelopeSpectrum.OverlapValue;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["SpectrumAverageTypeId"].Value		= ep.EnvelopeSpectrum.AverageType;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["SpectrumAverageSyncTypeId"].Value 	= ep.EnvelopeSpectrum.AverageSyncType;
			// Attenuation is always 1 here too, as in the wave spectrum.
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["SpectrumAverageAttenuation"].Value	= 1;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["SpectrumAverageNumber"].Value 		= ep.EnvelopeSpectrum.AverageNumber;
			m_sqlCreateEnvelopeSpectrumSettings.Parameters["Comment"].Value 			= ep.EnvelopeSpectrum.Comments;
			//Выполняем ADO функцию
			m_sqlCreateEnvelopeSpectrumSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TCHANNEL_TO_PARAMETER_LINKS
			//---------------------------------------------------

			m_sqlCreateChannelToParameterLink.Parameters["ChannelSettingId"].Value 		= m_CurrentChannel;
			// Pairs the envelope's parameter with the channel created just before it.
			m_sqlCreateChannelToParameterLink.Parameters["ParameterSettingId"].Value 	= m_CurrentVibro;
			//Выполняем ADO функцию
			m_sqlCreateChannelToParameterLink.ExecuteNonQuery();

			//---------------------------------------------------
			//		TPARENT_CHNL_TO_PARAM_LINKS
			//---------------------------------------------------

			m_sqlCreateParentChannelToParameterLink.Parameters["ChannelSettingId"].Value 	= m_CurrentChannel;
			// The envelope is written to the parent link table as well, as waves are.
			m_sqlCreateParentChannelToParameterLink.Parameters["ParameterSettingId"].Value 	= m_CurrentVibro;
			//Выполняем ADO функцию
			m_sqlCreateParentChannelToParameterLink.ExecuteNonQuery();
		}

		/// <summary>
		/// Writes one TCHANNEL_SETTINGS row and makes it current. The wave, envelope, control
		/// parameter and band rows that follow all link to m_CurrentChannel.
		/// </summary>
		private void CreateChannelMeta(ref InspChannelDO subject)
		{
			// A new id on every call means channel rows are never reused between measurements of
			// this event.
			subject.Properties.Identifier = Guid.NewGuid();
			m_CurrentChannel = subject.Properties.Identifier;
			// The command is built lazily by an inherited Init method and prepared once.
			InitCreateChannelSettingsQuery();

			//---------------------------------------------------
			//		TCHANNEL_SETTINGS
			//---------------------------------------------------

			m_sqlCreateChannelSettings.Parameters["ChannelSettingId"].Value 	= subject.Properties.Identifier;
			m_sqlCreateChannelSettings.Parameters["ChannelName"].Value 		= subject.Properties.Name;
			m_sqlCreateChannelSettings.Parameters["DirectionTypeId"].Value 		= subject.Properties.Direction;
			m_sqlCreateChannelSettings.Parameters["SyncroGroupId"].Value	 	= subject.Properties.SyncroId;
			m_sqlCreateChannelSettings.Parameters["ChannelNumber"].Value 		= subject.Properties.OrderNumer;
			// m_CurrentPointSettings is only read in this file. It ties the channel to the point
			// settings held by the event.
			m_sqlCreateChannelSettings.Parameters["PointSettingId"].Value 		= m_CurrentPointSettings;
			// Maps the direction to an angle in degrees: horizontal and axial give 0, vertical 90,
			// Dir45 45 and Dir135 135. A direction not listed sets nothing, so ANGLE keeps
			// whatever value this shared command last held.
			switch (subject.Properties.Direction)
			{
                case DirectionTypes.axHorizontal:
                    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value 		= 0;
                    break;
                case DirectionTypes.axVertical:
					m_sqlCreateChannelSettings.Parameters["ANGLE"].Value 		= 90;
					break;
                // Axial shares angle 0 with horizontal, so only DirectionTypeId tells the two
                // apart in the stored row.
                case DirectionTypes.axAxial:
                    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value		= 0;
					break;
                case DirectionTypes.axDir45:
                    m_sqlCreateChannelSettings.Parameters["ANGLE"].Value		= 45;
                    break;
                case DirectionTypes.axDir135:
					m_sqlCreateChannelSettings.Parameters["ANGLE"].Value		= 135;
					break;
			}
			//Выполняем ADO функцию
			m_sqlCreateChannelSettings.ExecuteNonQuery();
		}

		/// <summary>
		/// Writes a control parameter's settings, a link to its source parameter and a parent
		/// channel link. Both links use the fields left by the latest wave or envelope call.
		/// </summary>
		private void CreateControlParamMeta(ref InspParameterDO subject)
		{
			// A single new id serves as both Properties.Identifier and m_CurrentParameter, so the
			// settings row and the data's FullID share it.
			subject.Properties.Identifier = Guid.NewGuid();
			m_CurrentParameter = subject.Properties.Identifier;

			//Создаем SqlCommand`ы
			InitCreateParameterSettingsQuery();
			InitCreateParamInMachineLinkQuery();
			// Only the parent link command is needed. Control parameters get no
			// TCHANNEL_TO_PARAMETER_LINKS row.
			InitCreateParentChannelToParameterLinkQuery();

			//Заполняем метаинформацию 
			//---------------------------------------------------
			//		TPARAMETER_SETTINGS
			//---------------------------------------------------

			m_sqlCreateParameterSettings.Parameters["ParameterSettingId"].Value 	= subject.Properties.Identifier;
			m_sqlCreateParameterSettings.Parameters["ValueTypeId"].Value		= subject.Properties.ParameterValueType;
			m_sqlCreateParameterSettings.Parameters["UnitTypeId"].Value		= subject.Properties.UnitType;;
			m_sqlCreateParameterSettings.Parameters["ParameterName"].Value 		= subject.Properties.Name;
			m_sqlCreateParameterSettings.Parameters["ParameterComment"].Value 	= subject.Properties.Comments;
			m_sqlCreateParameterSettings.Parameters["OrderId"].Value 		= subject.Properties.OrderNumer;
			m_sqlCreateParameterSettings.Parameters["DataTypeId"].Value 		= subject.Properties.DataType;
			m_sqlCreateParameterSettings.Parameters["DataSizeId"].Value 		= subject.Properties.DataSize;
	  		// The signal type is fixed to stControlParameter rather than read from Properties.
	  		m_sqlCreateParameterSettings.Parameters["SignalTypeId"].Value		= SignalTypes.stControlParameter;
	  		m_sqlCreateParameterSettings.Parameters["IsCalculated"].Value		= 0;
			//Выполняем ADO функцию
			m_sqlCreateParameterSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TPARAMS_IN_MACHINE_LINKS
			//---------------------------------------------------

			m_sqlCreateParamInMachineLink.Parameters["MachineId"].Value 			= m_CurrentMachine;
			// The source is the wave or envelope parameter from the latest AddORWaveData or
			// AddOREnvelopeData call. If none was made, this stores whatever m_CurrentVibro
			// already held.
			m_sqlCreateParamInMachineLink.Parameters["WaveParamSettingId"].Value 	    = m_CurrentVibro;
			m_sqlCreateParamInMachineLink.Parameters["SubjectParamSettingId"].Value     = subject.Properties.Identifier;
			//Выполняем ADO функцию
			m_sqlCreateParamInMachineLink.ExecuteNonQuery();

			 //---------------------------------------------------
			//		TPARENT_CHNL_TO_PARAM_LINKS
			//---------------------------------------------------

			m_sqlCreateParentChannelToParameterLink.Parameters["ChannelSettingId"].Value 	= m_CurrentChannel;
			// The parent link pairs this parameter with the latest channel, not with a channel of
			// its own.
			m_sqlCreateParentChannelToParameterLink.Parameters["ParameterSettingId"].Value 	= subject.Properties.Identifier;
			//Выполняем ADO функцию
			m_sqlCreateParentChannelToParameterLink.ExecuteNonQuery();
		}

		/// <summary>
		/// Writes a band's parameter settings, band settings, source link and parent channel link.
		/// Unlike control parameters, it uses two different ids.
		/// </summary>
		private void CreateBandMeta(ref InspBandDO subject)
		{
			subject.Properties.Identifier = Guid.NewGuid();
			// m_CurrentParameter keys TPARAMETER_SETTINGS and is set apart from
			// Properties.Identifier, which keys TBAND_SETTINGS.
			m_CurrentParameter = Guid.NewGuid();

			//Создаем SqlCommand`ы
			InitCreateParameterSettingsQuery();
			InitCreateBandSettingsQuery();
			InitCreateParamInMachineLinkQuery();
			// Four commands are built, and the channel-to-parameter link is not among them, as
			// with control parameters.
			InitCreateParentChannelToParameterLinkQuery();

			//Заполняем метаинформацию 
			//---------------------------------------------------
			//		TPARAMETER_SETTINGS
			//---------------------------------------------------

			m_sqlCreateParameterSettings.Parameters["ParameterSettingId"].Value 	= m_CurrentParameter;
			m_sqlCreateParameterSettings.Parameters["ValueTypeId"].Value		= subject.Properties.ParameterValueType;
			m_sqlCreateParameterSettings.Parameters["UnitTypeId"].Value		= subject.Properties.UnitType;;
			m_sqlCreateParameterSettings.Parameters["ParameterName"].Value 		= subject.Properties.Name;
			m_sqlCreateParameterSettings.Parameters["ParameterComment"].Value 	= subject.Properties.Comments;
			m_sqlCreateParameterSettings.Parameters["OrderId"].Value 		= subject.Properties.OrderNumer;
			m_sqlCreateParameterSettings.Parameters["DataTypeId"].Value 		= subject.Properties.DataType;
			m_sqlCreateParameterSettings.Parameters["DataSizeId"].Value 		= subject.Properties.DataSize;
	  		// The signal type is stored as the literal 4, not read from Properties.
	  		m_sqlCreateParameterSettings.Parameters["SignalTypeId"].Value		= 4;
	  		m_sqlCreateParameterSettings.Parameters["IsCalculated"].Value		= 0;
			//Выполняем ADO функцию
			m_sqlCreateParameterSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TBAND_SETTINGS
			//---------------------------------------------------

			BandProperties bp = subject.Properties as BandProperties;
			// The band settings row uses the band's own identifier and refers to the parameter row
			// above through m_CurrentParameter.
			m_sqlCreateBandSettings.Parameters["BandSettingId"].Value 		= subject.Properties.Identifier;
			m_sqlCreateBandSettings.Parameters["ParameterSettingId"].Value 		= m_CurrentParameter;
			// bp is null when Properties is not a BandProperties. This line then throws after the
			// TPARAMETER_SETTINGS row above has already been executed.
			m_sqlCreateBandSettings.Parameters["LowBandRange"].Value 		= bp.LowBandRange;
			m_sqlCreateBandSettings.Parameters["HighBandRange"].Value 		= bp.HighBandRange;
			m_sqlCreateBandSettings.Parameters["BandTypeId"].Value		 	= bp.BandType;
			//Выполняем ADO функцию
			m_sqlCreateBandSettings.ExecuteNonQuery();

			//---------------------------------------------------
			//		TPARAMS_IN_MACHINE_LINKS
			//---------------------------------------------------

			m_sqlCreateParamInMachineLink.Parameters["MachineId"].Value 			= m_CurrentMachine;
			// Like control parameters, the source is the wave or envelope parameter left in
			// m_CurrentVibro by the latest wave or envelope call.
			m_sqlCreateParamInMachineLink.Parameters["WaveParamSettingId"].Value 		= m_CurrentVibro;
			m_sqlCreateParamInMachineLink.Parameters["SubjectParamSettingId"].Value 	= m_CurrentParameter;
			//Выполняем ADO функцию
			m_sqlCreateParamInMachineLink.ExecuteNonQuery();

			 //---------------------------------------------------
			//		TPARENT_CHNL_TO_PARAM_LINKS
			//---------------------------------------------------

			m_sqlCreateParentChannelToParameterLink.Parameters["ChannelSettingId"].Value 	= m_CurrentChannel;
			// Pairs the band's parameter id, not its band setting id, with the latest channel.
			m_sqlCreateParentChannelToParameterLink.Parameters["ParameterSettingId"].Value 	= m_CurrentParameter;
			//Выполняем ADO функцию
			m_sqlCreateParentChannelToParameterLink.ExecuteNonQuery();
		}

	}
}
