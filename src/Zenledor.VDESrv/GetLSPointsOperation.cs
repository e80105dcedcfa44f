/*
 * Loads point definitions, with their point settings and channel settings, in one of two modes:
 * the points linked to one machine, or a given list of point IDs. DoExecute creates a temp table
 * of point setting IDs and fills it with one of the two insert methods. It then reads settings,
 * points and channels, each query joined to that table, and drops the table. The reads must run in
 * that order, because points look up their setting in m_PointModels and channels are added to
 * those same setting objects. The result is an array of PointDO in which points that share a
 * setting share one ModelPointDO.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    internal sealed class GetLSPointsOperation : BaseOperation
    {
        #region Fields

        /// <summary>
        /// Chooses the insert step in DoExecute: false fills the temp table from the machine links,
        /// true from m_lsPointIDs. Each constructor sets only the input its mode uses, so
        /// m_MachineID stays Guid.Empty in export mode and m_lsPointIDs stays null in line mode.
        /// </summary>
        private readonly bool m_exportData;
        private readonly Guid m_MachineID;
        private readonly Guid[] m_lsPointIDs;
        /// <summary>
        /// Point settings keyed by POINT_SETTING_ID, filled by ReadPointModels. ReadPoints and
        /// ReadChannels look settings up here and expect each one they meet to be present.
        /// </summary>
        private readonly Dictionary<Guid, ModelPointDO> m_PointModels;
        private readonly Dictionary<Guid, PointDO> m_Points;
        /// <summary>
        /// Full name of the temp table, set in DoExecute before any query method runs; each query
        /// splices it into its SQL text.
        /// </summary>
        private String m_TempTableName;
        /// <summary>
        /// Set only at the end of a successful DoExecute and reset to null on failure, so GetResult
        /// returns null in both the failed and the not-yet-run case.
        /// </summary>
        private PointDO[] m_Result;

        #endregion

        #region Constructor
        
        // used for collecting the Line data
        public GetLSPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetLSPointsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_PointModels = new Dictionary<Guid, ModelPointDO>();
            m_Points = new Dictionary<Guid, PointDO>();
            m_exportData = false;
        }

        // used for collecting target machines' LS points when exporting a point
        public GetLSPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, System.Guid[] lsPointIDs)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetLSPointsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_lsPointIDs = lsPointIDs;
            m_PointModels = new Dictionary<Guid, ModelPointDO>();
            m_Points = new Dictionary<Guid, PointDO>();
            m_exportData = true;
        }
        #endregion

        public override void DoExecute()
        {
            try
            {
                // Each run gets a fresh GUID as the temp table name part, so concurrent runs use
                // different tables; dashes are replaced because they cannot stand in an unquoted
                // SQL identifier.
                string tempPointsIdentifier = Guid.NewGuid().ToString();
                tempPointsIdentifier = tempPointsIdentifier.Replace("-", "_");
                // Creation and name generation get the same identifier and suffix, so
                // m_TempTableName refers to the table just created.
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, tempPointsIdentifier, "PointSettings");
                m_TempTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, tempPointsIdentifier, "PointSettings");

                if (!m_exportData)
                {
                    InsertLSPointSettingsToTempTable();
                }
                else
                {
                    InsertExporedLSPointsToTempTable();
                }
                // ReadPoints needs the settings already in m_PointModels, and ReadChannels adds to
                // those same objects, so this order must be kept.
                ReadPointModels();
                ReadPoints();
                ReadChannels();

                // The drop is reached only on this success path; an exception above goes straight
                // to the catch block.
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, tempPointsIdentifier, "PointSettings");

                // The array takes the dictionary's enumeration order, with one entry per distinct
                // POINT_ID.
                m_Result = new PointDO[m_Points.Count];
                m_Points.Values.CopyTo(m_Result, 0);
            }
            catch (Exception ex)
            {
                // The error is reported with the client and database names, the result is cleared,
                // and the exception is rethrown unchanged.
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

        /// <summary>
        /// Fills the temp table with the distinct settings of the points linked to m_MachineID. A
        /// machine with no links leaves the table empty, and the later reads then return no
        /// settings, points or channels.
        /// </summary>
        private void InsertLSPointSettingsToTempTable()
        {
            string insertTempTableStr =
        @"

                INSERT INTO 
	                " + m_TempTableName + @"
                SELECT DISTINCT
	                PNTS.POINT_SETTING_ID as tmpIdentifier
                FROM 
	                TLSPOINT_MACHINE_LINKS LPML
		                JOIN TPOINT P ON LPML.POINT_ID=P.POINT_ID
		                JOIN TPOINT_SETTINGS PNTS ON P.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                WHERE 
	                LPML.MACHINE_ID=@MachineID";

            using (SqlCommand insertCommand = new SqlCommand(insertTempTableStr, m_SQLConnection))
            {
                // A CommandTimeout of 0 lets the INSERT ... SELECT run without a time limit.
                insertCommand.CommandTimeout = 0;
                insertCommand.Parameters.Add(new SqlParameter("MachineID", m_MachineID));
                insertCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts the point setting of each given point; duplicate point IDs are skipped, and a
        /// setting already in the temp table is not inserted again.
        /// </summary>
        private void InsertExporedLSPointsToTempTable()
        {
            string selectComStr =
        @"

                INSERT INTO 
	                " + m_TempTableName + @"
                SELECT DISTINCT
	                PNT.POINT_SETTING_ID as tmpIdentifier
                FROM 
	                TPOINT PNT
                WHERE 
	                PNT.POINT_ID=@PointID
	                AND NOT EXISTS (SELECT 1 FROM " + m_TempTableName + @" tmp WHERE tmp.tmpIdentifier=PNT.POINT_SETTING_ID)";
            // One command is reused for every ID, with its parameter list cleared so only the
            // current PointID is bound. Example: IDs A, B, A, where A and B share setting S. A
            // inserts S, B's NOT EXISTS finds S and inserts nothing, and the second A is skipped
            // through olds, leaving one row.
            using (SqlCommand selectCommand = new SqlCommand(selectComStr, m_SQLConnection))
            {
                // Only the keys matter here; they record which point IDs have already been run.
                SortedList<Guid, Guid> olds = new SortedList<Guid, Guid>();
                for (int i = 0; i < m_lsPointIDs.Length; ++i)
                {
                    if (!olds.ContainsKey(m_lsPointIDs[i]))
                    {
                        selectCommand.Parameters.Clear();
                        selectCommand.Parameters.Add(new SqlParameter("PointID", m_lsPointIDs[i]));
                        selectCommand.ExecuteNonQuery();
                        olds.Add(m_lsPointIDs[i], m_lsPointIDs[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one ModelPointDO per setting in the temp table, in ORDER_ID order. The Add into
        /// m_PointModels throws on a repeated setting ID, which the DISTINCT and NOT EXISTS clauses
        /// of the inserts keep out of the temp table.
        /// </summary>
        private void ReadPointModels()
        {
            string selectCommand =
        @"

                SELECT
	                PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT
                FROM
	                TPOINT_SETTINGS PNTS
		                JOIN " + m_TempTableName + @" tmp ON PNTS.POINT_SETTING_ID=tmp.tmpIdentifier
                ORDER BY
	                PNTS.ORDER_ID";

            using (SqlCommand SQLCom = new SqlCommand(selectCommand, m_SQLConnection))
            {
                SQLCom.CommandTimeout = 0;
                using (SqlDataReader sdrPointModels = SQLCom.ExecuteReader())
                {
                    while (sdrPointModels.Read())
                    {
                        ModelPointDO modelPoint = new ModelPointDO();
                        ModelPointProperties modelPointProperties = new ModelPointProperties();
                        // Columns are read by position through PointModelIndexes, so the enum must
                        // follow the SELECT list. Name and Suffix use GetString, which throws on
                        // NULL. Comment goes through ToString, which turns a DBNull into an empty
                        // string.
                        modelPointProperties.Identifier = sdrPointModels.GetGuid((int) PointModelIndexes.PointSettingID);
                        modelPointProperties.Name = sdrPointModels.GetString((int) PointModelIndexes.Name);
                        modelPointProperties.Suffix = sdrPointModels.GetString((int) PointModelIndexes.Suffix);
                        modelPointProperties.Comments = sdrPointModels[(int) PointModelIndexes.Comment].ToString();
                        modelPointProperties.OrderNumer = sdrPointModels.GetInt32((int)PointModelIndexes.OrderID);
                        modelPointProperties.ResetChangeFlag();

                        modelPoint.Properties = modelPointProperties;
                        m_PointModels.Add(modelPointProperties.Identifier, modelPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Reads every point whose setting is in the temp table, in POINT_NUMBER order. In line
        /// mode this includes points that share a setting with a linked point, even if they are not
        /// linked to the machine themselves.
        /// </summary>
        private void ReadPoints()
        {
            string selectCommand = @"
                SELECT
	                P.POINT_NUMBER, P.POINT_ID, P.POINT_SETTING_ID, P.COMMENT
                FROM
	                TPOINT P
		                JOIN " + m_TempTableName + @" tmp ON P.POINT_SETTING_ID = tmp.tmpIdentifier
                ORDER BY
	                P.POINT_NUMBER";
            using (SqlCommand SQLCom = new SqlCommand(selectCommand, m_SQLConnection))
            {
                SQLCom.CommandTimeout = 0;
                using (SqlDataReader sdrPoints = SQLCom.ExecuteReader())
                {
                    while (sdrPoints.Read())
                    {
                        PointDO point = new PointDO();
                        MachinePoint pointProperties = new MachinePoint();
                        // Positions come from PointIndexes, which must match the SELECT list
                        // order.
                        pointProperties.Number = sdrPoints.GetInt32((int)PointIndexes.PointNumber);
                        pointProperties.Identifier = sdrPoints.GetGuid((int) PointIndexes.PointID);
                        pointProperties.Comments = (sdrPoints.IsDBNull((int) PointIndexes.Comment)
                                                        ? String.Empty
                                                        : sdrPoints.GetString((int)PointIndexes.Comment));
                        Guid pointSettingId = sdrPoints.GetGuid((int) PointIndexes.PointSettingID);
                        pointProperties.ResetChangeFlag();

                        point.Properties = pointProperties;
                        // This lookup throws KeyNotFoundException if ReadPointModels did not read
                        // the point's setting. Points with the same setting receive the same
                        // ModelPointDO instance.
                        point.ModelPoint = m_PointModels[pointSettingId];
                        m_Points.Add(pointProperties.Identifier, point);
                    }
                }
            }
        }
        /// <summary>
        /// Channels are attached to setting objects, not to points, so each channel appears once
        /// per setting however many points use it. Rows are sorted by setting and then channel
        /// number, so each setting's channels are added in channel-number order.
        /// </summary>
        private void ReadChannels()
        {
            string selectCommand = @"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID
                FROM
	                TCHANNEL_SETTINGS CS
		                JOIN " + m_TempTableName + @" tmp ON CS.POINT_SETTING_ID=tmp.tmpIdentifier
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER";

            using (SqlCommand SQLCom = new SqlCommand(selectCommand, m_SQLConnection))
            {
                SQLCom.CommandTimeout = 0;
                using (SqlDataReader sdrChannels = SQLCom.ExecuteReader())
                {
                    while (sdrChannels.Read())
                    {
                        VibroChannelDO channel = new VibroChannelDO();
                        ChannelProperties channelProperties = new ChannelProperties();
                        channel.SignalDO = new WaveDO();
                        
                        Guid pointSettingId = sdrChannels.GetGuid((int) ChannelIndexes.PointSettingID);
                        channelProperties.OrderNumer = sdrChannels.GetInt32((int) ChannelIndexes.ChannelNumber);
                        channelProperties.Identifier = sdrChannels.GetGuid((int) ChannelIndexes.ChannelSettingID);
                        channelProperties.Name = sdrChannels.GetString((int) ChannelIndexes.ChannelName);
                        // The integer is cast straight to DirectionTypes; C# does not check that
                        // the value is a declared member.
                        channelProperties.Direction = (DirectionTypes) sdrChannels.GetInt32((int) ChannelIndexes.DirectionTypeID);
                        channelProperties.SyncroId = sdrChannels.GetInt32((int) ChannelIndexes.SynchroGroupID);
                        channelProperties.ResetChangeFlag();

                        channel.Properties = channelProperties;
                        m_PointModels[pointSettingId].Channels.Add(channel);
                    }
                }
            }
        }

        #region Enumerators

        /// <summary>
        /// Column positions of the SELECT list in ReadChannels, starting at 0; a change to either
        /// the enum or the SELECT list must be mirrored in the other.
        /// </summary>
        private enum ChannelIndexes
        {
            PointSettingID = 0,
            ChannelNumber,
            ChannelSettingID,
            ChannelName,
            DirectionTypeID,
            SynchroGroupID
        }

        /// <summary>
        /// Column positions of the SELECT list in ReadPoints, in the same order.
        /// </summary>
        private enum PointIndexes
        {
            PointNumber = 0,
            PointID,
            PointSettingID,
            Comment
        }

        /// <summary>
        /// Column positions of the SELECT list in ReadPointModels, where ORDER_ID comes first.
        /// </summary>
        private enum PointModelIndexes
        {
            OrderID = 0,
            PointSettingID,
            Name,
            Suffix,
            Comment
        }
        #endregion
    }
}
