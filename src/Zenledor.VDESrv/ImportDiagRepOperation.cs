/*
 * Imports files by running a StoreDiagRepOperation for each one, after either receiving them from
 * a client or taking a server-side list. Each input is tested as a zip archive; a valid archive is
 * extracted next to it and every extracted file is stored, otherwise the file itself is stored.
 * m_OperationDoneEvent is shared: the transfer and each store operation set it when they finish,
 * and ImportFile resets it before starting each store. _result gets one entry per input file. In
 * client mode DoOperation waits for GetResult before finishing, and received and extracted files
 * are deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using ICSharpCode.SharpZipLib.Zip;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// ¿Í»§¶ËÐÞ¸©±¨¸Ëµ¼Èë³¡¾°
    /// </summary>
    internal class ImportDiagRepOperation : BaseOperation
    {
        #region Progress And Client Part

        /// <summary>
        /// µÚÒ»Ñù±¾½ÓÊÕ½ø¶È
        /// </summary>
        private readonly int FileTransferProgress = 25;

        /// <summary>
        /// Async context of the current run.
        /// </summary>
        private AsyncOperation m_Operation;
        /// <summary>
        /// FILE_RECEIVE_FINISH
        /// </summary>
        private readonly ManualResetEvent m_OperationDoneEvent;

        /// <summary>
        /// Completion arguments of the latest store operation, written by OnStoreCompleted and read
        /// by ImportFile after its wait ends.
        /// </summary>
        OperationAsyncCompletedEventArgs m_OperationCompletedEventArgs;

        #endregion Progress And Client Part

        #region Server Part

        /// <summary>
        /// ÎÄ¼þÊýÁ¿
        /// </summary>
        private readonly int m_FilesCount;

        /// <summary>
        /// µÚ¼¸¸öÎÄ¼þ
        /// </summary>
        private int m_currentFileNumber;

        /// <summary>
        /// ·þÎñÆ÷µ¥¸öÎÄ¼þ½ÓÊÕµÄ½á¹û
        /// </summary>
        private string m_CurrentFileName;

        /// <summary>
        /// ´«ÊäÐÅÏ¢£¬·þÎñ¶Ë
        /// </summary>
        private TransferFileToServerOperation m_TransferOperation;

        /// <summary>
        /// ½áÊø²Ù×÷·¢ËÍ½á¹û
        /// </summary>
        private readonly ManualResetEvent _eventGetResult = new ManualResetEvent(false);
        #endregion Server Part

        #region Server Part(Only local)

        /// <summary>
        /// ·þÎñÆ÷ÎÄ¼þ-¿Í»§¶ËÎÄ¼þ¶ÔÓ¦
        /// </summary>
        private readonly List<KeyValuePair<string/*server*/, string/*client*/>> m_Files;

        /// <summary>
        /// ²Ù×÷½á¹û
        /// </summary>
        private readonly List<ImportFileResultDO> _result = new List<ImportFileResultDO>();

        #endregion Server Part(Only local)

        /// <summary>
        /// ¿Í»§¶ËÐÞ¸©±¨¸Ëµ¼Èë³¡¾°
        /// </summary>
        /// <param name="parentOperation"></param>
        /// <param name="contextObject"></param>
        /// <param name="fileCount"></param>
        public ImportDiagRepOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, int fileCount)
            : base(parentOperation, contextObject)
        {
            // The count is what the transfer expects and the total shown in the "(n/total)"
            // progress text.
            Debug.Assert(fileCount > 0, "FileCount parameter should be more than 0.");

            m_OperationName = m_ActivityName = ResourceLoaderStr.GetString("OpImportDiagRepName");
            m_OperationDoneEvent = new ManualResetEvent(false);
            // A data write with a write block and W rights; m_Files stays null, which selects the
            // receiving branch.
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;
            m_FilesCount = fileCount;
        }

        /// <summary>
        /// Local·þÎñÆ÷Ðþ¸Ä±¨¸Ëµ¼ÈëÇé¾°
        /// </summary>
        /// <param name="parentOperation"></param>
        /// <param name="contextObject"></param>
        /// <param name="files"></param>
        public ImportDiagRepOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<KeyValuePair<string, string>> files)
            : base(parentOperation, contextObject)
        {
            Debug.Assert(files != null, "You cant use this ctr without file's collection.");

            m_OperationName = m_ActivityName = ResourceLoaderStr.GetString("OpImportDiagRepName");
            m_OperationDoneEvent = new ManualResetEvent(false);
            // This constructor sets StructWrite as the action while still requesting a plain write
            // block and W rights.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;
            m_Files = files;

            m_FilesCount = m_Files.Count;
            // With no receive phase, progress from store operations is pinned at 1.
            FileTransferProgress = 1;
        }

        /// <summary>
        /// ½ØÈ¡·þÎñÆ÷²Ù×÷Íê³ÉÊÂ¼þ
        /// </summary>
        /// <param name="sender">²Ù×÷¶ÔÏó</param>
        /// <param name="e">Íê³ÉÊÂ¼þ²ÎÊý</param>
        /// <remarks>ÀÏÐÔÄÑ¶®·þÎñÆ÷´úÂë</remarks>
        private void OnStoreCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            // Stores the arguments before setting the event, so ImportFile can read them as soon
            // as its wait returns.
            m_OperationCompletedEventArgs = e;
            m_OperationDoneEvent.Set();
        }

        private void TransferOperation_OperationCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            // The same event is also handed to the transfer itself, so the wait below can end
            // through either path.
            m_OperationDoneEvent.Set();
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            Exception error = null;
            try
            {
                #region ÎÄ¼þ½Ó¿Ú»ñÈ¡Ñùº¯Êý
                if (m_Files == null)
                {
                    FileCache cache = new FileCache(CacheMode.Temporar);
                    // The transfer receives m_FilesCount files into a temporary cache, with the
                    // 1..50 band for its progress.
                    m_TransferOperation = new TransferFileToServerOperation(this, m_ContextObject, cache.CachePath, m_FilesCount, m_OperationDoneEvent, 1, 50);
                    m_TransferOperation.ProgressChanged += ReportProgress;
                    m_TransferOperation.OnProgressReportDelegate = ReportProgress;
                    m_TransferOperation.OperationCompleted += TransferOperation_OperationCompleted;
                    m_TransferOperation.Initialize(m_Dispatcher, this.CurrentClientHandler);
                    m_TransferOperation.Start(null);

                    //µÈ´ýÎÄ¼þ½ÓÊÕ½áÊø
                    while (!m_OperationDoneEvent.WaitOne(300, true))
                    {
                        // On stop the transfer is cancelled, but the loop below still processes
                        // whatever was received; ImportFile then adds unprocessed entries because
                        // IsStopped is true.
                        if (IsStopped())
                        {
                            m_TransferOperation.Cancel();
                            break;
                        }
                    }
                    m_TransferOperation.ProgressChanged -= ReportProgress;

                    #region µ¼Èë·þÎñÆ÷½ÓÊÕµÄËùÓÐÎÄ¼þ
                    // m_currentFileNumber is also read by GetAdditionalActivityText while progress
                    // is reported.
                    m_currentFileNumber = 0;
                    while (m_currentFileNumber < m_TransferOperation.ReceivedFileNames.Count)
                    {
                        string clientFileName = string.Empty;
                        string serverFileName = string.Empty;
                        // Here the Key is used as the client name and the Value is matched against
                        // the received name. If no pair matches, both names stay empty.
                        foreach (KeyValuePair<string/*clientFileName*/, string/*serverFileName*/> pair in m_TransferOperation.ReceivedFilesCorrespondence)
                        {
                            if (pair.Value == m_TransferOperation.ReceivedFileNames[m_currentFileNumber])
                            {
                                clientFileName = pair.Key;
                                serverFileName = m_TransferOperation.ReceivedFileNames[m_currentFileNumber];
                                break;
                            }
                        }
                        ImportFile(clientFileName, serverFileName);
                        m_currentFileNumber++;
                    }
                    #endregion µ¼Èë·þÎñÆ÷½ÓÊÕµÄËùÓÐÎÄ¼þ

                    // Marks results as ready, reports 100% and waits until GetResult sets
                    // _eventGetResult or the operation is stopped.
                    m_IsHaveResults = true;
                    SendProgress(100, m_Operation, this.m_ActivityName);
                    while (!_eventGetResult.WaitOne(300, true))
                    {
                        if (IsStopped())
                            break;
                    }

                    m_IsHaveResults = false;
                }
                else
                {
                    #region ÏÂÎ»»úÖ§³ÖÖ±½Çø±ð£¬½øÐÐ±¨¸Ëµ¼È
                    // In the list mode, Key is passed as the client name and Value as the server
                    // file; no wait for GetResult follows.
                    m_currentFileNumber = 0;
                    foreach (var pair in m_Files)
                    {
                        ImportFile(pair.Key, pair.Value);
                        m_currentFileNumber++;
                    }
                    #endregion ÏÂÎ»»úÖ§³ÖÖ±½Çø±ð£¬½øÐÐ±¨¸Ëµ¼È
                }
                #endregion ÎÄ¼þ½Ó¿Ú»ñÈ¡Ñùº¯Êý
            }
            catch (Exception ex)
            {
                error = ex;
                VDException.Report(
                    error, Zenledor.VDEFacade.ReportType.Log,
                    m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Complete is called before the received files are deleted, and failed deletes are
                // ignored.
                m_IsHaveResults = false;
                Complete(error, asyncOp);
                if (m_TransferOperation != null)
                {
                    foreach (var file in m_TransferOperation.ReceivedFileNames)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {
                            /* Ignored */
                        }
                    }
                }
            }
        }

        private void ImportFile(string clientFileName, string serverFileName)
        {
            // Each call adds exactly one entry to _result; HasErrors becomes true only if
            // something under the try throws.
            var resultFile = new ImportFileResultDO();
            resultFile.FileName = clientFileName;
            // The bare file name is shown in progress text by ReportProgress.
            m_CurrentFileName = Path.GetFileName(clientFileName);
            resultFile.HasErrors = false;
            StoreDiagRepOperation op = null;
            if (!IsStopped())
            {
                List<string> files = new List<string>();
                try
                {
                    // Yields either the extracted entry paths or, for a non-archive, just
                    // serverFileName itself, which the finally block then deletes.
                    files.AddRange(CheckAndInflate(serverFileName));
                    foreach (string file in files)
                    {
                        op = new StoreDiagRepOperation(this, m_ContextObject, file);
                        op.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);

                        op.ProgressChanged += ReportProgress;
                        op.OperationCompleted += OnStoreCompleted;
                        // Reset before Start so that an earlier Set, from the transfer or a
                        // previous store, does not end the wait at once.
                        m_OperationDoneEvent.Reset();
                        op.Start(null);

                        //µÈ´ýÎÄ¼þ½ÓÊÕ½áÊø
                        //µÈ´ýÎÄ¼þÐ´ÈëÊý¾Ý¿â½áÊø
                        while (!m_OperationDoneEvent.WaitOne(300, true))
                        {
                            // A stop ends the wait early; the completion arguments read next come
                            // from the last OnStoreCompleted call.
                            if (IsStopped())
                                break;
                        }
                        resultFile.HasErrors = false;
                        m_IsHaveResults = true;

                        // An error is rethrown so the catch below marks the file as failed and the
                        // remaining extracted files are skipped; a cancelled store also skips them
                        // but leaves HasErrors false.
                        if (m_OperationCompletedEventArgs.Error != null)
                        {
                            throw (m_OperationCompletedEventArgs.Error);
                        }
                        else if (m_OperationCompletedEventArgs.Cancelled)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    resultFile.HasErrors = true;
                    VDException.Report(
                        ex, Zenledor.VDEFacade.ReportType.Log,
                        m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                }
                finally
                {
                    if (op != null)
                    {
                        op.OperationCompleted -= OnStoreCompleted;
                        op.ProgressChanged -= ReportProgress;
                        op.Dispose();
                    }
                    // The result is added and the working files are deleted in every outcome,
                    // ignoring delete errors.
                    _result.Add(resultFile);
                    foreach (string file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {
                            /* ignored */
                        }
                    }
                }
            }
            else
            {
                // When already stopped, the file is recorded without being processed, with
                // HasErrors false.
                _result.Add(resultFile);
            }
        }

        public override bool NextData(object userData)
        {
            return m_TransferOperation.NextData(userData);
        }

        #region ProgressReport

        protected void ReportProgress(object state)
        {
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            if (e != null)
            {
                // A zero percentage becomes 1, which also keeps the division below from dividing
                // by zero.
                int currentProgress = e.ProgressPercentage == 0 ? 1 : e.ProgressPercentage;
                // Events from operations other than the transfer, such as store operations, report
                // FileTransferProgress flat.
                if (m_TransferOperation != null && e.Operation != m_TransferOperation.Handler)
                {
                    currentProgress = FileTransferProgress;
                }
                else
                {
                    // Transfer progress is scaled into 0..FileTransferProgress; for example, 40%
                    // with 25 gives (int)(25 / 2.5) = 10. With no transfer in list mode, this
                    // branch applies to everything with a band of 1.
                    currentProgress = (int)(FileTransferProgress / ((float)100 / currentProgress));
                }
                string currentActivity = e.ActivityName;
                e.Operation.OperationName = this.m_OperationName;
                // Once a file is being imported, the activity text becomes "activity
                // (n/total)...", then the file name on a new line.
                if (!string.IsNullOrEmpty(m_CurrentFileName))
                {
                    currentActivity = string.Format("{0} {1}\r\n{2}", m_ActivityName, GetAdditionalActivityText(), m_CurrentFileName);
                }

                e = new OperationProgressChangedEventArgs(currentProgress, e.UserState, e.HaveData, e.ReadyForNext, e.Operation, currentActivity, e.ActivityFinalised);
                OnProgressChanged(e);
            }
        }

        private string GetAdditionalActivityText()
        {
            // One-based: file index 0 of 3 gives "(1/3)...".
            return string.Format("({0}/{1})...", m_currentFileNumber + 1, m_FilesCount);
        }

        #endregion ProgressReport

        /// <summary>
        /// Tests the file with ZipFile.TestArchive; any exception counts as "not an archive" and
        /// returns a list holding just the original name. A valid archive is streamed with
        /// ZipInputStream into the archive's own directory in 2048-byte chunks, and the written
        /// file paths are returned.
        /// </summary>
        private static IEnumerable<string> CheckAndInflate(string fileName)
        {
            ZipFile zipFile = null; bool checkResult;
            List<string> result = new List<string>();
            try
            {
                using (zipFile = new ZipFile(fileName))
                {
                    checkResult = zipFile.TestArchive(false);
                }
            }
            catch (Exception)
            {
                checkResult = false;
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.Close();
                }
            }

            if (!checkResult)
            {
                result.Add(fileName);
                return result;
            }

            try
            {
                // Entries are extracted relative to the directory holding the archive.
                string serverDir = Path.GetDirectoryName(fileName);
                result = new List<string>();
                using (ZipInputStream zipFileInputStream = new ZipInputStream(File.OpenRead(fileName)))
                {
                    ZipEntry zipEntry;
                    int numBytes = 2048;
                    byte[] bytes = new byte[numBytes];
                    while ((zipEntry = zipFileInputStream.GetNextEntry()) != null)
                    {
                        string directoryName = Path.Combine(serverDir, Path.GetDirectoryName(zipEntry.Name));
                        string fileName2 = Path.GetFileName(zipEntry.Name);
                        string fullPath = Path.Combine(directoryName, fileName2);
                        // Rejects entries whose resolved path leaves the target folder, such as
                        // names containing ".." or rooted paths, which Path.Combine would
                        // otherwise take as-is.
                        if (!IsInsideFolder(serverDir, fullPath))
                        {
                            throw new InvalidDataException(string.Format("Zip entry '{0}' points outside of the target folder.", zipEntry.Name));
                        }
                        if (directoryName != string.Empty)
                            Directory.CreateDirectory(directoryName);

                        // Entries with an empty file name are directory entries; they create
                        // folders only and are not returned.
                        if (fileName2 != string.Empty)
                        {
                            FileStream x = File.Create(fullPath);
                            try
                            {
                                while ((numBytes = zipFileInputStream.Read(bytes, 0, bytes.Length)) > 0)
                                {
                                    x.Write(bytes, 0, numBytes);
                                }
                            }
                            finally
                            {
                                if (x != null) x.Dispose();
                            }
                            // Only file entries are added to the list.
                            result.Add(fullPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any extraction failure empties the list and is rethrown wrapped in a
                // VDSrvException.
                result.Clear();
                throw new VDSrvException(ex);
            }
            finally
            {
                zipFile.Close();
            }

            return result;
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            // An empty base resolves to the current directory. A trailing separator is added so
            // that a base such as "dir" does not match a sibling such as "dir2".
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            // Comparison ignores case.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public override bool GetResult(out object Result)
        {
            // Hands back the shared result list, clears the flag and releases the wait in
            // DoOperation.
            Result = _result;
            m_IsHaveResults = false;
            _eventGetResult.Set();
            return (_result != null);
        }
    }
}
