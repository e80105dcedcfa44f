/*
 * Loads ORT measurement points from SQL Server with their point models, channels, band and
 * calculated parameters, formulas and alarm regions, and returns them as a PointDO array. One
 * constructor selects the point models of the points linked to a machine, the other selects the
 * models of a given list of point IDs. DoExecute collects the chosen point setting IDs in a
 * temporary GUID table, and every reader then joins on that table. ReadPointModels, ReadPoints,
 * ReadChannels, ReadParameters and ReadFormulas must run in that order, because each later reader
 * looks up objects the earlier ones stored in m_PointModels. The points gathered in m_Points are
 * copied into m_Result, which GetResult hands back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class GetORTPointsOperation : BaseOperation
    {
        #region Fields

        /// <summary>
        /// Selects the mode: false for the machine constructor, true for the point-list
        /// constructor. It decides how the temp table is filled and whether ReadPoints filters by
        /// machine in SQL or by the requested ID list in code.
        /// </summary>
        private readonly bool m_exportData;
        private readonly System.Guid m_MachineID;
        /// <summary>
        /// Used only in point-list mode. It may hold repeated IDs, which
        /// InsertExporedORTPointsToTempTable skips, and it must not be null there because its
        /// Length and elements are read directly.
        /// </summary>
        private readonly System.Guid[] m_ortPointIDs;
        /// <summary>
        /// Set in DoExecute before any reader runs; every SQL text in this class concatenates it,
        /// so calling a reader before it is set would build SQL with an empty table name.
        /// </summary>
        private string m_TempTableName;
        /// <summary>
        /// Keyed by point setting ID and filled only by ReadPointModels. ReadPoints, ReadChannels,
        /// ReadParameters and ReadFormulas index it with [] rather than TryGetValue, so a missing
        /// key throws KeyNotFoundException and aborts the operation.
        /// </summary>
        private readonly Dictionary<System.Guid, ModelPointDO> m_PointModels = 
            new Dictionary<System.Guid, ModelPointDO>();
        /// <summary>
        /// Keyed by point ID; Add throws ArgumentException if the same point ID is read twice. Its
        /// values become the operation result.
        /// </summary>
        private readonly Dictionary<System.Guid, PointDO> m_Points =
            new Dictionary<System.Guid, PointDO>();
        /// <summary>
        /// Stays null until DoExecute finishes, and is set back to null if DoExecute fails.
        /// </summary>
        private PointDO[] m_Result;

        #endregion

        #region PointModelIndexes enum decl

        /// <summary>
        /// Column ordinals for the ReadPointModels SELECT, so OrderID is 0 for PNTS.ORDER_ID and
        /// Comment is 4 for PNTS.COMMENT. The member order must match the column list exactly;
        /// changing one without the other makes the readers fetch the wrong columns or throw on a
        /// type mismatch.
        /// </summary>
        private enum PointModelIndexes
        {
            OrderID,
            PointSettingID,
            Name,
            Suffix,
            Comment
        }

        #endregion

        #region PointIndexes enum decl

        /// <summary>
        /// Column ordinals for the ReadPoints SELECT: PointNumber 0, PointID 1, PointSettingID 2,
        /// Comment 3, in the same order as P.POINT_NUMBER, P.POINT_ID, P.POINT_SETTING_ID,
        /// P.COMMENT.
        /// </summary>
        private enum PointIndexes
        {
            PointNumber,
            PointID,
            PointSettingID,
            Comment
        }

        #endregion

        #region ParameterIndexes enum decl

        /// <summary>
        /// Column ordinals for the 33 columns of the ReadParameters SELECT, from PointSettingID 0
        /// to TimeInterval 32. Members without a prefix come from the PS parameter, the band
        /// members from BS, and the R_ members from PS2.
        /// </summary>
        private enum ParameterIndexes
        {
            PointSettingID,
            ChannelSettingID,
            OrderID,
            ParameterSettingID,
            Name,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID,
            BandTypeID,
            HighBandRange,
            LowBandRange,
            /// <summary>
            /// R_OrderID is ordinal 14, the first PS2 column; it is NULL when the outer joins found
            /// no linked region parameter, which ReadParameters tests.
            /// </summary>
            R_OrderID,
            R_ParameterSettingID,
            R_Name,
            R_Comment,
            R_IsCalculated,
            R_DataTypeID,
            R_DataSizeID,
            R_ValueTypeID,
            R_UnitTypeID,
            /// <summary>
            /// HighAlarmLevel through TimeInterval are ordinals 23 to 32 and come from the RS
            /// region settings row.
            /// </summary>
            HighAlarmLevel,
            HaveHighAlarmLevel,
            HighWarningLevel,
            HaveHighWarningLevel,
            LowAlarmLevel,
            HaveLowAlarmLevel,
            LowWarningLevel,
            HaveLowWarningLevel,
            ParamRegionTypeID,
            TimeInterval
        }

        #endregion

        #region FormulaIndexes enum decl

        /// <summary>
        /// Column ordinals for the 31 columns of the ReadFormulas SELECT. Formula is 11
        /// (FS.FORMULA), the R_ members 12 to 20 come from PS1, and the level and region members 21
        /// to 30 come from RS.
        /// </summary>
        private enum FormulaIndexes
        {
            PointSettingID,
            ChannelSettingID,
            OrderID,
            ParameterSettingID,
            Name,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID,
            Formula,
            R_OrderID,
            R_ParameterSettingID,
            R_Name,
            R_Comment,
            R_IsCalculated,
            R_DataTypeID,
            R_DataSizeID,
            R_ValueTypeID,
            R_UnitTypeID,
            HighAlarmLevel,
            HaveHighAlarmLevel,
            HighWarningLevel,
            HaveHighWarningLevel,
            LowAlarmLevel,
            HaveLowAlarmLevel,
            LowWarningLevel,
            HaveLowWarningLevel,
            ParamRegionTypeID,
            TimeInterval
        }

        #endregion
        
        #region ChannelIndexes enum decl

        /// <summary>
        /// Column ordinals for the 54 columns of the ReadChannels SELECT, for example SignalTypeID
        /// is 16 (PS.SIGNAL_TYPE_ID), Samples is 24 (WS.SAMPLES) and EnvelopeSamples is 42
        /// (ES.SAMPLES). Wave, spectrum, envelope and envelope spectrum columns sit in separate
        /// ranges, so inserting a column in the SQL shifts every later ordinal.
        /// </summary>
        private enum ChannelIndexes
        {
            PointSettingID,
            ChannelNumber,
            ChannelSettingID,
            ChannelName,
            DirectionTypeID,
            SynchroGroupID,
            Angle,
            OrderID,
            ParameterSettingID,
            ParameterName,
            Comment,
            IsCalculated,
            DataTypeID,
            DataSizeID,
            ValueTypeID,
            UnitTypeID,
            SignalTypeID,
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
            WindowTypeID,
            EnvelopeSettingID,
            EnvelopeAverageNumber,
            EnvelopeAverageAttenuation,
            EnvelopeAverageTypeID,
            EnvelopeAverageSyncTypeID,
            EnvelopeHighFrequency,
            EnvelopeLowFrequency,
            EnvelopeSamples,
            EnvelopeSpectrumSettingID,
            EnvelopeSpectrumTypeID,
            EnvelopeSpectrumAverageNumber,
            EnvelopeSpectrumAverageAttenuation,
            EnvelopeSpectrumAverageTypeID,
            EnvelopeSpectrumAverageSyncTypeID,
            EnvelopeSpectrumHighFrequency,
            EnvelopeSpectrumLowFrequency,
            EnvelopeLines,
            EnvelopeOverlapValue,
            EnvelopeWindowTypeID
        }

        #endregion

        #region Ctor methods

        /// <summary>
        /// Machine mode: the operation will return the ORT points linked to machineID. It sets the
        /// log name, a data-read action, a read block state, read rights and SQL-only access, and
        /// leaves m_ortPointIDs null because no machine-mode path reads it.
        /// </summary>
        public GetORTPointsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            System.Guid machineID)
            : base(parentOperation, contextObject)
        {
            // Название операции для лога
            m_OperationName = ResourceLoaderStr.GetString("GetORTPointsOperation");
            // возможные действия
            m_OperationAction = OperationActionType.DataRead;
            // The handler is asked for a read block; with the read rights set next, this makes the
            // operation a pure read.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            // операция на чтение
            m_CurrentHandler.Rights = ReqRights.R;
            // используем только SQL
            m_UseSQL = true;

            // Kept for the @MachineID parameter of the temp-table insert and of the ReadPoints
            // filter.
            m_MachineID = machineID;
            m_exportData = false;
        }

        /// <summary>
        /// Point-list mode: the operation will return exactly the requested points that exist. It
        /// sets the same log name, action, block state, rights and SQL flag as the machine
        /// constructor; m_MachineID stays Guid.Empty because no query in this mode sends it.
        /// </summary>
        public GetORTPointsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,            
            System.Guid[] ortPointIDs)
            : base(parentOperation, contextObject)
        {
            // Название операции для лога
            m_OperationName = ResourceLoaderStr.GetString("GetORTPointsOperation");
            // возможные действия
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            // операция на чтение
            m_CurrentHandler.Rights = ReqRights.R;
            // используем только SQL
            m_UseSQL = true;

            // The array is read both when filling the temp table and when ReadPoints drops rows
            // that were not requested.
            m_ortPointIDs = ortPointIDs;
            m_exportData = true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Machine mode: puts into the temp table the point setting ID of every point linked to
        /// m_MachineID. DISTINCT keeps each setting ID once even when several linked points share
        /// one model; without it ReadPointModels would get the same model row twice and
        /// m_PointModels.Add would throw.
        /// </summary>
        private void InsertORTPointSettingsToTempTable()
        {
            string sql = @"

                INSERT INTO 
	                " + m_TempTableName + @"
                SELECT DISTINCT
	                PNTS.POINT_SETTING_ID as tmpIdentifier
                FROM 
	                TORTPOINT_MACHINE_LINKS OPML
		                JOIN TPOINT P ON OPML.POINT_ID=P.POINT_ID
		                JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                WHERE 
	                OPML.MACHINE_ID=@MachineID";

            SqlCommand sqlCommand = new SqlCommand(sql, m_SQLConnection);
            // A CommandTimeout of 0 lets the command wait without limit instead of failing after
            // the default period.
            sqlCommand.CommandTimeout = 0;
            // The machine ID goes in as a parameter, while only the temp table name is
            // concatenated into the SQL text.
            sqlCommand.Parameters.Add(new SqlParameter("MachineID", m_MachineID));

            // The finally disposes the command whether or not the insert throws; an exception
            // still reaches DoExecute.
            try
            {
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Point-list mode: inserts the point setting ID of each requested point, one INSERT per
        /// distinct point ID. NOT EXISTS skips a setting ID already in the temp table, so points
        /// that share a model leave one row. For IDs A, B, A where A and B both use setting S: A
        /// inserts S, B finds S and inserts nothing, and the second A is not sent at all. An ID
        /// with no TPOINT row inserts nothing.
        /// </summary>
        private void InsertExporedORTPointsToTempTable()
        {
            string sql = @"

                INSERT INTO 
	                " + m_TempTableName + @"
                SELECT DISTINCT
	                PNT.POINT_SETTING_ID as tmpIdentifier
                FROM 
	                TPOINT PNT
                WHERE 
	                PNT.POINT_ID=@PointID
	                AND NOT EXISTS (SELECT 1 FROM " + m_TempTableName + @" tmp WHERE tmp.tmpIdentifier=PNT.POINT_SETTING_ID)";

            // One command is reused for every point; only its parameter changes between
            // executions.
            SqlCommand sqlCommand = new SqlCommand(sql, m_SQLConnection);
            // Used only as a set of point IDs already sent; the value is the key again and is
            // never read.
            SortedList<Guid, Guid> added = new System.Collections.Generic.SortedList<Guid, Guid>();

            try
            {
                for (int i = 0; i < m_ortPointIDs.Length; i++)
                {
                    if(!added.ContainsKey(m_ortPointIDs[i]))
                    {
                        // Clearing is needed because the command is reused; adding a second
                        // PointID parameter without clearing would give the command two parameters
                        // with the same name.
                        sqlCommand.Parameters.Clear();
                        sqlCommand.Parameters.Add(new SqlParameter("PointID", m_ortPointIDs[i]));
                        sqlCommand.ExecuteNonQuery();
                        added.Add(m_ortPointIDs[i], m_ortPointIDs[i]);
                    }
                }
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Builds one ModelPointDO per setting ID in the temp table, ordered by PNTS.ORDER_ID, and
        /// stores it in m_PointModels. Name and Suffix are read with GetString and no NULL check,
        /// so a NULL there throws; a NULL comment becomes an empty string.
        /// </summary>
        private void ReadPointModels()
        {
            string sql = @"

                SELECT
	                PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT
                FROM
	                TPOINT_SETTINGS PNTS
		                JOIN " + m_TempTableName + @" tmp ON PNTS.POINT_SETTING_ID=tmp.tmpIdentifier
                ORDER BY
	                PNTS.ORDER_ID";

            SqlCommand sqlCommand = new SqlCommand(sql, m_SQLConnection);
            sqlCommand.CommandTimeout = 0;

            try
            {
                // The reader is closed in its own inner finally, before the command is disposed in
                // the outer one.
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();

                try
                {
                    // PointModels
                    while (sqlDataReader.Read())
                    {
                        ModelPointDO pointModel = new ModelPointDO();

                        ModelPointProperties pointModelProps = new ModelPointProperties();
                        pointModelProps.Identifier = sqlDataReader.GetGuid((int)PointModelIndexes.PointSettingID);
                        pointModelProps.Name = sqlDataReader.GetString((int)PointModelIndexes.Name);
                        pointModelProps.Suffix = sqlDataReader.GetString((int)PointModelIndexes.Suffix);
                        pointModelProps.Comments = !sqlDataReader.IsDBNull((int)PointModelIndexes.Comment) ? 
                            sqlDataReader.GetString((int)PointModelIndexes.Comment) : string.Empty;
                        // OrderNumer takes the ORDER_ID column, the first column of the row.
                        pointModelProps.OrderNumer = sqlDataReader.GetInt32((int)PointModelIndexes.OrderID);
                        // ResetChangeFlag is called after every property has been assigned, so all
                        // loaded values are set before it runs.
                        pointModelProps.ResetChangeFlag();
                        pointModel.Properties = pointModelProps;

                        // Keys are unique because the temp table holds each setting ID once; a
                        // repeated key would make Add throw ArgumentException.
                        m_PointModels.Add(pointModelProps.Identifier, pointModel);
                    }
                }
                finally
                {
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                }
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Builds a PointDO for each point of the selected models and links it to its ModelPointDO
        /// from m_PointModels, so ReadPointModels must run first. Rows come ordered by point
        /// number.
        /// </summary>
        private void ReadPoints()
        {
            // In machine mode only points linked to the machine are returned. In point-list mode
            // rows for points that were not requested are skipped while reading.
            string sql = @"

                SELECT
	                P.POINT_NUMBER, P.POINT_ID, P.POINT_SETTING_ID, P.COMMENT
                FROM
	                TPOINT P
		                JOIN " + m_TempTableName + @" tmp ON P.POINT_SETTING_ID=tmp.tmpIdentifier" +
                (m_exportData ? "" : @"
                WHERE
	                EXISTS (SELECT 1 FROM TORTPOINT_MACHINE_LINKS OPML WHERE OPML.POINT_ID=P.POINT_ID AND OPML.MACHINE_ID=@MachineID)") + @"
                ORDER BY
	                P.POINT_NUMBER";

            SqlCommand sqlCommand = new SqlCommand(sql, m_SQLConnection);
            sqlCommand.CommandTimeout = 0;
            // The parameter is added only in machine mode because only then does the SQL text
            // contain the EXISTS clause that uses @MachineID.
            if (!m_exportData)
                sqlCommand.Parameters.Add(new SqlParameter("MachineID", m_MachineID));

            try
            {
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();

                try
                {
                    // Points
                    while (sqlDataReader.Read())
                    {
                        // Objects are created before the requested-ID check, so a skipped row only
                        // discards these unfilled objects.
                        PointDO point = new PointDO();

                        MachinePoint pointProps = new MachinePoint();
                        pointProps.Number = sqlDataReader.GetInt32((int)PointIndexes.PointNumber);
                        pointProps.Identifier = sqlDataReader.GetGuid((int)PointIndexes.PointID);
                        // Point-list filter: Array.IndexOf scans m_ortPointIDs once per row, and a
                        // point not in the list is skipped before its comment and setting ID are
                        // read. If A is requested and C shares A's model, both rows come back and
                        // only A is kept.
                        if (m_exportData && Array.IndexOf(m_ortPointIDs, pointProps.Identifier) < 0)
                            continue;
                        pointProps.Comments = !sqlDataReader.IsDBNull((int)PointIndexes.Comment) ?
                            sqlDataReader.GetString((int)PointIndexes.Comment) : string.Empty;
                        // The setting ID always exists in m_PointModels, because the query joins
                        // on the same temp table that ReadPointModels read.
                        Guid pointModelID = sqlDataReader.GetGuid((int)PointIndexes.PointSettingID);
                        pointProps.ResetChangeFlag();
                        point.Properties = pointProps;

                        // The ModelPointDO taken here is the entry in m_PointModels that
                        // ReadChannels, ReadParameters and ReadFormulas fill later, which is how a
                        // point reaches channels loaded after it was built.
                        point.ModelPoint = m_PointModels[pointModelID];

                        // Add throws ArgumentException if the query returns the same point ID
                        // twice.
                        m_Points.Add(pointProps.Identifier, point);
                    }
                }
                finally
                {
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                }
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Loads one VibroChannelDO per row for the channels of the selected models, keeping only
        /// parameters whose SIGNAL_TYPE_ID is 1 or 8, and appends each to its model's Channels
        /// list. Rows are ordered by point setting ID and channel number, so each model receives
        /// its channels in channel-number order. Wave, spectrum, envelope and envelope spectrum
        /// settings are LEFT JOINed, but the branch that handles a row reads its columns with
        /// GetGuid, GetInt32 and GetFloat and no IsDBNull check, so a NULL in any column that
        /// branch reads throws.
        /// </summary>
        private void ReadChannels()
        {
            string sql = @"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID, CS.ANGLE,
                    PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME AS PNAME, 
                    PS.COMMENT,	PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID, PS.SIGNAL_TYPE_ID,
                    -- ВОЛНА
                    WS.WAVE_SETTING_ID, WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_ATTENUATION, 
                    WS.WAVE_AVERAGE_TYPE_ID, WS.WAVE_AVERAGE_SYNC_TYPE_ID, 
                    WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY, WS.SAMPLES,
                    SS.SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID,
                    -- ОГИБАЮЩАЯ
                    ES.ENVELOPE_SETTING_ID, ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_ATTENUATION, 
                    ES.ENVELOPE_AVERAGE_TYPE_ID, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, 
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    ESS.ENVELOPE_SPECTRUM_SETTING_ID, ESS.SPECTRUM_TYPE_ID, 
                    ESS.SPECTRUM_AVERAGE_NUMBER, ESS.SPECTRUM_AVERAGE_ATTENUATION, 
                    ESS.SPECTRUM_AVERAGE_TYPE_ID, ESS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    ESS.SPECTRUM_HIGH_FREQUENCY, ESS.SPECTRUM_LOW_FREQUENCY,
                    ESS.LINES, ESS.OVERLAP_VALUE, ESS.WINDOW_TYPE_ID
                FROM
	                TCHANNEL_SETTINGS CS
	                JOIN " + m_TempTableName + @" tmp ON CS.POINT_SETTING_ID = tmp.tmpIdentifier
	                JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
	                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID in (1, 8)
                    -- ВОЛНЫ
	                LEFT JOIN TWAVE_SETTINGS WS ON PS.PARAMETER_SETTING_ID = WS.PARAMETER_SETTING_ID
	                LEFT JOIN TSPECTRUM_SETTINGS SS ON WS.WAVE_SETTING_ID = SS.WAVE_SETTING_ID
                    -- ОГИБАЮЩИЕ
	                LEFT JOIN TENVELOPE_SETTINGS ES ON PS.PARAMETER_SETTING_ID = ES.PARAMETER_SETTING_ID
	                LEFT JOIN TENVELOPE_SPECTRUM_SETTINGS ESS ON ES.ENVELOPE_SETTING_ID = ESS.ENVELOPE_SETTING_ID
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER";

            // Both start as null so the finally below can dispose whichever of them was created
            // before a failure.
            SqlCommand sqlCommand = null;
            SqlDataReader sqlDataReader = null;

            try
            {
                sqlCommand = new SqlCommand(sql, m_SQLConnection);
                // No timeout, as in the other reads.
                sqlCommand.CommandTimeout = 0;
                sqlDataReader = sqlCommand.ExecuteReader();

                // Channels
                while (sqlDataReader.Read())
                {
                    VibroChannelDO channel = new VibroChannelDO();

                    ChannelProperties channelProps = new ChannelProperties();
                    // The signal type is read first because it decides which branch, and therefore
                    // which column range, is used for the row.
                    SignalTypes signalTypeID = (SignalTypes)sqlDataReader.GetInt32((int)ChannelIndexes.SignalTypeID);
                    // Kept for the end of the loop body, where it selects the model that receives
                    // the channel.
                    Guid pintModelSettingID = sqlDataReader.GetGuid((int)ChannelIndexes.PointSettingID);

                    // A Wave row reads the wave and spectrum columns and ignores the envelope
                    // ones; an Envelope row does the reverse. Any other signal type throws
                    // ArgumentException, which ends the loop and the whole operation.
                    switch (signalTypeID)
                    {
                        case SignalTypes.Wave:
                            WaveDO wave = new WaveDO();

                            // channel
                            channelProps.OrderNumer = sqlDataReader.GetInt32((int)ChannelIndexes.ChannelNumber);
                            channelProps.Identifier = sqlDataReader.GetGuid((int)ChannelIndexes.ChannelSettingID);
                            channelProps.Name = sqlDataReader.GetString((int)ChannelIndexes.ChannelName);
                            channelProps.Direction = (DirectionTypes)sqlDataReader.GetInt32((int)ChannelIndexes.DirectionTypeID);
                            channelProps.SyncroId = sqlDataReader.GetInt32((int)ChannelIndexes.SynchroGroupID);
                            // Angle is assigned only in this wave branch; the envelope branch
                            // leaves it at its default.
                            channelProps.Angle = sqlDataReader.GetInt32((int)ChannelIndexes.Angle);
                            // wave
                            wave.Properties.Identifier = sqlDataReader.GetGuid((int)ChannelIndexes.ParameterSettingID);
                            wave.Properties.Name = sqlDataReader.GetString((int)ChannelIndexes.ParameterName);
                            wave.Properties.Comments = !sqlDataReader.IsDBNull((int)ChannelIndexes.Comment) ?
                                sqlDataReader.GetString((int)ChannelIndexes.Comment) : string.Empty;
                            wave.Properties.DataSize = (DataSizes)sqlDataReader.GetInt32((int)ChannelIndexes.DataSizeID);
                            wave.Properties.DataType = (DataTypes)sqlDataReader.GetInt32((int)ChannelIndexes.DataTypeID);
                            wave.Properties.ParameterValueType = (ValueTypes)sqlDataReader.GetInt32((int)ChannelIndexes.ValueTypeID);
                            wave.Properties.UnitType = (UnitTypes)sqlDataReader.GetInt32((int)ChannelIndexes.UnitTypeID);
                            wave.Properties.OrderNumer = sqlDataReader.GetInt32((int)ChannelIndexes.OrderID);
                            // IS_CALCULATED is read as a 16-bit integer; any nonzero value becomes
                            // true, only 0 becomes false.
                            wave.Properties.IsCalculated = sqlDataReader.GetInt16((int)ChannelIndexes.IsCalculated) == 0 ? false : true;
                            wave.Properties.AverageNumber = sqlDataReader.GetInt32((int)ChannelIndexes.WaveAverageNumber);
                            wave.Properties.AverageAttenuation = sqlDataReader.GetFloat((int)ChannelIndexes.WaveAverageAttenuation);
                            wave.Properties.AverageType = (AverageTypes)sqlDataReader.GetInt32((int)ChannelIndexes.WaveAverageTypeID);
                            wave.Properties.AverageSyncType = (SyncTypes)sqlDataReader.GetInt32((int)ChannelIndexes.WaveAverageSyncTypeID);
                            wave.Properties.HighFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.WaveHighFrequency);
                            wave.Properties.LowFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.WaveLowFrequency);
                            wave.Properties.Samples = sqlDataReader.GetInt32((int)ChannelIndexes.Samples);
                            // The spectrum values come from the TSPECTRUM_SETTINGS row joined
                            // through WS.WAVE_SETTING_ID.
                            wave.Properties.Spectrum.Identifier = sqlDataReader.GetGuid((int)ChannelIndexes.SpectrumSettingID);
                            wave.Properties.Spectrum.DataType = (DataTypes)sqlDataReader.GetInt32((int)ChannelIndexes.SpectrumTypeID);
                            wave.Properties.Spectrum.AverageNumber = sqlDataReader.GetInt32((int)ChannelIndexes.SpectrumAverageNumber);
                            wave.Properties.Spectrum.AverageType = (AverageTypes)sqlDataReader.GetInt32((int)ChannelIndexes.SpectrumAverageTypeID);
                            wave.Properties.Spectrum.AverageSyncType = (SyncTypes)sqlDataReader.GetInt32((int)ChannelIndexes.SpectrumAverageSyncTypeID);
                            wave.Properties.Spectrum.HighFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.SpectrumHighFrequency);
                            wave.Properties.Spectrum.LowFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.SpectrumLowFrequency);
                            wave.Properties.Spectrum.Lines = sqlDataReader.GetInt32((int)ChannelIndexes.Lines);
                            wave.Properties.Spectrum.OverlapValue = sqlDataReader.GetFloat((int)ChannelIndexes.OverlapValue);
                            wave.Properties.Spectrum.WindowType = (WindowTypes)sqlDataReader.GetInt32((int)ChannelIndexes.WindowTypeID);
                            wave.Properties.ResetChangeFlag();

                            // The channel flag is reset only after the channel properties are set,
                            // and before they are attached to the channel.
                            channelProps.ResetChangeFlag();
                            channel.Properties = channelProps;

                            // The wave becomes the channel's signal object; ReadParameters and
                            // ReadFormulas later attach bands, calculated parameters and formulas
                            // to it through SignalDO.
                            channel.SignalDO = wave;
                            break;

                        case SignalTypes.Envelope:
                            EnvelopeDO envelope = new EnvelopeDO();

                            // channel
                            channelProps.OrderNumer = sqlDataReader.GetInt32((int)ChannelIndexes.ChannelNumber);
                            channelProps.Identifier = sqlDataReader.GetGuid((int)ChannelIndexes.ChannelSettingID);
                            channelProps.Name = sqlDataReader.GetString((int)ChannelIndexes.ChannelName);
                            channelProps.Direction = (DirectionTypes)sqlDataReader.GetInt32((int)ChannelIndexes.DirectionTypeID);
                            channelProps.SyncroId = sqlDataReader.GetInt32((int)ChannelIndexes.SynchroGroupID);
                            // envelope
                            envelope.Properties.Identifier = sqlDataReader.GetGuid((int)ChannelIndexes.ParameterSettingID);
                            envelope.Properties.Name = sqlDataReader.GetString((int)ChannelIndexes.ParameterName);
                            envelope.Properties.Comments = !sqlDataReader.IsDBNull((int)ChannelIndexes.Comment) ? 
                                sqlDataReader.GetString((int)ChannelIndexes.Comment) : string.Empty;
                            envelope.Properties.DataSize = (DataSizes)sqlDataReader.GetInt32((int)ChannelIndexes.DataSizeID);
                            envelope.Properties.DataType = (DataTypes)sqlDataReader.GetInt32((int)ChannelIndexes.DataTypeID);
                            envelope.Properties.ParameterValueType = (ValueTypes)sqlDataReader.GetInt32((int)ChannelIndexes.ValueTypeID);
                            envelope.Properties.UnitType = (UnitTypes)sqlDataReader.GetInt32((int)ChannelIndexes.UnitTypeID);
                            envelope.Properties.OrderNumer = sqlDataReader.GetInt32((int)ChannelIndexes.OrderID);
                            envelope.Properties.IsCalculated = sqlDataReader.GetInt16((int)ChannelIndexes.IsCalculated) == 0 ? false : true;
                            envelope.Properties.AverageNumber = sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeAverageNumber);
                            envelope.Properties.AverageAttenuation = sqlDataReader.GetFloat((int)ChannelIndexes.EnvelopeAverageAttenuation);
                            envelope.Properties.AverageType = (AverageTypes)sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeAverageTypeID);
                            envelope.Properties.AverageSyncType = (SyncTypes)sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeAverageSyncTypeID);
                            envelope.Properties.HighFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.EnvelopeHighFrequency);
                            envelope.Properties.LowFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.EnvelopeLowFrequency);
                            envelope.Properties.Samples = sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeSamples);
                            // The envelope spectrum values come from TENVELOPE_SPECTRUM_SETTINGS,
                            // joined through ES.ENVELOPE_SETTING_ID.
                            envelope.Properties.EnvelopeSpectrum.Identifier = sqlDataReader.GetGuid((int)ChannelIndexes.EnvelopeSpectrumSettingID);
                            envelope.Properties.EnvelopeSpectrum.DataType = (DataTypes)sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeSpectrumTypeID);
                            envelope.Properties.EnvelopeSpectrum.AverageNumber = sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeSpectrumAverageNumber);
                            envelope.Properties.EnvelopeSpectrum.AverageType = (AverageTypes)sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeSpectrumAverageTypeID);
                            envelope.Properties.EnvelopeSpectrum.AverageSyncType = (SyncTypes)sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeSpectrumAverageSyncTypeID);
                            envelope.Properties.EnvelopeSpectrum.HighFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.EnvelopeSpectrumHighFrequency);
                            envelope.Properties.EnvelopeSpectrum.LowFrequency = sqlDataReader.GetFloat((int)ChannelIndexes.EnvelopeSpectrumLowFrequency);
                            envelope.Properties.EnvelopeSpectrum.Lines = sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeLines);
                            envelope.Properties.EnvelopeSpectrum.OverlapValue = sqlDataReader.GetFloat((int)ChannelIndexes.EnvelopeOverlapValue);
                            envelope.Properties.EnvelopeSpectrum.WindowType = (WindowTypes)sqlDataReader.GetInt32((int)ChannelIndexes.EnvelopeWindowTypeID);
                            envelope.Properties.ResetChangeFlag();

                            // Channel
                            channelProps.ResetChangeFlag();
                            channel.Properties = channelProps;

                            channel.SignalDO = envelope;
                            break;

                        default:
                            // Reaching this rejects the whole load, not just the row: DoExecute
                            // reports the exception and rethrows it.
                            throw new System.ArgumentException(@"Unsupported signal type");
                    }

                    // The key exists because CS.POINT_SETTING_ID was joined to the temp table that
                    // filled m_PointModels.
                    m_PointModels[pintModelSettingID].Channels.Add(channel);
                }
            }
            finally
            {
                // Each object is closed only if it was actually created, which matters when the
                // constructor or ExecuteReader throws.
                if (sqlDataReader != null)
                {
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                }

                if (sqlCommand != null)
                    sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Loads band and calculated parameters and their alarm regions onto the channels loaded by
        /// ReadChannels. PS is a parameter reached through TPARAMS_IN_MACHINE_LINKS from PS1, a
        /// Wave parameter on a channel of a selected model; PS2 and RS are the regions linked from
        /// PS, and BS is PS's band. Only Average, Peak and PeakPeak values, and Rms values with an
        /// Absolute or Remainder band, pass the WHERE clause. A parameter with several regions
        /// comes back on several rows, and one with none on a single row with NULL region columns.
        /// </summary>
        private void ReadParameters()
        {
            string sql = @"

                SELECT 
	                CS.POINT_SETTING_ID, CS.CHANNEL_SETTING_ID,	PS.ORDER_ID, 
	                PS.PARAMETER_SETTING_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
	                PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
	                BS.BAND_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
	                PS2.ORDER_ID, PS2.PARAMETER_SETTING_ID, PS2.NAME, PS2.COMMENT, PS2.IS_CALCULATED,
	                PS2.DATA_TYPE_ID, PS2.DATA_SIZE_ID, PS2.VALUE_TYPE_ID, PS2.UNIT_TYPE_ID,
	                RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL, 
	                RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
	                RS.PARAM_REGION_TYPE_ID, RS.TIME_INTERVAL
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TPARAMS_IN_MACHINE_LINKS PIML1 ON PS.PARAMETER_SETTING_ID=PIML1.DST_PARAMETER_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS1 ON PIML1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID		
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
		                JOIN " + m_TempTableName + @" tmp ON CS.POINT_SETTING_ID=tmp.tmpIdentifier
		                LEFT OUTER JOIN TPARAMS_IN_MACHINE_LINKS PIML2 ON PS.PARAMETER_SETTING_ID=PIML2.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS2 ON PIML2.DST_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS2.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                WHERE
                    PS1.SIGNAL_TYPE_ID=@SignalTypeWave AND
	                (PS.VALUE_TYPE_ID=@ValueTypeAverage OR PS.VALUE_TYPE_ID=@ValueTypePeak OR PS.VALUE_TYPE_ID=@ValueTypePeakPeak OR
	                 (PS.VALUE_TYPE_ID=@ValueTypeRms AND (BS.BAND_TYPE_ID=@BandTypeAbsolute OR BS.BAND_TYPE_ID=@BandTypeRemainder)))
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_SETTING_ID,	PS.ORDER_ID";

            // Enum values are sent as int parameters so the SQL compares them with the integer ID
            // columns.
            SqlCommand sqlCommand = new SqlCommand(sql, m_SQLConnection);
            sqlCommand.CommandTimeout = 0;
            sqlCommand.Parameters.Add(new SqlParameter("SignalTypeWave", (int)SignalTypes.Wave));
            sqlCommand.Parameters.Add(new SqlParameter("ValueTypeAverage", (int)ValueTypes.Average));
            sqlCommand.Parameters.Add(new SqlParameter("ValueTypePeak", (int)ValueTypes.Peak));
            sqlCommand.Parameters.Add(new SqlParameter("ValueTypePeakPeak", (int)ValueTypes.PeakPeak));
            sqlCommand.Parameters.Add(new SqlParameter("ValueTypeRms", (int)ValueTypes.Rms));
            sqlCommand.Parameters.Add(new SqlParameter("BandTypeAbsolute", (int)BandTypes.Absolute));
            sqlCommand.Parameters.Add(new SqlParameter("BandTypeRemainder", (int)BandTypes.Remainder));

            try
            {
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();

                try
                {
                    // The previous-row keys start empty, so the first row counts as a change of
                    // point as long as its point setting ID is not Guid.Empty; that first change
                    // creates the first channel lookup and parameter.
                    Guid prevPointSettingID = Guid.Empty;
                    Guid prevChannelSettingID = Guid.Empty;
                    int prevOrderID = 0;

                    // These hold the current channel and the most recent band or calculated
                    // parameter across rows, so region rows that follow can be added to the object
                    // created for an earlier row.
                    VibroChannelDO channel = null;
                    BandDO band = null;
                    CalcParameterDO calcParameter = null;
                    ParamRegionDO region = null;

                    while (sqlDataReader.Read())
                    {
                        // если произошли изменения значит мы нашли канал для добавления параметров
                        Guid pointSettingID = sqlDataReader.GetGuid((int)ParameterIndexes.PointSettingID);
                        Guid channelSettingID = sqlDataReader.GetGuid((int)ParameterIndexes.ChannelSettingID);
                        // Defaults used when the row has no band settings: band type Undefined and
                        // both ranges 0.
                        BandTypes bandTypeID = BandTypes.Undefined;
                        float bandHighRange = 0;
                        float bandLowRange = 0;

                        int orderID = sqlDataReader.GetInt32((int)ParameterIndexes.OrderID);
                        Guid parameterSettingID = sqlDataReader.GetGuid((int)ParameterIndexes.ParameterSettingID);
                        string parameterName = sqlDataReader.GetString((int)ParameterIndexes.Name);
                        string parameterComment = sqlDataReader.IsDBNull((int)ParameterIndexes.Comment) ? string.Empty : 
                            sqlDataReader.GetString((int)ParameterIndexes.Comment);
                        bool parameterIsCalculated = sqlDataReader.GetInt16((int)ParameterIndexes.IsCalculated) == 0 ? false : true;
                        DataTypes parameterDataTypeID = (DataTypes)sqlDataReader.GetInt32((int)ParameterIndexes.DataTypeID);
                        DataSizes parameterDataSizeID = (DataSizes)sqlDataReader.GetInt32((int)ParameterIndexes.DataSizeID);
                        ValueTypes parameterValueTypeID = (ValueTypes)sqlDataReader.GetInt32((int)ParameterIndexes.ValueTypeID);
                        UnitTypes parameterUnitTypeID = (UnitTypes)sqlDataReader.GetInt32((int)ParameterIndexes.UnitTypeID);

                        // Band columns are read only when BS matched; for Rms rows the WHERE
                        // clause requires a matching band row, while other value types may have
                        // none.
                        if (!sqlDataReader.IsDBNull((int)ParameterIndexes.BandTypeID))
                        {
                            // Значит это полоса
                            bandTypeID = (BandTypes)sqlDataReader.GetInt32((int)ParameterIndexes.BandTypeID);
                            bandHighRange = sqlDataReader.GetFloat((int)ParameterIndexes.HighBandRange);
                            bandLowRange = sqlDataReader.GetFloat((int)ParameterIndexes.LowBandRange);
                        }

                        // The reset is needed because region is declared outside the loop; without
                        // it a row with no region would add the previous row's region again.
                        region = null;
                        // R_OrderID is NULL when the outer joins found no region parameter, and
                        // ParamRegionTypeID is NULL when it has no region settings row. In either
                        // case the row contributes the parameter and no region.
                        if (!sqlDataReader.IsDBNull((int)ParameterIndexes.R_OrderID) &&
                            !sqlDataReader.IsDBNull((int)ParameterIndexes.ParamRegionTypeID))
                        {
                            // ModifyRegionProperties receives the region type and time interval
                            // before the other region properties are assigned below.
                            ParamRegionTypes paramRegionTypeID = (ParamRegionTypes)sqlDataReader.GetInt32((int)ParameterIndexes.ParamRegionTypeID);
                            int timeInterval = sqlDataReader.GetInt32((int)ParameterIndexes.TimeInterval);
                            region = new ParamRegionDO();
                            GetOperationBase.ModifyRegionProperties(region, paramRegionTypeID, timeInterval);
                            region.Properties.OrderNumer = sqlDataReader.GetInt32((int)ParameterIndexes.R_OrderID);
                            region.Properties.Identifier = sqlDataReader.GetGuid((int)ParameterIndexes.R_ParameterSettingID);
                            region.Properties.Name = sqlDataReader.GetString((int)ParameterIndexes.R_Name);
                            // As with the parameter comment, a NULL R_Comment becomes an empty
                            // string.
                            region.Properties.Comments = sqlDataReader.IsDBNull((int)ParameterIndexes.R_Comment) ? string.Empty :
                                sqlDataReader.GetString((int)ParameterIndexes.R_Comment);
                            // The region flags, like IS_CALCULATED, treat any nonzero 16-bit value
                            // as true.
                            region.Properties.IsCalculated = sqlDataReader.GetInt16((int)ParameterIndexes.R_IsCalculated) 
                                == 0 ? false : true;
                            region.Properties.DataType = (DataTypes)sqlDataReader.GetInt32((int)ParameterIndexes.R_DataTypeID);
                            region.Properties.DataSize = (DataSizes)sqlDataReader.GetInt32((int)ParameterIndexes.R_DataSizeID);
                            region.Properties.ParameterValueType = (ValueTypes)sqlDataReader.GetInt32((int)ParameterIndexes.R_ValueTypeID);
                            region.Properties.UnitType = (UnitTypes)sqlDataReader.GetInt32((int)ParameterIndexes.R_UnitTypeID);
                            region.Properties.HighAlarmLevel = sqlDataReader.GetFloat((int)ParameterIndexes.HighAlarmLevel);
                            region.Properties.HaveHighAlarmLevel = sqlDataReader.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel) 
                                == 0 ? false : true;
                            region.Properties.HighWarningLevel = sqlDataReader.GetFloat((int)ParameterIndexes.HighWarningLevel);
                            region.Properties.HaveHighWarningLevel = sqlDataReader.GetInt16((int)ParameterIndexes.HaveHighWarningLevel) 
                                == 0 ? false : true;
                            region.Properties.LowAlarmLevel = sqlDataReader.GetFloat((int)ParameterIndexes.LowAlarmLevel);
                            region.Properties.HaveLowAlarmLevel = sqlDataReader.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel) 
                                == 0 ? false : true;
                            region.Properties.LowWarningLevel = sqlDataReader.GetFloat((int)ParameterIndexes.LowWarningLevel);
                            region.Properties.HaveLowWarningLevel = sqlDataReader.GetInt16((int)ParameterIndexes.HaveLowWarningLevel) 
                                == 0 ? false : true;
                            region.Properties.ResetChangeFlag();
                        }

                        // The rows are ordered by point setting ID, channel setting ID and
                        // ORDER_ID, so all rows of one parameter are adjacent; a change in any of
                        // the three starts a new parameter. This relies on ORDER_ID being
                        // different for different parameters of one channel.
                        bool changedPoint = pointSettingID != prevPointSettingID;
                        bool changedChannel = channelSettingID != prevChannelSettingID;
                        bool changedOrderID = orderID != prevOrderID;
                        // Value types in this list become CalcParameterDO objects and all others
                        // become BandDO objects. Because of the WHERE clause, only Average, Peak
                        // and PeakPeak from this list can occur here, and Rms rows always take the
                        // band branch.
                        bool fCalculatedParameter = (parameterValueTypeID == ValueTypes.Average ||
                                                     parameterValueTypeID == ValueTypes.Peak ||
                                                     parameterValueTypeID == ValueTypes.PeakPeak ||
                                                     parameterValueTypeID == ValueTypes.Integral ||
                                                     parameterValueTypeID == ValueTypes.IntegralDimensioning ||
                                                     parameterValueTypeID == ValueTypes.IntegralPeakPeak ||
                                                     parameterValueTypeID == ValueTypes.MagDot ||
                                                     parameterValueTypeID == ValueTypes.MagDotDimensioning ||
                                                     parameterValueTypeID == ValueTypes.MagDotPeakPeak);

                        // The channel is looked up again only when the point or channel changes,
                        // and reused for the following rows of the same channel.
                        if (changedPoint || changedChannel)
                        {
                            // Ищем канал по ChannelSettingID
                            channel = m_PointModels[pointSettingID].Channels.Find(
                                delegate(ChannelDO chdo) { return chdo.Properties.Identifier == channelSettingID; }
                            ) as VibroChannelDO;
                        }

                        if (fCalculatedParameter)
                        {
                            // Вычисляемый параметр
                            if (changedPoint || changedChannel || changedOrderID)
                            {
                                calcParameter = new CalcParameterDO();
                                // Параметр
                                calcParameter.Properties.OrderNumer = orderID;
                                calcParameter.Properties.Identifier = parameterSettingID;
                                calcParameter.Properties.Name = parameterName;
                                calcParameter.Properties.Comments = parameterComment;
                                calcParameter.Properties.IsCalculated = parameterIsCalculated;
                                calcParameter.Properties.DataType = parameterDataTypeID;
                                calcParameter.Properties.DataSize = parameterDataSizeID;
                                calcParameter.Properties.ParameterValueType = parameterValueTypeID;
                                calcParameter.Properties.UnitType = parameterUnitTypeID;
                                calcParameter.Properties.ResetChangeFlag();

                                // The list is created only when the signal object has none yet, so
                                // existing entries are kept and new ones are appended.
                                if (channel.SignalDO.CalcParameters == null)
                                    channel.SignalDO.CalcParameters = new System.Collections.Generic.List<CalcParameterDO>();
                                
                                channel.SignalDO.CalcParameters.Add(calcParameter);
                            }

                            // Регион
                            if (region != null)
                            {
                                // Adds the row's region to the parameter created for this row or
                                // for an earlier row of the same ORDER_ID.
                                calcParameter.ParamRegion.Add(region);
                            }
                        }
                        else
                        {
                            // Полоса
                            if (changedPoint || changedChannel || changedOrderID)
                            {
                                band = new BandDO();
                                band.Properties.OrderNumer = orderID;
                                band.Properties.Identifier = parameterSettingID;
                                band.Properties.Name = parameterName;
                                band.Properties.Comments = parameterComment;
                                band.Properties.IsCalculated = parameterIsCalculated;
                                band.Properties.DataType = parameterDataTypeID;
                                band.Properties.DataSize = parameterDataSizeID;
                                band.Properties.ParameterValueType = parameterValueTypeID;
                                band.Properties.UnitType = parameterUnitTypeID;

                                // Band type and ranges come from BS, or from the Undefined and 0
                                // defaults when the row had no band settings.
                                band.Properties.BandType = bandTypeID;
                                band.Properties.HighBandRange = bandHighRange;
                                band.Properties.LowBandRange = bandLowRange;
                                band.Properties.ResetChangeFlag();

                                // As with CalcParameters, the Bands list is created only on first
                                // use for this signal object.
                                if (channel.SignalDO.Bands == null)
                                    channel.SignalDO.Bands = new System.Collections.Generic.List<BandDO>();
                                
                                channel.SignalDO.Bands.Add(band);
                            }

                            // Регион
                            if (region != null)
                            {
                                // Regions from further rows with the same ORDER_ID accumulate on
                                // this same band.
                                band.ParamRegion.Add(region);
                            }
                        }

                        // The keys are saved after the row is handled, so the next row compares
                        // against this one.
                        prevPointSettingID = pointSettingID;
                        prevChannelSettingID = channelSettingID;
                        prevOrderID = orderID;

                    } // while sqlDataReader.Read()
                }
                finally
                {
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                }
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Loads formula parameters, those whose VALUE_TYPE_ID is Formula and that have a
        /// TFORMULA_SETTINGS row, onto the channels of the selected models, with the regions linked
        /// to them through TPARAMS_IN_MACHINE_LINKS. Unlike ReadParameters, PS is linked to the
        /// channel directly. Rows are grouped in the same way: consecutive rows with the same
        /// point, channel and ORDER_ID form one formula with several regions.
        /// </summary>
        private void ReadFormulas()
        {
            string sql = @"

                SELECT
	                CS.POINT_SETTING_ID, CS.CHANNEL_SETTING_ID, PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME, PS.COMMENT, 
	                PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID, FS.FORMULA, 
                    PS1.ORDER_ID, PS1.PARAMETER_SETTING_ID, PS1.NAME, PS1.COMMENT, PS1.IS_CALCULATED,
                    PS1.DATA_TYPE_ID, PS1.DATA_SIZE_ID, PS1.VALUE_TYPE_ID, PS1.UNIT_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL, 
                    RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
                    RS.PARAM_REGION_TYPE_ID, RS.TIME_INTERVAL
                FROM 
	                TPARAMETER_SETTINGS PS	
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
		                JOIN " + m_TempTableName + @" tmp ON CS.POINT_SETTING_ID=tmp.tmpIdentifier
		                JOIN TFORMULA_SETTINGS FS ON PS.PARAMETER_SETTING_ID=FS.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMS_IN_MACHINE_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
		                LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                PS.VALUE_TYPE_ID=@ValueTypeFormula
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_SETTING_ID, PS.ORDER_ID";

            SqlCommand sqlCommand = new SqlCommand(sql, m_SQLConnection);
            sqlCommand.CommandTimeout = 0;
            // The formula value type is passed as an int parameter to match VALUE_TYPE_ID.
            sqlCommand.Parameters.Add(new SqlParameter("ValueTypeFormula", (int)ValueTypes.Formula));

            try
            {
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();

                try
                {
                    Guid prevPointSettingID = Guid.Empty;
                    Guid prevChannelSettingID = Guid.Empty;
                    int prevOrderID = 0;

                    VibroChannelDO channel = null;
                    MonitoringFormulaDO formula = null;

                    while (sqlDataReader.Read())
                    {
                        // если произошли изменения значит мы нашли канал для добавления параметров
                        Guid pointSettingID = sqlDataReader.GetGuid((int)FormulaIndexes.PointSettingID);
                        Guid channelSettingID = sqlDataReader.GetGuid((int)FormulaIndexes.ChannelSettingID);

                        int orderID = sqlDataReader.GetInt32((int)FormulaIndexes.OrderID);
                        Guid parameterSettingID = sqlDataReader.GetGuid((int)FormulaIndexes.ParameterSettingID);
                        string parameterName = sqlDataReader.GetString((int)FormulaIndexes.Name);
                        string parameterComment = sqlDataReader.IsDBNull((int)FormulaIndexes.Comment) ? string.Empty : 
                            sqlDataReader.GetString((int)FormulaIndexes.Comment);
                        bool parameterIsCalculated = sqlDataReader.GetInt16((int)FormulaIndexes.IsCalculated) == 0 ? false : true;
                        DataTypes parameterDataTypeID = (DataTypes)sqlDataReader.GetInt32((int)FormulaIndexes.DataTypeID);
                        DataSizes parameterDataSizeID = (DataSizes)sqlDataReader.GetInt32((int)FormulaIndexes.DataSizeID);
                        ValueTypes parameterValueTypeID = (ValueTypes)sqlDataReader.GetInt32((int)FormulaIndexes.ValueTypeID);
                        UnitTypes parameterUnitTypeID = (UnitTypes)sqlDataReader.GetInt32((int)FormulaIndexes.UnitTypeID);
                        // FORMULA is read with GetString and no NULL check, so a NULL formula text
                        // throws.
                        string parameterFormula = sqlDataReader.GetString((int)FormulaIndexes.Formula);

                        // Declared inside the loop, so each row starts with no region and no
                        // explicit reset is needed.
                        ParamRegionDO region = null;
                        // A region is built only when the outer joins found a PS1 parameter and it
                        // has a TREGION_SETTINGS row; otherwise the row contributes only its
                        // formula.
                        if (!sqlDataReader.IsDBNull((int)FormulaIndexes.R_OrderID) &&
                            !sqlDataReader.IsDBNull((int)FormulaIndexes.ParamRegionTypeID))
                        {
                            ParamRegionTypes paramRegionTypeID = (ParamRegionTypes)sqlDataReader.GetInt32((int)FormulaIndexes.ParamRegionTypeID);
                            int timeInterval = sqlDataReader.GetInt32((int)FormulaIndexes.TimeInterval);
                            region = new ParamRegionDO();
                            GetOperationBase.ModifyRegionProperties(region, paramRegionTypeID, timeInterval);
                            region.Properties.OrderNumer = sqlDataReader.GetInt32((int)FormulaIndexes.R_OrderID);
                            region.Properties.Identifier = sqlDataReader.GetGuid((int)FormulaIndexes.R_ParameterSettingID);
                            region.Properties.Name = sqlDataReader.GetString((int)FormulaIndexes.R_Name);
                            // A NULL R_Comment becomes an empty string.
                            region.Properties.Comments = sqlDataReader.IsDBNull((int)FormulaIndexes.R_Comment) ? string.Empty :
                                sqlDataReader.GetString((int)FormulaIndexes.R_Comment);
                            region.Properties.IsCalculated = sqlDataReader.GetInt16((int)FormulaIndexes.R_IsCalculated) == 0 ? false : true;
                            region.Properties.DataType = (DataTypes)sqlDataReader.GetInt32((int)FormulaIndexes.R_DataTypeID);
                            region.Properties.DataSize = (DataSizes)sqlDataReader.GetInt32((int)FormulaIndexes.R_DataSizeID);
                            region.Properties.ParameterValueType = (ValueTypes)sqlDataReader.GetInt32((int)FormulaIndexes.R_ValueTypeID);
                            region.Properties.UnitType = (UnitTypes)sqlDataReader.GetInt32((int)FormulaIndexes.R_UnitTypeID);
                            region.Properties.HighAlarmLevel = sqlDataReader.GetFloat((int)FormulaIndexes.HighAlarmLevel);
                            region.Properties.HaveHighAlarmLevel = sqlDataReader.GetInt16((int)FormulaIndexes.HaveHighAlarmLevel) == 0 ? false : true;
                            region.Properties.HighWarningLevel = sqlDataReader.GetFloat((int)FormulaIndexes.HighWarningLevel);
                            region.Properties.HaveHighWarningLevel = sqlDataReader.GetInt16((int)FormulaIndexes.HaveHighWarningLevel) == 0 ? false : true;
                            region.Properties.LowAlarmLevel = sqlDataReader.GetFloat((int)FormulaIndexes.LowAlarmLevel);
                            region.Properties.HaveLowAlarmLevel = sqlDataReader.GetInt16((int)FormulaIndexes.HaveLowAlarmLevel) == 0 ? false : true;
                            region.Properties.LowWarningLevel = sqlDataReader.GetFloat((int)FormulaIndexes.LowWarningLevel);
                            region.Properties.HaveLowWarningLevel = sqlDataReader.GetInt16((int)FormulaIndexes.HaveLowWarningLevel) == 0 ? false : true;
                            region.Properties.ResetChangeFlag();
                        }

                        // The same change detection as in ReadParameters: a new point, channel or
                        // ORDER_ID starts a new formula, and rows that repeat all three only add
                        // regions.
                        bool changedPoint = pointSettingID != prevPointSettingID;
                        bool changedChannel = channelSettingID != prevChannelSettingID;
                        bool changedOrderID = orderID != prevOrderID;

                        if (changedPoint || changedChannel)
                        {
                            // Ищем канал по ChannelSettingID
                            channel = m_PointModels[pointSettingID].Channels.Find(
                                delegate(ChannelDO chdo) { return chdo.Properties.Identifier == channelSettingID; }
                            ) as VibroChannelDO;
                        }

                        if (changedPoint || changedChannel || changedOrderID)
                        {
                            // Добавляем формулу
                            formula = new MonitoringFormulaDO();
                            formula.Properties.OrderNumer = orderID;
                            formula.Properties.Identifier = parameterSettingID;
                            formula.Properties.Name = parameterName;
                            formula.Properties.Comments = parameterComment;
                            formula.Properties.IsCalculated = parameterIsCalculated;
                            formula.Properties.DataType = parameterDataTypeID;
                            formula.Properties.DataSize = parameterDataSizeID;
                            formula.Properties.ParameterValueType = parameterValueTypeID;
                            formula.Properties.UnitType = parameterUnitTypeID;
                            formula.Properties.Formula = parameterFormula;
                            formula.Properties.ResetChangeFlag();

                            // Formulas is used without a null check, unlike Bands and
                            // CalcParameters in ReadParameters, so the signal object must already
                            // provide the list.
                            channel.SignalDO.Formulas.Add(formula);
                        }

                        // Добавляем регион
                        if (region != null)
                        {
                            // The region goes onto the formula created for this row or for an
                            // earlier row with the same keys.
                            formula.ParamRegion.Add(region);
                        }

                        prevPointSettingID = pointSettingID;
                        prevChannelSettingID = channelSettingID;
                        prevOrderID = orderID;

                    } // while sqlDataReader.Read()
                }
                finally
                {
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                }
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        #endregion

        #region BaseOperation overrides

        /// <summary>
        /// Always returns true. Result is null before DoExecute has finished or after it failed,
        /// and otherwise holds one PointDO per distinct point read.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Runs the whole load on m_SQLConnection: it creates the temporary table, fills it in the
        /// chosen mode, runs the five readers in dependency order, drops the table and builds the
        /// result array. Any exception is reported with the client and database names and rethrown.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // A new GUID per call gives each execution its own temp table name, so two
                // operations running at once do not share rows.
                string strTableIdentifier = System.Guid.NewGuid().ToString();
                // A GUID string has four hyphens, for example 36 characters in 8-4-4-4-12 groups;
                // they become underscores because a hyphen is not allowed in a regular T-SQL
                // identifier.
                strTableIdentifier = strTableIdentifier.Replace("-", "_");

                // The table is created before its name is generated; both calls take the same
                // identifier and the "PointSettings" suffix, so the generated name refers to the
                // table just created.
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, strTableIdentifier, "PointSettings");
                // Имя таблицы
                m_TempTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, strTableIdentifier, "PointSettings");

                // Only the fill step depends on the mode; all later readers use the temp table the
                // same way.
                if(!m_exportData)
                    InsertORTPointSettingsToTempTable();
                else
                    InsertExporedORTPointsToTempTable();

                // Models first, because points look them up; points and channels before parameters
                // and formulas, because those find channels inside the models' Channels lists.
                ReadPointModels();
                ReadPoints();
                ReadChannels();
                ReadParameters();
                ReadFormulas();

                // The table is dropped only after the last reader has used it.
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, strTableIdentifier, "PointSettings");

                // The array is sized from the dictionary so each point appears once.
                m_Result = new PointDO[m_Points.Count];
                m_Points.Values.CopyTo(m_Result, 0);
            }
            catch (System.Exception ex)
            {
                // The exception is reported with the client name and database name before the
                // result is cleared and the exception rethrown to the caller.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw;
            }
        }

        #endregion
    }  // GetORTPointsOperation
}  // Zenledor.VDESrv
