/*
 * Loads the online device models linked to one machine model setting id into an array of
 * OnLineDeviceModelDO, each with its vibro, tacho and SAU channel links. The constructor marks the
 * operation as a structure read with its block state and rights and sets m_UseSQL. DoExecute runs
 * one join on m_SQLConnection, then for every device row runs three more queries on the same
 * connection, one per channel kind. GetResult hands back the array and reports false when
 * DoExecute threw or has not run. All column lookups go through GetColIndex, which throws a
 * VDSrvException when a named column is absent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDESrv;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Zenledor.VDESrv
{
    class GetOnLineDeviceModelListOperation : BaseOperation
    {
        /// <summary>
        /// Output of DoExecute. It stays null until a run succeeds and is set back to null when
        /// DoExecute throws, and GetResult reads null as failure.
        /// </summary>
        OnLineDeviceModelDO[] m_arrDevices = null;
        readonly Guid m_MachineModelId = Guid.Empty;

        public GetOnLineDeviceModelListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineModelId)
            : base(parentOperation, contextObject)
        {
            // The same name is passed into the VDSrvException that GetColIndex throws.
            m_OperationName = ResourceLoaderStr.GetString("GetOnLineDeviceModelListOperation");
            m_MachineModelId = machineModelId;

            // Declares a structure read on the current handler, with block state
            // BlockForStructRead and rights S, and sets m_UseSQL; every query in this class runs
            // through m_SQLConnection.
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            // Returns one row per link row whose MACHINE_MODEL_SETTING_ID matches. A device linked
            // twice therefore appears twice. NOLOCK lets the read skip shared locks, so rows from
            // uncommitted transactions can be returned.
            using (SqlCommand sqlCommand = new SqlCommand(
                @"SELECT * FROM
                            TONL_DEV_MODEL_MM_SETTING_LINKS(NOLOCK) l,
                            TONLINE_DEVICE_MODELS(NOLOCK) dev
                        WHERE l.MACHINE_MODEL_SETTING_ID = @MachineId AND
                        l.ONLINE_DEVICE_MODEL_ID = dev.ONLINE_DEVICE_MODEL_ID",
                m_SQLConnection))
            {
                SqlParameter param = new SqlParameter("@MachineId", m_MachineModelId);
                sqlCommand.Parameters.Add(param);

                try
                {
                    DataSet tDataSet = new DataSet();
                    SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand);
                    // Fill names the first result set "Table", which the lookup on the next line
                    // depends on.
                    dataAdapter.Fill(tDataSet);

                    DataTable tDataTable = tDataSet.Tables["Table"];
                    // Every column is checked before any row is read, so a missing column fails
                    // the whole operation through the catch below.
                    int colOnlineModelId = GetColIndex(tDataTable, "ONLINE_DEVICE_MODEL_ID");
                    int colDeviceType = GetColIndex(tDataTable, "DEVICE_TYPE_ID");
                    int colName = GetColIndex(tDataTable, "NAME");
                    int colVersion = GetColIndex(tDataTable, "VERSION");
                    int colManufacturer = GetColIndex(tDataTable, "MANUFACTURER");
                    int colComment = GetColIndex(tDataTable, "COMMENT");
                    int colOrder = GetColIndex(tDataTable, "ORDER_NUMBER");

                    // The array is sized to the row count. Zero matching rows give an empty array
                    // rather than null, so GetResult still returns true.
                    m_arrDevices = new OnLineDeviceModelDO[tDataTable.Rows.Count];

                    for (int rowCount = 0; rowCount < tDataTable.Rows.Count; rowCount++)
                    {
                        DataRow row = tDataTable.Rows[rowCount];

                        // A null row would leave its slot in the array null.
                        if (row != null)
                        {
                            m_arrDevices[rowCount] = new OnLineDeviceModelDO();
                            // These casts unbox directly. A DBNull value, such as a NULL COMMENT,
                            // throws InvalidCastException, which is reported and rethrown below.
                            m_arrDevices[rowCount].Properties.Identifier = (Guid)row.ItemArray[colOnlineModelId];
                            m_arrDevices[rowCount].Properties.Name = (string)row.ItemArray[colName];
                            m_arrDevices[rowCount].Properties.Comments = (string)row.ItemArray[colComment];
                            // Unboxing to the enum succeeds only when the column's CLR type
                            // matches the enum's underlying type.
                            m_arrDevices[rowCount].Properties.DeviceType = (DataSourceTypes)row.ItemArray[colDeviceType];
                            m_arrDevices[rowCount].Properties.Version = (string)row.ItemArray[colVersion];
                            m_arrDevices[rowCount].Properties.Manufacturer = (string)row.ItemArray[colManufacturer];
                            m_arrDevices[rowCount].Properties.OrderNumer = (int)row.ItemArray[colOrder];
                            // Each device costs three more queries. With 4 devices the operation
                            // issues 1 + 3×4 = 13 queries in total.
                            m_arrDevices[rowCount].Vibro = GetVibroChannels(m_arrDevices[rowCount].Properties.Identifier);
                            m_arrDevices[rowCount].Tacho = GetTachoChannels(m_arrDevices[rowCount].Properties.Identifier);
                            m_arrDevices[rowCount].Sau = GetSauChannels(m_arrDevices[rowCount].Properties.Identifier);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Channel queries run inside this try, so their failures land here too. The
                    // error is logged with the client and database names, the partial array is
                    // dropped, and the original exception is rethrown to the caller.
                    VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                    m_arrDevices = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Result is null and the return value false both before a run and after a failed run.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_arrDevices;
            return m_arrDevices != null;
        }

        /// <summary>
        /// Reads vibro channel links for one device and left-joins them to ASTD2 point links on
        /// device, channel setting and channel number. ISNULL turns a missing ASTD2 match into -1.
        /// The method has no catch of its own, so errors reach DoExecute's handler.
        /// </summary>
        List<ChannelConfigDO> GetVibroChannels(Guid deviceId)
        {
            List<ChannelConfigDO> lVibroChannels = new List<ChannelConfigDO>();
            using (SqlCommand sqlCommand = new SqlCommand(
                @"
                    SELECT
	                    TL.CHANNEL_SETTING_ID,TL.POINT_ID,TL.CHANNEL_NUMBER,
	                    ISNULL(PL.ASTD2_POINT_NUMBER, -1) AS ASTD2_POINT_NUMBER
                    FROM TONL_DEV_VIBRO_CH_LINKS TL
                    LEFT JOIN TASTD2_POINT_LINKS PL
	                    ON PL.ONLINE_DEVICE_MODEL_ID = TL.ONLINE_DEVICE_MODEL_ID AND
		                    PL.CHANNEL_SETTING_ID = TL.CHANNEL_SETTING_ID AND
		                    PL.CHANNEL_NUMBER = TL.CHANNEL_NUMBER		
                    WHERE TL.ONLINE_DEVICE_MODEL_ID = @DeviceId",
                m_SQLConnection))
            {
                // AddWithValue infers uniqueidentifier from the Guid argument.
                sqlCommand.Parameters.AddWithValue("@DeviceId", deviceId);

                DataSet tDataSet = new DataSet();
                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand);
                dataAdapter.Fill(tDataSet);

                DataTable tDataTable = tDataSet.Tables["Table"];
                int colChannelSettingId = GetColIndex(tDataTable, "CHANNEL_SETTING_ID");
                int colPointID = GetColIndex(tDataTable, "POINT_ID");
                int colChannelNumber = GetColIndex(tDataTable, "CHANNEL_NUMBER");
                int colAstd2PointNumber = GetColIndex(tDataTable, "ASTD2_POINT_NUMBER");

                for (int rowCount = 0; rowCount < tDataTable.Rows.Count; rowCount++)
                {
                    DataRow row = tDataTable.Rows[rowCount];

                    if (row != null)
                    {
                        ChannelConfigDO vibroChannelDO = new ChannelConfigDO();
                        vibroChannelDO.PointChannelId = (Guid)row.ItemArray[colChannelSettingId];
                        vibroChannelDO.PointId = (Guid)row.ItemArray[colPointID];
                        vibroChannelDO.ChannelNumber = (int)row.ItemArray[colChannelNumber];
                        // A value of -1 means no ASTD2 point link row matched this channel.
                        vibroChannelDO.ASTD2PointNumber = (int)row.ItemArray[colAstd2PointNumber];
                        lVibroChannels.Add(vibroChannelDO);
                    }
                }
            }
            return lVibroChannels;
        }

        /// <summary>
        /// Same shape as GetVibroChannels but reads TONL_DEV_TACHO_CH_LINKS, and it returns the
        /// same ChannelConfigDO type.
        /// </summary>
        List<ChannelConfigDO> GetTachoChannels(Guid deviceId)
        {
            List<ChannelConfigDO> lTachoChannels = new List<ChannelConfigDO>();
            using (SqlCommand sqlCommand = new SqlCommand(
                @"
                    SELECT
	                    TL.CHANNEL_SETTING_ID,TL.POINT_ID,TL.CHANNEL_NUMBER,
	                    ISNULL(PL.ASTD2_POINT_NUMBER, -1) AS ASTD2_POINT_NUMBER
                    FROM TONL_DEV_TACHO_CH_LINKS TL
                    LEFT JOIN TASTD2_POINT_LINKS PL
	                    ON PL.ONLINE_DEVICE_MODEL_ID = TL.ONLINE_DEVICE_MODEL_ID AND
		                    PL.CHANNEL_SETTING_ID = TL.CHANNEL_SETTING_ID AND
		                    PL.CHANNEL_NUMBER = TL.CHANNEL_NUMBER		
                    WHERE TL.ONLINE_DEVICE_MODEL_ID = @DeviceId",
                m_SQLConnection))
            {
                sqlCommand.Parameters.AddWithValue("@DeviceId", deviceId);

                DataSet tDataSet = new DataSet();
                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand);
                dataAdapter.Fill(tDataSet);

                DataTable tDataTable = tDataSet.Tables["Table"];
                int colChannelSettingId = GetColIndex(tDataTable, "CHANNEL_SETTING_ID");
                int colPointID = GetColIndex(tDataTable, "POINT_ID");
                int colChannelNumber = GetColIndex(tDataTable, "CHANNEL_NUMBER");
                int colAstd2PointNumber = GetColIndex(tDataTable, "ASTD2_POINT_NUMBER");

                for (int rowCount = 0; rowCount < tDataTable.Rows.Count; rowCount++)
                {
                    DataRow row = tDataTable.Rows[rowCount];

                    if (row != null)
                    {
                        ChannelConfigDO tachoChannelDO = new ChannelConfigDO();
                        tachoChannelDO.PointChannelId = (Guid)row.ItemArray[colChannelSettingId];
                        tachoChannelDO.PointId = (Guid)row.ItemArray[colPointID];
                        tachoChannelDO.ChannelNumber = (int)row.ItemArray[colChannelNumber];
                        tachoChannelDO.ASTD2PointNumber = (int)row.ItemArray[colAstd2PointNumber];
                        lTachoChannels.Add(tachoChannelDO);
                    }
                }
            }
            return lTachoChannels;
        }

        /// <summary>
        /// SCL.* brings every column of the SAU link table, including MAX_VALUE and MIN_VALUE,
        /// which the vibro and tacho queries do not select.
        /// </summary>
        List<SauChannelConfigDO> GetSauChannels(Guid deviceId)
        {
            List<SauChannelConfigDO> lSauChannels = new List<SauChannelConfigDO>();
            using (SqlCommand sqlCommand = new SqlCommand(
                @"
                    SELECT 
                        SCL.*,
                        ISNULL(PL.ASTD2_POINT_NUMBER, -1) AS ASTD2_POINT_NUMBER
                    FROM TONL_DEV_SAU_CH_LINKS SCL
                    LEFT JOIN TASTD2_POINT_LINKS PL
	                    ON PL.ONLINE_DEVICE_MODEL_ID = SCL.ONLINE_DEVICE_MODEL_ID AND
		                    PL.CHANNEL_SETTING_ID = SCL.CHANNEL_SETTING_ID AND
		                    PL.CHANNEL_NUMBER = SCL.CHANNEL_NUMBER		
                    WHERE SCL.ONLINE_DEVICE_MODEL_ID = @DeviceId",
                m_SQLConnection))
            {
                SqlParameter param = new SqlParameter("@DeviceId", deviceId);
                sqlCommand.Parameters.Add(param);

                DataSet tDataSet = new DataSet();
                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCommand);
                dataAdapter.Fill(tDataSet);

                DataTable tDataTable = tDataSet.Tables["Table"];
                int colChannelSettingId = GetColIndex(tDataTable, "CHANNEL_SETTING_ID");
                int colPointID = GetColIndex(tDataTable, "POINT_ID");
                int colChannelNumber = GetColIndex(tDataTable, "CHANNEL_NUMBER");
                int colMax = GetColIndex(tDataTable, "MAX_VALUE");
                int colMin = GetColIndex(tDataTable, "MIN_VALUE");
                int colAstd2PointNumber = GetColIndex(tDataTable, "ASTD2_POINT_NUMBER");

                for (int rowCount = 0; rowCount < tDataTable.Rows.Count; rowCount++)
                {
                    DataRow row = tDataTable.Rows[rowCount];

                    if (row != null)
                    {
                        SauChannelConfigDO sauChannelDO = new SauChannelConfigDO();
                        sauChannelDO.PointChannelId = (Guid)row.ItemArray[colChannelSettingId];
                        sauChannelDO.PointId = (Guid)row.ItemArray[colPointID];
                        sauChannelDO.ChannelNumber = (int)row.ItemArray[colChannelNumber];
                        // Unboxing to float requires a SQL real column. A SQL float column comes
                        // back as double and this cast throws.
                        sauChannelDO.Max = (float)row.ItemArray[colMax];
                        sauChannelDO.Min = (float)row.ItemArray[colMin];
                        sauChannelDO.ASTD2PointNumber = (int)row.ItemArray[colAstd2PointNumber];
                        lSauChannels.Add(sauChannelDO);
                    }
                }
            }
            return lSauChannels;
        }

        /// <summary>
        /// Unlike GetOperationBase.GetColumnIndex, this never returns -1. A missing column raises a
        /// VDSrvException carrying the client, database and operation names, error code -1 and a
        /// file report type.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int result = tbl.Columns.IndexOf(ColName);
            if (result == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
                    MessageType.Error, -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.File);
            }
            return result;
        }
    }
}
