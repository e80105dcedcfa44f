/*
 * Moves the measurement history of an old database, reached on the same server under the name held
 * in m_OldDbName, into the database the connection is attached to, and reports progress as it
 * goes. CopyDbData runs fixed steps in order. It writes the mapping tables held by
 * DataToStructureLink and builds session temp tables that pair each old integer key with a fresh
 * GUID. It then inserts machine events, measurements, parameter values, wave data and sync data,
 * each step joining the temp tables and filtering on rows the earlier steps already inserted. Wave
 * blobs go through a reader to WaveDataCopier, sync data whose tacho parameter is not in RPM or
 * RPS is flagged and skipped, and report data gets its own key map. Every command must run on the
 * one open connection, because the temp tables live only in that session.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;

namespace Zenledor.VDEOldDatabaseImport
{
    /// <summary>
    /// Derives from OperationProgress for InitProgress, IncrementProgress and FinalizeProgress; an
    /// instance is built for one pair of databases, and CopyDbData is its only public method.
    /// </summary>
    class DbDataCopier : OperationProgress
    {
        /// <summary>
        /// Shared by every step; the # temp tables created in CreateTemporaryTables exist only in
        /// this connection's session, so every later command must run on this same open connection.
        /// </summary>
        private readonly SqlConnection m_Connection = null;
        /// <summary>
        /// Supplies the names of the mapping tables (machines, parameters, wave settings, point
        /// settings, point numbers, shops) that the SQL joins as dbo.{name}; its tables are written
        /// into the database at the start and dropped at the end.
        /// </summary>
        private readonly DataToStructureLink m_dsLink = null;

        /// <summary>
        /// Receives the wave signal data; it is handed, together with the open reader, to
        /// WaveDataCopier in CopyWaveData.
        /// </summary>
        private IFloatDataArrayFileManager m_WavesDataManager = null;
        
        /// <summary>
        /// Placed as is in front of .dbo.&lt;table&gt; in the queries, so the old database must sit
        /// on the same server as the connection and its name must be valid there as written.
        /// </summary>
        private readonly string m_OldDbName;

        /// <summary>
        /// Column ordinals of the SELECT in CheckInvalidSyncData, used with the reader's typed
        /// getters; the member order must match that SELECT's column order, from WAVE_DATA_ID at 0
        /// to UNIT_TYPE_ID at 4.
        /// </summary>
        enum GetSynchroIndexes
        {
            WaveDataID,
            SyncData,
            TimePrecision,
            /// <summary>
            /// Ordinal 3 is the VALUE column from TPARAM_VALUES of the tacho measurement.
            /// </summary>
            FrequencyValue,
            UnitType
        }
        
        /// <summary>
        /// Only stores its arguments and does not open the connection, so the connection must
        /// already be open when CopyDbData is called, or the first command throws.
        /// </summary>
        public DbDataCopier(SqlConnection connection, string oldDbName, DataToStructureLink dsLink, IFloatDataArrayFileManager WavesDataManager)
        {
            m_OldDbName = oldDbName;
            m_Connection = connection;
            m_dsLink = dsLink;
            m_WavesDataManager = WavesDataManager;
        }

        public void CopyDbData(ProgressInterval percentInterval)
        {
            // Declares 55 progress steps; the weights passed below add up to 54 (1+2+5+11+27+8),
            // and CheckInvalidSyncData and CopyDiagRepData add none before FinalizeProgress.
            InitProgress(percentInterval, 55);

            // Must come first: every later step joins the # link tables and the mapping tables
            // created here.
            CreateTemporaryTables();
            IncrementProgress();

            // Machine events go in before CopyWaveData, whose SELECT joins the new TMACHINE_EVENTS
            // rows.
            CopyMachineEvents();    //перенос записей о событии агрегата
            IncrementProgress(2);

            // Measurements must exist before parameter values and wave data, since both of those
            // steps keep only rows whose MEASUREMENT_ID is already in TMEASUREMENTS.
            CopyPointEvents();    //перенос записей о режимных точках и значениях параметров
            IncrementProgress(5);
            
            CopyParamValues();    //перенос параметров (общие значения)
            IncrementProgress(11);

            CopyWaveData();    //перенос волн (ссылки на данные)
            IncrementProgress(27);

            // Runs after wave data and parameter values are in place because it joins TWAVE_DATA
            // and TPARAM_VALUES, and before CopySyncData because it clears the TO_COPY_SYNCHRO
            // flags that CopySyncData filters on.
            CheckInvalidSyncData();

            CopySyncData();        //перенос данных синхронизации
            IncrementProgress(8);

            // Joins the shop and machine mapping tables, so it has to run before
            // RemoveTemporaryTables drops them.
            CopyDiagRepData();        //перенос данных диагностических отчетов
            RemoveTemporaryTables();

            FinalizeProgress();
        }

        //создание временных таблиц
        private void CreateTemporaryTables()
        {
            // Written first because the second batch below joins the parameter mapping table by
            // its name.
            m_dsLink.WriteTablesToDB(m_Connection);

            string sqlCmdTemplate = "";

            // Each batch has no parameters, so ADO.NET sends it as a plain batch and the # tables
            // it creates stay for the rest of the session.
            SqlCommand command = new SqlCommand("", m_Connection);
            // A timeout of 0 means no limit; every command in this class sets it.
            command.CommandTimeout = 0;

            //проставляем ссылочные ID для записей событий агрегата
            sqlCmdTemplate =   
                @"CREATE TABLE #MachineEventsLink
                (OLD_MACHINE_EVENT_ID INT not null, MACHINE_EVENT_ID uniqueidentifier not null)
                INSERT INTO #MachineEventsLink (OLD_MACHINE_EVENT_ID, MACHINE_EVENT_ID)
                    SELECT MACHINE_EVENT_ID, NEWID() FROM {0}.dbo.TMACHINE_EVENTS";
            // One fresh GUID per old machine event; later steps translate old MACHINE_EVENT_ID
            // values through this table.
            command.CommandText = string.Format(sqlCmdTemplate, m_OldDbName);
            command.ExecuteNonQuery();

            //проставляем ссылочные ID для записей измерений с общих параметров
            sqlCmdTemplate =   @"
                CREATE TABLE #ParamValueMeasurementLink 
                    (
                        PARAM_VALUE_ID INT not null,
                        PARAMETER_SETTING_ID uniqueidentifier not null,
                        MEASUREMENT_ID uniqueidentifier not null
                    )
                INSERT INTO #ParamValueMeasurementLink (PARAM_VALUE_ID, PARAMETER_SETTING_ID, MEASUREMENT_ID)
                (
                    SELECT PV.PARAM_VALUE_ID, PPL.PARAMETER_SETTING_ID, NEWID()
                    FROM {0}.dbo.TPARAM_VALUES PV
                    JOIN dbo.{1} PPL ON PPL.OLD_PARAM_SETTING_ID = PV.PARAM_SETTING_ID
                )";
            // The inner join drops values whose old parameter setting has no mapping, and an old
            // setting mapped to two new settings yields two rows for one PARAM_VALUE_ID, each with
            // its own MEASUREMENT_ID; this is why CopyPointEvents matches on both columns, and why
            // CopyParamValues then copies that value twice, once per measurement.
            command.CommandText = string.Format(sqlCmdTemplate, m_OldDbName, m_dsLink.DtOldParamToParamLink.TableName);
            command.ExecuteNonQuery();            

            //проставляем ссылочные ID для записей измерений с данных волн
            sqlCmdTemplate = @"
                CREATE TABLE #WaveValueMeasurementLink
                    (
                        WAVE_VALUE_ID INT not null,
                        MEASUREMENT_ID uniqueidentifier not null
                    )
                INSERT INTO #WaveValueMeasurementLink (WAVE_VALUE_ID, MEASUREMENT_ID)
                SELECT WAVE_VALUE_ID, NEWID() FROM {0}.dbo.TWAVE_VALUES";
            // One measurement GUID per old wave value, with no filtering; wave values that
            // CopyPointEvents later drops keep an unused entry here.
            command.CommandText = string.Format(sqlCmdTemplate, m_OldDbName);
            command.ExecuteNonQuery();
            
            //проставляем ссылочные ID для записей о ссылках на данные волн
            sqlCmdTemplate = @"
                CREATE TABLE #WaveDataLink
                    (
                        OLD_WAVE_DATA_ID INT not null,
                        OLD_MODEL_ID INT not null,
                        WAVE_DATA_ID uniqueidentifier not null,
                        TO_COPY_SYNCHRO INT not null
                    )
                INSERT INTO #WaveDataLink (OLD_WAVE_DATA_ID, OLD_MODEL_ID, WAVE_DATA_ID,TO_COPY_SYNCHRO)
                    (
                    SELECT WV.WAVE_DATA_ID, SMOD.PARENT_MODEL_ID, NEWID(),1
                    FROM {0}.dbo.TWAVE_VALUES AS WV
                    JOIN {0}.dbo.TPOINT_EVENTS AS PE ON PE.POINT_EVENT_ID = WV.POINT_EVENT_ID
                    JOIN {0}.dbo.TSUB_MACHINES AS SM ON SM.SUB_MACHINE_ID = PE.SUB_MACHINE_ID
                    JOIN {0}.dbo.TSUB_MODELS AS SMOD ON SMOD.SUB_MODEL_ID = SM.SUB_MODEL_ID
                    )";
            // Rows start with TO_COPY_SYNCHRO = 1. OLD_MODEL_ID holds the parent model of the
            // wave's sub-machine, and together with a sync row's POINT_NUMBER it later picks the
            // tacho point from the point-number mapping. A wave value whose point event,
            // sub-machine or sub-model is missing gets no row here.
            command.CommandText = string.Format(sqlCmdTemplate, m_OldDbName);
            command.ExecuteNonQuery();
        }

        //удаление всех временных таблиц
        private void RemoveTemporaryTables()
        {
            // Drops the four # tables in one batch; DROP TABLE fails on a missing table, so this
            // relies on CreateTemporaryTables having created all of them.
            SqlCommand command = 
                new SqlCommand(
                @"
                DROP TABLE #WaveDataLink
                DROP TABLE #WaveValueMeasurementLink
                DROP TABLE #ParamValueMeasurementLink
                DROP TABLE #MachineEventsLink"
                , m_Connection);
            command.CommandTimeout = 0;
            command.ExecuteNonQuery();

            // Removes the mapping tables written by WriteTablesToDB once all SQL that joins them
            // has run.
            m_dsLink.DropTablesFromDB(m_Connection);
        }

        //перенос записей о событиях о событии агрегата
        private void CopyMachineEvents()
        {
            // Inserts one event per old event whose machine appears in the machine mapping table;
            // events of unmapped machines are left out, and every imported event gets the same
            // TYPE_EVENT_ID constant.
            string sqlCmdTemplate =
                    @"INSERT INTO dbo.TMACHINE_EVENTS (MACHINE_EVENT_ID, EVENT_TIME, TYPE_EVENT_ID, MACHINE_ID)
                    SELECT MEL.MACHINE_EVENT_ID, OME.EVENT_TIME, '3', ML.MACHINE_ID
                    FROM {0}.dbo.TMACHINE_EVENTS AS OME
                    JOIN dbo.#MachineEventsLink AS MEL ON MEL.OLD_MACHINE_EVENT_ID = OME.MACHINE_EVENT_ID
                    JOIN dbo.{1} AS ML ON ML.OLD_MACHINE_ID = OME.MACHINE_ID";
            SqlCommand sqlCommand =
                new SqlCommand(
                    string.Format(sqlCmdTemplate, m_OldDbName, m_dsLink.DtMachinesLink.TableName)
                    , m_Connection);
            sqlCommand.CommandTimeout = 0;
            sqlCommand.ExecuteNonQuery();
        }

        //перенос записей о режимных точках и значениях параметров
        private void CopyPointEvents()
        {
            // Builds one TMEASUREMENTS row per old wave value and per mapped old parameter value,
            // using the GUIDs prepared in the link tables; PARAM is the union of both sources,
            // each row carrying its point event, parameter setting and channel setting.
            SqlCommand command = m_Connection.CreateCommand();
            // The point event supplies time and comment, TMACHINE_POINT_EVENT_LINKS leads to the
            // new machine event GUID, and the sub-machine to sub-model path gives the parent
            // model, so the point mapping is chosen by old point setting and old model together.
            // The J subquery, over tables of the current database, keeps only rows whose machine
            // model setting, point, channel and parameter combination exists at machine-model or
            // element-model level. The WHERE drops every point event that has spectrum values in
            // the old database.
            command.CommandText =
                @"INSERT INTO dbo.TMEASUREMENTS (MEASUREMENT_ID, MEASURE_TIME, PARAMETER_SETTING_ID, MACHINE_EVENT_ID, POINT_ID, CHANNEL_SETTING_ID, COMMENT)
                                SELECT PARAM.MEASUREMENT_ID, PE.POINT_EVENT_TIME, PARAM.PARAMETER_SETTING_ID, MEL.MACHINE_EVENT_ID, PSPL.POINT_ID, PARAM.CHANNEL_SETTING_ID, PE.COMMENT
                                    FROM ( 
                                           (SELECT WML.MEASUREMENT_ID, WV.POINT_EVENT_ID, WSPL.PARAMETER_SETTING_ID, WSPL.CHANNEL_SETTING_ID FROM "
                                          + m_OldDbName + @".dbo.TWAVE_VALUES AS WV JOIN dbo." + m_dsLink.DtOldWaveSettingsToParamLink.TableName + @" AS WSPL ON WSPL.OLD_WAVE_SETTING_ID = WV.WAVE_SETTING_ID JOIN dbo.#WaveValueMeasurementLink AS WML ON WML.WAVE_VALUE_ID = WV.WAVE_VALUE_ID) UNION (SELECT PML.MEASUREMENT_ID, PV.POINT_EVENT_ID, PPL.PARAMETER_SETTING_ID, PPL.CHANNEL_SETTING_ID FROM "
                                          + m_OldDbName + @".dbo.TPARAM_VALUES AS PV JOIN dbo." + m_dsLink.DtOldParamToParamLink.TableName + @" AS PPL ON PPL.OLD_PARAM_SETTING_ID = PV.PARAM_SETTING_ID JOIN dbo.#ParamValueMeasurementLink AS PML 
                                                    ON PML.PARAM_VALUE_ID = PV.PARAM_VALUE_ID AND PML.PARAMETER_SETTING_ID = PPL.PARAMETER_SETTING_ID)
                                          ) AS PARAM JOIN "
                                          + m_OldDbName + @".dbo.TPOINT_EVENTS AS PE ON PE.POINT_EVENT_ID = PARAM.POINT_EVENT_ID JOIN "
                                          + m_OldDbName + @".dbo.TMACHINE_POINT_EVENT_LINKS AS MPEL ON MPEL.POINT_EVENT_ID = PE.POINT_EVENT_ID JOIN dbo.#MachineEventsLink AS MEL ON MEL.OLD_MACHINE_EVENT_ID = MPEL.MACHINE_EVENT_ID JOIN "
                                          + m_OldDbName + @".dbo.TSUB_MACHINES AS SM ON SM.SUB_MACHINE_ID = PE.SUB_MACHINE_ID JOIN "
                                            + m_OldDbName + @".dbo.TSUB_MODELS AS SMOD ON SMOD.SUB_MODEL_ID = SM.SUB_MODEL_ID JOIN dbo." + m_dsLink.DtOldPointSettingToPointLink.TableName 
                                          + @" AS PSPL 
                                        ON PSPL.OLD_POINT_SETTING_ID = PE.POINT_SETTING_ID AND PSPL.OLD_MODEL_ID = SMOD.PARENT_MODEL_ID 
                                    -- Костыль. Отсеиваем те модели агрегатов в которых есть элементы с режимными точкам которые есть и в текущем
                                    JOIN 
                                    (
                                        -- MACHINE MODEL
                                            SELECT
                                            MMS.MACHINE_MODEL_SETTING_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PAR_S.PARAMETER_SETTING_ID
                                            FROM TMACHINE_MODEL_SETTINGS MMS
                                            INNER JOIN TPOINT_MM_SETTINGS_LINKS PMMSL ON PMMSL.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
                                            INNER JOIN TPOINT P ON P.POINT_ID = PMMSL.POINT_ID
                                            INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                                            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
                                            INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                                            INNER JOIN TPARAMETER_SETTINGS PAR_S ON PAR_S.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                                        UNION
                                        -- ELEMENT MODEL
                                            SELECT
                                            EMMMS.MACHINE_MODEL_SETTING_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PARAM_S.PARAMETER_SETTING_ID
                                            FROM TELEMENT_MODEL_IN_MM_SETTINGS EMMMS 
                                            JOIN TPOINT_ELEMENT_MM_LINKS PEMMSL ON PEMMSL.ELEMENT_MODEL_IN_MM_SETTING_ID = EMMMS.ELEMENT_MODEL_IN_MM_SETTING_ID
                                            JOIN DBO.TPOINT P ON P.POINT_ID = PEMMSL.POINT_ID
                                            JOIN DBO.TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                                            JOIN DBO.TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
                                            JOIN DBO.TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                                            JOIN DBO.TPARAMETER_SETTINGS PARAM_S ON PARAM_S.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                                    ) AS J ON
                                        J.MACHINE_MODEL_SETTING_ID = PSPL.MACHINE_MODEL_SETTING_ID AND
                                        J.POINT_ID = PSPL.POINT_ID AND 
                                        J.CHANNEL_SETTING_ID = PARAM.CHANNEL_SETTING_ID AND 
                                        J.PARAMETER_SETTING_ID = PARAM.PARAMETER_SETTING_ID
                                    WHERE PE.POINT_EVENT_ID NOT IN (SELECT POINT_EVENT_ID FROM " + m_OldDbName + @".dbo.TSPECTRUM_VALUES) ";
            command.CommandTimeout = 0;
            command.ExecuteNonQuery();
        }

        //перенос параметров (общие значения)
        private void CopyParamValues()
        {
            // Copies each old parameter value once per matching row of #ParamValueMeasurementLink,
            // under a new PARAM_VALUE_ID; the IN filter keeps only values whose measurement
            // survived the filters of CopyPointEvents, so no value refers to a missing
            // measurement.
            string sqlCmdTemplate =
                string.Format(
                    @"INSERT INTO dbo.TPARAM_VALUES (PARAM_VALUE_ID, VALUE, MEASUREMENT_ID)
                    SELECT NEWID(), PV.PARAM_VALUE, PML.MEASUREMENT_ID FROM {0}.dbo.TPARAM_VALUES AS PV 
                    JOIN dbo.#ParamValueMeasurementLink AS PML ON PML.PARAM_VALUE_ID = PV.PARAM_VALUE_ID
                    WHERE PML.MEASUREMENT_ID IN (SELECT MEASUREMENT_ID FROM dbo.TMEASUREMENTS)", m_OldDbName);
            SqlCommand sqlCommand = new SqlCommand(sqlCmdTemplate, m_Connection);
            sqlCommand.CommandTimeout = 0;
            sqlCommand.ExecuteNonQuery();
        }

        //перенос волн (ссылки на данные)
        private void CopyWaveData()
        {
            // The batch first inserts one TWAVE_DATA row per imported wave measurement, keyed by
            // the GUID from #WaveDataLink. It then selects the same waves with machine, point,
            // channel, parameter and measurement IDs plus the raw WAVE_DATA blob; the joins on
            // TMEASUREMENTS and TMACHINE_EVENTS limit this to waves whose rows the earlier steps
            // inserted.
            string sqlCmdTemplate = string.Format(
                @"
                    -- Копирование ссылок на волны
                    INSERT INTO dbo.TWAVE_DATA (WAVE_DATA_ID, WAVE_VALIDITY, MEASUREMENT_ID) 
                    SELECT WDL.WAVE_DATA_ID, '0', WML.MEASUREMENT_ID
                    FROM {0}.dbo.TWAVE_VALUES AS WV 
                    JOIN dbo.#WaveDataLink AS WDL ON WDL.OLD_WAVE_DATA_ID = WV.WAVE_DATA_ID 
                    JOIN dbo.#WaveValueMeasurementLink AS WML ON WML.WAVE_VALUE_ID = WV.WAVE_VALUE_ID 
                    JOIN {0}.dbo.TWAVE_DATA AS WD ON WD.WAVE_DATA_ID = WV.WAVE_DATA_ID 
                    WHERE WML.MEASUREMENT_ID IN (SELECT MEASUREMENT_ID FROM dbo.TMEASUREMENTS)

                    --Чтение данных волн для копирования их файлы с сигналами
                    SELECT 
                        ME.MACHINE_ID, M.POINT_ID, M.CHANNEL_SETTING_ID, M.PARAMETER_SETTING_ID, M.MEASUREMENT_ID,
                        WD.WAVE_DATA
                    FROM {0}.DBO.TWAVE_VALUES AS WV 
                    JOIN DBO.#WAVEDATALINK AS WDL ON WDL.OLD_WAVE_DATA_ID = WV.WAVE_DATA_ID 
                    JOIN DBO.#WAVEVALUEMEASUREMENTLINK AS WML ON WML.WAVE_VALUE_ID = WV.WAVE_VALUE_ID 
                    JOIN {0}.DBO.TWAVE_DATA AS WD ON WD.WAVE_DATA_ID = WV.WAVE_DATA_ID 
                    JOIN DBO.TMEASUREMENTS M ON M.MEASUREMENT_ID = WML.MEASUREMENT_ID
                    JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID"
                , m_OldDbName);

            SqlCommand sqlCommand = null;
            SqlDataReader sqlReader = null;

            try
            {
                sqlCommand = new SqlCommand(sqlCmdTemplate, m_Connection);
                sqlCommand.CommandTimeout = 0;
                // The INSERT returns no result set, so the reader starts on the rows of the
                // SELECT.
                sqlReader = sqlCommand.ExecuteReader();

                // WaveDataCopier reads from the open reader and writes through the file manager;
                // the reader stays open until CopyData returns, and both ADO.NET objects are
                // disposed in the finally block even if copying throws.
                WaveDataCopier waveDataCopier = new WaveDataCopier(sqlReader, m_WavesDataManager);
                waveDataCopier.CopyData();
            }
            finally
            {
                if (sqlCommand != null)
                    sqlCommand.Dispose();

                if (sqlReader != null)
                    sqlReader.Dispose();
            }

        }

        /// <summary>
        /// Производит проверку синхроданных и исключает данные с некорректной односоставной информацией
        /// </summary>
        private void CheckInvalidSyncData()
        {
            // Collects wave data IDs whose tacho parameter has a unit other than RPM or RPS; the
            // same ID may be added more than once, which only repeats the same update below.
            List<Guid> invalidSyncDataWaveDataIdList = new List<Guid>();

            // For each new wave data with old sync rows, finds the tacho point through the
            // point-number mapping by old model and old point number. It then takes the
            // measurement at that tacho point in the same machine event whose parameter setting
            // has SIGNAL_TYPE_ID 5, and returns its parameter value and unit type. Sync rows with
            // no such tacho measurement produce no row here, so they keep TO_COPY_SYNCHRO = 1.
            string sqlCmdTemplate =
                string.Format(@"
                SELECT wd.WAVE_DATA_ID ,sd.SYNC_DATA, sd.TIME_PRECISION ,pv.[VALUE],fps.UNIT_TYPE_ID  FROM 
	            TMEASUREMENTS ms 
	            INNER JOIN TWAVE_DATA wd ON wd.MEASUREMENT_ID = ms.MEASUREMENT_ID
                INNER JOIN dbo.#WaveDataLink AS wdl ON wdl.WAVE_DATA_ID = wd.WAVE_DATA_ID
                INNER JOIN {0}.dbo.TSYNC_DATA AS sd ON wdl.OLD_WAVE_DATA_ID = sd.WAVE_DATA_ID
                INNER JOIN dbo.{1} AS pntpl 
                        ON pntpl.OLD_MODEL_ID = wdl.OLD_MODEL_ID AND pntpl.OLD_POINT_NUMBER = sd.POINT_NUMBER 
	            INNER JOIN TMEASUREMENTS mst ON mst.MACHINE_EVENT_ID = ms.MACHINE_EVENT_ID
									            AND mst.POINT_ID = pntpl.TACHO_POINT_ID
                INNER JOIN TPARAMETER_SETTINGS fps ON 
								            fps.PARAMETER_SETTING_ID = mst.PARAMETER_SETTING_ID 
								            AND fps.SIGNAL_TYPE_ID = 5
                INNER JOIN TPARAM_VALUES pv ON pv.MEASUREMENT_ID = mst.MEASUREMENT_ID",
                    m_OldDbName, m_dsLink.DtOldPointNumberToTachoPointNumber.TableName);

            SqlCommand sqlCmd = null;
            SqlDataReader sqlDataReader = null;
            try
            {
                sqlCmd = new SqlCommand(sqlCmdTemplate, m_Connection);
                sqlCmd.CommandTimeout = 0;
                sqlDataReader = sqlCmd.ExecuteReader();
                while (sqlDataReader.Read())
                {
                    // Values are read by ordinal from GetSynchroIndexes, so reordering the SELECT
                    // columns breaks these getters.
                    Guid waveDataID = sqlDataReader.GetGuid((int)GetSynchroIndexes.WaveDataID);

                    // The integer unit type id is cast straight to UnitTypes; only RPM and RPS
                    // pass the check below.
                    UnitTypes unitType = (UnitTypes)sqlDataReader.GetInt32((int)GetSynchroIndexes.UnitType);

                    if (unitType != UnitTypes.RPM &&  unitType != UnitTypes.RPS)
                    {
                        invalidSyncDataWaveDataIdList.Add(waveDataID);
                        continue;
                    }
                    
                    //на случай если захочется что-то проверить

                    uint[] syncData = CommonRoutines.ConvertToUInt32Array(sqlDataReader.GetSqlBinary((int)GetSynchroIndexes.SyncData).Value);
                    int timePrecision = sqlDataReader.GetInt32((int)GetSynchroIndexes.TimePrecision);
                    float frequencyValue = sqlDataReader.GetFloat((int)GetSynchroIndexes.FrequencyValue);
                }
            }
            finally
            {
                // The reader is closed before the updates below, because a connection cannot run
                // another command while a reader is open on it unless multiple active result sets
                // are enabled.
                if (sqlDataReader != null)
                {
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                }

                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
            
            // Clearing TO_COPY_SYNCHRO makes CopySyncData skip every sync row of that wave data;
            // the wave data itself stays imported.
            string toSetFalseCopyingWaveDataTemplate = @" UPDATE dbo.#WaveDataLink SET TO_COPY_SYNCHRO = 0
                                    WHERE  WAVE_DATA_ID = @WaveDataID";

            // One parameterized command is created and reused; only the value of @WaveDataID
            // changes on each pass.
            SqlCommand toSetFalseCommand = new SqlCommand(toSetFalseCopyingWaveDataTemplate, m_Connection);
            toSetFalseCommand.CommandTimeout = 0;
            toSetFalseCommand.Parameters.Add("@WaveDataID", System.Data.SqlDbType.UniqueIdentifier);

            // An empty list executes nothing and leaves every flag at 1.
            foreach (Guid id in invalidSyncDataWaveDataIdList)
            {
                toSetFalseCommand.Parameters["@WaveDataID"].Value = id;
                toSetFalseCommand.ExecuteNonQuery();
            }
        }

        //перенос данных синхронизации
        private void CopySyncData()
        {
            // Copies old sync rows only for wave data still flagged TO_COPY_SYNCHRO = 1 and
            // present in TWAVE_DATA, replacing the old point number with TACHO_POINT_ID from the
            // point-number mapping; rows with no mapping for their model and point number are left
            // out.
            string sqlCmdTemplate =
                string.Format(
                @"INSERT INTO dbo.TSYNC_DATA (SYNC_DATA_ID, SYNC_DATA, COUNT, TIME_PRECISION, TACHO_POINT_ID, WAVE_DATA_ID) 
                    SELECT
                        NEWID(), SD.SYNC_DATA, SD.COUNT, SD.TIME_PRECISION, PNTPNL.TACHO_POINT_ID, WDL.WAVE_DATA_ID 
                    FROM {0}.dbo.TSYNC_DATA AS SD
                    JOIN dbo.#WaveDataLink AS WDL ON WDL.OLD_WAVE_DATA_ID = SD.WAVE_DATA_ID AND WDL.TO_COPY_SYNCHRO = 1
                    JOIN dbo.{1} AS PNTPNL 
                        ON PNTPNL.OLD_MODEL_ID = WDL.OLD_MODEL_ID AND PNTPNL.OLD_POINT_NUMBER = SD.POINT_NUMBER 
                    WHERE WDL.WAVE_DATA_ID IN (SELECT WAVE_DATA_ID FROM dbo.TWAVE_DATA)", m_OldDbName, m_dsLink.DtOldPointNumberToTachoPointNumber.TableName);
            SqlCommand sqlCommand = new SqlCommand(sqlCmdTemplate, m_Connection);
            sqlCommand.CommandTimeout = 0;
            sqlCommand.ExecuteNonQuery();
        }

        //перенос данных диагностических отчетов
        private void CopyDiagRepData()
        {
            // Seven batches run in array order: drop a leftover #OldNewRepID, create it, fill it
            // and copy reports, copy machine rows, regimes and states, then drop it again. As
            // separate parameterless commands on one connection, they share the temp table through
            // the session.
            string[] tempTableCreation = new string[7];
            // Removes a #OldNewRepID already in the session, which would otherwise make the CREATE
            // below fail.
            tempTableCreation[0] =
            @"
                    IF OBJECT_ID('tempdb..#OldNewRepID') IS NOT NULL DROP TABLE #OldNewRepID     
                ";

            tempTableCreation[1] =
            @"
                CREATE TABLE #OldNewRepID
                (
                    oldID int,
                    newID uniqueidentifier
                )";
            // Gives each old segment report a new GUID and inserts one shop report per report
            // whose segment maps to a shop; the INSERT has no column list, so the SELECT order
            // must match the column order of TSHOP_REPORT.
            tempTableCreation[2] = string.Format(@"
                    INSERT INTO dbo.#OldNewRepID
                    SELECT REPORT_DATA_ID,NEWID() FROM {0}.dbo.TSEGMENT_REPORT_DATA

                    INSERT INTO dbo.TSHOP_REPORT
                    SELECT onr.newID, onw.SHOP_ID, rd.DATETIME_FROM,rd.DATETIME_TO,rd.DATETIME_UPDATE
                    FROM  {0}.dbo.TSEGMENT_REPORT_DATA rd
                    INNER JOIN dbo.{1} onw ON onw.OLD_SHOP_ID = rd.SEGMENT_ID
                    INNER JOIN #OldNewRepID onr ON rd.REPORT_DATA_ID = onr.oldID 
                ", m_OldDbName, m_dsLink.DtShopsLink.TableName);

            // The scalar subquery returns the recommendation id only when the old ENUM_ID exists
            // in TRECOMENDATIONS and NULL otherwise; the inner joins drop machine rows that lack
            // run hours, a recommendation record, a machine mapping or a report.
            tempTableCreation[3] = string.Format(@"
                    INSERT INTO TSHOP_REPORT_MACHINE
                    SELECT onr.newID,onw.MACHINE_ID, rmd.ALARM,rmd.WARNING, mrh.RUN_HOURS,
                            (select RECOMENDATION_ID from dbo.TRECOMENDATIONS where RECOMENDATION_ID = mrc.ENUM_ID) as RECOM_ID
                    FROM 
                    {0}.dbo.TSEGMENT_REPORT_MACHINE_DATA rmd
                    INNER JOIN {0}.dbo.TMACHINE_RUNHOURS mrh ON mrh.RUNHOURS_ID = rmd.RUNHOURS_ID
                    INNER JOIN {0}.dbo.TMACHINE_RECOM mrc ON mrc.RECOM_ID = rmd.RECOM_ID
                    INNER JOIN dbo.{1} onw ON onw.OLD_MACHINE_ID = rmd.MACHINE_ID
                    INNER JOIN #OldNewRepID onr ON rmd.REPORT_DATA_ID = onr.oldID
                    ", m_OldDbName, m_dsLink.DtMachinesLink.TableName);
            // GROUP BY collapses repeated regime rows with the same report, machine, time and
            // enum; two identical rows for one report and machine become a single insert.
            tempTableCreation[4] = string.Format(@"
                    INSERT INTO TSHOP_REPORT_MACHINE_REGIME
                    SELECT onr.newID, onw.MACHINE_ID, mr.DATETIME_REGIME, mr.ENUM_ID
                    FROM 
                    {0}.dbo.TSEGMENT_REPORT_MACHINE_REGIME rmr
                    INNER JOIN {0}.dbo.TMACHINE_REGIME mr ON mr.REGIME_ID = rmr.REGIME_ID
                    INNER JOIN dbo.{1} onw ON onw.OLD_MACHINE_ID = rmr.MACHINE_ID
                    INNER JOIN #OldNewRepID onr ON rmr.REPORT_DATA_ID = onr.oldID
                    GROUP BY onr.newID, onw.MACHINE_ID, mr.DATETIME_REGIME, mr.ENUM_ID
                ", m_OldDbName, m_dsLink.DtMachinesLink.TableName);
                        // Same pattern as the regime batch but without grouping, so repeated state
                        // rows are inserted as they are.
                        tempTableCreation[5] = string.Format(@"
                    INSERT INTO TSHOP_REPORT_MACHINE_STATE
                    SELECT onr.newID, onw.MACHINE_ID, ms.DATETIME_STATE, ms.ENUM_ID
                    FROM 
                    {0}.dbo.TSEGMENT_REPORT_MACHINE_STATE rms
                    INNER JOIN {0}.dbo.TMACHINE_STATE ms ON ms.STATE_ID = rms.STATE_ID
                    INNER JOIN dbo.{1} onw ON onw.OLD_MACHINE_ID = rms.MACHINE_ID
                    INNER JOIN #OldNewRepID onr ON rms.REPORT_DATA_ID = onr.oldID
                ", m_OldDbName, m_dsLink.DtMachinesLink.TableName);

                // Drops #OldNewRepID so this step leaves no table behind in the session.
                tempTableCreation[6] =
                @"
                    IF OBJECT_ID('tempdb..#OldNewRepID') IS NOT NULL DROP TABLE #OldNewRepID     
                ";
            SqlCommand sqlCommand = null;

            try
            {
                // Each batch gets its own command; an exception stops the loop, so the later
                // batches do not run.
                foreach (string sqlCmdTemplate in tempTableCreation)
                {
                    sqlCommand = new SqlCommand(sqlCmdTemplate, m_Connection);
                    sqlCommand.CommandTimeout = 0;
                    sqlCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                if (sqlCommand != null)
                    sqlCommand.Dispose();
            }
        }
    }
}
