/*
 * Windows service host for the server. OnStart reads an optional start delay and returns after
 * starting an initialisation thread. That thread waits out the delay and any older copy of the
 * same executable, then makes repeated passes until one succeeds, pausing one second after each
 * failure. Each pass purges the managed file cache, makes sure the SQL Server instance is running,
 * sets its memory per query, calls VDEScheduler.InitScheduller, configures remoting once and reads
 * the lease settings. Every wait watches one termination event; OnStop sets that event, purges the
 * cache again and waits until wave deletion has finished.
 */
using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.IO;
using System.Data.SqlClient;
using System.Configuration;
using System.Runtime.Remoting;
using System.Threading;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    public class VDEService : ServiceBase
    {
        /// <summary>
        /// Polling period for wave deletion in OnStop. It is also the pause between scans for older
        /// copies of the process.
        /// </summary>
        private const int DELETE_WAVE_THREADS_CHECK_PERIOD_MS = 1000;
        private const int SERVICE_STOP_WAVE_TIMEOUT_MS = 1000;

        /// <summary>
        /// OnStop sets this event, and the TerminatedEvent property exposes it. Because it is
        /// manual-reset, it stays signalled, so every later check in the start-up path sees that
        /// the service is stopping.
        /// </summary>
        private static readonly ManualResetEvent s_TerminatedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Lease settings read from app settings in ServiceInitMethod. LifetimeString keeps the raw
        /// text, or null if the key is absent; each number stays 0 when its key is absent.
        /// </summary>
        public static string LifetimeString;
        public static double Lifetime;
        public static double RenewOnCallTime;
        public static double SponsorShipTimeout;

        /// <summary>
        /// Start delay in milliseconds. It stays 0, meaning no delay, when the setting is missing
        /// or empty.
        /// </summary>
        private int m_ServiceInitDelayInMs;

        public VDEService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives other code in the assembly access to the shared termination event.
        /// </summary>
        internal static ManualResetEvent TerminatedEvent
        {
            get { return s_TerminatedEvent; }
        }

        protected override void OnStart(string[] args)
        {
            var currentCulture = CommonLocaleInfo.GetVdeInstalledCulture();

            Thread.CurrentThread.CurrentCulture = currentCulture;
            Thread.CurrentThread.CurrentUICulture = currentCulture;

            // For example, the key becomes "Zenledor.VDESrv.VDEService_ServiceInitDelayInMs".
            string key = GetType().FullName + "_ServiceInitDelayInMs";
            // AppSettings returns null for a key that is absent, and IsNullOrEmpty treats that the
            // same as an empty value.
            string value = ConfigurationManager.AppSettings[key];

            if (!String.IsNullOrEmpty(value))
            {
                Trace.WriteLine("VDEService::ServiceInitDelayInMs = " + value);
                // Int32.Parse throws on non-numeric text, and the exception leaves OnStart. A
                // negative value parses but later means no delay, because ServiceInitMethod only
                // sleeps for values above 0.
                m_ServiceInitDelayInMs = Int32.Parse(value);
            }

            // Initialisation runs on its own thread, so OnStart returns without waiting for the
            // delay, the previous process or SQL Server.
            var serviceInitThread = new Thread(ServiceInitMethod);

            serviceInitThread.Start();
        }

        /// <summary>
        /// Sets the termination event first, so the initialisation thread stops at its next check.
        /// Then it purges the managed cache through a new FileCache, and blocks, checking once a
        /// second with no time limit, until DeleteWavesFromFiles reports that no deletion is
        /// running.
        /// </summary>
        protected override void OnStop()
        {
            s_TerminatedEvent.Set();

            var cache = new FileCache(CacheMode.OnlyManagedDataCache);
            cache.PurgeCache();

            while (DeleteWavesFromFiles.WavesAreDeleting())
            {
                Thread.Sleep(DELETE_WAVE_THREADS_CHECK_PERIOD_MS);
            }
        }

        /// <summary>
        /// Blocks until no other process runs the same executable file, checking once a second, or
        /// until termination is signalled.
        /// </summary>
        private void WaitForPreviousProcessesExits()
        {
            // Under Mono the main module of every managed program is the runtime itself, so other
            // Mono programs would be taken for older copies; mono-service's lock file keeps a
            // second copy out.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }

            Process currentProcess = Process.GetCurrentProcess();
            // GetProcessesByName takes a name without its extension; for example, a path ending in
            // VDESrv.exe gives VDESrv.
            string currentProcessName = Path.GetFileNameWithoutExtension(currentProcess.MainModule.FileName);

            do
            {
                bool allOtherProcessesExited = true;

                try
                {
                    Process[] processesByName = Process.GetProcessesByName(currentProcessName);

                    foreach (Process process in processesByName)
                    {
                        ProcessModule processMainModule = process.MainModule;

                        // A matching name is not enough: a process counts only if its main module
                        // path equals ours, so a program with the same name elsewhere is skipped.
                        if (processMainModule.FileName != currentProcess.MainModule.FileName)
                        {
                            continue; // not our process
                        }

                        if (process.Id == currentProcess.Id)
                        {
                            continue; // current process found
                        }

                        // WaitForExit(0) returns at once. It is true only if that process has
                        // already exited.
                        allOtherProcessesExited = process.WaitForExit(0);

                        if (!allOtherProcessesExited)
                        {
                            break; // other process active, stop others checks
                        }
                    }
                }
                catch
                {
                    // Any failure while scanning, including reading another process's MainModule,
                    // counts as a process still running, so the scan is repeated after the pause.
                    allOtherProcessesExited = false;
                }

                // Otherwise the method waits one second and scans again. If termination is
                // signalled during that wait, it returns even though the other copy may still be
                // running, and the caller checks termination next.
                if (allOtherProcessesExited)
                {
                    return;
                }
            } while (!s_TerminatedEvent.WaitOne(DELETE_WAVE_THREADS_CHECK_PERIOD_MS, false));
        }

        /// <summary>
        /// Start-up sequence on the initialisation thread. The loop repeats every step from the
        /// cache purge onward until one pass completes, and it exits early whenever termination is
        /// signalled.
        /// </summary>
        private void ServiceInitMethod()
        {
            if (m_ServiceInitDelayInMs > 0)
            {
                Trace.WriteLine("Service init delay " + m_ServiceInitDelayInMs + " ms ...");
                Thread.Sleep(m_ServiceInitDelayInMs);
            }

            WaitForPreviousProcessesExits();

            // WaitForPreviousProcessesExits may have returned because of termination, so this is
            // checked before any setup work.
            if (s_TerminatedEvent.WaitOne(0, false))
            {
                return;
            }

            // The event logs, and the exception reporter if none is set yet, are created before
            // the loop; the loop reports its failures through VDException.Report.
            VDEventLogsProvider.EventLogs = new VDEventLogs();

            if (VDException.ms_reporter == null)
            {
                //Take event log reader reference
                VDException.ms_reporter = new ServerExceptionReporter(VDEventLogsProvider.EventLogs);
            }

            string exceptionString = null;
            FileCache fileCache = null; // ensure single instance
            var remotingConfigured = false;

            while (true)
            {
                try
                {
                    if (fileCache == null)
                    {
                        fileCache = new FileCache(CacheMode.OnlyManagedDataCache);
                    }

                    // The purge runs on every pass, including passes after a failure.
                    fileCache.PurgeCache();

                    // CheckSQLService and ConfigSQLService can each return early on termination
                    // without finishing their work, so termination is checked after each call.
                    CheckSQLService();
                    if (s_TerminatedEvent.WaitOne(0, false))
                    {
                        break;
                    }

                    ConfigSQLService();
                    if (s_TerminatedEvent.WaitOne(0, false))
                    {
                        break;
                    }

                    // This is called on each pass that gets this far, so a failure further down
                    // makes it run again on the next pass.
                    VDEScheduler.InitScheduller();

                    string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    // The config file name is fixed and resolved against the application's base
                    // directory, not the current directory.
                    string configFile = Path.Combine(baseDirectory, "VDESrv.exe.config");

                    Trace.WriteLine("VDEService:: Configuration File : " + configFile);

                    // The flag limits remoting configuration to one call, even when a later step
                    // fails and the pass is repeated.
                    if (!remotingConfigured)
                    {
                        RemotingConfiguration.Configure(configFile, false);

                        remotingConfigured = true;
                    }

                    string typeName = GetType().FullName;

                    // Each key is the type's full name plus a suffix, for example
                    // Zenledor.VDESrv.VDEService_LifeTime.
                    LifetimeString = ConfigurationManager.AppSettings[typeName + "_LifeTime"];

                    string RenewOnCallTimeString = ConfigurationManager.AppSettings[typeName + "_RenewOnCallTime"];

                    string SponsorShipTimeoutString = ConfigurationManager.AppSettings[typeName + "_SponsorShipTimeout"];

                    Trace.WriteLine("VDEService::TypeName = " + typeName);
                    Trace.WriteLine("VDEService::Lifetime = " + LifetimeString);
                    Trace.WriteLine("VDEService::RenewOnCallTime = " + RenewOnCallTimeString);
                    Trace.WriteLine("VDEService::SponsorShipTimeout = " + SponsorShipTimeoutString);

                    // The values are reset before parsing, so a key missing on this pass leaves 0
                    // rather than an earlier value. Double.Parse uses the thread's current culture
                    // and throws on text it cannot read; the catch below reports that, and the
                    // pass is repeated.
                    Lifetime = 0;
                    RenewOnCallTime = 0;
                    SponsorShipTimeout = 0;

                    if (LifetimeString != null)
                    {
                        Lifetime = Double.Parse(LifetimeString);
                    }

                    if (RenewOnCallTimeString != null)
                    {
                        RenewOnCallTime = Double.Parse(RenewOnCallTimeString);
                    }

                    if (SponsorShipTimeoutString != null)
                    {
                        SponsorShipTimeout = Double.Parse(SponsorShipTimeoutString);
                    }

                    // The loop ends here only after every step above has succeeded.
                    break;
                }
                catch (Exception ex)
                {
                    // The full exception text is compared with the previous one, so a failure that
                    // repeats every second is reported once until its text changes.
                    var strEx = ex.ToString();

                    if (exceptionString != strEx)
                    {
                        exceptionString = strEx;

                        VDException.Report(ex, "VDEServer", "VDEServer");
                    }
                }

                // One-second pause between passes, which ends the loop as soon as termination is
                // signalled.
                if (s_TerminatedEvent.WaitOne(1000, false))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Writes an error record whose stack text puts every inner exception's trace ahead of the
        /// outer one, skipping inner exceptions without a trace. For example, an outer exception O
        /// with inner I1, whose own inner is I2, gives the I2 block, then the I1 block, then O's
        /// trace: innermost first.
        /// </summary>
        private static void WriteExceptionToLog(Exception ex, IVDEventLog log)
        {
            string stackTraces = ex.StackTrace;

            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                if (!String.IsNullOrEmpty(inner.StackTrace))
                {
                    stackTraces = string.Format("Inner exception stack trace --->\n{0}\nEnd of inner exception stack trace.\n{1}", inner.StackTrace, stackTraces);
                }
            }

            // Source and message come from the outer exception only. The other fields are fixed:
            // the local time, empty strings, the category ConfigIPC, VDEError and -1.
            VDEventLogRecord eventLogRecord = new VDEventLogRecord(
                DateTime.Now,
                "",
                "ConfigIPC",
                MessageType.VDEError,
                -1,
                ex.Source,
                ex.Message,
                "",
                "",
                stackTraces);

            log.Write(eventLogRecord);
        }

        /// <summary>
        /// State shared by ConfigSQLService and the pool thread: the connection to open, the event
        /// to set afterwards, and Error. The pool thread writes Error on an open failure; the
        /// caller writes it on an unexpected wait result.
        /// </summary>
        private class OpenSqlConnectionThreadProcArgs
        {
            public SqlConnection SqlConnection { get; private set; }
            public EventWaitHandle CompleteEvent { get; private set; }
            public Exception Error { get; set; }

            public OpenSqlConnectionThreadProcArgs(SqlConnection sqlConnection, EventWaitHandle completeEvent)
            {
                SqlConnection = sqlConnection;
                CompleteEvent = completeEvent;
                Error = null;
            }
        }

        /// <summary>
        /// Makes sure the SQL Server service is running. A stopped or stopping service is first
        /// waited on until it stops, then started; a paused one is continued; any other state is
        /// just waited on until it reaches Running. Each wait lasts 0.5 s. A timeout repeats the
        /// whole check after one second unless termination is signalled, and any other exception
        /// propagates to the caller.
        /// </summary>
        static void CheckSQLService()
        {
            // Without the Windows service control manager (Mono on Unix) ServiceController throws
            // NotImplementedException: the instance is then reached through its connection only.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }

            var timeout = new TimeSpan(0, 0, 0, 0, 500);  // 0.50 sec

            // ServiceController accepts this display name. Its instance part matches the
            // VDE_SQL_SERVER instance in ConfigSQLService's connection string.
            using (var sc = new ServiceController("SQL Server (VDE_SQL_SERVER)"))
            {
                while (true)
                {
                    try
                    {
                        switch (sc.Status)
                        {
                            case ServiceControllerStatus.Stopped:
                            case ServiceControllerStatus.StopPending:
                                // The service must reach Stopped before it is started, because
                                // Start is rejected while it is still stopping.
                                sc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                                sc.Start();

                                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
                                break;

                            case ServiceControllerStatus.Paused:
                                sc.Continue();

                                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
                                break;

                            // Running returns at once, and StartPending or ContinuePending get 0.5
                            // s. PausePending can only time out here, so it is retried until it
                            // becomes Paused and takes the Continue branch.
                            default:
                                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
                                break;
                        }

                        break;
                    }
                    catch (System.ServiceProcess.TimeoutException)
                    {
                        // False means termination was not signalled within the second, so the
                        // check runs again; true leaves without the service running.
                        if (!s_TerminatedEvent.WaitOne(1000, false))
                        {
                            continue;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread. It never throws: any failure is stored in args.Error, and the
        /// complete event is set afterwards unless the caller has already left and disposed it.
        /// </summary>
        private static void OpenSqlConnectionThreadProc(object state)
        {
            var args = (OpenSqlConnectionThreadProcArgs)state;

            try
            {
                // Open can block for up to the 60-second Connect Timeout. Because it runs on a
                // pool thread, ConfigSQLService can stop waiting as soon as termination is
                // signalled.
                args.SqlConnection.Open();
            }
            catch (Exception e)
            {
                args.Error = e;
            }

            try
            {
                args.CompleteEvent.Set();
            }
            catch (ObjectDisposedException)
            {
                // The caller stopped waiting; close a connection that may have opened late.
                args.SqlConnection.Dispose();
            }
        }

        /// <summary>
        /// Opens a connection to master on the local VDE_SQL_SERVER instance, using the client
        /// checker's credentials, then sets the server's minimum memory per query. This thread
        /// waits until either the pool thread's open finishes or termination is signalled. On
        /// termination it returns at once without configuring anything; a failed open is thrown
        /// here for ServiceInitMethod to report and retry.
        /// </summary>
        static void ConfigSQLService()
        {

            IClientChecker testClientClass = ClientCheckerProvider.GetInstance();
            string userName;
            string password;
            testClientClass.GetSQLServerAccessParameters(out userName, out password);

            const string connectionStringFormat =
                "Data Source=localhost\\VDE_SQL_SERVER;" +
                "Initial Catalog=master;" +
                "User ID={0};" +
                "Password={1};" +
                "Connect Timeout=60";

            string connectionString = string.Format(connectionStringFormat, userName, password);

            // Convert.ToInt32 returns 0 for a missing (null) setting and throws on non-numeric
            // text.
            int memPerQuery = Convert.ToInt32(ConfigurationManager.AppSettings["Zenledor.VDESrv.MSSQL_MemoryPerQueryKb"]);

            // Any value below 512, including the 0 from a missing key, becomes 512. For example,
            // 256 gives 512, while 2048 is kept.
            if (memPerQuery < 512 || memPerQuery > int.MaxValue)
            {
                memPerQuery = 512;
            }

            // Minimum memory per query is an advanced option, so the batch enables advanced
            // options, sets the value, then disables them again. The final RECONFIGURE WITH
            // OVERRIDE applies the new value together with the disable.
            string sql = String.Format(
              @"
                EXEC sys.sp_configure N'show advanced options', N'1'  RECONFIGURE WITH OVERRIDE
                EXEC sys.sp_configure N'min memory per query (KB)', N'{0}'
                EXEC sys.sp_configure N'show advanced options', N'0'  RECONFIGURE WITH OVERRIDE",
                memPerQuery);

            // The event's using block encloses the connection's, so after the early return the
            // connection is disposed before the event. A pool thread that finishes later then gets
            // ObjectDisposedException from Set.
            using (var openConnComplete = new ManualResetEvent(false))
            {
                // Index order matters: WaitAny returns 0 for termination and 1 for open
                // completion. When both are set it reports the lowest index, so termination takes
                // priority.
                var waitHandles = new WaitHandle[] { s_TerminatedEvent, openConnComplete };

                using (var sqlcon = new SqlConnection(connectionString))
                {
                    var args = new OpenSqlConnectionThreadProcArgs(sqlcon, openConnComplete);

                    ThreadPool.QueueUserWorkItem(OpenSqlConnectionThreadProc, args);

                    int waitResult = WaitHandle.WaitAny(waitHandles, Timeout.Infinite, false);

                    switch (waitResult)
                    {
                        case 0: // s_TerminatedEvent is signaled
                            return; // terminate as soon as possible

                        case 1: // openConnComplete is signaled
                            break; // open connection will be completed immediatelly

                        // With an infinite wait, any other result is unexpected; it is stored as
                        // Error so it is thrown below like an open failure.
                        default:
                            args.Error = new Exception(string.Format("waitResult = {0}", waitResult));
                            break;
                    }

                    // A failure from the pool thread's Open is thrown on this thread, where
                    // ServiceInitMethod's loop catches it.
                    if (args.Error != null)
                    {
                        throw args.Error;
                    }

                    using (var cmd = new SqlCommand(sql, sqlcon))
                    {
                        // The command runs on the connection the pool thread opened. The enclosing
                        // using blocks then dispose the connection and the event.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer components only when called with disposing set to true, then lets
        /// ServiceBase release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the name ServiceBase uses for this service.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "VDEService";
        }
        #endregion
    }
}
