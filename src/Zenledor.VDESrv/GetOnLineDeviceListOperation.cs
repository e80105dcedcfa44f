/*
 * Loads the online devices registered for one machine from SQL Server and returns them as an array
 * of OnLineDeviceDO. The constructor stores the machine id and sets the read and blocking
 * settings. DoExecute runs one parameterized query that joins devices to their models and device
 * types, looks up every column index by name, and builds one domain object per row. GetResult then
 * returns that array. Until DoExecute has filled it, the array is empty and GetResult returns
 * false; any failure in DoExecute is reported and rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Operation for reading a structure; the base class drives it through DoExecute and GetResult.
    /// </summary>
    internal class GetOnLineDeviceListOperation : BaseOperation
    {
        #region Constructor

        /// <summary>
        /// Only stores the machine id and sets the operation's flags; no database work happens
        /// until DoExecute runs on m_SQLConnection.
        /// </summary>
        public GetOnLineDeviceListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid MachineId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetOnLineDeviceListOperation");
            m_MachineId = MachineId;

            m_OperationAction = OperationActionType.StructRead;
            // Set blocking parameters
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            // DoExecute uses m_SQLConnection, so this operation is flagged as needing SQL.
            m_UseSQL = true;
        }
        #endregion

        public override void DoExecute()
        {
            SqlCommand selectCommand = null;
            try
            {
                // ISNULL turns a missing DNS name into "" and missing ports into -1, so the later
                // ToString and int casts never see DBNull for those three columns. The inner joins
                // drop any device whose model or device type row is missing.
                string selStr = "SELECT  TONLINE_DEVICES.ONLINE_DEVICE_ID, \r\n" +
                "                          TONLINE_DEVICES.SERIAL_NUMBER, \r\n" +
                "                          TONLINE_DEVICES.PORT, \r\n" +
                "                          TONLINE_DEVICES.LOGICAL_NUMBER, \r\n" +
                "                          TONLINE_DEVICES.SPEED, \r\n" +
                "                          TONLINE_DEVICES.ADDRESS, \r\n" +
                "                          TONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_ID, \r\n" +
                "                          TONLINE_DEVICE_MODELS.ORDER_NUMBER, \r\n" +
                "                          ISNULL(TONLINE_DEVICES.DNS_NAME, '') AS DNS_NAME, \r\n" +
                "                          ISNULL(TONLINE_DEVICES.TCP_PORT, - 1) AS TCP_PORT, \r\n" +
                "                          ISNULL(TONLINE_DEVICES.FTP_PORT, - 1) AS FTP_PORT, \r\n" +
                "                          TDEVICE_TYPES.GROUP_TYPE_ID\r\n" +
                "                 FROM     TONLINE_DEVICES WITH (NOLOCK) INNER JOIN\r\n" +
                "                          TONLINE_DEVICE_MODELS WITH (NOLOCK) ON \r\n" +
                "                          TONLINE_DEVICES.ONLINE_DEVICE_MODEL_ID = TONLINE_DEVICE_MODELS.ONLINE_DEVICE_MODEL_ID INNER JOIN\r\n" +
                "                          TDEVICE_TYPES ON TONLINE_DEVICE_MODELS.DEVICE_TYPE_ID = TDEVICE_TYPES.DEVICE_TYPE_ID\r\n" +
                "                 WHERE    (TONLINE_DEVICES.MACHINE_ID = @MachineId)";
                selectCommand = new SqlCommand(selStr, m_SQLConnection);
                // AddWithValue infers the SQL type from the Guid, so the parameter is sent as a
                // uniqueidentifier.
                selectCommand.Parameters.AddWithValue("MachineId", m_MachineId);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                // A DataAdapter with default table mapping names the first result set "Table".
                DataTable dataTable = dataSet.Tables[@"Table"];

                // Indices are resolved by name once, before the row loop, so the order of columns
                // in the SELECT does not matter; a missing column throws VDSrvException here.
                int iONLINE_DEVICE_ID = GetColIndex(dataTable, @"ONLINE_DEVICE_ID");
                int iSERIAL_NUMBER = GetColIndex(dataTable, @"SERIAL_NUMBER");
                int iPORT = GetColIndex(dataTable, @"PORT");
                int iSPEED = GetColIndex(dataTable, @"SPEED");
                int iADDRESS = GetColIndex(dataTable, @"ADDRESS");
                int iDNS_NAME = GetColIndex(dataTable, @"DNS_NAME");
                int iTCP_PORT = GetColIndex(dataTable, @"TCP_PORT");
                int iFTP_PORT = GetColIndex(dataTable, @"FTP_PORT");
                int iONLINE_DEVICE_MODEL_ID = GetColIndex(dataTable, @"ONLINE_DEVICE_MODEL_ID");
                int iORDER_NUMBER = GetColIndex(dataTable, @"ORDER_NUMBER");
                int iLOGICAL_NUMBER = GetColIndex(dataTable, @"LOGICAL_NUMBER");
                int iGROUP_TYPE_ID = GetColIndex(dataTable, @"GROUP_TYPE_ID");

                // Sized to the row count, so zero matching devices leaves an empty array and
                // GetResult returns false.
                m_OnLineDevices = new OnLineDeviceDO[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];
                    if (dataRow != null)
                    {
                        // The device's group is read from GROUP_TYPE_ID, converted to a
                        // DeviceGroups value and passed to the constructor before any property is
                        // set.
                        m_OnLineDevices[i] = new
                        OnLineDeviceDO((Zenledor.DomainObjects.DeviceGroups)(Zenledor.DomainObjects.EnumerationConverter.ConvertToEnumValue(typeof(Zenledor.DomainObjects.DeviceGroups), (int)dataRow.ItemArray[iGROUP_TYPE_ID])));

                        // These are direct unboxing casts, so each column's CLR type must match
                        // exactly: a uniqueidentifier becomes a Guid and an int becomes an int,
                        // while a smallint column would throw InvalidCastException.
                        m_OnLineDevices[i].Properties.Identifier = (Guid)dataRow.ItemArray[iONLINE_DEVICE_ID];
                        m_OnLineDevices[i].Properties.SerialNumber = (string)dataRow.ItemArray[iSERIAL_NUMBER];
                        m_OnLineDevices[i].Properties.Port = (int)dataRow.ItemArray[iPORT];
                        m_OnLineDevices[i].Properties.BaudRate = (int)dataRow.ItemArray[iSPEED];
                        m_OnLineDevices[i].Properties.Address = (int)dataRow.ItemArray[iADDRESS];

                        m_OnLineDevices[i].OnLineDeviceModelId = (Guid)dataRow.ItemArray[iONLINE_DEVICE_MODEL_ID];
                        m_OnLineDevices[i].Properties.OrderNumer = (int)dataRow.ItemArray[iORDER_NUMBER];

                        m_OnLineDevices[i].Properties.LogicalNumber = (int)dataRow.ItemArray[iLOGICAL_NUMBER];

                        // Only an ExtendedOnlineDevice receives the network fields. For example, a
                        // device with no DNS name and a NULL TCP port gets DNS_Name "" and
                        // TCP_Port -1.
                        if (m_OnLineDevices[i].Properties is Zenledor.DomainObjects.ExtendedOnlineDevice)
                        {
                            Zenledor.DomainObjects.ExtendedOnlineDevice oItem =
                                m_OnLineDevices[i].Properties as Zenledor.DomainObjects.ExtendedOnlineDevice;

                            oItem.DNS_Name = dataRow.ItemArray[iDNS_NAME].ToString();
                            oItem.TCP_Port = (int)dataRow.ItemArray[iTCP_PORT];
                            oItem.FTP_Port = (int)dataRow.ItemArray[iFTP_PORT];
                        }

                        // Called after every assignment, so the flag is cleared for the loaded
                        // values rather than left set by them.
                        m_OnLineDevices[i].Properties.ResetChangeFlag();
                    }
                }
            }
            catch (Exception excp)
            {
                // The exception is logged with the client name and database name, then rethrown
                // with `throw;` so the caller still sees the original stack trace.
                VDEFacade.VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Runs on both success and failure, so the command is released even when Fill or a
                // cast throws.
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
        }

        #region Private Methods
        /// <summary>
        /// Converts the -1 that DataColumnCollection.IndexOf returns for an unknown name into a
        /// VDSrvException of type CheckffparameterFailed.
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
        /// Result is always assigned, even when the array is empty; the return value is true only
        /// when at least one device was loaded.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_OnLineDevices;
            if (m_OnLineDevices.Length == 0)
                return false;
            else
                return true;
        }

        #endregion

        #region Members
        private readonly Guid m_MachineId;
        /// <summary>
        /// Starts as an empty array rather than null, so GetResult works even if DoExecute never
        /// ran or threw before this field was replaced.
        /// </summary>
        private OnLineDeviceDO[] m_OnLineDevices = new OnLineDeviceDO[0];
        #endregion

    }
}
