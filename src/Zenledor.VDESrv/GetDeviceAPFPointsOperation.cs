/*
 * Builds point objects for the APF points linked to a machine, each with its point model and that
 * model's channels. DoExecute creates a temporary GUID table and fills it with the distinct
 * point-setting IDs of the machine's linked points. It then reads models, points and channels,
 * each by joining against that table. The order is required: ReadPoints looks models up in
 * m_PointModels, and ReadChannels appends to those models' channel lists. Finally the temp table
 * is dropped and the points are copied into m_Result. On an exception the drop step is not
 * reached, m_Result is set to null, and the error is reported and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class GetDeviceAPFPointsOperation : BaseOperation
    {
        private readonly Guid m_MachineID = Guid.Empty;        
        /// <summary>
        /// Set in DoExecute before any query runs. All three read queries concatenate it into their
        /// SQL.
        /// </summary>
        private string m_TempTableName;
        private PointDO[] m_Result;
        /// <summary>
        /// Point models keyed by point-setting ID. ReadPoints reads this dictionary and
        /// ReadChannels adds channels into its entries.
        /// </summary>
        private readonly Dictionary<Guid, ModelPointDO> m_PointModels = new Dictionary<Guid, ModelPointDO>();
        /// <summary>
        /// Points keyed by point ID. Its values become the result array.
        /// </summary>
        private readonly Dictionary<Guid, PointDO> m_Points = new Dictionary<Guid, PointDO>();

        public GetDeviceAPFPointsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid machineID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetDeviceAPFPointsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_MachineID = machineID;
        }

        public override void DoExecute()
        {
            try
            {
                // The hyphens of a new GUID string become underscores, so "ab-cd" turns into
                // "ab_cd" and the ID can form part of a table name.
                string temporaryTableID = Guid.NewGuid().ToString();
                temporaryTableID = temporaryTableID.Replace("-", "_");
                // Creating the table and generating its name both use the same ID and the
                // "PointSettings" suffix, so later queries address the table that was just
                // created.
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, temporaryTableID, @"PointSettings");
                m_TempTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, temporaryTableID, @"PointSettings");
                InsertAPFPointSettingsToTempTable();
                ReadPointModels();
                ReadPoints();
                ReadChannels();
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, temporaryTableID, @"PointSettings");
                m_Result = new PointDO[m_Points.Count];
                m_Points.Values.CopyTo(m_Result, 0);
            }
            catch(Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // After a failure, GetResult returns null instead of a partly filled array.
                m_Result = null;
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
        
        private void InsertAPFPointSettingsToTempTable()
        {
            // DISTINCT matters because several linked points can share one setting. Duplicate IDs
            // in the temp table would duplicate rows in the later joins, and ReadPointModels' Add
            // would then throw on the repeated key.
            string commandText = @"
                INSERT INTO 
                    " + m_TempTableName + @"
                SELECT DISTINCT
                    PNTS.POINT_SETTING_ID as TMPIDENTIFIER
                FROM 
                    TAPFPOINT_MACHINE_LINKS APF_LINK
                        JOIN TPOINT P ON APF_LINK.POINT_ID = P.POINT_ID
                        JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                WHERE 
                    APF_LINK.MACHINE_ID=@MACHINE_ID";
            SqlCommand command = new SqlCommand(commandText, m_SQLConnection);
            command.CommandTimeout = 0;
            command.Parameters.Add(new SqlParameter("@MACHINE_ID", m_MachineID));
            try
            {
                command.ExecuteNonQuery();
            }
            finally
            {
                command.Dispose();
            }
        }

        private void ReadPointModels()
        {
            // ISNULL turns a missing comment into an empty string before it is read.
            string commandText = @"

                SELECT
                    PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, ISNULL(PNTS.COMMENT, '')
                FROM
                    TPOINT_SETTINGS PNTS
                        JOIN " + m_TempTableName + @" tmp ON PNTS.POINT_SETTING_ID = TMP.TMPIDENTIFIER
                ORDER BY
                    PNTS.ORDER_ID";
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    ModelPointDO pointModel = new ModelPointDO();
                    ModelPointProperties props = new ModelPointProperties();
                    // The PointModelIndexes values must follow the column order of the SELECT
                    // above.
                    props.Identifier = reader.GetGuid((int)PointModelIndexes.PointSettingID);
                    props.Name = reader.GetString((int)PointModelIndexes.Name);
                    props.Suffix = reader.GetString((int)PointModelIndexes.Suffix);
                    props.Comments = reader[(int)PointModelIndexes.Comment].ToString();
                    props.OrderNumer= reader.GetInt32((int)PointModelIndexes.OrderID);
                    props.ResetChangeFlag();
                    pointModel.Properties = props;
                    m_PointModels.Add(props.Identifier, pointModel);
                }
            }
            finally
            {
                if (command != null) { command.Dispose(); }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        private void ReadPoints()
        {
            // Points are matched by point setting rather than through the link table. Every point
            // whose setting is in the temp table is returned, including points that use the same
            // setting elsewhere.
            string commandText = @"
                SELECT
                    P.POINT_NUMBER, P.POINT_ID, P.POINT_SETTING_ID, P.COMMENT
                FROM
                    TPOINT P
                        JOIN " + m_TempTableName + @" tmp ON P.POINT_SETTING_ID = TMP.TMPIDENTIFIER
                ORDER BY
                    P.POINT_NUMBER";
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand(commandText, m_SQLConnection);
                command.CommandTimeout = 0;
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    PointDO point = new PointDO();
                    MachinePoint props = new MachinePoint();
                    props.Number = reader.GetInt32((int)PointIndexes.PointNumber);
                    props.Identifier = reader.GetGuid((int)PointIndexes.PointID);
                    // Unlike the model query, COMMENT is not wrapped in ISNULL here, so a NULL
                    // comment is read through ToString and becomes an empty string.
                    props.Comments = reader[(int)PointIndexes.Comment].ToString();
                    Guid modelGuid = reader.GetGuid((int)PointIndexes.PointSettingID);
                    props.ResetChangeFlag();
                    point.Properties = props;
                    // Each point's setting comes from the same temp table as the models, so a
                    // model is present for every point read here.
                    point.ModelPoint = m_PointModels[modelGuid];
                    // Add throws if the same point ID appears twice.
                    m_Points.Add(props.Identifier, point);
                }
            }
            finally
            {
                if (command != null) { command.Dispose(); }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        private void ReadChannels()
        {
            // Rows are sorted by setting and then by channel number, so each model's Channels list
            // is filled in channel-number order.
            string commandText = @"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID
                FROM
                    TCHANNEL_SETTINGS CS
                        JOIN " + m_TempTableName + @" tmp ON CS.POINT_SETTING_ID = TMP.TMPIDENTIFIER
                ORDER BY
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER";
            SqlCommand command = new SqlCommand(commandText, m_SQLConnection);
            command.CommandTimeout = 0;
            SqlDataReader reader = null;
            try
            {
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    VibroChannelDO channelDO = new VibroChannelDO();
                    ChannelProperties channelProps = new ChannelProperties();
                    channelDO.SignalDO = new WaveDO();
                    Guid pointModelGuid = reader.GetGuid((int)ChannelIndexes.PointSettingID);
                    channelProps.OrderNumer = reader.GetInt32((int)ChannelIndexes.ChannelNumber);
                    channelProps.Identifier = reader.GetGuid((int)ChannelIndexes.ChannelSettingID);
                    channelProps.Name = reader.GetString((int)ChannelIndexes.ChannelName);
                    // The integer is cast to DirectionTypes without checking that the enum defines
                    // it.
                    channelProps.Direction = (DirectionTypes)(reader.GetInt32((int)ChannelIndexes.DirectionTypeID));
                    channelProps.SyncroId = reader.GetInt32((int)ChannelIndexes.SynchroGroupID);
                    channelProps.ResetChangeFlag();
                    channelDO.Properties = channelProps;
                    // The model always exists, because channels join the same temp table that
                    // ReadPointModels read.
                    m_PointModels[pointModelGuid].Channels.Add(channelDO);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                command.Dispose();
            }
        }

        /// <summary>
        /// The values mirror the column order of the ReadChannels SELECT. Reordering one requires
        /// reordering the other.
        /// </summary>
        private enum ChannelIndexes
        {
            PointSettingID = 0,
            ChannelNumber = 1,
            ChannelSettingID = 2,
            ChannelName = 3,
            DirectionTypeID = 4,
            SynchroGroupID = 5
        }
        private enum PointIndexes
        {
            PointNumber = 0,
            PointID = 1,
            PointSettingID = 2,
            Comment = 3
        }
        /// <summary>
        /// Implicit numbering runs from 0 to 4, matching ORDER_ID, POINT_SETTING_ID, NAME, SUFFIX
        /// and COMMENT in that SELECT.
        /// </summary>
        private enum PointModelIndexes
        {
            OrderID = 0,
            PointSettingID,
            Name,
            Suffix,
            Comment
        }
    }
}
