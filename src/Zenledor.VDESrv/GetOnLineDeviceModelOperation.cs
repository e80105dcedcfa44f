/*
 * Loads a single online device model by id, together with its vibration, tacho and SAU channel
 * configurations. DoExecute reads the model row and copies the first one found into the object
 * created at construction. It then calls the three channel helpers on the same connection, each
 * keyed by the model's identifier. Each helper left-joins TASTD2_POINT_LINKS, so a channel with no
 * point link gets point number -1. The helpers have no catch of their own; their exceptions reach
 * DoExecute's catch, which reports and rethrows. GetResult always returns that object and true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{

    /// <summary>
    /// Read operation for one model; its result is the single OnLineDeviceModelDO held in
    /// m_OnlDeviceModelDO.
    /// </summary>
    internal class GetOnLineDeviceModelOperation : BaseOperation
    {
        #region Constructor

        /// <summary>
        /// Stores the model id to look up and sets the same read and blocking settings as the other
        /// structure reads.
        /// </summary>
        public GetOnLineDeviceModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid onlineDevModelId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetOnLineDeviceModelOperation");
            m_OnlineDevModelId = onlineDevModelId;

            m_OperationAction = OperationActionType.StructRead;
            // Set blocking parameters
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }
        #endregion

        public override void DoExecute()
        {
            SqlCommand selectCommand = null;
            try
            {
                // SELECT * returns whatever columns the table has; the GetColIndex calls below
                // fail with VDSrvException if any of the seven expected ones is absent.
                string selStr = "SELECT * FROM TONLINE_DEVICE_MODELS(NOLOCK)\r\n" +
                    "                    WHERE  ONLINE_DEVICE_MODEL_ID = @DevModelId ";
                selectCommand = new SqlCommand(selStr, m_SQLConnection);
                selectCommand.Parameters.AddWithValue("@DevModelId", m_OnlineDevModelId);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                // The default table mapping names the first result set "Table".
                DataTable dataTable = dataSet.Tables[@"Table"];

                int iONLINE_DEVICE_MODEL_ID = GetColIndex(dataTable, @"ONLINE_DEVICE_MODEL_ID");
                int iDEVICE_TYPE_ID = GetColIndex(dataTable, @"DEVICE_TYPE_ID");
                int iNAME = GetColIndex(dataTable, @"NAME");
                int iVERSION = GetColIndex(dataTable, @"VERSION");
                int iMANUFACTURER = GetColIndex(dataTable, @"MANUFACTURER");
                int iCOMMENT = GetColIndex(dataTable, @"COMMENT");
                int iORDER_NUMBER = GetColIndex(dataTable, @"ORDER_NUMBER");
                // The loop stops after the first row it handles. With no matching row, the model
                // object keeps its initial values and no channel lists are loaded.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];
                    if (dataRow != null)
                    {
                        // Identifier is set first because the three channel queries below are
                        // keyed by it.
                        m_OnlDeviceModelDO.Properties.Identifier = (Guid)dataRow.ItemArray[iONLINE_DEVICE_MODEL_ID];
                        // These string casts unbox directly, so a NULL NAME, COMMENT, VERSION or
                        // MANUFACTURER arrives as DBNull and throws InvalidCastException.
                        m_OnlDeviceModelDO.Properties.Name = (string)dataRow.ItemArray[iNAME];
                        m_OnlDeviceModelDO.Properties.Comments = (string)dataRow.ItemArray[iCOMMENT];
                        // This unboxes the stored value straight to the enum, which only succeeds
                        // when the column's CLR type is the enum's underlying type.
                        m_OnlDeviceModelDO.Properties.DeviceType = (Zenledor.DomainObjects.DataSourceTypes)dataRow.ItemArray[iDEVICE_TYPE_ID];
                        m_OnlDeviceModelDO.Properties.Version = (string)dataRow.ItemArray[iVERSION];
                        m_OnlDeviceModelDO.Properties.Manufacturer = (string)dataRow.ItemArray[iMANUFACTURER];
                        m_OnlDeviceModelDO.Properties.OrderNumer = (int)dataRow.ItemArray[iORDER_NUMBER];

                        // Vibration channing
                        m_OnlDeviceModelDO.Vibro = GetVibroChannels(m_OnlDeviceModelDO.Properties.Identifier);

                        // Tacho channings
                        m_OnlDeviceModelDO.Tacho = GetTachoChannels(m_OnlDeviceModelDO.Properties.Identifier);

                        // SAU channing
                        m_OnlDeviceModelDO.Sau = GetSauChannels(m_OnlDeviceModelDO.Properties.Identifier);


                        // Only one result is expected
                        break;
                    }
                }
            }
            catch (Exception excp)
            {
                VDEFacade.VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
        }

        #region Private Methods
        /// <summary>
        /// Returns one ChannelConfigDO per vibration channel link of the model, and an empty list
        /// when there are none. Because of the left join, a link row that matches several
        /// point-link rows appears once for each match.
        /// </summary>
        private List<ChannelConfigDO> GetVibroChannels(Guid deviceId)
        {
            List<ChannelConfigDO> retValue = new List<ChannelConfigDO>();
            SqlCommand selectCommand = null;
            try
            {
                // ISNULL with -1 keeps the unmatched side of the left join castable to int. For
                // example, channel 3 with no point link yields ASTD2PointNumber -1.
                string selStr = @"
                    SELECT
	                    TL.CHANNEL_SETTING_ID,TL.POINT_ID,TL.CHANNEL_NUMBER,
	                    ISNULL(PL.ASTD2_POINT_NUMBER, -1) AS ASTD2_POINT_NUMBER
                    FROM TONL_DEV_VIBRO_CH_LINKS TL
                    LEFT JOIN TASTD2_POINT_LINKS PL
	                    ON PL.ONLINE_DEVICE_MODEL_ID = TL.ONLINE_DEVICE_MODEL_ID AND
		                    PL.CHANNEL_SETTING_ID = TL.CHANNEL_SETTING_ID AND
		                    PL.CHANNEL_NUMBER = TL.CHANNEL_NUMBER		
                    WHERE TL.ONLINE_DEVICE_MODEL_ID = @DeviceId";

                selectCommand = new SqlCommand(selStr, m_SQLConnection);
                selectCommand.Parameters.AddWithValue(@"@DeviceId", deviceId);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables[@"Table"];

                // A missing column throws VDSrvException out of this method; with no catch here,
                // DoExecute's handler reports it.
                int iCHANNEL_SETTING_ID = GetColIndex(dataTable, @"CHANNEL_SETTING_ID");
                int iPOINT_ID = GetColIndex(dataTable, @"POINT_ID");
                int iCHANNEL_NUMBER = GetColIndex(dataTable, @"CHANNEL_NUMBER");
                int iPlNumberIndex = GetColIndex(dataTable, @"ASTD2_POINT_NUMBER");
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];

                    // A new object is created for every row and added in the same order the rows
                    // were returned.
                    ChannelConfigDO newItem = new ChannelConfigDO();
                    newItem.PointChannelId = (Guid)dataRow.ItemArray[iCHANNEL_SETTING_ID];
                    newItem.PointId = (Guid)dataRow.ItemArray[iPOINT_ID];
                    newItem.ChannelNumber = (int)dataRow.ItemArray[iCHANNEL_NUMBER];
                    newItem.ASTD2PointNumber = (int)dataRow.ItemArray[iPlNumberIndex];

                    retValue.Add(newItem);
                }
            }
            finally
            {
                // Only the command is disposed; the connection stays open for the remaining
                // channel queries.
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
            return retValue;
        }

        /// <summary>
        /// Works exactly like GetVibroChannels but reads the tacho link table; the same -1 rule
        /// applies for channels without a point link.
        /// </summary>
        private List<ChannelConfigDO> GetTachoChannels(Guid deviceId)
        {
            List<ChannelConfigDO> retValue = new List<ChannelConfigDO>();
            SqlCommand selectCommand = null;
            try
            {
                string selStr = @"
                    SELECT
	                    TL.CHANNEL_SETTING_ID,TL.POINT_ID,TL.CHANNEL_NUMBER,
	                    ISNULL(PL.ASTD2_POINT_NUMBER, -1) AS ASTD2_POINT_NUMBER
                    FROM TONL_DEV_TACHO_CH_LINKS TL
                    LEFT JOIN TASTD2_POINT_LINKS PL
	                    ON PL.ONLINE_DEVICE_MODEL_ID = TL.ONLINE_DEVICE_MODEL_ID AND
		                    PL.CHANNEL_SETTING_ID = TL.CHANNEL_SETTING_ID AND
		                    PL.CHANNEL_NUMBER = TL.CHANNEL_NUMBER		
                    WHERE TL.ONLINE_DEVICE_MODEL_ID = @DeviceId";

                selectCommand = new SqlCommand(selStr, m_SQLConnection);
                selectCommand.Parameters.AddWithValue(@"@DeviceId", deviceId);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables[@"Table"];

                int iCHANNEL_SETTING_ID = GetColIndex(dataTable, @"CHANNEL_SETTING_ID");
                int iPOINT_ID = GetColIndex(dataTable, @"POINT_ID");
                int iCHANNEL_NUMBER = GetColIndex(dataTable, @"CHANNEL_NUMBER");
                int iPlNumberIndex = GetColIndex(dataTable, @"ASTD2_POINT_NUMBER");
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];

                    ChannelConfigDO newItem = new ChannelConfigDO();
                    newItem.PointChannelId = (Guid)dataRow.ItemArray[iCHANNEL_SETTING_ID];
                    newItem.PointId = (Guid)dataRow.ItemArray[iPOINT_ID];
                    newItem.ChannelNumber = (int)dataRow.ItemArray[iCHANNEL_NUMBER];
                    newItem.ASTD2PointNumber = (int)dataRow.ItemArray[iPlNumberIndex];

                    retValue.Add(newItem);
                }
            }
            finally
            {
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
            return retValue;
        }

        /// <summary>
        /// Builds SAU channel configurations, which carry Max and Min limits in addition to the
        /// fields of the other channel types. Rows without a point link get ASTD2PointNumber -1.
        /// </summary>
        private List<SauChannelConfigDO> GetSauChannels(Guid deviceId)
        {
            List<SauChannelConfigDO> retValue = new List<SauChannelConfigDO>();
            SqlCommand selectCommand = null;
            try
            {
                string selStr = @"
                SELECT SCL.*, ISNULL(PL.ASTD2_POINT_NUMBER, -1) AS ASTD2_POINT_NUMBER
                FROM TONL_DEV_SAU_CH_LINKS SCL
                    LEFT JOIN TASTD2_POINT_LINKS PL
	                    ON PL.ONLINE_DEVICE_MODEL_ID = SCL.ONLINE_DEVICE_MODEL_ID AND
		                    PL.CHANNEL_SETTING_ID = SCL.CHANNEL_SETTING_ID AND
		                    PL.CHANNEL_NUMBER = SCL.CHANNEL_NUMBER		
                WHERE SCL.ONLINE_DEVICE_MODEL_ID = @DeviceId";

                selectCommand = new SqlCommand(selStr, m_SQLConnection);
                // The SqlParameter(string, object) constructor infers uniqueidentifier from the
                // Guid, just as AddWithValue does in the other helpers.
                SqlParameter devicIdParam = new SqlParameter(@"@DeviceId", deviceId);
                selectCommand.Parameters.Add(devicIdParam);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables[@"Table"];

                int iCHANNEL_SETTING_ID = GetColIndex(dataTable, @"CHANNEL_SETTING_ID");
                int iPOINT_ID = GetColIndex(dataTable, @"POINT_ID");
                int iCHANNEL_NUMBER = GetColIndex(dataTable, @"CHANNEL_NUMBER");
                // MAX_VALUE and MIN_VALUE reach the result only through SCL.*, so they must exist
                // in the SAU link table itself.
                int iMAX = GetColIndex(dataTable, @"MAX_VALUE");
                int iMIN = GetColIndex(dataTable, @"MIN_VALUE");
                int iASTD2_POINT_NUMBER = GetColIndex(dataTable, @"ASTD2_POINT_NUMBER");

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];

                    SauChannelConfigDO newItem = new SauChannelConfigDO();
                    newItem.PointChannelId = (Guid)dataRow.ItemArray[iCHANNEL_SETTING_ID];
                    newItem.PointId = (Guid)dataRow.ItemArray[iPOINT_ID];
                    newItem.ChannelNumber = (int)dataRow.ItemArray[iCHANNEL_NUMBER];
                    // An unboxing cast to float only succeeds for a SQL real column; a SQL float
                    // column comes back as double and would throw InvalidCastException.
                    newItem.Max = (float)dataRow.ItemArray[iMAX];
                    newItem.Min = (float)dataRow.ItemArray[iMIN];
                    newItem.ASTD2PointNumber = (int)dataRow.ItemArray[iASTD2_POINT_NUMBER];

                    retValue.Add(newItem);
                }
            }
            finally
            {
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
            return retValue;
        }

        /// <summary>
        /// Turns the -1 from IndexOf for an absent column into a VDSrvException carrying the
        /// operation name.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int i = tbl.Columns.IndexOf(ColName);

            if (i == -1)
            {
                throw new VDEFacade.VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                          m_ContextObject.DBName,
                                          m_OperationName,
                                          MessageType.CheckffparameterFailed,
                                          -1, @"GetColIndex", ResourceLoaderStr.GetString(@"InvalidColumn"), ReportType.Error);
            }
            return i;
        }

        #endregion

        #region Implementation of BaseOperation
        /// <summary>
        /// Always returns true, even when no model row matched, so callers cannot use the return
        /// value to detect a missing model.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_OnlDeviceModelDO;
            return true;
        }

        #endregion

        #region Members
        /// <summary>
        /// The Guid.Empty initializer is always overwritten by the constructor.
        /// </summary>
        private readonly Guid m_OnlineDevModelId = Guid.Empty;
        /// <summary>
        /// Created once per operation and filled in place by DoExecute; a second DoExecute call
        /// overwrites the same instance rather than creating a new one.
        /// </summary>
        private readonly OnLineDeviceModelDO m_OnlDeviceModelDO = new OnLineDeviceModelDO();
        #endregion
    }
}
