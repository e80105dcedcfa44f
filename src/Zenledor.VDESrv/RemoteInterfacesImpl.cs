/*
 * Serves one connected client as its remoted session object, holding that client's handler, the
 * database control object it works on and at most one running operation. Nearly every method first
 * calls CheckDBOpened and then forwards to the control object with the client handler, so the
 * control object does the database work. Long tasks follow a fixed order: a Begin call creates and
 * starts an operation, OperationState drains the queued progress states, GetOperationResult reads
 * the outcome, and EndOperation disposes it. The session also keeps a per-client alarm cache and
 * an edit context, and resets them when data or structure changes. The Remoting lease and a
 * keep-alive sponsor decide how long the session lives, and Dispose tears it down in a set order.
 */
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDatabaseStructXml;
using Zenledor.VDEFacade;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Xml.Serialization;
using Zenledor.DomainObjects;
using System.Xml.Schema;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Server-side implementation of the remoted connectivity interface for one client.
    /// </summary>
    partial class RemoteInterfacesImpl : Zenledor.VDEConnectivity.CommonConnectivityType
    {
		#region Private Fileds

		/// <summary>
		/// Snapshot that progress and completion handlers mutate in place; each event enqueues a
		/// clone, so queued states never change after being enqueued.
		/// </summary>
		private readonly Zenledor.VDEFacade.OperationState m_CurrentOperationState = new Zenledor.VDEFacade.OperationState();
		/// <summary>
		/// States waiting to be collected by OperationState; drained there and cleared by
		/// EndOperation. Guarded by m_ThisSyncro.
		/// </summary>
		private readonly Queue<Zenledor.VDEFacade.OperationState> m_QueueOperationStates = new Queue<Zenledor.VDEFacade.OperationState>();
		/// <summary>
		/// Guards the operation state queue, the cached alarm regions and sponsor registration
		/// against operation callbacks running on other threads.
		/// </summary>
		private readonly object m_ThisSyncro = new object();

        /// <summary>
        /// Process-wide dispatcher taken from DataObjectsDispatcher.GetInstance in the constructor,
        /// so every session shares it. It hands out control objects by database name, lists the
        /// databases and holds the shared DB properties dictionary that several methods lock on.
        /// </summary>
        private DataObjectsDispatcher m_Dispatcher;
        /// <summary>
        /// Identity of the connected client, passed as the first argument to almost every control
        /// object call. Its ClientId decides IsDBOpened, its ClientName appears in reports, and it
        /// also carries UserSettings and the DataChanged and StructChanged flags.
        /// </summary>
        private ClientHandler m_CurrentHandler;
        /// <summary>
        /// Set only through CurrentDBControlObject so the struct and data change handlers are
        /// attached and detached with it.
        /// </summary>
        private DataControlObject m_CurrentDBControlObject = null;
        /// <summary>
        /// Holds at most one operation at a time; each Begin method overwrites it, so the client
        /// must end the previous one first.
        /// </summary>
        private BaseOperation m_CurrentOperation = null;
        /// <summary>
        /// Created lazily by the first KeepAlive call and kept so that Dispose can unregister the
        /// same instance from the lease.
        /// </summary>
        private KeepAliveSponsor m_ThisSponsor = null;
        /// <summary>
        /// Set to true only after a successful lease.Register in KeepAlive, and back to false in
        /// Dispose. Both places read it to decide whether a sponsor is attached.
        /// </summary>
        private bool m_IsSponsorRegistered = false;
        /// <summary>
        /// Non-null while an edit context is open; it must be passed back to EndConfig before
        /// closing the database or disposing the session.
        /// </summary>
        private BaseOperation m_EditionContextOperation = null;
        /// <summary>
        /// Alarm cache keyed on the three fields below. It is valid only while they match the
        /// client's current user settings, and is dropped whenever data or structure changes.
        /// </summary>
        private Dictionary<Guid, SubEntitiesDO> m_DatabaseRegions = null;
        /// <summary>
        /// Time range the alarm cache was built for; MinValue and MaxValue mean no range was
        /// recorded.
        /// </summary>
        DateTime m_DatabaseRegionsTimeFrom = DateTime.MinValue;
        /// <summary>
        /// Reset together with m_DatabaseRegionsTimeFrom every time the cache is invalidated.
        /// GetDatabaseAlarms compares the pair against UserSettings.TimeInterval.
        /// </summary>
        DateTime m_DatabaseRegionsTimeTo = DateTime.MaxValue;
        /// <summary>
        /// The UseTimeIntervalForAlarmsDisplay value in force when the cache was built. A change to
        /// that flag alone is enough to make GetDatabaseAlarms reload.
        /// </summary>
        private bool m_UseTimeInterval = false;
        #endregion

        #region CheckDBOpened methods

        /// <summary>
        /// Throws an exception if no database is currently opened.
        /// </summary>
        /// <param name="OperationNameId"></param>
        private void CheckDBOpened(string OperationNameId)
        {
            // Both conditions are needed: a control object may exist (for properties, backup and
            // similar calls) without this client having the database open.
            if(this.CurrentDBControlObject == null || !this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
            {
                // The exception is reported to the event log before it is thrown, so the failure
                // is recorded even if the client swallows it.
                VDSrvException ex = new VDESDBNotOpened(this.m_CurrentHandler.ClientName, "",
                    ResourceLoaderStr.GetString(OperationNameId), "RemoteInterfacesImpl",
                    ResourceLoaderStr.GetString("NotDBOperation_NotOpened"), "",
                    "", ReportType.Cancelled, DetailType.Small);
                VDException.Report(ex, m_CurrentHandler.ClientName, "");
                // Almost every delegating method calls this before it touches
                // CurrentDBControlObject. The throw is what stops those methods from dereferencing
                // a null or unopened control object.
                throw ex;
            }

        }

        /// <summary>
        /// Throws an exception if a database is currently opened.
        /// </summary>
        /// <param name="OperationNameId"></param>
        private void CheckDB_NOT_Opened(string OperationNameId)
        {
            // Unlike CheckDBOpened, this one fails even when the object is held but not opened, so
            // any leftover control object blocks the operation.
            if(this.CurrentDBControlObject != null)
            {
                // The exception type and message key differ from CheckDBOpened: VDESDBOpened with
                // "NotDBOperation_Opened". OperationNameId is used as a resource key, so it must
                // name an existing resource string.
                VDSrvException ex = new VDESDBOpened(this.m_CurrentHandler.ClientName, "",
                    ResourceLoaderStr.GetString(OperationNameId), "RemoteInterfacesImpl",
                    ResourceLoaderStr.GetString("NotDBOperation_Opened"), "",
                    "", ReportType.Cancelled, DetailType.Small);
                VDException.Report(ex, this.m_CurrentHandler.ClientName, "");
                throw ex;
            }
        }

        #endregion

        #region Event Handler for CurrentDBControlObject Events

        /// <summary>
        /// Raised by the control object when another client changes the structure. It drops the
        /// alarm cache and forwards the notice to the dispatcher.
        /// </summary>
        private void StructChanged(ClientHandler clientSource)
        {
            // The event can be raised while another client is working, so the reset runs under
            // m_ThisSyncro, the same lock that OperationState, EndOperation and KeepAlive use.
            lock(m_ThisSyncro)
            {
                // Nulling m_DatabaseRegions alone already forces a reload, because
                // GetDatabaseAlarms tests for null first. The range fields are also set back to
                // their no-range values so the four fields never disagree.
                m_DatabaseRegions = null;
                m_DatabaseRegionsTimeFrom = DateTime.MinValue;
                m_DatabaseRegionsTimeTo = DateTime.MaxValue;
                m_UseTimeInterval = false;
                // The dispatcher gets the client that caused the change, as received from the
                // event, not this session's own handler.
                this.m_Dispatcher.NotificateStructChanged(clientSource);
            }
        }

        /// <summary>
        /// Like StructChanged, but it also evicts the shared DB properties entry so that the next
        /// GetDBProperties reloads it.
        /// </summary>
        private void DataChanged(ClientHandler clientSource)
        {
            // The cache fields are reset under the same lock as in StructChanged, and the
            // dispatcher is notified inside the lock too.
            lock(m_ThisSyncro)
            {
                m_DatabaseRegions = null;
                m_DatabaseRegionsTimeFrom = DateTime.MinValue;
                m_DatabaseRegionsTimeTo = DateTime.MaxValue;
                m_UseTimeInterval = false;
                // It runs only while a control object is attached, because the handler is removed
                // when the property is set to null.
                if(this.m_Dispatcher.DBProperties.ContainsKey(this.CurrentDBControlObject.DBName))
                {
                    // The entry is keyed by database name, the same key GetDBProperties(string)
                    // uses. Removing it makes the next lookup for that name take the miss path and
                    // add a fresh entry.
                    this.m_Dispatcher.DBProperties.Remove(this.CurrentDBControlObject.DBName);
                }
                // The originating client is passed on unchanged, as in StructChanged.
                this.m_Dispatcher.NotificateDataChanged(clientSource);
            }
        }

        #endregion

        #region CurrentDBControlObject

        /// <summary>
        /// The setter subscribes to the new object's change events. Setting null unsubscribes from
        /// the current one.
        /// </summary>
        protected DataControlObject CurrentDBControlObject
        {
            get
            {
                return this.m_CurrentDBControlObject;
            }
            set
            {
                // The old object is not unsubscribed when a new one replaces it. Callers reach
                // this through CloseControlObject, or assign only when the current value is null.
                if(value != null)
                {
                    // The field is assigned before the handlers are attached, so a handler that
                    // fires at once already finds the new object through CurrentDBControlObject.
                    // DataChanged reads its DBName.
                    this.m_CurrentDBControlObject = value;
                    value.OnStructChanged += new DataControlObject.StructChangedDelegate(this.StructChanged);
                    value.OnDataChanged += new DataControlObject.StructChangedDelegate(this.DataChanged);
                    // The early return skips the detach branch, which runs only for a null
                    // assignment.
                    return;
                }
                // Removal uses new delegate instances, which works because delegates compare equal
                // when they share the target and method. The handlers attached in the non-null
                // branch are therefore the ones taken off.
                if(this.m_CurrentDBControlObject != null)
                {
                    this.m_CurrentDBControlObject.OnStructChanged -= new DataControlObject.StructChangedDelegate(this.StructChanged);
                    this.m_CurrentDBControlObject.OnDataChanged -= new DataControlObject.StructChangedDelegate(this.DataChanged);
                }
                // From here on CheckDBOpened fails, and the Get and Begin methods that fetch on
                // null will take a new object from the dispatcher.
                this.m_CurrentDBControlObject = null;
            }
        }

        /// <summary>
        /// The close runs synchronously with Start and is disposed at once. RTCloseSession always
        /// runs, even if the database was never opened by this client.
        /// </summary>
        protected void CloseControlObject()
        {
            if(this.CurrentDBControlObject != null)
            {
                // The close operation runs only when this client has the database open. A control
                // object held only for properties, backup, restore or update skips straight to
                // RTCloseSession.
                if(this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                {
                    this.m_CurrentOperation = this.CurrentDBControlObject.InitializeDBClose(this.m_CurrentHandler);
                    // The handlers stay attached only while the close runs and are detached before
                    // Dispose, so no callback reaches this session from a disposed operation.
                    this.RegisterOperationEvents(this.m_CurrentOperation);
                    this.m_CurrentOperation.Start(null);
                    this.UnRegisterOperationEvents(this.m_CurrentOperation);
                    this.m_CurrentOperation.Dispose();
                    this.m_CurrentOperation = null;
                    // As in EndOperation, the state snapshot is marked invalid and unfinished and
                    // the queue is emptied under the lock. Otherwise OperationState would return
                    // states left over from the close.
                    lock(this.m_ThisSyncro)
                    {
                        this.m_CurrentOperationState.IsStateValidity = false;
                        this.m_CurrentOperationState.IsFinalised = false;
                        this.m_QueueOperationStates.Clear();
                    }
                }
                this.CurrentDBControlObject.RTCloseSession(this.m_CurrentHandler);
                // The property is set rather than the field, so the struct and data change
                // handlers come off the object as it is released.
                this.CurrentDBControlObject = null;
            }
        }

        #endregion

        #region Constructor, destructor

        /// <summary>
        /// One instance is built per client handler. ConnectClient registers the handler with the
        /// shared dispatcher, and Dispose undoes this with RemoveClient for the same handler.
        /// </summary>
        public RemoteInterfacesImpl(ClientHandler chandler)
            :
            base()
        {
            this.m_Dispatcher = DataObjectsDispatcher.GetInstance();
            this.m_CurrentHandler = chandler;
            this.m_Dispatcher.ConnectClient(chandler);

            // The exception reporter is process-wide; the first session to be constructed installs
            // it.
            if(VDException.ms_reporter == null)
            {
                // GetEventLogs is static, so the reporter can be given the event logs before this
                // session has any database.
                VDException.ms_reporter = new ServerExceptionReporter(RemoteInterfacesImpl.GetEventLogs());
            }
        }

        ~RemoteInterfacesImpl()
        {
        }

        #endregion

        #region Properties and functions for Lifetimer and Sponsor

        /// <summary>
        /// When the configured lifetime is "infinity" there is no lease at all. A zero setting
        /// keeps the Remoting default for that timing.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // The lease is made by the base class. This method only adjusts its timings, or drops
            // it entirely for the infinity setting.
            ILease lease = (ILease)base.InitializeLifetimeService();

            // Lease properties can only be changed while the lease is still in the Initial state.
            if(lease.CurrentState == LeaseState.Initial)
            {
                // The match is an exact, case-sensitive string comparison. Any other spelling
                // falls through to the numeric settings.
                if(VDEService.LifetimeString == "infinity")
                {
                    return null;
                }
                // The configured values are in milliseconds, so a setting of 5000 gives a 5-second
                // lease.
                if(VDEService.Lifetime != 0)
                    lease.InitialLeaseTime = TimeSpan.FromMilliseconds(VDEService.Lifetime);
                // In Remoting, every remote call that arrives when less than this much lease time
                // is left pushes the remaining lease up to this value.
                if(VDEService.RenewOnCallTime != 0)
                    lease.RenewOnCallTime = TimeSpan.FromMilliseconds(VDEService.RenewOnCallTime);
                // This is how long the lease manager waits for a sponsor such as KeepAliveSponsor
                // to answer before it drops that sponsor.
                if(VDEService.SponsorShipTimeout != 0)
                    lease.SponsorshipTimeout = TimeSpan.FromMilliseconds(VDEService.SponsorShipTimeout);
            }
            // The lease is returned even when it was no longer in the Initial state, in which case
            // its settings are left untouched.
            return lease;
        }

        /// <summary>
        /// The sponsor is registered once on the first call; later calls only refresh it.
        /// </summary>
        public override void KeepAlive()
        {
            // Under the lock, the test of m_IsSponsorRegistered and the registration act as one
            // step, so two concurrent KeepAlive calls cannot register two sponsors.
            lock(this.m_ThisSyncro)
            {
                if(!this.m_IsSponsorRegistered)
                {
                    // This is the lease that InitializeLifetimeService set up for this object. The
                    // sponsor is registered on it.
                    ILease lease = (ILease)this.GetLifetimeService();
                    this.m_ThisSponsor = new KeepAliveSponsor(this);
                    lease.Register(this.m_ThisSponsor);
                    this.m_IsSponsorRegistered = true;
                }
                // This runs on every call, the first one included, so registration always comes
                // with a refresh.
                this.m_ThisSponsor.KeepAlive();
            }//end lock(m_ThisSyncro)
        }

        #endregion

        /// <summary>
        /// Teardown order matters: the sponsor is dropped, then the running operation, then the
        /// edit context is ended (which needs the control object). Only then is the database closed
        /// and the client removed from the dispatcher.
        /// </summary>
        public override void Dispose()
        {
            // The sponsor is unregistered first so it no longer renews the lease while the session
            // is being torn down.
            if(this.m_IsSponsorRegistered)
            {
                ((ILease)this.GetLifetimeService()).Unregister(this.m_ThisSponsor);
                this.m_IsSponsorRegistered = false;
            }

            // An operation the client left without calling EndOperation is disposed here, so it
            // does not outlive the session.
            if(this.m_CurrentOperation != null)
            {
                this.m_CurrentOperation.Dispose();
                this.m_CurrentOperation = null;
            }

            if(this.m_EditionContextOperation != null)
            {
                // This dereferences the control object with no null check. It relies on an edit
                // context existing only while a database is held.
                this.CurrentDBControlObject.EndConfig(this.m_CurrentHandler, this.m_EditionContextOperation);
                // Clearing the field keeps a later path from passing the ended context back to
                // EndConfig again.
                this.m_EditionContextOperation = null;
            }

            // This runs while the control object is still attached; CloseControlObject below
            // releases it.
            if(this.CurrentDBControlObject != null)
                this.CurrentDBControlObject.ClearUnusedClientOperations();

            // This closes the database if the client has it open, calls RTCloseSession and
            // detaches the change handlers.
            this.CloseControlObject();

            // The client is removed from the dispatcher last, after it has let go of everything it
            // held.
            m_Dispatcher.RemoveClient(this.m_CurrentHandler);
        }

        #region Base database operations

        /// <summary>
        /// Call to the opening a database and it`s setting as CurrentHandler.ControlObject.
        /// </summary>
        /// <param name="DbName">Database for opening.</param>
        public override void BeginOpenDB(string DbName)
        {
            // Opening always closes any database this session currently holds.
            this.CloseControlObject();
            // Stale change flags from the previous database are cleared so the client does not
            // react to them.
            m_CurrentHandler.DataChanged = false;
            m_CurrentHandler.StructChanged = false;

            // Only the fetch, the operation creation and Start are inside the try. The close and
            // the flag reset above have already taken effect when a failure occurs.
            try
            {
                // The dispatcher supplies the control object by name. Whether this client counts
                // as having it open is tracked per ClientId, as the IsDBOpened checks elsewhere
                // show.
                this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, DbName);
                // The open operation replaces m_CurrentOperation. CloseControlObject above has
                // already cleared its own close operation.
                this.m_CurrentOperation = this.CurrentDBControlObject.InitializeDBOpen(this.m_CurrentHandler);

                // Handlers are registered before Start, so events raised as soon as the operation
                // starts are caught.
                this.RegisterOperationEvents(this.m_CurrentOperation);

                // After this the client polls OperationState and must call EndOperation, which
                // also releases the control object if the open left the database closed.
                this.m_CurrentOperation.Start(null);
            }
            catch(Exception ex)
            {
                // On failure the session is left with no database and no operation, so a later
                // CheckDBOpened rejects calls.
                this.CurrentDBControlObject = null;
                this.m_CurrentOperation = null;
                // Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }
        }

        /// <summary>
        /// Call to the creation a database and it`s setting as CurrentHandler.ControlObject.
        /// </summary>
        /// <param name="DbName">Database for creation.</param>
        public override void BeginCreateDB(string DbName, CalcNotations currentCalcNotation)
        {
            // A held database is closed first, just as for an open. Unlike BeginOpenDB, the change
            // flags are not reset and there is no catch block around what follows.
            this.CloseControlObject();
            this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, DbName);
            // The chosen calculation notation goes to the create operation, which becomes the
            // session's current operation.
            this.m_CurrentOperation = this.CurrentDBControlObject.InitializeDBCreate(this.m_CurrentHandler, currentCalcNotation);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            // EndOperation keeps the control object only if the create left the database open for
            // this client.
            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Call to the closing a CurrentHandler.ControlObject.
        /// </summary>
        public override void BeginCloseDB()
        {
            // Closing needs this client to have the database open. Otherwise CheckDBOpened reports
            // and throws before anything is changed.
            this.CheckDBOpened("OpCloseDBName");
            // The alarm cache belongs to the database being closed.
            this.m_DatabaseRegions = null;
            m_DatabaseRegionsTimeFrom = DateTime.MinValue;
            m_DatabaseRegionsTimeTo = DateTime.MaxValue;
            m_UseTimeInterval = false;
            // CheckDBOpened has already made sure a control object is held, so this test always
            // passes and the else branch is never taken.
            if(this.CurrentDBControlObject != null)
            {
                // The edit context must be ended before the close operation starts.
                if(this.m_EditionContextOperation != null)
                {
                    this.CurrentDBControlObject.EndConfig(this.m_CurrentHandler, this.m_EditionContextOperation);
                    this.m_EditionContextOperation = null;
                }
                // The close is created only after any edit context has been ended through the same
                // control object.
                this.m_CurrentOperation = this.CurrentDBControlObject.InitializeDBClose(this.m_CurrentHandler);
                this.RegisterOperationEvents(this.m_CurrentOperation);

                // The handlers are detached manually here because the property is not set to null.
                // EndOperation clears it once the close completes.
                this.CurrentDBControlObject.OnStructChanged -= new DataControlObject.StructChangedDelegate(this.StructChanged);
                this.CurrentDBControlObject.OnDataChanged -= new DataControlObject.StructChangedDelegate(this.DataChanged);

                // The handlers are already detached, so no struct or data change notices reach
                // this session while the close runs.
                this.m_CurrentOperation.Start(null);
            }
            else
                return;
        }

        /// <summary>
        /// Call to the deletion a database.
        /// </summary>
        /// <param name="DbName">Database for deletion.</param>
        public override void BeginDeleteDB(string DbName)
        {
            // Delete requires that this session holds no database, so the control object is always
            // fetched fresh by name.
            this.CheckDB_NOT_Opened("OpDeleteDBName");
            // CheckDB_NOT_Opened throws whenever any control object is held, so this condition is
            // always true when it is reached.
            if(this.CurrentDBControlObject == null)
                this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, DbName);
            // The delete operation becomes current and must be finished with EndOperation like any
            // other Begin call.
            this.m_CurrentOperation = this.CurrentDBControlObject.InitializeDeleteDB(this.m_CurrentHandler);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);

            // The cached properties and the data object are removed right after Start, which may
            // be before an asynchronous delete has finished.
            lock(this.m_Dispatcher.DBProperties)
            {
                // Doing the check and the Remove under the dispatcher's lock makes them one step
                // against GetDBProperties and ClearDB in other sessions.
                if(this.m_Dispatcher.DBProperties.ContainsKey(DbName))
                    this.m_Dispatcher.DBProperties.Remove(DbName);
            }
            // The data object is removed by name, the same key that GetDataObject and the
            // properties cache use.
            m_Dispatcher.RemoveDataObject(DbName);
        }

        /// <summary>
        /// Call to the backup a CurrentHandler.ControlObject.
        /// </summary>
        /// <param name="FileName">File name for backup.</param>
        public override void BeginBackupDB(string DbName, string comment, string localFileName)
        {
            // Backup, restore and update reuse a held control object, whatever database it is for.
            // A new one is fetched by name only when none is held.
            if(this.CurrentDBControlObject == null)
                this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, DbName);
            // There is no open check, so a backup can be taken without opening the database. The
            // name, comment and local file name go unchanged to the backup operation.
            this.m_CurrentOperation = this.CurrentDBControlObject.InitializeBackupDB(this.m_CurrentHandler, DbName, comment, localFileName);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Call to the restore a database into CurrentHandler.ControlObject.
        /// </summary>
        /// <param name="FileName">File name for restore.</param>
        public override void BeginRestoreDB(string DbName, bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation, string localFileName)
        {
            if(this.CurrentDBControlObject == null)
                this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, DbName);
            // There is no open check here either. The archive format flag and its calculation
            // notation are passed together with the local file name.
            this.m_CurrentOperation = this.CurrentDBControlObject.InitializeRestoreDB(this.m_CurrentHandler, DbName, VDStandartArchiveFormat, VDStandartArchiveCalcNotation, localFileName);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Call to the update a CurrentHandler.ControlObject.
        /// </summary>
        /// <param name="FileName">File name for update.</param>
        public override void BeginUpdateDB(string DbName)
        {
            if(this.CurrentDBControlObject == null)
                this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, DbName);
            // There is no open check, and the database name is passed explicitly even when a held
            // control object is reused.
            this.m_CurrentOperation = this.CurrentDBControlObject.InitializeUpdateDB(this.m_CurrentHandler, DbName);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// The control object is always released afterwards, even when the database was already
        /// held before the call.
        /// </summary>
        public override void ClearDB(string dbName)
        {
            // Because of the try/finally, the control object is released even when ClearDB throws.
            try
            {
                if(this.CurrentDBControlObject == null)
                    this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, dbName);

                // The clear is a direct call, not a Begin operation, so nothing needs ending with
                // EndOperation.
                this.CurrentDBControlObject.ClearDB(this.m_CurrentHandler, dbName);
                // The lock serializes this eviction with the miss-and-add path of GetDBProperties
                // in all sessions.
                lock(this.m_Dispatcher.DBProperties)
                {
                    // The check keeps Remove from running on a name that was never cached.
                    if(this.m_Dispatcher.DBProperties.ContainsKey(dbName))
                        this.m_Dispatcher.DBProperties.Remove(dbName);
                }
            }
            finally
            {
                // This also closes a database the client had opened, not just one fetched for this
                // call.
                this.CloseControlObject();
            }
        }

        /// <summary>
        /// With no opened database, the log named by an empty database name is used.
        /// </summary>
        public override bool GetEventLogState(out MessageType messageType, DateTime timeFrom)
        {
            // The name stays empty unless this client has a database open, so a held but unopened
            // object still uses the empty-name log.
            string dbName = "";
            if(this.CurrentDBControlObject != null && this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                dbName = this.CurrentDBControlObject.DBName;
            // The log comes from the process-wide provider, the same instance that the static
            // GetEventLogs returns.
            IVDEventLog evLog = VDEventLogsProvider.EventLogs.OpenLog(dbName);

            // messageType is set by the same call that reports whether any messages exist from
            // timeFrom on.
            bool existsMessages = evLog.GetEventLogState(timeFrom, out messageType);
            return existsMessages;
        }

        /// <summary>
        /// The lock on the shared dictionary serializes property loading across all sessions, so
        /// each name is loaded once.
        /// </summary>
        public override DBPropertiesDO GetDBProperties(string dbName)
        {
            DBPropertiesDO dbProps;
            lock(this.m_Dispatcher.DBProperties)
            {
                // A cache hit touches no control object, so nothing is fetched and nothing is
                // closed.
                if(this.m_Dispatcher.DBProperties.ContainsKey(dbName))
                    dbProps = this.m_Dispatcher.DBProperties[dbName];
                else
                {
                    try
                    {
                        // A control object that is already held is reused whatever database it is
                        // for. A new one is fetched by name only when none is held.
                        if(this.CurrentDBControlObject == null)
                            this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, dbName);

                        dbProps = this.CurrentDBControlObject.GetDBProperties(this.m_CurrentHandler, dbName);
                        // The entry is added only on a miss and while the lock is held, so this
                        // Add never meets a duplicate key.
                        this.m_Dispatcher.DBProperties.Add(dbName, dbProps);
                    }
                    finally
                    {
                        // A control object fetched only for this lookup is released, and so is any
                        // database the session held.
                        this.CloseControlObject();
                    }
                }
            }
            // If the load throws, the finally still releases the control object and nothing is
            // added to the cache.
            return dbProps;
        }

        public override void SetDBProperties(Database dbProps)
        {
            this.CheckDBOpened("SetDBPropertiesOperation");
            this.CurrentDBControlObject.SetDBProperties(this.m_CurrentHandler, dbProps);
        }

        /// <summary>
        /// Each lookup goes through GetDBProperties, so every uncached database is loaded one by
        /// one and any open database of this session gets closed. Duplicate names would throw from
        /// Add.
        /// </summary>
        public override Dictionary<string, KeyValuePair<DateTime, DBPropertiesDO>> GetAllDBProperties()
        {
            Dictionary<string, KeyValuePair<DateTime, DBPropertiesDO>> dbList = new Dictionary<string, KeyValuePair<DateTime, DBPropertiesDO>>();

            // The names come from the dispatcher for this client. They are the same list GetDBList
            // returns.
            string[] dbNameList = this.m_Dispatcher.GetBasesList(this.m_CurrentHandler);
            foreach(string name in dbNameList)
            {
                // Each uncached name takes the miss path of GetDBProperties, which closes this
                // session's control object in its finally.
                DBPropertiesDO prop = this.GetDBProperties(name);
                DateTime dt = prop.DateCreated;
                // The pair's key repeats prop.DateCreated, so callers get the creation date
                // without reading into the properties object.
                dbList.Add(name, new KeyValuePair<DateTime, DBPropertiesDO>(dt, prop));
            }
            return dbList;
        }

        /// <summary>
        /// Unlike GetDBProperties, this keeps the fetched control object attached to the session.
        /// </summary>
        public override DateTime GetDBCreationDate(string dbName)
        {
            // A control object fetched here stays attached until something releases it, such as
            // CloseControlObject, ClearDB or GetDBProperties on a cache miss.
            if(this.CurrentDBControlObject == null)
                this.CurrentDBControlObject = this.m_Dispatcher.GetDataObject(this.m_CurrentHandler, dbName);

            // This works with a held but unopened control object, since no open check is made.
            DateTime creationDate = this.CurrentDBControlObject.GetDBCreationDate(this.m_CurrentHandler, dbName);
            return creationDate;
        }

        public override string[] GetDBList()
        {
            return this.m_Dispatcher.GetBasesList(this.m_CurrentHandler);
        }

        public override RefTable GetRefTable()
        {
            // The reference table is returned as the control object holds it, after the open
            // check.
            this.CheckDBOpened("OpGetRefTable");
            return this.CurrentDBControlObject.ReferenseTable;
        }

        /// <summary>
        /// This method allows to set constant settings for an open database
        /// </summary>
        /// <param name="mDO"></param>
        public override void SetDatabaseSettings(DbSettingsDO mDO)
        {
            this.CheckDBOpened("SetDatabaseSettingsOperation");
            this.CurrentDBControlObject.SetDatabaseSettingsOperation(this.m_CurrentHandler, mDO);
        }

        /// <summary>
        ///  This method allows to get settings for an open database
        /// </summary>
        /// <returns></returns>
        public override DbSettingsDO GetDatabaseSettings()
        {
            this.CheckDBOpened("GetDatabaseSettingsOperation");
            DbSettingsDO db = this.CurrentDBControlObject.GetDatabaseSettingsOperation(this.m_CurrentHandler);
            return db;
        }
        public override void DecreaseDBVersion(int lowerVersion)
        {
            this.CheckDBOpened("DecreaseDBVersionOperation");
            this.CurrentDBControlObject.DecreaseDBVersionOperation(this.m_CurrentHandler, lowerVersion);
        }
        #endregion

        #region Base Operation functions

        /// <summary>
        /// Creates the operation without starting it; the client drives it through NextData.
        /// </summary>
        public override void BeginOperation()
        {
            // There is no CheckDBOpened here. With no control object held, this line throws
            // NullReferenceException.
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginTestOperation(this.m_CurrentHandler);

            // The operation is registered but not started. Data arrives only through later
            // NextData calls, and the session still has to call EndOperation.
            this.RegisterOperationEvents(this.m_CurrentOperation);
        }

        /// <summary>
        /// Fails when there is no operation, whether none was ever started or one was already
        /// ended.
        /// </summary>
        public override bool GetOperationResult(out object Result)
        {
            if(this.m_CurrentOperation != null)
            {
                // The operation's own boolean and result are passed straight back. The operation
                // stays current until EndOperation.
                return this.m_CurrentOperation.GetResult(out Result);
            }
            else
            {
                // The name is taken from a held control object even if this client has not opened
                // it.
                string db = "";
                if(this.CurrentDBControlObject != null)
                    db = this.CurrentDBControlObject.DBName;
                // The database name in the report is empty when no control object is held.
                VDSrvException ex = new VDSrvException(this.m_CurrentHandler.ClientName, db,
                    "GetOperationResult", MessageType.Error, -1, "RemoteInterfacesImpl",
                    ResourceLoaderStr.GetString("GetOperationResult_NotRunning"),
                    ReportType.Cancelled);
                // As with the open checks, the failure is reported before it is thrown.
                VDException.Report(ex, this.m_CurrentHandler.ClientName, db);
                throw ex;}
        }

        public override void CancelOperation()
        {
            // With no current operation this does nothing, so a cancel after EndOperation raises
            // no error.
            if(this.m_CurrentOperation != null)
            {
                // The operation stays in m_CurrentOperation after Cancel, so the client still has
                // to call EndOperation.
                this.m_CurrentOperation.Cancel();
            }
        }


        #endregion

        #region Begin/Next Data functions

        /// <summary>
        /// A NullReferenceException is thrown if no operation is current.
        /// </summary>
        public override bool NextData(object DataBlock)
        {
            // The block goes through unchanged, and the operation's boolean comes back as it is.
            return this.m_CurrentOperation.NextData(DataBlock);
        }

        #endregion

        #region OperationState functions

        /// <summary>
        /// Returns and removes every queued state, oldest first. It still succeeds after the
        /// operation ends as long as states remain queued.
        /// </summary>
        public override void OperationState(out Zenledor.VDEFacade.OperationState[] State)
        {
            // Holding the lock stops handlers on other threads from enqueuing between the Count
            // read that sizes the array and the dequeue loop.
            lock(this.m_ThisSyncro)
            {
                // For example, after EndOperation clears both, this throws. After the operation's
                // last event but before EndOperation, it returns whatever states are still queued.
                if(this.m_CurrentOperation == null && m_QueueOperationStates.Count == 0)
                {
                    string db = "";
                    if(this.CurrentDBControlObject != null)
                        db = this.CurrentDBControlObject.DBName;
                    VDSrvException ex = new VDSrvException(this.m_CurrentHandler.ClientName, db,
                        "OperationState", MessageType.Error, -1, "RemoteInterfacesImpl",
                        ResourceLoaderStr.GetString("GetOperationResult_NotRunning"),
                        ReportType.Cancelled);
                    VDException.Report(ex, this.m_CurrentHandler.ClientName, db);
                    throw ex;
                }

                // An empty array is returned when the operation exists but has queued nothing yet.
                State = new Zenledor.VDEFacade.OperationState[m_QueueOperationStates.Count];

                if(m_QueueOperationStates.Count != 0)
                {
                    // The array was sized from Count under the lock, so the loop fills it exactly.
                    // Three queued states give indexes 0 to 2, oldest first.
                    int i = 0;
                    while(m_QueueOperationStates.Count != 0)
                    {
                        // Each dequeued element is the clone made when the event fired, so later
                        // changes to m_CurrentOperationState do not affect it.
                        State[i] = m_QueueOperationStates.Dequeue();
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Must be called after every Begin operation: it detaches handlers, disposes the operation
        /// and discards any unread states.
        /// </summary>
        public override void EndOperation()
        {
            lock(this.m_ThisSyncro)
            {
                // Precondition: an operation is current. There is no null test, so calling
                // EndOperation twice in a row throws here.
                this.UnRegisterOperationEvents(this.m_CurrentOperation);
                this.m_CurrentOperation.Dispose();
                this.m_CurrentOperation = null;
                // The snapshot is reset so the next operation's first event does not build on
                // flags from this one.
                this.m_CurrentOperationState.IsStateValidity = false;
                this.m_CurrentOperationState.IsFinalised = false;
                // Unread states are discarded. A client that calls EndOperation before draining
                // OperationState loses them.
                this.m_QueueOperationStates.Clear();

                // After a close or delete operation the database is no longer open, so the control
                // object is released here.
                if(this.CurrentDBControlObject != null && !this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                    this.CurrentDBControlObject = null;
            }
        }

        #endregion

        #region EventLog functions

        /// <summary>
        /// This static method is shared by the constructor, when it installs the reporter, and by
        /// every event log method below.
        /// </summary>
        public static IVDEventLogs GetEventLogs()
        {
            return VDEventLogsProvider.EventLogs;
        }

        /// <summary>
        /// The user name on the record is overwritten with the session's client name.
        /// </summary>
        public override void WriteEvent(VDEventLogRecord evRecord)
        {
            IVDEventLogs evLogs = GetEventLogs();
            string db = "";
            // The database's log is chosen only when this client has it open; otherwise the
            // empty-name log is used.
            if(this.CurrentDBControlObject != null && this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                db = this.CurrentDBControlObject.DBName;
            IVDEventLog evLog = evLogs.OpenLog(db);
            // The user name is overwritten only when a handler is present.
            if (this.m_CurrentHandler != null)
            {
                evRecord.m_strUserName = m_CurrentHandler.ClientName;
            }
            // The record goes to the log chosen above, not to the one named by any field of the
            // record.
            evLog.Write(evRecord);
        }

        public override SortedDictionary<int, VDEventLogRecord> ReadEvents(int iRecodsCount)
        {
            IVDEventLogs evLogs = GetEventLogs();
            string db = "";
            if(this.CurrentDBControlObject != null && this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                db = this.CurrentDBControlObject.DBName;
            IVDEventLog evLog = evLogs.OpenLog(db);
            // The requested count goes to the log unchanged. The records come back keyed by int in
            // sorted order.
            return evLog.Read(iRecodsCount);
        }

        public override void ClearEventLog()
        {
            IVDEventLogs evLogs = GetEventLogs();
            string db = "";
            if(this.CurrentDBControlObject != null && this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                db = this.CurrentDBControlObject.DBName;
            IVDEventLog evLog = evLogs.OpenLog(db);
            // Only the selected log is cleared: the open database's, or the empty-name one when
            // this client has nothing open.
            evLog.Clear();
        }

        /// <summary>
        /// Return eventlog file byte array.
        /// </summary>
        /// <returns></returns>
        public override byte[] GetEventLogInFile()
        {
            IVDEventLogs evLogs = GetEventLogs();
            string db = "";
            if(this.CurrentDBControlObject != null && this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                db = this.CurrentDBControlObject.DBName;
            IVDEventLog evLog = evLogs.OpenLog(db);
            // The file is read from the same selected log and returned as raw bytes.
            return evLog.GetEventLogInFile();
        }

        /// <summary>
        /// Returns the number of event log records.
        /// </summary>
        /// <returns></returns>
        public override int GetCount()
        {
            IVDEventLogs evLogs = GetEventLogs();
            string db = "";
            if(this.CurrentDBControlObject != null && this.CurrentDBControlObject.IsDBOpened(this.m_CurrentHandler.ClientId))
                db = this.CurrentDBControlObject.DBName;
            IVDEventLog evLog = evLogs.OpenLog(db);
            // The count covers only the selected log.
            return evLog.GetCount();
        }

        #endregion

        #region DataBase configuration functions

        #region PortableDevice functions

        /// <summary>
        /// From here on, configuration methods follow one pattern. CheckDBOpened with a resource
        /// key comes first, then a call to the control object with this client's handler. The key
        /// only names the operation in the error that is reported when nothing is open.
        /// </summary>
        public override PortableDevice[] GetPortableDevicesList()
        {
            this.CheckDBOpened("GetPortableDevicesListOperation");
            return this.CurrentDBControlObject.GetPortableDevicesList(this.m_CurrentHandler);
        }

        public override PortableDevice CreatePortableDevice(PortableDevice devInfo)
        {
            this.CheckDBOpened("CreatePortableDeviceOperation");
            return this.CurrentDBControlObject.CreatePortableDevice(this.m_CurrentHandler, devInfo);
        }

        public override void DeletePortableDevice(Guid guidDevice)
        {
            this.CheckDBOpened("DeletePortableDeviceOperation");
            this.CurrentDBControlObject.DeletePortableDevice(this.m_CurrentHandler, guidDevice);
        }

        public override void SetPortableDeviceInfo(PortableDevice devInfo)
        {
            this.CheckDBOpened("UpdatePortableDeviceOperation");
            // The remote name is SetPortableDeviceInfo, but it calls UpdatePortableDevice with the
            // update resource key.
            this.CurrentDBControlObject.UpdatePortableDevice(this.m_CurrentHandler, devInfo);
        }

        #endregion

        #region ElementModel functions

        /// <summary>
        /// Возвращает список моделей элементов
        /// </summary>
        /// <param name="elementModelID">Идентификатор модели элемента</param>
        /// <returns></returns>
        public override ElementModelDO[] GetElementModelsList(Guid elementModelID)
        {
            this.CheckDBOpened("GetElementModelsListOperation");
            // The model ID passes through unchanged, and the array of data objects comes back as
            // the control object built it.
            return this.CurrentDBControlObject.GetElementModelsList(this.m_CurrentHandler, elementModelID);
        }

        /// <summary>
        /// Создает модель элемента с параметрами
        /// По умолчанию создается одна точка вибрации, для последней же создается точка времени и фазы
        /// </summary>
        /// <param name="elementModel">Свойства модели элемента</param>
        public override Guid AddElementModel(ElementModel elementModel)
        {
            this.CheckDBOpened("AddElementModelsOperation");
            return this.CurrentDBControlObject.AddElementModel(this.m_CurrentHandler, elementModel);
        }

        /// <summary>
        /// Удаляет модель элемента
        /// При удалении модели элемента из нее удаляются все параметры и таблицы с историей изменений
        /// Также удаляются все экземпляры этой модели
        /// </summary>
        /// <param name="elementModelID">Идентификатор модели элемента для удаления</param>
        public override void DeleteElementModel(Guid elementModelID)
        {
            this.CheckDBOpened("DeleteElementModelsOperation");
            this.CurrentDBControlObject.DeleteElementModel(this.m_CurrentHandler, elementModelID);
        }

        /// <summary>
        /// Обновляет свойства модели элемента
        /// </summary>
        /// <param name="elementModel">Свойства модели элемента</param>
        /// <returns></returns>
        public override void UpdateElementModel(ElementModel elementModel)
        {
            this.CheckDBOpened("UpdateElementModelsOperation");
            this.CurrentDBControlObject.UpdateElementModel(this.m_CurrentHandler, elementModel);
        }

        /// <summary>
        /// Возвращает модели точек, связанные с этой моделью элемента
        /// </summary>
        /// <param name="ElementModelId">Идентификатор модели элемента</param>
        /// <param name="arrModelPoints">Возвращаемый список моделей точек</param>
        /// <returns></returns>
        public override void GetElementModelsPoints(Guid ElementModelId, out ModelPointsDO arrModelPoints)
        {
            this.CheckDBOpened("GetElementModelsPointsOperation");
            this.CurrentDBControlObject.GetElementModelsPoints(this.m_CurrentHandler, ElementModelId, out arrModelPoints);
        }

        /// <summary>
        /// This uses the same resource key as GetElementModelsPoints, so a not-opened error names
        /// that operation.
        /// </summary>
        public override void GetFullElementModelPoints(Guid EntityId, out ModelPointsDO arrModelPoints)
        {
            this.CheckDBOpened("GetElementModelsPointsOperation");
            this.CurrentDBControlObject.GetFullElementModelPoints(this.m_CurrentHandler, EntityId, out arrModelPoints);
        }

        public override void GetFullMachineElementModelPoints(Guid EntityId, bool bIsMachine, out MachinePointsDO machinePointsDO)
        {
            this.CheckDBOpened("GetFullMachineElementModelPoints");
            // The bIsMachine flag and the entity ID go to the control object together. The result
            // is returned through the out parameter.
            this.CurrentDBControlObject.GetFullMachineElementModelPoints(this.m_CurrentHandler, EntityId, bIsMachine,out machinePointsDO);
        }

        public override void GetElementModelPoint(List<Guid> pointSettingIDList, out Dictionary<Guid, ExtendedModelPointDO> modelPoint)
        {
            this.CheckDBOpened("GetModelPointOperation");
            // The output dictionary is filled by the control object for the given list of point
            // setting IDs.
            this.CurrentDBControlObject.GetElementModelPoint(this.m_CurrentHandler, pointSettingIDList, out modelPoint);
        }

        /// <summary>
        /// Добавляет параметры модели элемента
        /// </summary>
        /// <param name="modelPoint">Параметры точки</param>
        /// <returns></returns>
        public override void AddElementModelPoint(Guid ElementModelId, out ModelPointDO modelPoint)
        {
            this.CheckDBOpened("AddElementModelPointOperation");
            // The new point is returned through the out parameter rather than as the method's
            // result.
            this.CurrentDBControlObject.AddElementModelPoint(this.m_CurrentHandler, ElementModelId, out modelPoint);
        }

        /// <summary>
        /// Удаляет параметры модели элемента.
        /// </summary>
        /// <param name="ModelPointID">Идентификатор параметров</param>
        public override void DeleteElementModelPoint(Guid pointID)
        {
            this.CheckDBOpened("DeleteElementModelPointOperation");
            this.CurrentDBControlObject.DeleteElementModelPoint(this.m_CurrentHandler, pointID);
        }

        public override void SetPointSignals(Guid elementModelID, ModelPointDO modelPoint)
        {
            this.CheckDBOpened("SetPointSignalsOperation");
            // The model ID and the point data object go through unchanged after the open check.
            this.CurrentDBControlObject.SetPointSignals(this.m_CurrentHandler, elementModelID, modelPoint);
        }

        /// <summary>
        /// Устанавливает параметры точки элемента
        /// </summary>
        /// <param name="elementModelID">Идентификатор модели элемента</param>
        /// <param name="controlParameters">Параметры</param>
        public override void SetPointControlParameters(Guid elementModelID, ModelPointControlParametersDO controlParameters)
        {
            this.CheckDBOpened("SetPointControlParametersOperation");
            this.CurrentDBControlObject.SetPointControlParameters(this.m_CurrentHandler, elementModelID, controlParameters);
        }

        #region работа с параметрами различных обобщенных подсистем
        /// <summary>
        /// Возвращает параметры точки элемента
        /// </summary>
        /// <param name="ElementModelId">Идентификатор модели элемента</param>
        /// <param name="ModelPointID">Идентификатор модели точки</param>
        /// <param name="arrControlParameters">Возвращаемые параметры точки</param>
        public override void GetElementModelPointControlParameters(Guid ElementModelId, Guid ModelPointID, out ModelPointControlParametersDO arrControlParameters)
        {
            // Reuses the GetElementModelsPointsOperation key, so a not-opened error names the
            // points lookup.
            this.CheckDBOpened("GetElementModelsPointsOperation");
            this.CurrentDBControlObject.GetElementModelPointControlParameters(this.m_CurrentHandler, ElementModelId, ModelPointID, out arrControlParameters);
        }





        #region работа с ОРТ

        /// <summary>
        /// Возвращает параметры для ОРТ точек
        /// </summary>
        /// <param name="machineId">Модель точки</param>
        /// <param name="arrPoints">Параметры точки</param>
        public override void GetORTPoints(Guid machineId, out PointDO[] arrPoints)
        {
            this.CheckDBOpened("GetORTPointsOperation");
            // The points come back through the out array for the given machine.
            this.CurrentDBControlObject.GetORTPoints(this.m_CurrentHandler, machineId, out arrPoints);
        }
        /// <summary>
        /// Создает или изменяет параметры ОРТ точки
        /// если pointProperties.PointID = System.Guid.Empty то создается
        /// иначе - обновляется параметры точки
        /// </summary>
        /// <param name="orPointProperties">Параметры ОРТ точки</param>
        public override void SetORTPoints(PointDO orPointProperties)
        {
            // The key is GetORTPointsOperation even though this method sets points. Whether it
            // creates or updates is decided by the control object from the data object it
            // receives.
            this.CheckDBOpened("GetORTPointsOperation");
            this.CurrentDBControlObject.SetORTPoints(this.m_CurrentHandler, orPointProperties);
        }
        /// <summary>
        /// Удаляет ОРТ точку
        /// </summary>
        /// <param name="machineId">Идентификатор машины</param>
        /// <param name="pointId">Идентификатор точки</param>
        public override void DeleteORTPoint(Guid machineId, Guid pointId)
        {
            this.CheckDBOpened("DeleteORTPointOperation");
            // Both the machine and the point ID are passed, so the point is identified within its
            // machine.
            this.CurrentDBControlObject.DeleteORTPoint(this.m_CurrentHandler, machineId, pointId);
        }
        #endregion

        #region работа с длинным сигналом

        /// <summary>
        /// Возвращает параметры для точек с длинным сигналом
        /// </summary>
        /// <param name="machineId">Идентификатор машины</param>
        /// <param name="arrPoints">Параметры точек</param>
        public override void GetLSPoints(Guid machineId, out PointDO[] arrPoints)
        {
            this.CheckDBOpened("GetLSPointsOperation");
            // The long signal points come back through the out array, as for the ORT points above.
            this.CurrentDBControlObject.GetLSPoints(this.m_CurrentHandler, machineId, out arrPoints);
        }
        /// <summary>
        /// Удаляет точку с длинным сигналом
        /// </summary>
        /// <param name="machineId">Идентификатор машины</param>
        /// <param name="pointId">Идентификатор точки</param>
        public override void DeleteLSPoint(Guid machineId, Guid pointId)
        {
            this.CheckDBOpened("DeleteLongSignalPointOperation");
            this.CurrentDBControlObject.DeleteLSPoint(this.m_CurrentHandler, machineId, pointId);
        }
        #endregion

        #region работа с частотами вращения

        /// <summary>
        /// Возвращает параметры частоты вращения
        /// </summary>
        /// <param name="ElementModelId">Идентификатор модели элемента</param>
        public override RotationDO[] GetRotationList(Guid ElementModelId)
        {
            this.CheckDBOpened("GetRotationsOperation");
            // The rotation list for an element model comes back as an array.
            return this.CurrentDBControlObject.GetRotationList(this.m_CurrentHandler, ElementModelId);
        }

        public override void SetRotationList(Guid ElementModelId, RotationDO[] rotationDOs)
        {
            this.CheckDBOpened("SetRotationsOperation");
            // The whole array is handed over in one call for the given element model.
            this.CurrentDBControlObject.SetRotationList(m_CurrentHandler, ElementModelId, rotationDOs);
        }

        public override bool GetRotationDependencies(Guid RotationId)
        {
            this.CheckDBOpened("GetRotationDependenciesOperation");
            // The boolean comes straight from the control object for the given rotation ID.
            return this.CurrentDBControlObject.GetRotationDependencies(this.m_CurrentHandler, RotationId);
        }

        #endregion

#endregion

        #endregion

        #region MachineModel functions

        /// <summary>
        /// Возвращает список моделей машин
        /// </summary>
        /// <returns></returns>
        public override MachineModelDO[] GetMachineModelList()
        {
            this.CheckDBOpened("GetMachineModelListOperation");
            // The machine model list takes no filter, only the client handler.
            return this.CurrentDBControlObject.GetMachineModelList(this.m_CurrentHandler);
        }

        /// <summary>
        /// Создает модель машины
        /// </summary>
        /// <param name="machineModel">Свойства модели машины</param>
        /// <returns></returns>
        public override Guid AddMachineModel(MachineModel machineModel)
        {
            this.CheckDBOpened("AddMachineModelOperation");
            return this.CurrentDBControlObject.AddMachineModel(this.m_CurrentHandler, machineModel);
        }

        /// <summary>
        /// Создает модель элемента машины
        /// </summary>
        /// <param name="machineModelId">Идентификатор модели машины</param>
        /// <param name="elementModelId">Идентификатор модели элемента</param>
        /// <param name="properties">Свойства модели элемента машины</param>
        /// <returns></returns>
        public override MachineModelElementDO AddMachineModelElement(Guid machineModelId, Guid elementModelId, MachineModelElement properties)
        {
            this.CheckDBOpened("AddMachineModelElementOperation");
            // Both parent IDs and the element properties are passed. The created element comes
            // back as a data object rather than an ID.
            return this.CurrentDBControlObject.AddMachineModelElement(this.m_CurrentHandler, machineModelId, elementModelId, properties);
        }

        /// <summary>
        /// Создает модель ОЛД
        /// </summary>
        /// <param name="machineModelId">Идентификатор модели машины</param>
        /// <param name="deviceModel">Параметры модели ОЛД</param>
        /// <returns></returns>
        public override Guid AddOnLineDeviceModel(Guid machineModelId, OnLineDeviceModelDO deviceModel)
        {
            this.CheckDBOpened("AddOnLineDeviceOperation");
            return this.CurrentDBControlObject.AddOnLineDeviceModel(this.m_CurrentHandler, machineModelId, deviceModel);
        }

        /// <summary>
        /// Удаляет модель машины
        /// Удаляются все экземпляры модели, а также модели точек,
        /// модели измерений, модели машин и т.д.
        /// связанные с удаляемой моделью
        /// </summary>
        /// <param name="machineId">Удаляемая модель машины</param>
        public override void DeleteMachineModel(Guid machineId)
        {
            this.CheckDBOpened("DeleteMachineModelOperation");
            // The cascading removal is carried out by the control object in a single call.
            this.CurrentDBControlObject.DeleteMachineModel(this.m_CurrentHandler, machineId);
        }

        /// <summary>
        /// Удаляет модель элемента машины
        /// </summary>
        /// <param name="machineId">Удаляемая модель</param>
        public override void DeleteMachineElementModel(Guid elementId)
        {
            this.CheckDBOpened("DeleteMachineModelElementOperation");
            this.CurrentDBControlObject.DeleteMachineElementModel(this.m_CurrentHandler, elementId);
        }

        /// <summary>
        /// Удаляет модель OLD
        /// </summary>
        /// <param name="machineId">Идентификатор модели OLD</param>
        public override void DeleteOnLineDeviceModel(Guid deviceId)
        {
            this.CheckDBOpened("DeleteOnLineDeviceOperation");
            this.CurrentDBControlObject.DeleteOnLineDeviceModel(this.m_CurrentHandler, deviceId);
        }

        /// <summary>
        /// Возвращает модель машины из базы.
        /// </summary>
        /// <param name="machineModelID">Идентификатор модели машины</param>
        public override MachineModelDO GetMachineModel(Guid machineModelID)
        {
            this.CheckDBOpened("GetMachineModelOperation");
            return this.CurrentDBControlObject.GetMachineModel(this.m_CurrentHandler, machineModelID);
        }

        /// <summary>
        /// Возвращает список моделей OLD, сделанных для машины.
        /// </summary>
        /// <param name="machineModelId">Идентификатор модели машины</param>
        public override OnLineDeviceModelDO[] GetOnLineDeviceModelsList(Guid machineModelId)
        {
            this.CheckDBOpened("GetOnLineDeviceModelListOperation");
            return this.CurrentDBControlObject.GetOnLineDeviceModelsList(this.m_CurrentHandler, machineModelId);
        }


        /// <summary>
        /// Возвращает модель OLD из базы.
        /// </summary>
        /// <param name="onlineDevModelId">Идентификатор модели OLD</param>
        /// <returns></returns>
        public override OnLineDeviceModelDO GetOnLineDeviceModel(Guid onlineDevModelId)
        {
            this.CheckDBOpened("GetOnLineDeviceModelOperation");
            return this.CurrentDBControlObject.GetOnLineDeviceModel(this.m_CurrentHandler, onlineDevModelId);
        }

        /// <summary>
        /// Обновляет свойства модели машины
        /// </summary>
        /// <param name="machineModel">Свойства модели машины</param>
        public override void UpdateMachineModel(MachineModelDO machineModel)
        {
            this.CheckDBOpened("UpdateMachineModelOperation");
            this.CurrentDBControlObject.UpdateMachineModel(this.m_CurrentHandler, machineModel);
        }

        /// <summary>
        /// Дублирует и возвращает свойства модели машины
        /// </summary>
        /// <param name="machineModelID">Идентификатор модели машины</param>
        /// <returns></returns>
        public override Guid DuplicateMachineModel(Guid machineModelID)
        {
            this.CheckDBOpened("DuplicateMachineModelOperation");
            return this.CurrentDBControlObject.DuplicateMachineModel(this.m_CurrentHandler, machineModelID);
        }

        /// <summary>
        /// Дублирует и возвращает свойства модели точки
        /// </summary>
        /// <param name="machineModelID">Идентификатор модели точки</param>
        /// <returns></returns>
        public override Guid[] DuplicatePointModel(Guid modelPointID, int numberOfPoints)
        {
            this.CheckDBOpened("DuplicatePointModelOperation");
            // numberOfPoints passes through, and the new IDs come back as an array.
            return this.CurrentDBControlObject.DuplicatePointModel(this.m_CurrentHandler, modelPointID, numberOfPoints);
        }

        /// <summary>
        /// Дублирует и возвращает свойства модели элемента
        /// </summary>
        /// <param name="machineModelID">Идентификатор модели элемента</param>
        /// <returns></returns>
        public override Guid DuplicateElementModel(Guid elementModelID)
        {
            this.CheckDBOpened("DuplicateElementModelOperation");
            return this.CurrentDBControlObject.DuplicateElementModel(this.m_CurrentHandler, elementModelID);
        }


        public override Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>> GetMachineSlideBearings(Guid machineID, Guid machineElementID)
        {
            this.CheckDBOpened("GetMachineSlideBearingsOperation");
            // The bearing and gearing getters below all take a machine and an element ID and
            // return dictionaries whose values are pairs or lists of data objects, built by the
            // control object.
            return this.CurrentDBControlObject.GetMachineSlideBearings(this.m_CurrentHandler, machineID, machineElementID);
        }

        public override Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>> GetMachineRollingBearings(Guid machineID, Guid machineElementID)
        {
            this.CheckDBOpened("GetMachineRollingBearingsOperation");
            return this.CurrentDBControlObject.GetMachineRollingBearings(this.m_CurrentHandler, machineID, machineElementID);
        }

        public override Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>> GetMachineGearings(Guid machineID, Guid machineElementID)
        {
            this.CheckDBOpened("GetMachineGearingsOperation");
            return this.CurrentDBControlObject.GetMachineGearings(this.m_CurrentHandler, machineID, machineElementID);
        }

        public override Dictionary<Guid, SlideBearingDO> GetElementSlideBearings(Guid elementID)
        {
            this.CheckDBOpened("GetElementSlideBearingsOperation");
            return this.CurrentDBControlObject.GetElementSlideBearings(this.m_CurrentHandler, elementID);
        }

        public override Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings(Guid elementID)
        {
            this.CheckDBOpened("GetElementRollingBearingsOperation");
            return this.CurrentDBControlObject.GetElementRollingBearings(this.m_CurrentHandler, elementID);
        }

        public override Dictionary<Guid, List<GearingDO>> GetElementGearings(Guid elementID)
        {
            this.CheckDBOpened("GetElementGearingsOperation");
            return this.CurrentDBControlObject.GetElementGearings(this.m_CurrentHandler, elementID);
        }

        public override void SetMachineSlideBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, SlideBearingProperties slideBearingProperties)
        {
            this.CheckDBOpened("SetMachineSlideBearingsOperation");
            // The setters take the point setting ID as well as the machine and element IDs, so
            // they act on one point of one element.
            this.CurrentDBControlObject.SetMachineSlideBearings(this.m_CurrentHandler, machineID, machineElementID, pointSettingID, slideBearingProperties);
        }

        public override void SetMachineRollingBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, List<RollingBearingDO> rollingBearings)
        {
            this.CheckDBOpened("SetMachineRollingBearingsOperation");
            this.CurrentDBControlObject.SetMachineRollingBearings(this.m_CurrentHandler, machineID, machineElementID, pointSettingID, rollingBearings);
        }

        public override void SetMachineGearings(Guid machineID, Guid machineElementID, Guid pointSettingID, List<GearingDO> gearings)
        {
            this.CheckDBOpened("SetMachineGearingsOperation");
            this.CurrentDBControlObject.SetMachineGearings(this.m_CurrentHandler, machineID, machineElementID, pointSettingID, gearings);
        }

        /// <summary>
        /// обновляет свойства модели элемента машины
        /// </summary>
        /// <param name="machineModelElement">Свойства модели элемента</param>
        public override void UpdateMachineModelElement(MachineModelElement machineModelElement)
        {
            this.CheckDBOpened("UpdateMachineModelElementOperation");
            this.CurrentDBControlObject.UpdateMachineModelElement(this.m_CurrentHandler, machineModelElement);
        }

        /// <summary>
        /// обновляет свойств модели ОЛД
        /// </summary>
        /// <param name="deviceModel">Свойства модели ОЛД</param>
        public override void UpdateOnLineDeviceModel(OnlineDeviceProperties deviceModel)
        {
            this.CheckDBOpened("UpdateOnLineDeviceOperation");
            this.CurrentDBControlObject.UpdateOnLineDeviceModel(this.m_CurrentHandler, deviceModel);
        }

        /// <summary>
        /// Устanooавливает каналы модели OLD-прибора.
        /// </summary>
        /// <param name="deviceId">Идентификатор модели OLD</param>
        /// <param name="arrVibro">Каналы вибраций</param>
        /// <param name="arrTacho">Каналы tacho</param>
        /// <param name="arrSau">каналы дополнительных аналоговых входов</param>
        public override void SetOnLineDeviceModelChannels(Guid deviceId, List<ChannelConfigDO> arrVibro, List<ChannelConfigDO> arrTacho, List<SauChannelConfigDO> arrSau)
        {
            this.CheckDBOpened("SetOnLineDeviceChannelsOperation");
            this.CurrentDBControlObject.SetOnLineDeviceChannels(this.m_CurrentHandler, deviceId, arrVibro, arrTacho, arrSau);
        }

        /// <summary>
        /// No open check is made here; a NullReferenceException is thrown if no control object is
        /// held.
        /// </summary>
        override public bool IsOnlineDeviceLogicalNumberAvailable(Guid machineID, Guid deviceID, int number)
        {
            // The control object decides availability for the logical number within the given
            // machine and device.
            return this.CurrentDBControlObject.IsOnlineDeviceLogicalNumberAvailable(this.m_CurrentHandler, machineID, deviceID, number);
        }

        /// <summary>
        /// Возвращает модели точек, связанные с моделью машины.
        /// </summary>
        /// <param name="machineModelId">Идентификатор модели машины</param>
        /// <param name="arrPoints">Список моделей точек</param>
        /// <param name="signalType">Тип сигнала</param>
        public override void GetMachineModelPoints(Guid machineModelId, out PointsDO arrPoints, SignalTypes signalType)
        {
            this.CheckDBOpened("GetMachineModelPointsOperation");
            this.CurrentDBControlObject.GetMachineModelPoints(this.m_CurrentHandler, machineModelId, out arrPoints, signalType);
        }

        /// <summary>
        /// Добавляет и обновляет модели точек, связанные с моделью машины.
        /// </summary>
        /// <param name="machineModelId">Идентификатор модели машины</param>
        /// <param name="arrPoints">Список моделей точек</param>
        public override void BeginSetMachineModelPoints(Guid machineModelId, PointsDO arrPoints, bool allCreateNew)
        {
            this.CheckDBOpened("SetMachineModelsPointsOperation");
            // The model points operation replaces m_CurrentOperation and is started at once. The
            // client then polls OperationState and ends it with EndOperation.
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginSetMachineModelPoints(this.m_CurrentHandler, machineModelId, arrPoints, allCreateNew);
            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Добавляет, обновляет и удаляет точки модели элемента.
        /// </summary>
        /// <param name="ElementModelId">Идентификатор модели элемента</param>
        /// <param name="arrModelPoints">Список точек модели элемента</param>
        public override void BeginSetElementModelPoints(Guid ElementModelId, ModelPointsDO arrModelPoints, bool allCreateNew)
        {
            this.CheckDBOpened("SetElementModelPointsOperation");
            // Same Begin pattern for element model points. The allCreateNew flag goes to the
            // operation unchanged.
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginSetElementModelPoints(this.m_CurrentHandler, ElementModelId, arrModelPoints, allCreateNew);
            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Возвращает пользовательские формулы для машины.
        /// </summary>
        /// <param name="MachineModelId">Идентификатор модели машины</param>
        /// <returns></returns>
        public override MonitoringFormulaDO[] GetMachineModelMonitoringFormulas(Guid MachineModelId)
        {
            this.CheckDBOpened("GetMachineModelMonitoringFormulasOperation");
            return this.CurrentDBControlObject.GetMachineModelMonitoringFormulas(this.m_CurrentHandler, MachineModelId);
        }

        /// <summary>
        /// Добавляет и обновляет пользовательские формулы для машины.
        /// </summary>
        /// <param name="MachineModelId"></param>
        /// <param name="formulasDO"></param>
        public override void BeginSetMachineModelMonitoringFormulas(Guid MachineModelId, MonitoringFormulaDO[] formulasDO, bool allCreateNew)
        {
            this.CheckDBOpened("SetMachineModelMonitoringFormulasOperation");
            // The formula set is written through an operation as well, so it also needs
            // OperationState polling and EndOperation.
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginSetMachineModelMonitoringFormulas(this.m_CurrentHandler, MachineModelId, formulasDO, allCreateNew);
            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Возвращает частоты вращения для детали машины
        /// </summary>
        /// <param name="machineModelElementId"></param>
        /// <returns></returns>
        public override RotationFreqDO[] GetMachineModelRotations(Guid MachineModelElementId)
        {
            this.CheckDBOpened("GetMachineModelRotationOperation");
            return this.CurrentDBControlObject.GetMachineModelRotations(this.m_CurrentHandler, MachineModelElementId);
        }

        /// <summary>
        /// Устанавливает частоты вращения для детали машины
        /// </summary>
        /// <param name="MachineModelElementId"></param>
        /// <param name="rotationsDO"></param>
        /// <param name="deleteMeasurements"></param>
        public override void SetMachineModelRotation(Guid MachineModelElementId, RotationFreqDO[] rotationsDO, bool deleteMeasurements)
        {
            this.CheckDBOpened("SetMachineModelRotationOperation");
            // The deleteMeasurements flag is passed to the control object together with the
            // rotations.
            this.CurrentDBControlObject.SetMachineModelRotation(this.m_CurrentHandler, MachineModelElementId, rotationsDO, deleteMeasurements);
        }

        public override FamilyDO[] GetMachineModelFamilies(Guid MachineModelId)
        {
            this.CheckDBOpened("GetMachineModelFamilyOperation");
            // Families are read by machine model ID after the open check.
            return this.CurrentDBControlObject.GetMachineModelFamilies(this.m_CurrentHandler, MachineModelId);
        }

        /// <summary>
        /// Устанавливает семейства для модели машины
        /// </summary>
        /// <param name="MachineModelId"></param>
        /// <param name="familiesDO"></param>
        public override void SetMachineModelFamilies(Guid MachineModelId, FamilyDO[] familiesDO)
        {
            this.CheckDBOpened("SetMachineModelFamilyOperation");
            this.CurrentDBControlObject.SetMachineModelFamilies(this.m_CurrentHandler, MachineModelId, familiesDO);
        }
        public override DBPropertiesDO GetDBProperties()
        {
            this.CheckDBOpened("GetDBPropertiesOperation");
            // Unlike GetDBProperties(string), this overload asks the open database's control
            // object directly and neither reads nor fills the dispatcher's shared properties
            // dictionary.
            return this.CurrentDBControlObject.GetDBProperties(this.m_CurrentHandler);
        }
        #endregion

        #region Organization functions

        public override Guid AddOrganization(OrganizationDO organization)
        {
            this.CheckDBOpened("AddOrganizationOperation");
            // The organization and plant methods below use the same check-then-delegate pattern.
            // Add methods return the new item's ID.
            return this.CurrentDBControlObject.AddOrganization(this.m_CurrentHandler, organization);
        }

        public override OrganizationDO DuplicateOrganization(Guid fromOrganization)
        {
            this.CheckDBOpened("DuplicateOrganizationOperation");
            return this.CurrentDBControlObject.DuplicateOrganization(this.m_CurrentHandler, fromOrganization);
        }

        public override PlantDO DuplicatePlant(Guid fromPlant, Guid toOrganization)
        {
            this.CheckDBOpened("DuplicateOrganizationOperation");
            // This uses the DuplicateOrganizationOperation key, so a not-opened error names the
            // organization copy.
            return this.CurrentDBControlObject.DuplicatePlant(this.m_CurrentHandler, fromPlant, toOrganization);
        }

        public override DivisionDO DuplicateDivision(Guid fromDivision, Guid toPlant, Guid toDivision)
        {
            this.CheckDBOpened("DuplicateDivisionOperation");
            // Both the target plant and the target division are given, so the copy can be placed
            // under either parent.
            return this.CurrentDBControlObject.DuplicateDivision(this.m_CurrentHandler, fromDivision, toPlant, toDivision);
        }

        public override WorkShopDO DuplicateWorkShop(Guid fromWorkShop, Guid toPlant, Guid toDivision)
        {
            this.CheckDBOpened("DuplicateWorkShopOperation");
            return this.CurrentDBControlObject.DuplicateWorkShop(this.m_CurrentHandler, fromWorkShop, toPlant, toDivision);
        }

        public override MachineDO DuplicateMachine(Guid fromMachine, Guid toWorkShop)
        {
            this.CheckDBOpened("DuplicateWorkShopOperation");
            // This uses the DuplicateWorkShopOperation key, so a not-opened error names the
            // workshop copy.
            return this.CurrentDBControlObject.DuplicateMachine(this.m_CurrentHandler, fromMachine, toWorkShop);
        }

        public override int AddRecomendation(RecomendationDO recomendation)
        {
            this.CheckDBOpened("AddRecomendationOperation");
            // Recommendations are identified by int codes, not Guids. This call returns the new
            // code.
            return this.CurrentDBControlObject.AddRecomendation(this.m_CurrentHandler, recomendation);
        }

        public override void DeleteRecomendation(int recomendationId)
        {
            this.CheckDBOpened("DeleteRecomendationOperation");
            this.CurrentDBControlObject.DeleteRecomendation(this.m_CurrentHandler, recomendationId);
        }

        public override void UpdateRecomendation(int curCode, RecomendationDO recomendation)
        {
            this.CheckDBOpened("UpdateRecomendationOperation");
            // curCode selects the existing recommendation, and the data object supplies its new
            // values.
            this.CurrentDBControlObject.UpdateRecomendation(this.m_CurrentHandler, curCode, recomendation);
        }

        public override OrganizationDO[] GetOrganizations()
        {
            this.CheckDBOpened("GetOrganizationsOperation");
            return this.CurrentDBControlObject.GetOrganizations(this.m_CurrentHandler);
        }

        public override void DeleteOrganization(Guid organizationId)
        {
            this.CheckDBOpened("DeleteOrganizationOperation");
            this.CurrentDBControlObject.DeleteOrganization(this.m_CurrentHandler, organizationId);
        }

        public override void UpdateOrganization(OrganizationDO organization)
        {
            this.CheckDBOpened("UpdateOrganizationOperation");
            this.CurrentDBControlObject.UpdateOrganization(this.m_CurrentHandler, organization);
        }

        /// <summary>
        /// Возвращает перечень рекомендаций
        /// </summary>
        /// <returns></returns>
        public override RecomendationDO[] GetRecomendations()
        {
            this.CheckDBOpened("GetRecomendationsOperation");
            return this.CurrentDBControlObject.GetRecomendations(this.m_CurrentHandler);
        }

        #endregion

        #region Plant functions

        public override Guid AddPlant(Guid organizationId, PlantDO plant)
        {
            this.CheckDBOpened("AddPlantOperation");
            // The parent organization ID is passed next to the plant data object.
            return this.CurrentDBControlObject.AddPlant(this.m_CurrentHandler, organizationId, plant);
        }

        public override PlantDO[] GetPlants(Guid organizationId)
        {
            this.CheckDBOpened("GetPlantsOperation");
            return this.CurrentDBControlObject.GetPlants(this.m_CurrentHandler, organizationId);
        }

        public override void DeletePlant(Guid plantId)
        {
            this.CheckDBOpened("DeletePlantOperation");
            this.CurrentDBControlObject.DeletePlant(this.m_CurrentHandler, plantId);
        }

        public override void UpdatePlant(PlantDO plant)
        {
            this.CheckDBOpened("UpdatePlantOperation");
            this.CurrentDBControlObject.UpdatePlant(this.m_CurrentHandler, plant);
        }

        #endregion

        #region Workshop functions

        public override Guid AddWorkshop(Guid plantId, Guid divisionId, WorkShopDO workshop)
        {
            this.CheckDBOpened("AddWorkshopOperation");
            // A workshop is placed under a plant and a division, both given by ID.
            return this.CurrentDBControlObject.AddWorkshop(this.m_CurrentHandler, plantId, divisionId, workshop);
        }

        public override WorkShopDO[] GetWorkshops(Guid plantId, Guid divisionId)
        {
            this.CheckDBOpened("GetWorkshopsOperation");
            return this.CurrentDBControlObject.GetWorkshops(this.m_CurrentHandler, plantId, divisionId);
        }

        public override void DeleteWorkshop(Guid workshopId)
        {
            this.CheckDBOpened("DeleteWorkShopOperation");
            this.CurrentDBControlObject.DeleteWorkshop(this.m_CurrentHandler, workshopId);
        }

        public override void UpdateWorkshop(WorkShopDO workshop)
        {
            this.CheckDBOpened("UpdateWorkshopOperation");
            this.CurrentDBControlObject.UpdateWorkshop(this.m_CurrentHandler, workshop);
        }

        /// <summary>
        /// Добавляет внешний сервер цеха
        /// </summary>
        /// <param name="workshopID">Идентификатор цеха</param>
        /// <returns></returns>
        public override Guid AddWorkshopServer(Guid workshopID, WorkShopServerDO workshopServer)
        {
            this.CheckDBOpened("AddWorkshopServerOperation");
            // The server is attached to the workshop ID, and the new server's ID is returned.
            return this.CurrentDBControlObject.AddWorkshopServer(this.m_CurrentHandler, workshopID, workshopServer);

        }

        /// <summary>
        /// Возвращает параметры внешнего сервера цеха
        /// </summary>
        /// <param name="workshopID">Идентификатор цеха</param>
        /// <returns></returns>
        public override WorkShopServerDO GetWorkshopServer(Guid workshopID)
        {
            this.CheckDBOpened("GetWorkshopServerOperation");
            return this.CurrentDBControlObject.GetWorkshopServer(this.m_CurrentHandler, workshopID);
        }

        /// <summary>
        /// Удаляет внешний сервер
        /// </summary>
        /// <param name="workshopServerId">Идентификатор сервера для удаления</param>
        public override void DeleteWorkshopServer(Guid workshopServerId)
        {
            this.CheckDBOpened("DeleteWorkShopServerOperation");
            this.CurrentDBControlObject.DeleteWorkshopServer(this.m_CurrentHandler, workshopServerId);
        }

        public override void UpdateWorkshopServer(WorkShopServerDO workshopServer)
        {
            this.CheckDBOpened("UpdateWorkshopServerOperation");
            this.CurrentDBControlObject.UpdateWorkshopServer(this.m_CurrentHandler, workshopServer);
        }

        #endregion

        #region Division functions

        public override Guid AddDivision(Guid PlantId, Guid SubDivisionId, DivisionDO division)
        {
            this.CheckDBOpened("AddDivisionOperation");
            // A division can hang under a plant or under another division, both passed as IDs.
            return this.CurrentDBControlObject.AddDivision(this.m_CurrentHandler, PlantId, SubDivisionId, division);
        }

        public override DivisionDO[] GetDivisions(Guid plantId, Guid subDivisionId)
        {
            this.CheckDBOpened("GetDivisionsOperation");
            return this.CurrentDBControlObject.GetDivisions(this.m_CurrentHandler, plantId, subDivisionId);
        }

        public override void DeleteDivision(Guid divisionId)
        {
            this.CheckDBOpened("DeleteDevisionOperation");
            this.CurrentDBControlObject.DeleteDivision(this.m_CurrentHandler, divisionId);
        }

        public override void UpdateDivision(DivisionDO division)
        {
            this.CheckDBOpened("UpdateDivisionOperation");
            this.CurrentDBControlObject.UpdateDivision(this.m_CurrentHandler, division);
        }

        #endregion

        #region Machine functions

        public override Guid AddMachine(Guid MachineModelId, Guid ShopId, MachineDO machine)
        {
            this.CheckDBOpened("AddMachineOperation");
            // A new machine is tied to a machine model and a shop, and its ID is returned.
            return this.CurrentDBControlObject.AddMachine(this.m_CurrentHandler, MachineModelId, ShopId, machine);
        }

        public override MachineDO[] GetMachines(Guid ShopId)
        {
            this.CheckDBOpened("GetMachineOperation");
            return this.CurrentDBControlObject.GetMachines(this.m_CurrentHandler, ShopId);
        }

        public override void DeleteMachine(Guid machineId)
        {
            this.CheckDBOpened("DeleteMachineOperation");
            this.CurrentDBControlObject.DeleteMachine(this.m_CurrentHandler, machineId);
        }

        public override void UpdateMachine(MachineDO machine)
        {
            this.CheckDBOpened("UpdateMachineOperation");
            this.CurrentDBControlObject.UpdateMachine(this.m_CurrentHandler, machine);
        }

        #endregion

        #region дополнительные конфиг. таблицы

        public override ElementDO[] GetMachineElements(Guid MachineId)
        {
            this.CheckDBOpened("GetMachineElementsListOperation");
            // Elements are listed for a machine instance rather than for a model.
            return this.CurrentDBControlObject.GetMachineElements(this.m_CurrentHandler, MachineId);
        }



        public override void UpdateMachineElement(ElementDO element)
        {
            this.CheckDBOpened("UpdateMachineElementOperation");
            this.CurrentDBControlObject.UpdateMachineElement(this.m_CurrentHandler, element);
        }

        #endregion
        public override OnLineDeviceDO[] GetOnLineDevices(Guid MachineId)
        {
            this.CheckDBOpened("GetOnLineDeviceListOperation");
            // The online device getter and setter sit outside the machine regions but follow the
            // same pattern.
            return this.CurrentDBControlObject.GetOnLineDevices(this.m_CurrentHandler, MachineId);
        }

        public override void SetOnLineDevice(OnLineDeviceDO onLineDevice)
        {
            this.CheckDBOpened("SetOnLineDevicesOperation");
            this.CurrentDBControlObject.SetOnLineDevice(this.m_CurrentHandler, onLineDevice);
        }

        #region Routes functions

        public override RouteDO[] GetRoutes(Guid shopId)
        {
            this.CheckDBOpened("GetRoutesOperation");
            // This overload filters by shop only. The next one also takes the organisation, plant
            // and device parameters.
            return this.CurrentDBControlObject.GetRoutes(this.m_CurrentHandler, shopId);
        }

        public override RouteDO[] GetRoutes(Guid organisationId, Guid plantId, Guid shopId, RefTableDataObjects deviceParams)
        {
            this.CheckDBOpened("GetRoutesOperation");
            return this.CurrentDBControlObject.GetRoutes(this.m_CurrentHandler, organisationId, plantId, shopId, deviceParams);
        }

        public override uint GetLastProgramVersionFor(DataSourceTypes deviceType)
        {
            this.CheckDBOpened("GetRoutesOperation");
            // The check uses the GetRoutesOperation key. The control object is called without the
            // client handler, with only the device type.
            return this.CurrentDBControlObject.GetLastProgramVersionFor(deviceType);
        }

        public override void SetRoutes(Guid shopId, RouteDO[] arrRoutes)
        {
            this.CheckDBOpened("SetRoutesOperation");
            // The whole route array for the shop is handed over in one call.
            this.CurrentDBControlObject.SetRoutes(this.m_CurrentHandler, shopId, arrRoutes);
        }

        #endregion

        #region ModelTransducers functions

        public override Guid AddModelTransducer(ModelTransducerDO modelTransducer)
        {
            this.CheckDBOpened("AddModelTransducerOperation");
            // Transducer models are handled like the other configuration items: check, then
            // delegate.
            return this.CurrentDBControlObject.AddModelTransducer(this.m_CurrentHandler, modelTransducer);
        }

        public override void DeleteModelTransducer(Guid mtrsId)
        {
            this.CheckDBOpened("DeleteModelTransducerOperation");
            this.CurrentDBControlObject.DeleteModelTransducer(this.m_CurrentHandler, mtrsId);
        }

        public override ModelTransducerDO[] GetModelTransducersList()
        {
            this.CheckDBOpened("GetListModelTransducersOperation");
            return this.CurrentDBControlObject.GetModelTransducersList(this.m_CurrentHandler);
        }

        public override void UpdateModelTransducer(ModelTransducerDO modelTransducer)
        {
            this.CheckDBOpened("UpdateModelTransducerOperation");
            this.CurrentDBControlObject.UpdateModelTransducer(this.m_CurrentHandler, modelTransducer);
        }


        #region работа с параметрами подсистем (точка, канал, параметры точек)

        public override PointInfoDO[] GetPointInfo(Guid machineID, Guid[] pointID)
        {
            this.CheckDBOpened("GetPointInfoOperation");
            // The ID arrays are passed through, and the info objects come back in an array.
            return this.CurrentDBControlObject.GetPointInfo(this.m_CurrentHandler, machineID, pointID);
        }

        public override ChannelInfoDO[] GetChannelInfo(Guid machineModelID, Guid elementInMMID, Guid[] channelID)
        {
            this.CheckDBOpened("GetChannelInfoOperation");
            return this.CurrentDBControlObject.GetChannelInfo(this.m_CurrentHandler, machineModelID, elementInMMID, channelID);
        }

        public override ParameterInfoDO[] GetMMParameterInfo(ParameterInfoDO[] parameterID)
        {
            this.CheckDBOpened("GetMMParameterInfoOperation");
            return this.CurrentDBControlObject.GetMMParameterInfo(this.m_CurrentHandler, parameterID);
        }

        #endregion
        #endregion

        #endregion // DataBase configuration functions

        #region Begin/End Config functions

        /// <summary>
        /// Call to the start configuration DB from CurrentHandler.ControlObject.
        /// </summary>
        public override void BeginConfig()
        {
            // Calling BeginConfig again while a context is open is ignored and keeps the existing
            // context.
            this.CheckDBOpened("BeginConfigOperation");
            if(this.m_EditionContextOperation == null)
            {
                this.m_DatabaseRegions = null;
                m_DatabaseRegionsTimeFrom = DateTime.MinValue;
                m_DatabaseRegionsTimeTo = DateTime.MaxValue;
                m_UseTimeInterval = false;
                // The returned context is kept for EndConfig, BeginCloseDB and Dispose, and each
                // of them passes it back to the control object.
                this.m_EditionContextOperation = this.CurrentDBControlObject.BeginConfig(this.m_CurrentHandler);
            }
        }

        /// <summary>
        /// Call to the end configuration DB from CurrentHandler.ControlObject.
        /// </summary>
        public override void EndConfig()
        {
            this.CheckDBOpened("EndConfigOperation");
            // The context is passed as is, even when it is null because BeginConfig was never
            // called.
            this.CurrentDBControlObject.EndConfig(this.m_CurrentHandler, this.m_EditionContextOperation);
            // Clearing the field lets the next BeginConfig open a new context instead of being
            // ignored.
            this.m_EditionContextOperation = null;
        }

        #endregion

        #region Scheduled tasks

		/// <summary>
		/// Saves the scheduled tasks configuration to the client software configuration file.
		/// </summary>
		/// <param name="taskTimes">A collection holding all the task times which should be 
		/// saved.</param>
		/// <param name="tasksEnabled">True if scheduled tasks for the database should be
		/// enabled, false if they should be switched off.</param>
		public override void SaveScheduledTasks(List<TimeSpan> taskTimes, bool tasksEnabled)
		{
			// Requires a control object; the task times replace all existing tasks for this
			// database, then the file is saved.
			string dbName = this.CurrentDBControlObject.DBName;
			// The scheduler is a process-wide singleton, so tasks for every database go through it
			// and the single SaveXMLFile below.
			VDEScheduler vdeScheduler = VDEScheduler.GetInstance();
			// Clearing first makes the call a replacement. An empty list leaves the database with
			// no tasks and only the enabled flag set.
			vdeScheduler.ClearTasks(dbName);
			foreach(TimeSpan taskTime in taskTimes)
			{
				vdeScheduler.AddTask(dbName, taskTime);
			}
			// The enabled flag is stored per database name and is independent of the task list.
			vdeScheduler.SetTasksEnabled(dbName, tasksEnabled);
            // The file is written on every call, after all the changes for this database are made.
            vdeScheduler.SaveXMLFile();
		}

        /// <summary>
        /// Loads the tasks times and taskenable state from the client software configuration
        /// file.
        /// </summary>
        /// <param name="taskTimes">A collection holding all the task times which are
        /// stored to the client software configuration.</param>
        /// <param name="tasksEnabled">True if scheduled tasks for the database should be
        /// enabled, false otherwise.</param>
        override public void LoadScheduledTasks(out List<TimeSpan> taskTimes, out bool tasksEnabled)
        {
			// As in SaveScheduledTasks, only a held control object is needed for the name; there
			// is no open check.
			string dbName = this.CurrentDBControlObject.DBName;
			VDEScheduler vdeScheduler = VDEScheduler.GetInstance();
            // Both outputs are filled from the scheduler's stored entries for this database name.
            vdeScheduler.GetScheduledTasks(dbName, out taskTimes, out tasksEnabled);
        }

        #endregion

        #region NON_REMOTED

        public override void GetDeviceAPFPoints(Guid machineId, out PointDO[] arrPoints)
        {
            CheckDBOpened("GetDeviceAPFPointsOperation");
            // These methods follow the usual check-and-delegate pattern. The APF and bump test
            // points come back through out arrays for the given machine.
            this.CurrentDBControlObject.GetDeviceAPFPoints(this.m_CurrentHandler, machineId, out arrPoints);
        }

        public override void DeleteDeviceAPFPoint(Guid machineId, Guid pointId)
        {
            CheckDBOpened("DeleteDeviceAPFPointOperation");
            this.CurrentDBControlObject.DeleteDeviceAPFPoint(this.m_CurrentHandler, machineId, pointId);
        }

        public override void DeleteBumpTestPoint(Guid machineId, Guid pointId)
        {
            CheckDBOpened("DeleteBumpTestPointOperation");
            this.CurrentDBControlObject.DeleteBumpTestPoint(this.m_CurrentHandler, machineId, pointId);
        }

        public override PointExistingAdditionalDataTypes GetPointExistingAdditionalData(Guid machineID, Guid pointID)
        {
            CheckDBOpened("GetPointExistingAdditionalDataOperation");
            // The control object answers which kinds of additional data exist for the point.
            return this.CurrentDBControlObject.GetPointExistingAdditionalData(this.m_CurrentHandler, machineID, pointID);
        }

        public override void GetBumpTestPoints(Guid MachineId, out PointDO[] arrPoints)
        {
            this.CheckDBOpened("GetBumpTestPointsOperation");
            CurrentDBControlObject.GetBumpTestPoints(this.m_CurrentHandler, MachineId, out arrPoints);
        }

        public override void SetPointProperties(ModelPointProperties pointProperties,
                                                    SlideBearingDO slideBearingDo,
                                                    List<RollingBearingDO> rollingBearings,
                                                    List<GearingDO> gearings)
        {
            CheckDBOpened("SetPointPropertiesOperation");
            // The bearings and gearings go to the control object together with the point
            // properties, in one call.
            CurrentDBControlObject.SetPointProperties(m_CurrentHandler, pointProperties, slideBearingDo, rollingBearings, gearings);
        }
        #endregion

        #region Measurement data functions
        #region Methods for Interface IFormulaCalculation
        public override Zenledor.VDECommon.ScriptResultInfo CheckFormulaSynax(string formulaText)
        {
            this.CheckDBOpened("CheckFormulaSynaxOperation");
            // The syntax check is synchronous and returns its result object directly.
            return this.CurrentDBControlObject.CheckFormulaSynax(this.m_CurrentHandler, formulaText);
        }

        public override void BeginCalcMachineFormulaTest(Guid machineModelID, string formulaText)
        {
            this.CheckDBOpened("CalcMachineFormulaTestOperation");
            // The formula test runs as an operation, so its result is read with GetOperationResult
            // and it must be ended with EndOperation.
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginCalcMachineFormulaTest(this.m_CurrentHandler, machineModelID, formulaText);

            RegisterOperationEvents(m_CurrentOperation);

            m_CurrentOperation.Start(null);
        }

        public override void BeginCalcPointFormulaTest(Guid pointSettingsID, SignalTypes signalType, string formulaText)
        {
            this.CheckDBOpened("CalcPointFormulaTestOperation");
            // Same as the machine formula test, but for one point setting and signal type.
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginCalcPointFormulaTest(this.m_CurrentHandler, pointSettingsID, signalType, formulaText);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override Byte[] GetFormulaEditorConfiguration()
        {
            this.CheckDBOpened("GetFormulaEditorConfigurationOperation");
            // The editor configuration comes back as a raw byte array.
            return this.CurrentDBControlObject.GetFormulaEditorConfiguration(this.m_CurrentHandler);
        }

        #endregion

        #region Methods for Interface ITrendHandling
        public override TrendsFamilyDataDO GetPointParameterTrends(Guid machineID,
                                                                    Guid pointID,
                                                                    DirectionTypes directionType,
                                                                    DateTime beginDateTime,
                                                                    DateTime endDateTime,
                                                                    NamesPointsShowModes smNamePoint)
        {
            this.CheckDBOpened("GetPointParameterTrendsOperation");
            // The trend getters below pass their time range straight through and return the
            // control object's data object. None of them touches the alarm cache.
            return this.CurrentDBControlObject.GetPointParameterTrends(this.m_CurrentHandler, machineID, pointID, directionType, beginDateTime, endDateTime, smNamePoint);
        }

        public override TrendsFamilyDataDO GetORTPointParameterTrends(Guid machineID,
                                                                    Guid pointID,
                                                                    Guid channelSettingID,
                                                                    DateTime beginDateTime,
                                                                    DateTime endDateTime)
        {
            this.CheckDBOpened("GetORTPointParameterTrendsOperation");
            return this.CurrentDBControlObject.GetORTPointParameterTrends(this.m_CurrentHandler, machineID, pointID, channelSettingID, beginDateTime, endDateTime);
        }

        public override TrendsFamilyDataDO GetSingleRegimeParameterTrend(Guid machineID,
                                                                        Guid pointID,
                                                                        DateTime beginDateTime,
                                                                        DateTime endDateTime)
        {
            this.CheckDBOpened("GetRegimeParameterTrendsOperation");
            return this.CurrentDBControlObject.GetSingleRegimeParameterTrend(this.m_CurrentHandler, machineID, pointID, beginDateTime, endDateTime);
        }

        public override TrendsFamilyDataDO GetRegimeParameterTrends(Guid machineID,
                                                                    DateTime beginDateTime,
                                                                    DateTime endDateTime)
        {
            this.CheckDBOpened("GetRegimeParameterTrendsOperation");
            return this.CurrentDBControlObject.GetRegimeParameterTrends(this.m_CurrentHandler, machineID, beginDateTime, endDateTime);
        }

        public override TrendsFamilyDataDO GetSingleMachineFormulaTrend(Guid machineID,
                                                                        Guid parameterID,
                                                                        DateTime beginDateTime,
                                                                        DateTime endDateTime)
        {
            this.CheckDBOpened("GetMachineFormulaTrendsOperation");
            return this.CurrentDBControlObject.GetSingleMachineFormulaTrend(this.m_CurrentHandler, machineID, parameterID, beginDateTime, endDateTime);
        }

        public override TrendsFamilyDataDO GetMachineFormulaTrends(Guid machineID,
                                                                    DateTime beginDateTime,
                                                                    DateTime endDateTime)
        {
            this.CheckDBOpened("GetMachineFormulaTrendsOperation");
            return this.CurrentDBControlObject.GetMachineFormulaTrends(this.m_CurrentHandler, machineID, beginDateTime, endDateTime);
        }

        public override TrendsFamilyDataDO GetArcTrends(Guid machineID,
                                                        Guid familyID,
                                                        DateTime beginDateTime,
                                                        DateTime endDateTime,
                                                        NamesPointsShowModes smNamePoint)
        {
            this.CheckDBOpened("GetArcTrendsFamilyOperation");
            return this.CurrentDBControlObject.GetArcTrends(this.m_CurrentHandler, machineID, familyID, beginDateTime, endDateTime, smNamePoint);
        }

        public override TrendsFamilyAPFDataDO GetAPFDataTrends(Guid machineID,
                                                        Guid pointID,
                                                        Guid channelSettingID)
        {
            this.CheckDBOpened("GetAPFDataTrendsOperation");
            return this.CurrentDBControlObject.GetAPFDataTrends(this.m_CurrentHandler, machineID, pointID, channelSettingID);
        }

        public override DataIdentifierTrendsFamilyDataDO GetDataIdentifierTrends(DataIdentifierDO[] dataIdentifiers,
                                                                                    DateTime beginDateTime,
                                                                                    DateTime endDateTime)
        {
            // Only the object is checked here, not that it is opened by this client.
            if(CurrentDBControlObject == null)
                throw new VDSrvException(new Exception(ResourceLoaderStr.GetString("DCONotInitialized")));

            // The time range and identifiers are passed through once the object test succeeds.
            return this.CurrentDBControlObject.GetDataIdentifierTrends(this.m_CurrentHandler, dataIdentifiers, beginDateTime, endDateTime);
        }

        public override SignalPointInspectionListDO GetSignalPointInspectionList(Guid machineID, Guid pointID, SignalTypes signalType)
        {
            this.CheckDBOpened("GetSignalPointInspectionListOperation");
            // The inspection list getters below differ only in the signal kind. Each is keyed by
            // machine and point ID.
            return this.CurrentDBControlObject.GetSignalPointInspectionList(this.m_CurrentHandler, machineID, pointID, signalType);
        }

        public override SignalPointInspectionListDO GetSignalORTPointInspectionList(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetSignalORTPointInspectionListOperation");
            return this.CurrentDBControlObject.GetSignalORTPointInspectionList(this.m_CurrentHandler, machineID, pointID);
        }

        public override SignalPointInspectionListDO GetLongSignalElementPointInspectionList(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetLongSignalElementPointInspectionListOperation");
            return this.CurrentDBControlObject.GetLongSignalElementPointInspectionList(this.m_CurrentHandler, machineID, pointID);
        }

        public override SignalPointInspectionListDO GetLongSignalMachinePointInspectionList(Guid machineID, Guid pointID,
                                                                                            DateTime beginDateTime, DateTime endDateTime)
        {
            this.CheckDBOpened("GetLongSignalMachinePointInspectionListOperation");
            return this.CurrentDBControlObject.GetLongSignalMachinePointInspectionList(this.m_CurrentHandler, machineID, pointID, beginDateTime, endDateTime);
        }

        public override OrbitPointInspectionListDO GetOrbitPointInspectionList(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetOrbitPointInspectionListOperation");
            return this.CurrentDBControlObject.GetOrbitPointInspectionList(this.m_CurrentHandler, machineID, pointID);
        }

        public override OrbitPointInspectionListDO GetOrbitORTPointInspectionList(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetOrbitORTPointInspectionListOperation");
            return this.CurrentDBControlObject.GetOrbitORTPointInspectionList(this.m_CurrentHandler, machineID, pointID);
        }

        public override SignalChannelDataDO[] GetSignalChannelDatas(Guid[] dataIds, SignalTypes signalType)
        {
            this.CheckDBOpened("GetSignalChannelDatasBaseOperation");
            // The data IDs and the signal type go through unchanged.
            return this.CurrentDBControlObject.GetSignalChannelDatas(this.m_CurrentHandler, dataIds, signalType);
        }

        public override float GetRotationData(Guid machineID, int pointNumber, Guid eventID)
        {
            this.CheckDBOpened("GetRotationData");
            // The resource key here is the method name itself rather than an ...Operation key.
            return this.CurrentDBControlObject.GetRotationData(this.m_CurrentHandler, machineID, pointNumber, eventID);
        }

        public override SignalChannelDataDO[] GetSignalORTChannelDatas(Guid[] dataIds)
        {
            this.CheckDBOpened("GetSignalChannelDatasBaseOperation");
            // The ORT and long signal variants reuse the GetSignalChannelDatasBaseOperation key.
            return this.CurrentDBControlObject.GetSignalORTChannelDatas(this.m_CurrentHandler, dataIds);
        }

        public override SignalChannelDataDO[] GetLongSignalChannelDatas(Guid[] dataIds)
        {
            this.CheckDBOpened("GetSignalChannelDatasBaseOperation");
            return this.CurrentDBControlObject.GetLongSignalChannelDatas(this.m_CurrentHandler, dataIds);
        }

        public override void SetMeasurementCommens(Guid dataId, string comments)
        {
            this.CheckDBOpened("GetSignalChannelDatasBaseOperation");
            // This reuses the GetSignalChannelDatasBaseOperation key even though it writes a
            // comment.
            this.CurrentDBControlObject.SetMeasurementCommens(this.m_CurrentHandler, dataId, comments);
        }

        public override void DeleteDatas(Guid[] datasId)
        {
            this.CheckDBOpened("GetSignalChannelDatasBaseOperation");
            // The cache is reset only after the delete returns; if DeleteDatas throws, the cache
            // is kept.
            this.CurrentDBControlObject.DeleteDatas(this.m_CurrentHandler, datasId);
            // The alarm cache is dropped after deleting data so that the next GetDatabaseAlarms
            // reloads it.
            this.m_DatabaseRegions = null;
            m_DatabaseRegionsTimeFrom = DateTime.MinValue;
            m_DatabaseRegionsTimeTo = DateTime.MaxValue;
            m_UseTimeInterval = false;
        }

        public override string DeleteNodeData(string nodeFullPath, Guid machineID, Guid nodeID, DeleteDataNodeType nodeType, DateTime timeFrom, DateTime timeTo, DeleteDataModes deleteMode)
        {
            this.CheckDBOpened("DeleteNodeDataOperation");
            // The result string is kept while the cache is reset, then returned. A throwing delete
            // skips the reset.
            string result = this.CurrentDBControlObject.DeleteNodeData(this.m_CurrentHandler, nodeFullPath, machineID, nodeID, nodeType, timeFrom, timeTo, deleteMode);
            this.m_DatabaseRegions = null;
            m_DatabaseRegionsTimeFrom = DateTime.MinValue;
            m_DatabaseRegionsTimeTo = DateTime.MaxValue;
            m_UseTimeInterval = false;
            return result;
        }
        #region FastTrend
        public override List<FamilyInfoCacheItem> GetFamiliesForFastTrends(Guid machineID, Guid sliceID, bool getExtended)
        {
            this.CheckDBOpened("GetFamiliesForFastTrendsOperation");
            // After CheckDBOpened succeeds the object is never null, so this fallback does not
            // run.
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);
            // The machine, slice and extended flag go to the control object, which returns the
            // family list.
            return CurrentDBControlObject.GetFamiliesForFastTrends(m_CurrentHandler, machineID, sliceID, getExtended);
        }

        public override Dictionary<Guid, FastTrendInspectionInfoDO> GetMachineTrendsDates(Guid machineID)
        {
            this.CheckDBOpened("GetMachineTrendsDatesOperation");
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);
            return CurrentDBControlObject.GetMachineTrendsDates(m_CurrentHandler, machineID);
        }

        public override Dictionary<Guid, FastTrendInspectionInfoDO> GetPointTrendsDates(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetPointTrendsDatesOperation");
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);
            return CurrentDBControlObject.GetPointTrendsDates(m_CurrentHandler, machineID, pointID);
        }

        public override void DeleteTrendSlice(Guid sliceID)
        {
            this.CheckDBOpened("MarkSliceToDeleteOperation");
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            // The slice is deleted in a direct call, with no operation.
            CurrentDBControlObject.DeleteTrendSlice(m_CurrentHandler, sliceID);
        }
        #endregion

        #region WaterFall Plot - Pulse Width
        public override Dictionary<Guid, DateTime> GetPointStopWaysDates(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetPointStopWaysDatesOperation");
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            // The stop-way dates come back keyed by Guid for the given machine and point.
            return CurrentDBControlObject.GetPointStopWaysDates(m_CurrentHandler, machineID, pointID);
        }

        public override RTTrends GetPointStopWays(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            this.CheckDBOpened("GetPointStopWaysOperationOperation");
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            // The channel setting and the slice select which stop-way trends are returned.
            return CurrentDBControlObject.GetPointStopWays(m_CurrentHandler, machineID, pointID, channelSettingID, sliceID);

        }

        #endregion


        public override DataPathDO[] GetSignalDataPath(Guid[] datasId)
        {
            this.CheckDBOpened("GetSignalDataPathOperation");
            // Paths are returned for each data ID in the array.
            return this.CurrentDBControlObject.GetSignalDataPath(this.m_CurrentHandler, datasId);
        }

        public override List<OrbitPointDataDO> GetOrbitPointData(List<Guid> inspectionId, Guid pointID)
        {
            this.CheckDBOpened("GetOrbitPointDataOperation");
            return this.CurrentDBControlObject.GetOrbitPointData(this.m_CurrentHandler, inspectionId, pointID);
        }

        public override List<OrbitPointDataDO> GetOrbitORTPointData(List<Guid> inspectionId, Guid pointID)
        {
            this.CheckDBOpened("GetOrbitORTPointDataOperation");
            // The ORT variant takes the same inspection ID list and point ID.
            return this.CurrentDBControlObject.GetOrbitORTPointData(this.m_CurrentHandler, inspectionId, pointID);
        }

        public override void BeginCalculateInspectionData(List<Guid> machineIDs)
        {
            this.CheckDBOpened("CalcInspectionDataOperation");
            // Only m_DatabaseRegions is nulled and the range fields keep their values. That is
            // enough, because GetDatabaseAlarms tests for null before it compares them.
            this.m_DatabaseRegions = null;
            // The calculation runs as the current operation, so the usual polling and EndOperation
            // follow.
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginCalculateInspectionData(this.m_CurrentHandler, machineIDs);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        public override void BeginCalculateFastTrendData(Guid machineID, Guid sliceID)
        {
            this.CheckDBOpened("CalcFastTrendDataOperation");
            // As with the inspection calculation, only the dictionary is dropped before the
            // fast-trend operation starts.
            this.m_DatabaseRegions = null;
            this.m_CurrentOperation = this.CurrentDBControlObject.BeginCalculateFastTrendData(this.m_CurrentHandler, machineID, sliceID);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// The cache is returned only if the user's time interval and the use-interval flag are
        /// unchanged; SetUserSettings can make it stale.
        /// </summary>
        public override Dictionary<Guid, SubEntitiesDO> GetDatabaseAlarms()
        {
            this.CheckDBOpened("GetDatabaseRegionsOperation");
            // All three settings must match. For example, a cache built for times T1 to T2 with
            // the flag on is reloaded once SetUserSettings changes the end to T3, or switches the
            // flag off.
            if(this.m_DatabaseRegions != null && m_DatabaseRegionsTimeFrom == this.m_CurrentHandler.UserSettings.TimeInterval.Begin
               && m_DatabaseRegionsTimeTo == m_CurrentHandler.UserSettings.TimeInterval.End
               && m_UseTimeInterval == m_CurrentHandler.UserSettings.UseTimeIntervalForAlarmsDisplay)
                return this.m_DatabaseRegions;
            // The new dictionary and the three settings it was built for are stored together, so
            // the next call can compare them.
            this.m_DatabaseRegions = this.CurrentDBControlObject.GetDatabaseAlarms(this.m_CurrentHandler);
            m_DatabaseRegionsTimeFrom = m_CurrentHandler.UserSettings.TimeInterval.Begin;
            m_DatabaseRegionsTimeTo = m_CurrentHandler.UserSettings.TimeInterval.End;
            m_UseTimeInterval = m_CurrentHandler.UserSettings.UseTimeIntervalForAlarmsDisplay;
            return this.m_DatabaseRegions;
        }

        public override PointAlarmsDO GetPointAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime TimeTo)
        {
            this.CheckDBOpened("GetPointAlarmsOperation");
            // The point alarm range is passed per call and is not cached.
            return this.CurrentDBControlObject.GetPointAlarms(this.m_CurrentHandler, machineID, pointID, timeFrom, TimeTo);
        }

        /// <summary>
        /// Gets the alarm status for all points. If pointID equals Guid.Empty, all points
        /// belonging to the specified machine will be taken into account, otherwise only
        /// pointID will be investigated.
        /// </summary>
        /// <param name="machineID">The machine ID of the machine whose points' alarms
        ///  should be retrieved.</param>
        /// <param name="pointID">The point ID of the point whose alarm should be retrieved
        /// or Guid.Empty if all of the points for the machine should be taken into account.</param>
        /// <param name="timeFrom">The time from which on the alarm should apply.</param>
        /// <param name="TimeTo">The time until the alarm should apply.</param>
        /// <returns>A mapping from the point ID of a point to an alarm of the point. The alarm
        /// can either be EventStatusTypes.NORMAL,EventStatusTypes.ALARM or 
        /// EventStatusTypes.DANGER.</returns>
        public override Dictionary<Guid, EventStatusTypes> GetOrbitAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime TimeTo)
        {
            this.CheckDBOpened("GetPointAlarmsOperation");
            // This reuses the GetPointAlarmsOperation key, so a not-opened error names the point
            // alarm lookup.
            return this.CurrentDBControlObject.GetOrbitAlarms(this.m_CurrentHandler, machineID, pointID, timeFrom, TimeTo);
        }

        public override DateTime[] GetMinMaxDatesForMeasurementData(Guid[] machineIDs, MachineEventTypes[] eventTypes)
        {
            this.CheckDBOpened("GetMinMaxDatesForMeasurementDataOperation");
            // The machine IDs and event types go through, and the control object returns the dates
            // as an array.
            return this.CurrentDBControlObject.GetMinMaxDatesForMeasurementData(this.m_CurrentHandler, machineIDs, eventTypes);
        }

        /// <summary>
        /// Получает список всех измерений для машины по идентификатору машины. Возвращает данные в виде DO объекта.
        /// </summary>
        /// <param name="machineID">Идентифиатор машины</param>
        /// <returns>Данные для заполнения дерева измерений на UI</returns>
        public override InspectionsListDO GetInspectionsList(Guid machineID)
        {
            this.CheckDBOpened("GetInspectionsListOperation");
            return this.CurrentDBControlObject.GetInspectionsList(this.m_CurrentHandler, machineID);

        }

        public override void DeleteInspection(Guid eventID)
        {
            this.CheckDBOpened("GetInspectionsListOperation");
            // This reuses the GetInspectionsListOperation key even though it deletes an
            // inspection.
            this.CurrentDBControlObject.DeleteInspection(this.m_CurrentHandler, eventID);
        }

        public override void SetInspectionBasic(Guid eventID)
        {
            this.CheckDBOpened("SetInspectionBasicOperation");
            this.CurrentDBControlObject.SetInspectionBasic(this.m_CurrentHandler, eventID);
        }

        public override void SetInspectionComment(Guid eventID, string comment)
        {
            this.CheckDBOpened("SetInspectionBasicOperation");
            // This reuses the SetInspectionBasicOperation key, as GetInspectionMissingData below
            // also does.
            this.CurrentDBControlObject.SetInspectionComment(this.m_CurrentHandler, eventID, comment);
        }

        public override void SetInspectionRecommendation(Guid eventID, InspectionRecommendationDO recomendation)
        {
            this.CheckDBOpened("SetInspectionRecommendationOperation");
            // The remote name spells Recommendation with a double m, while the control object
            // method spells it with one.
            this.CurrentDBControlObject.SetInspectionRecomendation(this.m_CurrentHandler, eventID, recomendation);
        }

        public override void DeleteInspectionRecommendation(Guid eventRecomendationID)
        {
            this.CheckDBOpened("DeleteInspectionRecommendationOperation");
            this.CurrentDBControlObject.DeleteInspectionRecomendation(this.m_CurrentHandler, eventRecomendationID);
        }

        public override InspectionMissingDataDO GetInspectionMissingData(Guid eventID)
        {
            this.CheckDBOpened("SetInspectionBasicOperation");
            return this.CurrentDBControlObject.GetInspectionMissingData(this.m_CurrentHandler, eventID);
        }

        public override Dictionary<Guid, MachineEventParametersValuesDO> GetMachineParamValues(Guid machineID)
        {
            this.CheckDBOpened("GetMachineParametersValuesOperation");
            return this.CurrentDBControlObject.GetMachineParamValues(this.m_CurrentHandler, machineID);
        }

        public override void SetMachineParamValues(Dictionary<Guid, MachineEventParametersValuesDO> values)
        {
            this.CheckDBOpened("SetMachineParametersValuesOperation");
            this.m_DatabaseRegions = null;
            // Although the name has no Begin prefix, this starts the current operation, which the
            // client must end with EndOperation.
            this.m_CurrentOperation = this.CurrentDBControlObject.InitializeSetMachineParamValues(this.m_CurrentHandler, values);

            this.RegisterOperationEvents(this.m_CurrentOperation);

            this.m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// Get Points for Long Signals By Elements
        /// </summary>
        /// <returns></returns>
        public override Dictionary<Guid, Dictionary<Guid, Guid[]>> GetLongSignalPointsForGUI()
        {
            this.CheckDBOpened("GetLongSignalPointsForGUIOperation");
            return this.CurrentDBControlObject.GetLongSignalPointsForGUI(this.m_CurrentHandler);
        }

        /// <summary>
        /// Get Points for APF RunUpCoastDown By Elements
        /// </summary>
        /// <returns></returns>
        public override Dictionary<Guid, Dictionary<Guid, Guid[]>> GetAPFRunUpCoastDownPointsForGUI()
        {
            this.CheckDBOpened("GetAPFRunUpCoastDownPointsForGUIOperation");
            return this.CurrentDBControlObject.GetAPFRunUpCoastDownPointsForGUI(this.m_CurrentHandler);
        }

        public override Dictionary<Guid, List<Guid>> GetORTPointsToDisplay(DateTime timeFrom, DateTime timeTo)
        {
            this.CheckDBOpened("SetMachineParametersValuesOperation");
            // This uses the SetMachineParametersValuesOperation key although it only reads points.
            return this.CurrentDBControlObject.GetORTPointsToDisplay(this.m_CurrentHandler, timeFrom, timeTo);
        }

        public override Dictionary<Guid, List<Guid>> GetLongSignalsToDisplay(DateTime timeFrom, DateTime timeTo)
        {
            this.CheckDBOpened("GetLongSignalsToDisplayOperation");
            return this.CurrentDBControlObject.GetLongSignalsToDisplay(this.m_CurrentHandler, timeFrom, timeTo);
        }

        /// <summary>
        /// The alarm cache is not cleared here; GetDatabaseAlarms compares the settings itself.
        /// </summary>
        public override void SetUserSettings(UserSettingsDO userSettings)
        {
            this.m_CurrentHandler.UserSettings = userSettings;
        }

        public override void SetMachineRegime(List<Guid> eventsToRunning, List<Guid> eventsToStop)
        {
            this.CheckDBOpened("SetMachineRegimeOperation");
            // The events to mark as running and the events to mark as stopped are passed in one
            // call.
            this.CurrentDBControlObject.SetMachineRegime(this.m_CurrentHandler, eventsToRunning, eventsToStop);
        }

        public override void DeleteSynchroData(Guid machineID, Guid tachoPointID)
        {
            this.CheckDBOpened("DeleteSynchroDataOperation");
            this.CurrentDBControlObject.DeleteSynchroData(this.m_CurrentHandler, machineID, tachoPointID);
        }

        public override void GetMinMaxEventTime(out DateTime minEventTime, out DateTime maxEventTime)
        {
            this.CheckDBOpened("GetMinMaxEventTimeOperation");
            // Both outputs are filled by the control object in one call.
            this.CurrentDBControlObject.GetMinMaxEventTime(this.m_CurrentHandler, out minEventTime, out maxEventTime);
        }


        #region APF

        public override Dictionary<DirectionTypes, TrendsAPFDataDO> GetAPFDataForStartStopWays(Guid machineID, Guid pointID,
                                                                                               Guid eventID)
        {
            this.CheckDBOpened("GetAPFDataForStartStopWaysOperation");
            // The APF getters below are keyed by machine, point and event ID and return
            // dictionaries by direction.
            return this.CurrentDBControlObject.GetAPFDataForStartStopWays(this.m_CurrentHandler, machineID, pointID, eventID);
        }

        public override Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>> GetRelBandAPFDataForStartStopWays(Guid machineID, Guid pointID,
                                                                                               Guid eventID)
        {
            this.CheckDBOpened("GetRelBandAPFDataForStartStopWaysOperation");
            return this.CurrentDBControlObject.GetRelBandAPFDataForStartStopWays(this.m_CurrentHandler, machineID, pointID, eventID);
        }

        public override Dictionary<Guid, MachineEventDO> GetEventDatesForAPFStartCoastDown(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetEventDatesForAPFStartCoastDown");
            return this.CurrentDBControlObject.GetEventDatesForAPFStartCoastDown(this.m_CurrentHandler, machineID, pointID);
        }

        public override Dictionary<Guid, MachineEventDO2> GetEventDatesForRelBandAPFStartCoastDown(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetEventDatesForRelBandAPFStartCoastDown");
            return this.CurrentDBControlObject.GetEventDatesForRelBandAPFStartCoastDown(this.m_CurrentHandler, machineID, pointID);
        }
        #endregion

        public override void DeleteMachineEventData(Guid eventID)
        {
            this.CheckDBOpened("DeleteMachineEventDataOperation");
            // The event data is deleted in a direct call, without an operation or a cache reset.
            this.CurrentDBControlObject.DeleteMachineEventData(this.m_CurrentHandler, eventID);
        }

        public override BumpTestDataDO GetBumpTestEvent(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetBumpTestEvent");
            return this.CurrentDBControlObject.GetBumpTestEvent(this.m_CurrentHandler, machineID, pointID);
        }

        public override void SetRotationData(Guid machineID, int pointNumber, Guid eventID, float value, Guid vibroPointID, Guid channelID)
        {
            this.CheckDBOpened("SetRotationData");
            this.m_DatabaseRegions = null;
            // Like SetMachineParamValues, this starts an operation that must be ended with
            // EndOperation, and it drops the alarm dictionary first.
            this.m_CurrentOperation = this.CurrentDBControlObject.InitializeSetRotationData(this.m_CurrentHandler, machineID, pointNumber, eventID, value, vibroPointID, channelID);

            RegisterOperationEvents(m_CurrentOperation);

            m_CurrentOperation.Start(null);
        }

        public override IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<Int32, String>>> GetDiscreteTrendValues()
        {
            this.CheckDBOpened("GetDiscreteTrendValuesOperation");
            // The discrete trend values come back as an interface-typed dictionary from the
            // control object.
            return this.CurrentDBControlObject.GetDiscreteTrendValues(this.m_CurrentHandler);
        }

        public override FastTrendsFamilyDO GetFastTrendsFamily(Guid machineID, Guid sliceID, FamilyInfoCacheItem family)
        {
            this.CheckDBOpened("GetFastTrendsFamilyOperation");
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);
            // The family data object passed in selects what the control object returns.
            return CurrentDBControlObject.GetFastTrendsFamily(m_CurrentHandler, machineID, sliceID, family);
        }

        public override FastTrendsFamilyDO GetFastTrendsChannel(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            this.CheckDBOpened("GetFastTrendsChannelOperation");
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);
            return CurrentDBControlObject.GetFastTrendsChannel(m_CurrentHandler, machineID, pointID, channelSettingID, sliceID);
        }

        public override TrendsFamilyDO GetPointParameters(Guid machineID,
                                                          Guid pointID,
                                                          DirectionTypes directionType,
                                                          NamesPointsShowModes smNamePoint)
        {
            this.CheckDBOpened("GetPointParametersOperation");

            // Each of these getters builds the same parameter object. They differ only in the
            // action type given to the constructor and in the IDs they set before calling
            // GetTrendsFamilyDO.
            GetTrendsFamilyDO_Operation.OperationParametersDO operationParameters
                = new GetTrendsFamilyDO_Operation.OperationParametersDO(GetTrendsFamilyDO_Operation.OperationActionTypes.GetPointParameters);

            operationParameters.MachineID = machineID;
            operationParameters.PointID = pointID;
            operationParameters.DirectionType = directionType;

            // The direction type is set only in this getter; the others leave that field
            // untouched.
            return this.CurrentDBControlObject.GetTrendsFamilyDO(this.m_CurrentHandler, operationParameters);
        }

        public override TrendsFamilyDO GetORTPointParameter(Guid machineID,
                                                            Guid pointID,
                                                            Guid channelSettingID)
        {
            this.CheckDBOpened("GetORTPointParameterOperation");

            GetTrendsFamilyDO_Operation.OperationParametersDO operationParameters
                = new GetTrendsFamilyDO_Operation.OperationParametersDO(GetTrendsFamilyDO_Operation.OperationActionTypes.GetORTPointParameter);

            operationParameters.MachineID = machineID;
            operationParameters.PointID = pointID;
            // The ORT variant sets the channel setting ID instead of a direction.
            operationParameters.ChannelSettingID = channelSettingID;

            return this.CurrentDBControlObject.GetTrendsFamilyDO(this.m_CurrentHandler, operationParameters);
        }

        public override TrendsFamilyDO GetParameter(Guid machineID, Guid pointID)
        {
            this.CheckDBOpened("GetParameterOperation");

            GetTrendsFamilyDO_Operation.OperationParametersDO operationParameters
                = new GetTrendsFamilyDO_Operation.OperationParametersDO(GetTrendsFamilyDO_Operation.OperationActionTypes.GetParameter);

            operationParameters.MachineID = machineID;
            operationParameters.PointID = pointID;

            return this.CurrentDBControlObject.GetTrendsFamilyDO(this.m_CurrentHandler, operationParameters);
        }

        public override TrendsFamilyDO GetRegimeParameters(Guid machineID)
        {
            this.CheckDBOpened("GetRegimeParametersOperation");

            GetTrendsFamilyDO_Operation.OperationParametersDO operationParameters
                = new GetTrendsFamilyDO_Operation.OperationParametersDO(GetTrendsFamilyDO_Operation.OperationActionTypes.GetRegimeParameters);

            operationParameters.MachineID = machineID;

            return this.CurrentDBControlObject.GetTrendsFamilyDO(this.m_CurrentHandler, operationParameters);
        }

        public override TrendsFamilyDO GetMachineFormula(Guid machineID, Guid parameterID)
        {
            this.CheckDBOpened("GetMachineFormulaOperation");

            GetTrendsFamilyDO_Operation.OperationParametersDO operationParameters
                = new GetTrendsFamilyDO_Operation.OperationParametersDO(GetTrendsFamilyDO_Operation.OperationActionTypes.GetMachineFormula);

            operationParameters.MachineID = machineID;
            // The parameter ID picks one machine formula; GetMachineFormulas below sets only the
            // machine ID.
            operationParameters.ParameterID = parameterID;

            return this.CurrentDBControlObject.GetTrendsFamilyDO(this.m_CurrentHandler, operationParameters);
        }

        public override TrendsFamilyDO GetMachineFormulas(Guid machineID)
        {
            this.CheckDBOpened("GetMachineFormulasOperation");

            GetTrendsFamilyDO_Operation.OperationParametersDO operationParameters
                = new GetTrendsFamilyDO_Operation.OperationParametersDO(GetTrendsFamilyDO_Operation.OperationActionTypes.GetMachineFormulas);

            operationParameters.MachineID = machineID;

            return this.CurrentDBControlObject.GetTrendsFamilyDO(this.m_CurrentHandler, operationParameters);
        }

        public override TrendsFamilyDO GetFamilyParameters(Guid machineID, Guid familyID, NamesPointsShowModes smPointName)
        {
            this.CheckDBOpened("GetFamilyParametersOperation");

            GetTrendsFamilyDO_Operation.OperationParametersDO operationParameters
                = new GetTrendsFamilyDO_Operation.OperationParametersDO(GetTrendsFamilyDO_Operation.OperationActionTypes.GetFamilyParameters);

            operationParameters.MachineID = machineID;
            // The family ID is set next to the machine ID for the family query.
            operationParameters.FamilyID = familyID;

            return this.CurrentDBControlObject.GetTrendsFamilyDO(this.m_CurrentHandler, operationParameters);
        }
        #endregion
        #endregion

        #region Locally defined methods for pulling data from the database

        #region Rotary Access

        public override void BeginRTConnect(Guid machineGuid)
        {

            // The RT Begin methods share one shape: open check, a new current operation from the
            // control object, registration, then Start. The client drives the rest with
            // OperationState and EndOperation.
            CheckDBOpened("RTOpName_Connect");

            this.m_CurrentOperation = CurrentDBControlObject.BeginRTConnect(m_CurrentHandler, machineGuid);


            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }


        public override void BeginRTDisconnect()
        {
            CheckDBOpened("RTOpName_Disconnect");

            // The disconnect takes no device ID, only the client handler.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTDisconnect(m_CurrentHandler);


            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }


        public override void BeginRTGetSeanceList(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId)
        {
            CheckDBOpened("RTOpName_GetSeanceList");

            // The alarm dictionary is dropped before the seance list is fetched, as it is for the
            // other seance operations below.
            this.m_DatabaseRegions = null;
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTGetSeanceList(m_CurrentHandler, deviceGuid, programId);


            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// The operation runs synchronously and becomes the current operation; the client still has
        /// to call EndOperation.
        /// </summary>
        public override SeanceDescriptionDO GetExecutingSeance(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId)
        {
            CheckDBOpened("RTOpName_GetExecutingSeanceDescription");

            this.m_DatabaseRegions = null;
            this.m_CurrentOperation = CurrentDBControlObject.BeginGetExecutingSeanceOperation(m_CurrentHandler, programId, deviceGuid);

            RegisterOperationEvents(m_CurrentOperation);
            // ExecuteOperation runs on the calling thread, so the result is ready on return. A
            // result of the wrong type comes back as null.
            this.m_CurrentOperation.ExecuteOperation(null);

            object executingSeance;
            // The boolean from GetResult is ignored, so only the type test below decides whether
            // anything is returned.
            this.m_CurrentOperation.GetResult(out executingSeance);
            return executingSeance as SeanceDescriptionDO;
        }

        public override RTWelnozaTrendsDO GetWelnozaTrendsOperaton(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId, DateTime startTime)
        {
            CheckDBOpened("RTOpName_GetRTTrends");

            this.m_DatabaseRegions = null;
            // Same synchronous pattern as GetExecutingSeance; the variable reused here holds the
            // trends object.
            this.m_CurrentOperation = CurrentDBControlObject.GetWelnozaTrendsOperaton(m_CurrentHandler, programId, deviceGuid, startTime);

            RegisterOperationEvents(m_CurrentOperation);
            this.m_CurrentOperation.ExecuteOperation(null);

            object executingSeance;
            this.m_CurrentOperation.GetResult(out executingSeance);
            return executingSeance as RTWelnozaTrendsDO;
        }

        public override DeviceStateDO GetDeviceState(Guid deviceGuid)
        {
            CheckDBOpened("RTOpName_GetDeviceState");

            // Unlike the neighbouring calls, the device state query leaves the alarm dictionary in
            // place.
            this.m_CurrentOperation = CurrentDBControlObject.GetDeviceStateOperation(m_CurrentHandler, deviceGuid);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.ExecuteOperation(null);

            object deviceState;
            this.m_CurrentOperation.GetResult(out deviceState);
            return deviceState as DeviceStateDO;
        }

        public override DeviceMemoryInfoDO GetDeviceMemoryInfo(Guid deviceGuid)
        {
            CheckDBOpened("RTOpName_GetDeviceMemoryState");

            this.m_DatabaseRegions = null;
            // The memory query is synchronous too, and it must also be ended with EndOperation.
            this.m_CurrentOperation = CurrentDBControlObject.GetDeviceMemoryInfoOperation(m_CurrentHandler, deviceGuid);

            RegisterOperationEvents(m_CurrentOperation);
            this.m_CurrentOperation.ExecuteOperation(null);

            object deviceState;
            this.m_CurrentOperation.GetResult(out deviceState);
            return deviceState as DeviceMemoryInfoDO;
        }

        public override void BeginRTLoadSeanceData(Guid deviceGuid, string seanceID)
        {
            CheckDBOpened("RTOpName_LoadSeanceData");

            this.m_DatabaseRegions = null;
            // The seance is identified by a string ID on the device.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTLoadSeanceData(m_CurrentHandler, deviceGuid, seanceID);


            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRTDeleteSeance(Guid deviceGuid, string seanceID)
        {
            CheckDBOpened("RTOpName_DeleteSeance");

            this.m_DatabaseRegions = null;
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTDeleteSeance(m_CurrentHandler, deviceGuid, seanceID);


            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRTTimeSync()
        {
            CheckDBOpened("RTOpName_TimeSync");

            // The time sync takes no device ID.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTTimeSync(m_CurrentHandler);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRTGetOrbit(Guid deviceGuid, List<ushort> vibroChannels)
        {
            CheckDBOpened("RTOpName_GetOrbitData");
            // The vibration channel list selects which channels the orbit operation reads.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTGetOrbit(m_CurrentHandler, deviceGuid, vibroChannels);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRTGetInspectionFromCurrentSeance(DeviceFileMetaDataDO deviceFileMetaData, List<ushort> vibroChannels)
        {
            CheckDBOpened("RTOpName_GetInspectionFromCurrentSeanceData");

            // The file metadata from the device and the channel list go to the operation together.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTGetInspectionFromCurrentSeance(m_CurrentHandler, deviceFileMetaData, vibroChannels);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }


        public override void BeginRTGetInspection(InspectionsSource inspectionsSource)
        {
            CheckDBOpened("RTOpName_GetInspectionData");

            this.m_DatabaseRegions = null;
            // The inspection source goes to the operation, and the alarm dictionary is dropped
            // first.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTGetInspection(m_CurrentHandler, inspectionsSource);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRTSaveSelectedOrbits(List<OrbitDO> orbitsToSave,System.Guid machineID)
        {
            CheckDBOpened("RTOpName_SaveSelectedOrbitsData");
            // The selected orbits are saved for the given machine through an operation.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTSaveSelectedOrbits(m_CurrentHandler, orbitsToSave, machineID);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRTGetTrend(List<Guid> deviceGuid, Guid nodeID, bool isNodeMachine, List<Guid> wrongPoints)
        {
            CheckDBOpened("RTOpName_GetTrendData");
            // The wrongPoints list passes through to the trend operation unchanged.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTGetTrend(m_CurrentHandler, deviceGuid, nodeID,isNodeMachine, wrongPoints);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        /// <summary>
        /// The trend cache is per client and receives this database's connection on every call.
        /// </summary>
        public override RTTrends GetTrendsForChannel(Guid machineID, Guid elementID, Guid pointID, int channelIndex)
        {
            // There is no open check. When nothing is held, the control object is fetched by the
            // DBName stored on the handler.
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            // GetInstance is keyed by ClientId, so each client has its own cache instance.
            Zenledor.VDESrv.RT.Cache.TrendsCacheRT trendsPoints = Zenledor.VDESrv.RT.Cache.TrendsCacheRT.GetInstance(m_CurrentHandler.ClientId);
            trendsPoints.SetConnection(CurrentDBControlObject.GetDatBConnection(m_CurrentHandler.ClientId));
            return trendsPoints.GetTrendsForChannel(machineID, elementID, pointID, channelIndex);
        }

        public override RTTrends GetTrendsForFamily(Guid machineID, FamilyInfoCacheItem familyInfo)
        {
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            Zenledor.VDESrv.RT.Cache.TrendsCacheRT trendsPoints = Zenledor.VDESrv.RT.Cache.TrendsCacheRT.GetInstance(m_CurrentHandler.ClientId);
            trendsPoints.SetConnection(CurrentDBControlObject.GetDatBConnection(m_CurrentHandler.ClientId));
            return trendsPoints.GetTrendsForFamily(machineID, familyInfo);
        }

        public override List<FamilyInfoCacheItem> GetFamilies(Guid machineID)
        {
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            Zenledor.VDESrv.RT.Cache.TrendsCacheRT trendsPoints = Zenledor.VDESrv.RT.Cache.TrendsCacheRT.GetInstance(m_CurrentHandler.ClientId);
            trendsPoints.SetConnection(CurrentDBControlObject.GetDatBConnection(m_CurrentHandler.ClientId));

            // The reference table is set after the connection and before GetFamilies reads the
            // families.
            trendsPoints.SetRefTable(this.CurrentDBControlObject.ReferenseTable);
            return trendsPoints.GetFamilies(machineID);
        }

        public override IEnumerable<TrendsFamilyDO> GetFamilyMetaDataFor(Guid machineId)
        {
            // Unlike the cache-based family getters, this one requires the database to be open.
            CheckDBOpened("RTOpName_GetFamilyMetaData");

            return this.CurrentDBControlObject.GetFamilyMetaDataFor(this.m_CurrentHandler, machineId);
        }

        public override bool GetAllowSaveTrendsForMachine(Guid machineID)
        {
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            Zenledor.VDESrv.RT.Cache.TrendsCacheRT trendsCache = Zenledor.VDESrv.RT.Cache.TrendsCacheRT.GetInstance(m_CurrentHandler.ClientId);

            trendsCache.SetConnection(CurrentDBControlObject.GetDatBConnection(m_CurrentHandler.ClientId));
            // The cache decides from the connection set just above whether families may be saved.
            return trendsCache.AllowGetDatabaseFamilies(machineID);
        }

        public override bool GetExistsFullTrendsForMachine(Guid machineID)
        {
            // No connection or control object is set before this query. It reads from the client's
            // cache instance as it stands.
            Zenledor.VDESrv.RT.Cache.TrendsCacheRT trendsPoints = Zenledor.VDESrv.RT.Cache.TrendsCacheRT.GetInstance(m_CurrentHandler.ClientId);
            return trendsPoints.ExistFullTrendsForMachine(machineID);
        }

        public override bool GetExistsTrendsForMachine(Guid machineID)
        {
            Zenledor.VDESrv.RT.Cache.TrendsCacheRT trendsPoints = Zenledor.VDESrv.RT.Cache.TrendsCacheRT.GetInstance(m_CurrentHandler.ClientId);
            return trendsPoints.ExistTrendsForMachine(machineID);
        }

        public override void DisposeRtCache()
        {
            // The client's cache instance is disposed by ClientId. A later GetInstance for the
            // same ID is used by the trend methods above.
            Zenledor.VDESrv.RT.Cache.TrendsCacheRT.DisposeInstance(m_CurrentHandler.ClientId);
        }

        /// <summary>
        /// Reading clears the flag, so each change is reported to the client once.
        /// </summary>
        public override bool DataChanged()
        {
            bool result = this.m_CurrentHandler.DataChanged;
            this.m_CurrentHandler.DataChanged = false;
            return result;
        }

        public override bool StructChanged()
        {
            // The struct flag is read and cleared the same way, and BeginOpenDB also clears it.
            bool result = this.m_CurrentHandler.StructChanged;
            this.m_CurrentHandler.StructChanged = false;
            return result;
        }

        public override void SaveTrendToFile(Guid machineID, Guid elementID, DateTime fromTime, DateTime toTime)
        {
            // As in the trend cache methods, the control object is fetched by the handler's DBName
            // when none is held.
            if(CurrentDBControlObject == null)
                CurrentDBControlObject = m_Dispatcher.GetDataObject(m_CurrentHandler, m_CurrentHandler.DBName);

            // A true result means files were written, and the success is logged.
            if(CurrentDBControlObject.SaveTrendToFile(m_CurrentHandler, machineID, elementID, fromTime, toTime))
            {
                VDSrvException ex = new VDSrvException(m_CurrentHandler.ClientName, CurrentDBControlObject.DBName,
                    ResourceLoaderStr.GetString("SaveTrendsCacheDataToFilesName"), MessageType.Information, -1,
                    ResourceLoaderStr.GetString("SaveTrendsCacheDataToFilesName")/*op*/, ResourceLoaderStr.GetString("SaveTrendsCacheDataToFilesMessage")/*act*/, "", "",
                    ReportType.Successfull, DetailType.Full);
                // Report is called here with only the exception, unlike the error paths, which
                // also pass the client and database names.
                VDException.Report(ex);
            }
        }
        public override SortedDictionary<Guid, ParamsED_DO> RTGetParamsEDData()
        {
            CheckDBOpened("RTOpName_WorkSession");
            // The four work-session methods here share the RTOpName_WorkSession key.
            return this.CurrentDBControlObject.GetParamsEDData(this.m_CurrentHandler);
        }

        public override List<int> TryInitializeRTCommands(List<QueryParameterShellDO> dataForCommands, bool canInitializeSeparatly)
        {
            CheckDBOpened("RTOpName_WorkSession");
            // The canInitializeSeparatly flag passes through, and a list of ints comes back.
            return this.CurrentDBControlObject.TryInitializeRTCommands(this.m_CurrentHandler, dataForCommands, canInitializeSeparatly);
        }

        public override void AddShaftCLFilterEDForPoint(Guid deviceGuid, List<ShaftCLChannelIndexes> indexes)
        {
            CheckDBOpened("RTOpName_WorkSession");
            this.CurrentDBControlObject.AddShaftCLFilterEDForPoint(this.m_CurrentHandler, deviceGuid, indexes);
        }

        public override void ClearShaftCLFilterED()
        {
            CheckDBOpened("RTOpName_WorkSession");
            this.CurrentDBControlObject.ClearShaftCLFilterED(this.m_CurrentHandler);
        }

        public override void BeginRTStartSeance()
        {
            CheckDBOpened("RTOpName_StartSeance");

            // Starting and stopping a seance both run as current operations.
            this.m_CurrentOperation = CurrentDBControlObject.BeginRTStartSeance(m_CurrentHandler);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginRTStopSeance()
        {
            CheckDBOpened("RTOpName_StopSeance");

            this.m_CurrentOperation = CurrentDBControlObject.BeginRTStopSeance(m_CurrentHandler);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override bool ActivateServerDispatcher()
        {
            CheckDBOpened("RTOpName_ActivateServerDispatcher");

            // The activation result comes straight from the control object.
            return this.CurrentDBControlObject.ActivateServerDispatcher(this.m_CurrentHandler);
        }

        public override bool DeActivateServerDispatcher()
        {
            CheckDBOpened("RTOpName_DeActivateServerDispatcher");

            return this.CurrentDBControlObject.DeActivateServerDispatcher(this.m_CurrentHandler);
        }

        public override IEnumerable<Guid> GetMissingOperationKeysFor(IEnumerable<Guid> operationKeysToTest)
        {
            CheckDBOpened("RTOpName_GetMissingOperationKeysFor");

            // The keys are passed as an IEnumerable and the missing ones come back the same way.
            return this.CurrentDBControlObject.GetMissingOperationKeysFor(this.m_CurrentHandler, operationKeysToTest);
        }

        public override PeriodicCommandDO.PeriodicResultDO GetResultForPeriodicOperation(Guid operationID)
        {
            CheckDBOpened("RTOpName_GetResultForPeriodicOperation");
            return this.CurrentDBControlObject.GetResultForPeriodicOperation(this.m_CurrentHandler, operationID);
        }

        public override Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> GetResultsForPeriodicOperations(IEnumerable<Guid> operationIDs)
        {
            CheckDBOpened("RTOpName_GetResultsForPeriodicOperations");
            // The results come back keyed by operation ID.
            return this.CurrentDBControlObject.GetResultsForPeriodicOperations(this.m_CurrentHandler, operationIDs);
        }

        public override bool InsertPeriodicCommandDO(PeriodicCommandDO command)
        {
            CheckDBOpened("RTOpName_InsertPeriodicCommandDO");
            // The boolean from the insert goes back to the client unchanged.
            return this.CurrentDBControlObject.InsertPeriodicCommandDO(this.m_CurrentHandler, command);
        }

        public override void ResetServerDispatcher()
        {
            CheckDBOpened("RTOpName_ResetServerDispatcher");
            // The reset is a direct call, not an operation.
            this.CurrentDBControlObject.ResetServerDispatcher(this.m_CurrentHandler);
        }
        #endregion

        #region Export/Import
        public override void ExportInspectionsDataToFile(Guid[] machines, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
                                               DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportInspectionsDataToFile");

            // Every export and import below becomes the current operation and is started at once,
            // so the usual polling and EndOperation follow.
            this.m_CurrentOperation
                = this.CurrentDBControlObject.ExportInspectionsDataToFile(this.m_CurrentHandler, machines, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ImportInspectionsDataToDB(bool isHaveManualData, int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportInspectionsDataToDB");

            // Only this import takes the manual-data flag from the caller.
            this.m_CurrentOperation
                = this.CurrentDBControlObject.ImportInspectionsDataToDB(this.m_CurrentHandler, isHaveManualData, filesCount, inspectionsSource);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ExportORTPointsDataToFile(Guid shopID, Guid machineID, Guid[] ortPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
                                               DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportORTPointsDataToFile");

            this.m_CurrentOperation
                = this.CurrentDBControlObject.ExportORTPointsDataToFile(this.m_CurrentHandler, shopID, machineID, ortPointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ImportORTPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportORTPointsDataToDB");

            // The ORT, bump test, APF and long signal imports all pass false for that flag.
            this.m_CurrentOperation
                = this.CurrentDBControlObject.ImportORTPointsDataToDB(this.m_CurrentHandler, false, filesCount, inspectionsSource);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ExportBumpTestPointsDataToFile(Guid shopID, Guid machineID, Guid[] bumpTestPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
                                              DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportBumpTestPointsDataToFile");

            this.m_CurrentOperation
                = this.CurrentDBControlObject.ExportBumpTestPointsDataToFile(this.m_CurrentHandler, shopID, machineID, bumpTestPointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ImportBumpTestPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportBumpTestPointsDataToDB");

            this.m_CurrentOperation
                = this.CurrentDBControlObject.ImportBumpTestPointsDataToDB(this.m_CurrentHandler, false, filesCount, inspectionsSource);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }
        // Export for APF RunUpCoastDown Points
        public override void ExportAPFRunUpCoastDownPointsDataToFile(Guid shopID, Guid machineID, Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
           DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportAPFRunUpCoastDownPointsDataToFile");

            this.m_CurrentOperation
                = this.CurrentDBControlObject.ExportAPFRunUpCoastDownPointsDataToFile(this.m_CurrentHandler, shopID, machineID, pointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        //Import for APF RunUpCoastDown Points

        public override void ImportAPFRunUpCoastDownPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportAPFRunUpCoastDownPointsDataToDB");

            this.m_CurrentOperation
                = this.CurrentDBControlObject.ImportAPFRunUpCoastDownPointsDataToDB(this.m_CurrentHandler, false, filesCount, inspectionsSource);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ExportLongSignalPointsDataToFile(Guid shopID, Guid machineID, Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
                                               DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination)
        {
            CheckDBOpened("ExportLongSignalPointsDataToFile");

            this.m_CurrentOperation
                = this.CurrentDBControlObject.ExportLongSignalPointsDataToFile(this.m_CurrentHandler, shopID, machineID, pointIDs, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ImportLongSignalPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            CheckDBOpened("ImportLongSignalPointsDataToDB");

            this.m_CurrentOperation
                = this.CurrentDBControlObject.ImportLongSignalPointsDataToDB(this.m_CurrentHandler, false, filesCount, inspectionsSource);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void ImportDiagRep(int fileCount)
        {
            CheckDBOpened("ImportDiagRepName");


            // The diagnostic report import uses an Initialize call but is started the same way.
            this.m_CurrentOperation
                = this.CurrentDBControlObject.InitializeImportDiagRep(this.m_CurrentHandler, fileCount);

            this.RegisterOperationEvents(this.m_CurrentOperation);
            this.m_CurrentOperation.Start(null);
        }

        public override void BeginGetDiagRep(DiagRepFilterDO filter)
        {
            CheckDBOpened("GetDiagRep");

            // The filter is given to the report operation, whose output is read through
            // GetOperationResult.
            this.m_CurrentOperation
                = this.CurrentDBControlObject.InitializeGetDiagRep(this.m_CurrentHandler, filter);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        // Regular Report
        public override void BeginGetInspectionReport(InspRep_FilterDO filter)
        {
            CheckDBOpened("GetInspRepOperation");

            // The declared filter type is InspRep_FilterDO. GetParameterTypeFullNamesForMethod
            // reports the extended type for this method.
            this.m_CurrentOperation
                = this.CurrentDBControlObject.InitializeGetInspectionReport(this.m_CurrentHandler, filter);

            RegisterOperationEvents(m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        #endregion

        #region "OPC_HDA"(, но может быть и ОРС_DA, ОРС_AE)

        public override void ReadRaw(ref long[] startTime, ref long[] endTime, int numValues, /*matrix*/int startBound, int endBound,
                                    StructNodeID[] nodeIDs, out OpcHDAItem[] itemValues, out uint[] errors)
        {
            CheckDBOpened("SyncReadRaw");
            // startTime and endTime are ref parameters, so the control object can change the
            // requested range and the caller sees the new values.
            this.CurrentDBControlObject.ReadRaw(this.m_CurrentHandler, ref startTime, ref endTime, numValues, startBound, endBound,
                                                nodeIDs, out itemValues, out errors);
        }

        public override void ReadAtTime(long[] timeStamps, /*matrix*/StructNodeID[] nodeIDs, out OpcHDAItem[] itemValues, out uint[] errors)
        {
            CheckDBOpened("ReadAtTime");
            // The values and the per-item errors come back through out arrays, one call for all
            // nodes.
            this.CurrentDBControlObject.ReadAtTime(this.m_CurrentHandler, timeStamps, nodeIDs, out itemValues, out errors);
        }

        public override void ReadAttribute(ref long startTime, ref long endTime, /*OpcNodeId*/StructNodeID nodeID, uint[] attributeIDs,
                                            out OPCHDA_ATTRIBUTE[] attributeValues, out uint[] errors)
        {
            CheckDBOpened("ReadAttribute");
            // The attribute read also takes the time range by ref, for a single node.
            this.CurrentDBControlObject.ReadAttribute(this.m_CurrentHandler, ref startTime, ref endTime, nodeID, attributeIDs,
                                                      out attributeValues, out errors);
        }

        #endregion


        #region Export/import Data
        public override void BeginExportDBStructure(ExportDBStructMode configuration)
        {
            this.CheckDBOpened("ExportDBStructureOperation");
            // The structure export is an operation started at once; the configuration value says
            // what to export.
            m_CurrentOperation = this.CurrentDBControlObject.InitializeExportDBStruct(this.m_CurrentHandler, configuration);
            RegisterOperationEvents(this.m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override void BeginImportDBStructure(ImportDBStructMode configuration)
        {
            CheckDBOpened("ImportDBStructureOperation");
            // The import works the same way with its own mode value.
            m_CurrentOperation = this.CurrentDBControlObject.InitializeImportDBStruct(this.m_CurrentHandler, configuration);
            RegisterOperationEvents(this.m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        public override bool IsDBEmpty()
        {
            CheckDBOpened("IsDBEmpty");
            // The emptiness test is a direct call with no operation.
            return CurrentDBControlObject.IsDBEmpty(m_CurrentHandler);
        }

        public override void BeginImportASTD2BBFile(int filesCount)
        {
            // This reuses the ImportDBStructureOperation key, so a not-opened error names the
            // structure import.
            CheckDBOpened("ImportDBStructureOperation");
            m_CurrentOperation = this.CurrentDBControlObject.InitializeImportASTD2BBFile(this.m_CurrentHandler, filesCount);
            RegisterOperationEvents(this.m_CurrentOperation);
            m_CurrentOperation.Start(null);

        }

        public override void ImportFiles(int filesCount, bool importInspections, bool importFastTrends, bool importDiagReports)
        {
            CheckDBOpened("ImportFilesOperation");
            // The three flags choose which kinds of data the file import takes, and the file count
            // goes to the operation.
            m_CurrentOperation = this.CurrentDBControlObject.InitializeImportFiles(this.m_CurrentHandler, filesCount, importInspections, importFastTrends, importDiagReports);
            RegisterOperationEvents(this.m_CurrentOperation);
            m_CurrentOperation.Start(null);
        }

        #endregion

        #region Shaft Central Line
        public override ShaftCentralLineDO[] GetArcTrendsShaftCL(ShaftCLFilterDO[] filter)
        {
            CheckDBOpened("GetArcTrendsShaftCLOperation");
            // The three shaft central line getters take filter arrays and return result arrays.
            // They differ only in the data source.
            return this.CurrentDBControlObject.GetArcTrendsShaftCL(this.m_CurrentHandler, filter);
        }

        public override ShaftCentralLineDO[] GetFastTrendsShaftCL(ShaftCLFilterDO[] filter)
        {
            CheckDBOpened("GetFastTrendsShaftCLOperation");
            return this.CurrentDBControlObject.GetFastTrendsShaftCL(this.m_CurrentHandler, filter);
        }

        public override ShaftCentralLineDO[] GetStopWaysShaftCL(ShaftCLFilterDO[] filter)
        {
            CheckDBOpened("GetStopWaysShaftCLOperation");
            return this.CurrentDBControlObject.GetStopWaysShaftCL(this.m_CurrentHandler, filter);
        }
        #endregion

        #region SQL Server Operations (for Memory Optimazation)

        public override void GetServerMemory(out ulong sqlServerMaxMemory, out ulong sqlServerUsedMemory, out ulong systemTotalMemory, out ulong systemFreeMemory)
        {
            // There is no database check. The SQL Server methods take only the client handler and
            // do not need an open database.
            SqlServerOperations.GetServerMemory(this.m_CurrentHandler, out sqlServerMaxMemory, out sqlServerUsedMemory, out systemTotalMemory, out systemFreeMemory);
        }

        public override void SetSqlServerMaxMemory(uint maxMemory)
        {
            // The new maximum memory value is passed as given.
            SqlServerOperations.SetMaxMemory(this.m_CurrentHandler, maxMemory);
        }

        public override string GetSQLServerVersion()
        {
            // The version string comes back from SqlServerOperations for this client's handler.
            return SqlServerOperations.GetProductVersion(this.m_CurrentHandler);
        }

        #endregion
        #endregion



        /// <summary>
        /// BeginGetInspectionReport reports the extended filter type in place of its declared one.
        /// </summary>
        public override string[] GetParameterTypeFullNamesForMethod(string methodName, int parametersCount)
        {
            // The base lookup does the reflection work. This method only changes the result for
            // one case.
            string[] retStrings = _GetParameterBaseTypeFullNamesForMethod(methodName, parametersCount);

            // With no match the null goes straight back, so no special case is applied.
            if(retStrings == null)
                return null;

            // Example: ("BeginGetInspectionReport", 1) first resolves to the declared filter type,
            // and slot 0 is then replaced with the extended type's full name.
            if(methodName.Equals("BeginGetInspectionReport") && parametersCount.Equals(1))
            {
                retStrings[0] = typeof(InspRep_FilterDO_Extended).FullName;
            }

            return retStrings;
        }

        /// <summary>
        /// Returns the first public overload with the given name and parameter count, or null when
        /// none exists or the count is negative.
        /// </summary>
        private string[] _GetParameterBaseTypeFullNamesForMethod(string methodName, int parametersCount)
        {
            // A negative count cannot match any method, so the reflection scan is skipped.
            if(parametersCount < 0)
            {
                return null;
            }

            // GetMethods lists the public methods of the runtime type, inherited ones included, in
            // no guaranteed order. With two overloads of the same parameter count, which one is
            // reported is not fixed.
            System.Reflection.MethodInfo[] arrMethodInfo = this.GetType().GetMethods();
            System.Reflection.ParameterInfo[] arrParametersInfo = null;
            bool bFound = false;
            foreach(System.Reflection.MethodInfo mi in arrMethodInfo)
            {
                if(mi.Name.Equals(methodName))
                {
                    arrParametersInfo = mi.GetParameters();
                    if(arrParametersInfo != null)
                    {
                        // The first method with a matching name and count ends the loop, and
                        // arrParametersInfo keeps its parameters.
                        if(arrParametersInfo.Length.Equals(parametersCount))
                        {
                            bFound = true;
                            break;
                        }
                    }
                }
            }
            // bFound separates a real match from arrParametersInfo left over from a name match
            // with the wrong count.
            if(!bFound)
            {
                return null;
            }

            string[] retStrings = new string[arrParametersInfo.Length];
            for(int i = 0; i < arrParametersInfo.Length; i++)
            {
                // FullName of an out or ref parameter type ends in "&". Reading ReadRaw this way
                // gives "System.Int64[]&" for startTime.
                retStrings[i] = arrParametersInfo[i].ParameterType.FullName;
            }

            return retStrings;
        }


        public override bool CheckCurrentDbSqlProperties()
        {
            CheckDBOpened("OpCheckDbSqlProperties");
            // The check runs against the open database only.
            return this.CurrentDBControlObject.CheckCurrentDbSqlProperties(this.m_CurrentHandler);
        }

        public override void RepairCurrentDbSqlProperties()
        {
            CheckDBOpened("OpRepairDbProperties");
            // The repair is a direct call with no operation to end.
            this.CurrentDBControlObject.RepairCurrentDbSqlProperties(this.m_CurrentHandler);
        }
    }
}
