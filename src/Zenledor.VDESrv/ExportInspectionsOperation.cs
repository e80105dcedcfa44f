/*
 * Exports inspection data from the server to the requesting client in two stages, run one after
 * the other by DoOperation. A StoreInspection2FileOperation child first writes the data to
 * temporary files, handing back a list of SQL2FileTransferTaskDO. Each task's data file is then
 * packed into its own zip archive. A TransferFileFromServer child then sends the zips, with
 * progress running from 75 to 100. While either child is running, this operation waits on a
 * ManualResetEvent in 300 ms steps, cancels the child if the operation is stopped, and passes
 * GetResult and NextData calls on to it.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;
    using ICSharpCode.SharpZipLib.Zip;
    using System.Text;


    /// <summary>
    /// Represents operation for exporting inspections data to file in one of supported archive.
    /// </summary>
    internal sealed class ExportInspectionsOperation:
        BaseOperation
    {
        #region Constants constants.

        /// <summary>
        /// Start of the progress range given to the transfer child; its end is passed as 100.
        /// </summary>
        private const int TRANSFER_FILE_PROGRESS_BEGIN = 75;

        #endregion

        #region Variables and properties.

        #region Inspections export configuration variables and properties.

        /// <summary>
        /// These export settings are set once in the constructor and passed unchanged to
        /// StoreInspection2FileOperation.
        /// </summary>
        private readonly DateTime m_InspectionsRangeBegin;
        private readonly DateTime m_InspectionsRangeEnd;
        private readonly string m_InspectionsDestination;
        private readonly Guid[] m_Machines;
        private readonly ExportDataFormat m_FormatInspectionsAs;
        private readonly ExportRange m_TakeInspectionsRange;
        private readonly ExportStorageOption m_StoreInspectionsAs;
        private readonly Boolean m_GenerateMonthlyFolders;

        #endregion

        #region Operation's execution support variables and properties.

        #region TransferFileFromServer support variables and properties.

        /// <summary>
        /// Non-null only while RunOperation_TransferInspectionsFileToRequestor runs; NextData and
        /// GetResult use this to decide whether to delegate to the transfer child.
        /// </summary>
        private TransferFileFromServer m_TransferOperation;
        /// <summary>
        /// Handed to the transfer child's constructor, so the child sets it itself; no completion
        /// handler is attached here.
        /// </summary>
        private ManualResetEvent m_TranferDoneEvent;

        #endregion

        #region StoreInspection2FileOperation support variables and properties.

        /// <summary>
        /// Non-null only while ExecuteStoreInspectionsToFile runs; GetResult delegates to it first
        /// while it exists.
        /// </summary>
        private StoreInspection2FileOperation m_StoreInspectionsOperation;
        private ManualResetEvent m_StoreInspectionsDoneEvent;
        /// <summary>
        /// Filled by OnStoreInspectionsCompleted; stays null if the wait loop ends by cancellation
        /// before the child completes, and then no error is rethrown.
        /// </summary>
        private OperationAsyncCompletedEventArgs m_StoreInspectionsDoneEventArgs;

        #endregion

        #region Operation execution result.

        /// <summary>
        /// Task list from the store stage; GetResult returns it once both children are released and
        /// m_IsHaveResults is set.
        /// </summary>
        private List<SQL2FileTransferTaskDO> m_Result;

        #endregion

        #endregion

        #endregion

        #region .Ctors and finalizer.

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportInspectionsOperation"/> class.
        /// </summary>
        /// <param name="parentOperation">The parent operation for perform operation.</param>
        /// <param name="contextObject">The current parent operation for perform operation.</param>
        /// <param name="machines">Machines to export inspections from</param>
        /// <param name="formatAs">The format type of the exported data.</param>
        /// <param name = "range">The inspections range type must be taken. Values of Range Begin and Range End will be ignored is <c>range</c> param valued to <see cref="ExportRange.All"/>.</param>
        /// <param name = "rangeBegin">The inspections range begin, if necessary.</param>
        /// <param name = "rangeEnd">The inspections range end, if necessary.</param>
        /// <param name="storeAs">The storage type of the exported data.</param>
        /// <param name="generateMonthlyFolders">Whether monthly folders must be used during storage of the exported data.</param>
        /// <param name="destination">The destination for the exported files and names.</param>
        public ExportInspectionsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Guid[] machines, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd,
            ExportStorageOption storeAs, Boolean generateMonthlyFolders, String destination) :
            base(parentOperation, contextObject)
        {
            // Fill in data management and way of passing info to client services attributes.
            m_ActivityName = ResourceLoaderStr.GetString("ExportInspectionsDataToFile");

            // Fill in audit operation attributes.
            m_OperationName = ResourceLoaderStr.GetString("ExportInspectionsDataToFile");
            // Recorded for auditing as a read; together with the read block and R rights below,
            // the export only reads data.
            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            // Needs for connection access.
            m_UseSQL = true;

            // The array reference is stored, so later changes by the caller to its elements are
            // visible here.
            m_Machines = machines;

            m_FormatInspectionsAs = formatAs;
            m_TakeInspectionsRange = range;
            m_InspectionsRangeBegin = rangeBegin;
            m_InspectionsRangeEnd = rangeEnd;
            m_StoreInspectionsAs = storeAs;
            m_GenerateMonthlyFolders = generateMonthlyFolders;
            m_InspectionsDestination = destination;
        }

        #endregion

        #region Methods override.

        /// <override/>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Stays null on success; it is what Complete receives, so a caught failure ends the
            // operation with an error.
            Exception commonException = null;

            try
            {
                // Cleared first so a failure in either stage leaves no results flagged.
                m_IsHaveResults = false;

                // Trace info about operation.
                WriteLogMessage(ResourceLoaderStr.GetString("ExportInspectionsToFileOperation_BeginOperation"),
                    String.Empty, String.Empty, String.Empty, MessageType.Info);

                // The store stage must finish before the transfer stage, which needs its task
                // list. An empty or null list makes the transfer method throw, so m_IsHaveResults
                // becomes true only after a completed transfer.
                m_Result = ExecuteStoreInspectionsToFile();
                RunOperation_TransferInspectionsFileToRequestor(m_Result);
                m_IsHaveResults = m_Result.Count > 0;


                // Trace info about operation.
                WriteLogMessage(ResourceLoaderStr.GetString("ExportInspectionsToFileOperation_EndOperation"),
                    String.Empty, String.Empty, String.Empty, MessageType.Info);
            }
            catch (Exception e)
            {
                commonException = e;
                // The error is reported here, and Complete in finally runs on both success and
                // failure, so completion is always signalled.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                Complete(commonException, asyncOp);
            }
        }

        #region Sub-operations executions.

        /// <summary>
        /// Runs the store child, blocks until it signals completion or this operation is stopped,
        /// and returns its result as the task list. An error from the child is rethrown.
        /// </summary>
        private List<SQL2FileTransferTaskDO> ExecuteStoreInspectionsToFile()
        {
            Object executionResult;
            try
            {
                m_StoreInspectionsOperation = new StoreInspection2FileOperation(this, m_ContextObject,
                    this.m_InspectionsDestination, this.m_Machines, this.m_FormatInspectionsAs,
                    this.m_TakeInspectionsRange, this.m_InspectionsRangeBegin, this.m_InspectionsRangeEnd,
                    this.m_StoreInspectionsAs, this.m_GenerateMonthlyFolders);
                // Handlers are attached before Start so no progress or completion event is missed.
                m_StoreInspectionsOperation.ProgressChanged += ReportProgress;
                m_StoreInspectionsOperation.OperationCompleted += OnStoreInspectionsCompleted;

                m_StoreInspectionsOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
                // Created before Start because OnStoreInspectionsCompleted calls Set on it, which
                // may happen as soon as the child runs.
                m_StoreInspectionsDoneEvent = new ManualResetEvent(false);
                m_StoreInspectionsOperation.Start(null);

                // Polls every 300 ms. On a stop request the child is cancelled and the loop breaks
                // without waiting for the child to complete.
                while (!m_StoreInspectionsDoneEvent.WaitOne(300, true))
                {
                    if (IsStopped())
                    {
                        m_StoreInspectionsOperation.Cancel();
                        break;
                    }
                }

                // The result is read even after a cancellation; whatever the child returns then is
                // what gets cast below.
                m_StoreInspectionsOperation.GetResult(out executionResult);

                // Errors are rethrown only after the result is read; the finally still detaches
                // and disposes the child.
                if (m_StoreInspectionsDoneEventArgs != null && m_StoreInspectionsDoneEventArgs.Error != null)
                {
                    throw m_StoreInspectionsDoneEventArgs.Error;
                }
            }
            finally
            {
                // Nulling the field makes GetResult stop delegating to a disposed child.
                if (m_StoreInspectionsOperation != null)
                {
                    m_StoreInspectionsOperation.ProgressChanged -= ReportProgress;
                    m_StoreInspectionsOperation.OperationCompleted -= OnStoreInspectionsCompleted;
                    m_StoreInspectionsOperation.Dispose();
                    m_StoreInspectionsOperation = null;
                }
            }

            // A null result casts to null, which the transfer stage then rejects as having no
            // data.
            return (List<SQL2FileTransferTaskDO>)executionResult;
        }

        /// <summary>
        /// Stores the args before Set so the waiting thread sees them as soon as WaitOne returns.
        /// </summary>
        private void OnStoreInspectionsCompleted(Object sender, OperationAsyncCompletedEventArgs e)
        {
            m_StoreInspectionsDoneEventArgs = e;
            m_StoreInspectionsDoneEvent.Set();
        }

        /// <summary>
        /// Builds a text description of the task and writes a zip at TmpZipFileName. The zip holds
        /// TmpFileName's bytes as one entry named GenerateZippedItemName. It returns the zip path;
        /// File.Create overwrites any existing file there.
        /// </summary>
        private static String PackFile(SQL2FileTransferTaskDO fileTransferTaskDO)
        {
            StringBuilder sbComment = new StringBuilder("Archived file content.\r\n\r\n");
            sbComment.Append("\tExported inspections data for:\r\n");
            sbComment.Append(String.Format("\t\tCompany = {0}, Plant = {1}, Division = {2}, WorkShop = {3}\r\n\t\t\tMachines:\r\n",
                                    fileTransferTaskDO.CompanyCode, fileTransferTaskDO.PlantCode,
                                    fileTransferTaskDO.DivisionCode, fileTransferTaskDO.WorkShopCode));

            // One indented line per machine UId, listed under the company/plant/division/workshop
            // header.
            foreach (MachineTag machine in fileTransferTaskDO.Machines.Values)
            {
                sbComment.Append(String.Format("\t\t\t\t{0}\r\n", machine.MachineUId));
            }

            sbComment.Append(String.Format("\t\tDataFileName: {0}\r\n\r\n", fileTransferTaskDO.GenerateZippedItemName));
            // TimeBegin and TimeEnd are concatenated, so they appear in their default string form.
            sbComment.Append("\tFrom:\t" + fileTransferTaskDO.TimeBegin + "\r\n");
            sbComment.Append("\tTo:\t" + fileTransferTaskDO.TimeEnd + "\r\n");

            using (ZipOutputStream s = new ZipOutputStream(File.Create(fileTransferTaskDO.TmpZipFileName)))
            {
                // Compression level 7 on SharpZipLib's 0–9 scale.
                s.SetLevel(7);
                // The same text is set as both the archive comment and the entry comment.
                s.SetComment(sbComment.ToString());

                // 0.5MB buffer
                byte[] buffer = new byte[0x80000];

                using (System.IO.FileStream fs = File.OpenRead(fileTransferTaskDO.TmpFileName))
                {
                    ZipEntry entry = new ZipEntry(fileTransferTaskDO.GenerateZippedItemName);
                    entry.Comment = sbComment.ToString();
                    entry.DateTime = System.DateTime.Now;
                    // Size is set from the source length before any data is written.
                    entry.Size = fs.Length;
                    entry.ZipFileIndex = 1;

                    s.PutNextEntry(entry);

                    int sourceBytes;
                    // Copies in chunks of up to 524288 bytes until Read returns 0 at end of file.
                    while ((sourceBytes = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        s.Write(buffer, 0, sourceBytes);
                    }

                    s.CloseEntry();
                }

                // Finish writes the zip central directory; Close also closes the file stream from
                // File.Create.
                s.Finish();
                s.Close();

                return fileTransferTaskDO.TmpZipFileName;
            }
        }

        /// <summary>
        /// Zips each task's file, has TransferFileFromServer send the zips to the client, then
        /// deletes both temporary files of every task on both success and failure.
        /// </summary>
        private void RunOperation_TransferInspectionsFileToRequestor(ICollection<SQL2FileTransferTaskDO> subject)
        {
            List<String> filesList = new List<String>();
            try
            {
                // This info-level VDSrvException is caught and reported by DoOperation; the
                // finally below still runs.
                if (subject == null || subject.Count == 0)
                {
                    throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                        m_SQLConnection.Database, m_OperationName, MessageType.Info, -1, m_OperationName,
                        ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataMessage"),
                        ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataReason"),
                        ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataRecomendation"),
                        ReportType.Report, DetailType.Info);
                }

                // Tasks are zipped one by one; if one fails, no transfer starts and the finally
                // cleans up all the tasks.
                foreach (SQL2FileTransferTaskDO fileTransferTaskDO in subject)
                {
                    filesList.Add(PackFile(fileTransferTaskDO));
                }

                // The transfer child gets the event and sets it itself when done.
                m_TranferDoneEvent = new ManualResetEvent(false);
                m_TransferOperation = new TransferFileFromServer(this, m_ContextObject, filesList,
                    m_TranferDoneEvent, TRANSFER_FILE_PROGRESS_BEGIN, 100);
                m_TransferOperation.ProgressChanged += ReportProgress;

                m_TransferOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
                m_TransferOperation.Start(null);

                // Same 300 ms polling as the store stage; on a stop request the child is cancelled
                // and not waited for.
                while (!m_TranferDoneEvent.WaitOne(300, true))
                {
                    if (IsStopped())
                    {
                        // Stop transfer operation(s).
                        m_TransferOperation.Cancel();
                        break;
                    }
                }
                
                // The child's error is checked after the loop, including after a cancellation, and
                // rethrown to DoOperation.
                if (m_TransferOperation.OperationResult.Error != null)
                {
                    throw m_TransferOperation.OperationResult.Error;
                }
            }
            finally
            {
                // Delete from server exported files.
                if (subject != null)
                {
                    // A failed delete of one task is swallowed so cleanup moves on to the next
                    // task.
                    foreach (SQL2FileTransferTaskDO fileTransferTaskDO in subject)
                    {
                        try
                        {
                            File.Delete(fileTransferTaskDO.TmpFileName);
                            File.Delete(fileTransferTaskDO.TmpZipFileName);
                        }
                        catch { }
                    }
                }

                // Detached and nulled so NextData and GetResult fall back to this operation's own
                // handling.
                if (m_TransferOperation != null)
                {
                    m_TransferOperation.ProgressChanged -= ReportProgress;
                    m_TransferOperation.Dispose();
                    m_TransferOperation = null;
                }
            }
        }

        #endregion

        /// <override />
        public override Boolean NextData(Object userData)
        {
            // While a transfer runs, the client's data requests go to the transfer child;
            // otherwise they go to the base handling.
            if (m_TransferOperation == null)
                return base.NextData(userData);
            else
                return m_TransferOperation.NextData(userData);
        }

        /// <summary>
        /// Extract results of operation and return it to context object.
        /// </summary>
        /// <param name="Result">Returned operation results.</param>
        /// <returns>The value <c>True</c> indicates that oparation results is deliever;
        /// in otherwise returns <c>False</c>.</returns>
        public override Boolean GetResult(out Object Result)
        {
            // Delegates in order: store child, then transfer child, then the stored task list if
            // results were flagged.
            Result = null;

            if (m_StoreInspectionsOperation != null)
            {
                return m_StoreInspectionsOperation.GetResult(out Result);
            }
            else if (m_TransferOperation != null)
            {
                return m_TransferOperation.GetResult(out Result);
            }
            else if (m_IsHaveResults)
            {
                Result = this.m_Result;
            }

            // Returns true only when some result was found.
            return Result != null;
        }

        #endregion

        #region Event handlers.

        private void ReportProgress(Object state)
        {
            // Child progress is relabelled with this operation's name; if state is not
            // OperationProgressChangedEventArgs, null is passed on.
            OperationProgressChangedEventArgs args = state as OperationProgressChangedEventArgs;
            if (args != null)
                args.Operation.OperationName = this.m_OperationName;

            // Trigger Evento de progreso
            OnProgressChanged(args);
        }

        #endregion
    }
}
