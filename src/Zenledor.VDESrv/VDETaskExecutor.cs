/*
 * Runs one scheduled pass over a database. It reads which machines own online devices and opens
 * the database on the remote scheduler interface. For each machine it then connects in real time,
 * checks every reported device configuration against the model stored in SQL, and requests an
 * inspection only when all of them match. ExecuteTask owns both the SQL connection and the remote
 * interface and passes them down, so the helpers run only while both are open. Every remote call
 * is a Begin... call followed by WaitForOperationCompleted, which polls until the operation
 * finishes and hands back its result and error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using unitTypes = Zenledor.DomainObjects.UnitTypes;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Represents helper class for executing task.
    /// </summary>
    internal sealed class VDETaskExecutor
    {
        /// <summary>
        /// Executes task.
        /// </summary>
        /// <param name="DBName">Database name.</param>
        /// <returns>True if not exists errors, otherwise - false.</returns>
        public static bool ExecuteTask(string DBName)
        {
            // bDone turns true once at least one machine completes without an exception, or when
            // there are no machines to process. For example, three machines where two throw and
            // one completes still yield true, while any failure outside the per-machine loop
            // resets it to false.
            bool bDone = false;
            CommonConnectivityType remoteInterface = null;
            SqlConnection connection = null;

            try
            {
                // The connection and the machine list are obtained before the remote interface
                // exists, so a SQL failure here reaches the outer catch with remoteInterface still
                // null.
                connection = SQLConnector.SQLConnect(DBName);

                Dictionary<Guid, string> machines;
                GetMachinesWithOnlineDevices(connection, out machines);

                RemoteInterfacesImplManager remoteInterfaceManager = new RemoteInterfacesImplManager();
                remoteInterfaceManager.InternalConnectToServer();
                // The interface is obtained even when no machines are found, and it is disposed in
                // the outer finally in every case.
                remoteInterface = remoteInterfaceManager.GetOperationObjectForScheduller();

                if (machines.Count > 0)
                {
                    Exception ex = null;
                    try
                    {
                        // The database is opened remotely only when there is work to do. An error
                        // from opening is rethrown, so the outer catch reports it and the method
                        // returns false.
                        remoteInterface.BeginOpenDB(DBName);
                        WaitForOperationCompleted(remoteInterface, out ex);
                        if (ex != null)
                        {
                            throw ex;
                        }

                        // Each machine is handled on its own: an exception from one machine is
                        // reported and the loop moves on, so one failing machine does not stop the
                        // rest.
                        foreach (KeyValuePair<Guid, string> machine in machines)
                        {
                            try
                            {
                                ConnectForOnlineDevicesOfMachine(DBName, remoteInterface, machine.Key, machine.Value, connection);
                                bDone = true;
                            }
                            catch(VDException exc)
                            {
                                VDException.Report(exc);
                            }
                            catch (Exception exc)
                            {
                                VDException.Report(new VDException(exc));
                            }
                        }
                    }
                    finally
                    {
                        // ex is still non-null only when opening failed, so the database is closed
                        // only if it was opened. An error reported by the close lands in ex and is
                        // not rethrown.
                        if (ex == null)
                        {
                            remoteInterface.BeginCloseDB();
                            WaitForOperationCompleted(remoteInterface, out ex);
                        }
                    }
                }
                else
                {
                    // With no machines the run counts as successful, but a warning record built
                    // from resource strings, with error code -1, is written to the event log.
                    VDSrvException sex = new VDSrvException(
                        ResourceLoaderStr.GetString("SchedulerUser"),
                        DBName,
                        ResourceLoaderStr.GetString("SchedulerNotExistsOnlineDevicesInDBOperationName"),
                        MessageType.Warning,
                        -1,
                        ResourceLoaderStr.GetString("SchedulerNotExistsOnlineDevicesInDBSource"),
                        ResourceLoaderStr.GetString("SchedulerNotExistsOnlineDevicesInDBMessage"),
                        ResourceLoaderStr.GetString("SchedulerNotExistsOnlineDevicesInDBReason"),
                        ResourceLoaderStr.GetString("SchedulerNotExistsOnlineDevicesInDBRecomendation"),
                        ReportType.EventLog,
                        DetailType.Line);
                    VDException.Report(sex);
                    bDone = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-machine loop, including SQL errors and a failed
                // remote open, is wrapped, set to report to the event log, and reported here.
                VDSrvException vdex = new VDSrvException(ex);
                vdex.ReportType = ReportType.EventLog;
                VDException.Report(vdex);

                bDone = false;
            }
            finally
            {
                if (connection != null)
                {
                    // The connection's database context is switched back to master before it is
                    // closed and disposed.
                    connection.ChangeDatabase("master");
                    connection.Close();
                    connection.Dispose();
                }

                if (remoteInterface != null)
                {
                    remoteInterface.Dispose();
                }
            }

            return bDone;
        }

        /// <summary>
        /// Connects for online devices of machine.
        /// </summary>
        /// <param name="DBName">Database name.</param>
        /// <param name="remoteInterface">Remote interface for VDEDataArrayFilesManager.</param>
        /// <param name="machineID">Machine identifier.</param>
        /// <param name="machineName">Machine name.</param>
        /// <param name="connection">SQL connection.</param>
        private static void ConnectForOnlineDevicesOfMachine(
            string DBName,
            CommonConnectivityType remoteInterface,
            Guid machineID,
            string machineName,
            SqlConnection connection)
        {
            Exception ex;
            try
            {
                // The disconnect in the finally block runs even if this connect call throws.
                remoteInterface.BeginRTConnect(machineID);

                // The result's values are inspected below as either an Exception or a
                // DeviceConfiguration_DO. No result, or a result of another type, counts as a
                // failed machine connection. The error returned by this wait is not checked; only
                // the result is.
                SortedDictionary<Guid, object> machineStatus = WaitForOperationCompleted(remoteInterface, out ex) as SortedDictionary<Guid, object>;
                if (machineStatus == null)
                {
                    string message = string.Format(ResourceLoaderStr.GetString("SchedulerConnectError"), machineName);

                    // machineName is the formatted machine path built in
                    // GetMachinesWithOnlineDevices.
                    throw new VDSrvException(ResourceLoaderStr.GetString("Scheduler"), DBName, ResourceLoaderStr.GetString("OperationScheduler"), MessageType.Error, -1, ResourceLoaderStr.GetString("OperationScheduler"), message, ReportType.EventLog);
                }

                // Проверяем статус подключения каждого online-device машины
                foreach (object deviceStatus in machineStatus.Values)
                {
                    // A device that failed to connect is reported but does not stop the machine.
                    // The configuration loop below skips that device because its value is not a
                    // configuration.
                    Exception deviceException = deviceStatus as Exception;
                    if (deviceException != null)
                    {
                        VDSrvException sex = new VDSrvException(deviceException);
                        sex.ReportType = ReportType.EventLog;
                        VDException.Report(sex);
                    }
                }

                // The flag starts true, so a machine whose result holds no configurations goes
                // straight to the inspection request with the OnlineVibro source.
                bool numberOfDevicesCorrect = true;
                List<string> configErrors = new List<string>();
                // The reference units table is fetched once and shared by every comparison for
                // this machine.
                RefTableUnits units = remoteInterface.GetRefTable().UnitsTables;

                // Each configured device overwrites inspectionsSrc, so the single inspection
                // request uses the source of the last configured device in the SortedDictionary's
                // key order.
                InspectionsSource inspectionsSrc = InspectionsSource.OnlineVibro;

                foreach (KeyValuePair<Guid, object> KVP in machineStatus)
                {
                    DeviceConfiguration_DO deviceConfig = KVP.Value as DeviceConfiguration_DO;
                    if (deviceConfig != null)
                    {
                        #region SQL
                        SqlCommand command = null;

                        Guid modelID;
                        string deviceName;
                        int deviceType;

                        try
                        {
                            // Looks up the model ID, model name and device type for the device ID.
                            // Rows[0] throws if the device has no row, which ends the whole
                            // machine with an exception.
                            command = new SqlCommand(@"
                                        SELECT OD.ONLINE_DEVICE_MODEL_ID, ODM.NAME, ODM.DEVICE_TYPE_ID
                                        FROM TONLINE_DEVICES OD
                                        INNER JOIN TONLINE_DEVICE_MODELS ODM ON
                                            ODM.ONLINE_DEVICE_MODEL_ID = OD.ONLINE_DEVICE_MODEL_ID
                                        WHERE ONLINE_DEVICE_ID =  @ID", connection);
                            command.Parameters.AddWithValue("@ID", KVP.Key);

                            SqlDataAdapter adapter = new SqlDataAdapter(command);
                            DataSet set = new DataSet();

                            adapter.Fill(set);

                            DataRow row = set.Tables[0].Rows[0];
                            modelID = (Guid)row["ONLINE_DEVICE_MODEL_ID"];
                            deviceName = row["NAME"].ToString();
                            deviceType = (int)row["DEVICE_TYPE_ID"];
                        }
                        finally
                        {
                            if (command != null)
                            {
                                command.Dispose();
                            }
                        }
                        #endregion

                        // Device type 13 selects the TachoAU inspection source; every other type
                        // selects OnlineVibro.
                        inspectionsSrc = deviceType == 13 ? InspectionsSource.TachoAU : InspectionsSource.OnlineVibro;

                        // The server-side model is compared with the device's own configuration,
                        // while CompareConfigs reads the model's channel settings from SQL using
                        // modelID.
                        OnLineDeviceModelDO dbDeviceModel = remoteInterface.GetOnLineDeviceModel(modelID);

                        bool deviceCorrectlyDefined = CompareConfigs(KVP.Key, modelID, deviceConfig, dbDeviceModel, connection, units);
                        // Once any device mismatches, &= keeps the flag false. The loop still
                        // checks the remaining devices, so every mismatched name is collected.
                        numberOfDevicesCorrect &= deviceCorrectlyDefined;

                        if (!deviceCorrectlyDefined)
                        {
                            configErrors.Add(deviceName);
                        }
                    }
                }

                if (numberOfDevicesCorrect)
                {
                    // One inspection request covers the whole machine, and it is made only when
                    // every configured device matched.
                    remoteInterface.BeginRTGetInspection(inspectionsSrc);
                    WaitForOperationCompleted(remoteInterface, out ex);
                    if (ex != null)
                    {
                        throw new VDSrvException(ex);
                    }
                }
                else
                {
                    // On any mismatch no inspection is requested. One error record per mismatched
                    // device is written, using the resource text formatted with the device name.
                    // The method then returns normally, so ExecuteTask still counts the machine as
                    // done.
                    string message = ResourceLoaderStr.GetString("SchedulerTaskWrongDeviceConfig");
                    foreach (string deviceName in configErrors)
                    {
                        WriteEventLogRecord(DBName, string.Format(message, deviceName), MessageType.Error);
                    }
                }
            }
            finally
            {
                try
                {
                    // Disconnect always runs, and any error from it is swallowed, so it cannot
                    // replace an exception already leaving the try block.
                    remoteInterface.BeginRTDisconnect();
                    WaitForOperationCompleted(remoteInterface, out ex);
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// Gets machines with online devices.
        /// </summary>
        /// <param name="connection">SQL connection.</param>
        /// <param name="machines">Composit list of machines.</param>
        private static void GetMachinesWithOnlineDevices(SqlConnection connection, out Dictionary<Guid, string> machines)
        {
            machines = new Dictionary<Guid, string>();

            SqlCommand command = null;
            SqlDataAdapter adapter = null;
            DataSet set = null;

            try
            {
                // DISTINCT yields each machine that has online devices once. The inner joins drop
                // machines missing a shop, plant or organization. ORDER BY sorts by organization,
                // plant, shop and machine order.
                command = new SqlCommand(@"
                    SELECT
                        OD.MACHINE_ID, M.NAME AS MACHINE_NAME, S.NAME AS SHOP_NAME,
                        P.NAME AS PLANT_NAME, O.NAME AS ORG_NAME
                    FROM
                    (SELECT DISTINCT(MACHINE_ID) MACHINE_ID FROM TONLINE_DEVICES) OD
                    INNER JOIN TMACHINES M ON M.MACHINE_ID = OD.MACHINE_ID
                    INNER JOIN TSHOPS S ON S.SHOP_ID = M.SHOP_ID
                    INNER JOIN TPLANTS P ON P.PLANT_ID = S.PLANT_ID
                    INNER JOIN TORGANIZATIONS O ON O.ORGANIZATION_ID = P.ORGANIZATION_ID
                    ORDER BY O.ORDER_NUMBER, P.ORDER_NUMBER, S.ORDER_NUMBER, M.ORDER_ID", connection);
                adapter = new SqlDataAdapter(command);
                set = new DataSet();
                adapter.Fill(set);

                foreach (DataRow row in set.Tables[0].Rows)
                {
                    // The resource format string receives four arguments in this order: machine,
                    // shop, plant and organization name.
                    string machinePath = string.Format(ResourceLoaderStr.GetString("SchedulerMachinePath"), 
                        row["MACHINE_NAME"], 
                        row["SHOP_NAME"], 
                        row["PLANT_NAME"], 
                        row["ORG_NAME"]);
                    // Dictionary.Add throws ArgumentException on a repeated machine ID, which the
                    // outer catch in ExecuteTask reports as a failed run.
                    machines.Add((Guid)row["MACHINE_ID"], machinePath);
                }
            }
            finally
            {
                // The data set, adapter and command are disposed even when Fill throws.
                if (set != null)
                {
                    set.Dispose();
                }
                if (adapter != null)
                {
                    adapter.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Compares configurations.
        /// </summary>
        /// <param name="deviceID">Device identifier.</param>
        /// <param name="modelID">Model identifier.</param>
        /// <param name="deviceConfiguration">Device configuretion.</param>
        /// <param name="dbDeviceModel">DeviceModel object represents online device model from database.</param>
        /// <param name="connection">SQL connection.</param>
        /// <param name="units">RefTable units.</param>
        /// <returns>True if configuratins has been correctly compared, otherwise - false.</returns>
        static bool CompareConfigs(Guid deviceID, Guid modelID, DeviceConfiguration_DO deviceConfiguration, OnLineDeviceModelDO dbDeviceModel, SqlConnection connection, RefTableUnits units)
        {
            bool bCompared = true;

            // The device's configuration data is parsed once, and its properties and model are
            // read from that parser.
            DeviceConfigXMLParser DCP = new DeviceConfigXMLParser(deviceConfiguration.DeviceConfigurationData);

            RTOnlineDevice_DO xmlOnlineDevice_old = new RTOnlineDevice_DO();
            xmlOnlineDevice_old.Properties = DCP.LoadDeviceProperties(deviceID);

            xmlOnlineDevice_old.Model = DCP.LoadDeviceModel();

            #region Vibro channels chek

            // The loop runs over the channels defined in the database model and looks each one up
            // in the device's parsed model. Channels present only in the device's model are not
            // checked.
            foreach (ChannelConfigDO xmlVibroChannel_old in dbDeviceModel.Vibro)
            {
                VibroChannelDO dbVibroChannel = new VibroChannelDO();
                // Model channel numbers start at 1 while the parsed device model is keyed from 0,
                // so channel 1 maps to key 0 and channel 4 to key 3.
                xmlOnlineDevice_old.Model.VibroChannels.TryGetValue((uint)(xmlVibroChannel_old.ChannelNumber - 1), out dbVibroChannel);

                // Both device-side property objects come from the same wave signal's Properties.
                // On the database side, parameter and wave settings are read separately.
                ParameterProperties xmlParamProperties = ((WaveDO)dbVibroChannel.SignalDO).Properties;
                WaveProperties xmlWaveProperties = ((WaveDO)dbVibroChannel.SignalDO).Properties;
                
                ParameterProperties dbParamProperties;
                WaveProperties dbWaveProperties;

                // dbWaveProperties comes back null when the database has no wave settings for the
                // channel.
                GetWaveProperties(modelID, xmlVibroChannel_old.ChannelNumber, out dbParamProperties, out dbWaveProperties, connection);

                RTConfigDiffs diffs;
                ConfigComparer.CompareWaveProperties(
                    xmlParamProperties,
                    dbParamProperties,
                    dbWaveProperties,
                    xmlWaveProperties,
                    units,
                    out diffs);

                // The comparison stops at the first channel with any difference and returns false.
                bCompared = (diffs == RTConfigDiffs.None);
                if (!bCompared)
                {
                    break;
                }
            }

            #endregion

            #region Tacho channels chek

            // Tacho channels are checked only when every vibro channel matched. A model with no
            // channels in either list counts as matching.
            if (bCompared)
            {
                foreach (ChannelConfigDO xmlTachoChannel_old in dbDeviceModel.Tacho)
                {
                    TachoChannelDO dbTachoChannel = new TachoChannelDO();
                    xmlOnlineDevice_old.Model.TachoChannels.TryGetValue((uint)(xmlTachoChannel_old.ChannelNumber - 1), out dbTachoChannel);

                    // For a tacho channel only the unit type is loaded from the database, so the
                    // comparison works against a ParameterProperties carrying just that value.
                    ParameterProperties xmlParamProperties = dbTachoChannel.TachoParameter.Properties;
                    ParameterProperties dbParamProperties;

                    GetTachoProperties(modelID, xmlTachoChannel_old.ChannelNumber, out dbParamProperties, connection);

                    RTConfigDiffs diffs;
                    ConfigComparer.CompareTachoChannelProperties(
                        xmlParamProperties,
                        dbParamProperties,
                        units,
                        out diffs);

                    bCompared = (diffs == RTConfigDiffs.None);
                    if (!bCompared)
                    {
                        break;
                    }
                }
            }

            #endregion

            return bCompared;
        }

        /// <summary>
        /// Gets the tacho channel properties from database.
        /// </summary>
        /// <param name="modelID">Model identifier.</param>
        /// <param name="channelNumber">Channel number.</param>
        /// <param name="properties">Properties object.</param>
        /// <param name="connection">Sql connection.</param>
        static void GetTachoProperties(Guid modelID, int channelNumber, out ParameterProperties properties, SqlConnection connection)
        {
            SqlCommand command = null;
            try
            {
                // Follows the model's tacho channel link through the channel and parameter
                // settings to read the unit type for the given channel number.
                command = new SqlCommand("SELECT PS.UNIT_TYPE_ID FROM TONLINE_DEVICE_MODELS OD\r\n" +
                "INNER JOIN TONL_DEV_TACHO_CH_LINKS TL ON TL.ONLINE_DEVICE_MODEL_ID = OD.ONLINE_DEVICE_MODEL_ID\r\n" +
                "INNER JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = TL.CHANNEL_SETTING_ID\r\n" +
                "INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID\r\n" +
                "INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID\r\n" +
                "WHERE\r\n" +
                "    OD.ONLINE_DEVICE_MODEL_ID = @MODEL_ID\r\n" +
                "    AND TL.CHANNEL_NUMBER = @CHANNEL_NUMBER", connection);
                command.Parameters.AddWithValue("@MODEL_ID", modelID);
                command.Parameters.AddWithValue("@CHANNEL_NUMBER", channelNumber);

                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet set = new DataSet();

                adapter.Fill(set);

                // Only the first row is used. An empty result makes Rows[0] throw, which ends the
                // comparison for the device with an exception.
                DataRow row = set.Tables[0].Rows[0];

                properties = new ParameterProperties();
                properties.UnitType = (unitTypes)row["UNIT_TYPE_ID"];
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the wave parameter properties from database.
        /// </summary>
        /// <param name="modelID">Model identifier.</param>
        /// <param name="channelNumber">Channel number.</param>
        /// <param name="paramProperties">Parameter properties.</param>
        /// <param name="waveProperties">Wave properties.</param>
        /// <param name="connection">Sql connection.</param>
        static void GetWaveProperties(Guid modelID, int channelNumber, out ParameterProperties paramProperties, out WaveProperties waveProperties, SqlConnection connection)
        {
            SqlCommand command = null;
            try
            {
                // LEFT JOINs keep rows that lack wave or spectrum settings. However, the WHERE
                // condition on VL.CHANNEL_NUMBER keeps only rows with a matching vibro link. The
                // channel setting comes from the vibro link, or from the SAU link when the vibro
                // link has none.
                command = new SqlCommand(@"SELECT
                PS.UNIT_TYPE_ID, WS.WAVE_HIGH_FREQUENCY, WS.SAMPLES
                FROM TONLINE_DEVICE_MODELS OD
                LEFT JOIN TONL_DEV_VIBRO_CH_LINKS VL ON VL.ONLINE_DEVICE_MODEL_ID = OD.ONLINE_DEVICE_MODEL_ID
                LEFT JOIN TONL_DEV_SAU_CH_LINKS SL ON SL.ONLINE_DEVICE_MODEL_ID = OD.ONLINE_DEVICE_MODEL_ID
                LEFT JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = ISNULL(VL.CHANNEL_SETTING_ID, SL.CHANNEL_SETTING_ID)
                LEFT JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                LEFT JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                LEFT JOIN TWAVE_SETTINGS WS ON WS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                LEFT JOIN TSPECTRUM_SETTINGS SS ON SS.WAVE_SETTING_ID = WS.WAVE_SETTING_ID
                WHERE
                    OD.ONLINE_DEVICE_MODEL_ID = @MODEL_ID
                    AND VL.CHANNEL_NUMBER = @CHANNEL_NUMBER", connection);
                command.Parameters.AddWithValue("@MODEL_ID", modelID);
                command.Parameters.AddWithValue("@CHANNEL_NUMBER", channelNumber);

                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet set = new DataSet();

                adapter.Fill(set);

                // Only the first row is read, and an empty result throws here.
                DataRow row = set.Tables[0].Rows[0];

                paramProperties = new ParameterProperties();
                paramProperties.UnitType = (unitTypes)row["UNIT_TYPE_ID"];

                // A missing high frequency means no wave settings were joined. This case is
                // returned as a null waveProperties rather than an object holding zeros.
                if (row["WAVE_HIGH_FREQUENCY"] == DBNull.Value)
                {
                    waveProperties = null;
                }
                else
                {
                    waveProperties = new WaveProperties();
                    waveProperties.HighFrequency = Convert.ToInt32(row["WAVE_HIGH_FREQUENCY"]);
                    waveProperties.Samples = Convert.ToInt32(row["SAMPLES"]);
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Waits for operation completed.
        /// </summary>
        /// <param name="commonConnectivityType">Remote interface.</param>
        /// <param name="ex">VDSrvException exception object.</param>
        /// <returns>Completed operation result.</returns>
        static object WaitForOperationCompleted(ICommonAsyncOperation commonConnectivityType, out Exception ex)
        {
            // Errors are returned through ex instead of being thrown, so each caller decides
            // whether to rethrow, wrap or ignore them.
            ex = null;
            bool bDoIt = true;

            object result = null;

            try
            {
                // The loop has no time limit. It ends only when some operation state reports
                // IsFinalised or a call throws, and an empty state array keeps it polling.
                do
                {
                    OperationState[] opState;
                    commonConnectivityType.OperationState(out opState);

                    foreach (OperationState os in opState)
                    {
                        // All states are processed within one poll, so a result or error reported
                        // in the same poll as finalisation is still picked up.
                        if (os.IsFinalised)
                        {
                            bDoIt = false;
                        }
                        if (os.IsHaveData)
                        {
                            // Data from a later poll overwrites an earlier result, and likewise
                            // the last non-null error wins.
                            commonConnectivityType.GetOperationResult(out result);
                        }
                        if (os.Error != null)
                        {
                            ex = os.Error;
                        }
                    }
                    // The sleep also runs after finalisation, so every wait takes at least 200 ms.
                    System.Threading.Thread.Sleep(200);

                } while (bDoIt);
            }
            finally
            {
                // EndOperation is called even when polling throws.
                commonConnectivityType.EndOperation();
            }

            return result;
        }

        /// <summary>
        /// Writes event log record.
        /// </summary>
        /// <param name="dbName">Database name.</param>
        /// <param name="message">Message.</param>
        /// <param name="messageType">Message type.</param>
        static void WriteEventLogRecord(string dbName, string message, MessageType messageType)
        {
            // Uses the global event log provider rather than an injected one, and opens the log of
            // the given database.
            IVDEventLogs eventLogs = VDEventLogsProvider.EventLogs;
            IVDEventLog log = eventLogs.OpenLog(dbName);

            string userName = ResourceLoaderStr.GetString("SchedulerUser");
            string operationName = ResourceLoaderStr.GetString("OperationScheduler");
            string source = ResourceLoaderStr.GetString("Scheduler");

            // The record carries the current time, the scheduler's user, operation and source
            // names, error code -1, and an empty reason, recommendation and stack trace.
            VDEventLogRecord rec = new VDEventLogRecord(DateTime.Now, userName, 
                operationName, messageType, -1, source, message, "", "", "");
            log.Write(rec);
        }
    }
}
