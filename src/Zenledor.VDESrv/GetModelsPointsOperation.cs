/*
 * Loads, for one element model, its measurement points with their channels and the wave or
 * envelope signal settings linked to each channel, and returns them as a ModelPointsDO. DoExecute
 * runs the reads on m_SQLConnection in a fixed order. Points come first, then channels attached to
 * points by point id, then waves and envelopes attached to channels by channel id, so each step
 * looks up objects that the earlier step stored in the shared dictionaries. Envelope rows are
 * buffered in memory before a pass-band query runs for each envelope. Channels left without a
 * signal are then dropped, changes are reset on every loaded object, and GetResult hands back the
 * assembled result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Resources;
using System.Data;

using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class GetModelsPointsOperation : BaseOperation
    {
        /*<summary>
        This operation retrieve the model points with channels and signals for specific Element model.
        </summary>*/
        #region Private MEMBERS
        private ModelPointsDO m_Result;
        /// <summary>
        /// Element model whose points are loaded; it is bound as the SQL parameter of the point,
        /// channel, wave and envelope queries.
        /// </summary>
        private readonly Guid m_ElementModelID = Guid.Empty;
        /// <summary>
        /// Points keyed by point setting id, filled by ReadPointModels. ReadChannels indexes this
        /// dictionary with each channel's point id, so a channel row whose point was not loaded
        /// raises KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Guid, ModelPointDO> m_PointModels = new Dictionary<Guid, ModelPointDO>();
        /// <summary>
        /// Every channel read, keyed by channel setting id, including channels later removed from
        /// their point for lacking a signal. ReadWaves and ReadEnvelopes look channels up here to
        /// set SignalDO.
        /// </summary>
        private readonly Dictionary<Guid, VibroChannelDO> m_Channels = new Dictionary<Guid, VibroChannelDO>();
        /// <summary>
        /// One wave per distinct parameter setting id; a single wave can be shared by several
        /// channels.
        /// </summary>
        private readonly Dictionary<Guid, WaveDO> m_Waves = new Dictionary<Guid, WaveDO>();
        /// <summary>
        /// One envelope per distinct parameter setting id, shared by every channel linked to that
        /// parameter.
        /// </summary>
        private readonly Dictionary<Guid, EnvelopeDO> m_Envelopes = new Dictionary<Guid, EnvelopeDO>();
        #endregion

        #region Constructors
        /// <summary>Creates the operation reading the model points of an element model</summary>
        ///  <param name="parentOperation">parent operation for this getmodelspoints operation</param> 
        /// <param name="contextObject">Original object sent from client</param>
        /// <param name="elementModelId">Id of the element model for which points should be retrieved</param>
        public GetModelsPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid elementModelId)
            : base(parentOperation, contextObject)
        {
            m_ElementModelID = elementModelId;

            // Marks this as a structural read needing S rights and the BlockForStructRead state;
            // m_UseSQL is set because every read method below runs commands on m_SQLConnection.
            m_OperationName = ResourceLoaderStr.GetString("GetModelsPointsOperation");
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;

            m_UseSQL = true;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Get the status of the operation and result it brings
        /// </summary>
        /// <param name="Result">Result will be set to the value it brought or to null</param>
        /// <returns>Always true</returns>
        public override bool GetResult(out object Result)
        {
            // m_Result is null until DoExecute completes and is set back to null if it failed, so
            // callers must check the returned object rather than the always-true return value.
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Executes the read operations 
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // The order matters. ReadChannels attaches channels to points from m_PointModels,
                // and ReadWaves and ReadEnvelopes attach signals to channels from m_Channels, so
                // each read depends on the ones before it. Envelopes run after waves, so a channel
                // linked to both ends up with its envelope as SignalDO.
                ReadPointModels();
                ReadChannels();
                ReadWaves();
                ReadEnvelopes();

                //keep only channels with signal
                foreach (KeyValuePair<Guid, ModelPointDO> modelPoint in m_PointModels)
                {
                    // Builds a new list per point holding only channels with a SignalDO. Example:
                    // a point with C1 linked to a wave and C2 linked to nothing keeps only C1. A
                    // point whose channels all lack signals keeps an empty list but stays in the
                    // result.
                    List<ChannelDO> channels = new List<ChannelDO>();
                    foreach (ChannelDO modelChannel in modelPoint.Value.Channels)
                    {
                        VibroChannelDO vibroChannel = modelChannel as VibroChannelDO;
                        if (vibroChannel.SignalDO != null)
                        {
                            channels.Add(modelChannel);
                        }
                    }
                    // The list is replaced rather than edited in place, so the loop over the old
                    // list is not disturbed.
                    modelPoint.Value.Channels = channels;
                }

                // The array is sized to the point count and filled from the dictionary values, so
                // every loaded point appears in the result whether or not it kept any channels.
                m_Result = new ModelPointsDO();
                m_Result.ModelPoints = new ModelPointDO[m_PointModels.Count];
                m_PointModels.Values.CopyTo(m_Result.ModelPoints, 0);

                // Must run after m_Result is created, since it also resets the result itself.
                ResetChangesInResult();
            }
            catch (Exception e)
            {
                // Reports the error with the client and database names, clears any partial result
                // so GetResult yields null, and rethrows to the caller.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Resets changes on every loaded point, channel, envelope and wave, and then on the
        /// result. Channels filtered out of their points are reset too, because they remain in
        /// m_Channels.
        /// </summary>
        private void ResetChangesInResult()
        {
            foreach (ModelPointDO point in m_PointModels.Values)
            {
                point.ResetChanges();
            }
            foreach (VibroChannelDO channel in m_Channels.Values)
            {
                channel.ResetChanges();
            }
            foreach (EnvelopeDO envelope in m_Envelopes.Values)
            {
                envelope.ResetChanges();
            }
            foreach (WaveDO wave in m_Waves.Values)
            {
                wave.ResetChanges();
            }
            m_Result.ResetChanges();
        }
        #region ReadPointModels
        /// <summary>
        /// Ordinals of the SELECT columns in ReadPointModels; member order must match the column
        /// order in the query.
        /// </summary>
        private enum PointModelIndexes : int
        {
            OrderID,
            PointSettingID,
            Name,
            Suffix,
            Comment
        }
        /// <summary>
        /// Reads the points linked to the element model in ORDER_ID order and builds one
        /// ModelPointDO per row, keyed by point setting id. A duplicate point id in the rows makes
        /// Dictionary.Add throw.
        /// </summary>
        protected void ReadPointModels()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                // The join on the link table limits points to those tied to this element model.
                // NOLOCK reads take no shared locks, so uncommitted rows can be seen.
                command = new SqlCommand(@"
                SELECT 
                    PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT
                FROM
	                TPOINT_SETTINGS(NOLOCK) PNTS
	                JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON
                        PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID AND
                        PESL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID
                ORDER BY
                    PNTS.ORDER_ID"
                , m_SQLConnection);
                command.Parameters.Add(new SqlParameter("ELEMENT_MODEL_SETTING_ID", m_ElementModelID));

                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    ModelPointDO point = new ModelPointDO();
                    ModelPointProperties properties = new ModelPointProperties();
                    properties.Identifier = reader.GetGuid((int)PointModelIndexes.PointSettingID);
                    properties.Name = reader.GetString((int)PointModelIndexes.Name);
                    properties.Suffix = reader.GetString((int)PointModelIndexes.Suffix);
                    // A NULL comment becomes an empty string; Name and Suffix use GetString
                    // directly, which throws on NULL.
                    properties.Comments = reader.IsDBNull((int)PointModelIndexes.Comment) == true ? "" : reader.GetString((int)PointModelIndexes.Comment);
                    properties.PointOrderNumber = reader.GetInt32((int)PointModelIndexes.OrderID);

                    properties.ResetChangeFlag();
                    point.Properties = properties;
                    m_PointModels.Add(properties.Identifier, point);
                }
            }
            finally
            {
                // Closes the reader before disposing the command. Both are null-checked because
                // the command constructor or ExecuteReader may have thrown before they were
                // assigned.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
        #endregion
        #region ReadChannels
        /// <summary>
        /// Column ordinals of the ReadChannels SELECT; they must follow its column order.
        /// </summary>
        private enum ChannelIndexes : int
        {
            PointSettingID,
            ChannelNumber,
            ChannelSettingID,
            ChannelName,
            DirectionTypeID,
            SynchroGroupID,
            Angle
        }
        /// <summary>
        /// Reads every channel of the element model's points, ordered by point id and then channel
        /// number, so each point's Channels list is appended in channel-number order. Each channel
        /// is also indexed in m_Channels for the signal reads.
        /// </summary>
        protected void ReadChannels()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand
                (@"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID, CS.ANGLE
                FROM
	                TCHANNEL_SETTINGS(NOLOCK) CS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                WHERE
                    PESL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER"
                , m_SQLConnection);

                command.Parameters.AddWithValue("ElementModelSettingID", m_ElementModelID);
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    VibroChannelDO channel = new VibroChannelDO();
                    ChannelProperties properties = new ChannelProperties();

                    Guid pointSettingID = reader.GetGuid((int)ChannelIndexes.PointSettingID);
                    properties.OrderNumer = reader.GetInt32((int)ChannelIndexes.ChannelNumber);
                    properties.Identifier = reader.GetGuid((int)ChannelIndexes.ChannelSettingID);
                    properties.Name = reader.GetString((int)ChannelIndexes.ChannelName);
                    // Direction is cast straight from the stored integer. A value with no matching
                    // DirectionTypes member is kept as an unnamed enum value, not rejected.
                    properties.Direction = (DirectionTypes)reader.GetInt32((int)ChannelIndexes.DirectionTypeID);
                    properties.SyncroId = reader.GetInt32((int)ChannelIndexes.SynchroGroupID);
                    properties.Angle = reader.GetInt32((int)ChannelIndexes.Angle);

                    properties.ResetChangeFlag();
                    channel.Properties = properties;
                    // Requires ReadPointModels to have run, because the point id from the row must
                    // already be a key in m_PointModels.
                    m_PointModels[pointSettingID].Channels.Add(channel);
                    m_Channels.Add(properties.Identifier, channel);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
        #endregion
        #region ReadWaves
        /// <summary>
        /// Column ordinals of the ReadWaves SELECT: member N is the Nth selected column, counting
        /// from zero.
        /// </summary>
        private enum WaveIndexes : int
        {
            ParameterSettingID,
            ChannelSettingID,
            OrderID,
            ParameterName,					
            Comment,					
            IsCalculated,					
            DataTypeID,					
            DataSizeID,					
            ValueTypeID,					
            SignalTypeID,
            UnitTypeID,
            WaveSettingID,
            WaveAverageNumber,
            WaveAverageAttenuation,
            WaveAverageTypeID,
            WaveAverageSyncTypeID,
            WaveHighFrequency,
            WaveLowFrequency,
            Samples,
            SpectrumSettingID,
            SpectrumTypeID,
            SpectrumAverageNumber,
            SpectrumAverageAttenuation,
            SpectrumAverageTypeID,
            SpectrumAverageSyncTypeID,
            SpectrumHighFrequency,
            SpectrumLowFrequency,
            Lines,
            OverlapValue,
            WindowTypeID
        }
        /// <summary>
        /// Reads wave settings joined with their parameter and spectrum settings, one row per
        /// parameter-channel link. Rows are ordered by parameter id, so the rows of one parameter
        /// are adjacent and produce a single WaveDO, which is set as SignalDO on each linked
        /// channel.
        /// </summary>
        protected void ReadWaves()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand
                (@"

                SELECT
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID,
                    PS.ORDER_ID, PS.NAME AS PNAME, PS.COMMENT,
                    PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID,PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
                    WS.WAVE_SETTING_ID, WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_ATTENUATION, 
                    WS.WAVE_AVERAGE_TYPE_ID, WS.WAVE_AVERAGE_SYNC_TYPE_ID, 
                    WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY, WS.SAMPLES,
                    SS.SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
		            TWAVE_SETTINGS(NOLOCK) WS
		                JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON WS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TSPECTRUM_SETTINGS(NOLOCK) SS ON WS.WAVE_SETTING_ID=SS.WAVE_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON WS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
	                    JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                WHERE
                    PESL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
	                PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID"
                , m_SQLConnection);
                command.Parameters.AddWithValue("@ElementModelSettingID", m_ElementModelID);


                reader = command.ExecuteReader();

                // prevParamID marks the group the current wave belongs to; wave keeps pointing at
                // that wave across all rows of the same parameter.
                Guid prevParamID = Guid.Empty;
                WaveDO wave = null;
                while (reader.Read() == true)
                {
                    Guid paramID = reader.GetGuid((int)WaveIndexes.ParameterSettingID);
                    Guid chanID = reader.GetGuid((int)WaveIndexes.ChannelSettingID);

                    // A new wave starts only when the parameter id changes. Example: rows (P1,C1),
                    // (P1,C2), (P2,C3) create a wave for P1 assigned to C1 and C2, then a wave for
                    // P2 assigned to C3. If P1 appeared again later in the rows, m_Waves.Add would
                    // throw on the duplicate key.
                    if (paramID != prevParamID)
                    {
                        wave = new WaveDO();
                        m_Waves.Add(paramID, wave);

                        wave.Properties.Identifier = paramID;
                        wave.Properties.Name = reader.GetString((int)WaveIndexes.ParameterName);
                        wave.Properties.Comments = reader.IsDBNull((int)WaveIndexes.Comment) == true ? "" : reader.GetString((int)WaveIndexes.Comment);
                        wave.Properties.DataSize = (DataSizes)reader.GetInt32((int)WaveIndexes.DataSizeID);
                        wave.Properties.DataType = (DataTypes)reader.GetInt32((int)WaveIndexes.DataTypeID);
                        wave.Properties.ParameterValueType = (ValueTypes)reader.GetInt32((int)WaveIndexes.ValueTypeID);
                        wave.Properties.UnitType = (UnitTypes)reader.GetInt32((int)WaveIndexes.UnitTypeID);
                        wave.Properties.OrderNumer = reader.GetInt32((int)WaveIndexes.OrderID);
                        wave.Properties.SignalType = (SignalTypes)reader.GetInt32((int)WaveIndexes.SignalTypeID);
                        // IS_CALCULATED is read as a 16-bit integer, and any nonzero value means
                        // true.
                        wave.Properties.IsCalculated = reader.GetInt16((int)WaveIndexes.IsCalculated) == 0 ? false : true;
                        wave.Properties.AverageNumber = reader.GetInt32((int)WaveIndexes.WaveAverageNumber);
                        // GetFloat does no conversion, so the frequency, attenuation and overlap
                        // columns read this way must be stored as 4-byte real values.
                        wave.Properties.AverageAttenuation = reader.GetFloat((int)WaveIndexes.WaveAverageAttenuation);
                        wave.Properties.AverageType = (AverageTypes)reader.GetInt32((int)WaveIndexes.WaveAverageTypeID);
                        wave.Properties.AverageSyncType = (SyncTypes)reader.GetInt32((int)WaveIndexes.WaveAverageSyncTypeID);
                        wave.Properties.HighFrequency = reader.GetFloat((int)WaveIndexes.WaveHighFrequency);
                        wave.Properties.LowFrequency = reader.GetFloat((int)WaveIndexes.WaveLowFrequency);
                        wave.Properties.Samples = reader.GetInt32((int)WaveIndexes.Samples);
                        // The spectrum settings come from the same row, so there is one spectrum
                        // per wave.
                        wave.Properties.Spectrum.Identifier = reader.GetGuid((int)WaveIndexes.SpectrumSettingID);
                        wave.Properties.Spectrum.DataType = (DataTypes)reader.GetInt32((int)WaveIndexes.SpectrumTypeID);
                        wave.Properties.Spectrum.AverageNumber = reader.GetInt32((int)WaveIndexes.SpectrumAverageNumber);
                        wave.Properties.Spectrum.AverageType = (AverageTypes)reader.GetInt32((int)WaveIndexes.SpectrumAverageTypeID);
                        wave.Properties.Spectrum.AverageSyncType = (SyncTypes)reader.GetInt32((int)WaveIndexes.SpectrumAverageSyncTypeID);
                        wave.Properties.Spectrum.HighFrequency = reader.GetFloat((int)WaveIndexes.SpectrumHighFrequency);
                        wave.Properties.Spectrum.LowFrequency = reader.GetFloat((int)WaveIndexes.SpectrumLowFrequency);
                        wave.Properties.Spectrum.Lines = reader.GetInt32((int)WaveIndexes.Lines);
                        wave.Properties.Spectrum.OverlapValue = reader.GetFloat((int)WaveIndexes.OverlapValue);
                        wave.Properties.Spectrum.WindowType = (WindowTypes)reader.GetInt32((int)WaveIndexes.WindowTypeID);

                        wave.Properties.ResetChangeFlag();
                        prevParamID = paramID;
                    }
                    // Runs for every row, including the first of each group. The channel id must
                    // be in m_Channels, so ReadChannels must have run first.
                    m_Channels[chanID].SignalDO = wave;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
        #endregion
        #region ReadEnvelopes
        /// <summary>
        /// Column ordinals of the ReadEnvelopes SELECT, matching its column order.
        /// </summary>
        private enum EnvelopeIndexes : int
        {
            ParameterSettingID,
            ChannelSettingID,
            OrderID,
            ParameterName,					
            Comment,					
            IsCalculated,					
            DataTypeID,					
            DataSizeID,					
            ValueTypeID,					
            SignalTypeID,
            UnitTypeID,
            EnvelopeSettingID,
            EnvelopeAverageNumber,
            EnvelopeAverageAttenuation,
            EnvelopeAverageTypeID,
            EnvelopeAverageSyncTypeID,
            EnvelopeHighFrequency,
            EnvelopeLowFrequency,
            Samples,
            SpectrumSettingID,
            SpectrumTypeID,
            SpectrumAverageNumber,
            SpectrumAverageAttenuation,
            SpectrumAverageTypeID,
            SpectrumAverageSyncTypeID,
            SpectrumHighFrequency,
            SpectrumLowFrequency,
            Lines,
            OverlapValue,
            WindowTypeID
        }

        /// <summary>
        /// Reads envelope settings the same way ReadWaves reads waves, grouping rows by parameter
        /// id, and also loads each envelope's pass bands. The rows are first filled into a DataSet
        /// so that no data reader is open on m_SQLConnection while ReadPassBands runs its own
        /// command on that connection.
        /// </summary>
        protected void ReadEnvelopes()
        {
            SqlCommand command = null;
            try
            {
                command = new SqlCommand
                (@"

                SELECT
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID,
                    PS.ORDER_ID, PS.NAME AS PNAME, PS.COMMENT,
                    PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID,PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
                    ES.ENVELOPE_SETTING_ID, ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_ATTENUATION, 
                    ES.ENVELOPE_AVERAGE_TYPE_ID, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, 
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    SS.ENVELOPE_SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
		            TENVELOPE_SETTINGS(NOLOCK) ES
		                JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON ES.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TENVELOPE_SPECTRUM_SETTINGS(NOLOCK) SS ON ES.ENVELOPE_SETTING_ID=SS.ENVELOPE_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON ES.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
	                    JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                WHERE
                    PESL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
	                PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID"
                , m_SQLConnection);
                command.Parameters.AddWithValue("@ElementModelSettingID", m_ElementModelID);

                // Fill opens and closes its own reader, so by the loop below all rows are already
                // in memory.
                SqlDataAdapter da = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                da.Fill(ds);
                DataTable dt = ds.Tables[0];

                #region read data
                Guid prevParamID = Guid.Empty;
                EnvelopeDO envelopeDO = null;
                foreach (DataRow r in dt.Rows)
                {
                    // Values are unboxed from DataRow objects, so each cast needs the column's
                    // exact CLR type: Guid for ids, int for integer columns, Int16 for
                    // IS_CALCULATED and float for real columns. The enum casts unbox the stored
                    // int directly.
                    Guid paramID = (Guid)r[(int)EnvelopeIndexes.ParameterSettingID];
                    Guid chanID = (Guid)r[(int)EnvelopeIndexes.ChannelSettingID];

                    if (paramID != prevParamID)
                    {
                        envelopeDO = new EnvelopeDO();
                        m_Envelopes.Add(paramID, envelopeDO);

                        // The envelope setting id is not stored on the object; it is used only to
                        // look up this envelope's pass bands.
                        Guid envelopeSettingsID = (Guid)r[(int)EnvelopeIndexes.EnvelopeSettingID];

                        // The identifier is the parameter setting id, matching the key in
                        // m_Envelopes.
                        envelopeDO.Properties.Identifier = paramID;
                        // ToString turns a NULL name into an empty string, unlike GetString in
                        // ReadWaves, which throws.
                        envelopeDO.Properties.Name = r[(int)EnvelopeIndexes.ParameterName].ToString();
                        envelopeDO.Properties.Comments = r[(int)EnvelopeIndexes.Comment] == DBNull.Value ? "" : r[(int)EnvelopeIndexes.Comment].ToString();
                        envelopeDO.Properties.DataSize = (DataSizes)r[(int)EnvelopeIndexes.DataSizeID];
                        envelopeDO.Properties.DataType = (DataTypes)r[(int)EnvelopeIndexes.DataTypeID];
                        envelopeDO.Properties.ParameterValueType = (ValueTypes)r[(int)EnvelopeIndexes.ValueTypeID];
                        envelopeDO.Properties.UnitType = (UnitTypes)r[(int)EnvelopeIndexes.UnitTypeID];
                        envelopeDO.Properties.OrderNumer = (int)r[(int)EnvelopeIndexes.OrderID];
                        envelopeDO.Properties.SignalType = (SignalTypes)r[(int)EnvelopeIndexes.SignalTypeID];
                        envelopeDO.Properties.IsCalculated = (Int16)r[(int)EnvelopeIndexes.IsCalculated] == 0 ? false : true;
                        envelopeDO.Properties.AverageNumber = (int)r[(int)EnvelopeIndexes.EnvelopeAverageNumber];
                        envelopeDO.Properties.AverageAttenuation = (float)r[(int)EnvelopeIndexes.EnvelopeAverageAttenuation];
                        envelopeDO.Properties.AverageType = (AverageTypes)r[(int)EnvelopeIndexes.EnvelopeAverageTypeID];
                        envelopeDO.Properties.AverageSyncType = (SyncTypes)r[(int)EnvelopeIndexes.EnvelopeAverageSyncTypeID];
                        envelopeDO.Properties.HighFrequency = (float)r[(int)EnvelopeIndexes.EnvelopeHighFrequency];
                        envelopeDO.Properties.LowFrequency = (float)r[(int)EnvelopeIndexes.EnvelopeLowFrequency];
                        envelopeDO.Properties.Samples = (int)r[(int)EnvelopeIndexes.Samples];
                        envelopeDO.Properties.EnvelopeSpectrum.Identifier = (Guid)r[(int)EnvelopeIndexes.SpectrumSettingID];
                        envelopeDO.Properties.EnvelopeSpectrum.DataType = (DataTypes)r[(int)EnvelopeIndexes.SpectrumTypeID];
                        envelopeDO.Properties.EnvelopeSpectrum.AverageNumber = (int)r[(int)EnvelopeIndexes.SpectrumAverageNumber];
                        envelopeDO.Properties.EnvelopeSpectrum.AverageType = (AverageTypes)r[(int)EnvelopeIndexes.SpectrumAverageTypeID];
                        envelopeDO.Properties.EnvelopeSpectrum.AverageSyncType = (SyncTypes)r[(int)EnvelopeIndexes.SpectrumAverageSyncTypeID];
                        envelopeDO.Properties.EnvelopeSpectrum.HighFrequency = (float)r[(int)EnvelopeIndexes.SpectrumHighFrequency];
                        envelopeDO.Properties.EnvelopeSpectrum.LowFrequency = (float)r[(int)EnvelopeIndexes.SpectrumLowFrequency];
                        envelopeDO.Properties.EnvelopeSpectrum.Lines = (int)r[(int)EnvelopeIndexes.Lines];
                        envelopeDO.Properties.EnvelopeSpectrum.OverlapValue = (float)r[(int)EnvelopeIndexes.OverlapValue];
                        envelopeDO.Properties.EnvelopeSpectrum.WindowType = (WindowTypes)r[(int)EnvelopeIndexes.WindowTypeID];

                        envelopeDO.Properties.ResetChangeFlag();
                        prevParamID = paramID;

                        // Runs once per envelope after its properties are set, so each distinct
                        // envelope issues one extra query.
                        ReadPassBands(envelopeSettingsID, envelopeDO);
                    }
                    // Replaces any wave that ReadWaves set on the same channel.
                    m_Channels[chanID].SignalDO = envelopeDO;
                }
                #endregion
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
        #endregion
        #region ReadPassBands
        /// <summary>
        /// Ordinals of the pass band query: high frequency is column 0 and low frequency is column
        /// 1, the order of its SELECT.
        /// </summary>
        private enum PassBandIndexes : int
        {
            HighFrequency,
            LowFrequency
        }

        /// <summary>
        /// Appends each pass band stored for the given envelope setting to the envelope's filters;
        /// with no matching rows the envelope gets no filters. It is called while ReadEnvelopes
        /// iterates its buffered rows, so the connection has no other reader open.
        /// </summary>
        protected void ReadPassBands(Guid envelopeSettingsID, EnvelopeDO envelopeDO)
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand
                (@"
                SELECT
                    PB.PASS_HIGH_FREQUENCY, PB.PASS_LOW_FREQUENCY
                FROM
		            TPASS_BANDS PB
                WHERE
                    PB.ENVELOPE_SETTING_ID = @EnvelopeSettingsID"
                , m_SQLConnection);
                command.Parameters.AddWithValue("@EnvelopeSettingsID", envelopeSettingsID);

                reader = command.ExecuteReader();

                while (reader.Read() == true)
                {
                    PassBand filter = new PassBand();
                    filter.LowFrequency = reader.GetFloat((int)PassBandIndexes.LowFrequency);
                    filter.HighFrequency = reader.GetFloat((int)PassBandIndexes.HighFrequency);
                    envelopeDO.Properties.AddFilter(filter);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
        #endregion
    }
}
