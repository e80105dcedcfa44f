/*
 * Imports uploaded measurement files into the context object's database as one write operation,
 * reporting progress from 0 to 100. DoOperation runs the stages in order. ReceiveFiles starts a
 * child TransferFileToServerOperation and blocks until it finishes. PrepareFilesLists unpacks .zip
 * archives and sorts each file by its detected type into inspection, trend or diagnostic-report
 * lists. Each non-empty list then goes to its own child import operation, awaited by polling a
 * ManualResetEvent every 300 ms and cancelled if this operation is stopped. Child progress is
 * rescaled into this operation's band before it is forwarded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.ComponentModel;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.AstdFilesCommon;
using SharpZipLib = ICSharpCode.SharpZipLib;

namespace Zenledor.VDESrv {
    internal sealed class ImportFilesOperation : BaseOperation {
        /// <summary>
        /// Overall progress marks in percent. Receiving runs from m_ReceiveBegin to m_ReceiveEnd,
        /// and unpacking and sorting end at m_UnpackEnd. The three import stages share the
        /// remaining 65 points.
        /// </summary>
        private const int m_ReceiveBegin = 1;
        private const int m_ReceiveEnd = 25;
        private const int m_UnpackEnd = 35;

        /// <summary>
        /// Kept from DoOperation so the stage methods can report progress through the same async
        /// operation.
        /// </summary>
        private AsyncOperation m_AsyncOp;
        /// <summary>
        /// Passed to the transfer operation as the number of files to expect.
        /// </summary>
        private readonly int m_FilesCount; // Количество файлов, отправленных для импорта

        private readonly bool m_ImportInspections;
        private readonly bool m_ImportFastTrends;
        private readonly bool m_ImportDiagReports;

        /// <summary>
        /// Each pair holds a key from the transfer's received-file dictionary and the path of a
        /// file to import. For an archive, the key is the archive's key and the path is one of its
        /// unpacked files.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> m_InspectionsFiles = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> m_TrendsFiles = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> m_DiagRepFiles = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Start points of the trend and diagnostic-report progress bands, computed in DoOperation
        /// from the file counts. Inspections occupy m_UnpackEnd up to m_ImportFastTrendsBegin.
        /// </summary>
        private int m_ImportFastTrendsBegin, m_ImportDiagReportsBegin;

        /// <summary>
        /// Completion signal shared by the three import stages. Each stage replaces it with a new
        /// unsignaled event before starting its child, and OnStoreInspection2DBCompleted sets
        /// whichever event is current.
        /// </summary>
        private ManualResetEvent m_StoreInspectionEvent;
        /// <summary>
        /// Kept in a field because ReportProgressImportInspections calls GetResult on it.
        /// </summary>
        private ImportFile2DBOperation m_ImportInspectionsOperation;

        /// <summary>
        /// Handed to the transfer operation, which signals it when receiving is done; ReceiveFiles
        /// waits on it.
        /// </summary>
        private readonly ManualResetEvent m_ReceiveDoneEvent = new ManualResetEvent(false);
        private TransferFileToServerOperation m_TransferOperation;

        public ImportFilesOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, int filesCount,
            bool importInspections, bool importFastTrends, bool importDiagReports)
            : base(parentOperation, contextObject) {
            this.m_OperationName = ResourceLoaderStr.GetString("ImportFilesOperation");
            this.m_ActivityName = ResourceLoaderStr.GetString("ImportFilesOperation");
            // Requests a write block, write rights and an SQL connection for the whole import.
            this.m_OperationAction = OperationActionType.DataWrite;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            this.m_CurrentHandler.Rights = ReqRights.W;
            this.m_UseSQL = true;

            this.m_FilesCount = filesCount;

            this.m_ImportInspections = importInspections;
            this.m_ImportFastTrends = importFastTrends;
            this.m_ImportDiagReports = importDiagReports;
        }

        /// <summary>
        /// Stages run one after another on the calling thread, and each blocks until its child
        /// finishes or the operation is stopped. The finally block calls Complete once, whether the
        /// import succeeded, returned early or threw.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp) {
            this.m_AsyncOp = asyncOp;

            Exception operationException = null;
            try {
                Dictionary<string, string> receivedFiles;
                this.ReceiveFiles(out receivedFiles);

                this.PrepareFilesLists(receivedFiles);

                // Reached when nothing was received or nothing was of a selected type. Returning
                // here still runs the finally, so the operation completes without error.
                if (this.m_InspectionsFiles.Count == 0 && this.m_TrendsFiles.Count == 0 && this.m_DiagRepFiles.Count == 0)
                    return;

                int allFilesCount = this.m_InspectionsFiles.Count + this.m_TrendsFiles.Count + this.m_DiagRepFiles.Count;

                // Bands are proportional to file counts across the 65 points after unpacking.
                // Example: 2 inspection, 1 trend and 1 report file give allFilesCount 4,
                // m_ImportFastTrendsBegin = 35 + (int)32.5 = 67 and m_ImportDiagReportsBegin = 100
                // - (int)16.25 = 84. allFilesCount cannot be zero here because of the check above.
                this.m_ImportFastTrendsBegin = m_UnpackEnd + (int)(/*EndImportInspections*/65f * ((float)this.m_InspectionsFiles.Count / allFilesCount));
                this.m_ImportDiagReportsBegin = 100 - (int)(65f * ((float)this.m_DiagRepFiles.Count / allFilesCount));

                if (this.m_InspectionsFiles.Count != 0)
                    this.ImportInspections();
                // A stop during one stage skips the remaining stages; the stage's wait loop has
                // already cancelled its child.
                if (this.IsStopped())
                    return;

                if (this.m_TrendsFiles.Count != 0)
                    this.ImportFastTrends();
                if (this.IsStopped())
                    return;

                if (this.m_DiagRepFiles.Count != 0)
                    this.ImportDiagReports();
            }
            catch (Exception ex) {
                // The exception is reported and passed to Complete rather than rethrown, so the
                // caller learns of the failure through the completion.
                operationException = ex;
                VDException.Report(ex);
            }
            finally {
                this.Complete(operationException, asyncOp);
            }
        }

        /// <summary>
        /// Returns the transfer's ActuallyReceivedFiles, whose values are paths of files written to
        /// the web-module file cache folder.
        /// </summary>
        private void ReceiveFiles(out Dictionary<string, string> receivedFiles) {
            this.m_ActivityName = ResourceLoaderStr.GetString("ImportFilesOperation_GetFiles");
            this.SendProgress(m_ReceiveBegin, m_AsyncOp, ResourceLoaderStr.GetString("ImportFilesOperation_GetFiles"));
            FileCache cache = new FileCache(CacheMode.WebModule);
            this.m_TransferOperation = new TransferFileToServerOperation(this, this.m_ContextObject, cache.CachePath, this.m_FilesCount, this.m_ReceiveDoneEvent, m_ReceiveBegin, m_ReceiveEnd);
            m_TransferOperation.ProgressChanged += this.ReportProgressReceiveFiles;
            // The same handler is attached both as an event handler and as the transfer's progress
            // callback. It forwards progress unchanged, because the transfer was already given the
            // m_ReceiveBegin to m_ReceiveEnd range.
            m_TransferOperation.OnProgressReportDelegate = new SendOrPostCallback(this.ReportProgressReceiveFiles);
            this.m_TransferOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
            this.m_TransferOperation.Start(null);
            // Waits in 300 ms slices with exitContext true, checking IsStopped between waits. On a
            // stop the transfer is cancelled and an empty dictionary is returned, so DoOperation
            // finishes without importing.
            while (!this.m_ReceiveDoneEvent.WaitOne(300, true))
                if (this.IsStopped()) {
                    this.m_TransferOperation.Cancel();
                    receivedFiles = new Dictionary<string, string>();
                    return;
                }
            receivedFiles = this.m_TransferOperation.ActuallyReceivedFiles;
            m_TransferOperation.ProgressChanged -= this.ReportProgressReceiveFiles;
        }
        /// <summary>
        /// Fills the three lists from the received files. A file is added only if its type is
        /// recognized and its kind was requested at construction.
        /// </summary>
        private void PrepareFilesLists(Dictionary<string, string> receivedFiles) {
            this.SendProgress(m_ReceiveEnd, m_AsyncOp, ResourceLoaderStr.GetString("ImportFilesOperation_GetFiles"));
            foreach (KeyValuePair<string, string> entry in receivedFiles) {
                string extention = Path.GetExtension(entry.Value);
                List<string> unarchivedFiles = new List<string>();
                // The extension check ignores case. An archive is replaced by its unpacked files
                // and then deleted; any other file goes on as a one-item list.
                if (string.Compare(extention, ".zip", true) == 0) {
                    unarchivedFiles = this.UnpackFile(entry.Value);
                    File.Delete(entry.Value);
                }
                else
                    unarchivedFiles.Add(entry.Value);
                foreach (string fileName in unarchivedFiles) {
                    // A file whose type matches a case but whose import flag is off stays out of
                    // the lists and on disk. Only types matching no case are deleted.
                    CheckFileType chFile = new CheckFileType();
                    Astd3DataFileTypes fileType = chFile.GetFileType(fileName);
                    switch (fileType) {
                        case Astd3DataFileTypes.ASTD2INSPECTION:
                        case Astd3DataFileTypes.ASTD3INSPECTION:
                        case Astd3DataFileTypes.ASTD3INSPECTIONROUTE:
                        case Astd3DataFileTypes.REPORT:
                            if (this.m_ImportInspections) {
                                KeyValuePair<string, string> pair = new KeyValuePair<string, string>(entry.Key, fileName);
                                this.m_InspectionsFiles.Add(pair);
                            }
                            break;
                        case Astd3DataFileTypes.ASTD3TND64:
                        case Astd3DataFileTypes.ASTD3TNDBB:
                        case Astd3DataFileTypes.ASTD2TND:
                        case Astd3DataFileTypes.ASTD2BB:
                            if (this.m_ImportFastTrends) {
                                KeyValuePair<string, string> pair = new KeyValuePair<string, string>(entry.Key, fileName);
                                this.m_TrendsFiles.Add(pair);
                            }
                            break;
                        case Astd3DataFileTypes.ASTD2DIAGREP:
                            if (this.m_ImportDiagReports) {
                                KeyValuePair<string, string> pair = new KeyValuePair<string, string>(entry.Key, fileName);
                                this.m_DiagRepFiles.Add(pair);
                            }
                            break;
                        default:
                            File.Delete(fileName);
                            break;
                    }
                }
            }
            // Marks unpacking and sorting as done at m_UnpackEnd before any import stage begins.
            this.SendProgress(m_UnpackEnd, m_AsyncOp, ResourceLoaderStr.GetString("ImportFilesOperation_GetFiles"));
        }
        /// <summary>
        /// Extracts each file entry into the archive's own folder, dropping the folder part of
        /// entry names, and returns the written paths in archive order. Directory entries, whose
        /// file-name part is empty, are skipped.
        /// </summary>
        private List<string> UnpackFile(string fileName) {
            List<string> retVal = new List<string>();
            SharpZipLib.Zip.ZipEntry theEntry;
            try {
                using (SharpZipLib.Zip.ZipInputStream zis = new SharpZipLib.Zip.ZipInputStream(File.OpenRead(fileName))) {
                    while ((theEntry = zis.GetNextEntry()) != null) {
                        if (string.IsNullOrEmpty(Path.GetFileName(theEntry.Name)))
                            continue;
                        // Entries with the same file name in different archive folders map to the
                        // same path, so the later one replaces the earlier. Any existing file with
                        // that name is deleted before writing.
                        string tempFile = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileName(theEntry.Name);
                        File.Delete(tempFile);
                        using (FileStream streamWriter = File.Create(tempFile)) {
                            byte[] data = new byte[0xFFFF];
                            int size;
                            // Copies the current entry's decompressed bytes chunk by chunk until
                            // Read returns 0 at the end of the entry.
                            while ((size = zis.Read(data, 0, data.Length)) > 0) {
                                streamWriter.Write(data, 0, size);
                            }
                        }
                        retVal.Add(tempFile);
                    }
                }
            }
            catch (Exception ex) {
                VDException exV = new VDException(ex, m_OperationName, MessageType.Error, -1, "RestoreDBOperation", ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveMessage"), ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveReason"), ResourceLoaderStr.GetString("OpRestoreDBErrorUnpackArchiveRecomendation"), ReportType.Internal, DetailType.MessageAndReason);
                throw exV;
            }
            return retVal;
        }

        /// <summary>
        /// Imports the inspection list with ImportFile2DBOperation. Returns once the child signals
        /// completion, or right after cancelling it on a stop; the handlers are detached in both
        /// cases.
        /// </summary>
        private void ImportInspections() {
            this.m_ImportInspectionsOperation = new ImportFile2DBOperation(this, this.m_ContextObject, this.m_InspectionsFiles, InspectionsSource.ActualFile);
            this.m_ImportInspectionsOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
            this.m_StoreInspectionEvent = new ManualResetEvent(false);
            this.m_ImportInspectionsOperation.OperationCompleted += this.OnStoreInspection2DBCompleted;
            this.m_ImportInspectionsOperation.ProgressChanged += this.ReportProgressImportInspections;
            this.m_ImportInspectionsOperation.Start(null);
            while (!this.m_StoreInspectionEvent.WaitOne(300, true))
                if (this.IsStopped()) {
                    this.m_ImportInspectionsOperation.Cancel();
                    break;
                }
            this.m_ImportInspectionsOperation.OperationCompleted -= this.OnStoreInspection2DBCompleted;
            this.m_ImportInspectionsOperation.ProgressChanged -= this.ReportProgressImportInspections;
        }
        /// <summary>
        /// Follows the ImportInspections pattern for the trend list, using
        /// ImportASTD2BBFileOperation. The child is a local variable because no result is read from
        /// it.
        /// </summary>
        private void ImportFastTrends() {
            ImportASTD2BBFileOperation importFastTrendsOperation = new ImportASTD2BBFileOperation(this, this.m_ContextObject, this.m_TrendsFiles);
            importFastTrendsOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
            this.m_StoreInspectionEvent = new ManualResetEvent(false);
            importFastTrendsOperation.OperationCompleted += this.OnStoreInspection2DBCompleted;
            importFastTrendsOperation.ProgressChanged += this.ReportProgressImportTrends;
            importFastTrendsOperation.Start(null);
            while (!this.m_StoreInspectionEvent.WaitOne(300, true))
                if (this.IsStopped()) {
                    importFastTrendsOperation.Cancel();
                    break;
                }
            importFastTrendsOperation.OperationCompleted -= this.OnStoreInspection2DBCompleted;
            importFastTrendsOperation.ProgressChanged -= this.ReportProgressImportTrends;
        }
        /// <summary>
        /// Follows the same pattern for diagnostic reports, using ImportDiagRepOperation.
        /// </summary>
        private void ImportDiagReports() {
            ImportDiagRepOperation importDiagRepOperation = new ImportDiagRepOperation(this, this.m_ContextObject, this.m_DiagRepFiles);
            importDiagRepOperation.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
            this.m_StoreInspectionEvent = new ManualResetEvent(false);
            importDiagRepOperation.OperationCompleted += this.OnStoreInspection2DBCompleted;
            importDiagRepOperation.ProgressChanged += this.ReportProgressImportDiagReports;
            importDiagRepOperation.Start(null);
            while (!this.m_StoreInspectionEvent.WaitOne(300, true))
                if (this.IsStopped()) {
                    importDiagRepOperation.Cancel();
                    break;
                }
            importDiagRepOperation.OperationCompleted -= this.OnStoreInspection2DBCompleted;
            importDiagRepOperation.ProgressChanged -= this.ReportProgressImportDiagReports;
        }

        /// <summary>
        /// Shared by all three import stages. Only one child runs at a time, so this sets the event
        /// the current stage is waiting on.
        /// </summary>
        private void OnStoreInspection2DBCompleted(object sender, OperationAsyncCompletedEventArgs e) {
            this.m_StoreInspectionEvent.Set();
        }

        private void ReportProgressReceiveFiles(object state) {
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            this.OnProgressChanged(e);
        }

        /// <summary>
        /// Maps the child's 0–100 onto m_UnpackEnd to m_ImportFastTrendsBegin. With the 35 to 67
        /// band from the DoOperation example, a child at 50% gives 35 + 32 × 0.5 = 51. The literal
        /// 35 equals m_UnpackEnd.
        /// </summary>
        private void ReportProgressImportInspections(object state) {
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            if (e != null) {
                Single progressNow = 35 + (this.m_ImportFastTrendsBegin - m_UnpackEnd) * (e.ProgressPercentage / 100f);
                // When the child reports data, its result is fetched through GetResult before the
                // progress is forwarded.
                if (e.HaveData) {
                    Object myObject;
                    this.m_ImportInspectionsOperation.GetResult(out myObject);
                }
                // New event args carry the rescaled value with all other fields copied. The name
                // on e.Operation is set to this operation's name before forwarding.
                e = new OperationProgressChangedEventArgs(Convert.ToInt32(progressNow), e.UserState, e.HaveData, e.ReadyForNext, e.Operation, e.ActivityName, e.ActivityFinalised);
                e.Operation.OperationName = m_OperationName;
                OnProgressChanged(e);
            }
        }

        private void ReportProgressImportTrends(object state) {
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            if (e != null) {
                // Maps the child's 0–100 onto m_ImportFastTrendsBegin to m_ImportDiagReportsBegin.
                // With 67 and 84, 40% gives 67 + 17 × 0.4 = 73.8, which Convert.ToInt32 rounds to
                // 74.
                Single progressNow = m_ImportFastTrendsBegin + (m_ImportDiagReportsBegin - m_ImportFastTrendsBegin) * (e.ProgressPercentage / 100f);
                e = new OperationProgressChangedEventArgs(Convert.ToInt32(progressNow), e.UserState, e.HaveData, e.ReadyForNext, e.Operation, e.ActivityName, e.ActivityFinalised);
                e.Operation.OperationName = m_OperationName;
                OnProgressChanged(e);
            }
        }

        private void ReportProgressImportDiagReports(object state) {
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            if (e != null) {
                // Maps onto m_ImportDiagReportsBegin to 100, so a finished report import brings
                // overall progress to 100.
                Single progressNow = m_ImportDiagReportsBegin + (100 - m_ImportDiagReportsBegin) * (e.ProgressPercentage / 100f);
                e = new OperationProgressChangedEventArgs(Convert.ToInt32(progressNow), e.UserState, e.HaveData, e.ReadyForNext, e.Operation, e.ActivityName, e.ActivityFinalised);
                e.Operation.OperationName = m_OperationName;
                OnProgressChanged(e);
            }
        }

        /// <summary>
        /// Forwards to the transfer operation created in ReceiveFiles, so it depends on
        /// ReceiveFiles having started.
        /// </summary>
        public override bool NextData(object userData) {
            return this.m_TransferOperation.NextData(userData);
        }
    }
}
