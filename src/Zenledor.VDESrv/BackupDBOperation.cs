/*
 * Backs up a SQL Server database to a .bak file and packs it into a zip archive. The archive also
 * holds a generated backup.xml and the files from the database's side folders. Unless the client
 * is local and already has the target file, the zip is then streamed back to the client through a
 * child TransferFileFromServer operation. DoOperation drives the steps in order: BackupDB sets
 * m_BackupName and m_DBSize, then ArchiveBackup picks m_ArchiveName and calls CreateXMLFile, which
 * reads both. BackupDB and ArchiveBackup are skipped once IsStopped is true, and the transfer is
 * cancelled if a stop arrives while waiting. The finally block deletes intermediate files and
 * closes the operation's own master connection before Complete is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using Zenledor.VDEFacade;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Операция сохранения резервной копии
    /// </summary>
    internal sealed class BackupDBOperation : BaseOperation
    {
        /// <summary>
        /// Progress percentages used as step boundaries: 25 after the SQL backup, 50 as the base
        /// for trend files, 60 as the base for signal files and 75 once the archive is built.
        /// </summary>
        private const int m_ProgressArchiveBegin = 25;
		private const int m_ProgressArchiveTrendsBegin = 50;
		private const int m_ProgressArchiveSignalFilesBegin = 60;
        private const int m_ProgressArchiveAPFFilesBegin = 66;
		private const int m_ProgressSendBegin = 75;
        /// <summary>
        /// Written into the Comment attribute of the Backup element in backup.xml.
        /// </summary>
        private readonly string m_Comment;
        /// <summary>
        /// Must be set through DBName before DoOperation runs; BackupDB rejects a null, empty or
        /// path-like value.
        /// </summary>
        private string m_DBName;

        /// <summary>
        /// Full path of the .bak file, set in BackupDB; the default archive name is derived from
        /// it, and the file is deleted in DoOperation's finally block.
        /// </summary>
        private string m_BackupName;
        /// <summary>
        /// Either the .bak path with a .zip extension or m_LocalFileName; the transfer and the
        /// cleanup both depend on which one was chosen.
        /// </summary>
        private string m_ArchiveName;
        /// <summary>
        /// Path of backup.xml, set by CreateXMLFile next to the archive and deleted after the
        /// operation.
        /// </summary>
        private string m_XMLFileName;
        /// <summary>
        /// Passed to the child transfer operation; DoOperation polls it to learn when the transfer
        /// has finished.
        /// </summary>
        private readonly ManualResetEvent m_SendDoneEvent;
        private AsyncOperation m_Operation;
        /// <summary>
        /// Created only when the archive has to be sent; GetResult forwards to it.
        /// </summary>
        private TransferFileFromServer m_TransferOperation;
        /// <summary>
        /// Own connection to master, opened in the constructor and closed in DoOperation's finally
        /// block; every SQL statement of this class runs on it.
        /// </summary>
        private readonly SqlConnection m_Connection;
        /// <summary>
        /// Size of the primary data file in 8-KB pages, read in BackupDB and written as bytes into
        /// backup.xml.
        /// </summary>
        private uint m_DBSize;
        private readonly string m_LocalFileName;
        /// <summary>
        /// Snapshot taken at construction of whether m_LocalFileName exists; ArchiveBackup and the
        /// cleanup use this snapshot, while DoOperation checks the file again before deciding to
        /// transfer.
        /// </summary>
        private readonly bool m_IsLocalFileName;
        /// <summary>
		/// Конструктор операции
		/// </summary>
		/// <param name="parentOperation">Родительская операция</param>
		/// <param name="contextObject">Объект, над которым выполняется операция</param>
		/// <param name="comment">Комментарий</param>
        /// <param name="localFileName">Если не пустое - то локальный файл над которым ведём операцию 
        /// (актуальноо если бэкап делаем на локалхосте)</param>
		public BackupDBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, string comment,
            string localFileName) : base(parentOperation, contextObject)
		{
            m_Comment = comment;
            m_LocalFileName = localFileName;
            m_IsLocalFileName = File.Exists(m_LocalFileName);
			m_OperationName = ResourceLoaderStr.GetString("OpBackupDBName");
            m_SendDoneEvent = new ManualResetEvent(false);
            m_OperationAction = OperationActionType.BaseManagement;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.M;
            // m_UseSQL is false, so this operation does not use m_SQLConnection as the other
            // operations do; it works through its own connection to master instead.
            m_UseSQL = false;
            m_Connection = m_ContextSQL.SQLConnect("master");
		}

        /// <summary>
        /// Имя БД из которой создаём резервную копию
        /// </summary>
        public string DBName
        {
            // Readable only inside the class, so callers can set the name but not read it back.
            private get { return m_DBName; }
            set { m_DBName = value; }
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Kept in a field so the private helpers can send progress through the same
            // AsyncOperation.
            m_Operation = asyncOp;
            Exception ex = null;


            try
            {
                WriteLogMessage(string.Format(ResourceLoaderStr.GetString("BackupDBOperationStarted"), m_DBName), "",
                    "", m_OperationName, MessageType.Information);
                //Выполнение бэкапа средствами SQL
                if (!IsStopped())
                    BackupDB();

                // Sent even when the backup step was skipped because of a stop.
                SendProgress(m_ProgressArchiveBegin, m_Operation, ResourceLoaderStr.GetString("OpBackupDBCreatedBackup"));

                //Архивирование резерваной копии и файлов тренда
                if (!IsStopped())
                {
                    ArchiveBackup();
                }

                SendProgress(m_ProgressSendBegin, m_Operation, ResourceLoaderStr.GetString("OpBackupDBCreatedArchive"));

                //Если файл находится локально, то не нужно передавать его на другой компьютер
                if (!m_CurrentHandler.CurrentClientHandler.IsLocalIP || !File.Exists(m_LocalFileName))
                {
                    //формирование имени файла с полным путём
                    var listFiles = new List<string>(1);
                    // Reached unless the client is on a local IP and m_LocalFileName exists. When
                    // that file already existed at construction, ArchiveBackup wrote the archive
                    // straight into it, so nothing has to be sent.
                    listFiles.Add(m_ArchiveName);
                    // The child receives a one-item list holding the archive path, plus the event
                    // it signals when it is done.
                    m_TransferOperation = new TransferFileFromServer(this, m_ContextObject, listFiles, m_SendDoneEvent,
                        m_ProgressArchiveTrendsBegin, 100);
                    // Child progress is relayed through ReportProgress under this operation's
                    // name.
                    m_TransferOperation.ProgressChanged += ReportProgress;
                    m_TransferOperation.Initialize(m_Dispatcher, CurrentClientHandler);
                    m_TransferOperation.Start(null);
                    // Stays true only while the transfer is in flight.
                    m_IsHaveResults = true;

                    // Waits in 300 ms slices so a stop request is noticed within that interval. On
                    // a stop, the child is cancelled and the loop exits without waiting for the
                    // event.
                    while (!m_SendDoneEvent.WaitOne(300, true))
                    {
                        if (IsStopped())
                        {
                            m_TransferOperation.Cancel();
                            break;
                        }
                    }
                    m_IsHaveResults = false;

                    // A transfer error is rethrown so the catch block below logs it and passes it
                    // to Complete.
                    if (m_TransferOperation.OperationResult.Error != null)
                    {
                        throw new VDSrvException(m_TransferOperation.OperationResult.Error);
                    }
                }
                WriteLogMessage(string.Format(ResourceLoaderStr.GetString("BackupDBOperationFinished"), m_DBName), "", "",
                    m_OperationName, MessageType.Information);
            }
            catch (Exception error)
            {
                WriteLogMessage(
                    string.Format(ResourceLoaderStr.GetString("BackupDBOperationFinishedWithErrors"), m_DBName), "", "",
                    m_OperationName, MessageType.Information);
                // The exception is not rethrown; the caller learns of the failure only through
                // Complete.
                ex = error;
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, DBName);
            }
            finally
            {
                try
                {
                    // The .bak file and backup.xml are always removed. The archive is removed only
                    // when it is the temporary zip rather than the client's local file. Any
                    // exception here, such as a path that is still null because an earlier step
                    // never ran, silently ends the block and skips the deletes after it.
                    File.Delete(m_BackupName);
                    File.Delete(m_XMLFileName);
                    if (!m_CurrentHandler.CurrentClientHandler.IsLocalIP || !m_IsLocalFileName)
                        File.Delete(m_ArchiveName);
                }
                catch (Exception)
                {
                }
                try
                {
                    // The connection is released here, so the instance cannot run its SQL again
                    // afterwards.
                    m_Connection.Close();
                    m_Connection.Dispose();
                }
                catch (Exception)
                {
                }
                m_IsHaveResults = false;
                // Runs last, after cleanup, with ex null on success.
                Complete(ex, asyncOp);
            }
        }

        public override bool GetResult(out object Result)
        {
            // Delegates entirely to the child transfer operation's result.
            return m_TransferOperation.GetResult(out Result);
        }

        private static void CheckDBFolderName(string dbName)
        {
            // Rejects null or empty names, names made only of dots and spaces such as "..", and
            // names containing invalid file-name characters such as '\'. This keeps the name a
            // single folder name under DBCatalog when the paths are concatenated.
            if (string.IsNullOrEmpty(dbName) || dbName.Trim('.', ' ').Length == 0 ||
                dbName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("DBName");
            }
        }

        private void BackupDB()
        {
            CheckDBFolderName(DBName);
            // The name has minute resolution, so two backups of the same database started within
            // one minute target the same .bak path.
            m_BackupName = m_ContextObject.DBCatalog + "\\" + DBName + "\\DDBackup_" +
                           DateTime.Now.ToString("yyyyMMdd-HHmm") + ".bak";
            SqlCommand command = null;
            try
            {
                command = m_Connection.CreateCommand();
                // The database name and the target path are bound as parameters; BACKUP DATABASE
                // accepts variables for both.
                command.CommandText = "BACKUP DATABASE @DBName TO DISK = @BackupName";
                command.Parameters.AddWithValue("@DBName", DBName);
                command.Parameters.AddWithValue("@BackupName", m_BackupName);
                // Zero disables the command timeout, so a long backup is not aborted by the
                // client.
                command.CommandTimeout = 0;

                SendProgress(5, m_Operation, ResourceLoaderStr.GetString("OpBackupDBCreateBackup"));

                // A stop arriving after the 5% progress report skips the backup, but the size
                // query below still runs.
                if (!IsStopped())
                {
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }

            //получение размера
            SqlCommand cmd = null;
            try
            {
                // Reads the size, in 8-KB pages, of FILE_ID 1 (the primary data file) from the
                // master catalogue views; ExecuteScalar takes the first column of the first row
                // only.
                cmd = new SqlCommand(@"SELECT MF.SIZE
                    FROM SYS.MASTER_FILES MF, SYS.DATABASES DB(NOLOCK)
                    WHERE DB.NAME = @NAME
                    AND DB.DATABASE_ID = MF.DATABASE_ID AND FILE_ID = 1", m_Connection);
                cmd.Parameters.AddWithValue("@Name", m_DBName);
                // If no row matches, ExecuteScalar returns null and Convert.ToUInt32 turns it into
                // 0.
                m_DBSize = Convert.ToUInt32(cmd.ExecuteScalar());
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();    
                }
            }
        }

        private void ArchiveBackup()
        {
            // The local file is used as the archive target only when the client is local and that
            // file existed at construction; otherwise the zip goes next to the .bak file.
            if (!m_CurrentHandler.CurrentClientHandler.IsLocalIP || !m_IsLocalFileName)
            {
                // For example, …\DDBackup_x.bak becomes …\DDBackup_x.zip in the same folder.
                m_ArchiveName = Path.ChangeExtension(m_BackupName, ".zip");
            }
            else
            {
                m_ArchiveName = m_LocalFileName;
            }

            // File.Create truncates an existing file, including the client's local file when that
            // is the target.
            using (FileStream fileWriter = File.Create(m_ArchiveName))
            {
                using (var zipStream = new ZipOutputStream(fileWriter))
                {
                    SendProgress(30, m_Operation, ResourceLoaderStr.GetString("OpBackupDBCreateArchive"));
                    // Zip64 is switched on for the stream and forced on each entry, with Size set
                    // in advance from FileInfo, so entries and archives over 4 GB can be written.
                    zipStream.UseZip64 = UseZip64.On;
                    zipStream.SetLevel(5);
                    var entry = new ZipEntry(Path.GetFileName(m_BackupName));
                    entry.ForceZip64();
                    var finfo = new FileInfo(m_BackupName);
                    entry.DateTime = finfo.LastWriteTime;
                    entry.ExternalFileAttributes = (int)finfo.Attributes;
                    entry.Size = finfo.Length;
                    entry.CompressionMethod = CompressionMethod.Deflated;
                    using (var bufIn = File.OpenRead(m_BackupName))
                    {
                        zipStream.PutNextEntry(entry);
                        // Copy buffer of 512 KB.
                        var buf = new byte[524288];
                        StreamUtils.Copy(bufIn, zipStream, buf);
                    }

                    // Must run after m_ArchiveName is set, because it places backup.xml in the
                    // archive's folder. It also needs BackupDB to have filled m_DBSize.
                    CreateXMLFile();
                    entry = new ZipEntry(Path.GetFileName(m_XMLFileName));
                    entry.ForceZip64();
                    finfo = new FileInfo(m_XMLFileName);
                    entry.DateTime = finfo.LastWriteTime;
                    entry.ExternalFileAttributes = (int)finfo.Attributes;
                    entry.Size = finfo.Length;
                    entry.CompressionMethod = CompressionMethod.Deflated;
                    using (var bufIn = File.OpenRead(m_XMLFileName))
                    {
                        zipStream.PutNextEntry(entry);
                       
                        var buf = new byte[524288];
                        StreamUtils.Copy(bufIn, zipStream, buf);
                    }

                    //Архивирование файлов с трендами
                    AddTrendsToArchive(zipStream);
                    //Архивирование файлов с причинами остановки
                    AddStopWaysToArchive(zipStream);
                    //Архивирование файлов с APF Device
                    AddDeviveAPFToArchive(zipStream);
                    //Контрольные проверки
                    AddBumpFilesToArchive(zipStream);
                    //Архивирование файлов с сигналами
                    AddSignalFilesToArchive(zipStream);
                    //Архивирование диагностического журнала, если отсутствует - скипаем
                    AddJournalToBackup(zipStream);
                }
            }
        }

        /// <summary>
        /// Добавляет файлы с трендами в архив
        /// </summary>
        /// <param name="zipStream">Архив в котором будет храниться копия файла</param>
        private void AddTrendsToArchive(ZipOutputStream zipStream)
        {
            // Only the top-level files of Trends are added, each under its bare file name.
            string filesDirectory = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\Trends\\";

            if (!Directory.Exists(filesDirectory))
            {
                return;
            }
            
            string[] filesArr = Directory.GetFiles(filesDirectory);
            for (int i = 0; i < filesArr.Length; i++)
            {
                string entryName = filesArr[i];
                var entry = new ZipEntry(Path.GetFileName(entryName));
                entry.ForceZip64();
                var finfo = new FileInfo(entryName);
                entry.DateTime = finfo.LastWriteTime;
                entry.ExternalFileAttributes = (int)finfo.Attributes;
                entry.Size = finfo.Length;
                entry.CompressionMethod = CompressionMethod.Deflated;
                using (var bufIn = File.OpenRead(entryName))
                {
                    zipStream.PutNextEntry(entry);
                    
                    var buf = new byte[524288];
                    StreamUtils.Copy(bufIn, zipStream, buf);
                }

                {
                    // Spreads progress over 50–54: with 10 files, file index 4 gives 50 +
                    // (int)(0.5 × 4) = 52.
                    int localProgressValue = m_ProgressArchiveTrendsBegin + (int)(5 / ((float)filesArr.Length) * i);
                    SendProgress(localProgressValue, m_Operation,
                                 ResourceLoaderStr.GetString("OpBackupDBCreateArchive"));
                }
            }
        }

        /// <summary>
        /// Добавляет файлы с остановками в архив
        /// </summary>
        /// <param name="zipStream">Архив в котором будет храниться копия файла</param>
        private void AddStopWaysToArchive(ZipOutputStream zipStream)
        {
            string filesDirectory = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\BlackBox\\";

            if (!Directory.Exists(filesDirectory))
            {
                return;
            }

            string[] filesArr = Directory.GetFiles(filesDirectory);
            for (int i = 0; i < filesArr.Length; i++)
            {
                string entryName = filesArr[i];
                // Each entry keeps the file's base name with its extension replaced, so A.B is
                // stored as A.stp.
                var entry = new ZipEntry(Path.GetFileName(Path.ChangeExtension(entryName, ".stp")));
                entry.ForceZip64();
                var finfo = new FileInfo(entryName);
                entry.DateTime = finfo.LastWriteTime;
                entry.ExternalFileAttributes = (int)finfo.Attributes;
                entry.Size = finfo.Length;
                entry.CompressionMethod = CompressionMethod.Deflated;
                using (var bufIn = File.OpenRead(entryName))
                {
                    zipStream.PutNextEntry(entry);
                    
                    var buf = new byte[524288];
                    StreamUtils.Copy(bufIn, zipStream, buf);
                }

                {
                    // Base 58 plus up to 8 points: with 4 files, index 3 gives 58 + (int)(2 × 3) =
                    // 64.
                    int localProgressValue = m_ProgressArchiveSignalFilesBegin-2 + (int)(8 / ((float)filesArr.Length) * i);
                    SendProgress(localProgressValue, m_Operation,
                                 ResourceLoaderStr.GetString("OpBackupDBCreateArchive"));
                }
            }
        }

        /// <summary>
        /// Добавляет файлы с APF Device в архив
        /// </summary>
        /// <param name="zipStream">Архив в котором будет храниться копия файла</param>
        private void AddDeviveAPFToArchive(ZipOutputStream zipStream)
        {
            string filesDirectory = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\DeviceAPF\\";

            if (!Directory.Exists(filesDirectory))
            {
                return;
            }

            string[] filesArr = Directory.GetFiles(filesDirectory);
            for (int i = 0; i < filesArr.Length; i++)
            {
                string entryName = filesArr[i];
                // Stored under the base name with the extension .apfdata.
                var entry = new ZipEntry(Path.GetFileName(Path.ChangeExtension(entryName, ".apfdata")));
                entry.ForceZip64();
                var finfo = new FileInfo(entryName);
                entry.DateTime = finfo.LastWriteTime;
                entry.ExternalFileAttributes = (int)finfo.Attributes;
                entry.Size = finfo.Length;
                entry.CompressionMethod = CompressionMethod.Deflated;
                using (var bufIn = File.OpenRead(entryName))
                {
                    zipStream.PutNextEntry(entry);
                    
                    var buf = new byte[524288];
                    StreamUtils.Copy(bufIn, zipStream, buf);
                }

                {
                    // With 2 files, index 1 gives 82 + (int)(8 × 1) = 90.
                    int localProgressValue = 82 + (int)(16 / ((float)filesArr.Length) * i);
                    SendProgress(localProgressValue, m_Operation,
                                 ResourceLoaderStr.GetString("OpBackupDBCreateArchive"));
                }
            }
        }

        /// <summary>
        /// Добавляет файлы тестов в архив
        /// </summary>
        /// <param name="zipStream">Архив в котором будет храниться копия файла</param>
        private void AddBumpFilesToArchive(ZipOutputStream zipStream)
        {
            string filesDirectory = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\BumpTest\\";

            if (!Directory.Exists(filesDirectory))
            {
                return;
            }

            string[] filesArr = Directory.GetFiles(filesDirectory);
            for (int i = 0; i < filesArr.Length; i++)
            {
                string entryName = filesArr[i];
                // Stored under the base name with the extension .bumpdata; progress uses the same
                // formula as the APF files.
                var entry = new ZipEntry(Path.GetFileName(Path.ChangeExtension(entryName, ".bumpdata")));
                entry.ForceZip64();
                var finfo = new FileInfo(entryName);
                entry.DateTime = finfo.LastWriteTime;
                entry.ExternalFileAttributes = (int)finfo.Attributes;
                entry.Size = finfo.Length;
                entry.CompressionMethod = CompressionMethod.Deflated;
                using (var bufIn = File.OpenRead(entryName))
                {
                    zipStream.PutNextEntry(entry);

                    var buf = new byte[524288];
                    StreamUtils.Copy(bufIn, zipStream, buf);
                }

                {
                    int localProgressValue = 82 + (int)(16 / ((float)filesArr.Length) * i);
                    SendProgress(localProgressValue, m_Operation,
                                 ResourceLoaderStr.GetString("OpBackupDBCreateArchive"));
                }
            }
        }
        
        /// <summary>
        /// Добавляет файлы с сигналами в архив
        /// </summary>
        /// <param name="zipStream">Архив в котором будет храниться копия файла</param>
        private void AddSignalFilesToArchive(ZipOutputStream zipStream)
        {
            string filesDirectory = m_ContextObject.DBCatalog + "\\" + m_DBName + "\\Waves\\";
            
            if (!Directory.Exists(filesDirectory))
            {
                return;
            }

            // Unlike the other folders, Waves is searched recursively; an empty tree adds nothing
            // to the archive.
            string[] filesArr = Directory.GetFiles(filesDirectory, "*.*", SearchOption.AllDirectories);
            if (filesArr.Length == 0)
            {
                return;
            }

            // Signal files are first packed into a separate temporary zip in the machine temp
            // cache, which is then added as a single entry.
            var fileCache = new FileCache(CacheMode.LocalMachineTemp);
            string newFileName = fileCache.GetTempFileNameInCache;
            using (FileStream fileWriter = File.Create(newFileName))
            {
                using (var zipStreamTmp = new ZipOutputStream(fileWriter))
                {
                    zipStreamTmp.UseZip64 = UseZip64.On;
                    // The inner archive stores its entries uncompressed, so compression happens
                    // once, when the whole inner zip is deflated into the outer archive as
                    // waves.zip.
                    zipStreamTmp.SetLevel(1);
                    for (int i = 0; i < filesArr.Length; i++)
                    {
                        string entryName = filesArr[i];
                        // The folder path is flattened into the entry name, so files with equal
                        // names in different folders stay distinct.
                        var entry =
                            new ZipEntry(GenerateArchiveItemNameForSignalFile(entryName));
                        entry.ForceZip64();
                        var finfo = new FileInfo(entryName);
                        entry.DateTime = finfo.LastWriteTime;
                        entry.ExternalFileAttributes = (int)finfo.Attributes;
                        entry.Size = finfo.Length;
                        entry.CompressionMethod = CompressionMethod.Stored;
                        using (var bufIn = File.OpenRead(entryName))
                        {
                            zipStreamTmp.PutNextEntry(entry);

                            var buf = new byte[524288];
                            StreamUtils.Copy(bufIn, zipStreamTmp, buf);
                        }

                        {
                            // Spreads progress over 60–74: with 3 files, index 2 gives 60 +
                            // (int)(5 × 2) = 70.
                            int localProgressValue = m_ProgressArchiveSignalFilesBegin + (int)(15 / ((float)filesArr.Length) * i);
                            SendProgress(localProgressValue, m_Operation,
                                         ResourceLoaderStr.GetString("OpBackupDBCreateArchive"));
                        }
                    }
                }
            }

            // Added only after the inner streams are disposed, so the temporary file's length read
            // by FileInfo is final.
            var swentry = new ZipEntry("waves.zip");
            swentry.ForceZip64();
            var swfinfo = new FileInfo(newFileName);
            swentry.DateTime = swfinfo.LastWriteTime;
            swentry.ExternalFileAttributes = (int)swfinfo.Attributes;
            swentry.Size = swfinfo.Length;
            swentry.CompressionMethod = CompressionMethod.Deflated;
            using (var bufIn = File.OpenRead(newFileName))
            {
                zipStream.PutNextEntry(swentry);
                var buf = new byte[524288];
                StreamUtils.Copy(bufIn, zipStream, buf);
            }
        }

        /// <summary>
        /// Builds "machine_point_type_file" from the three folders above the file:
        /// …\Waves\M\P\T\f.bin gives "M_P_T_f.bin".
        /// </summary>
        private static string GenerateArchiveItemNameForSignalFile(string signalFileName)
        {
            string temp;
            string fileName = Path.GetFileName(signalFileName);
            string sigtypename = Directory.GetParent(signalFileName).Name;
            string dirname = Directory.GetParent(signalFileName).FullName;
            string pointname = Directory.GetParent(dirname).Name;
            dirname = Directory.GetParent(dirname).FullName;
            string machinename = Directory.GetParent(dirname).Name;
            temp = string.Format("{0}_{1}_{2}_{3}", machinename, pointname, sigtypename, fileName);
            return temp;
        }

        /// <summary>
        /// Добавление журнала диагностической системы в архив, если он имеется.
        /// </summary>
        /// <param name="zipStream">Архив в котором будет храниться копия файла</param>
        private void AddJournalToBackup(ZipOutputStream zipStream)
        {
            // The source is LogDirectory\<DBName>.xml; it is stored in the archive as journal.log.
            string filesDirectory = CommonConstants.LogDirectory + "\\" + m_DBName + ".xml";

            if (!File.Exists(filesDirectory))
            {
                return;
            }

            var entry = new ZipEntry(Path.GetFileName("journal.log"));
            entry.ForceZip64();
            var finfo = new FileInfo(filesDirectory);
            entry.DateTime = finfo.LastWriteTime;
            entry.ExternalFileAttributes = (int)finfo.Attributes;
            entry.Size = finfo.Length;
            entry.CompressionMethod = CompressionMethod.Deflated;
            using (var bufIn = File.OpenRead(filesDirectory))
            {
                zipStream.PutNextEntry(entry);
                
                var buf = new byte[524288];
                StreamUtils.Copy(bufIn, zipStream, buf);
            }
        }

        /// <summary>
        /// Генерация файла с дополнительной информацией о БД.
        /// </summary>
        private void CreateXMLFile()
        {
            // Placed in the archive's folder, which is the .bak folder unless the client's local
            // file is the target.
            m_XMLFileName = Path.GetDirectoryName(m_ArchiveName) + "\\backup.xml";
            SqlCommand command = null;
            try
            {
                command = m_Connection.CreateCommand();
                // The database name is bracket-quoted with ']' doubled. The USE switches
                // m_Connection to that database for the rest of its life.
                command.CommandText = "use [" + (DBName ?? string.Empty).Replace("]", "]]") +
                                      "]select * from TLOCALE_INFO, TVERSION_INFO, TNOTATION_CURRENT";
                
                string dbVersion = "0";
                string serverVersionMajor = "0";
                string serverVersionMinor = "0";
                string serverVersionRelease = "0";
                string localeId = String.Empty;
                string notationType = String.Empty;
                // The three tables are cross-joined and only the first row is read. If they return
                // no row, the version fields stay "0" and the locale and notation stay empty.
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        dbVersion = reader["DBVERSION_NUM"].ToString();
                        serverVersionMajor = reader["MAJOR_NUM"].ToString();
                        serverVersionMinor = reader["MINOR_NUM"].ToString();
                        serverVersionRelease = reader["RELEASE_NUM"].ToString();
                        localeId = reader["LOCALE_ID"].ToString();
                        notationType = reader["NOTATION_TYPE_ID"].ToString();
                    }
                }
                //Создание XML-файла
                var xmlDoc = new XmlDocument();
                XmlNode mainNode = xmlDoc.CreateElement("VDEDatabaseInfo");
                
                xmlDoc.AppendChild(mainNode);
                if (xmlDoc.DocumentElement != null)
                {
                    XmlNode node = xmlDoc.CreateElement("Database");
                    XmlAttribute dbVersionAttr = xmlDoc.CreateAttribute("Version");
                    dbVersionAttr.Value = dbVersion;
                    node.Attributes.Append(dbVersionAttr);
                    xmlDoc.DocumentElement.AppendChild(node);

                    XmlAttribute dbSize = xmlDoc.CreateAttribute("Size");
                    // Converts pages to bytes; for example, 1280 pages gives 8192 × 1280 =
                    // 10485760. Using ulong keeps the product from overflowing for large sizes.
                    dbSize.Value = (8192UL * m_DBSize).ToString();
                    node.Attributes.Append(dbSize);

                    XmlAttribute notation = xmlDoc.CreateAttribute("Notation");
                    notation.Value = notationType;
                    node.Attributes.Append(notation);

                    XmlAttribute locale = xmlDoc.CreateAttribute("Locale");
                    locale.Value = localeId;
                    node.Attributes.Append(locale);

                    node = xmlDoc.CreateElement("Program");
                    XmlAttribute vrMajor = xmlDoc.CreateAttribute("VersionMajor");
                    vrMajor.Value = serverVersionMajor;
                    node.Attributes.Append(vrMajor);
                    XmlAttribute vrMinor = xmlDoc.CreateAttribute("VersionMinor");
                    vrMinor.Value = serverVersionMinor;
                    node.Attributes.Append(vrMinor);
                    XmlAttribute vrRelease = xmlDoc.CreateAttribute("VersionRelease");
                    vrRelease.Value = serverVersionRelease;
                    node.Attributes.Append(vrRelease);

                    mainNode.AppendChild(node);

                    node = xmlDoc.CreateElement("Backup");
                    XmlAttribute date = xmlDoc.CreateAttribute("Date");
                    // Local time with seven fractional digits and no time-zone offset.
                    date.Value = DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff");
                    node.Attributes.Append(date);

                    XmlAttribute comment = xmlDoc.CreateAttribute("Comment");
                    comment.Value = m_Comment;
                    node.Attributes.Append(comment);

                    // This nested Program element records the running assembly's version, with
                    // Build written as VersionRelease. The top-level Program element comes from
                    // TVERSION_INFO in the database.
                    Version version = Assembly.GetExecutingAssembly().GetName().Version;
                    XmlNode nd = xmlDoc.CreateElement("Program");
                    XmlAttribute vrMajorN = xmlDoc.CreateAttribute("VersionMajor");
                    vrMajorN.Value = version.Major.ToString();
                    nd.Attributes.Append(vrMajorN);
                    XmlAttribute vrMinorN = xmlDoc.CreateAttribute("VersionMinor");
                    vrMinorN.Value = version.Minor.ToString();
                    nd.Attributes.Append(vrMinorN);
                    XmlAttribute vrReleaseN = xmlDoc.CreateAttribute("VersionRelease");
                    vrReleaseN.Value = version.Build.ToString();
                    nd.Attributes.Append(vrReleaseN);

                    node.AppendChild(nd);
                    mainNode.AppendChild(node);
                }

                xmlDoc.Save(m_XMLFileName);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Оповещение подписчиков об изменении состояния выполнения.
        /// </summary>
        /// <param name="state">Объект с состоянием выполнения.</param>
        private void ReportProgress(Object state)
        {
            // Renames the child's progress to this operation's name. A state that is not
            // OperationProgressChangedEventArgs is forwarded as null.
            var arg = state as OperationProgressChangedEventArgs;
            if(arg != null)
            {
                arg.Operation.OperationName = m_OperationName;
            }
            OnProgressChanged(arg);
        }
	}
}
