/*
 * Runs per-database tasks at saved times of day. A singleton lists the server's databases, reads
 * scheduler.xml from the database catalog folder, and keeps for each database a list of times plus
 * an enabled flag. A two-second timer then queues due times and runs them through VDETaskExecutor.
 * All schedule state is static and shared by the public edit methods and the timer callback, which
 * take the lock on the type before touching it. InitScheduller starts a thread that sets the
 * installed culture and calls GetInstance; the first call builds the instance and starts the
 * timer. The edit methods change memory only, so their changes are written to the file only when
 * SaveXMLFile runs. Every run is logged to its database's event log, and a failed run is retried
 * once, five minutes later.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using System.Timers;
using Zenledor.DomainObjects;
using System.Collections;
using System.Net.NetworkInformation;

namespace Zenledor.VDESrv
{
    internal sealed class VDEScheduler
    {
        /// <summary>
        /// One scheduled run: a time of day, a flag set after the first failed attempt, and the
        /// database the run belongs to once it is queued.
        /// </summary>
        private sealed class Task : ICloneable
        {
            private TimeSpan m_TaskTime;
            private bool m_FirstExecuteFailed;
            private Guid m_DBGuid;

            public Task(TimeSpan time)
            {
                m_TaskTime = time;
            }

            public TimeSpan TaskTime
            {
                get
                {
                    return m_TaskTime;
                }
                set
                {
                    m_TaskTime = value;
                }
            }


            public bool FirstExecuteFailed
            {
                get
                {
                    return m_FirstExecuteFailed;
                }
                set
                {
                    m_FirstExecuteFailed = value;
                }
            }
            
            public Guid DBGuid
            {
                get
                {
                    return m_DBGuid;
                }
                set
                {
                    m_DBGuid = value;
                }
            }

            /// <summary>
            /// Copies the time and the failure flag but not DBGuid; GetTaskForExecute sets DBGuid
            /// on each copy. Queued entries therefore never share objects with the saved schedule,
            /// and postponing a queued run does not alter the saved time.
            /// </summary>
            public object Clone()
            {
                return new VDEScheduler.Task(TaskTime) { FirstExecuteFailed = FirstExecuteFailed };
            }
        }

        /// <summary>
        /// Schedule of one database: its times plus an enabled flag. The flag is false by default,
        /// and GetTaskForExecute checks it before queuing any of the database's times.
        /// </summary>
        private sealed class DBTasksInfo
        {
            private Guid m_DBGuid;
            private bool m_Enabled;
            private readonly List<VDEScheduler.Task> m_TaskTimes = new List<VDEScheduler.Task>();

            public DBTasksInfo()
            {
                // Every new block starts with one task at midnight, since
                // DateTime.MinValue.TimeOfDay is zero. ReadXMLFile, and AddTask for an unknown
                // database, clear this task. Blocks the constructor creates for databases missing
                // from the file keep it.
                VDEScheduler.Task emptyTask = new VDEScheduler.Task(DateTime.MinValue.TimeOfDay);
                m_TaskTimes.Add(emptyTask);
            }

            public DBTasksInfo(Guid dbGuid)
                : this()
            {
                m_DBGuid = dbGuid;
            }

            public Guid DBGuid
            {
                get
                {
                    return m_DBGuid;
                }
                set
                {
                    m_DBGuid = value;
                }
            }
            
            public bool Enabled
            {
                get
                {
                    return m_Enabled;
                }
                set
                {
                    m_Enabled = value;
                }
            }

            public List<VDEScheduler.Task> Tasks
            {
                get
                {
                    return m_TaskTimes;
                }
            }
        }

        public static readonly Guid SchedulerGuid = new Guid("AB2B7686-AA8E-4BDC-A7BC-2A62AFD94230");

        private static VDEScheduler m_MyInstance = null;
        /// <summary>
        /// Maps each database Guid to its name, for databases found on the server or added by
        /// AddTask. GetDbGuid searches the values of this map.
        /// </summary>
        private static readonly Dictionary<Guid, string> m_DatabasesGuids = new Dictionary<Guid, string>();
        /// <summary>
        /// Schedules keyed by database Guid. After construction, and after AddTask or
        /// DeleteDatabaseTasks, its keys match m_DatabasesGuids.
        /// </summary>
        private static readonly Dictionary<Guid, DBTasksInfo> m_DBTasksList = new Dictionary<Guid, DBTasksInfo>();
        /// <summary>
        /// Created once by StartScheduler. ScheduleMethod switches it off while a tick is being
        /// handled.
        /// </summary>
        private static System.Timers.Timer m_ScheduleTimer = null;
        /// <summary>
        /// End of the last checked window. It starts at type initialization, so times that passed
        /// earlier that day are not run at startup.
        /// </summary>
        private static DateTime m_PrevCheck = DateTime.Now;
        /// <summary>
        /// Pending runs for all databases, re-sorted by time of day on every tick. Each entry is a
        /// clone that carries its DBGuid.
        /// </summary>
        private static readonly List<VDEScheduler.Task> m_TasksListToExecute = new List<VDEScheduler.Task>();
        /// <summary>
        /// Delay added to a run's time after its first failed attempt.
        /// </summary>
        private readonly static TimeSpan m_TimeShiftOnError = new TimeSpan(0, 5, 0);

        public VDEScheduler()
        {
            // Every failure in here is swallowed. The instance keeps whatever was loaded up to
            // that point, and the constructor never throws.
            try
            {
                // This catalog folder decides which server databases are scheduled, and it also
                // holds scheduler.xml.
                string path = CommonConstants.DBCatalog;

                #region read list of database

                SqlConnection conn = null;
                SqlCommand command = null;
                try
                {
                    List<string> dbList = new List<string>();
 
                    conn = SQLConnector.SQLConnect("master");
                    // sp_databases lists every database on the server. Only names that have a
                    // folder of the same name under the catalog are kept.
                    command = new SqlCommand("exec sp_databases", conn);
                    // A timeout of 0 lets the listing wait without limit.
                    command.CommandTimeout = 0;
                    SqlDataAdapter ad = new SqlDataAdapter(command);
                    DataSet ds = new DataSet();
                    ad.Fill(ds);
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        string s = row["DATABASE_NAME"].ToString();
                        // database exist
                        if (Directory.Exists(path + "\\" + s))
                        {
                            // add new database in list
                            dbList.Add(s);
                        }
                    }

                    command.Dispose();

                    foreach (string dbName in dbList)
                    {
                        command = null;
                        // A database whose TDBINFO query fails, returns no row, or repeats a Guid
                        // already mapped is skipped without logging, so it gets no schedule.
                        try
                        {
                            string comm = String.Format("SELECT TOP 1 DBASE_ID FROM [{0:G}].DBO.TDBINFO", dbName);
                            command = new SqlCommand(comm, conn);
                            Guid dbGuid = (Guid)command.ExecuteScalar();

                            m_DatabasesGuids.Add(dbGuid, dbName);
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (command != null)
                            {
                                command.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    if (command != null)
                    {
                        command.Dispose();
                    }
                    if (conn != null)
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                }
                #endregion
                // The file is read only after the Guid map is filled, so the next loops can
                // reconcile the two. Databases missing from the file get a default block, and file
                // entries for Guids not found on the server are dropped.
                ReadXMLFile(path);

                foreach (KeyValuePair<Guid, string> dbInfo in m_DatabasesGuids)
                {
                    if (!m_DBTasksList.ContainsKey(dbInfo.Key))
                    {
                        DBTasksInfo info = new DBTasksInfo(dbInfo.Key);
                        m_DBTasksList.Add(dbInfo.Key, info);
                    }
                }

                // Keys are collected first because removing from a Dictionary while enumerating it
                // throws.
                List<Guid> removeDbList = new List<Guid>();
                foreach (KeyValuePair<Guid, DBTasksInfo> dbInfo in m_DBTasksList)
                {
                    if (!m_DatabasesGuids.ContainsKey(dbInfo.Key))
                    {
                        removeDbList.Add(dbInfo.Key);
                    }
                }
                foreach (Guid dbGuid in removeDbList)
                {
                    m_DBTasksList.Remove(dbGuid);
                }
                // The reconciled list is written back at once, so scheduler.xml then lists every
                // database found in the catalog.
                SaveXMLFile();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates the instance with a double check under the type lock. StartScheduler is called
        /// after the lock is released, and it returns at once when the timer already exists.
        /// </summary>
        public static VDEScheduler GetInstance()
        {
            if (m_MyInstance == null)
            {
                // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
                // а от типа объекта
                lock (typeof(VDEScheduler))
                {
                    if (m_MyInstance == null)
                    {
                        m_MyInstance = new VDEScheduler();
                    }
                }
                m_MyInstance.StartScheduler();
            }
            return m_MyInstance;
        }

        public static void InitInstance()
        {
            // The installed culture is set on this thread because the constructor parses the times
            // in scheduler.xml with the current culture.
            CultureInfo myCi = CommonLocaleInfo.GetVdeInstalledCulture();
            Thread.CurrentThread.CurrentCulture = myCi;
            Thread.CurrentThread.CurrentUICulture = myCi;
            GetInstance();
        }

        public static void InitScheduller()
        {
            // The first construction queries the databases on its own thread, so the caller is not
            // blocked. The timer keeps running after this thread ends.
            Thread scheduleThread = new Thread(new ThreadStart(InitInstance));
            scheduleThread.Start();
        }

        public void AddTask(string dbName, TimeSpan taskTime)
        {
            // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
            // а от типа объекта
            lock (typeof(VDEScheduler))
            {
                // For a name not yet known, a connection to that database fetches its Guid. The
                // database is then registered in both maps with an empty task list, so the new
                // time becomes its only task.
                Guid dbGuid = GetDbGuid(dbName);
                Task task = new Task(taskTime);

                // Unlike in the constructor, SQL errors here reach the caller after the connection
                // is closed. A Guid that is already in the schedule list also makes Add throw.
                if (dbGuid == Guid.Empty)
                {
                    #region database to schedulle task not early in list, add new database

                    SqlConnection conn = null;
                    SqlCommand command = null;
                    try
                    {
                        conn = SQLConnector.SQLConnect(dbName);
                        string comm = String.Format("SELECT TOP 1 DBASE_ID FROM DBO.TDBINFO", dbName);
                        command = new SqlCommand(comm, conn);
                        dbGuid = (Guid)command.ExecuteScalar();

                        DBTasksInfo tasksInfo = new DBTasksInfo(dbGuid);
                        m_DBTasksList.Add(dbGuid, tasksInfo);
                        tasksInfo.Tasks.Clear();
                        m_DatabasesGuids.Add(dbGuid, dbName);
                    }
                    finally
                    {
                        if (command != null)
                        {
                            command.Dispose();
                        }
                        if (conn != null)
                        {
                            conn.ChangeDatabase("master");
                            conn.Close();
                            conn.Dispose();
                        }
                    }

                    #endregion
                }
                // Duplicate times are accepted. The new time runs only while the database's
                // Enabled flag is set, and it is lost on restart unless SaveXMLFile is called.
                m_DBTasksList[dbGuid].Tasks.Add(task);
            }
        }

        public void ClearTasks(string dbName)
        {
            // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
            // а от типа объекта
            lock (typeof(VDEScheduler))
            {
                // An unknown name does nothing. A known name loses its saved times and any runs
                // already queued for it.
                Guid dbGuid = GetDbGuid(dbName);
                if (dbGuid != Guid.Empty)
                {
                    m_DBTasksList[dbGuid].Tasks.Clear();
                    DeleteScheduledTasks(dbGuid);
                }
            }
        }


        public void SetTasksEnabled(string dbName, bool enabled)
        {
            // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
            // а от типа объекта
            lock (typeof(VDEScheduler))
            {
                // A name GetDbGuid cannot find yields Guid.Empty, and the indexer then throws
                // KeyNotFoundException unless a block with an empty Guid exists.
                Guid dbGuid = GetDbGuid(dbName);
                m_DBTasksList[dbGuid].Enabled = enabled;
            }
        }

        public void DeleteDatabaseTasks(string dbName)
        {
            // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
            // а от типа объекта
            lock (typeof(VDEScheduler))
            {
                Guid dbGuid = GetDbGuid(dbName);
                if (dbGuid != Guid.Empty)
                {
                    m_DBTasksList.Remove(dbGuid);
                    m_DatabasesGuids.Remove(dbGuid);
                    // Queued runs are dropped as well, because ScheduleMethod looks up each
                    // dequeued run's name in m_DatabasesGuids.
                    DeleteScheduledTasks(dbGuid);
                }
            }
        }

        public void GetScheduledTasks(string dbName, out List<TimeSpan> taskTimes, out bool tasksEnabled)
        {
            // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
            // а от типа объекта
            lock (typeof(VDEScheduler))
            {
                Guid dbGuid = GetDbGuid(dbName);
                if (dbGuid != Guid.Empty)
                {
                    // The times are copied into a new list, so callers cannot change the stored
                    // schedule through the returned list.
                    taskTimes = new List<TimeSpan>();
                    foreach (Task task in m_DBTasksList[dbGuid].Tasks)
                    {
                        taskTimes.Add(task.TaskTime);
                    }
                    tasksEnabled = m_DBTasksList[dbGuid].Enabled;
                }
                else
                {
                    // An unknown database reports the same defaults a new DBTasksInfo has: one
                    // midnight time, and disabled.
                    taskTimes = new List<TimeSpan>(1);
                    taskTimes.Add(DateTime.MinValue.TimeOfDay);
                    tasksEnabled = false;
                }
            }
        }

        public void SaveXMLFile()
        {
            string path = CommonConstants.DBCatalog;
            // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
            // а от типа объекта
            lock (typeof(VDEScheduler))
            {
                FileStream fileStream;
                XmlTextWriter writer;
                try
                {
                    // FileMode.Create replaces the whole file. Any exception is swallowed and the
                    // in-memory schedule is left as it is.
                    fileStream = new FileStream(path + @"\scheduler.xml", FileMode.Create);
                    writer = new XmlTextWriter(fileStream, null);
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("tasks");
                    foreach (KeyValuePair<Guid, DBTasksInfo> info in m_DBTasksList)
                    {
                        writer.WriteStartElement("database");
                        writer.WriteAttributeString("dbid", info.Value.DBGuid.ToString());
                        writer.WriteAttributeString("enabled", info.Value.Enabled.ToString());
                        foreach (Task task in info.Value.Tasks)
                        {
                            // Each time is stored as DateTime.MinValue plus the offset and
                            // formatted with the current culture. For example, 10:30 is written as
                            // 10:30 on the first day of year 1. ReadXMLFile parses it back with
                            // Convert.ToDateTime, under the culture set on the startup thread.
                            writer.WriteElementString("time", (DateTime.MinValue.Add(task.TaskTime)).ToString());
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                    fileStream.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void StartScheduler()
        {
            // Only the first call creates the timer. It ticks every 2000 ms and raises Elapsed on
            // a thread-pool thread.
            if (m_ScheduleTimer != null)
            {
                return;
            }
            m_ScheduleTimer = new System.Timers.Timer(2000);
            m_ScheduleTimer.Elapsed += new System.Timers.ElapsedEventHandler(ScheduleMethod);
            m_ScheduleTimer.Enabled = true;

            #region Make timer belive it's attached to us. CRITICAL FOR RELEASE VERSIONS otherwise timer will die soon after scheduler is set and creatinal thread got lost.
            System.GC.KeepAlive(m_ScheduleTimer);
            System.GC.KeepAlive(this);
            #endregion
        }

        public static void WriteEventLogRecord(string dbName, string message, MessageType messageType)
        {
            // Writes one record, stamped with the current time, to the event log opened under the
            // database name. The object path, object name and entry type come from resource
            // strings.
            IVDEventLogs eventLogs = VDEventLogsProvider.EventLogs;
            IVDEventLog eventLog = eventLogs.OpenLog(dbName);
            string objectPath = ResourceLoaderStr.GetString("SchedulerUser");
            string objectName = ResourceLoaderStr.GetString("OperationScheduler");
            string entryType = ResourceLoaderStr.GetString("Scheduler");
            VDEventLogRecord record = new VDEventLogRecord(DateTime.Now,
                objectPath, objectName, messageType, -1, entryType, message, "", "", "");
            eventLog.Write(record);
        }

        private static void DeleteScheduledTasks(Guid dbGuid)
        {
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // entry into slot i.
            int i = 0;
            while (m_TasksListToExecute.Count > i)
            {
                if (m_TasksListToExecute[i].DBGuid == dbGuid)
                {
                    m_TasksListToExecute.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Orders runs by time of day, earliest first, so index 0 of the sorted queue is the next
        /// run due. List.Sort is unstable, so equal times keep no defined order.
        /// </summary>
        private static int CompareTask(Task t1, Task t2)
        {
            if (t1.TaskTime == t2.TaskTime)
            {
                return 0;
            }
            else if (t1.TaskTime > t2.TaskTime)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }


        private static void ScheduleMethod(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                CultureInfo myCi = CommonLocaleInfo.GetVdeInstalledCulture();
                Thread.CurrentThread.CurrentCulture = myCi;
                Thread.CurrentThread.CurrentUICulture = myCi;

                // The timer stays off until the finally block, so a long task never overlaps the
                // next tick. The next check comes about two seconds after the tick's work ends.
                m_ScheduleTimer.Enabled = false; // stop timer till task will no be comleted

                // One timestamp both ends this window and starts the next one, so no instant falls
                // between two windows.
                DateTime timeTo = DateTime.Now;

                Task task = null;
                string dbName = null;
                lock (typeof(VDEScheduler))
                {
                    // Half-open window [m_PrevCheck, now): each saved time is queued once per
                    // crossing. Example: ticks at 09:59:59 and 10:00:01 queue a 10:00:00 task once.
                    // Collected under the same lock, so a schedule cleared or deleted meanwhile
                    // is not queued.
                    m_TasksListToExecute.AddRange(GetTaskForExecute(m_PrevCheck, timeTo));
                    m_TasksListToExecute.Sort(CompareTask);
                    m_PrevCheck = timeTo;

                    // At most one run starts per tick, even when several are due; the others wait
                    // for later ticks two seconds apart. Only time of day is compared, so a queued
                    // run is due once the clock has reached its time.
                    if (m_TasksListToExecute.Count != 0 && m_TasksListToExecute[0].TaskTime <= DateTime.Now.TimeOfDay)
                    {
                        task = m_TasksListToExecute[0];
                        // Removed before execution, so a run that throws is not repeated.
                        m_TasksListToExecute.RemoveAt(0);
                        // The name is read under the lock because DeleteDatabaseTasks removes
                        // entries from this map.
                        dbName = m_DatabasesGuids[task.DBGuid];
                    }
                }

                if (task != null)
                {
                    string messText = ResourceLoaderStr.GetString("SchedulerTaskBegin");

                    WriteEventLogRecord(dbName, messText, MessageType.Success);
                    // Runs outside the lock, so schedule edits and saves are not blocked while the
                    // task executes.
                    bool executeResult = VDETaskExecutor.ExecuteTask(dbName);

                    if (!executeResult)
                    {
                        // On the first failure the clone's time moves five minutes later, for
                        // example from 10:00 to 10:05, and the clone is queued again. The flag
                        // then stays set, so a second failure is only logged and the run is
                        // dropped.
                        if (!task.FirstExecuteFailed)
                        {
                            task.FirstExecuteFailed = true;
                            task.TaskTime = task.TaskTime.Add(m_TimeShiftOnError);
                            lock (typeof(VDEScheduler))
                            {
                                m_TasksListToExecute.Add(task);
                            }
                            messText = ResourceLoaderStr.GetString("SchedulerTaskPostpone");
                            WriteEventLogRecord(dbName, messText, MessageType.Error);
                        }
                        else
                        {
                            messText = ResourceLoaderStr.GetString("SchedulerTaskError");
                            WriteEventLogRecord(dbName, messText, MessageType.Error);
                        }
                    }
                    else
                    {
                        messText = ResourceLoaderStr.GetString("SchedulerTaskSucceful");
                        WriteEventLogRecord(dbName, messText, MessageType.Success);
                    }
                }
            }
            finally
            {
                
                // Re-enabled even if logging or task execution threw, so a tick that fails does
                // not stop later ticks.
                m_ScheduleTimer.Enabled = true; // run timer
            }
        }

        /// <summary>
        /// Called from inside ScheduleMethod's lock. Taking the type lock again succeeds because
        /// Monitor locks are reentrant on the same thread.
        /// </summary>
        private static IEnumerable<Task> GetTaskForExecute(DateTime timeFrom, DateTime timeTo)
        {
            List<Task> tasksForExec = new List<Task>();
            // лочим тип а не объект типа, т. к. состояние синглетона зависит не от конкретного объекта
            // а от типа объекта
            lock (typeof(VDEScheduler))
            {
                foreach (KeyValuePair<Guid,DBTasksInfo> tasks in m_DBTasksList)
                {
                    if (tasks.Value.Enabled)
                    {
                        foreach (Task task in tasks.Value.Tasks)
                        {
                            // Each time is placed on today's date as of this tick. Just after
                            // midnight, a 00:00:00 time falls inside the window that began shortly
                            // before midnight.
                            DateTime execTime = DateTime.Today.Add(task.TaskTime);
                            if (execTime >= timeFrom && execTime < timeTo)
                            {
                                Task taskForExec = (Task)task.Clone();
                                taskForExec.DBGuid = tasks.Value.DBGuid;
                                tasksForExec.Add(taskForExec);
                            }
                        }
                    }
                }
            }
            return tasksForExec;
        }

        /// <summary>
        /// Linear search over the names that returns the first exact, case-sensitive match.
        /// Guid.Empty tells the callers that the name is unknown.
        /// </summary>
        private static Guid GetDbGuid(string dbName)
        {
            Guid dbGuid = Guid.Empty;
            foreach (KeyValuePair<Guid, string> info in m_DatabasesGuids)
            {
                if (info.Value == dbName)
                {
                    dbGuid = info.Key;
                    break;
                }
            }

            return dbGuid;
        }


        /// <summary>
        /// Fills m_DBTasksList from scheduler.xml. Each database element starts a block that
        /// collects the time elements after it. A block is added when the next database element, or
        /// the end of the file, is reached.
        /// </summary>
        private static void ReadXMLFile(string folder)
        {
            try
            {
                //загружаем дерево настроек
                XmlTextReader reader = new XmlTextReader(folder + @"\scheduler.xml");
                // With no resolver set, external resources referenced by the file are not loaded.
                reader.XmlResolver = null;
                bool blockExists = false;
                // A placeholder, so time elements that appear before any database element have
                // somewhere to go. It is never added, because blockExists is still false.
                DBTasksInfo block = new DBTasksInfo();
                while (reader.Read())
                {
                    if (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        string elName = reader.Name;
                        switch (elName)
                        {
                            case "database":
                                {
                                    if (blockExists)
                                    {
                                        m_DBTasksList.Add(block.DBGuid, block);
                                    }
                                    block = new DBTasksInfo();
                                    // Clears the default midnight task, so only the times listed
                                    // in the file are kept.
                                    block.Tasks.Clear();
                                    blockExists = true;

                                    int count = reader.AttributeCount;
                                    for (int i = 0; i < count; i++)
                                    {
                                        try
                                        {
                                            // A missing or unparsable dbid throws before enabled
                                            // is read, which leaves the block with Guid.Empty and
                                            // disabled. A bad enabled value keeps the parsed Guid
                                            // and leaves the block disabled.
                                            block.DBGuid = new Guid(reader.GetAttribute("dbid"));
                                            block.Enabled = Convert.ToBoolean(reader.GetAttribute("enabled"));
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                    reader.Read();
                                }
                                break;
                            case "time":
                                {
                                    reader.Read();
                                    // Reading moves to the element's text node. An empty element
                                    // or a whitespace-only node adds no time, and an unparsable
                                    // value throws to the outer catch, which loses the current
                                    // block.
                                    if (reader.Value.Length != 0 && reader.Value != "\r\n")
                                    {
                                        VDEScheduler.Task task = 
                                            new VDEScheduler.Task(Convert.ToDateTime(reader.Value).TimeOfDay);
                                        block.Tasks.Add(task);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                if (blockExists)
                {
                    // Adds the last block. If its Guid is already present, Add throws here or at
                    // the database case, and the catch below returns, keeping the blocks already
                    // added.
                    m_DBTasksList.Add(block.DBGuid, block);
                }

                reader.Close();

            }
            catch
            {
                return; // ignore file error - settimgs will be unacceptable only
            }
        }
    }
}
