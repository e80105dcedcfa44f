/*
 * Imports a batch of files into the database by running one StoreASTD2BBFileOperation per file.
 * The files come either from a client, through a child TransferFileToServerOperation, or from a
 * ready list of server-side path/name pairs. DoOperation first obtains the files, polling
 * m_ReceiveDoneEvent and IsStopped. It then holds the TrendsFileDispatcher lock for the catalog
 * and database while it stores each file, collecting an ImportFileResultDO per file in _result.
 * Progress runs from m_ReceiveBegin to m_ReceiveEnd for receiving and from m_ReceiveEnd to 100 for
 * conversion. In client mode it then waits for GetResult to set _eventGetResult before deleting
 * the received temporary files and calling Complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// è¯ÑÓÎãÐÅÏ¢ÎÄ¼þµ¼Èë³¡¾°
    /// </summary>
    internal sealed class ImportASTD2BBFileOperation : BaseOperation
    {
        #region ½ø¶È¼°¿Í»§¶Ë²¿·Ö

        /// <summary>
        /// Lower edge of the receive band: the first progress value sent and the start value handed
        /// to the transfer operation.
        /// </summary>
        private const int m_ReceiveBegin = 1; // µÚÒ»Ñù±¾½ÓÊÕ½ø¶È

        /// <summary>
        /// µÚÒ»Ñù±¾½ÓÊÕ½ø¶È
        /// </summary>
        private readonly int m_ReceiveEnd = 25; 

        /// <summary>
        /// FILE_RECEIVE_FINISH
        /// </summary>
        private readonly ManualResetEvent m_ReceiveDoneEvent = new ManualResetEvent(false);

        /// <summary>
        /// Only created when no file list was given; NextData forwards to it and the finally block
        /// of DoOperation deletes the files it received.
        /// </summary>
        private TransferFileToServerOperation m_TransferOperation;

        /// <summary>
        /// Async context of the current run, kept so SendConvertProgress can report against it.
        /// </summary>
        private AsyncOperation m_Operation;

        #endregion ½ø¶È¼°¿Í»§¶Ë²¿·Ö

        #region ÏÂÎ»»ú²¿·Ö

        /// <summary>
        /// ÎÄ¼þÊýÁ¿
        /// </summary>
        private readonly int m_FilesCount;

        /// <summary>
        /// ·þÎñÆ÷ÎÄ¼þ-¿Í»§¶ËÎÄ¼þ¶ÔÓ¦
        /// </summary>
        private readonly List<KeyValuePair<string/*server*/, string/*client*/>> m_Files;

        /// <summary>
        /// ²Ù×÷½á¹û
        /// </summary>
        private readonly List<ImportFileResultDO> _result = new List<ImportFileResultDO>();

        /// <summary>
        /// ½áÊø²Ù×÷·¢ËÍ½á¹û
        /// </summary>
        private readonly ManualResetEvent _eventGetResult = new ManualResetEvent(false);
        #endregion ÏÂÎ»»ú²¿·Ö

        /// <summary>
        /// ¿Í»§¶ËÑÓÎãÎÄ¼þµ¼Èë
        /// </summary>
        /// <param name="parentOperation"></param>
        /// <param name="contextObject"></param>
        /// <param name="filesCount"></param>
        public ImportASTD2BBFileOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, int filesCount)
            : base(parentOperation, contextObject)
        {
            // The count is both the number of files the transfer expects and the denominator used
            // by SendConvertProgress and GetAdditionalActivityText.
            Debug.Assert(filesCount > 0, "Files count should be more than 0.");

            m_OperationName = ResourceLoaderStr.GetString("ConvertASTD2OperationName");
            m_ActivityName = ResourceLoaderStr.GetString("ConvertASTD2OperationName");
            // A data write that requests a write block and W rights, with m_UseSQL set as in the
            // other import operations.
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;

            // m_Files stays null here, which makes DoOperation take the receiving branch.
            m_FilesCount = filesCount;
        }

        /// <summary>
        /// ·þÎñÆ÷ÑÓÎãÎÄ¼þµ¼Èë
        /// </summary>
        /// <param name="parentOperation"></param>
        /// <param name="contextObject"></param>
        /// <param name="files"></param>
        public ImportASTD2BBFileOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<KeyValuePair<string, string>> files)
            : base(parentOperation, contextObject)
        {
            // Each pair holds the full server path as Key and the name passed to the store
            // operation as Value.
            Debug.Assert(files != null, "No files given.");

            m_OperationName = ResourceLoaderStr.GetString("ConvertASTD2OperationName");
            m_ActivityName = ResourceLoaderStr.GetString("ConvertASTD2OperationName");
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;

            m_Files = files;
            m_FilesCount = m_Files.Count;

            // There is no receive phase in this mode, so the receive band collapses to 1 and
            // conversion spans 1..100. For example, with 4 files, index 2 reports 1 + (int)(99 *
            // 0.5) = 50.
            m_ReceiveEnd = m_ReceiveBegin;
        }

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            Exception error = null;
            try
            {

                m_ActivityName = ResourceLoaderStr.GetString("ConvertASTD2TrendFile_GetFiles");
                // Reports the start of receiving at 1%.
                SendProgress(m_ReceiveBegin, m_Operation, ResourceLoaderStr.GetString("ConvertASTD2TrendFile_GetFiles"));

                #region ÎÄ¼þ½Ó¿Ú»ñÈ¡Ñùº¯Êý

                int fileCount;

                // A null list means the files must first be uploaded by the client.
                if (m_Files == null)
                {
                    FileCache cache = new FileCache(CacheMode.Temporar);
                    // The transfer sets m_ReceiveDoneEvent when receiving ends, and it is given
                    // the 1..25 band for its own progress.
                    m_TransferOperation = new TransferFileToServerOperation(this, m_ContextObject, cache.CachePath, m_FilesCount, m_ReceiveDoneEvent, m_ReceiveBegin, m_ReceiveEnd);
                    // Both the event and the delegate go through ReportProgress, which rescales
                    // the transfer's percentage into the receive band.
                    m_TransferOperation.ProgressChanged += ReportProgress;
                    m_TransferOperation.OnProgressReportDelegate = ReportProgress;
                    m_TransferOperation.Initialize(m_Dispatcher, this.CurrentClientHandler);
                    m_TransferOperation.Start(null);

                    // Polls every 300 ms so a stop request is noticed. On stop the transfer is
                    // cancelled and the method returns; the finally block still deletes received
                    // files and calls Complete with no error.
                    while (!m_ReceiveDoneEvent.WaitOne(300, true))
                    {
                        if (IsStopped())
                        {
                            m_TransferOperation.Cancel();
                            return;
                        }
                    }
                    m_TransferOperation.ProgressChanged -= ReportProgress;

                    // A transfer failure is rethrown so that the outer catch reports it and passes
                    // it to Complete.
                    if (m_TransferOperation.OperationResult.Error != null)
                    {
                        throw new VDSrvException(m_TransferOperation.OperationResult.Error);
                    }
                    // fileCount starts as the number of files and is decremented for every failed
                    // file, so it ends as the success count.
                    fileCount = m_TransferOperation.ReceivedFileNames.Count;
                }
                else
                {
                    fileCount = m_Files.Count;
                }
                #endregion ÎÄ¼þ½Ó¿Ú»ñÈ¡Ñùº¯Êý

                //»ñÈ¡TrendFileDispatcher
                TrendsBBFile.TrendsFileDispatcher dispatcher = TrendsBBFile.TrendsFileDispatcher.GetInstance(
                    m_ContextObject.DBCatalog, m_ContextObject.DBName);

                m_ActivityName = ResourceLoaderStr.GetString("ConvertASTD2TrendFile_ConvertFiles");
                // Index 0 with no file name reports the start of the conversion band,
                // m_ReceiveEnd.
                SendConvertProgress(0, "");

                // filesLength stays the total, while fileCount becomes the number of successes.
                int filesLength = m_Files == null ? m_TransferOperation.ReceivedFileNames.Count : m_Files.Count;

                // Storing happens under the dispatcher's lock object, so it is serialized with any
                // other code locking the same dispatcher for this catalog and database.
                lock (dispatcher.LockObject)
                {
                    if (m_Files == null)
                    {
                        StoreASTD2BBFileOperation op = null;
                        ImportFileResultDO resultFile = null;
                        for (int i = 0; i < filesLength; i++)
                        {
                            try
                            {
                                string serverFileName = m_TransferOperation.ReceivedFileNames[i];
                                string clientFileName = "";
                                string serverFullPath = "";
                                // Finds the pair whose Value is the received name; its Key gives
                                // both the displayed client name and the path passed to the store
                                // operation. If no pair matches, both stay empty.
                                foreach (KeyValuePair<string/*serverName*/, string/*clientName*/> pair in m_TransferOperation.ReceivedFilesCorrespondence)
                                {
                                    if (pair.Value == serverFileName)
                                    {
                                        clientFileName = Path.GetFileName(pair.Key);
                                        serverFullPath = pair.Key;
                                        break;
                                    }
                                }
                                // If anything below throws, this placeholder, already marked as
                                // failed, is what the finally block adds to _result.
                                resultFile = new ImportFileResultDO();
                                resultFile.HasErrors = true;
                                resultFile.FileName = clientFileName;
                                SendConvertProgress(i, clientFileName);
                                // Each file gets its own store operation, run synchronously with
                                // ExecuteOperation; its ImportFileResultDO is then read through
                                // GetResult.
                                op = new StoreASTD2BBFileOperation(this, m_ContextObject, serverFullPath, serverFileName);
                                op.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
                                op.ExecuteOperation(null);
                                op.GetResult(out var o);
                                resultFile = (ImportFileResultDO)o;
                                if (resultFile.HasErrors)
                                {
                                    fileCount--;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A thrown file counts as a failure and is reported, but the loop
                                // goes on with the next file.
                                fileCount--;
                                VDException.Report(ex);
                            }
                            finally
                            {
                                // One entry is added per iteration, and the store operation is
                                // disposed whether or not it succeeded.
                                _result.Add(resultFile);
                                op?.Dispose();
                            }
                        }
                    }
                    else
                    {
                        // i advances only after a result was added, so after a thrown file the
                        // progress index stays behind the loop position.
                        int i = 0;
                        foreach (KeyValuePair<string /*serverPath*/, string /*serverName*/> pair in m_Files)
                        {
                            StoreASTD2BBFileOperation op = null;
                            try
                            {
                                string serverFileName = pair.Value;
                                string clientFileName = Path.GetFileName(pair.Key);
                                string serverFullPath = pair.Key;

                                SendConvertProgress(i, clientFileName);

                                op = new StoreASTD2BBFileOperation(this, m_ContextObject, serverFullPath, serverFileName);
                                op.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
                                op.ExecuteOperation(null);


                                op.GetResult(out var o);
                                var resultFile = (ImportFileResultDO)o;

                                // In this branch a file whose store threw adds no entry to
                                // _result.
                                _result.Add(resultFile);
                                i++;

                                if (resultFile.HasErrors)
                                {
                                    fileCount--;
                                }
                            }
                            catch (Exception ex)
                            {
                                fileCount--;
                                VDException.Report(ex);
                            }
                            finally
                            {
                                op?.Dispose();
                            }
                        }
                    }
                }

                //Ê×ÏÈ±¨¸Ë³É¹¦Êý
                string reportString = string.Format(ResourceLoaderStr.GetString("ConvertASTD2TrendFile_ConvertSummaryInfo"), fileCount, filesLength);
                // Information only when every file succeeded. For example, 5 files with 3
                // successes gives a Warning.
                MessageType resType = filesLength == fileCount ? MessageType.Information : MessageType.Warning;

                WriteLogMessage(reportString, "", "", "", resType);

                // Only client mode hands results back through GetResult, so only it waits here.
                if (m_Files == null)
                {
                    m_IsHaveResults = true;

                    SendProgress(100, m_Operation, this.m_ActivityName);
                    // Waits until GetResult sets _eventGetResult or the operation is stopped,
                    // polling every 300 ms.
                    while (!_eventGetResult.WaitOne(300, true))
                    {
                        if (IsStopped())
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported with the client and database names and passed to Complete
                // below.
                error = ex;
                VDException.Report(error, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Received temporary files are deleted even after failure or cancellation; each
                // failed delete is reported without stopping the others.
                if (m_TransferOperation != null)
                {
                    foreach (string fileName in m_TransferOperation.ReceivedFileNames)
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch(Exception ex)
                        {
                            VDException.Report(ex);
                        }
                    }
                }
                Complete(error, asyncOp);
            }
        }

        private void SendConvertProgress(int fileNumber, string clientFileName)
        {
            // Maps a zero-based file index into m_ReceiveEnd..100. For example, with m_ReceiveEnd
            // 25 and 4 files, index 1 gives (int)(75 * 0.25) = 18, so 43 is sent.
            int intervalProgress = (int)((100 - m_ReceiveEnd) * ((float)fileNumber / m_FilesCount));
            string msg = string.Format("{0} {1}\r\n{2}", m_ActivityName, GetAdditionalActivityText(fileNumber), clientFileName);
            SendProgress(m_ReceiveEnd + intervalProgress, m_Operation, msg);
        }

        private string GetAdditionalActivityText(int fileNumber)
        {
            // One-based position text; index 0 of 3 files gives "(1/3)...".
            return string.Format("({0}/{1})...", fileNumber + 1, m_FilesCount);
        }

        public override bool NextData(object userData)
        {
            // Data requests are handled by the transfer operation.
            return m_TransferOperation.NextData(userData);
        }

        public override bool GetResult(out object Result)
        {
            // Returns the shared result list and releases the wait in DoOperation.
            Result = _result;
            _eventGetResult.Set();
            m_IsHaveResults = false;
            return true;
        }

        #region ProgressReport

        private void ReportProgress(object state)
        {
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            if (e == null)
            {
                return;
            }

            // Scales the transfer's percentage into 0..m_ReceiveEnd. For example, 60% gives 15,
            // and 50% gives 12.5, which Convert.ToInt32 rounds to even, giving 12.
            int count = Convert.ToInt32((e.ProgressPercentage / 100f) * m_ReceiveEnd);

            OperationProgressChangedEventArgs args = new OperationProgressChangedEventArgs(
                count,
                e.UserState,
                e.HaveData,
                e.ReadyForNext,
                e.Operation,
                e.ActivityName,
                e.ActivityFinalised);
            // args shares e's Operation, so renaming it makes the client see this operation's name
            // for transfer progress.
            args.Operation.OperationName = m_OperationName;
            OnProgressChanged(args);
        }
        #endregion ProgressReport
    }
}
