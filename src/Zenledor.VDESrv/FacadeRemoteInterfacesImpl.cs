/*
 * Serves one remote client session on top of VDEFacadeImpl. The constructor registers the client's
 * ClientHandler with the shared DataObjectsDispatcher. Database calls attach a DataControlObject,
 * whose change events are forwarded to the dispatcher, start a BaseOperation stored in
 * m_CurrentOperation, and subscribe to its progress and completion events. Those events push
 * snapshots of one shared OperationState into a queue. The client drains that queue through
 * OperationState, exchanges data through GetOperationResult and NextData, and ends with
 * EndOperation. KeepAlive registers a lease sponsor on the first call, and Dispose tears down the
 * sponsor, the operation, the config context, the attached database and the dispatcher
 * registration, in that order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Security.Principal;
using System.Runtime.Remoting.Lifetime;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv
{
    internal class FacadeRemoteInterfacesImpl : VDEFacadeImpl
    {
        /// <summary>
        /// Guards the operation state and its queue, which operation event handlers write and
        /// client calls read. It also serializes sponsor registration and the change notifications
        /// passed to the dispatcher.
        /// </summary>
        protected readonly object m_ThisSyncro = new object();
        protected readonly DataObjectsDispatcher m_Dispatcher = null;
        protected readonly ClientHandler m_CurrentHandler = null;
        /// <summary>
        /// Set only through CurrentDBControlObject, so that the change events are hooked and
        /// unhooked together with the reference.
        /// </summary>
        private DataControlObject m_CurrentDBControlObject = null;
        private KeepAliveSponsor m_ThisSponsor;
        private bool m_IsSponsorRegistered = false;

        /// <summary>
        /// Holds the operation started by the latest Begin, Import or Export call; null when none
        /// is in progress.
        /// </summary>
        private BaseOperation m_CurrentOperation = null;
        /// <summary>
        /// Holds the config context returned by BeginConfig until EndConfig, BeginCloseDB or
        /// Dispose hands it back to the control object.
        /// </summary>
        private BaseOperation m_EditionContextOperation = null;
        /// <summary>
        /// A single mutable state that the event handlers update in place. Clones of it are queued,
        /// so each queued entry is a snapshot that later events cannot change.
        /// </summary>
        private readonly OperationState m_CurrentOperationState = new OperationState();
        private readonly Queue<OperationState> m_QueueOperationStates = new Queue<OperationState>();

        protected DataControlObject CurrentDBControlObject
        {
            get { return m_CurrentDBControlObject; }
            // A non-null value subscribes both change events; null unsubscribes them from the
            // object held now, which must not be null. Removing with a new delegate instance works
            // because delegates with the same target and method compare equal.
            set
            {
                if (value != null)
                {
                    m_CurrentDBControlObject = value;
                    value.OnStructChanged += new DataControlObject.StructChangedDelegate(StructChanged);
                    value.OnDataChanged += new DataControlObject.StructChangedDelegate(DataChanged);
                }
                else
                {
                    m_CurrentDBControlObject.OnStructChanged -= new DataControlObject.StructChangedDelegate(StructChanged);
                    m_CurrentDBControlObject.OnDataChanged -= new DataControlObject.StructChangedDelegate(DataChanged);
                    m_CurrentDBControlObject = null;
                }
            }
        }

        /// <summary>
        /// If this client has the database open, starts a close operation, then unhooks and
        /// disposes it at once. It then resets the state and drops queued states so nothing from
        /// that close reaches the client. In every case it ends this client's session on the
        /// control object and detaches it.
        /// </summary>
        protected void CloseControlObject()
        {
            if (CurrentDBControlObject != null)
            {
                if (CurrentDBControlObject.IsDBOpened(m_CurrentHandler.ClientId))
                {
                    m_CurrentOperation = CurrentDBControlObject.InitializeDBClose(m_CurrentHandler);
                    RegisterOperationEvents(m_CurrentOperation);
                    m_CurrentOperation.Start(null);
                    UnRegisterOperationEvents(m_CurrentOperation);
                    m_CurrentOperation.Dispose();
                    m_CurrentOperation = null;
                    lock (m_ThisSyncro)
                    {
                        m_CurrentOperationState.IsStateValidity = false;
                        m_CurrentOperationState.IsFinalised = false;
                        m_QueueOperationStates.Clear();
                    }
                }
                CurrentDBControlObject.RTCloseSession(m_CurrentHandler);
                CurrentDBControlObject = null;
            }
        }
        
        public FacadeRemoteInterfacesImpl(ClientHandler chandler)
        {
            // The dispatcher is a process-wide instance, so every client session shares its data
            // objects and property cache.
            m_Dispatcher = DataObjectsDispatcher.GetInstance();
            m_CurrentHandler = chandler;            
            m_Dispatcher.ConnectClient(chandler);

            // The exception reporter is static and set only by the first facade that finds it
            // unset.
            if (VDException.ms_reporter == null)
            {
                VDException.ms_reporter = new ServerExceptionReporter( GetEventLogs() );
            }
        }
                
        /// <summary>
        /// Reports and throws VDESDBNotOpened when no control object is attached or this client's
        /// id is not open on it. OperationNameId is a resource key for the operation's display name
        /// in the message.
        /// </summary>
        private void CheckDBOpened(string OperationNameId)
        {
            //If database is not opened throw ServerException
            if (CurrentDBControlObject == null || !CurrentDBControlObject.IsDBOpened(m_CurrentHandler.ClientId))
            {
                VDSrvException vs = new VDESDBNotOpened(
                    m_CurrentHandler.ClientName,
                    "",
                    ResourceLoaderStr.GetString(OperationNameId),
                    "RemoteInterfacesImpl",
                    ResourceLoaderStr.GetString("NotDBOperation_NotOpened"),
                    "",
                    "",
                    ReportType.technologist,
                    DetailType.normal
                );
                VDException.Report(vs, m_CurrentHandler.ClientName, "");
                throw vs;
            }
        }

        /// <summary>
        /// The reverse check: it throws as soon as any control object is attached, whether or not
        /// the database is open.
        /// </summary>
        private void CheckDB_NOT_Opened(string OperationNameId)
        {
            if (CurrentDBControlObject != null)
            {
                VDSrvException vs = new VDESDBOpened(
                    m_CurrentHandler.ClientName,
                    "",
                    ResourceLoaderStr.GetString(OperationNameId),
                    "RemoteInterfacesImpl",
                    ResourceLoaderStr.GetString("NotDBOperation_Opened"),
                    "",
                    "",
                    ReportType.technologist,
                    DetailType.normal
                    );
                VDException.Report(vs, m_CurrentHandler.ClientName, "");
                throw vs;
            }
        }

        /// <summary>
        /// Handler for the control object's OnStructChanged, which passes the client that caused
        /// the change on to the dispatcher.
        /// </summary>
        protected void StructChanged(ClientHandler clientSource)
        {
            lock (m_ThisSyncro)
            {
                m_Dispatcher.NotificateStructChanged(clientSource);
            }
        }

        protected void DataChanged(ClientHandler clientSource)
        {
            lock (m_ThisSyncro)
            {
                m_Dispatcher.NotificateDataChanged(clientSource);
            }
        }
        #region Overriden FacadeInterface members
        /// <summary>
        /// Every log operation below goes through the same provider.
        /// </summary>
        public static IVDEventLogs GetEventLogs()
        {
            return VDEventLogsProvider.EventLogs;
        }

        /// <summary>
        /// Chooses the log by the name of this client's open database and otherwise passes an empty
        /// name. If a handler is set, the record's user name is overwritten with the client's name
        /// before writing.
        /// </summary>
        public void WriteEvent(VDEventLogRecord evRecord)
        {
            IVDEventLogs logs = GetEventLogs();

            string dbName = "";
            if (CurrentDBControlObject != null && CurrentDBControlObject.IsDBOpened(m_CurrentHandler.ClientId))
            {
                dbName = CurrentDBControlObject.DBName;
            }

            IVDEventLog eventLog = logs.OpenLog(dbName);

            if (m_CurrentHandler != null)
            {
                evRecord.m_strUserName = m_CurrentHandler.ClientName;
            }
            eventLog.Write(evRecord);
        }

        /// <summary>
        /// Uses the same log selection as WriteEvent and hands the requested count to the log's
        /// Read.
        /// </summary>
        public SortedDictionary<int, VDEventLogRecord> ReadEvents(int iRecodsCount)
        {
            IVDEventLogs logs = GetEventLogs();

            string dbName = "";
            if (CurrentDBControlObject != null && CurrentDBControlObject.IsDBOpened(m_CurrentHandler.ClientId))
            {
                dbName = CurrentDBControlObject.DBName;
            }

            IVDEventLog eventLog = logs.OpenLog(dbName);

            return eventLog.Read(iRecodsCount);
        }

        /// <summary>
        /// Clears whichever log the same database-name rule selects.
        /// </summary>
        public void ClearEventLog()
        {
            IVDEventLogs logs = GetEventLogs();

            string dbName = "";
            if (CurrentDBControlObject != null && CurrentDBControlObject.IsDBOpened(m_CurrentHandler.ClientId))
            {
                dbName = CurrentDBControlObject.DBName;
            }

            IVDEventLog eventLog = logs.OpenLog(dbName);
            eventLog.Clear();
        }

        /// <summary>
        /// Counts the records in the log chosen by the same database-name rule.
        /// </summary>
        public int GetCount()
        {
            IVDEventLogs logs = GetEventLogs();

            string dbName = "";
            if (CurrentDBControlObject != null && CurrentDBControlObject.IsDBOpened(m_CurrentHandler.ClientId))
            {
                dbName = CurrentDBControlObject.DBName;
            }

            IVDEventLog eventLog = logs.OpenLog(dbName);
            return eventLog.GetCount();
        }

        /// <summary>
        /// The first call fetches this object's remoting lease and registers a sponsor for it. The
        /// flag, set under the lock, keeps two concurrent first calls from registering two
        /// sponsors. Every call then renews through that sponsor.
        /// </summary>
        public override void KeepAlive()
        {
            lock (m_ThisSyncro)
            {
                if (!m_IsSponsorRegistered)
                {
                    ILease currentLease = (ILease)GetLifetimeService();
                    m_ThisSponsor = new KeepAliveSponsor(this);
                    currentLease.Register(m_ThisSponsor);

                    m_IsSponsorRegistered = true;
                }
                m_ThisSponsor.KeepAlive();
            }
        }
        /// <summary>
        /// Reads and clears DataChanged while holding the dispatcher's NotificationLocker, so the
        /// pair cannot interleave with other code that holds that lock. Example: if the flag is
        /// true, this call reports true and the next reports false unless the flag is set again in
        /// between.
        /// </summary>
        public override void KeepAlive(out bool updatedData)
        {
            KeepAlive();
            lock (m_Dispatcher.NotificationLocker)
            {
                updatedData = m_CurrentHandler.DataChanged;
                m_CurrentHandler.DataChanged = false;
            }
        }

        /// <summary>
        /// Order matters here: EndConfig needs the control object, and CloseControlObject detaches
        /// it, so the config context is returned first. The client is removed from the dispatcher
        /// last.
        /// </summary>
        public override void Dispose()
        {
            if (m_IsSponsorRegistered)
            {
                ((ILease)GetLifetimeService()).Unregister(m_ThisSponsor);
                m_IsSponsorRegistered = false;
            }

            if (m_CurrentOperation != null)
            {
                m_CurrentOperation.Dispose();
                m_CurrentOperation = null;
            }
            if (m_EditionContextOperation != null)
            {
                CurrentDBControlObject.EndConfig(m_CurrentHandler, m_EditionContextOperation);
                m_EditionContextOperation = null;
            }
            CloseControlObject();

            m_Dispatcher.RemoveClient(m_CurrentHandler);
        }

        /// <summary>
        /// Passes the request to the current operation. With no operation it reports and throws
        /// instead of returning false.
        /// </summary>
        public override bool GetOperationResult(out object Result)
        {
            if (m_CurrentOperation != null)
            {
                return m_CurrentOperation.GetResult(out Result);
            }

            string dbName = "";
            if (CurrentDBControlObject != null)
            {
                dbName = CurrentDBControlObject.DBName;
            }

            VDSrvException vs = new VDSrvException(
                m_CurrentHandler.ClientName,
                dbName,
                "GetOperationResult",
                MessageType.unknown_error,
                -1,
                "RemoteInterfacesImpl",
                ResourceLoaderStr.GetString("GetOperationResult_NotRunning"),
                ReportType.technologist
                );
            VDException.Report(vs, m_CurrentHandler.ClientName, dbName);
            throw vs;
        }

        public override void CancelOperation()
        {
            if (m_CurrentOperation != null)
            {
                m_CurrentOperation.Cancel();
            }
        }

        public override bool NextData(object DataBlock)
        {
            // Expects an operation to be in progress; m_CurrentOperation is used without a null
            // check.
            return m_CurrentOperation.NextData(DataBlock);
        }

        /// <summary>
        /// Throws only when there is no operation and no queued state. Otherwise it moves every
        /// queued snapshot, oldest first, into the array, so each state is returned once. The array
        /// can be empty while an operation runs but no new events have arrived. Example: three
        /// queued progress events give an array of three and an empty queue.
        /// </summary>
        public override void OperationState(out OperationState[] State)
        {
            lock (m_ThisSyncro)
            {
                if (m_CurrentOperation == null && m_QueueOperationStates.Count == 0)
                {
                    string dbName = "";
                    if (CurrentDBControlObject != null)
                    {
                        dbName = CurrentDBControlObject.DBName;
                    }

                    VDSrvException vs = new VDSrvException(
                        m_CurrentHandler.ClientName,
                        dbName,
                        "OperationState",
                        MessageType.unknown_error,
                        -1,
                        "RemoteInterfacesImpl",
                        ResourceLoaderStr.GetString("GetOperationResult_NotRunning"),
                        ReportType.technologist
                        );
                    VDException.Report(vs, m_CurrentHandler.ClientName, dbName);
                    throw vs;
                }
                OperationState[] result = new OperationState[m_QueueOperationStates.Count];
                if (m_QueueOperationStates.Count != 0)
                {
                    int i = 0;
                    while (m_QueueOperationStates.Count != 0)
                    {
                        result[i] = m_QueueOperationStates.Dequeue();
                        i++;
                    }
                }
                State = result;
            }
        }

        /// <summary>
        /// Expects a current operation. After it is disposed and the state is reset, a control
        /// object on which this client no longer has the database open, as after a close, is
        /// detached, so later checks see no database.
        /// </summary>
        public override void EndOperation()
        {
            lock (m_ThisSyncro)
            {
                UnRegisterOperationEvents(m_CurrentOperation);
                m_CurrentOperation.Dispose();
                m_CurrentOperation = null;
                m_CurrentOperationState.IsStateValidity = false;
                m_CurrentOperationState.IsFinalised = false;
                m_QueueOperationStates.Clear();
                if (CurrentDBControlObject != null && !CurrentDBControlObject.IsDBOpened(m_CurrentHandler.ClientId))
                {
                    CurrentDBControlObject = null;
                }
            }
        }

        /// <summary>
        /// Closes any previously attached database first, then starts the open asynchronously. The
        /// client follows progress through OperationState and finishes with EndOperation.
        /// </summary>
        public override void BeginOpenDB(string DbName)
        {
            CloseControlObject();
            CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, DbName);
            m_CurrentOperation = CurrentDBControlObject.InitializeDBOpen(m_CurrentHandler);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Follows the same sequence as BeginOpenDB but starts a create with the given calc
        /// notation.
        /// </summary>
        public override void BeginCreateDB(string DbName, CalcNotations  currentCalcNotation)
        {
            CloseControlObject();
            CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, DbName);
            m_CurrentOperation = CurrentDBControlObject.InitializeDBCreate(m_CurrentHandler, currentCalcNotation);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginCloseDB()
        {
            CheckDBOpened("OpCloseDBName");
            //if database opened
            if (CurrentDBControlObject != null)
            {
                // The config context is handed back before the close starts.
                if (m_EditionContextOperation != null)
                {
                    CurrentDBControlObject.EndConfig(m_CurrentHandler, m_EditionContextOperation);
                    m_EditionContextOperation = null;
                }
                m_CurrentOperation = CurrentDBControlObject.InitializeDBClose(m_CurrentHandler);
                RegisterOperationEvents(m_CurrentOperation);
                // Change events are unhooked before the close starts, so changes made while
                // closing are not forwarded. The object stays attached until EndOperation finds
                // the database closed; the later unsubscribe in the setter is harmless because
                // removing an absent handler does nothing.
                CurrentDBControlObject.OnStructChanged -= new DataControlObject.StructChangedDelegate(StructChanged);
                CurrentDBControlObject.OnDataChanged -= new DataControlObject.StructChangedDelegate(DataChanged);
                m_CurrentOperation.Start(null);
            }
        }

        /// <summary>
        /// Refuses to run while any control object is attached. After starting the delete it evicts
        /// the cached properties under the dictionary's lock and removes the data object from the
        /// dispatcher. The control object obtained here stays attached.
        /// </summary>
        public override void BeginDeleteDB(string DbName)
        {
            CheckDB_NOT_Opened("OpDeleteDBName");

            if (CurrentDBControlObject == null)
            {
                 CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, DbName);
            }
            m_CurrentOperation = CurrentDBControlObject.InitializeDeleteDB(m_CurrentHandler);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
            //Проверка наличия закешированных данных о БД и удаление этой информации
            lock (m_Dispatcher.DBProperties)
            {
                if (m_Dispatcher.DBProperties.ContainsKey(DbName))
                {
                    // cleanup cache
                    m_Dispatcher.DBProperties.Remove(DbName);
                }
            }
            m_Dispatcher.RemoveDataObject(DbName); // Synchronous method
        }

        public override void BeginBackupDB(string DbName, string comment, string localFileName)
        {
            // An already attached control object is reused whatever its database; DbName is still
            // passed to the backup operation.
            if (CurrentDBControlObject == null)
            {
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, DbName);
            }

            m_CurrentOperation = CurrentDBControlObject.InitializeBackupDB(m_CurrentHandler, DbName, comment, localFileName);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRestoreDB(string DbName, bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation, string localFileName)
        {
            // As in backup, an attached control object is reused, and DbName goes to the restore
            // operation.
            if (CurrentDBControlObject == null)
            {
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, DbName);
            }

            m_CurrentOperation = CurrentDBControlObject.InitializeRestoreDB(m_CurrentHandler, DbName, VDStandartArchiveFormat, VDStandartArchiveCalcNotation, localFileName);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginConfig()
        {
            CheckDBOpened("BeginConfigOperation");
            // Repeated calls keep the first context rather than asking for a new one.
            if (m_EditionContextOperation == null)
            {
                m_EditionContextOperation = CurrentDBControlObject.BeginConfig(m_CurrentHandler);
            }
        }

        public override void EndConfig()
        {
            CheckDBOpened("EndConfigOperation");
            // Passes m_EditionContextOperation as it is, which is null if BeginConfig was not
            // called.
            CurrentDBControlObject.EndConfig(m_CurrentHandler, m_EditionContextOperation);
            m_EditionContextOperation = null;
        }

        public override void BeginUpdateDB(string DbName)
        {
            if (CurrentDBControlObject == null)
            {
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, DbName);
            }
            m_CurrentOperation = CurrentDBControlObject.InitializeUpdateDB(m_CurrentHandler, DbName);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// A one-shot call: it clears the database and drops its cached properties. The finally
        /// block detaches the control object even on failure, which also closes a database this
        /// client had open before the call.
        /// </summary>
        public override void ClearDB(string dbName)
        {
            try
            {
                if (CurrentDBControlObject == null)
                {
                    CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, dbName);
                }
                CurrentDBControlObject.ClearDB(m_CurrentHandler, dbName);
                //Проверка наличия закешированных данных о БД и удаление этой информации
                lock (m_Dispatcher.DBProperties)
                {
                    if (m_Dispatcher.DBProperties.ContainsKey(dbName))
                    {
                        // cleanup cache
                        m_Dispatcher.DBProperties.Remove(dbName);
                    }
                }
            }
            finally
            {
                CloseControlObject();
            }
        }

        /// <summary>
        /// Looks up the cache under the dictionary's lock. On a miss it fetches the properties and
        /// adds them while still holding the lock, so two concurrent misses for one name cannot
        /// both Add, which would throw on the duplicate key. The finally closes the attached
        /// control object, including one the client had open.
        /// </summary>
        public override DBPropertiesDO GetDBProperties(string dbName)
        {
            DBPropertiesDO result;
            Dictionary<string, DBPropertiesDO> dbProp = m_Dispatcher.DBProperties; 
            lock (dbProp)
            {
                if (m_Dispatcher.DBProperties.ContainsKey(dbName))
                {
                    result = m_Dispatcher.DBProperties[dbName];
                }
                else
                {
                    try
                    {
                        if (CurrentDBControlObject == null)
                        {
                            CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, dbName);
                        }
                        result = CurrentDBControlObject.GetDBProperties(m_CurrentHandler, dbName);
                        m_Dispatcher.DBProperties.Add(dbName,result);
                    }
                    finally
                    {
                        CloseControlObject();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each listed name goes through GetDBProperties, so uncached databases are attached and
        /// closed one after another. A name listed twice would make Add throw.
        /// </summary>
        public override Dictionary<string, KeyValuePair<DateTime, DBPropertiesDO>> GetAllDBProperties()
        {
            Dictionary<string, KeyValuePair<DateTime, DBPropertiesDO>> result = new Dictionary<string, KeyValuePair<DateTime, DBPropertiesDO>>();
            string[] dbNames = m_Dispatcher.GetBasesList(m_CurrentHandler);
            foreach (string database in dbNames)
            {
                DBPropertiesDO dbProperties = GetDBProperties(database);
                DateTime dbDate = dbProperties.DateCreated;

                result.Add(database, new KeyValuePair<DateTime, DBPropertiesDO>(dbDate, dbProperties));
            }
            return result;
        }

        /// <summary>
        /// A one-shot call like ClearDB: the finally block detaches the control object whatever
        /// happens.
        /// </summary>
        public override DateTime GetDBCreationDate(string dbName)
        {
            try
            {
                if (CurrentDBControlObject == null)
                {
                    CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, dbName);
                }
                return CurrentDBControlObject.GetDBCreationDate(m_CurrentHandler, dbName);
            }
            finally
            {
                CloseControlObject();
            }
        }

        /// <summary>
        /// Lists databases through the dispatcher without touching the attached control object.
        /// </summary>
        public override string[] GetDBList()
        {
            return m_Dispatcher.GetBasesList(m_CurrentHandler);
        }

        /// <summary>
        /// This and the following export and import calls share one pattern: require an open
        /// database, create the operation on the control object, hook its events, start it.
        /// </summary>
        public override void BeginExportDBStructure(ExportDBStructMode configuration)
        {
            CheckDBOpened("ExportDBStructureOperation");

            m_CurrentOperation = CurrentDBControlObject.InitializeExportDBStruct(m_CurrentHandler, configuration);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginImportDBStructure(ImportDBStructMode configuration)
        {
            CheckDBOpened("ImportDBStructureOperation");

            m_CurrentOperation = CurrentDBControlObject.InitializeImportDBStruct(m_CurrentHandler, configuration);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override bool IsDBEmpty()
        {
            CheckDBOpened("IsDBEmpty");
            return CurrentDBControlObject.IsDBEmpty(m_CurrentHandler);
        }

        /// <summary>
        /// The file count goes to the operation, which receives the files afterwards.
        /// </summary>
        public override void ImportDiagRep(int fileCount)
        {
            CheckDBOpened("ImportDiagRepName");
            m_CurrentOperation = CurrentDBControlObject.InitializeImportDiagRep(m_CurrentHandler, fileCount);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginGetDiagRep(DiagRepFilterDO filter)
        {
            CheckDBOpened("GetDiagRep");
            m_CurrentOperation = CurrentDBControlObject.InitializeGetDiagRep(m_CurrentHandler, filter);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginImportASTD2BBFile(int filesCount)
        {
            CheckDBOpened("ImportDBStructureOperation");

            m_CurrentOperation = CurrentDBControlObject.InitializeImportASTD2BBFile(m_CurrentHandler, filesCount);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void ExportInspectionsDataToFile(Guid[] machines, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportInspectionsDataToFile");
            m_CurrentOperation = CurrentDBControlObject.ExportInspectionsDataToFile(m_CurrentHandler, machines, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void ImportInspectionsDataToDB(bool isHaveManualData, int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportInspectionsDataToDB");
            m_CurrentOperation = CurrentDBControlObject.ImportInspectionsDataToDB(m_CurrentHandler, isHaveManualData, filesCount, inspectionsSource);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void ExportORTPointsDataToFile(Guid shopID, Guid machineID, Guid[] ortPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportORTPointsDataToFile");
            m_CurrentOperation = CurrentDBControlObject.ExportORTPointsDataToFile(m_CurrentHandler, shopID, machineID, ortPointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }
        public override void ImportORTPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportORTPointsDataToDB");
            // Passes false for the manual-data flag, which the inspections import takes from its
            // caller.
            m_CurrentOperation = CurrentDBControlObject.ImportORTPointsDataToDB(m_CurrentHandler, false, filesCount, inspectionsSource);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void ExportBumpTestPointsDataToFile(Guid shopID, Guid machineID, Guid[] bumpTestPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportBumpTestPointsDataToFile");
            m_CurrentOperation = CurrentDBControlObject.ExportBumpTestPointsDataToFile(m_CurrentHandler, shopID, machineID, bumpTestPointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }
        public override void ImportBumpTestPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportBumpTestPointsDataToDB");
            // Passes false for the manual-data flag as well, as the ORT points import does.
            m_CurrentOperation = CurrentDBControlObject.ImportBumpTestPointsDataToDB(m_CurrentHandler, false, filesCount, inspectionsSource);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void ExportAPFRunUpCoastDownPointsDataToFile(Guid shopID, Guid machineID, Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportAPFRunUpCoastDownPointsDataToFile");
            m_CurrentOperation = CurrentDBControlObject.ExportAPFRunUpCoastDownPointsDataToFile(m_CurrentHandler, shopID, machineID, pointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }
        public override void ImportAPFRunUpCoastDownPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportAPFRunUpCoastDownPointsDataToDB");
            // Also passes false for the manual-data flag.
            m_CurrentOperation = CurrentDBControlObject.ImportAPFRunUpCoastDownPointsDataToDB(m_CurrentHandler, false, filesCount, inspectionsSource);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void ExportLongSignalPointsDataToFile(Guid shopID, Guid machineID, Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportLongSignalPointsDataToFile");
            m_CurrentOperation = CurrentDBControlObject.ExportLongSignalPointsDataToFile(m_CurrentHandler, shopID, machineID, pointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }
        public override void ImportLongSignalPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportLongSignalPointsDataToDB");
            // Also passes false for the manual-data flag.
            m_CurrentOperation = CurrentDBControlObject.ImportLongSignalPointsDataToDB(m_CurrentHandler, false, filesCount, inspectionsSource);
            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Marks the state finished and not ready for more data, copies the outcome flags and the
        /// error, and queues a snapshot. Fields that only progress events set, such as ActivityName
        /// and ProgressPercentage, keep their last progress values in that snapshot.
        /// </summary>
        public void CompletedOperation(object sender, OperationAsyncCompletedEventArgs e)
        {
            lock (m_ThisSyncro)
            {
                m_CurrentOperationState.IsStateValidity = true;
                m_CurrentOperationState.IsFinalised = true;
                m_CurrentOperationState.ReadyForNext = false;
                m_CurrentOperationState.IsHaveData = e.HaveData;
                m_CurrentOperationState.IsTimeExpired = e.TimeExpired;
                m_CurrentOperationState.OperationName = e.Operation.OperationName;
                m_CurrentOperationState.IsCanceled = e.Cancelled;
                m_CurrentOperationState.Error = e.Error;
                m_QueueOperationStates.Enqueue((OperationState)m_CurrentOperationState.Clone());
            }
        }

        /// <summary>
        /// Updates progress fields and queues a snapshot, leaving IsFinalised and the outcome
        /// fields as they are.
        /// </summary>
        private void ProgressOperation(OperationProgressChangedEventArgs e)
        {
            lock (m_ThisSyncro)
            {
                m_CurrentOperationState.IsStateValidity = true;
                m_CurrentOperationState.IsHaveData = e.HaveData;
                m_CurrentOperationState.ReadyForNext = e.ReadyForNext;
                m_CurrentOperationState.OperationName = e.Operation.OperationName;
                m_CurrentOperationState.ActivityName = e.ActivityName;
                m_CurrentOperationState.ProgressPercentage = e.ProgressPercentage;
                m_CurrentOperationState.IsActivityFinalised = e.ActivityFinalised;
                m_QueueOperationStates.Enqueue((OperationState)m_CurrentOperationState.Clone());
            }
        }

        /// <summary>
        /// Every subscription must be undone by UnRegisterOperationEvents, as EndOperation and
        /// CloseControlObject do; otherwise the operation keeps this facade referenced and keeps
        /// feeding its queue.
        /// </summary>
        private void RegisterOperationEvents(BaseOperation Operation)
        {
            Operation.OperationCompleted += new OperationCompletedEventHandler(CompletedOperation);
            Operation.ProgressChanged += new ProgressChangedEventHandler(ProgressOperation);
        }

        /// <summary>
        /// Removal works with new delegate instances because delegates with the same target and
        /// method compare equal.
        /// </summary>
        private void UnRegisterOperationEvents(BaseOperation Operation)
        {
            Operation.OperationCompleted -= new OperationCompletedEventHandler(CompletedOperation);
            Operation.ProgressChanged -= new ProgressChangedEventHandler(ProgressOperation);
        }
        #endregion
    }
}
