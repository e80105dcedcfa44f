/*
 * Exports the given machines' out-of-route long-signal measurements into route files and returns
 * one transfer task per written file. DoOperation prepares the location query, runs
 * StoreLongSignalPointsData, and disposes the query before calling Complete. The export first
 * groups the requested machines by workshop codes read from the database, which also fills each
 * entry's MachineNumber. It then queries the measurements of every result point, fetches their
 * wave data through a nested operation, and writes ORT routes with one vibro point each. Progress
 * moves from 0 to 75 over three per-machine phases, and on failure the temporary files of tasks
 * already collected are deleted and the list is emptied.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.ComponentModel;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;
using VdeMathLib;
using Zenledor.VDEConnectivity;

using Astd3DataFileLib;
using Astd3DataFileLib;
using Zenledor.VDEDataArrayFilesManager;

using Zenledor.Astd3DataFiles;

using System.IO;
using System.Text;



namespace Zenledor.VDESrv
{
    #region StoreLongSignalPoints2FileOperation class

    /// <summary>
    /// Сохранение сигнальных точек ORT в файл. WaveValues out of routes in the file.
    ///<param name=machines>Набор машин и соответствующих им сигнальных точек ORT.</param>
    ///<param name=storageOptions>Опция хранения файлов экспорта (в пределах одного цеха).</param>
    /// </summary>
    internal sealed class StoreLongSignalPoints2FileOperation : BaseOperation
    {
        /// <summary>
        /// Input for one machine: its ID, the result points whose channels are exported, and
        /// LongSignalIDs, whose length is written as each route's point counts. MachineNumber is
        /// overwritten from the database in GetMachinesListForExportInspections before any file is
        /// written.
        /// </summary>
        public class MachineLongSignalIDs
        {
            public Guid MachineID;
            public Guid[] LongSignalIDs;
            public PointDO[] ResPoints;
            public int MachineNumber;
        }

        /// <summary>
        /// Ordinal positions of the ten columns in the m_sqlGetMachinesLocationInfo SELECT list;
        /// the reader calls depend on both staying in the same order.
        /// </summary>
        private enum MachinesLocationInfoIndexes
        {
            CompanyCode,
            CompanyName,
            PlantCode,
            PlantName,
            DivisionOrderNum,
            DivisionName,
            ShopCode,
            ShopName,
            MachineId,
            MachineNumber
        }

        /// <summary>
        /// Ordinal positions of the five columns selected in GetMeasurementIDs, in the same order
        /// as that SELECT list.
        /// </summary>
        private enum MeasurementIndexes
        {
            EventTime,
            MachineEventID,
            ChannelSettingID,
            MeasurementID,
            Comment
        }

        /// <summary>
        /// Progress window, in percent, for the export: BEGIN is reached after the workshop lookup
        /// and END once every machine is written.
        /// </summary>
        private const float STORE_INSP_PROGRESS_BEGIN = 5;
        private const float STORE_INSP_PROGRESS_END = 75;

        private AsyncOperation m_AsyncOperation;
        /// <summary>
        /// Last value sent by ReportProgress; starting below zero lets the initial report of 0 go
        /// out.
        /// </summary>
        private float m_PreviousProgress = -1F;
        /// <summary>
        /// One transfer task per written route file. It is readonly and never null, so GetResult
        /// always returns true; it is emptied if the export fails.
        /// </summary>
        private readonly List<SQL2FileTransferTaskDO> m_Result = new List<SQL2FileTransferTaskDO>();
        private readonly string m_Destination;
        private List<MachineLongSignalIDs> m_machines;
        private string m_ResultFileName = String.Empty;

        private SqlCommand m_sqlGetMachinesLocationInfo;
        private ExportStorageOption m_StorageOptions;
        private readonly IFloatDataArrayFileManager m_WaveDataManager;

        /// <summary>
        /// Stores the export inputs and marks the operation as a SQL-using read that requests a
        /// read block and R rights. The machines list is kept by reference, and its MachineNumber
        /// fields are updated during the run.
        /// </summary>
        public StoreLongSignalPoints2FileOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            string destination, List<MachineLongSignalIDs> machines, ExportStorageOption StorageOptions)
            : base(parentOperation, contextObject)
        {
            m_Destination = destination;
            m_machines = machines;
            m_StorageOptions = StorageOptions;
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;

            m_ActivityName = ResourceLoaderStr.GetString("StoreORTPointsSQLDataToFileOperation_Activity_Init");
            m_OperationName = ResourceLoaderStr.GetString("StoreORTPointsSQLDataToFileOperation_Name");

            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        /// <summary>
        /// Any exception is reported, kept and handed to Complete rather than rethrown, so
        /// m_IsHaveResults stays false on failure.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            Exception Error = null;
            m_AsyncOperation = asyncOp;
            try
            {
                m_IsHaveResults = false;

                // Создаем SQL запросы
                CreateSQLs();

                StoreLongSignalPointsData();

                System.Diagnostics.Trace.WriteLine("");

                m_IsHaveResults = true;
            }
            catch (Exception ex)
            {
                Error = ex;
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Уничтожаем SQL запросы.
                DisposeSQLs();

                // Complete runs last, after the prepared command is released, with Error null on
                // success.
                Complete(Error, asyncOp);
            }
        }

        /// <summary>
        /// Returns the task list itself, which may be empty after a failure or when no measurements
        /// were found.
        /// </summary>
        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return Result != null;
        }

        /// <summary>
        /// Runs three phases per machine: read the measurements of each result point, fetch their
        /// wave data, then write route files. GetMachinesListForExportInspections must run before
        /// the writing loop, and the prepared location command must already exist.
        /// </summary>
        private void StoreLongSignalPointsData()
        {
            try
            {
                // Initial report; it goes out because m_PreviousProgress starts at -1.
                ReportProgress(0);

                // With no machines the method returns before any query and without the final END
                // report.
                if (m_machines.Count < 1)
                    return;

                List<WorkshopInfo> machinesListForExport = new List<WorkshopInfo>();
                // Must precede the writing loop, because it fills MachineNumber in m_machines,
                // which is written into each MachineTag and vibro point.
                GetMachinesListForExportInspections(machinesListForExport);

                float progress = STORE_INSP_PROGRESS_BEGIN;

                // задаем общее количество устновленных каналов и общее количество прогнозов
                float progressStep = (75 - 5) / 3.0f;
                ReportProgress(progress);

                // An empty list means none of the requested machines was found in the database;
                // returning here also skips the END report.
                if (machinesListForExport.Count < 1)
                    return;

                try
                {
                    #region findLongSignalData

                    int total = 0;
                    // For each machine, holds one inspection list per result point, in ResPoints
                    // order. It is keyed by MachineID, so a machine listed twice in m_machines
                    // makes Add throw ArgumentException.
                    Dictionary<Guid, List<List<SignalInspectionHandlerDO>>> measurementsForMachinePoints =
                        new Dictionary<Guid, List<List<SignalInspectionHandlerDO>>>();
                    foreach (MachineLongSignalIDs machineMeasures in m_machines)
                    {
                        List<List<SignalInspectionHandlerDO>> measInfo = new List<List<SignalInspectionHandlerDO>>();
                        for (int j = 0; j < machineMeasures.ResPoints.Length; j++)
                        {
                            List<SignalInspectionHandlerDO> thisPointMeasures;
                            GetMeasurementIDs(machineMeasures.MachineID,
                                machineMeasures.ResPoints[j].Properties.Identifier, out thisPointMeasures);
                            measInfo.Add(thisPointMeasures);
                            foreach (SignalInspectionHandlerDO insp in thisPointMeasures)
                            {
                                total += insp.ChannelsData.Count;
                            }
                        }
                        // First-phase share, added once the machine's measurements are read; the
                        // second and third shares follow the wave fetch and the file writing.
                        progress += progressStep / (float)m_machines.Count;
                        ReportProgress(progress);
                        measurementsForMachinePoints.Add(machineMeasures.MachineID, measInfo);
                    }
                    #endregion

                    foreach (MachineLongSignalIDs machineMeasures in m_machines)
                    {
                        // Each file is tagged with the codes of the workshop that holds its
                        // machine.
                        WorkshopInfo workshopInfo = machinesListForExport.Find(delegate(WorkshopInfo storedElement)
                        {
                            return storedElement.Machines.Contains(machineMeasures.MachineID);
                        }) ?? machinesListForExport[0];
                        // Получаем список ID диагностических данных
                        List<Guid> dataIDs = new List<Guid>();
                        List<List<SignalInspectionHandlerDO>> insps;
                        insps = measurementsForMachinePoints[machineMeasures.MachineID];
                        // Regroups all of the machine's measurements by channel setting ID (the
                        // ChannelsData key), across all its points. Each entry keeps the
                        // measurement ID, the inspection ID and the inspection time, in query
                        // order within each point.
                        SortedDictionary<Guid, List<MeasData>> measurements = new SortedDictionary<Guid, List<MeasData>>();
                        foreach (List<SignalInspectionHandlerDO> insp in insps)
                            foreach (SignalInspectionHandlerDO item in insp)
                            {
                                foreach (KeyValuePair<Guid, ChannelDataHandlerDO> pair in item.ChannelsData)
                                {
                                    dataIDs.Add(pair.Value.DataId);
                                    MeasData meas = new MeasData();
                                    meas.ID = pair.Value.DataId;
                                    meas.InspID = item.InspectionId;
                                    meas.Time = item.InspectionTime;
                                    if (!measurements.ContainsKey(pair.Key))
                                    {
                                        List<MeasData> mdl = new List<MeasData>();
                                        mdl.Add(meas);
                                        measurements.Add(pair.Key, mdl);
                                    }
                                    else measurements[pair.Key].Add(meas);
                                }
                            }
                        // Fetches wave data for every measurement of this machine in one call;
                        // entries are matched back by DataId below.
                        LongSignalChannelDataDO[] wdtt = GetLongSignalChannelDatas(dataIDs.ToArray());
                        progress += progressStep / (float)m_machines.Count;
                        ReportProgress(progress);

                        // Current task, file and vibro point. They carry over between points and
                        // channels and are replaced only when the inspection ID changes.
                        SQL2FileTransferTaskDO SQL2FileTask = null;
                        Astd3RouteFile inspRouteFile = null;
                        IVibroPointData vibroPointData = null;
                        for (int j = 0; j < machineMeasures.ResPoints.Length; j++)
                        {
                            // Reset per point, so the first measurement of each point always
                            // starts a new file.
                            Guid thisInsp = Guid.Empty;

                            for (int c = 0; c < machineMeasures.ResPoints[j].ModelPoint.Channels.Count; c++)
                            {
                                VibroChannelDO item = machineMeasures.ResPoints[j].ModelPoint.Channels[c] as VibroChannelDO;
                                if (measurements.ContainsKey(item.Properties.Identifier))
                                {
                                    List<MeasData> measData = measurements[item.Properties.Identifier];
                                    foreach (MeasData md in measData)
                                    {
                                        // A new file starts whenever this measurement's inspection
                                        // differs from the one just written. The walk goes by
                                        // channel and then by measurement, so a point whose
                                        // channels A and B both hold inspections I1 and I2 yields
                                        // four files: I1 and I2 for A, then I1 and I2 again for B.
                                        if (thisInsp != md.InspID)
                                        {
                                            thisInsp = md.InspID;
                                            // The previous task is kept only now, once its file is
                                            // complete; the machine's last task is kept after the
                                            // point loop.
                                            if (SQL2FileTask != null)
                                            {
                                                m_Result.Add(SQL2FileTask);
                                            }
                                            if (inspRouteFile != null)
                                            {
                                                inspRouteFile.Close();
                                            }

                                            // Task built from the workshop's codes and names. Its
                                            // TmpFileName is the path the route file is opened on
                                            // and the one deleted on failure.
                                            SQL2FileTask = new SQL2FileTransferTaskDO(workshopInfo.SystemCode, workshopInfo.SystemName,
                                                workshopInfo.CompanyCode, workshopInfo.CompanyName,
                                                workshopInfo.DivisionCode, workshopInfo.DivisionName,
                                                workshopInfo.PlantCode, workshopInfo.PlantName,
                                                workshopInfo.WorkShopCode, workshopInfo.WorkShopName,
                                                ExportDataFormat.VibroInfo,
                                                // Дата в маске имени файла берется из времени создания замеров (самые разные дни)
                                                ExportRange.CreationDefault, // Используется в маски имени файла. Влияет только на маску.
                                                m_StorageOptions,
                                                false,
                                                m_Destination);

                                            inspRouteFile = new Astd3RouteFile();
                                            inspRouteFile.Open(SQL2FileTask.TmpFileName, E_ASTD3_FILE_OPEN_MODE.AOM_Write);
                                            {
	                                            ASTD3_SYSTEM_ID systemID = new ASTD3_SYSTEM_ID();
	                                            // Codes are reinterpreted as unsigned without
	                                            // overflow checks, so a code of -1 is stored as
	                                            // 4294967295. SystemCode is always 0 here, as set by
	                                            // GetMachinesListForExportInspections.
	                                            systemID.SystemCode = unchecked((uint)workshopInfo.SystemCode);
	                                            systemID.OrganizationCode = unchecked((uint)workshopInfo.CompanyCode);
	                                            systemID.PlantCode = unchecked((uint)workshopInfo.PlantCode);
	                                            systemID.DivisionCode = unchecked((uint)workshopInfo.DivisionCode);
	                                            systemID.WorkShopCode = unchecked((uint)workshopInfo.WorkShopCode);

	                                            inspRouteFile.SystemID = systemID;

	                                            MachineTag tag = new MachineTag(machineMeasures.MachineID, machineMeasures.MachineNumber);
	                                            // Each file gets its own task, so each task records
	                                            // this machine exactly once.
	                                            SQL2FileTask.Machines.Add(machineMeasures.MachineID, tag);
                                            }

                                            // Each file holds one ORT route with a single vibro
                                            // point for the current result point.
                                            IRouteData inspRouteData = inspRouteFile.CreateNewRoute();
                                            inspRouteData.Properties.OrderNumer = -1;
                                            inspRouteData.Properties.Name = String.Empty;
                                            inspRouteData.RouteType = RouteTypes.ORT;
                                            // Both counts come from the machine's LongSignalIDs
                                            // length, not from the number of points written.
                                            inspRouteData.PointCount = (uint)machineMeasures.LongSignalIDs.Length;
                                            inspRouteData.MeasuredPointCount = (uint)machineMeasures.LongSignalIDs.Length;
                                            inspRouteData.SavedPointType = SavedPointTypes.Missing;

                                            vibroPointData = inspRouteData.CreateNewVibroPoint();
                                            // Uses the database machine number filled in during
                                            // the workshop lookup, cast without overflow checks.
                                            vibroPointData.MachineID = unchecked((uint)machineMeasures.MachineNumber);
                                            vibroPointData.MachinePoint = machineMeasures.ResPoints[j].Properties;
                                            vibroPointData.ModelPointProperties = machineMeasures.ResPoints[j].ModelPoint.Properties;
                                        }
                                        // Every measurement of the channel adds a channel entry to
                                        // the current vibro point, even when no wave data is found
                                        // for it.
                                        IVibroChannelData inspChData = vibroPointData.CreateNewVibroChannel
                                            (item.SignalType);
                                        inspChData.Properties = item.Properties;
                                        // All measurements of one inspection carry that
                                        // inspection's event time, so the point's time equals the
                                        // inspection time.
                                        vibroPointData.MeasurementTime = md.Time;
                                        
                                        int k;
                                        // Linear search for the wave record with this measurement
                                        // ID; k ends equal to wdtt.Length when none matches, and
                                        // the channel is then left without samples.
                                        for (k = 0; k < wdtt.Length; k++)
                                            if (wdtt[k].DataId == md.ID)
                                                break;
                                        if (k < wdtt.Length)
                                        {
                                            int cnt = wdtt[k].WaveData.Length;
                                            // Only non-empty waves are copied. The channel's
                                            // signal gets the sample array and the channel model's
                                            // wave properties, then has Samples, the frequency
                                            // limits and the unit type replaced from the stored
                                            // long-signal properties, and gets the measurement
                                            // time.
                                            if (cnt > 0)
                                            {
                                                (inspChData.Signal as IWave).Data.AsFloat = wdtt[k].WaveData;
                                                (inspChData.Signal as IWave).Properties = item.SignalDO.SProperties as WaveProperties;
                                                (inspChData.Signal as IWave).Properties.Samples = wdtt[k].LSProperties.Samples;
                                                (inspChData.Signal as IWave).Properties.HighFrequency = wdtt[k].LSProperties.HighFrequency;
                                                (inspChData.Signal as IWave).Properties.LowFrequency = wdtt[k].LSProperties.LowFrequency;
                                                (inspChData.Signal as IWave).Properties.UnitType = wdtt[k].LSProperties.UnitType;
                                                (inspChData.Signal as IWave).MeasurementTime = md.Time;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Keeps the machine's last task and closes its file; a machine with no
                        // matching measurements adds no task.
                        if (SQL2FileTask != null)
                        {
                            m_Result.Add(SQL2FileTask);
                        }
                        if (inspRouteFile != null)
                        {
                            inspRouteFile.Close();
                        }
                        progress += progressStep / (float)m_machines.Count;
                        ReportProgress(progress);
                    }
                }
                catch (Exception ex)
                {
                    // Wraps any failure in VDException. The finally block still switches the
                    // activity name and resends the current progress before the outer catch runs.
                    throw new VDException(ex);
                }
                finally
                {
                    m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_StoreExportTaskToFile");
                    ReportProgress(progress);
                }
            }
            catch (Exception)
            {
                // Deletes the temporary file of every task collected so far, then clears the list
                // and rethrows, so a failed run returns no tasks.
                foreach (SQL2FileTransferTaskDO file in m_Result)
                {
                    File.Delete(file.TmpFileName);
                }
                m_Result.Clear();
                throw;
            }

            // Reached only after both loops finish; it sends 75 even if float rounding left
            // progress just below it.
            ReportProgress(STORE_INSP_PROGRESS_END);
        }

        /// <summary>
        /// Builds and prepares the location query on the shared connection; DisposeSQLs releases
        /// it.
        /// </summary>
        private void CreateSQLs()
        {
            // Lists every machine with its company, plant, optional division and shop. The LEFT
            // JOIN keeps machines without a division, reporting order number 0 and an empty name.
            m_sqlGetMachinesLocationInfo =

                new SqlCommand(@"
                SELECT
	                ORG.CODE AS CompanyCode,
	                ORG.NAME AS CompanyName,
	                TP.CODE AS PlantCode,
	                TP.NAME AS PlantName,
	                ISNULL(TD.ORDER_NUMBER, 0) AS DivisionOrderNum,
	                ISNULL(TD.NAME, '') AS DivisionName,
	                TS.CODE AS ShopCode,
	                TS.NAME AS ShopName,
	                TM.MACHINE_ID AS MachineId, 
                    TM.NUMBER AS MachineNumber           	
                FROM TMACHINES TM
	                JOIN TSHOPS TS ON TM.SHOP_ID=TS.SHOP_ID
	                JOIN TPLANTS TP ON TS.PLANT_ID=TP.PLANT_ID
	                JOIN TORGANIZATIONS ORG ON TP.ORGANIZATION_ID=ORG.ORGANIZATION_ID
	                LEFT OUTER JOIN TDIVISIONS TD ON TS.DIVISION_ID=TD.DIVISION_ID
                ORDER BY
	                CompanyCode,
	                PlantCode,
	                DivisionOrderNum,
	                ShopCode"
            , m_SQLConnection);
            m_sqlGetMachinesLocationInfo.Prepare();
        }

        /// <summary>
        /// Reads the type-10 machine events of one machine at one point and groups their
        /// measurements by event into SignalInspectionHandlerDO objects, with one
        /// ChannelDataHandlerDO per measurement keyed by channel setting ID. The inner join with
        /// TWAVE_DATA keeps only measurements that have a wave data row.
        /// </summary>
        private void GetMeasurementIDs(Guid machineID, Guid pointID, out List<SignalInspectionHandlerDO> inspectionHandlers)
        {
            inspectionHandlers = new List<SignalInspectionHandlerDO>();

            try
            {
                const string sqlGetMeasurementIDs =
                    @"

                    SELECT
	                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.CHANNEL_SETTING_ID, M.MEASUREMENT_ID, M.COMMENT
                    FROM
	                    TMEASUREMENTS M
		                    JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                    JOIN TWAVE_DATA WD ON M.MEASUREMENT_ID=WD.MEASUREMENT_ID
                    WHERE
	                    ME.TYPE_EVENT_ID=@MachineEventTypeOutOfRoute AND 
	                    ME.MACHINE_ID=@MachineID AND 
	                    M.POINT_ID=@PointID 
                    ORDER BY 
	                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID";

                SqlCommand cmdGetMeasurementIDs = new SqlCommand(sqlGetMeasurementIDs, m_SQLConnection);
                // A timeout of 0 lets the query run without a time limit.
                cmdGetMeasurementIDs.CommandTimeout = 0;
                cmdGetMeasurementIDs.Parameters.Add(new SqlParameter("MachineID", machineID));
                cmdGetMeasurementIDs.Parameters.Add(new SqlParameter("PointID", pointID));
                cmdGetMeasurementIDs.Parameters.Add(new SqlParameter("MachineEventTypeOutOfRoute", 10));

                try
                {
                    using (SqlDataReader reader = cmdGetMeasurementIDs.ExecuteReader())
                    {
                        // Grouping relies on the ORDER BY keeping rows of one MACHINE_EVENT_ID
                        // adjacent: a new handler opens each time the event ID differs from the
                        // previous row's. Starting from Guid.Empty makes the first row always open
                        // one.
                        Guid id = Guid.Empty;
                        SignalInspectionHandlerDO inspectionHandler = null;
                        while (reader.Read())
                        {
                            DateTime dtTime = reader.GetDateTime((int)MeasurementIndexes.EventTime);
                            Guid inspId = reader.GetGuid((int)MeasurementIndexes.MachineEventID);
                            Guid channelId = reader.GetGuid((int)MeasurementIndexes.ChannelSettingID);
                            Guid dataId = reader.GetGuid((int)MeasurementIndexes.MeasurementID);
                            // A NULL comment becomes an empty string.
                            string comment = reader.IsDBNull((int)MeasurementIndexes.Comment) ?
                                String.Empty : reader.GetString((int)MeasurementIndexes.Comment);
                            if (inspId != id)
                            {
                                inspectionHandler = new SignalInspectionHandlerDO();
                                inspectionHandler.InspectionId = inspId;
                                inspectionHandler.InspectionTime = dtTime;
                                inspectionHandlers.Add(inspectionHandler);
                                id = inspId;
                            }
                            ChannelDataHandlerDO chHandler = new ChannelDataHandlerDO();
                            chHandler.DataId = dataId;
                            chHandler.Comments = comment;
                            inspectionHandler.ChannelsData.Add(channelId, chHandler);
                        }
                    }
                }
                finally
                {
                    // The command is disposed whether reading succeeds or throws.
                    cmdGetMeasurementIDs.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Failures are reported here and rethrown, so the caller's own handling also runs.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Runs a nested GetLongSignalChannelDatasOperation with no parent, on this operation's
        /// dispatcher and client handler, and returns its result. The as cast yields null when that
        /// result is not a LongSignalChannelDataDO array.
        /// </summary>
        private LongSignalChannelDataDO[] GetLongSignalChannelDatas(Guid[] measIDs)
        {
            GetLongSignalChannelDatasOperation GLSOp = new GetLongSignalChannelDatasOperation(null, m_ContextObject, measIDs);
            GLSOp.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
            GLSOp.ExecuteOperation(null);
            Object LongSignalIDs;
            GLSOp.GetResult(out LongSignalIDs);
            return LongSignalIDs as LongSignalChannelDataDO[];
        }

        /// <summary>
        /// The null check covers a failure before CreateSQLs assigned the command.
        /// </summary>
        private void DisposeSQLs()
        {
            if (m_sqlGetMachinesLocationInfo != null)
                m_sqlGetMachinesLocationInfo.Dispose();
        }

        /// <summary>
        /// Заполнение списка машин для экспорта отчетов по замерам
        /// </summary>
        /// <param name="machinesListForExport"></param>
        private void GetMachinesListForExportInspections(List<WorkshopInfo> machinesListForExport)
        {
            // сообщаем о смене этапа
            m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ShapingExportTasks");

            SqlDataReader reader = null;
            try
            {
                #region Запоняем список машин

                // Reads every machine but keeps only those in m_machines. Each kept machine gets
                // its database number copied into its entry and is grouped under a WorkshopInfo
                // with matching codes.
                reader = m_sqlGetMachinesLocationInfo.ExecuteReader();

                while (reader.Read())
                {
                    // SystemCode is always 0, so grouping depends on the company, division, plant
                    // and shop codes. DivisionCode holds the division order number, which is 0
                    // when the shop has no division.
                    int SystemCode = 0, // у дочерних нет такого параметра, заполняем для оригинала
                        CompanyCode = reader.GetInt32((int)MachinesLocationInfoIndexes.CompanyCode),
                        DivisionCode = reader.GetInt32((int)MachinesLocationInfoIndexes.DivisionOrderNum),
                        PlantCode = reader.GetInt32((int)MachinesLocationInfoIndexes.PlantCode),
                        WorkShopCode = reader.GetInt32((int)MachinesLocationInfoIndexes.ShopCode);

                    Guid machineID = reader.GetGuid((int)MachinesLocationInfoIndexes.MachineId);

					// The WorkshopInfo keeps the number of the machine that created it; later
					// machines of the same workshop only add their IDs.
					var dbWorkshopInfo =
						new WorkshopInfo(
							SystemCode,
							String.Empty, // SystemName 
                            CompanyCode,
							reader.GetString((int)MachinesLocationInfoIndexes.CompanyName),
                            DivisionCode,
							reader.GetString((int)MachinesLocationInfoIndexes.DivisionName),
                            PlantCode,
							reader.GetString((int)MachinesLocationInfoIndexes.PlantName),
                            WorkShopCode,
							reader.GetString((int)MachinesLocationInfoIndexes.ShopName),
                            reader.GetInt32((int)MachinesLocationInfoIndexes.MachineNumber));

                    bool isFound = false;
                    // Linear scan of the requested machines; if an ID is listed twice, only the
                    // first entry gets the number.
                    foreach (MachineLongSignalIDs machine in m_machines)
                    {
                        if (machine.MachineID == machineID)
                        {
                            isFound = true;
                            machine.MachineNumber =
                                dbWorkshopInfo.MachineNumber;
                            break;
                        }
                    }

                    if (!isFound)
                        continue;

                    // пытаемся отыскать похожую запись
                    Predicate<WorkshopInfo> match =
                        delegate(WorkshopInfo storedElement)
                        {
                            // Compares the same five codes as WorkshopInfo.Equals; names are not
                            // compared.
                            return
                                storedElement.CompanyCode == dbWorkshopInfo.CompanyCode
                                && storedElement.DivisionCode == dbWorkshopInfo.DivisionCode
                                && storedElement.PlantCode == dbWorkshopInfo.PlantCode
                                && storedElement.SystemCode == dbWorkshopInfo.SystemCode
                                && storedElement.WorkShopCode == dbWorkshopInfo.WorkShopCode;
                        };

                    WorkshopInfo foundWorkshopInfo =
                        machinesListForExport.Find(match);
                    // Example: two requested machines in shop 7 of plant 2 produce one
                    // WorkshopInfo whose Machines list holds both IDs.
                    if (foundWorkshopInfo != null)
                    {
                        foundWorkshopInfo.Machines.Add(machineID);
                    }
                    else
                    {
                        dbWorkshopInfo.Machines.Add(machineID);
                        machinesListForExport.Add(dbWorkshopInfo);
                    }
                }

                #endregion
            }
            finally
            {
                // The reader is closed even when reading throws.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Sends only increases, truncated to whole percent: 28.33 is sent as 28, and a later
        /// repeat of 28.33 is dropped. The current m_ActivityName is sent with it.
        /// </summary>
        private void ReportProgress(float progress)
        {
            if (m_PreviousProgress < progress)
            {
                SendProgress((int)progress, m_AsyncOperation, m_ActivityName);
                m_PreviousProgress = progress;
            }
        }

        #region WorkshopInfo internal class

        /// <summary>
        /// Workshop identity, made of codes and names plus the number of its first machine,
        /// together with the requested machine IDs that belong to it.
        /// </summary>
        private sealed class WorkshopInfo : IEquatable<WorkshopInfo>
        {
            private readonly int m_CompanyCode;
            private readonly string m_CompanyName;

            private readonly int m_DivisionCode;
            private readonly string m_DivisionName;

            private readonly int m_PlantCode;
            private readonly string m_PlantName;

            private readonly int m_SystemCode;
            private readonly string m_SystemName;

            private readonly int m_WorkShopCode;
            private readonly string m_WorkShopName;

            private readonly int m_MachineNumber;

            /// <summary>
            /// The only mutable part. It is filled by GetMachinesListForExportInspections and
            /// searched when choosing a machine's workshop.
            /// </summary>
            public readonly List<Guid> Machines = new List<Guid>();

            internal WorkshopInfo(
				int systemCode,
				string systemName,
                int companyCode,
                string companyName,
                int divisionCode,
                string divisionName,
                int plantCode,
                string plantName,
                int workShopCode,
                string workShopName,
                int machineNumber)
            {
                m_SystemCode = systemCode;
                m_SystemName = systemName;

                m_CompanyCode = companyCode;
                m_CompanyName = companyName;

                m_DivisionCode = divisionCode;
                m_DivisionName = divisionName;

                m_PlantCode = plantCode;
                m_PlantName = plantName;

                m_WorkShopCode = workShopCode;
                m_WorkShopName = workShopName;
                m_MachineNumber = machineNumber;
            }

            /// <summary>
            /// Comma-separated machine IDs, for example "a,b" for two IDs and an empty string for
            /// none. The builder capacity allows 42 characters per ID plus one.
            /// </summary>
            public string MachinesIDList
            {
                get
                {
                    StringBuilder sb = new StringBuilder((Machines.Count + 1) * 42);
                    foreach (Guid machineId in Machines)
                    {
                        if (sb.Length != 0)
                            sb.Append(",");
                        sb.Append(machineId);
                    }
                    return sb.ToString();
                }
            }

            public int SystemCode
            {
                get { return m_SystemCode; }
            }

            public string SystemName
            {
                get { return m_SystemName; }
            }

            public int CompanyCode
            {
                get { return m_CompanyCode; }
            }

            public string CompanyName
            {
                get { return m_CompanyName; }
            }

            public int DivisionCode
            {
                get { return m_DivisionCode; }
            }

            public string DivisionName
            {
                get { return m_DivisionName; }
            }

            public int PlantCode
            {
                get { return m_PlantCode; }
            }

            public string PlantName
            {
                get { return m_PlantName; }
            }

            public int WorkShopCode
            {
                get { return m_WorkShopCode; }
            }

            public string WorkShopName
            {
                get { return m_WorkShopName; }
            }

            public int MachineNumber
            {
                get { return m_MachineNumber; }
            }

            #region IEquatable<WorkshopInfo> Members

            /// <summary>
            /// Equality over the five codes only; names, MachineNumber and Machines are ignored.
            /// </summary>
            public bool Equals(WorkshopInfo other)
            {
                return
                    m_SystemCode == other.m_SystemCode
                    && m_CompanyCode == other.m_CompanyCode
                    && m_DivisionCode == other.m_DivisionCode
                    && m_PlantCode == other.m_PlantCode
                    && m_WorkShopCode == other.m_WorkShopCode;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// One measurement of a channel: its data ID, used to find the wave data, the inspection it
        /// belongs to, and that inspection's time.
        /// </summary>
        private struct MeasData
        {
            public Guid ID;
            public Guid InspID;
            public DateTime Time;
        }
    }

    #endregion
}
