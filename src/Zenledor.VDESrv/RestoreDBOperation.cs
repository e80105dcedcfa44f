/*
 * Restores a client-supplied database archive into a new, uniquely named database on the server,
 * in one of two formats. It first claims the name in a shared static list under a lock. If the
 * archive is not already on the server, it pulls it in through a child transfer operation. A zip
 * holding a SQL backup is unpacked, restored through T-SQL, and its side files are moved into the
 * database folder. The other format creates an empty base through a child create operation and
 * then runs an importer. On failure, the folder or new database is removed, progress is spread
 * over fixed percentage bands, and temporary files are deleted at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDECommonSrv;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Threading;
using Zenledor.VDEOldDatabaseImport;
using SharpZipLib = ICSharpCode.SharpZipLib;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Runs as a child operation under BaseOperation and reports progress. Its DoOperation must run
    /// only after DBName has been set, because every path, SQL statement and uniqueness check is
    /// built from m_DBName.
    /// </summary>
    class RestoreDBOperation : BaseOperation
    {
	    /// <summary>
	    /// Overall progress is split into bands: file transfer from 0 to PROGRESS_CREATE_DB_BEGIN,
	    /// creation up to PROGRESS_IMPORT_DB_BEGIN (60), and import from 60 to
	    /// PROGRESS_IMPORT_DB_END (80).
	    /// </summary>
	    private const int PROGRESS_TRANSFER_FILE_BEGIN = 0;
        /// <summary>
        /// Not const because the constructor sets it to 0 for a local client. That collapses the
        /// transfer band and stretches the create band to 0–60.
        /// </summary>
        private readonly int PROGRESS_CREATE_DB_BEGIN = 20;
        private const int PROGRESS_IMPORT_DB_BEGIN = 60;
        private const int PROGRESS_IMPORT_DB_END = 80;
        /// <summary>
        /// Names of restores currently running in this process, shared by every instance. It is
        /// read and changed only while m_ListLock is held, so two restores cannot claim the same
        /// name at once.
        /// </summary>
        private static readonly List<string> m_DBNamesInRestoreProcessed = new List<string>();
        /// <summary>
        /// The query returns one row per file in the backup. RestoreDB reads its Type and
        /// logicalName columns to learn the logical names that the MOVE clauses need.
        /// </summary>
        protected const string m_GetBackupPartsSQLtemplate = "RESTORE FILELISTONLY FROM DISK = '{0:G}'";
        /// <summary>
        /// params: DB name; full backup path; DB files path; DB backup D logical name; DB backup L logical name
        /// </summary>
        protected const string m_RestoreSQLTemplate =
            "RESTORE DATABASE [{0:G}]\r\n\t        FROM DISK = '{1:G}'\r\n\t        WITH MOVE '{3:G}' TO \r\n                    '{2:G}\\{0:G}\\{0:G}.mdf', \r\n                MOVE '{4:G}' \r\n                TO '{2:G}\\{0:G}\\{0:G}_LOG.ldf'";
        /// <summary>
        /// Runs inside the freshly restored database once the connection has switched to it, making
        /// the login named Admin its owner.
        /// </summary>
        protected readonly string m_ChangeDBOwner = "EXEC dbo.sp_changedbowner @loginame = N'Admin', @map = false";

        protected string m_DBName;
        /// <summary>
        /// Holds the path passed to the constructor until a transfer runs; after that it holds the
        /// first file name the transfer received. The finally block of DoOperation deletes whatever
        /// path this holds, except in the local case.
        /// </summary>
        protected string m_TempFileName;
        /// <summary>
        /// Worked out once in the constructor. It records whether the supplied path already
        /// existed, so a file the local client owns is not deleted at the end.
        /// </summary>
        private readonly bool m_IsLocalFileName;
        /// <summary>
        /// Passed to the transfer operation and polled by DoOperation to learn when the upload has
        /// finished.
        /// </summary>
        protected readonly EventWaitHandle m_ReceiveDoneEvent;

        /// <summary>
        /// Текущий объект, которым манипулируем.
        /// </summary>
        protected AsyncOperation m_Operation;

        /// <summary>
        /// Created only when the archive must be transferred. NextData forwards incoming data
        /// chunks to it.
        /// </summary>
        protected TransferFileToServerOperation m_TransferOperation;

        /// <summary>
        /// Chooses the path through DoOperation: false means a zip with a SQL .bak, true means the
        /// create-then-import path.
        /// </summary>
        protected readonly bool m_VDStandartArchiveFormat;
        protected readonly CalcNotations m_VDStandartArchiveCalcNotation;

        /// <summary>
        /// Signalled by OnCreateDBOperationCompleted, which first stores the completion arguments
        /// in the next field so the waiting thread can read them after the wait.
        /// </summary>
        private ManualResetEvent m_CreateDBCompleted;
        private OperationAsyncCompletedEventArgs m_CreateDBCompletedEventArgs;
        private static readonly object m_ListLock = new object();
        /// <summary>
        /// Set when the failure is a bad name or a name clash. In those cases the folder
        /// DBCatalog\DBName may belong to an existing base, so the catch block must not delete it.
        /// </summary>
        private bool m_CantDeleteDB;
        /// <summary>
        /// Set once the name is added to the static list. It makes the finally block remove the
        /// name on every exit after that point.
        /// </summary>
        private bool m_UnregisterProcessedDB;

        #region public propeties
        public string DBName
        {
            get { return m_DBName; }
            set { m_DBName = value; }
        }
        #endregion
        
        #region constructor

        /// <summary>
        /// Takes the archive format, the calculation notation for a newly created base, and a path
        /// that may already point to the archive on this machine. It sets the operation to require
        /// structure-write blocking and M rights.
        /// </summary>
        public RestoreDBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation, string localFileName) :
            base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpRestoreDBName");
            m_ActivityName = ResourceLoaderStr.GetString("OpRestoreDBName");
            m_ReceiveDoneEvent = new ManualResetEvent(false);

            m_OperationAction = OperationActionType.BaseManagement;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.Rights = ReqRights.M;
            m_UseSQL = false; 

            m_VDStandartArchiveFormat = VDStandartArchiveFormat;
            m_VDStandartArchiveCalcNotation = VDStandartArchiveCalcNotation;

            m_TempFileName = localFileName;
            m_IsLocalFileName = File.Exists(m_TempFileName);

            // For a local client no network transfer band is needed, so the create band starts at
            // 0. In that case any transfer that still runs reports into a zero-width range.
            if (m_CurrentHandler.CurrentClientHandler.IsLocalIP)
                PROGRESS_CREATE_DB_BEGIN = 0;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Each data chunk the client sends for the upload goes straight to the child transfer
        /// operation. This call therefore relies on m_TransferOperation having been created in
        /// DoOperation.
        /// </summary>
        public override bool NextData(object userData)
        {
            return m_TransferOperation.NextData(userData);
        }

        #endregion

        #region Protected methods.

        /// <summary>
        /// Основной метод операции базы АСТД.
        /// </summary>
        /// <param name="numberToCheck">Номер операции</param>
        /// <param name="asyncOp">AsyncOperation</param>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Stored so that the SendProgress calls in helper methods report against the same
            // async operation.
            m_Operation = asyncOp;
            Exception error = null;
            // Collects every file extracted from the archive. The finally block deletes whatever
            // is still present, including files already moved elsewhere, whose delete calls are
            // swallowed.
            var unpackedFiles = new List<string>(0);

            try
            {
                WriteLogMessage(string.Format(ResourceLoaderStr.GetString("RestoreDBOperationStarted"), m_DBName), "", "", m_OperationName, MessageType.Information);

                // The name becomes a folder name and part of file paths. Rejecting it here keeps
                // paths such as DBCatalog\.. from being built, and skips the folder cleanup in the
                // catch block.
                if (!IsValidDBFolderName(m_DBName))
                {
                    m_CantDeleteDB = true;
                    throw new ArgumentException("Invalid database name: " + m_DBName);
                }

                // The check of existing bases and the claim on the name are made under one lock,
                // so two concurrent restores cannot both pass the check for the same name. The
                // lock object is static like the list, so this holds across all instances.
                lock (m_ListLock)
                {
                    var currentHandler = m_CurrentHandler.CurrentClientHandler;
                    // The base list is copied before it is searched, so the loop works on a
                    // snapshot. The comparison is an exact, case-sensitive string match.
                    var currentBases = (string[])DataObjectsDispatcher.GetInstance().GetBasesList(currentHandler).Clone();

                    foreach (var currentBase in currentBases)
                    {
                        if (currentBase == m_DBName)
                        {
                            m_CantDeleteDB = true;
                            throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                    "",
                                    m_OperationName,
                                    MessageType.Error,
                                    -1,
                                    m_OperationName,
                                    ResourceLoaderStr.GetString("OpRestoreDBErrorRestoreSQLBackup"),
                                    string.Format(ResourceLoaderStr.GetString("OpRestoreDBAlreadyExistsDBNameReason"), m_DBName),
                                    ResourceLoaderStr.GetString("OpRestoreDBAlreadyExistsDBNameRecomendation"),
                                    ReportType.StandartReport,
                                    DetailType.OperationDetails);
                        }
                    }

                    // A second restore with the same name that is still running has not yet
                    // appeared in the base list, so the static list is checked as well.
                    foreach (var processedDbName in m_DBNamesInRestoreProcessed)
                    {
                        if (processedDbName == m_DBName)
                        {
                            m_CantDeleteDB = true;
                            throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                    "",
                                    m_OperationName,
                                    MessageType.Error,
                                    -1,
                                    m_OperationName,
                                    ResourceLoaderStr.GetString("OpRestoreDBErrorRestoreSQLBackup"),
                                    string.Format(ResourceLoaderStr.GetString("OpRestoreDBAlreadyProcessedDBNameReason"), m_DBName),
                                    ResourceLoaderStr.GetString("OpRestoreDBAlreadyExistsDBNameRecomendation"),
                                    ReportType.StandartReport,
                                    DetailType.OperationDetails);
                        }
                    }
                    // From here until UnregisterProcessedDB runs, any other restore of this name
                    // fails with the already-processed error.
                    m_DBNamesInRestoreProcessed.Add(m_DBName);
                    m_UnregisterProcessedDB = true;
                }

                m_ActivityName = ResourceLoaderStr.GetString("OpRestoreDBGetFile");

                // The transfer is skipped only when the client is local and the given path exists
                // on this machine. In that case the archive is read in place.
                if (!m_CurrentHandler.CurrentClientHandler.IsLocalIP || !File.Exists(m_TempFileName))
                {
                    SendProgress(1, m_Operation, m_ActivityName);
                    //Загружаем/копируем файл с архивом DB на сервер
                    m_TransferOperation = new TransferFileToServerOperation(this, m_ContextObject, m_ContextObject.DBCatalog, 1,
                                                                            m_ReceiveDoneEvent, PROGRESS_TRANSFER_FILE_BEGIN, PROGRESS_CREATE_DB_BEGIN);
                    m_TransferOperation.ProgressChanged += ReportProgressTransferOperation;
                    m_TransferOperation.OnProgressReportDelegate = ReportProgressTransferOperation;

                    m_TransferOperation.Initialize(m_Dispatcher, CurrentClientHandler);
                    m_TransferOperation.Start(null);
                    // Waits in 300 ms steps so that a stop request can cancel the transfer. After
                    // a cancel, the code below still reads ReceivedFileNames[0] and the transfer
                    // result.
                    while (!m_ReceiveDoneEvent.WaitOne(300, true)) if (IsStopped()) { m_TransferOperation.Cancel(); break; }

                    // From here on, the received server-side copy is the archive. It is this copy
                    // that the finally block deletes.
                    m_TempFileName = m_TransferOperation.ReceivedFileNames[0];
                    if (m_TransferOperation.OperationResult.Error != null)
                    {
                        UnregisterProcessedDB();
                        throw new VDSrvException(m_TransferOperation.OperationResult.Error);
                    }
                }

                // Zip path: unpack to 75%, restore, then report 100%. Each step runs only if the
                // operation has not been stopped, and a stop simply skips the remaining steps.
                if (!m_VDStandartArchiveFormat)
                {
                    //Выполняем само выполнение операции
                    if (!IsStopped())
                    {
                        m_ActivityName = ResourceLoaderStr.GetString("OpRestoreDBUnpackFile");
                        SendProgress(PROGRESS_CREATE_DB_BEGIN, m_Operation, m_ActivityName);
                        // Fills unpackedFiles, which RestoreDB then searches for the .bak and the
                        // side files it moves.
                        UnpackTempFile(unpackedFiles);

                        m_ActivityName = ResourceLoaderStr.GetString("OpRestoreDBRestoreDB");
                        SendProgress(75, m_Operation, m_ActivityName);
                        if (!IsStopped())
                        {
                            RestoreDB(unpackedFiles);
                            m_ActivityName = ResourceLoaderStr.GetString("OpRestoreDBRestoreDB");
                            SendProgress(100, m_Operation, m_ActivityName);
                        }
                    }
                }
                else
                {
                    //Выполняем само выполнение операции
                    RestoreVDStandartArchive(m_TempFileName);
                }

                // The name is released before the success log line. The finally block releases it
                // again, which does nothing because List.Remove ignores a name that is not there.
                UnregisterProcessedDB();
                WriteLogMessage(string.Format(ResourceLoaderStr.GetString("RestoreDBOperationFinished"), m_DBName), "", "", m_OperationName, MessageType.Information);
            }
            catch (Exception ex)
            {
                WriteLogMessage(string.Format(ResourceLoaderStr.GetString("RestoreDBOperationFinishedWithErrors"), m_DBName), "", "", m_OperationName, MessageType.Information);
                // On failures after the name checks, the half-built folder DBCatalog\DBName is
                // removed recursively. Any error during that removal is ignored so the original
                // exception survives.
                if (!m_CantDeleteDB)
                    try
                    {
                        if (Directory.Exists(m_ContextObject.DBCatalog + "\\" + m_DBName))
                            Directory.Delete(m_ContextObject.DBCatalog + "\\" + m_DBName, true);
                    }
                    catch (Exception) { }

                // Callers receive only VDSrvException. Other exceptions are wrapped, and error is
                // set in both cases so the finally block reports the failure to Complete.
                if (!(ex is VDSrvException))
                {
                    error = new VDSrvException(ex);
                    throw error;
                }
                error = ex;
                throw;
            }
            finally
            {
                #region Окончание операции.

                // DBCreated is signalled to the context object only when no exception was caught.
                if (error == null)
                    m_ContextObject.DBCreated();

                if (m_UnregisterProcessedDB)
                    UnregisterProcessedDB();

                try
                {

                    foreach (string file in unpackedFiles)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch { }
                    }
                    // The archive file is deleted unless a local client supplied an existing file.
                    // Example: a remote client's upload is always deleted, while a local client's
                    // own file at an existing path is kept.
                    if (!m_CurrentHandler.CurrentClientHandler.IsLocalIP || !m_IsLocalFileName)
                        File.Delete(m_TempFileName);
                }
                catch { }

                // Complete runs on every path, success or failure, after cleanup, with the error
                // that was captured in the catch block.
                Complete(error, asyncOp);
                #endregion
            }
        }

        /// <summary>
        /// Example: "Plant1" passes, while "", "..", "a\b" and "a:b" fail. The first two are caught
        /// by the explicit checks, the others by Path.GetInvalidFileNameChars.
        /// </summary>
        private static bool IsValidDBFolderName(string name)
        {
            return !string.IsNullOrEmpty(name)
                   && name != "." && name != ".."
                   && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Uses the same static lock as the claim in DoOperation, so that removal does not race
        /// with another restore's check-and-add.
        /// </summary>
        private void UnregisterProcessedDB()
        {
            lock (m_ListLock)
            {
                m_DBNamesInRestoreProcessed.Remove(m_DBName);
            }
        }

        #endregion

        /// <summary>
        /// Second archive format. A child CreateDBOperation builds an empty base,
        /// OldDatabaseImporter fills it from the archive, and then a per-machine recalculation and
        /// a script file are run on it. If any step after creation fails, the new database is
        /// dropped again.
        /// </summary>
        private void RestoreVDStandartArchive(string fileName)
        {
            var createDb = new CreateDBOperation(this, m_ContextObject, m_VDStandartArchiveCalcNotation);
            createDb.OperationCompleted += OnCreateDBOperationCompleted;
            createDb.ProgressChanged += ReportProgressCreateDBOperation;

            createDb.Initialize(m_Dispatcher, CurrentClientHandler);
            // The event is created before Start so that the completion callback always finds a
            // non-null event to Set.
            m_CreateDBCompleted = new ManualResetEvent(false);
            createDb.Start(null);
            
            // Blocks without a timeout until the create operation calls back. The stored arguments
            // are read only after this wait returns.
            m_CreateDBCompleted.WaitOne();
            if (m_CreateDBCompletedEventArgs.Error != null)
            {
                UnregisterProcessedDB();
                throw new VDSrvException(m_CreateDBCompletedEventArgs.Error);
            }
            SqlConnection dbConnection = null;
            SqlCommand dbCommand = null;

            try
            {
                // Connects by database name, using the SQL context shared with the base operation.
                dbConnection = m_ContextSQL.SQLConnect(m_DBName);

                m_ActivityName = ResourceLoaderStr.GetString("OpRestoreDBImportOldArchive");
                IVDEventLog eventLog = VDEventLogsProvider.EventLogs.OpenLog(m_ContextObject.DBName);
                var importer = new OldDatabaseImporter(dbConnection, (IVDEventLogWriter)eventLog, m_CurrentHandler.CurrentClientHandler.ClientName);
                importer.ProgressChanged += ReportProgressImportOldDB;
                // Reports through ReportProgressImportOldDB into the 60–80 band and writes its
                // events to the log opened for the context object's database.
                importer.Import(fileName, m_ContextDataManage.WavesDataManager);
                dbConnection.ChangeDatabase(m_DBName);

                // Calls USP_RECALC_PARAM_REGIONS_ARRAY once for each MACHINE_ID in TMACHINES,
                // walking a server-side cursor until @@FETCH_STATUS is no longer 0.
                dbCommand = new SqlCommand(
                    "DECLARE @MACHINE_ID AS UNIQUEIDENTIFIER\r\n" +
                    "                    DECLARE MACHINES_CURSOR CURSOR FOR SELECT MACHINE_ID FROM TMACHINES\r\n" +
                    "                    OPEN MACHINES_CURSOR\r\n\r\n" +
                    "                    FETCH NEXT FROM MACHINES_CURSOR INTO @MACHINE_ID\r\n\r\n" +
                    "                    WHILE @@FETCH_STATUS = 0\r\n" +
                    "                    BEGIN\r\n" +
                    "                        EXEC USP_RECALC_PARAM_REGIONS_ARRAY @MACHINE_ID\r\n" +
                    "                        FETCH NEXT FROM MACHINES_CURSOR INTO @MACHINE_ID\r\n" +
                    "                    END\r\n\r\n" +
                    "                    CLOSE MACHINES_CURSOR\r\n" +
                    "                    DEALLOCATE MACHINES_CURSOR"
                    , dbConnection);
                // A CommandTimeout of 0 lets ADO.NET wait without limit, because the loop runs
                // once per machine and its length depends on the data.
                dbCommand.CommandTimeout = 0;
                m_ActivityName = ResourceLoaderStr.GetString("CalcInspectionDataOperation_BeginOperation");
                SendProgress(PROGRESS_IMPORT_DB_END, m_Operation, m_ActivityName);
                dbCommand.ExecuteNonQuery();

                // ExecuteFirst and ExecuteNext are called until one returns false, so every step
                // of the named script file is run in order.
                DBScriptor dbScriptor = new DBScriptor(dbConnection, "restore_vd-standart_backups.meta");
                bool res = dbScriptor.ExecuteFirst();
                while (res == true)
                {
                    res = dbScriptor.ExecuteNext();
                }
            }
            catch (Exception)
            {
                if (dbConnection != null)
                {
                    // The connection switches to master first because a database cannot be dropped
                    // while this connection is using it. The event log is deleted only if the DROP
                    // succeeds.
                    dbConnection.ChangeDatabase("master");
                    SqlCommand comm = null;
                    try
                    {
                        comm = dbConnection.CreateCommand();
                        comm.CommandText = "DROP DATABASE [" + EscapeSqlName(m_DBName) + "]";
                        comm.ExecuteNonQuery();
                        VDEventLogsProvider.EventLogs.DeleteEventLog(m_DBName);
                    }
                    finally
                    {
                        if (comm != null)
                            comm.Dispose();
                    }
                }
                throw;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
                if (dbConnection != null)
                    dbConnection.Dispose();
            }
        }

        /// <summary>
        /// Extracts from the archive only the entry types used later: the SQL backup, trend, stop,
        /// log, APF and bump data, and the nested waves.zip. Each extracted path is added to the
        /// caller's list.
        /// </summary>
        protected void UnpackTempFile(List<string> unpackedFiles)
        {
            string unpackVDArchiveDir;
            // For a local client, files go straight into the new database folder; otherwise they
            // go next to the received archive.
            if (m_CurrentHandler.CurrentClientHandler.IsLocalIP)
            {
                unpackVDArchiveDir = Path.Combine(m_ContextObject.DBCatalog, m_DBName);
                if (!Directory.Exists(unpackVDArchiveDir))
                    Directory.CreateDirectory(unpackVDArchiveDir);
            }
            else
            {
                unpackVDArchiveDir = Path.GetDirectoryName(m_TempFileName);
            }
            

            try
            {
                using (var inputZip = new SharpZipLib.Zip.ZipInputStream(File.OpenRead(m_TempFileName)))
                {
                    SharpZipLib.Zip.ZipEntry theEntry;

                    while ((theEntry = inputZip.GetNextEntry()) != null)
                    {
                        // Entries are matched by lower-cased extension, or by exact file name for
                        // waves.zip. Any other entries are read past without being written.
                        if (Path.GetExtension(theEntry.Name).ToLower() == ".bak"
                            || Path.GetExtension(theEntry.Name).ToLower() == ".tnd"
                            || Path.GetExtension(theEntry.Name).ToLower() == ".stp"
                            || Path.GetExtension(theEntry.Name).ToLower() == ".log"
                            || Path.GetExtension(theEntry.Name).ToLower() == ".apfdata"
                            || Path.GetExtension(theEntry.Name).ToLower() == ".bumpdata"
                            || Path.GetFileName(theEntry.Name).ToLower() == "waves.zip")
                        {
                            // Path.GetFileName drops any folder part of the entry name, so every
                            // file lands directly in the target folder. Two entries with the same
                            // file name end up as the later one, because the earlier file is
                            // deleted first.
                            string filename = unpackVDArchiveDir + "\\" + Path.GetFileName(theEntry.Name);
                            File.Delete(filename);
                            using (FileStream streamWriter = File.Create(filename))
                            {
                                // Copies in 512 KB blocks. ZipInputStream.Read returns 0 at the
                                // end of the current entry, not at the end of the archive.
                                var data = new byte[0x80000];
                                int size;
                                while ((size = inputZip.Read(data, 0, data.Length)) > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                            }

                            unpackedFiles.Add(filename);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exception = new VDException(ex,
                                                m_OperationName,
                                                MessageType.Error,
                                                -1,
                                                "RestoreDBOperation",
                                                ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveMessage"),
                                                ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveReason"),
                                                ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveRecomendation"),
                                                ReportType.DetailedReport,
                                                DetailType.OperationDetails);
                throw exception;
            }
        }

        /// <summary>
        /// Restores the last .bak found in the list into DBCatalog\DBName with the SQL Server
        /// RESTORE command. It then sets owner and identity, and moves the side files into the
        /// database folder.
        /// </summary>
        protected void RestoreDB(List<string> unpackedFiles)
        {
            VDException exception;
            string backupPath = "";
            // If several .bak files were unpacked, the last one in list order wins.
            foreach (string file in unpackedFiles)
            {
                if (Path.GetExtension(file).ToLower() == ".bak")
                    backupPath = file;
            }
            if (backupPath == "")
            {
                exception = new VDException(m_OperationName,
                                            MessageType.Critical,
                                            -1,
                                            "RestoreDBOperation", 
                                            ResourceLoaderStr.GetString("OpRestoreDBErrorRestoreSQLBackup"),
                                            ResourceLoaderStr.GetString("OpRestoreDBErrorBackupAbsent"),
                                            ResourceLoaderStr.GetString("OpRestoreDBErrorBackupAbsentRecomendation"),
                                            ReportType.DetailedReport);
                throw exception;
            }

            SqlConnection conn = null;
            SqlCommand command = null;
            SqlCommand commandRestore = null;
            SqlCommand commandChangeDB = null;
            SqlCommand commandUpdate = null;
            SqlDataReader sqlReader = null;
            try
            {
                try
                {
                    // The MOVE targets sit inside this folder, so it is created before the RESTORE
                    // runs.
                    Directory.CreateDirectory(m_ContextObject.DBCatalog + "\\" + DBName);

                    conn = m_ContextSQL.SQLConnect("master");
                    string DDataNameBak = "";
                    string LDataNameBak = "";

                    // Paths go into quoted T-SQL literals, so single quotes are doubled. Example:
                    // O'Hara.bak becomes O''Hara.bak.
                    command = new SqlCommand(string.Format(m_GetBackupPartsSQLtemplate, EscapeSqlLiteral(backupPath)), conn);
                    sqlReader = command.ExecuteReader();

                    // Type D marks a data file and L a log file. The loop stops once one of each
                    // is known; an unset name stays empty.
                    while (sqlReader.Read())
                    {
                        if (sqlReader["Type"].ToString() == "D")
                            DDataNameBak = sqlReader["logicalName"].ToString();
                        if (sqlReader["Type"].ToString() == "L")
                            LDataNameBak = sqlReader["logicalName"].ToString();
                        if (!string.IsNullOrEmpty(DDataNameBak) && !string.IsNullOrEmpty(LDataNameBak)) break;
                    }
                    sqlReader.Close();

                    // Example: DBName Plant1 in catalog D:\DB restores the data file to
                    // D:\DB\Plant1\Plant1.mdf and the log to D:\DB\Plant1\Plant1_LOG.ldf.
                    string commandText = string.Format(m_RestoreSQLTemplate, EscapeSqlLiteral(EscapeSqlName(DBName)), EscapeSqlLiteral(backupPath),
                                               EscapeSqlLiteral(m_ContextObject.DBCatalog), EscapeSqlLiteral(DDataNameBak), EscapeSqlLiteral(LDataNameBak));

                    commandRestore = new SqlCommand(commandText, conn);
                    commandRestore.CommandTimeout = 0;
                    commandRestore.ExecuteNonQuery();

                    // Errors from the owner change and the identity update are swallowed, so the
                    // restore still counts as done if either fails.
                    try
                    {
                        conn.ChangeDatabase(DBName);

                        commandChangeDB = new SqlCommand(m_ChangeDBOwner, conn);
                        commandChangeDB.ExecuteNonQuery();

                        // Sets dbase_id to one new GUID in every tdbinfo row, so the restored base
                        // does not carry the backup's identifier.
                        commandUpdate = new SqlCommand("update tdbinfo set dbase_id = @id", conn);
                        commandUpdate.Parameters.AddWithValue("@id", Guid.NewGuid());
                        commandUpdate.ExecuteNonQuery();
                    }
                    catch { }

                    // The side files are moved only after a successful RESTORE; any failure before
                    // this point leaves them where they were unpacked.
                    conn.Close();

                    MoveTrendFile(unpackedFiles);
                    MoveStopWaysFile(unpackedFiles);
                    MoveAPFFile(unpackedFiles);
                    MoveBumpFile(unpackedFiles);
                    MoveWavesFiles(unpackedFiles);
                    MoveJournalFile(unpackedFiles);
                }
                catch (Exception ex)
                {
                    exception = new VDException(ex);
                    exception.Reason =  ResourceLoaderStr.GetString("OpRestoreDBErrorRestoreSQLBackup");
                    throw exception;
                }
            }
            finally
            {
                if (sqlReader != null)
                {
                    sqlReader.Close();
                    sqlReader.Dispose();
                }
                if (commandUpdate != null) commandUpdate.Dispose();
                if (commandChangeDB != null) commandChangeDB.Dispose();
                if (commandRestore != null) commandRestore.Dispose();
                if (command != null) command.Dispose();
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal; null passes through
        /// unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles closing brackets so the value can sit inside [...] without ending the identifier
        /// early.
        /// </summary>
        private static string EscapeSqlName(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// Moves every .tnd file into the Trends subfolder, keeping its name. The delete first is
        /// needed because File.Move fails when the target exists.
        /// </summary>
        protected void MoveTrendFile(List<string> unpackedFiles)
        {
            string path = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\Trends\\";
            foreach (string file in unpackedFiles)
            {
                if (Path.GetExtension(file).ToLower() != ".tnd")
                    continue;

                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                string newFile = path + Path.GetFileName(file);
                File.Delete(newFile);
                File.Move(file, newFile);
            }
        }

        /// <summary>
        /// Stop-way files go to BlackBox with their extension changed. Example: a.stp becomes
        /// BlackBox\a.tnd.
        /// </summary>
        protected void MoveStopWaysFile(List<string> unpackedFiles)
        {
            string path = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\BlackBox\\";
            foreach (string file in unpackedFiles)
            {
                if (Path.GetExtension(file).ToLower() != ".stp")
                    continue;

                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                string newFile = path + Path.ChangeExtension(Path.GetFileName(file), ".tnd");
                File.Delete(newFile);
                File.Move(file, newFile);
            }
        }

        /// <summary>
        /// APF data goes to DeviceAPF with a .dat extension. Example: x.apfdata becomes
        /// DeviceAPF\x.dat.
        /// </summary>
        protected void MoveAPFFile(List<string> unpackedFiles)
        {
            string path = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\DeviceAPF\\";
            foreach (string file in unpackedFiles)
            {
                if (Path.GetExtension(file).ToLower() != ".apfdata")
                    continue;

                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                string newFile = path + Path.ChangeExtension(Path.GetFileName(file), ".dat");
                File.Delete(newFile);
                File.Move(file, newFile);
            }
        }

        /// <summary>
        /// Bump test data goes to BumpTest with a .dat extension. Example: y.bumpdata becomes
        /// BumpTest\y.dat.
        /// </summary>
        protected void MoveBumpFile(List<string> unpackedFiles)
        {
            string path = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\BumpTest\\";
            foreach (string file in unpackedFiles)
            {
                if (Path.GetExtension(file).ToLower() != ".bumpdata")
                    continue;

                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                string newFile = path + Path.ChangeExtension(Path.GetFileName(file), ".dat");
                File.Delete(newFile);
                File.Move(file, newFile);
            }
        }

        /// <summary>
        /// Extracts the nested waves.zip next to itself. Each file named in four
        /// underscore-separated parts is then moved into a folder tree under Waves. Files that
        /// don't fit are skipped, and the finally block deletes all extracted leftovers.
        /// </summary>
        protected void MoveWavesFiles(List<string> unpackedFiles)
        {
            string wavesFilesPath = string.Empty;

            // Only the first waves.zip in the list is used. If there is none, the method returns
            // without doing anything.
            foreach (string file in unpackedFiles)
            {
                if (Path.GetFileName(file).ToLower() != "waves.zip")
                    continue;
                wavesFilesPath = file;
                break;
            }

            if (string.IsNullOrEmpty(wavesFilesPath))
                return;
            List<string> unzippedWaveFiles = new List<string>();
            try
            {
                using (var inputZip = new SharpZipLib.Zip.ZipInputStream(File.OpenRead(wavesFilesPath)))
                {
                    SharpZipLib.Zip.ZipEntry theEntry;

                    while ((theEntry = inputZip.GetNextEntry()) != null)
                    {
                        // Entry folder parts are stripped, so all entries are written into the
                        // folder that holds waves.zip.
                        string filename = Path.GetDirectoryName(wavesFilesPath) + "\\" + Path.GetFileName(theEntry.Name);
                        unzippedWaveFiles.Add(filename);

                        using (FileStream streamWriter = File.Create(filename))
                        {
                            var data = new byte[0xFFFF];
                            int size;
                            while ((size = inputZip.Read(data, 0, data.Length)) > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                        }
                    }
                }

                // Both forms are kept: rootFolder to build targets, and its full path to check
                // that each target stays inside it.
                string rootFolder = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\Waves\\";
                string rootFullPath = Path.GetFullPath(rootFolder);

                foreach (string file in unzippedWaveFiles)
                {
                    // Example: A_B_C_D.dat becomes Waves\A\B\C\D.dat. A name with three or five
                    // parts is skipped and later deleted.
                    string[] parts = Path.GetFileName(file).Split('_');
                    if (parts.Length != 4)
                        continue;

                    string destinationFile = string.Format(
                        "{0}\\{1}\\{2}\\{3}\\{4}",
                        rootFolder,
                        parts[0], parts[1], parts[2], parts[3]
                        );

                    // GetFullPath resolves parts such as "..", and the doubled backslash after
                    // rootFolder. A target that resolves outside the Waves folder is skipped.
                    if (!Path.GetFullPath(destinationFile).StartsWith(rootFullPath, StringComparison.OrdinalIgnoreCase))
                        continue;

                    Directory.CreateDirectory(Path.GetDirectoryName(destinationFile));

                    File.Move(file, destinationFile);
                }
            }
            finally
            {
                // Files that were moved no longer exist here. File.Delete does not throw for a
                // missing file, and any other error is ignored.
                foreach (string file in unzippedWaveFiles)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Moves a file named journal.log, matched case-insensitively, into the shared log folder,
        /// renamed after the database. Example: DBName Plant1 gives LogDirectory\Plant1.xml.
        /// </summary>
        protected void MoveJournalFile(List<string> unpackedFiles)
        {
            foreach (string file in unpackedFiles)
            {
                if (Path.GetFileName(file.ToLower()) != "journal.log")
                    continue;

                if (!Directory.Exists(CommonConstants.LogDirectory)) Directory.CreateDirectory(CommonConstants.LogDirectory);
                string newFile = CommonConstants.LogDirectory + "\\" + m_DBName + ".xml";
                File.Delete(newFile);
                File.Move(file, newFile);
            }
        }


        #region ReportProgress

        /// <summary>
        /// Forwards transfer progress unchanged, except that it is relabelled with this operation's
        /// name so the client sees a single operation.
        /// </summary>
        protected void ReportProgressTransferOperation(object state)
        {
            var po = state as OperationProgressChangedEventArgs;
            if (po != null)
                po.Operation.OperationName = m_OperationName;

            OnProgressChanged(po);
        }

        /// <summary>
        /// Rescales the child create operation's percentage into the create band before forwarding
        /// it under this operation's name.
        /// </summary>
        protected void ReportProgressCreateDBOperation(object state)
        {
            var po = state as OperationProgressChangedEventArgs;
            if (po != null)
            {
                float pp = po.ProgressPercentage;
                // Example: with the band 20–60, 50% gives 20 + 50·40/100 = 40. For a local client
                // the band is 0–60, so 50% gives 30.
                float perc = Convert.ToSingle(PROGRESS_CREATE_DB_BEGIN) +
                    Convert.ToSingle(pp * (PROGRESS_IMPORT_DB_BEGIN - PROGRESS_CREATE_DB_BEGIN) / 100);

                var po1 = new OperationProgressChangedEventArgs(
                    Convert.ToInt32(perc),
                    po.UserState,
                    po.HaveData,
                    po.ReadyForNext,
                    po.Operation,
                    po.ActivityName,
                    po.ActivityFinalised);

                po1.Operation.OperationName = m_OperationName;

                OnProgressChanged(po1);
            }
        }

        /// <summary>
        /// Maps the importer's percentage into the 60–80 band and reports it under the current
        /// activity name.
        /// </summary>
        private void ReportProgressImportOldDB(object sender, ProgressEventArgs e)
        {
            if (e != null)
            {
                // The factor 20 is the width of the import band. Example: 50% gives 60 + 50·20/100
                // = 70, and 100% reaches PROGRESS_IMPORT_DB_END.
                float perc = Convert.ToSingle(PROGRESS_IMPORT_DB_BEGIN) +
                    Convert.ToSingle(e.Percent) * 20 / 100;

                var poImport = new OperationProgressChangedEventArgs(
                    Convert.ToInt32(perc),
                    null,
                    false,
                    false,
                    m_CurrentHandler,
                    m_ActivityName,
                    false);

                poImport.Operation.OperationName = m_OperationName;

                OnProgressChanged(poImport);
            }
        }

        /// <summary>
        /// Runs when the child create operation finishes. The arguments are stored before Set so
        /// that RestoreVDStandartArchive reads them only after its wait returns.
        /// </summary>
        private void OnCreateDBOperationCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            m_CreateDBCompletedEventArgs = e;
            m_CreateDBCompleted.Set();
        }

        #endregion
    }
}
