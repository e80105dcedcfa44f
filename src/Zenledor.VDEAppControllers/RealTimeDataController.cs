/*
 * Runs real-time work with measuring devices through a remote work-mode object taken from the
 * connection controller. User operations such as connect, seances, orbits, trends, inspections and
 * time sync are wrapped in descriptors and queued to one worker thread. The caller blocks in a
 * modal progress dialog, or on a wait handle when there is no dialog owner, until the worker
 * finishes. A Threading.Timer polls device readings, publishes them through DevicesParamsEDChanged
 * and drives the periodic client-server dispatcher; when a poll fails it stops itself and raises
 * PollParamsEDErrorOccured. Every call into the remote object is serialized by one lock. A shared
 * "shown" event makes workers wait for a dialog to open before they close it.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Configuration;
using System.Globalization;
using System.Collections;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.ASTDMessages;

namespace Zenledor.VDEAppControllers
{
    // Класс контроллера для работы с данными измерений работаюших станков
    // real time data controller
    public class RealTimeDataController : IClientServerPeriodicOperationsProvider, IRealTimeVisualizer, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Guards m_CurrentState through the CurrentState property. ServerDisconnected and
        /// ServerConnected hold it for their whole body, so stopping or restarting the worker and
        /// swapping m_WorkMode happen as one step with respect to state reads.
        /// </summary>
        private readonly object m_lockState = new object();

        /// <summary>
        /// A due time of zero means the first poll runs as soon as BeginParamsEDPolling creates the
        /// timer.
        /// </summary>
        private const int m_ParamsEDDueTime = 0;
        /// <summary>
        /// Poll period in milliseconds. InitializePollingTime can replace the default of 2000 from
        /// app settings before any timer is created.
        /// </summary>
        private int m_ParamsEDPollingTime = 2000;

        VDEConnectionController m_ConnController;

        /// <summary>
        /// Operations check these two states to refuse connecting twice or acting while
        /// disconnected.
        /// </summary>
        enum RealtimeTimeModeStates
        {
            Disconnected, Connected
        }

        RealtimeTimeModeStates m_CurrentState = RealtimeTimeModeStates.Disconnected;

        /// <summary>
        /// Every server call goes through this remote object. ServerConnected replaces it, and
        /// ServerDisconnected and Dispose set it to null.
        /// </summary>
        IRealTimeWorkMode m_WorkMode;

        /// <summary>
        /// Environment.TickCount when polling last began; WorkWithEDData measures the start-up
        /// grace period from it.
        /// </summary>
        int m_ParamsEDStartTime;
        System.Threading.Timer m_ParamsEDPollingTimer;

        /// <summary>
        /// Runs the *_Operation methods on its own thread, off the caller's thread; the constructor
        /// starts it.
        /// </summary>
        readonly OperationProcessor m_OperationProcessor = new OperationProcessor();

        // Код локалізації та регіональних настройок
        readonly CultureInfo m_CultureInfo;
        /// <summary>
        /// Captured on the constructing thread; DoParamsEDPoll applies them to the timer's pool
        /// thread so that resource strings match the UI.
        /// </summary>
        readonly CultureInfo m_UICultureInfo;

        // Progress form
        ProgressForm m_ProgressForm;
        ProgressFormMarquee m_ProgressFormMarquee;

        /// <summary>
        /// Taken from the connection controller. When it is null, no progress forms are created and
        /// callers simply block until the worker finishes.
        /// </summary>
        IWin32Window m_DialogOwner;

        /// <summary>
        /// Set by the Shown handlers of both progress forms and reset before each dialog. Worker
        /// threads wait on it so they never mark a dialog closable before it is open.
        /// </summary>
        EventWaitHandle m_ShownEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Set when the user cancels in the progress form and reset before each dialog. Most Do*
        /// methods pass it to WaitOperation so that a pending server result can be abandoned.
        /// </summary>
        EventWaitHandle m_CancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        // Last External Exception
        Exception m_LastException;

        /// <summary>
        /// Becomes true the first time a poll returns a non-null device reading. Until then an
        /// empty result gets a grace period, and GetRTWelnozaTrends returns null. It is cleared
        /// whenever polling stops.
        /// </summary>
        bool m_ParamsEDPolled;

        /// <summary>
        /// Held for the whole timer callback, so two poll callbacks never run at once.
        /// </summary>
        readonly object m_lockerED = new object();
        /// <summary>
        /// Serializes calls into m_WorkMode from the UI thread, the operation worker, the
        /// save-trends thread and the polling timer.
        /// </summary>
        readonly object m_lockerCallServer = new object();
        /// <summary>
        /// Held by the ExecuteOperation variants, so only one queued operation and its progress
        /// dialog are in flight per controller.
        /// </summary>
        readonly object m_lockerAsync = new object();

        /// <summary>
        /// Built in the constructor with this controller as its provider. The polling callback
        /// activates it on each tick and lets it talk to the server.
        /// </summary>
        readonly RealTimeClientDispatcher m_RealTimeClientDispatcher;

        #endregion

        #region Public events

        // событие изменения данных
        // event to notify changing devices data
        public event EventHandler<DevicesParamsEDArgs> DevicesParamsEDChanged;

        /// <summary>
        /// Raised on the timer thread after polling has already been stopped. Polling resumes only
        /// when Connect_Operation calls BeginParamsEDPolling again.
        /// </summary>
        public event EventHandler<ParamsEDErrorArgs> PollParamsEDErrorOccured;

        #endregion

        #region Nested classes
        /// <summary>
        /// Bundles SaveTrendToFile's arguments into one object, because Thread.Start hands
        /// ThreadSaveTrendsToFile a single object.
        /// </summary>
        class SaveTrendsParams
        {
            Guid m_MachineID;
            Guid m_ElementID;
            DateTime m_FromTime;
            DateTime m_ToTime;
            public Guid MachineID
            {
                get { return m_MachineID; }
                set { m_MachineID = value; }
            }
            public Guid ElementID
            {
                get { return m_ElementID; }
                set { m_ElementID = value; }
            }
            public DateTime FromTime
            {
                get { return m_FromTime; }
                set { m_FromTime = value; }
            }
            public DateTime ToTime
            {
                get { return m_ToTime; }
                set { m_ToTime = value; }
            }
        }

        // класс для параметров событий
        public class DevicesParamsEDArgs : EventArgs
        {
            /// <summary>
            /// Keeps the very dictionary instance that WorkWithEDData received from the server.
            /// </summary>
            readonly SortedDictionary<Guid, ParamsED_DO> m_DevicesParamsED;
            public DevicesParamsEDArgs(SortedDictionary<Guid, ParamsED_DO> devicesParams)
            {
                m_DevicesParamsED = devicesParams;
            }
            public SortedDictionary<Guid, ParamsED_DO> DevicesParamsED
            {
                get { return m_DevicesParamsED; }
            }
        }

        /// <summary>
        /// Carries the exception that stopped polling to PollParamsEDErrorOccured subscribers.
        /// </summary>
        public class ParamsEDErrorArgs : EventArgs
        {
            readonly Exception m_ex;
            public ParamsEDErrorArgs(Exception ex)
            {
                m_ex = ex;
            }
            public Exception Error
            {
                get { return m_ex; }
            }
        }

        /// <summary>
        /// One queued operation: the delegate and its input, plus the result and output that the
        /// worker writes and the caller reads after m_Proceed is set.
        /// </summary>
        class OperationDescriptor
        {
            public readonly OperationDelegate m_Del;
            public readonly string m_Name;
            public readonly IRealTimeVisualizer m_Visualizer;

            public enum ResultTypes
            {
                Successed,
                Failed,
                Canceled
            }

            /// <summary>
            /// Set either by ProcessorThread after the delegate returns or by ClearQueue when the
            /// operation is dropped. The caller blocks on it in ExecuteOperation.
            /// </summary>
            public readonly EventWaitHandle m_Proceed = new EventWaitHandle(false, EventResetMode.ManualReset);

            public ResultTypes m_Result;
            /// <summary>
            /// Arguments in the order the matching *_Operation method casts them; for GetSeanceList
            /// that is the device Guid, then the program id.
            /// </summary>
            public readonly object[] m_InputData;
            /// <summary>
            /// Holds the delegate's output, or the caught exception when m_Result is Failed.
            /// </summary>
            public object m_OutputData;

            public OperationDescriptor(OperationDelegate del, string name, IRealTimeVisualizer visualizer, params object[] inputData)
            {
                m_Del = del;
                m_Name = name;
                m_Visualizer = visualizer;
                m_InputData = inputData;
            }
        }

        /// <summary>
        /// Drains a FIFO queue of descriptors on one worker thread. Start and Stop can be repeated,
        /// because a stopped thread is replaced and Stop leaves both events reset.
        /// </summary>
        class OperationProcessor : IDisposable
        {
            readonly Queue m_Queue = new Queue();
            readonly object m_lockQueue = new object();
            Thread m_ProcessorThread;
            readonly EventWaitHandle m_NewTask = new EventWaitHandle(false, EventResetMode.ManualReset);
            readonly EventWaitHandle m_Stop = new EventWaitHandle(false, EventResetMode.ManualReset);


            /// <summary>
            /// Copies the creating thread's cultures, so the worker loads resources and formats
            /// values the same way.
            /// </summary>
            public OperationProcessor()
            {
                m_ProcessorThread = new Thread(ProcessorThread);
                m_ProcessorThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                m_ProcessorThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                m_ProcessorThread.Name = "RealTimeDataController";
            }

            /// <summary>
            /// A Thread object cannot be started twice. Once the old thread has stopped, a new one
            /// with the same cultures and name takes its place; an unstarted thread is started as
            /// it is.
            /// </summary>
            public void Start()
            {
                if ((m_ProcessorThread.ThreadState & ThreadState.Stopped) != 0)
                {
                    Thread thread = new Thread(ProcessorThread);
                    thread.CurrentCulture = m_ProcessorThread.CurrentCulture;
                    thread.CurrentUICulture = m_ProcessorThread.CurrentUICulture;
                    thread.Name = m_ProcessorThread.Name;
                    m_ProcessorThread = thread;
                }
                m_ProcessorThread.Start();
            }

            /// <summary>
            /// The worker only looks at m_Stop when the queue is empty, so operations already
            /// queued still run before Join returns. Anything left afterwards is marked Canceled
            /// and its caller is released. Both events are then reset so that a later Start begins
            /// clean.
            /// </summary>
            public void Stop()
            {
                m_Stop.Set();
                m_ProcessorThread.Join();
                ClearQueue();
                m_NewTask.Reset();
                m_Stop.Reset();
            }

            /// <summary>
            /// Accepts only a non-null descriptor, and only while the worker thread is alive. A
            /// false return makes ExecuteOperation return false without showing a dialog.
            /// </summary>
            public bool AddOperation(OperationDescriptor data)
            {
                if (data != null)
                {
                    lock (m_lockQueue)
                    {
                        if (m_ProcessorThread.IsAlive)
                        {
                            m_Queue.Enqueue(data);
                            m_NewTask.Set();
                            return true;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Wakes each waiting caller with a Canceled result, so ExecuteOperation returns false
            /// instead of blocking on m_Proceed for ever.
            /// </summary>
            void ClearQueue()
            {
                lock (m_lockQueue)
                {
                    foreach (OperationDescriptor desc in m_Queue)
                    {
                        desc.m_Result = OperationDescriptor.ResultTypes.Canceled;
                        desc.m_Proceed.Set();
                    }
                    m_Queue.Clear();
                }
            }

            /// <summary>
            /// For each descriptor the worker waits for its dialog, runs the delegate, closes the
            /// dialog and releases the caller. The loop ends only when GetNextOperation reports a
            /// stop.
            /// </summary>
            void ProcessorThread()
            {
                OperationDescriptor desc;
                while (GetNextOperation(out desc))
                {
                    if (desc.m_Visualizer != null)
                    {
                        // The operation waits until the progress dialog has been shown. Otherwise
                        // CloseVisualizer could mark the dialog CanClose before ShowDialog opens
                        // it, and the dialog would stay open.
                        desc.m_Visualizer.WaitForShowVisualizer();
                    }

                    try
                    {
                        // A false return from the delegate is recorded as Canceled, not Failed, so
                        // refused-state operations look like a user cancel to the caller.
                        desc.m_Result = desc.m_Del(desc.m_InputData, out desc.m_OutputData) ? OperationDescriptor.ResultTypes.Successed : OperationDescriptor.ResultTypes.Canceled;
                    }
                    catch (Exception ex)
                    {
                        desc.m_Result = OperationDescriptor.ResultTypes.Failed;
                        desc.m_OutputData = ex;
                    }

                    if (desc.m_Visualizer != null)
                    {
                        // The caller sits inside ShowDialog until this runs; it starts waiting on
                        // m_Proceed only after the dialog closes, and m_Proceed is set next.
                        desc.m_Visualizer.CloseVisualizer();
                    }

                    desc.m_Proceed.Set();
                }
            }

            /// <summary>
            /// Returns true with the next descriptor whenever the queue has one. Otherwise it waits
            /// for m_NewTask (index 0, so it loops) or m_Stop (index 1, so it returns false).
            /// </summary>
            bool GetNextOperation(out OperationDescriptor data)
            {
                data = null;

                int index;
                WaitHandle[] events;
                do
                {
                    lock (m_lockQueue)
                    {
                        if (m_Queue.Count > 0)
                        {
                            data = m_Queue.Dequeue() as OperationDescriptor;
                            return true;
                        }

                        // The reset happens inside the queue lock, so an Enqueue plus Set from
                        // AddOperation cannot slip between the empty check and the reset and be
                        // lost.
                        m_NewTask.Reset();
                    }

                    events = new WaitHandle[] { m_NewTask, m_Stop };
                    index = WaitHandle.WaitAny(events);
                }
                while (index == 0);

                return false;
            }

            /// <summary>
            /// The controller calls Stop before this, so the worker no longer waits on the handles
            /// being closed.
            /// </summary>
            public void Dispose()
            {
                m_NewTask.Close();
                m_Stop.Close();
            }
        }

        #endregion Nested classes

        #region Public methods

        /// <summary>
        /// The cultures and polling period are fixed first, then connection events are hooked and
        /// the progress form is created if there is a dialog owner. The worker starts last, so
        /// operations can be queued at once. The cast of RemoteType throws if the remote object is
        /// not an IRealTimeWorkMode.
        /// </summary>
        public RealTimeDataController(VDEConnectionController ccontroller)
        {
            m_ConnController = ccontroller;
            m_WorkMode = (IRealTimeWorkMode)ccontroller.RemoteType;

            m_CultureInfo = Thread.CurrentThread.CurrentCulture;
            m_UICultureInfo = Thread.CurrentThread.CurrentUICulture;

            m_ParamsEDStartTime = Environment.TickCount;

            InitializePollingTime();
            InitializeConnectionEvents();
            InitializeProgressForm();
            m_RealTimeClientDispatcher = new RealTimeClientDispatcher(this);

            m_OperationProcessor.Start();
        }

        // connect device method
        public bool Connect(Guid machineId, out SortedDictionary<Guid, object> config)
        {
            // The public wrappers share one pattern: build a descriptor from the *_Operation
            // delegate, a localized name and the arguments, then block in ExecuteOperation. Config
            // stays null when the connect is refused, cancelled or cannot be queued.
            return ExecuteOperation(new OperationDescriptor(Connect_Operation, ResourceLoaderStr.GetString("ConnectOperation"), this, machineId), true, out config);
        }

        // disconnect device method
        public void Disconnect()
        {
            object dummy;
            // The bool result is dropped, but a failure still goes through CheckOperationResult to
            // the connection controller's CheckException.
            ExecuteOperation(new OperationDescriptor(Disconnect_Operation, ResourceLoaderStr.GetString("DisconnectOperation"), this), false, out dummy);
        }

        public void StartSeance()
        {
            object dummy;
            ExecuteOperation(new OperationDescriptor(StartSeance_Operation, ResourceLoaderStr.GetString("StartSeanceOperation"), this), false, out dummy);
        }

        public void StopSeance()
        {
            object dummy;
            ExecuteOperation(new OperationDescriptor(StopSeance_Operation, ResourceLoaderStr.GetString("StopSeanceOperation"), this), false, out dummy);
        }

        public bool GetSeanceList(Guid deviceId, SeanceDescriptionDO.SystemID_ForSeance programId, out SeanceDescriptionDO[] seanceList)
        {
            return ExecuteOperation(new OperationDescriptor(GetSeanceList_Operation, ResourceLoaderStr.GetString("GetSeanceListOperation"), this, deviceId, programId), true, out seanceList);
        }

        public RTWelnozaTrendsDO GetRTWelnozaTrends(Guid deviceId, SeanceDescriptionDO.SystemID_ForSeance programId, DateTime beginDate)
        {
            // Welnoza trends are served only after polling has received at least one non-null device
            // reading. Before that, null is returned without calling the server.
            if (m_ParamsEDPolled == false)
            {
                return null;
            }

            // Runs synchronously on the caller's thread rather than through the worker queue.
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetWelnozaTrendsOperaton(deviceId, programId, beginDate);
            }
        }

        public bool LoadSeanceData(Guid deviceId, string seanceID, out bool operationResult)
        {
            // operationResult receives the server's bool, while the return value only says whether
            // the operation ran and was not cancelled.
            return ExecuteOperation(new OperationDescriptor(LoadSeanceData_Operation, ResourceLoaderStr.GetString("LoadSeanceDataOperation"), this, deviceId, seanceID), true, out operationResult);
        }

        public bool DeleteSeance(Guid deviceId, string seanceID, out bool operationResult)
        {
            return ExecuteOperation(new OperationDescriptor(DeleteSeance_Operation, ResourceLoaderStr.GetString("DeleteSeanceOperation"), this, deviceId, seanceID), true, out operationResult);
        }

        public bool SyncTime(out SortedDictionary<Guid, VDSrvException> syncInfo)
        {
            return ExecuteOperation(new OperationDescriptor(SyncTime_Operation, ResourceLoaderStr.GetString("SyncTimeOperation"), this), true, out syncInfo);
        }

        public bool GetOrbit(Guid deviceId, List<ushort> vibroChannels, out OrbitDO orbit)
        {
            return ExecuteOperation(new OperationDescriptor(GetOrbit_Operation, ResourceLoaderStr.GetString("GetOrbitOperation"), this, deviceId, vibroChannels), true, out orbit);
        }

        public bool GetInspectionFromCurrentSeance(DeviceFileMetaDataDO dfMetaData, List<ushort> channels, out OrbitDO inspection)
        {
            // Queued with cancellation disabled in the progress dialog.
            return ExecuteOperation(new OperationDescriptor(GetInspectionFromCurrentSeance_Operation, ResourceLoaderStr.GetString("GetInspectionFromCurrentSeanceOperation"), this, dfMetaData, channels), false, out inspection);
        }

        public bool SaveSelectedOrbits(List<OrbitDO> orbitsToSave, Guid machineID, out List<Guid> savedOrbitIds)
        {
            // Uses the cancel-ignoring variant, so savedOrbitIds is filled from the operation
            // output even when the user cancels and the method returns false.
            return ExecuteOperationWithCancelIgnore(new OperationDescriptor(SaveSelectedOrbits_Operation, ResourceLoaderStr.GetString("SaveSelectedOrbitsOperation"), this, orbitsToSave, machineID), true, out savedOrbitIds);
        }

        public bool GetInspection(out bool operationResult, InspectionsSource inspectionsSource)
        {
            return ExecuteOperation(new OperationDescriptor(GetInspection_Operation, ResourceLoaderStr.GetString("GetInspectionOperation"), this, inspectionsSource), true, out operationResult);
        }

        public bool GetTrend(List<Guid> deviceId, Guid NodeID, bool isNodeMachine, List<Guid> wrongPoints)
        {
            object dummy;
            // The trend data the operation produces is discarded here; the caller only gets the
            // success flag.
            return ExecuteOperation(new OperationDescriptor(GetTrend_Operation, ResourceLoaderStr.GetString("GetTrendOperation"), this, deviceId, NodeID, isNodeMachine, wrongPoints), true, out dummy);
        }

        /// <summary>
        /// Direct synchronous queries like this bypass the worker queue and the progress dialog and
        /// share only the server lock.
        /// </summary>
        public RTTrends GetTrendsForChannel(Guid machineID, Guid elementID, Guid pointID, int channelIndex)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetTrendsForChannel(machineID, elementID, pointID, channelIndex);
            }
        }

        public RTTrends GetTrendsForFamily(Guid machineID, FamilyInfoCacheItem familyInfo)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetTrendsForFamily(machineID, familyInfo);
            }
        }

        public List<FamilyInfoCacheItem> GetFamilies(Guid machineID)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetFamilies(machineID);
            }
        }

        public bool GetAllowSaveTrendsForMachine(Guid machineID)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetAllowSaveTrendsForMachine(machineID);
            }
        }

        public bool GetExistsTrendsForMachine(Guid machineID)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetExistsTrendsForMachine(machineID);
            }
        }

        public bool GetExistsFullTrendsForMachine(Guid machineID)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetExistsFullTrendsForMachine(machineID);
            }
        }

        /// <summary>
        /// The export runs on its own thread while a marquee dialog blocks this thread; without a
        /// dialog owner only Join waits. Errors on the worker come back through m_LastException,
        /// and errors on this thread go to CheckException in the catch.
        /// </summary>
        public void SaveTrendToFile(Guid machineID, Guid elementID, DateTime fromTime, DateTime toTime)
        {
            try
            {
                InitializeProgressFormMarquee();
                if (m_ProgressFormMarquee != null)
                {
                    // Reset before the worker starts, so its wait on m_ShownEvent blocks until
                    // this dialog's Shown handler fires.
                    m_ShownEvent.Reset();
                    m_ProgressFormMarquee.Activity = ResourceLoaderStr.GetString("SaveTrendsToFileOperation");
                }

                SaveTrendsParams args = new SaveTrendsParams();
                args.MachineID = machineID;
                args.ElementID = elementID;
                args.FromTime = fromTime;
                args.ToTime = toTime;

                Thread saveTrendsThread = new Thread(ThreadSaveTrendsToFile);
                saveTrendsThread.Name = "Save Trends Thread";
                saveTrendsThread.CurrentCulture = Application.CurrentCulture;
                saveTrendsThread.CurrentUICulture = Application.CurrentCulture;

                saveTrendsThread.Start(args);

                if (m_ProgressFormMarquee != null)
                {
                    ShowProgressFormMarquee(ResourceLoaderStr.GetString("SaveTrendsToFileOperation"), false);
                }
                // ShowDialog returns once the worker marks the form CanClose. Join then makes sure
                // m_LastException has been written before it is checked below.
                saveTrendsThread.Join();

                // The Shown handler has already set the event on the dialog path, so this wait
                // returns at once.
                if (m_DialogOwner != null)
                {
                    m_ShownEvent.WaitOne();
                }
            }
            catch (Exception ex)
            {
                // Released so that a worker still waiting for the dialog can go on after this
                // thread failed.
                m_ShownEvent.Set();
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("SaveTrendsToFileOperation"));
            }


            // Runs on both paths, after success as well as after the catch above.
            m_ConnController.CheckException(
                m_LastException,
                ResourceLoaderStr.GetString("SaveTrendsToFileOperation")
            );
        }

        /// <summary>
        /// Called by the worker before it runs an operation. It blocks only when a progress form
        /// exists, which matches ExecuteOperation resetting the event only in that case.
        /// </summary>
        public void WaitForShowVisualizer()
        {
            if (m_ProgressForm != null)
            {
                m_ShownEvent.WaitOne();
            }
        }

        /// <summary>
        /// Called by the worker after each operation to mark whichever progress form exists as
        /// closable.
        /// </summary>
        public void CloseVisualizer()
        {
            OperationDone();
        }

        /// <summary>
        /// Connection events are unhooked first, so ServerConnected cannot restart the worker
        /// during teardown. Then the dialog and timer go, and Stop cancels any queued operations
        /// and releases their callers.
        /// </summary>
        public void Dispose()
        {
            DeinitializeConnectionEvents();
            DeinitializeProgressForm();
            StopParamsEDPolling(false);

            m_OperationProcessor.Stop();
            m_OperationProcessor.Dispose();

            m_ConnController = null;
            m_CurrentState = RealtimeTimeModeStates.Disconnected;
            m_WorkMode = null;
            if (m_ParamsEDPollingTimer != null)
            {
                m_ParamsEDPollingTimer.Dispose();
                m_ParamsEDPollingTimer = null;
            }

            if (m_ShownEvent != null)
            {
                m_ShownEvent.Close();
                m_ShownEvent = null;
            }

            if (m_CancelEvent != null)
            {
                m_CancelEvent.Close();
                m_CancelEvent = null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Operation methods read the state on the worker thread while the connection handlers and
        /// Dispose write the field, so both accessors lock.
        /// </summary>
        RealtimeTimeModeStates CurrentState
        {
            get
            {
                lock (m_lockState)
                {
                    return m_CurrentState;
                }
            }

            set
            {
                lock (m_lockState)
                {
                    if (m_CurrentState != value)
                    {
                        m_CurrentState = value;
                    }
                }
            }
        }

        /// <summary>
        /// The key is the runtime type's full name plus "_ParamsEDPollingTime"; a value of "5000"
        /// gives a 5-second period. A missing or empty value keeps 2000, and a non-numeric value
        /// makes int.Parse throw out of the constructor.
        /// </summary>
        private void InitializePollingTime()
        {
            string name = GetType().FullName;

            string pollingTime = ConfigurationManager.AppSettings[name + "_ParamsEDPollingTime"];

            if (!string.IsNullOrEmpty(pollingTime))
            {
                m_ParamsEDPollingTime = int.Parse(pollingTime);
            }
        }

        void InitializeConnectionEvents()
        {
            m_ConnController.Disconnected += ServerDisconnected;
            m_ConnController.Connected += ServerConnected;
        }

        void DeinitializeConnectionEvents()
        {
            m_ConnController.Disconnected -= ServerDisconnected;
            m_ConnController.Connected -= ServerConnected;
        }

        /// <summary>
        /// Stops polling, then stops the worker, which cancels queued operations so their callers
        /// return false, and drops the remote object, all under the state lock.
        /// </summary>
        void ServerDisconnected(object sender, EventArgs e)
        {
            lock (m_lockState)
            {
                StopParamsEDPolling(false);

                m_OperationProcessor.Stop();

                m_CurrentState = RealtimeTimeModeStates.Disconnected;

                m_WorkMode = null;
            }
        }

        /// <summary>
        /// The sender is cast to VDEConnectionController and throws if it is anything else.
        /// Restarting the worker lets operations be queued again; CurrentState is left as it is, so
        /// Connect must still succeed before other operations run.
        /// </summary>
        void ServerConnected(object sender, EventArgs e)
        {
            lock (m_lockState)
            {
                VDEConnectionController ctrl = (VDEConnectionController)sender;

                m_WorkMode = (IRealTimeWorkMode)ctrl.RemoteType;

                m_OperationProcessor.Start();
            }
        }

        /// <summary>
        /// This one form is reused for every queued operation and disposed in
        /// DeinitializeProgressForm.
        /// </summary>
        void InitializeProgressForm()
        {
            m_DialogOwner = m_ConnController.DialogOwner;
            if (m_DialogOwner != null)
            {
                m_ProgressForm = new ProgressForm(false);
                m_ProgressForm.Shown += ProgressForm_Shown;
                m_ProgressForm.OperationCanceled += ProgressForm_OperationCanceled;
            }
        }
        /// <summary>
        /// Each SaveTrendToFile call creates a new marquee form, and ThreadSaveTrendsToFile
        /// detaches and drops it after the save.
        /// </summary>
        void InitializeProgressFormMarquee()
        {
            m_DialogOwner = m_ConnController.DialogOwner;
            if (m_DialogOwner != null)
            {
                m_ProgressFormMarquee = new ProgressFormMarquee(false);
                m_ProgressFormMarquee.Shown += ProgressFormMarquee_Shown;
            }
        }

        void DeinitializeProgressForm()
        {
            if (m_ProgressForm != null)
            {
                m_ProgressForm.Shown -= ProgressForm_Shown;
                m_ProgressForm.OperationCanceled -= ProgressForm_OperationCanceled;
                m_ProgressForm.Dispose();
                m_ProgressForm = null;
            }
        }
        void DeinitializeProgressMarqueeForm()
        {
            if (m_ProgressFormMarquee != null)
            {
                m_ProgressFormMarquee.Shown -= ProgressFormMarquee_Shown;
                m_ProgressFormMarquee = null;
            }
        }

        /// <summary>
        /// Contract for queued operations: return true on success and false for a cancel or a
        /// refused state. ProcessorThread catches any exception and records it as Failed.
        /// </summary>
        delegate bool OperationDelegate(object[] inputData, out object outputData);

        // execute operation for output data w/ Exception
        bool ExecuteOperation<T>(OperationDescriptor operation, bool enableCancellation, out T data)
        {
            lock (m_lockerAsync)
            {
                data = default(T);

                m_ConnController.CheckConnectionException(operation.m_Name);

                if (m_ProgressForm != null)
                {
                    // Reset only when a form exists, because WaitForShowVisualizer waits only in
                    // that case; the Shown handler sets it again.
                    m_ShownEvent.Reset();
                }

                if (!m_OperationProcessor.AddOperation(operation))
                {
                    return false;
                }

                ShowProgressForm(operation.m_Name, enableCancellation);

                operation.m_Proceed.WaitOne();

                CheckOperationResult(operation);

                if (operation.m_Result == OperationDescriptor.ResultTypes.Canceled)
                {
                    return false;
                }

                data = (T)operation.m_OutputData;

                return true;
            }
        }

        // execute operation for outputdata with Cancel exception ignoring
        bool ExecuteOperationWithCancelIgnore<T>(OperationDescriptor operation, bool enableCancellation, out T data)
        {
            lock (m_lockerAsync)
            {
                data = default(T);

                m_ConnController.CheckConnectionException(operation.m_Name);

                if (m_ProgressForm != null)
                {
                    m_ShownEvent.Reset();
                }

                if (!m_OperationProcessor.AddOperation(operation))
                {
                    return false;
                }

                ShowProgressForm(operation.m_Name, enableCancellation);

                operation.m_Proceed.WaitOne();

                CheckOperationResult(operation);

                data = (T)operation.m_OutputData;

                return (operation.m_Result != OperationDescriptor.ResultTypes.Canceled);
            }
        }

        // execute operation wo ONPUT data w/ exceptions
        bool ExecuteOperation(OperationDescriptor operation, bool enableCancellation)
        {
            lock (m_lockerAsync)
            {
                m_ConnController.CheckConnectionException(operation.m_Name);

                if (!m_OperationProcessor.AddOperation(operation))
                {
                    return false;
                }

                ShowProgressForm(operation.m_Name, enableCancellation);

                operation.m_Proceed.WaitOne();

                CheckOperationResult(operation);

                if (operation.m_Result == OperationDescriptor.ResultTypes.Canceled)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Only a Failed result goes further: the exception stored by ProcessorThread is handed,
        /// with the operation name, to the connection controller's CheckException.
        /// </summary>
        void CheckOperationResult(OperationDescriptor desc)
        {
            if (desc.m_Result == OperationDescriptor.ResultTypes.Failed)
            {
                Exception ex = desc.m_OutputData as Exception;

                m_ConnController.CheckException(ex, desc.m_Name);
            }
        }

        /// <summary>
        /// Данные для периодических операций C-S
        /// </summary>
        public RealTimeClientDispatcher RTClientDispather
        {
            get
            {
                return m_RealTimeClientDispatcher;
            }
        }

        // connect operation
        bool Connect_Operation(object[] inputData, out object outputData)
        {
            // Refused, with a false result and null config, unless the state is Disconnected, so a
            // second Connect while connected shows up as a cancel.
            if (CurrentState != RealtimeTimeModeStates.Disconnected)
            {
                outputData = null;
                return false;
            }

            bool ret = DoConnect((Guid)inputData[0], out outputData);

            // Polling starts whether or not the connect succeeded. DoParamsEDPoll does no work
            // while CurrentState is Disconnected, so after a cancelled connect the timer just
            // keeps rescheduling itself.
            BeginParamsEDPolling();

            if (ret)
            {
                CurrentState = RealtimeTimeModeStates.Connected;
            }

            return ret;
        }

        /// <summary>
        /// Holds the server lock for the whole wait, so polling and direct queries pause until the
        /// connect result arrives or the user cancels through m_CancelEvent.
        /// </summary>
        bool DoConnect(Guid machineId, out object devicesConfig)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTConnect(machineId);

                using (AOCSingleResult<SortedDictionary<Guid, object>> result = new AOCSingleResult<SortedDictionary<Guid, object>>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    // The server-side error is rethrown so that ProcessorThread records the
                    // operation as Failed.
                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    devicesConfig = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        /// <summary>
        /// Restarts polling from scratch: any old timer is disposed, the dispatcher is reset, the
        /// grace-period clock restarts and the first tick is due at once.
        /// </summary>
        void BeginParamsEDPolling()
        {
            StopParamsEDPolling(false);
            m_RealTimeClientDispatcher.ResetAll();

            m_ParamsEDPolled = false;

            m_ParamsEDStartTime = Environment.TickCount;

            TimerCallback callback = DoParamsEDPoll;

            m_ParamsEDPollingTimer = new System.Threading.Timer(callback, null, m_ParamsEDDueTime, m_ParamsEDPollingTime);
        }

        /// <summary>
        /// Each tick pauses the timer, polls and dispatches, then reschedules so the next tick
        /// comes one period after this one started. With a period of 2000 ms, work taking 300 ms
        /// gives a due time of 1700; work taking 2500 ms gives 0, so the next poll runs at once.
        /// </summary>
        void DoParamsEDPoll(object state)
        {
            lock (m_lockerED)
            {
                DateTime startTime = DateTime.Now;

                if (m_ParamsEDPollingTimer != null)
                {
                    // Pausing the timer keeps further callbacks from piling up behind m_lockerED
                    // while this one runs slowly.
                    m_ParamsEDPollingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }

                // Timer callbacks run on pool threads, which do not carry the cultures captured
                // from the constructing thread.
                Thread.CurrentThread.CurrentCulture = m_CultureInfo;
                Thread.CurrentThread.CurrentUICulture = m_UICultureInfo;

                string operationName = ResourceLoaderStr.GetString("ParamsEDPollOperation");

                try
                {
                    if (CurrentState != RealtimeTimeModeStates.Disconnected)
                    {
                        /*------------ диспетчеризация серверных команд ------------*/
                        WorkWithEDData(operationName);

                        // CommunicateWithServer runs only on ticks where IsServerProviderActivated
                        // is true after the activation call.
                        m_RealTimeClientDispatcher.ActivateServerDispatcher();
                        if (m_RealTimeClientDispatcher.IsServerProviderActivated)
                        {
                            m_RealTimeClientDispatcher.CommunicateWithServer();
                        }
                        /*------------ Конец диспетчеризации серверных команд ------------*/

                        if (m_ParamsEDPollingTimer != null)
                        {
                            int correction = m_ParamsEDPollingTime - (int)((DateTime.Now - startTime).TotalMilliseconds);

                            m_ParamsEDPollingTimer.Change(correction > 0 ? correction : 0, m_ParamsEDPollingTime);
                        }
                    }
                    else if (m_ParamsEDPollingTimer != null)
                    {
                        // While disconnected, the timer keeps firing at the plain period but does
                        // no work.
                        m_ParamsEDPollingTimer.Change(m_ParamsEDPollingTime, m_ParamsEDPollingTime);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception stops polling and is reported to subscribers, including the
                    // VDException WorkWithEDData throws when no device answers; nothing here
                    // restarts the timer.
                    StopParamsEDPolling(false);
                    OnPollParamsEDErrorOccured(ex);
                }
            }
        }
        /// <summary>
        /// Grace period in milliseconds after polling starts during which an empty reading
        /// dictionary is tolerated before the first real reading.
        /// </summary>
        private const uint NO_CONNECTION_TIMEOUT = 10000;
        /// <summary>
        /// Despite its name, allIsNull ends up true when the poll is acceptable: a non-null reading
        /// was found, or the dictionary is empty within the grace period before the first reading.
        /// Otherwise the method throws.
        /// </summary>
        void WorkWithEDData(string operationName)
        {
            SortedDictionary<Guid, ParamsED_DO> paramsED = null;

            try
            {
                lock (m_lockerCallServer)
                {
                    paramsED = m_WorkMode.RTGetParamsEDData();
                }
                bool allIsNull = false;
                bool checkDevices = true;

                if (!m_ParamsEDPolled)
                {
                    // Before the first reading, an empty dictionary within 10000 ms passes
                    // silently and one after that throws. A non-empty dictionary with only null
                    // values throws at once. After the first reading, any poll without a non-null
                    // value throws.
                    if (paramsED.Count.Equals(0))
                    {
                        uint endTime = (uint)Environment.TickCount;
                        uint startTime = (uint)m_ParamsEDStartTime;
                        // Elapsed ticks are taken modulo 2^32, so the wrap of
                        // Environment.TickCount still gives the right span. For example, start
                        // 4294967000 and end 500 (as uint) give 4294967296 + 500 - 4294967000 =
                        // 796 ms.
                        uint timeOut = (uint)((0x100000000 + endTime - startTime) % 0x100000000);

                        if (timeOut < NO_CONNECTION_TIMEOUT)
                        {
                            allIsNull = true;
                        }

                        checkDevices = false;
                    }
                }

                if (checkDevices)
                {
                    foreach (KeyValuePair<Guid, ParamsED_DO> item in paramsED)
                    {
                        if (item.Value != null)
                        {
                            m_ParamsEDPolled = true;
                            allIsNull = true;
                            break;
                        }
                    }
                }

                // Subscribers get the readings before the throw below, so they see the empty or
                // all-null state as polling stops.
                OnParamsEDChanged(paramsED);
                if (!allIsNull)
                {
                    throw new VDException(
                        operationName,
                        MessageType.POException,
                        1,
                        "RealTimeDataController.WorkWithEDData()",
                        ResourceLoaderStr.GetString("txtOnlineDevicesDisconnected"),
                        ReportType.POException
                    )
                    {
                        DetailType = DetailType.Message
                    };
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // Socket errors are wrapped with code -1 and the socket exception's source and
                // message, then reach DoParamsEDPoll's catch like any other failure.
                throw new VDException(
                    operationName,
                    MessageType.POException,
                    -1,
                    e.Source,
                    e.Message,
                    ReportType.POException
                );
            }
        }

        /// <summary>
        /// Only valid from Connected. Polling is stopped before the server disconnect, so if the
        /// disconnect is cancelled or fails, the state stays Connected with polling already off.
        /// </summary>
        bool Disconnect_Operation(object[] inputData, out object outputData)
        {
            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                outputData = null;
                return false;
            }

            StopParamsEDPolling(false);

            bool ret = DoDisconnect();

            if (ret)
            {
                CurrentState = RealtimeTimeModeStates.Disconnected;
            }

            outputData = null;
            return ret;
        }

        /// <summary>
        /// Unlike the other Do* methods, this one releases the server lock before waiting, and its
        /// wait takes no cancel event.
        /// </summary>
        bool DoDisconnect()
        {
            AOCSingleResult<object> result;

            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTDisconnect();

                result = new AOCSingleResult<object>(m_ConnController);
            }

            result.StateChanged += OperationStateChanged;

            result.WaitOperation();

            result.StateChanged -= OperationStateChanged;

            if (result.Error != null)
            {
                throw result.Error;
            }

            return !result.Canceled;
        }

        /// <summary>
        /// Allowed only while Connected. The wait in DoStartSeance takes no cancel event, and
        /// neither does the one in DoStopSeance.
        /// </summary>
        bool StartSeance_Operation(object[] inputData, out object outputData)
        {
            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                outputData = null;
                return false;
            }

            bool ret = DoStartSeance();
            outputData = null;
            return ret;
        }


        bool DoStartSeance()
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTStartSeance();

                // Created after the Begin call while the server lock is still held, so no other
                // server call runs until the result is in.
                AOCSingleResult<object> result = new AOCSingleResult<object>(m_ConnController);

                result.StateChanged += OperationStateChanged;

                result.WaitOperation();

                result.StateChanged -= OperationStateChanged;

                if (result.Error != null)
                {
                    throw result.Error;
                }

                return !result.Canceled;
            }
        }

        bool StopSeance_Operation(object[] inputData, out object outputData)
        {
            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                outputData = null;
                return false;
            }

            bool ret = DoStopSeance();
            outputData = null;
            return ret;
        }

        bool DoStopSeance()
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTStopSeance();

                AOCSingleResult<object> result = new AOCSingleResult<object>(m_ConnController);

                result.StateChanged += OperationStateChanged;

                result.WaitOperation();

                result.StateChanged -= OperationStateChanged;

                if (result.Error != null)
                {
                    throw result.Error;
                }

                return !result.Canceled;
            }
        }

        /// <summary>
        /// Inputs are cast in the order GetSeanceList packed them: device Guid, then program id.
        /// </summary>
        bool GetSeanceList_Operation(object[] inputData, out object seanceList)
        {
            seanceList = null;

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            return DoGetSeanceList((Guid)inputData[0], (SeanceDescriptionDO.SystemID_ForSeance)inputData[1], out seanceList);
        }

        bool DoGetSeanceList(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId, out object seanceList)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTGetSeanceList(deviceGuid, programId);

                using (AOCSingleResult<SeanceDescriptionDO[]> result = new AOCSingleResult<SeanceDescriptionDO[]>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    seanceList = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        /// <summary>
        /// Direct server query on the caller's thread, outside the worker queue and without a
        /// dialog.
        /// </summary>
        public DeviceStateDO GetDeviceState(Guid deviceGuid)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetDeviceState(deviceGuid);
            }
        }

        public DeviceMemoryInfoDO GetDeviceMemoryInfoOperation(Guid deviceGuid)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetDeviceMemoryInfo(deviceGuid);
            }
        }

        /// <summary>
        /// Device Guid, then seance id, as packed by LoadSeanceData.
        /// </summary>
        bool LoadSeanceData_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            return DoLoadSeanceData((Guid)inputData[0], (string)inputData[1], out outputData);
        }

        bool DoLoadSeanceData(Guid deviceGuid, string seanceID, out object outputData)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTLoadSeanceData(deviceGuid, seanceID);

                using (AOCSingleResult<bool> result = new AOCSingleResult<bool>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    outputData = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        /// <summary>
        /// outputData is the server's bool; the return value only reports whether the wait was
        /// cancelled.
        /// </summary>
        bool DeleteSeance_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            return DoDeleteSeance((Guid)inputData[0], (string)inputData[1], out outputData);
        }

        bool DoDeleteSeance(Guid deviceGuid, string seanceID, out object outputData)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTDeleteSeance(deviceGuid, seanceID);

                using (AOCSingleResult<bool> result = new AOCSingleResult<bool>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    outputData = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        bool SyncTime_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            return DoSyncTime(out outputData);
        }

        /// <summary>
        /// The output maps device Guids to VDSrvException values as returned by the server, and
        /// SyncTime passes it back to the caller.
        /// </summary>
        bool DoSyncTime(out object devicesSyncTime)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTTimeSync();

                using (AOCSingleResult<SortedDictionary<Guid, VDSrvException>> result = new AOCSingleResult<SortedDictionary<Guid, VDSrvException>>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    devicesSyncTime = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        bool GetOrbit_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            return DoGetOrbit((Guid)inputData[0], (List<ushort>)inputData[1], out outputData);
        }

        bool GetInspectionFromCurrentSeance_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            return DoGetInspectionFromCurrentSeance((DeviceFileMetaDataDO)inputData[0], (List<ushort>)inputData[1], out outputData);
        }

        /// <summary>
        /// Unlike the other operations, this one checks no CurrentState, so the save is attempted
        /// in any state.
        /// </summary>
        bool SaveSelectedOrbits_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            return DoSaveSelectedOrbits((List<OrbitDO>)inputData[0], (Guid)inputData[1], out outputData);
        }

        bool GetInspection_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            InspectionsSource inpSources = (InspectionsSource)inputData[0];

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            return DoGetInspection(out outputData, inpSources);
        }

        /// <summary>
        /// Inputs are unpacked in the order GetTrend packed them: machine list, node id,
        /// node-is-machine flag, wrong points.
        /// </summary>
        bool GetTrend_Operation(object[] inputData, out object outputData)
        {
            outputData = null;

            if (CurrentState != RealtimeTimeModeStates.Connected)
            {
                return false;
            }

            List<Guid> machineList = (List<Guid>)inputData[0];
            Guid NodeID = (Guid)inputData[1];
            bool isNodeMachine = (bool)inputData[2];
            List<Guid> wrongPoints = (List<Guid>)inputData[3];

            return DoGetTrend(machineList, out outputData, NodeID, isNodeMachine, wrongPoints);
        }

        bool DoGetOrbit(Guid deviceGuid, List<ushort> vibroChannels, out object deviceOrbit)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTGetOrbit(deviceGuid, vibroChannels);

                using (AOCSingleResult<OrbitDO> result = new AOCSingleResult<OrbitDO>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    deviceOrbit = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        bool DoGetInspectionFromCurrentSeance(DeviceFileMetaDataDO deviceFileMetaData, List<ushort> vibroChannels, out object deviceInspCurSeance)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTGetInspectionFromCurrentSeance(deviceFileMetaData, vibroChannels);

                using (AOCSingleResult<OrbitDO> result = new AOCSingleResult<OrbitDO>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    deviceInspCurSeance = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        bool DoSaveSelectedOrbits(List<OrbitDO> orbitsToSave, Guid machineID, out object savedOrbitIds)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTSaveSelectedOrbits(orbitsToSave, machineID);

                using (AOCSingleResult<List<Guid>> result = new AOCSingleResult<List<Guid>>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    savedOrbitIds = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        bool DoGetInspection(out object operationResult, InspectionsSource inspectionsSource)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTGetInspection(inspectionsSource);

                using (AOCSingleResult<bool> result = new AOCSingleResult<bool>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    operationResult = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        bool DoGetTrend(List<Guid> deviceGuid, out object deviceTrend, Guid nodeID, bool isNodeMachine, List<Guid> wrongPoints)
        {
            lock (m_lockerCallServer)
            {
                m_WorkMode.BeginRTGetTrend(deviceGuid, nodeID, isNodeMachine, wrongPoints);

                using (AOCSingleResult<DeviceTrendFamilyDO> result = new AOCSingleResult<DeviceTrendFamilyDO>(m_ConnController))
                {
                    result.StateChanged += OperationStateChanged;

                    result.WaitOperation(m_CancelEvent);

                    result.StateChanged -= OperationStateChanged;

                    if (result.Error != null)
                    {
                        throw result.Error;
                    }

                    deviceTrend = result.OperationResult;

                    return !result.Canceled;
                }
            }
        }

        /// <summary>
        /// Releases a worker blocked in WaitForShowVisualizer.
        /// </summary>
        void ProgressForm_Shown(object sender, EventArgs e)
        {
            m_ShownEvent.Set();
        }

        /// <summary>
        /// Releases ThreadSaveTrendsToFile, which waits for the marquee dialog before calling the
        /// server.
        /// </summary>
        void ProgressFormMarquee_Shown(object sender, EventArgs e)
        {
            m_ShownEvent.Set();
        }

        void ProgressForm_OperationCanceled(object sender, EventArgs e)
        {
            // The Do* methods that pass m_CancelEvent to WaitOperation observe this signal.
            m_CancelEvent.Set();
        }

        /// <summary>
        /// Runs on the caller's thread. It first pumps messages in 100 ms steps until an earlier
        /// dialog has actually closed, then blocks in ShowDialog until OperationDone sets CanClose.
        /// With no progress form it returns at once.
        /// </summary>
        void ShowProgressForm(string operatioName, bool CancelationEnanled)
        {
            if (m_ProgressForm != null)
            {
                while (m_ProgressForm.Visible)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                m_ProgressForm.Operation = operatioName;
                m_ProgressForm.Progress = 0;
                m_ProgressForm.CancelationEnabled = CancelationEnanled;

                // The worker must wait for this dialog's own Shown signal, and a cancel left over
                // from an earlier dialog must not cancel this operation.
                m_ShownEvent.Reset();
                m_CancelEvent.Reset();

                m_ProgressForm.ShowDialog(m_DialogOwner);
            }
        }

        void ShowProgressFormMarquee(string operatioName, bool CancelationEnanled)
        {
            if (m_ProgressFormMarquee != null)
            {
                // Works like ShowProgressForm but without the wait for an earlier dialog to close.
                m_ProgressFormMarquee.Operation = operatioName;
                m_ProgressFormMarquee.CancelationEnabled = CancelationEnanled;

                m_ShownEvent.Reset();
                m_CancelEvent.Reset();

                m_ProgressFormMarquee.ShowDialog(m_DialogOwner);
            }
        }

        #endregion

        #region For monitoring

        /// <summary>
        /// Handler exceptions are swallowed, so a failing subscriber cannot reach DoParamsEDPoll's
        /// catch and stop polling.
        /// </summary>
        void OnParamsEDChanged(
            SortedDictionary<Guid, ParamsED_DO> devicesParamsED
        )
        {
            try
            {
                EventHandler<DevicesParamsEDArgs> handler = DevicesParamsEDChanged;
                if (handler != null)
                {
                    handler(this, new DevicesParamsEDArgs(devicesParamsED));
                }
            }
            catch
            {
                ;
            }
        }

        #endregion

        #region balance

        /// <summary>
        /// Does nothing unless CurrentState is Connected.
        /// </summary>
        public void AddShaftCLFilterEDForPoint(Guid deviceGuid, List<ShaftCLChannelIndexes> indexes)
        {
            if (CurrentState == RealtimeTimeModeStates.Connected)
            {
                lock (m_lockerCallServer)
                {
                    m_WorkMode.AddShaftCLFilterEDForPoint(deviceGuid, indexes);
                }
            }
        }

        #endregion

        #region Family

        public IEnumerable<TrendsFamilyDO> GetFamilyMetaDataFor(Guid machineId)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetFamilyMetaDataFor(machineId);
            }
        }

        public SeanceDescriptionDO GetExecutingSeance(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId)
        {
            lock (m_lockerCallServer)
            {
                return m_WorkMode.GetExecutingSeance(deviceGuid, programId);
            }
        }

        /// <summary>
        /// Like AddShaftCLFilterEDForPoint, it is skipped when not Connected.
        /// </summary>
        public void ClearShaftCLFilterED()
        {
            if (CurrentState == RealtimeTimeModeStates.Connected)
            {
                lock (m_lockerCallServer)
                {
                    m_WorkMode.ClearShaftCLFilterED();
                }
            }
        }

        #endregion

        /// <summary>
        /// Invoked on the timer thread that ran the failed poll.
        /// </summary>
        private void OnPollParamsEDErrorOccured(Exception ex)
        {
            EventHandler<ParamsEDErrorArgs> handler = PollParamsEDErrorOccured;
            if (handler != null)
            {
                handler(this, new ParamsEDErrorArgs(ex));
            }
        }

        /// <summary>
        /// These members implement IClientServerPeriodicOperationsProvider, which the dispatcher
        /// gets through this controller in the constructor. They forward straight to m_WorkMode
        /// without taking m_lockerCallServer.
        /// </summary>
        public IEnumerable<Guid> GetMissingOperationKeysFor(IEnumerable<Guid> operationKeysToTest)
        {
            return m_WorkMode.GetMissingOperationKeysFor(operationKeysToTest);
        }

        public PeriodicCommandDO.PeriodicResultDO GetResultForPeriodicOperation(Guid operationID)
        {
            return m_WorkMode.GetResultForPeriodicOperation(operationID);
        }

        public Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> GetResultsForPeriodicOperations(IEnumerable<Guid> operationIDs)
        {
            return m_WorkMode.GetResultsForPeriodicOperations(operationIDs);
        }

        public bool InsertPeriodicCommandDO(PeriodicCommandDO command)
        {
            return m_WorkMode.InsertPeriodicCommandDO(command);
        }

        public bool ActivateServerDispatcher()
        {
            return m_WorkMode.ActivateServerDispatcher();
        }

        public void ResetServerDispatcher()
        {
            m_WorkMode.ResetServerDispatcher();
        }

        public bool DeActivateServerDispatcher() 
        {
            return m_WorkMode.DeActivateServerDispatcher();
        }

        /// <summary>
        /// With no timer it returns early, leaving the dispatcher and m_ParamsEDPolled untouched.
        /// With wait true, Timer.Dispose(WaitHandle) signals once pending callbacks finish; every
        /// call in this class passes false, so a running callback is not waited for.
        /// </summary>
        void StopParamsEDPolling(bool wait)
        {
            if (m_ParamsEDPollingTimer == null)
            {
                return;
            }

            if (wait)
            {
                using (EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset))
                {
                    m_ParamsEDPollingTimer.Dispose(ewh);
                    ewh.WaitOne();
                    m_ParamsEDPollingTimer = null;
                }
            }
            else
            {
                m_ParamsEDPollingTimer.Dispose();
                m_ParamsEDPollingTimer = null;
            }
            // Clearing m_ParamsEDPolled means the next connect gets the start-up grace period
            // again and welnoza trends are refused until data arrives.
            m_RealTimeClientDispatcher.ResetAll();
            m_ParamsEDPolled = false;
        }

        /// <summary>
        /// Copies the server's progress percentage into the progress form, with activity text in
        /// the form "OperationName\n(ActivityName)". The marquee form is not updated.
        /// </summary>
        void OperationStateChanged(object sender, ServerStateArgs e)
        {
            if (m_ProgressForm != null)
            {
                m_ProgressForm.Progress = e.OperationSt.ProgressPercentage;
                m_ProgressForm.Activity = e.OperationSt.OperationName + "\n(" + e.OperationSt.ActivityName + ")";
            }
        }

        /// <summary>
        /// Marks whichever of the two forms exists, so one call serves both ShowProgressForm and
        /// ShowProgressFormMarquee.
        /// </summary>
        void OperationDone()
        {
            if (m_ProgressForm != null)
            {
                // Setting the state to CanClose is what closes the modal dialog opened by
                // ShowProgressForm or ShowProgressFormMarquee.
                m_ProgressForm.State = OperationStateInProgressForm.CanClose;
            }
            if (m_ProgressFormMarquee != null)
            {
                m_ProgressFormMarquee.State = OperationStateInProgressForm.CanClose;
            }
        }

        /// <summary>
        /// Body of the save thread: it waits for the marquee dialog to be shown, calls the server
        /// under the lock, then closes and detaches the dialog on success and on failure so that
        /// ShowDialog returns. A failure is kept in m_LastException for SaveTrendToFile to check
        /// after Join.
        /// </summary>
        void ThreadSaveTrendsToFile(object obj)
        {
            m_LastException = null;
            if (m_ProgressFormMarquee != null)
            {
                m_ShownEvent.WaitOne();
            }
            m_LastException = null;
            SaveTrendsParams prms = obj as SaveTrendsParams;
            try
            {
                lock (m_lockerCallServer)
                {
                    m_WorkMode.SaveTrendToFile(prms.MachineID, prms.ElementID, prms.FromTime, prms.ToTime);
                }
                OperationDone();
                DeinitializeProgressMarqueeForm();
            }
            catch (Exception ex)
            {
                OperationDone();
                DeinitializeProgressMarqueeForm();
                m_LastException = ex;
            }
        }
    }
}
