/*
 * Loads long-signal channel data for a set of measurement ids and returns one
 * LongSignalChannelDataDO per measurement. DoExecute puts the ids into a per-run SQL temp table.
 * CheckIds joins them to inspection events and creates the result objects in m_DataIdChannelData.
 * It also checks that every id was found and that all ids belong to one machine, which it stores
 * in m_MachineId. The Fill methods then look up those result objects by measurement id, so
 * CheckIds must run first. They add wave data from the wave file manager, synchronisation data,
 * long-signal settings and rotation speeds converted to rounds per minute.
 */
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEDataArrayFilesManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Meant for a single execution: the dictionaries and m_MachineId are filled during DoExecute
    /// and are never cleared, so a second run on the same instance would hit duplicate keys.
    /// </summary>
    internal sealed class GetLongSignalChannelDatasOperation : BaseOperation
    {
        #region Fields

        readonly Guid[] m_DataIds;
        readonly string m_DBName;
        /// <summary>
        /// Set row by row in CheckIds. After it, this holds the one machine shared by all requested
        /// measurements, and FillRotationsData queries with it.
        /// </summary>
        Guid m_MachineId;

        LongSignalChannelDataDO[] m_Result;
        /// <summary>
        /// Unique per run, so that concurrent executions build distinct temp table names.
        /// </summary>
        string m_TmpIdentifier;
        /// <summary>
        /// Holds the requested measurement ids in its tmpIdentifier column. Every query in this
        /// class joins against it.
        /// </summary>
        string m_TempTableNameWithEventsID;
        /// <summary>
        /// Filled by CheckIds with one row per requested measurement that belongs to an inspection
        /// event. FillRotationsData reads its MACHINE_EVENT_ID values to limit rotations to those
        /// inspections.
        /// </summary>
        string m_TempTableMachineEventsInfoName;
        IFloatDataArrayFileManager m_WaveDataManager;

        /// <summary>
        /// Machine event id to the rotation entries read for that event. Filled and then consumed
        /// inside FillRotationsData.
        /// </summary>
        readonly Dictionary<Guid, List<SignalRotationDataDO>> m_Rotations = new Dictionary<Guid, List<SignalRotationDataDO>>();
        /// <summary>
        /// Measurement id to the id of the inspection event that owns it. Used to hand each
        /// measurement the rotations of its inspection.
        /// </summary>
        readonly Dictionary<Guid, Guid> m_DataIDInspections = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Measurement id to its result object. Only CheckIds adds keys, and the Fill methods index
        /// into it directly, so a row for an unknown id would throw KeyNotFoundException.
        /// </summary>
        readonly Dictionary<Guid, LongSignalChannelDataDO> m_DataIdChannelData = new Dictionary<Guid, LongSignalChannelDataDO>();

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores inputs and request settings. All database work waits until DoExecute, which
        /// reads through m_SQLConnection.
        /// </summary>
        public GetLongSignalChannelDatasOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid[] dataIds)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetSignalChannelDatasBaseOperation");
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;
            m_DataIds = dataIds;
            m_DBName = contextObject.DBName;
            m_OperationAction = OperationActionType.DataRead;
            // Declares the operation as read-only: it asks for a read block and read rights only.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        #endregion

        #region  Public methods

        /// <summary>
        /// Steps run in a fixed order. The temp tables must exist before the ids are inserted, and
        /// the ids must be inserted before CheckIds. CheckIds must create the result objects before
        /// any Fill method writes into them.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // Replaces hyphens with underscores so the GUID text can form part of a SQL table
                // identifier, for example 1a2b-3c4d becomes 1a2b_3c4d.
                m_TmpIdentifier = Guid.NewGuid().ToString().Replace("-", "_");

                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_TmpIdentifier, "Datas");
                m_TempTableNameWithEventsID = GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Datas");

                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_TmpIdentifier, "Rotations");

                // Create temporary table
                m_TempTableMachineEventsInfoName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Identifiers");
                // Must follow GenerateTempTableName above, because it reads
                // m_TempTableMachineEventsInfoName.
                CreateTempTableMachineEventsInfo();

                // Inserts one row per id, in a separate round trip each, so the time grows
                // linearly with the number of ids.
                for (int i = 0; i < m_DataIds.Length; i++)
                {
                    AddDataId(m_DataIds[i]);
                }

                // Check Data Identifiers and Fill some dictionaries with result values
                CheckIds();

                // Fill General data (WaveData)
                FillWaveData();

                // Fill SinchroWaveData
                FillSyncroWaveData();

                //Fill LongSignalProperties
                FillLongSignalProperties();

                // Fill Rotations
                FillRotationsData();

                // Fill result data
                m_Result = new LongSignalChannelDataDO[m_DataIdChannelData.Count];
                // The result order follows the dictionary's enumeration, not the order of
                // m_DataIds. Callers should match entries by DataId rather than by position.
                int n = 0;
                foreach (var pair in m_DataIdChannelData)
                {
                    m_Result[n] = pair.Value;
                    n++;
                }

                // The temp tables are dropped here, inside the try, after the result is built.
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_TmpIdentifier, "Datas");
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_TmpIdentifier, "Rotations");
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_TmpIdentifier, "Identifiers");
            }
            catch (Exception ex)
            {
                // Logs the failure with the client and database names, then rethrows with throw;
                // so the caller still sees the original exception and stack trace.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName);
                throw;
            }
        }

        /// <summary>
        /// Always reports success. Result is the array built by DoExecute, or null if DoExecute did
        /// not finish.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        #endregion

        #region  Private methods

        /// <summary>
        /// Reads consecutive 4-byte groups as floats in the machine's byte order. For example, 8
        /// bytes give 2 values; 6 bytes throw ArgumentException.
        /// </summary>
        private static float[] ConvertToFloatArray(byte[] src)
        {
            if(src.Length % 4 != 0)
            {
                throw new ArgumentException();
            }
            
            int CountOfValues = src.Length / 4;
            float[] result = new float[CountOfValues];

            for (int i = 0; i < CountOfValues; i++)
            {
                result[i] = BitConverter.ToSingle(src, i * 4);
            }
            return result;
        }

        /// <summary>
        /// Same layout as ConvertToFloatArray but yields unsigned 32-bit values; used for the
        /// SYNC_DATA blob. A 12-byte blob gives 3 values, and a length that is not a multiple of 4
        /// throws.
        /// </summary>
        private static uint[] ConvertToUInt32Array(byte[] src)
        {
            if (src.Length % 4 != 0)
            {
                throw new ArgumentException();
            }
            
            int CountOfValues = src.Length / 4;
            uint[] result = new uint[CountOfValues];

            for (int i = 0; i < CountOfValues; i++)
            {
                result[i] = BitConverter.ToUInt32(src, i*4);
            }
            return result;
        }

        /// <summary>
        /// Drops any table left under the same name, then recreates it. CommandTimeout 0 removes
        /// the ADO.NET time limit on both commands.
        /// </summary>
        private void CreateTempTableMachineEventsInfo()
        {
            SqlCommand delTempTable = m_SQLConnection.CreateCommand();
            delTempTable.CommandTimeout = 0;
            delTempTable.CommandText = @"  
                    IF OBJECT_ID('tempdb.." + m_TempTableMachineEventsInfoName + @"') IS NOT NULL
                    DROP TABLE " + m_TempTableMachineEventsInfoName;
            delTempTable.ExecuteNonQuery();

            SqlCommand createCommand = m_SQLConnection.CreateCommand();
            createCommand.CommandTimeout = 0;
            createCommand.CommandText =
                @"
                    CREATE TABLE " + m_TempTableMachineEventsInfoName +
                    @" 
                    (
                        MEASUREMENT_ID uniqueidentifier,
                        MACHINE_EVENT_ID uniqueidentifier,
                        MACHINE_ID uniqueidentifier,
                        EVENT_TIME datetime
                        CONSTRAINT PK" + m_TempTableMachineEventsInfoName + @" 
                        PRIMARY KEY (MEASUREMENT_ID)
                    )";
            createCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// The id travels as a SQL parameter. Only the generated temp table name is concatenated
        /// into the text.
        /// </summary>
        private void AddDataId(Guid dataId)
        {
            SqlCommand sqlCmd = m_SQLConnection.CreateCommand();
            sqlCmd.CommandTimeout = 0;
            sqlCmd.CommandText = @" INSERT INTO " + m_TempTableNameWithEventsID + "(tmpIdentifier) VALUES(@DataId)";

            SqlParameter sqlParam = new SqlParameter("DataId", dataId);
            sqlCmd.Parameters.Add(sqlParam);

            sqlCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// One batch copies the matching inspection rows into the identifiers temp table and then
        /// selects them back. The adapter receives only the SELECT's result set, as table "Table".
        /// Ids that do not exist, or that belong to a non-inspection event, produce no row, and the
        /// count check at the end rejects them.
        /// </summary>
        private void CheckIds()
        {
            // 1. Check data identifiers (measurements)
            // 2. Generate dictionaries

            #region Check 
            string commandText = @"
            INSERT INTO " + m_TempTableMachineEventsInfoName + @"
            SELECT ms.MEASUREMENT_ID ,me.MACHINE_EVENT_ID, me.MACHINE_ID,me.EVENT_TIME
              FROM 
                TMEASUREMENTS ms,
                TMACHINE_EVENTS me,
                " + m_TempTableNameWithEventsID + @" tmp
              WHERE 
                me.TYPE_EVENT_ID = " + (int)MachineEventTypes.Inspection + @" AND
                tmp.tmpIdentifier = ms.MEASUREMENT_ID AND
                me.MACHINE_EVENT_ID = ms.MACHINE_EVENT_ID

                SELECT * FROM " + m_TempTableMachineEventsInfoName + @" ORDER BY  MACHINE_EVENT_ID";

            SqlCommand cmdGetEventMachinesIds =
                new SqlCommand(commandText, m_SQLConnection);
            cmdGetEventMachinesIds.CommandTimeout = 0;
            DataSet objDataset1 = new DataSet();

            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter(cmdGetEventMachinesIds);
            sqlDataAdapter1.Fill(objDataset1);

            DataTable measurementsIdentifiersTable = objDataset1.Tables["Table"];

            int measurementsId = GetOperationBase.GetColumnIndex(measurementsIdentifiersTable, "MEASUREMENT_ID");
            int inspectionId = GetOperationBase.GetColumnIndex(measurementsIdentifiersTable, "MACHINE_EVENT_ID");
            int measurementMachineId = GetOperationBase.GetColumnIndex(measurementsIdentifiersTable, "MACHINE_ID");
            int eventTimeId = GetOperationBase.GetColumnIndex(measurementsIdentifiersTable, "EVENT_TIME");
            // Collects every returned measurement id so the final count can be compared with the
            // number requested.
            List<Guid> addedIds = new List<Guid>();
            InspectionHandlerDO insHandler = null;
            Guid lastInspectionId = Guid.Empty;

            Guid prveMachineId = Guid.Empty;
            for (int i = 0; i < measurementsIdentifiersTable.Rows.Count; i++)
            {
                DataRow row = measurementsIdentifiersTable.Rows[i];
                // ItemArray builds a new object array on every access. Each field read here copies
                // the whole row.
                Guid inspId = (Guid)row.ItemArray[inspectionId];
                m_MachineId = (Guid)row.ItemArray[measurementMachineId];
                Guid dataId = (Guid)row.ItemArray[measurementsId];

                // Relies on the ORDER BY MACHINE_EVENT_ID in the query. For rows with events A, A,
                // B, the first two measurements share one InspectionHandlerDO instance and the
                // third gets a new one. Without the ordering, the same inspection could receive
                // several handler objects.
                if (lastInspectionId != inspId)
                {
                    insHandler = new InspectionHandlerDO();
                    insHandler.InspectionId = inspId;
                    insHandler.InspectionTime = (DateTime)row.ItemArray[eventTimeId];
                }
                lastInspectionId = inspId;

                addedIds.Add(dataId);
                // The first row only sets the reference machine. Every later row must match it,
                // otherwise the request spans machines and is rejected.
                if (i != 0)
                {
                    if (prveMachineId != m_MachineId)
                    {
                        throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName, m_OperationName, MessageType.Error, -1, "CheckIds", ResourceLoaderStr.GetString("GetSignalChannelDatasOperation_InvalidDataIds"), ReportType.LogAndSend);
                    }
                }
                prveMachineId = m_MachineId;

                // Dictionary.Add throws ArgumentException if the same measurement id comes back
                // twice.
                m_DataIDInspections.Add(dataId, inspId);
                LongSignalChannelDataDO result = new LongSignalChannelDataDO();
                result.InspectionHandler = insHandler;
                m_DataIdChannelData.Add(dataId, result);
            }
            #endregion
            // For example, 3 requested ids with only 2 matching inspection measurements give 3 !=
            // 2, so an exception is thrown. An empty request passes with 0 == 0 and leaves every
            // dictionary empty.
            if (m_DataIds.Length != addedIds.Count)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName, m_OperationName, MessageType.Error, -1, "CheckIds", ResourceLoaderStr.GetString("GetSignalChannelDatasOperation_InvalidDataLenth"), ReportType.LogAndSend);
            }
        }

        /// <summary>
        /// For each requested measurement, builds a FileIdentifier from its machine, point, channel
        /// and parameter ids. The wave file manager then returns the samples for that measurement
        /// under this key.
        /// </summary>
        private void FillWaveData()
        {
            string query =
            @"
                SELECT
                    ms.MEASUREMENT_ID,ms.POINT_ID,ms.CHANNEL_SETTING_ID,ms.PARAMETER_SETTING_ID,me.MACHINE_ID
                FROM
                    TMEASUREMENTS ms,
                    TMACHINE_EVENTS me,
                    " + m_TempTableNameWithEventsID + @" tmp
                WHERE 
                    ms.MEASUREMENT_ID = tmp.tmpIdentifier AND
                    me.MACHINE_EVENT_ID = ms.MACHINE_EVENT_ID";

            SqlCommand cmdGetMachines =
                new SqlCommand(query, m_SQLConnection);
            cmdGetMachines.CommandTimeout = 0;
            DataSet objDataset4 = new DataSet();

            SqlDataAdapter sqlDataAdapter4 = new SqlDataAdapter(cmdGetMachines);
            sqlDataAdapter4.Fill(objDataset4);

            DataTable machinesTable = objDataset4.Tables["Table"];

            int measurements = GetOperationBase.GetColumnIndex(machinesTable, "MEASUREMENT_ID");
            int pointId = GetOperationBase.GetColumnIndex(machinesTable, "POINT_ID");
            int channelId = GetOperationBase.GetColumnIndex(machinesTable, "CHANNEL_SETTING_ID");
            int parameterId = GetOperationBase.GetColumnIndex(machinesTable, "PARAMETER_SETTING_ID");
            int machineId = GetOperationBase.GetColumnIndex(machinesTable, "MACHINE_ID");

            for (int i = 0; i < machinesTable.Rows.Count; i++)
            {
                DataRow row = machinesTable.Rows[i];
                Guid measurementId = (Guid)row.ItemArray[measurements];
                Guid pointGTpeId = (Guid)row.ItemArray[pointId];
                Guid channelGTpeId = (Guid)row.ItemArray[channelId];
                Guid parameterGTpeId = (Guid)row.ItemArray[parameterId];
                Guid machGTpeId = (Guid)row.ItemArray[machineId];

                // Indexing throws if the query returned a measurement that CheckIds did not
                // register. The count check in CheckIds should prevent that from happening.
                m_DataIdChannelData[measurementId].DataId = measurementId;

                FileIdentifier identifier = new FileIdentifier();
                identifier.id1 = machGTpeId;
                identifier.id2 = pointGTpeId;
                identifier.id3 = channelGTpeId;
                identifier.id4 = parameterGTpeId;                

                m_DataIdChannelData[measurementId].WaveData = m_WaveDataManager.GetParameterData(identifier, measurementId);
            }
        }

        /// <summary>
        /// The inner joins skip measurements without sync rows, so their SynchroWaves list is left
        /// unchanged. A measurement with several sync rows gets one SynchroWaveDO per row.
        /// </summary>
        private void FillSyncroWaveData()
        {
            string query = string.Format(
            @"

                SELECT
                    wd.MEASUREMENT_ID, sd.SYNC_DATA, sd.COUNT, sd.TIME_PRECISION, p.POINT_NUMBER AS TACHO_POINT_NUMBER
                FROM
                    TSYNC_DATA sd
                        JOIN TWAVE_DATA wd ON sd.WAVE_DATA_ID = wd.WAVE_DATA_ID
                        JOIN {0} tmp ON wd.MEASUREMENT_ID = tmp.tmpIdentifier
                        JOIN TPOINT p ON sd.TACHO_POINT_ID = p.POINT_ID", m_TempTableNameWithEventsID);

            SqlCommand cmdGetData =
                new SqlCommand(query, m_SQLConnection);
            cmdGetData.CommandTimeout = 0;
            DataSet objDataset4 = new DataSet();

            SqlDataAdapter sqlDataAdapter4 = new SqlDataAdapter(cmdGetData);
            sqlDataAdapter4.Fill(objDataset4);

            DataTable dataTable = objDataset4.Tables[0];

            int iMEASUREMENT_ID = GetOperationBase.GetColumnIndex(dataTable, "MEASUREMENT_ID");
            int iSYNC_DATA = GetOperationBase.GetColumnIndex(dataTable, "SYNC_DATA");
            int iTIME_PRECISION = GetOperationBase.GetColumnIndex(dataTable, "TIME_PRECISION");
            int iPOINT_NUMBER = GetOperationBase.GetColumnIndex(dataTable, "TACHO_POINT_NUMBER");

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                SynchroWaveDO synchroWaveData = new SynchroWaveDO();
                Guid measurementId = (Guid)row.ItemArray[iMEASUREMENT_ID];

                synchroWaveData.SynchroWaveData.Values = ConvertToUInt32Array((byte[])row.ItemArray[iSYNC_DATA]);
                // Unboxing needs the column to come back as int. The cast to uint then
                // reinterprets it, so a negative value would wrap to a large unsigned number.
                synchroWaveData.SynchroWaveData.Resolution = (uint)(int)row.ItemArray[iTIME_PRECISION];
                synchroWaveData.TachoPointNumber =  (int)row.ItemArray[iPOINT_NUMBER];
                
                m_DataIdChannelData[measurementId].SynchroWaves.Add(synchroWaveData);
            }
        }

        /// <summary>
        /// Reads the long-signal settings configured for each measurement's machine, point, channel
        /// and parameter. A measurement with no matching settings row keeps LSProperties unset. If
        /// several rows match, the last row read wins.
        /// </summary>
        private void FillLongSignalProperties()
        {
            #region Sql query
            // Read the properties of long signal data
            string query =
            @"  SELECT
                    MS.MEASUREMENT_ID,PS.UNIT_TYPE_ID,LS.LS_SAMPLES, 
                    LS.LS_HIGH_FREQUENCY, LS.LS_LOW_FREQUENCY,PS.PARAMETER_SETTING_ID
                FROM
                    TMACHINE_EVENTS ME,
                    TMEASUREMENTS MS,
                    " + m_TempTableNameWithEventsID + @" tmp,
                    TMODEL_PLANT_PARAMETER_LINKS MPPL,
                    TPARAMETER_SETTINGS PS,
                    TLONG_SIGNAL_SETTINGS LS
                WHERE 
                    MS.MEASUREMENT_ID = TMP.TMPIDENTIFIER AND
                    MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND 
                    MPPL.MACHINE_ID = ME.MACHINE_ID AND
                    MPPL.POINT_ID = MS.POINT_ID AND
                    PS.PARAMETER_SETTING_ID =  MS.PARAMETER_SETTING_ID AND 
                    MPPL.CHANNEL_SETTING_ID = MS.CHANNEL_SETTING_ID AND
                    PS.PARAMETER_SETTING_ID =  MPPL.PARAMETER_SETTING_ID AND 
                    LS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID";
            #endregion

            SqlCommand cmdGetLSProperties = new SqlCommand(query, m_SQLConnection);
            cmdGetLSProperties.CommandTimeout = 0;
            DataSet objDataset4 = new DataSet();

            SqlDataAdapter sqlDataAdapter4 = new SqlDataAdapter(cmdGetLSProperties);
            sqlDataAdapter4.Fill(objDataset4);

            DataTable dataTable = objDataset4.Tables[0];

            int measurements = GetOperationBase.GetColumnIndex(dataTable, "MEASUREMENT_ID");
            int unitTypeId = GetOperationBase.GetColumnIndex(dataTable, "UNIT_TYPE_ID");
            int lsSamples = GetOperationBase.GetColumnIndex(dataTable, "LS_SAMPLES");
            int lsHighFrequency = GetOperationBase.GetColumnIndex(dataTable, "LS_HIGH_FREQUENCY");
            int lsLowFrequency = GetOperationBase.GetColumnIndex(dataTable, "LS_LOW_FREQUENCY");
            int parameterSettingIdId = GetOperationBase.GetColumnIndex(dataTable, "PARAMETER_SETTING_ID");

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];

                var props = new LongSignalProperties();
                Guid measurementId = (Guid)row.ItemArray[measurements];
                props.Identifier = (Guid)row.ItemArray[parameterSettingIdId];
                // Unboxes the integer column directly as the enum. This works only when the
                // underlying value type is int.
                props.UnitType = (UnitTypes)row.ItemArray[unitTypeId];
                props.Samples = (int)row.ItemArray[lsSamples];
                // Unboxing to float needs the database column to arrive as System.Single. A double
                // column would throw InvalidCastException.
                props.HighFrequency = (float)row.ItemArray[lsHighFrequency];
                props.LowFrequency = (float)row.ItemArray[lsLowFrequency];

                m_DataIdChannelData[measurementId].LSProperties = props;
            }
        }

        /// <summary>
        /// Collects rotation values for the machine in m_MachineId, taken from measurements of the
        /// same inspections and restricted to parameters of signal type 5. Each value is converted
        /// to rounds per minute and grouped by machine event. Each requested measurement then
        /// receives the list for its inspection, in the query's point-number order.
        /// </summary>
        private void FillRotationsData()
        {
            #region Sql query
            // Read the rotation values of the inspections
            string query =
            @"
            SELECT
                pnt.POINT_NUMBER, pv.VALUE, ms.MACHINE_EVENT_ID, ps.UNIT_TYPE_ID
            FROM
                TMACHINES mch,
                TPOINT_MM_SETTINGS_LINKS pl,
                TPOINT pnt, 
                TPOINT_SETTINGS pnts,
                TCHANNEL_SETTINGS chs,
                TCHANNEL_PARAMETER_LINKS chl,
                TPARAMETER_SETTINGS ps,
                TMEASUREMENTS ms,
                TPARAM_VALUES pv
            WHERE 
                mch.MACHINE_ID = @MachineId AND
                pl.MACHINE_MODEL_SETTING_ID = mch.MACHINE_MODEL_SETTING_ID AND
                pl.POINT_ID = pnt.POINT_ID AND 
                pnt.POINT_SETTING_ID = pnts.POINT_SETTING_ID AND
                chs.POINT_SETTING_ID = pnts.POINT_SETTING_ID AND
                chl.CHANNEL_SETTING_ID = chs.CHANNEL_SETTING_ID AND
                chl.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND
                ms.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND
                ms.MACHINE_EVENT_ID IN (SELECT MACHINE_EVENT_ID FROM " + m_TempTableMachineEventsInfoName + @") AND
                ms.POINT_ID = pnt.POINT_ID AND 
                ms.CHANNEL_SETTING_ID = chs.CHANNEL_SETTING_ID AND
                pv.MEASUREMENT_ID = ms.MEASUREMENT_ID AND
                ps.SIGNAL_TYPE_ID = 5
            ORDER BY PNT.POINT_NUMBER";
            #endregion

            SqlCommand cmdGetLSProperties = new SqlCommand(query, m_SQLConnection);
            cmdGetLSProperties.CommandTimeout = 0;

            // Uses the machine found by CheckIds. If no measurement was found, it is still
            // Guid.Empty.
            SqlParameter machineIdParam = new SqlParameter("MachineId", m_MachineId);
            cmdGetLSProperties.Parameters.Add(machineIdParam);

            DataSet objDataset4 = new DataSet();

            SqlDataAdapter sqlDataAdapter4 = new SqlDataAdapter(cmdGetLSProperties);
            sqlDataAdapter4.Fill(objDataset4);

            DataTable dataTable = objDataset4.Tables["Table"];

            int pointNumberId = GetOperationBase.GetColumnIndex(dataTable, "POINT_NUMBER");
            int valueId = GetOperationBase.GetColumnIndex(dataTable, "VALUE");
            int eventId = GetOperationBase.GetColumnIndex(dataTable, "MACHINE_EVENT_ID");
            int unitTypeId = GetOperationBase.GetColumnIndex(dataTable, "UNIT_TYPE_ID");

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                if (row != null)
                {
                    SignalRotationDataDO result = new SignalRotationDataDO();

                    result.TachoPointNumber = (int)row.ItemArray[pointNumberId];
                    UnitTypes unitType = (UnitTypes)row.ItemArray[unitTypeId];
                    float value = (float)row.ItemArray[valueId];
                    float reccalculatedValue = value;
                    Guid eventID = (Guid)row.ItemArray[eventId];

                    // Values already in rounds per minute pass through unchanged. Other units are
                    // converted when the reference unit table allows it. A unit that cannot be
                    // converted, or a nonzero error code from the conversion, aborts the whole
                    // operation.
                    if ((int)unitType != (int)UnitTypes.Rounds_per_minute)
                    {
                        if(m_ContextObject.ReferenseTable.UnitsTables.IsUnitsConvertable(unitType, UnitTypes.Rounds_per_minute))
                        {
                            int errCode = VdeMath.FunctionCallWrapper.ConvertUnitValue(value, (int)unitType, (int)UnitTypes.Rounds_per_minute, out reccalculatedValue);
                            if (errCode != 0)
                            {
                                throw new ArgumentException("IsUnitsConvertable = false");
                            }
                        }
                        else
                        {
                            throw new ArgumentException("IsUnitsConvertable = false");
                        }
                    }

                    result.Value = reccalculatedValue;

                    // Groups rows by inspection event. The query's ordering by point number is
                    // kept within each group.
                    if (!m_Rotations.ContainsKey(eventID))
                    {
                        m_Rotations.Add(eventID, new List<SignalRotationDataDO>());
                    }
                    m_Rotations[eventID].Add(result);
                }
            }
            List<SignalRotationDataDO> tmpData;
            // Measurements of the same inspection receive the same SignalRotationDataDO instances.
            // Changing one entry therefore affects every measurement that shares it.
            foreach (var item in m_DataIDInspections)
            {
                // Inspections without rotation rows are skipped, so those measurements keep their
                // RotationDatas unchanged.
                if (m_Rotations.TryGetValue(item.Value, out tmpData))
                {
                    for (int i = 0; i < tmpData.Count; i++)
                    {
                        m_DataIdChannelData[item.Key].RotationDatas.Add(tmpData[i]);
                    }
                }
            }
        }
        #endregion
    }
}
