/*
 * Exports out-of-route measurements of selected machines from the SQL database into one Astd3
 * route file and records that file as a SQL2FileTransferTaskDO. DoOperation prepares the machine
 * location query, runs StoreORTPointsData, and disposes the query in its finally block, so
 * CreateSQLs must run before the location lookup. StoreORTPointsData matches the selected machines
 * against that query to find their workshop and machine numbers. It then walks m_machines three
 * times: once reading parameter values per result point, once reading events per point, and once
 * loading signal data per machine through a child operation and writing a route of vibro points,
 * channels, bands and calculated parameters. The passes share parametersData and GucOrtMachines
 * and must keep the same machine and point order. On failure, temporary files of recorded tasks
 * are deleted and m_Result is emptied, and GetResult hands out m_Result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDEScripting;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.AstdFilesCommon;
using Zenledor.Astd3DataFiles;
using Astd3DataFileLib;
using Zenledor.VDEDataArrayFilesManager;
namespace Zenledor.VDESrv
{
    /// <summary>
    /// A read operation that uses SQL and returns its output through GetResult as a list of
    /// transfer tasks. One successful run of StoreORTPointsData adds at most one task, because it
    /// only builds a file for the first workshop found.
    /// </summary>
    internal sealed class StoreORTPoints2FileOperation: BaseOperation
    {
        #region SQL fields indexes
        /// <summary>
        /// Ordinals of the columns in the SELECT built by CreateSQLs, from CompanyCode at 0 to
        /// MachineNumber at 9. Reordering the enum or the query columns alone makes the reader
        /// return the wrong column or throw on a type mismatch.
        /// </summary>
        enum MachinesLocationInfoIndexes
        {
            /// <summary>
            /// The values after this one follow implicitly, so each name's ordinal is its position
            /// in the list.
            /// </summary>
            CompanyCode = 0,
            CompanyName,
            PlantCode,
            PlantName,
            DivisionOrderNum,
            DivisionName,
            ShopCode,
            ShopName,
            MachineId,
            MachineNumber
        };
        /// <summary>
        /// Ordinals of the five columns selected in GetMeasurementIDs, in the same order as its
        /// SELECT list.
        /// </summary>
        enum MeasurementIndexes
        {
            EventTime = 0,
            MachineEventID,
            ChannelSettingID,
            MeasurementID,
            Comment
        };
        #endregion
        #region Internal classes and structs
        /// <summary>
        /// Location codes and names of one workshop, plus the selected machines found in it.
        /// GetMachinesListForExportInspections builds one per query row and keeps it only when no
        /// stored workshop has the same codes.
        /// </summary>
        private sealed class WorkshopInfo : IEquatable<WorkshopInfo>
        {
            #region Data
            private readonly int m_SystemCode;
            private readonly string m_SystemName;
            private readonly int m_CompanyCode;
            private readonly string m_CompanyName;
            private readonly int m_DivisionCode;
            private readonly string m_DivisionName;
            private readonly int m_PlantCode;
            private readonly string m_PlantName;
            private readonly int m_WorkShopCode;
            private readonly string m_WorkShopName;
            private readonly int m_MachineNumber;
            /// <summary>
            /// The field is readonly, but the list itself is filled after construction by
            /// GetMachinesListForExportInspections, once per matching machine row.
            /// </summary>
            public readonly List<Guid> Machines = new List<Guid>();
            #endregion
            #region Constructor

            /// <summary>
            /// Stores every argument as given. Machines starts empty.
            /// </summary>
            internal WorkshopInfo(int systemCode, string systemName, int companyCode, string companyName, int divisionCode, string divisionName,
                int plantCode, string plantName, int workShopCode, string workShopName, int machineNumber)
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
            #endregion
            #region Properties

            /// <summary>
            /// Builds a comma-separated list of the machine IDs in insertion order, for example
            /// "id1,id2" for two machines. An empty Machines list gives an empty string.
            /// </summary>
            public string MachinesIDList
            {
                get
                {
                    // Each Guid is 36 characters plus a comma, and 42 per item leaves some slack.
                    StringBuilder str = new StringBuilder((Machines.Count + 1) * 42);
                    // Each Guid is appended in its default format with hyphens.
                    foreach (Guid id in Machines)
                    {
                        // The separator is added only once the builder already holds text, so
                        // there is no leading or trailing comma.
                        if (str.Length != 0) str.Append(",");
                        str.Append(id);
                    }
                    return str.ToString();
                }
            }

            #endregion
            #region Data Properties
            #region SystemCode
            public int SystemCode
            {
                get { return m_SystemCode; }
            }
            #endregion
            #region SystemName
            public string SystemName
            {
                get { return m_SystemName; }
            }
            #endregion
            #region CompanyCode
            public int CompanyCode
            {
                get { return m_CompanyCode; }
            }
            #endregion
            #region CompanyName
            public string CompanyName
            {
                get { return m_CompanyName; }
            }
            #endregion
            #region WorkCenterCode
            /// <summary>
            /// When built from the location query, this holds the division order number rather than
            /// a separate division code.
            /// </summary>
            public int DivisionCode
            {
                get { return m_DivisionCode; }
            }
            #endregion
            #region WorkCenterName
            public string DivisionName
            {
                get { return m_DivisionName; }
            }
            #endregion
            #region PlantCode
            public int PlantCode
            {
                get { return m_PlantCode; }
            }
            #endregion
            #region PlantName
            public string PlantName
            {
                get { return m_PlantName; }
            }
            #endregion
            #region WorkShopCode
            public int WorkShopCode
            {
                get { return m_WorkShopCode; }
            }
            #endregion
            #region WorkShopName
            public string WorkShopName
            {
                get { return m_WorkShopName; }
            }
            #endregion
            #region MachineNumber
            /// <summary>
            /// Comes from the first query row of the workshop, so it is the number of that row's
            /// machine, not of every machine in Machines.
            /// </summary>
            public int MachineNumber
            {
                get { return m_MachineNumber; }
            }
            #endregion
            #endregion
            #region IEquatable<WorkshopInfo> Members

            /// <summary>
            /// Equality ignores names and machine number. Passing null throws.
            /// </summary>
            public bool Equals(WorkshopInfo other)
            {
                // Compares the same five codes as the predicate in
                // GetMachinesListForExportInspections. Two workshops with equal codes but
                // different names are equal.
                return
                  m_SystemCode == other.m_SystemCode &&
                  m_CompanyCode == other.m_CompanyCode &&
                  m_DivisionCode == other.m_DivisionCode &&
                  m_PlantCode == other.m_PlantCode &&
                  m_WorkShopCode == other.m_WorkShopCode;
            }

            #endregion
        };
        /// <summary>
        /// Per-machine input supplied by the caller. ResPoints drive the points written to the
        /// file, OrtPointIDs only set the route's point counts, and MachineNumber is overwritten
        /// from the database during the location lookup.
        /// </summary>
        public class MachineOrtIDs
        {
            /// <summary>
            /// The machine key used to match location rows, to key GucOrtMachines, and to filter
            /// the SQL queries.
            /// </summary>
            public Guid MachineID;
            /// <summary>
            /// Filled by GetMachinesListForExportInspections and written as each vibro point's
            /// MachineID.
            /// </summary>
            public int MachineNumber;
            /// <summary>
            /// Each entry must carry Properties with an Identifier and a ModelPoint whose Channels
            /// are VibroChannelDO, because the write loop casts and dereferences them without
            /// checks.
            /// </summary>
            public PointDO[] ResPoints;
            /// <summary>
            /// Only its Length is read, as the route's PointCount and MeasuredPointCount.
            /// </summary>
            public Guid[] OrtPointIDs;
        }
        /// <summary>
        /// Pairs one measurement ID with the time of the event it came from, so a channel can find
        /// its signal record and stamp its time.
        /// </summary>
        struct MeasData
        {
            public Guid ID;
            public DateTime Time;
        }
        #endregion
        #region StoreDataFile progress constants
        /// <summary>
        /// Progress is reported as 0 at start, 5 after the workshop lookup, then in steps up to 75,
        /// and finally 75 again.
        /// </summary>
        private const float STORE_INSP_PROGRESS_BEGIN = 5f;
        private const float STORE_INSP_PROGRESS_END = 75f;
        #endregion
        #region Data
        /// <summary>
        /// Kept so ReportProgress can send messages without taking the operation as a parameter.
        /// </summary>
        private AsyncOperation m_AsyncOperation;
        /// <summary>
        /// Passed unchanged to the transfer task as its destination.
        /// </summary>
        private readonly string m_Destination;
        /// <summary>
        /// Held by reference, so machine numbers written during the lookup also change the caller's
        /// objects.
        /// </summary>
        private List<MachineOrtIDs> m_machines;
        /// <summary>
        /// Filled only after a complete file is written, and cleared on failure. It never becomes
        /// null because the field is readonly and initialized here.
        /// </summary>
        private readonly List<SQL2FileTransferTaskDO> m_Result = new List<SQL2FileTransferTaskDO>();
        /// <summary>
        /// Created in CreateSQLs and disposed in DisposeSQLs. It is null until CreateSQLs assigns
        /// it.
        /// </summary>
        private SqlCommand m_sqlGetMachinesLocationInfo;
        /// <summary>
        /// Starts below zero so that the first ReportProgress(0) is sent.
        /// </summary>
        private float m_PreviousProgress = -1.0f;
        private ExportStorageOption m_StorageOptions ;
        private readonly IFloatDataArrayFileManager m_WaveDataManager;
        private string m_ResultFileName = string.Empty;
        #endregion
        #region Constructor

        /// <summary>
        /// Stores the arguments and sets the operation up as a data read that requests a read block
        /// with R rights.
        /// </summary>
        public StoreORTPoints2FileOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, string destination, List<MachineOrtIDs> machines, ExportStorageOption StorageOptions)
            : base(parentOperation, contextObject)
        {
            m_Destination = destination;
            m_machines = machines;
            m_StorageOptions = StorageOptions;

            // Taken from the context data manager at construction time.
            m_WaveDataManager = m_ContextDataManage.WavesDataManager;

            // The activity name is sent with each progress message, and later methods replace it
            // as work moves on.
            m_ActivityName = ResourceLoaderStr.GetString("StoreORTPointsSQLDataToFileOperation_Activity_Init");
            m_OperationName = ResourceLoaderStr.GetString("StoreORTPointsSQLDataToFileOperation_Name");

            // Marks the operation as a data read, matching the read block and R rights set next.
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            // Marks the operation as using SQL. The methods below run their commands on
            // m_SQLConnection.
            m_UseSQL = true;
        }
        #endregion
        #region BaseOperation

        /// <summary>
        /// Prepare and store inspection data to file (MIW, SPB_Astd2D – NO)
        /// </summary>
        /// <param name="numberToCheck">NO ACTION</param>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Stays null on success, and Complete receives whatever was caught.
            Exception exception = null;
            // Stored before any work so that ReportProgress inside the called methods has an
            // operation to report to.
            m_AsyncOperation = asyncOp;
            try
            {
                // The flag stays false if any step throws, and the SQL command is disposed in
                // every case.
                m_IsHaveResults = false;
                // Must come before StoreORTPointsData, which executes the command built here.
                CreateSQLs();
                StoreORTPointsData();
                // Writes an empty line to the trace listeners.
                System.Diagnostics.Trace.WriteLine("");
                m_IsHaveResults = true;
            }
            catch (Exception error)
            {
                exception = error;
                // The error is reported with the client and database names and is not rethrown. It
                // reaches the caller only through Complete.
                VDException.Report(error, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Runs on success and on failure, and copes with CreateSQLs having failed before
                // assigning the command.
                DisposeSQLs();
                // Called last, after the SQL command is disposed, with the caught exception or
                // null.
                Complete(exception, asyncOp);
            }
        }
        /// <summary>
        /// Hands out the list itself, not a copy, so the caller sees later changes to m_Result.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            // The list holds zero or one task after a single run.
            Result = m_Result;
            // m_Result is never null, so this always returns true, even after a failure has
            // cleared it.
            return Result != null;
        }
            #endregion
        #region Private methods
        /*----------------------------------------------------------------------------*/
        private void StoreORTPointsData()
        {
            // Filled by GetMachinesListForExportInspections with one entry per distinct workshop
            // that holds a selected machine, in query order.
            List<WorkshopInfo> machinesListForExport = new List<WorkshopInfo>();
            // Any exception from here on, including the wrapped VDException, reaches the cleanup
            // catch at the end.
            try
            {
                // Sends 0, since m_PreviousProgress starts at -1.
                ReportProgress(0);
                // With no selected machines the method returns without creating a file, and the
                // operation reports an empty result list.
                if (m_machines.Count < 1)//Получить список выгружаемых маш
                    return;
                // Also writes each selected machine's number back into m_machines.
                GetMachinesListForExportInspections(machinesListForExport);
                // Progress runs from 5 to 75 over the store loops.
                float currentProgress = STORE_INSP_PROGRESS_BEGIN;
                // 75 - 5 = 70 percentage points to spread over the machines.
                float storeProgress = STORE_INSP_PROGRESS_END - STORE_INSP_PROGRESS_BEGIN;
                // The store range (75 − 5 = 70) is split into three reports per machine. For two
                // machines each step is 70 / 3 / 2 ≈ 11.67, so after all machines progress reaches
                // 75.
                float storeWorkshopProgress = storeProgress / 3f / m_machines.Count;
                // Declared outside the inner try so its finally block can close the file whatever
                // happens.
                Astd3RouteFile file = null;

                // Reports 5 once the location lookup is done.
                ReportProgress(currentProgress);
                // No selected machine was found in the location query, so no file is produced.
                if (machinesListForExport.Count < 1)
                    return;

                // Only the first workshop is used. Every selected machine goes into this one file
                // and carries this workshop's system ID, even if it sits in another workshop.
                WorkshopInfo workshop = machinesListForExport[0];
                // The task is built from the first workshop with format MIW and range All, and its
                // TmpFileName names the file created next.
                try
                {
                    //Сохранения в файл
                    SQL2FileTransferTaskDO task = new SQL2FileTransferTaskDO(workshop.SystemCode, workshop.SystemName,
                        workshop.CompanyCode, workshop.CompanyName, workshop.DivisionCode, workshop.DivisionName,
                        workshop.PlantCode, workshop.PlantName, workshop.WorkShopCode, workshop.WorkShopName,
                        ExportDataFormat.MIW, ExportRange.All, m_StorageOptions,false, m_Destination);

                    // The file is opened in create mode at the task's temporary path and is closed
                    // by the inner finally.
                    file = new Astd3RouteFile();
                    file.Open(task.TmpFileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_CREATE);
                    // Each workshop code is cast from int to uint for the file's system ID.
                    ASTD3_SYSTEM_ID systemID = new ASTD3_SYSTEM_ID();
                    systemID.SystemCode = (uint)workshop.SystemCode;
                    systemID.OrganizationCode = (uint)workshop.CompanyCode;
                    systemID.PlantCode = (uint)workshop.PlantCode;
                    systemID.DivisionCode = (uint)workshop.DivisionCode;
                    systemID.WorkShopCode = (uint)workshop.WorkShopCode;
                    // Set once for the whole file, before any route is created.
                    file.SystemID = systemID;
                    int SignalChannelCount = 0;
                    // Keyed by machine ID, each value holds one list of event handlers per result
                    // point, in ResPoints order.
                    Dictionary<Guid, List<List<SignalInspectionHandlerDO>>> GucOrtMachines = new Dictionary<Guid, List<List<SignalInspectionHandlerDO>>>();
                    // One inner list per result point across all machines, holding that point's
                    // direction and value pairs.
                    List<List<KeyValuePair<DirectionTypes, float>>> parametersData = new List<List<KeyValuePair<DirectionTypes, float>>>();

                    // This flattens the parameter lists of all machines' result points in loop
                    // order, one entry per point. The write loop below reads it back through
                    // evenCount, so both loops must walk machines and points in the same order.
                    foreach (MachineOrtIDs machine in m_machines)//Отчеты по результ. точкам
                    {
                        // Both lists are replaced by GetControlParams on each point. The initial
                        // nulls are never read.
                        List<float> parameterValues = null;
                        List<DirectionTypes> parameterDirections = null;
                        for (int pIndex = 0; pIndex < machine.ResPoints.Length; pIndex++)
                        {
                            // Built fresh for each point, so one point's values never leak into
                            // the next.
                            List<KeyValuePair<DirectionTypes, float>> parameterData = new List<KeyValuePair<DirectionTypes, float>>();
                            // The rows come in event time order. Entries 0 and 1 are the first two
                            // parameter values found for this point across all its out-of-route
                            // events.
                            GetControlParams(machine.MachineID, machine.ResPoints[pIndex].Properties.Identifier, out parameterValues, out parameterDirections);
                            // The two lists from GetControlParams are filled in pairs, so index a
                            // refers to the same row in both.
                            for (int a = 0; a < parameterValues.Count; a++)
                            {
                                parameterData.Add(new KeyValuePair<DirectionTypes, float>(parameterDirections[a], parameterValues[a]));
                            }
                            // Added even when empty, so parametersData keeps exactly one entry per
                            // result point, which keeps evenCount aligned in the write loop.
                            parametersData.Add(parameterData);
                        }
                    }

                    // Second pass, one SQL query per result point, collecting the events that have
                    // wave data.
                    foreach (MachineOrtIDs machine in m_machines)
                    {
                        // One entry per result point, in the same order as ResPoints.
                        List<List<SignalInspectionHandlerDO>> GucOrtMachine = new List<List<SignalInspectionHandlerDO>>();
                        for (int pIndex = 0; pIndex < machine.ResPoints.Length; pIndex++)
                        {
                            List<SignalInspectionHandlerDO> signalInspectionHandlers;
                            // Each handler is one machine event, and its ChannelsData is keyed by
                            // channel setting ID.
                            GetMeasurementIDs(machine.MachineID, machine.ResPoints[pIndex].Properties.Identifier, out signalInspectionHandlers);
                            // Added even when the point has no events, so positions stay aligned
                            // with ResPoints.
                            GucOrtMachine.Add(signalInspectionHandlers);
                            foreach (SignalInspectionHandlerDO signalInspectionHandler in signalInspectionHandlers)
                            {
                                // Counts every channel measurement across all points and machines.
                                SignalChannelCount += signalInspectionHandler.ChannelsData.Count;
                            }
                        }
                        // First of three progress steps for this machine. With one machine the
                        // step is 70 / 3 ≈ 23.33.
                        currentProgress += storeWorkshopProgress;
                        ReportProgress(currentProgress);
                        // Dictionary.Add throws if the same MachineID appears twice in m_machines.
                        GucOrtMachines.Add(machine.MachineID, GucOrtMachine);
                    }

                    // This index into parametersData advances once per result point, at the end of
                    // the point loop.
                    int evenCount = 0;
                    // Third pass, writing one route per machine in m_machines order.
                    foreach (MachineOrtIDs machine in m_machines)//Объекты маш, их точек, каналов ... файлы
                    {
                        // Pairs the machine's ID with the machine number read from the database.
                        MachineTag machineTag = new MachineTag(machine.MachineID, machine.MachineNumber);
                        // The task lists every exported machine by ID.
                        task.Machines.Add(machine.MachineID, machineTag);

                        // Each machine gets its own route in the file.
                        IRouteData route = file.CreateNewRoute();
                        // The route gets order number 0 and an empty name.
                        route.Properties.OrderNumer = 0;
                        route.Properties.Name = string.Empty;
                        // Every route is written with route type BalancingRoute0.
                        route.RouteType = RouteTypes.BalancingRoute0;
                        // The counts come from OrtPointIDs, while the vibro points below are
                        // created from ResPoints.
                        route.PointCount = (uint)machine.OrtPointIDs.Length;
                        route.MeasuredPointCount = (uint)machine.OrtPointIDs.Length;
                        // Points are saved with type Normal0.
                        route.SavedPointType = SavedPointTypes.Normal0;

                        // The key is the channel setting ID, so a setting with measurements in
                        // several events of this machine keeps the latest one. A model channel
                        // with no measurement is skipped below.
                        SortedDictionary<Guid, MeasData> measDictionary = new SortedDictionary<Guid, MeasData>();
                        // Holds every measurement ID in event order, including those whose setting
                        // was later overwritten in measDictionary, so the batch load may fetch
                        // records that no channel uses.
                        List<Guid> signalIDs = new List<Guid>();

                        // Present for every machine, since the previous loop added an entry for
                        // each one.
                        List<List<SignalInspectionHandlerDO>> machinesSignalInspectionHandlers = GucOrtMachines[machine.MachineID];
                        foreach (List<SignalInspectionHandlerDO> machineSignalInspectionHandlers in machinesSignalInspectionHandlers)
                        {
                            foreach (SignalInspectionHandlerDO handlerDO in machineSignalInspectionHandlers)
                            {
                                foreach (KeyValuePair<Guid, ChannelDataHandlerDO> channelData in handlerDO.ChannelsData)
                                {
                                    // Collected for the single batch load below.
                                    signalIDs.Add(channelData.Value.DataId);
                                    MeasData meas = new MeasData();
                                    meas.ID = channelData.Value.DataId;
                                    meas.Time = handlerDO.InspectionTime;
                                    // The indexer assigns rather than adds, so a repeated setting
                                    // ID replaces the earlier entry instead of throwing.
                                    measDictionary[channelData.Key] = meas;
                                }
                            }
                        }
                        // This is one batch load for all measurements of the machine. It may
                        // return fewer records than requested, so each channel is matched by
                        // DataId below.
                        SignalChannelDataDO[] signalChannelData = GetSignalORTChannelDatas(signalIDs.ToArray());
                        // Second progress step for the machine, once its signal data is loaded.
                        currentProgress += storeWorkshopProgress;
                        ReportProgress(currentProgress);

                        // Walks ResPoints in the same order as the first pass, so evenCount points
                        // at this point's parameter list.
                        for (int pIndex = 0; pIndex < machine.ResPoints.Length; pIndex++)
                        {
                            // One vibro point is written per result point, whether or not it has
                            // measurements.
                            IVibroPointData point = route.CreateNewVibroPoint();
                            // The point's machine ID is the numeric machine number, not the Guid.
                            point.MachineID = (uint)machine.MachineNumber;
                            point.MachinePoint = machine.ResPoints[pIndex].Properties;
                            // Copies the model point's properties so the file carries both the
                            // machine point and its model.
                            point.ModelPointProperties = machine.ResPoints[pIndex].ModelPoint.Properties;

                            // Walks the model point's channels, not the measured ones, so every
                            // model channel appears in the file.
                            for (int cIndex = 0; cIndex < machine.ResPoints[pIndex].ModelPoint.Channels.Count; cIndex++)
                            {
                                // The as cast gives null for any other channel type, and the next
                                // line then dereferences it, so each model channel has to be a
                                // VibroChannelDO.
                                VibroChannelDO channel = machine.ResPoints[pIndex].ModelPoint.Channels[cIndex] as VibroChannelDO;

                                // The channel is created before the measurement lookup, so a model
                                // channel without data is still present, but empty.
                                IVibroChannelData vibroChannel = point.CreateNewVibroChannel(channel.SignalType);
                                vibroChannel.Properties = channel.Properties;
                                // The point's measurement time ends up as the time of its last
                                // channel.
                                MeasData data;
                                // The lookup uses the channel's Identifier, which has to equal the
                                // channel setting ID returned by GetMeasurementIDs.
                                if (!measDictionary.TryGetValue(channel.Properties.Identifier, out data))
                                    continue;
                                // Set again for every matched channel.
                                point.MeasurementTime = data.Time;
                                // Declared outside the for loop so its value after the search
                                // tells whether a match was found.
                                int signalIndex = 0;
                                // This is a linear search. If no record matches, the channel is
                                // still written, but without a signal, bands or parameters.
                                for (; signalIndex < signalChannelData.Length; signalIndex++)
                                {
                                    // The first record with a matching DataId wins.
                                    if (signalChannelData[signalIndex].DataId == data.ID) break;                                    
                                }
                                // True only when the search stopped on a match before the end of
                                // the array.
                                if (signalIndex < signalChannelData.Length)
                                {
                                    // Read once and shared by the wave and envelope branches.
                                    int dataLength = signalChannelData[signalIndex].WaveData.Length;

                                    // Both casts are tried. A signal that is neither a WaveDO nor
                                    // an EnvelopeDO gets no data, bands or parameters.
                                    WaveDO wave = channel.SignalDO as WaveDO;
                                    EnvelopeDO envelope = channel.SignalDO as EnvelopeDO;

                                    if (wave != null)
                                    {
                                        // Empty wave data leaves the wave body unset, but bands
                                        // and calculated parameters are still written.
                                        if (dataLength > 0)
                                        {
                                            (vibroChannel.Signal as IWave).Data.AsFloat = signalChannelData[signalIndex].WaveData;
                                            (vibroChannel.Signal as IWave).Properties = channel.SignalDO.SProperties as WaveProperties;
                                            (vibroChannel.Signal as IWave).MeasurementTime = data.Time;
                                        }
                                        // Bands are taken from the model channel's wave, so a wave
                                        // without bands writes none.
                                        if ((wave.Bands != null) && (wave.Bands.Count > 0))
                                        {
                                            foreach (BandDO band in wave.Bands)
                                            {
                                                // Null entries in the band list are skipped.
                                                if (band != null)
                                                {
                                                    // Each non-null band gets a band entry stamped with
                                                    // the measurement time and marked valid.
                                                    IBandData bandData = vibroChannel.Signal.CreateNewBand();
                                                    bandData.MeasurementTime = data.Time;
                                                    bandData.Validity = ValidityDataTypes.Valid0;
                                                    // Copies the model band's properties to the stored
                                                    // band.
                                                    bandData.Properties = band.Properties;
                                                    // With a single signal record or a single parameter
                                                    // value, the first parameter value of the point is
                                                    // used. Otherwise the direction picks the value:
                                                    // entry 0 if the channel direction matches it, else
                                                    // entry 1. This assumes at least one entry exists.
                                                    if (signalChannelData.Length == 1 || parametersData[evenCount].Count == 1)
                                                    {
                                                        // This is the single-value case, so the direction is
                                                        // not checked.
                                                        bandData.Value = parametersData[evenCount][0].Value;
                                                    }
                                                    else
                                                        if (channel.Properties.Direction == parametersData[evenCount][0].Key)
                                                        {
                                                            // Example: with parameters [(A, 2.1), (B, 3.4)] and
                                                            // channel direction A, the band value is 2.1.
                                                            bandData.Value = parametersData[evenCount][0].Value;
                                                        }
                                                        else
                                                        {
                                                            // With the same parameters and channel direction B,
                                                            // or any direction other than A, the band value is
                                                            // 3.4. Entries after index 1 are never used.
                                                            bandData.Value = parametersData[evenCount][1].Value;
                                                        }
                                                }
                                            }
                                        }

                                        // Calculated parameters are taken from the model wave, one
                                        // per non-null entry.
                                        if ((wave.CalcParameters != null) && (wave.CalcParameters.Count > 0))
                                        {
                                            foreach (CalcParameterDO parameter in wave.CalcParameters)
                                            {
                                                // Null entries are skipped, and no index is consumed
                                                // for them.
                                                if (parameter != null)
                                                {
                                                    // The length is taken before creation, so it is the
                                                    // index of the parameter about to be added.
                                                    int calcParamIndex = vibroChannel.Signal.CalcParameters.Length;
                                                    // Creates the parameter with the model parameter's
                                                    // value type, so the stored array grows by one.
                                                    vibroChannel.Signal.CreateCalcParameter(parameter.Properties.ParameterValueType);

                                                    // Each new parameter is stamped with the measurement
                                                    // time and marked valid before its properties are
                                                    // copied.
                                                    vibroChannel.Signal.CalcParameters[calcParamIndex].MeasurementTime = data.Time;
                                                    vibroChannel.Signal.CalcParameters[calcParamIndex].Validity = ValidityDataTypes.Valid0;
                                                    vibroChannel.Signal.CalcParameters[calcParamIndex].Properties = parameter.Properties;
                                                    // Follows the same selection rule as the bands
                                                    // above, so bands and calculated parameters of one
                                                    // channel get the same value.
                                                    if (signalChannelData.Length == 1 || parametersData[evenCount].Count == 1)
                                                    {
                                                        vibroChannel.Signal.CalcParameters[calcParamIndex].Value = parametersData[evenCount][0].Value;
                                                    }
                                                    else
                                                    {
                                                        // Holds the chosen value before it is assigned. It
                                                        // starts at 0 but is always overwritten by one of
                                                        // the two branches.
                                                        float AA = 0;

                                                        // Entry 0 is used when the channel direction equals
                                                        // its direction, otherwise entry 1.
                                                        if (channel.Properties.Direction == parametersData[evenCount][0].Key)
                                                        {
                                                            AA = parametersData[evenCount][0].Value;
                                                            vibroChannel.Signal.CalcParameters[calcParamIndex].Value = AA;
                                                        }
                                                        else
                                                        {
                                                            AA = parametersData[evenCount][1].Value;
                                                            vibroChannel.Signal.CalcParameters[calcParamIndex].Value = AA;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // An envelope gets its data and at most one extra calculated
                                    // parameter.
                                    if (envelope != null)
                                    {
                                        // Empty signal data leaves the envelope body unset, and
                                        // the parameter below is still written.
                                        if (dataLength > 0)
                                        {
                                            (vibroChannel.Signal as IEnvelope).Data.AsFloat = signalChannelData[signalIndex].WaveData;
                                            (vibroChannel.Signal as IEnvelope).Properties = channel.SignalDO.SProperties as EnvelopeProperties;
                                            (vibroChannel.Signal as IEnvelope).MeasurementTime = data.Time;
                                        }

                                        // This is true when parameter data exists for this point.
                                        if (Convert.ToBoolean(parametersData[evenCount].Count))
                                        {
                                            // The parameter gets value type EnvelopeSpeed14.
                                            vibroChannel.Signal.CreateCalcParameter(ValueTypes.EnvelopeSpeed14);
                                            // This always writes to the first calculated parameter
                                            // of the envelope signal.
                                            vibroChannel.Signal.CalcParameters[0].Value = parametersData[evenCount][0].Value;
                                            // The unit is set to RPM101 after the value is stored.
                                            vibroChannel.Signal.CalcParameters[0].Properties.UnitType = UnitTypes.RPM101;
                                        }
                                    }
                                }
                            }
                            // Advanced once per result point, whether or not any channel matched,
                            // to stay in step with the one-entry-per-point list built in the first
                            // pass.
                            evenCount++;
                        }
                        // Third progress step. After the last machine progress is back at about
                        // 75.
                        currentProgress += storeWorkshopProgress;
                        ReportProgress(currentProgress);
                    }
                    // The task is recorded only after every machine is written. Until then the
                    // failure cleanup below has nothing to delete for this file.
                    m_Result.Add(task);
                }
                catch (Exception error)
                {
                    // Any failure in building or writing the file is wrapped and rethrown after
                    // the finally closes the file.
                    throw new VDException(error);
                }
                finally
                {
                    // The file is closed before any exception leaves this block, so the temporary
                    // file can be deleted afterwards.
                    if (file!=null)
                    {
                        // Changes the activity name shown with progress messages.
                        m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_StoreExportTaskToFile");
                        // ReportProgress drops a value equal to the last one sent, so this sends
                        // the new activity name only if currentProgress has moved past the last
                        // report.
                        ReportProgress(currentProgress);
                        // Closing finishes the file at its temporary path, and the task later
                        // moves or removes it.
                        file.Close();
                        // Cleared so the file is not closed twice.
                        file = null;
                    }
                }
            }
            catch (Exception)
            {
                // This deletes the temporary files of recorded tasks and leaves an empty result
                // before rethrowing.
                foreach (SQL2FileTransferTaskDO result in m_Result)
                {
                    // A missing temporary file does not make File.Delete throw, so cleanup
                    // continues through every task.
                    File.Delete(result.TmpFileName);
                }
                // Emptied so GetResult hands out an empty list after a failure.
                m_Result.Clear();
                // Rethrows the original exception to DoOperation, which reports it and passes it
                // to Complete.
                throw;
            }
            // Reached only on success, including the early returns.
            ReportProgress(STORE_INSP_PROGRESS_END);
        }
        /*----------------------------------------------------------------------------*/
        private void CreateSQLs()
        {
            // Lists every machine with its shop, plant and organization, joined to the division
            // when there is one, ordered by company, plant, division order and shop. Selection
            // happens in C#, not in SQL. ISNULL gives 0 and an empty name for shops without a
            // division.
            m_sqlGetMachinesLocationInfo = new SqlCommand(


                  @"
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
	                ShopCode", m_SQLConnection);
            // Prepare is called on the command built with the shared connection, which must
            // already be open here.
            m_sqlGetMachinesLocationInfo.Prepare();
        }
        /*----------------------------------------------------------------------------*/
        private void GetMeasurementIDs(Guid machineID, Guid pointID, out List<SignalInspectionHandlerDO> inspectionHandlers)
        {
            // Starts empty, so a point with no matching rows gives an empty list.
            inspectionHandlers = new List<SignalInspectionHandlerDO>();
            try
            {
                // The inner join to TWAVE_DATA keeps only measurements that have wave data rows,
                // and the filter keeps only out-of-route events of this machine and point.
                string sqlCmd = @"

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
                // A new command is built per call and disposed in the finally block.
                SqlCommand cmd = new SqlCommand(sqlCmd, m_SQLConnection);

                // A timeout of zero means the command waits without limit.
                cmd.CommandTimeout = 0;
                // Machine and point IDs are passed as parameters, not spliced into the text.
                cmd.Parameters.Add(new SqlParameter("MachineID", machineID));
                cmd.Parameters.Add(new SqlParameter("PointID", pointID));
                // The event type filter is the integer value of OutOfRoute8.
                cmd.Parameters.Add(new SqlParameter("MachineEventTypeOutOfRoute", (int)MachineEventTypes.OutOfRoute8));
                try
                {
                    // Runs on the shared connection.
                    SqlDataReader reader = cmd.ExecuteReader();
                    try
                    {
                        // Guid.Empty as the starting key makes the first row open a new handler.
                        Guid currentID = Guid.Empty;
                        SignalInspectionHandlerDO signalInspectionHandler = null;
                        while (reader.Read())
                        {
                            // Column reads use the MeasurementIndexes ordinals, which must match
                            // the SELECT order.
                            DateTime eventTime = reader.GetDateTime((int)MeasurementIndexes.EventTime);
                            Guid machineEvetID = reader.GetGuid((int)MeasurementIndexes.MachineEventID);
                            Guid settingID = reader.GetGuid((int)MeasurementIndexes.ChannelSettingID);
                            Guid measurementID = reader.GetGuid((int)MeasurementIndexes.MeasurementID);
                            // A null comment becomes an empty string.
                            string signalComments = reader.IsDBNull((int)MeasurementIndexes.Comment) ? "" : reader.GetString((int)MeasurementIndexes.Comment);
                            // Grouping relies on the ORDER BY event time and event id, which keeps
                            // rows of one event together. A new event id starts a new handler.
                            if (machineEvetID != currentID)
                            {
                                // Each new event gets a handler stamped with its ID and event time
                                // and is appended to the result in query order.
                                signalInspectionHandler = new SignalInspectionHandlerDO();
                                signalInspectionHandler.InspectionId = machineEvetID;
                                signalInspectionHandler.InspectionTime = eventTime;
                                inspectionHandlers.Add(signalInspectionHandler);
                                currentID = machineEvetID;
                           }
                            // One channel entry per row, holding the measurement ID and comment.
                            ChannelDataHandlerDO channelData = new ChannelDataHandlerDO();
                            channelData.DataId = measurementID;
                            channelData.Comments = signalComments;
                            // Add throws on a duplicate setting ID within one event.
                            signalInspectionHandler.ChannelsData.Add(settingID, channelData);
                        }
                    }
                    finally
                    {
                        // Closed and disposed even when a read throws.
                        reader.Close();
                        reader.Dispose();
                    }
                }
                finally
                {
                    // Disposed after the reader, whatever the outcome.
                    cmd.Dispose();
                }
            }
            catch (Exception error)
            {
                // Reported here with client and database names, then rethrown. The error then
                // passes through StoreORTPointsData and is reported again by DoOperation.
                VDException.Report(error, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }
        /*----------------------------------------------------------------------------*/
        private void GetControlParams(Guid machineID, Guid pointID, out List<float> parameterValues, out List<DirectionTypes> parameterDirections)
        {
            // Both lists start empty and get one entry per row, so they always have equal length.
            parameterValues = new List<float>();
            parameterDirections = new List<DirectionTypes>();
            try
            {
                // Joins each measurement to its parameter values and channel setting direction,
                // filtered like GetMeasurementIDs but without the wave data join. A measurement
                // with several parameter values gives several rows.
                string sqlCmd = @"SELECT PV.VALUE, TS.DIRECTION_TYPE_ID
                                      FROM
                                        TMEASUREMENTS M
                                        JOIN TPARAM_VALUES PV ON  M.MEASUREMENT_ID=PV.MEASUREMENT_ID 
                                        JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                                        JOIN TCHANNEL_SETTINGS TS ON M.CHANNEL_SETTING_ID = TS.CHANNEL_SETTING_ID
                                      WHERE
                                        ME.TYPE_EVENT_ID=@MachineEventTypeOutOfRoute AND 
                	                    ME.MACHINE_ID=@MachineID AND 
	                                    M.POINT_ID=@PointID
                                      ORDER BY 
	                                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID";
                // Built per call, with no timeout, the same three parameters and the same event
                // type filter as GetMeasurementIDs.
                SqlCommand cmd = new SqlCommand(sqlCmd, m_SQLConnection);

                cmd.CommandTimeout = 0;
                cmd.Parameters.Add(new SqlParameter("MachineID", machineID));
                cmd.Parameters.Add(new SqlParameter("PointID", pointID));
                cmd.Parameters.Add(new SqlParameter("MachineEventTypeOutOfRoute", (int)MachineEventTypes.OutOfRoute8));

                try
                {
                    // Rows arrive in event time and event ID order, so index 0 is the earliest
                    // value.
                    SqlDataReader reader = cmd.ExecuteReader();
                    try
                    {
                        while (reader.Read())
                        {
                            // GetFloat requires the VALUE column to be a SQL real. Another type
                            // throws InvalidCastException.
                            float value = reader.GetFloat(0);
                            // The direction ID is cast to DirectionTypes without a range check.
                            DirectionTypes directionType = (DirectionTypes)reader.GetInt32(1);
                            // The direction and value are appended together so their indexes stay
                            // paired.
                            parameterDirections.Add(directionType);
                            parameterValues.Add(value);
                        }
                    }
                    finally
                    {
                        // Closed and disposed even when GetFloat or GetInt32 throws.
                        reader.Close();
                        reader.Dispose();
                    }
                }
                finally
                {
                    // Disposed after the reader in every case.
                    cmd.Dispose();
                }
            }
            catch (Exception error)
            {
                // Reported, then rethrown, the same way as in GetMeasurementIDs.
                VDException.Report(error, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Runs a child operation in the same thread to load signal records for the given
        /// measurement IDs in one call.
        /// </summary>
        private SignalChannelDataDO[] GetSignalORTChannelDatas(Guid[] measIDs)
        {
            // The child has no parent operation and shares this operation's context object.
            GetSignalORTChannelDatasOperation getData = new GetSignalORTChannelDatasOperation(null, m_ContextObject, measIDs);
            // Uses this operation's dispatcher and client handler, so it runs on the same client
            // session.
            getData.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
            // Executes with no async operation, so the child reports no progress of its own.
            getData.ExecuteOperation(null);
            object gotData;
            // The boolean return value is ignored, and only the output object is used.
            getData.GetResult(out gotData);
            // This returns null if the operation produced no array.
            return gotData as SignalChannelDataDO[];
        }

        /*----------------------------------------------------------------------------*/
        private void DisposeSQLs()
        {
            // The null check covers the case where CreateSQLs threw before assigning the command.
            if (m_sqlGetMachinesLocationInfo != null) m_sqlGetMachinesLocationInfo.Dispose();
        }
        /*----------------------------------------------------------------------------*/
        private void GetMachinesListForExportInspections(List<WorkshopInfo> machinesListForExport)
        {
            // Sent with the progress reports that follow, until StoreORTPointsData changes it
            // before closing the file.
            m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ShapingExportTasks");
            // Starts as null so the finally block can tell whether ExecuteReader succeeded.
            SqlDataReader reader = null;
            try
            {
                // Needs the command prepared by CreateSQLs and the shared connection.
                reader = m_sqlGetMachinesLocationInfo.ExecuteReader();
                // Rows come in company, plant, division order and shop order, so the first stored
                // workshop is the first in that order.
                while (reader.Read())
                {
                    // The system code is fixed at 0 with an empty name. The division code is the
                    // division order number, which is 0 when the shop has no division.
                    WorkshopInfo dbWorkshopInfo = new WorkshopInfo(0,
                        string.Empty,
                        reader.GetInt32((int)MachinesLocationInfoIndexes.CompanyCode),
                        reader.GetString((int)MachinesLocationInfoIndexes.CompanyName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.DivisionOrderNum),
                        reader.GetString((int)MachinesLocationInfoIndexes.DivisionName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.PlantCode),
                        reader.GetString((int)MachinesLocationInfoIndexes.PlantName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.ShopCode),
                        reader.GetString((int)MachinesLocationInfoIndexes.ShopName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.MachineNumber)
                        );
                    // The machine ID column matches rows against the caller's selection.
                    Guid machineForExportID = reader.GetGuid((int)MachinesLocationInfoIndexes.MachineId);

                    bool machineFound = false;
                    // A linear scan of the selection for each row. The first entry with a matching
                    // ID is updated.
                    foreach (MachineOrtIDs machine in m_machines)
                    {
                        if (machine.MachineID == machineForExportID)
                        {
                            machineFound = true;
                            // The machine number is written back into the caller's MachineOrtIDs
                            // objects and is later used as the point's MachineID in the file.
                            machine.MachineNumber = dbWorkshopInfo.MachineNumber;
                            break;
                        }
                    }
                    // Machines that are not selected are skipped, so workshops that contain none
                    // of them never enter the list.
                    if (!machineFound) continue;

                    // Workshops are matched by codes only, like Equals. Names and machine number
                    // come from the first row of each workshop.
                    Predicate<WorkshopInfo> condition = delegate(WorkshopInfo storedElement)
                    {
                        // The predicate captures the current row's WorkshopInfo.
                        return
                            storedElement.CompanyCode == dbWorkshopInfo.CompanyCode &&
                            storedElement.DivisionCode == dbWorkshopInfo.DivisionCode &&
                            storedElement.PlantCode == dbWorkshopInfo.PlantCode &&
                            storedElement.SystemCode == dbWorkshopInfo.SystemCode &&
                            storedElement.WorkShopCode == dbWorkshopInfo.WorkShopCode
                            ;
                    };
                    // Find returns the first stored workshop with equal codes, or null.
                    WorkshopInfo workshop = machinesListForExport.Find(condition);
                    // An existing workshop only gets the machine ID, and the row's own object is
                    // dropped.
                    if (workshop != null)//Если уже есть такой цех 
                    {
                        workshop.Machines.Add(machineForExportID);
                    }
                    else
                    {
                        // The first selected machine of a new workshop creates its entry, with
                        // names and machine number from this row.
                        dbWorkshopInfo.Machines.Add(machineForExportID);
                        machinesListForExport.Add(dbWorkshopInfo);
                    }
                }
            }
            finally
            {
                // Runs even if a read throws partway.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }
        /*----------------------------------------------------------------------------*/
        private void ReportProgress(float progress)
        {
            // Progress only moves forward. Equal or lower values are dropped, so repeated reports
            // of the same value send nothing.
            if (m_PreviousProgress < progress)
            {
                // --> Send message to console
                SendProgress((int)progress, m_AsyncOperation, m_ActivityName);
                // Stores the float, not the int that is sent, so reports of 11.2 and then 11.8
                // both pass the check and both send 11.
                m_PreviousProgress = progress;
            }
        }
        /*----------------------------------------------------------------------------*/
        #endregion Private methods
    };
};
