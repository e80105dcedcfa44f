/*
 * Loads bump-test measurement points with their point models and channels as PointDO objects. One
 * constructor selects every point linked to a machine; the other takes an explicit list of point
 * IDs. DoExecute first fills a temporary table with the point setting (model) IDs involved. It
 * then reads models, points and channels in that order, each by joining against that table. Models
 * are kept by setting ID, so ReadPoints can attach a model to each point and ReadChannels can
 * append channels to their model. The temporary table is dropped and the collected points become
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal sealed class GetBumpTestPointsOperation : BaseOperation
    {
        /// <summary>
        /// Set by the chosen constructor. False selects the machine-linked points; true selects the
        /// explicit ID list. Only the field for the selected mode is assigned, and the other stays
        /// at its default (Guid.Empty or null).
        /// </summary>
        private readonly bool m_exportData;
        private readonly Guid m_MachineID;
        private readonly Guid[] m_bumpTestPointIDs;

        /// <summary>
        /// Generated name of the temporary table. Every later query in DoExecute splices it
        /// directly into its SQL text.
        /// </summary>
        private string m_TempTableName;
        private PointDO[] m_Result;
        /// <summary>
        /// Models keyed by point setting ID. ReadPoints and ReadChannels look models up here, so it
        /// must be filled before either of them runs.
        /// </summary>
        private readonly Dictionary<Guid, ModelPointDO> m_PointModels = new Dictionary<Guid, ModelPointDO>();
        private readonly Dictionary<Guid, PointDO> m_Points = new Dictionary<Guid, PointDO>();

        /// <summary>
        /// Ordinal values are used as column indexes into the ReadPointModels SELECT, so the member
        /// order must match that column list exactly.
        /// </summary>
        private enum PointModelIndexes
        {
            OrderID,
            PointSettingID,
            Name,
            Suffix,
            Comment
        }

        /// <summary>
        /// Column indexes for the ReadPoints SELECT; the order must match that query's column list.
        /// </summary>
        private enum PointIndexes
        {
            PointNumber,
            PointID,
            PointSettingID,
            Comment
        }

        /// <summary>
        /// Column indexes for the ReadChannels SELECT; the order must match that query's column
        /// list.
        /// </summary>
        private enum ChannelIndexes
        {
            PointSettingID,
            ChannelNumber,
            ChannelSettingID,
            ChannelName,
            DirectionTypeID,
            SynchroGroupID
        }

        /// <summary>
        /// Machine mode: points are found through their links to the given machine.
        /// </summary>
        public GetBumpTestPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetBumpTestPointsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_exportData = false;
        }

        /// <summary>
        /// Explicit mode: exactly the given point IDs are used, plus all points sharing their
        /// settings, because ReadPoints joins by setting ID.
        /// </summary>
        public GetBumpTestPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid[] bumpTestPointIDs)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetBumpTestPointsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_bumpTestPointIDs = bumpTestPointIDs;
            m_exportData = true;
        }

        public override void DoExecute()
        {
            try
            {
                // Подготовка
                string tmpIdentifier = Guid.NewGuid().ToString();
                // Hyphens are replaced because the GUID text becomes part of a table name.
                tmpIdentifier = tmpIdentifier.Replace("-", "_");
                // The table is created before its name is generated and stored. Both calls use the
                // same identifier and suffix, so the stored name refers to the created table.
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, tmpIdentifier,
                        "PointSettings");
                m_TempTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, tmpIdentifier, "PointSettings");

                if (!m_exportData)
                {
                    InsertBumpPointSettingsToTempTable();
                }
                else
                {
                    InsertExporedBumpPointPointsToTempTable();
                }

                // Модели точек
                ReadPointModels();

                // Точки
                ReadPoints();

                // Каналы
                ReadChannels();

                // The drop is reached only when every read succeeded; the catch block below does
                // not drop the table.
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, tmpIdentifier,
                            "PointSettings");

                // The array comes from the dictionary's values, so it is not promised to keep the
                // POINT_NUMBER order in which ReadPoints read the rows.
                m_Result = new PointDO[m_Points.Count];
                m_Points.Values.CopyTo(m_Result, 0);
            }
            catch (Exception ex)
            {
                // On any failure the result is cleared to null, and the error is reported and
                // rethrown.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return true;
        }

        private void InsertBumpPointSettingsToTempTable()
        {
            // DISTINCT makes a setting shared by several points linked to the machine enter the
            // table only once.
            string cmd = @"
                INSERT INTO 
                    " + m_TempTableName + @"
                SELECT DISTINCT
                    PNTS.POINT_SETTING_ID as TMPIDENTIFIER
                FROM 
                    TBUMPTESTPOINT_MACHINE_LINKS BUMP_LINK
                        JOIN TPOINT P ON BUMP_LINK.POINT_ID = P.POINT_ID
                        JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                WHERE 
                    BUMP_LINK.MACHINE_ID = @MACHINE_ID";

            SqlCommand command = new SqlCommand(cmd, m_SQLConnection);
            // A CommandTimeout of 0 lets the statement run without a time limit.
            command.CommandTimeout = 0;
            command.Parameters.Add(new SqlParameter("@MACHINE_ID", this.m_MachineID));
            try
            {
                command.ExecuteNonQuery();
            }
            finally
            {
                command.Dispose();
            }
        }

        private void InsertExporedBumpPointPointsToTempTable()
        {
            // Each point is inserted by its own statement, so DISTINCT only dedupes within one
            // call. NOT EXISTS skips a setting already added for an earlier point in the loop.
            string cmd = @"
                INSERT INTO 
	                " + m_TempTableName + @"
                SELECT DISTINCT
	                PNT.POINT_SETTING_ID as tmpIdentifier
                FROM 
	                TPOINT PNT
                WHERE 
	                PNT.POINT_ID=@PointID
	                AND NOT EXISTS (SELECT 1 FROM " + m_TempTableName + @" T WHERE T.TMPIDENTIFIER = PNT.POINT_SETTING_ID)";

            SqlCommand command = new SqlCommand(cmd, m_SQLConnection);

            // Used as a set to skip repeated point IDs. For example, with [A, B, A] where A and B
            // share setting S: A inserts S, B inserts nothing because of NOT EXISTS, and the
            // second A is skipped here.
            SortedList<Guid, Guid> guidsUsed = new SortedList<Guid, Guid>();

            try
            {
                for (int i = 0; i < m_bumpTestPointIDs.Length; i++)
                {
                    if (!guidsUsed.ContainsKey(m_bumpTestPointIDs[i]))
                    {
                        command.Parameters.Clear();
                        command.Parameters.Add(new SqlParameter("PointID", m_bumpTestPointIDs[i]));
                        command.ExecuteNonQuery();

                        guidsUsed.Add(m_bumpTestPointIDs[i], m_bumpTestPointIDs[i]);
                    }
                }
            }
            finally
            {
                command.Dispose();
            }
        }
        
        private void ReadPointModels()
        {
            // Models are read in ORDER_ID order and only for the settings held in the temporary
            // table.
            string cmd = @"

                SELECT
                    PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT
                FROM
                    TPOINT_SETTINGS PNTS
                        JOIN " + m_TempTableName + @" tmp ON PNTS.POINT_SETTING_ID = TMP.TMPIDENTIFIER
                ORDER BY
                    PNTS.ORDER_ID";

            SqlCommand command = null;
            SqlDataReader dr = null;
            try
            {
                command = new SqlCommand(cmd, m_SQLConnection);
                command.CommandTimeout = 0;
                dr = command.ExecuteReader();

                while (dr.Read())
                {
                    ModelPointDO modelDO = new ModelPointDO();
                    ModelPointProperties properties = new ModelPointProperties();
                    properties.Identifier = dr.GetGuid((int)PointModelIndexes.PointSettingID);
                    properties.Name = dr.GetString((int)PointModelIndexes.Name);
                    properties.Suffix = dr.GetString((int)PointModelIndexes.Suffix);
                    // Comment is read through ToString, so a database NULL becomes an empty
                    // string. Name and Suffix use GetString and would throw on NULL.
                    properties.Comments = dr[(int)PointModelIndexes.Comment].ToString();
                    properties.OrderNumer = dr.GetInt32((int)PointModelIndexes.OrderID);
                    properties.ResetChangeFlag();

                    modelDO.Properties = properties;

                    // A model is keyed by its setting ID, which is the key later used by points
                    // and channels.
                    m_PointModels.Add(properties.Identifier, modelDO);
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }

        }

        private void ReadPoints()
        {
            string cmd = @"
                SELECT
                    P.POINT_NUMBER, P.POINT_ID, P.POINT_SETTING_ID, ISNULL(P.COMMENT, '')
                FROM
                    TPOINT P
                        JOIN " + m_TempTableName + @" tmp ON P.POINT_SETTING_ID = TMP.TMPIDENTIFIER
                ORDER BY
                    P.POINT_NUMBER";

            SqlCommand command = null;
            SqlDataReader dr = null;
            try
            {
                command = new SqlCommand(cmd, m_SQLConnection);
                command.CommandTimeout = 0;
                dr = command.ExecuteReader();

                while (dr.Read())
                {
                    PointDO pointDO = new PointDO();
                    MachinePoint properties = new MachinePoint();
                    properties.Number = dr.GetInt32((int)PointIndexes.PointNumber);
                    properties.Identifier = dr.GetGuid((int)PointIndexes.PointID);
                    properties.Comments = dr.GetString((int)PointIndexes.Comment);
                    Guid pointModelID = dr.GetGuid((int)PointIndexes.PointSettingID);
                    properties.ResetChangeFlag();

                    pointDO.Properties = properties;
                    // The lookup cannot miss after ReadPointModels has run, because both queries
                    // join the same temporary table. Points that share a setting share the same
                    // ModelPointDO instance.
                    pointDO.ModelPoint = m_PointModels[pointModelID];

                    m_Points.Add(properties.Identifier, pointDO);
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }

        }

        private void ReadChannels()
        {
            string cmd = @"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID
                FROM
                    TCHANNEL_SETTINGS CS
                        JOIN " + m_TempTableName + @" tmp ON CS.POINT_SETTING_ID = TMP.TMPIDENTIFIER
                ORDER BY
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER";

            // Channels are ordered by setting and then by channel number.
            SqlCommand command = new SqlCommand(cmd, m_SQLConnection);
            command.CommandTimeout = 0;

            SqlDataReader dr = null;
            try
            {
                dr = command.ExecuteReader();

                while (dr.Read())
                {
                    VibroChannelDO chDO = new VibroChannelDO();
                    ChannelProperties properties = new ChannelProperties();
                    chDO.SignalDO = new WaveDO();

                    Guid modelPointID = dr.GetGuid((int)ChannelIndexes.PointSettingID);

                    properties.OrderNumer = dr.GetInt32((int)ChannelIndexes.ChannelNumber);
                    properties.Identifier = dr.GetGuid((int)ChannelIndexes.ChannelSettingID);
                    properties.Name = dr.GetString((int)ChannelIndexes.ChannelName);
                    // The stored integer is cast straight to DirectionTypes without a range check.
                    properties.Direction = (DirectionTypes)dr.GetInt32((int)ChannelIndexes.DirectionTypeID);
                    properties.SyncroId = dr.GetInt32((int)ChannelIndexes.SynchroGroupID);
                    properties.ResetChangeFlag();

                    chDO.Properties = properties;

                    // The channel is appended to its model's list. Because of the ORDER BY, each
                    // model's channels arrive in channel-number order, and every point using that
                    // model sees them.
                    m_PointModels[modelPointID].Channels.Add(chDO);
                }
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }

                command.Dispose();
            }
        }
    }
}
