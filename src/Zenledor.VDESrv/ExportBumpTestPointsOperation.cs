/*
 * Exports bump test point data, for one machine or for every machine of a shop, into a zip archive
 * and sends that archive to the requesting client. DoOperation runs two phases in order: a child
 * store operation returns a list of transfer tasks, each naming a temporary data file, then
 * PackFiles zips those files and a child transfer operation sends the zip. Both children run
 * asynchronously and are awaited by polling a ManualResetEvent every 300 ms, so a stop request can
 * cancel them. Each child sits in a field only while it runs, and NextData and GetResult delegate
 * to whichever is present. The temporary files and the zip are deleted once the transfer phase
 * ends, whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using System.ComponentModel;
using System.Threading;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using ICSharpCode.SharpZipLib.Zip;
namespace Zenledor.VDESrv
{
    sealed class ExportBumpTestPointsOperation : BaseOperation
    {
        /// <summary>
        /// Start of the progress range handed to the transfer child, which reports from 75 up to
        /// TransferFileFromServer.ONE_HUNDRED.
        /// </summary>
        private const int TRANSFER_FILE_PROGRESS_BEGIN = 75;

        #region Fields

        /// <summary>
        /// Only passed on to the store child as its destination; nothing else in this class reads
        /// it.
        /// </summary>
        private readonly string m_bumpTestPointsDestination;
        /// <summary>
        /// When the shop ID is Guid.Empty, m_machineID and m_bumpTestPointIDs form the single
        /// export entry; otherwise both are ignored and the machines are read from the database.
        /// </summary>
        private Guid m_shopID;
        private Guid m_machineID;
        private readonly Guid[] m_bumpTestPointIDs;
        /// <summary>
        /// Non-null only while the transfer phase runs, so NextData and GetResult can route to it
        /// during that time; the done event is passed to the transfer child and waited on here.
        /// </summary>
        private TransferFileFromServer m_TransferOperation;
        private ManualResetEvent m_TranferDoneEvent;

        /// <summary>
        /// Non-null only between the start of the store phase and its disposal;
        /// OnStoreInspectionsCompleted fills the args and then sets the event, so an error can be
        /// rethrown after the wait.
        /// </summary>
        private StoreBumpTestPoints2FileOperation m_StoreBumpTestPointsOperation;
        private ManualResetEvent m_StoreBumpTestPointsDoneEvent;
        private OperationAsyncCompletedEventArgs m_StoreBumpTestPointsDoneEventArgs;

        /// <summary>
        /// Handed unchanged to the store child.
        /// </summary>
        private ExportStorageOption m_StorageOptions;

        /// <summary>
        /// Task list produced by the store phase; GetResult returns it only after m_IsHaveResults
        /// is set.
        /// </summary>
        private List<SQL2FileTransferTaskDO> m_Result;
        #endregion

        #region Construction

        /// <summary>
        /// Registers the export as a data read that needs read rights and a read block; m_UseSQL is
        /// set because the shop branch queries m_SQLConnection directly.
        /// </summary>
        public ExportBumpTestPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,Guid shopID, Guid machineID, Guid[] bumpTestPointIDs, string destination, ExportStorageOption StorageOptions)
            : base(parentOperation, contextObject)
        {
            m_ActivityName = ResourceLoaderStr.GetString("ExportBumpTestPointsDataToFile");
            // ReportProgress stamps this name onto every child progress event, so the client sees
            // the child's progress under this operation's name.
            m_OperationName = ResourceLoaderStr.GetString("ExportBumpTestPointsDataToFile");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_shopID = shopID;
            m_machineID = machineID;
            m_bumpTestPointIDs = bumpTestPointIDs;
            m_bumpTestPointsDestination = destination;
            m_StorageOptions = StorageOptions;
        }
             
        #endregion


        #region Protected

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            Exception backgroundException = null;

            try
            {
                // Cleared first so that a run which throws leaves GetResult returning null and
                // false once no child is held.
                m_IsHaveResults = false;

                WriteLogMessage(ResourceLoaderStr.GetString("ExportBumpTestPointsToFileOperation_BeginOperation"), "", "", "", MessageType.mtInformation);

                             
                // The store phase has to finish first because the transfer phase zips the
                // temporary files it lists; an empty list makes the transfer phase throw, which
                // lands in the catch below.
                m_Result = ExecuteStoreBumpTestPointsToFile();
                RunOperation_TransferInspectionsFileToRequestor(m_Result);
                // Set only after the transfer has succeeded, so the task list is exposed through
                // GetResult only for a completed export.
                m_IsHaveResults = m_Result.Count > 0;

                WriteLogMessage(ResourceLoaderStr.GetString("ExportBumpTestPointsToFileOperation_EndOperation"), "", "", "", MessageType.mtInformation);
            }
            catch (Exception e)
            {
                // Kept for Complete and reported with the client name and database name; the
                // exception is not rethrown.
                backgroundException = e;
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // In finally so the asynchronous caller is notified of completion on success and
                // on failure alike.
                this.Complete(backgroundException, asyncOp);
            }
        }
     
        #endregion


        /// <summary>
        /// Runs in two steps: a synchronous per-machine lookup fills each entry's FileNames, and
        /// then one asynchronous store child receives the whole machine list and is awaited.
        /// </summary>
        private List<SQL2FileTransferTaskDO> ExecuteStoreMachineBumpTestPointsToFile(List<StoreBumpTestPoints2FileOperation.MachineBumpTestIDs> machines)
        {
            foreach (StoreBumpTestPoints2FileOperation.MachineBumpTestIDs item in machines)
            {
                // No parent operation is given, so the lookup is run directly and its result is
                // read right after ExecuteOperation returns.
                GetBumpTestFileNamesOperation operGetFileNames = new GetBumpTestFileNamesOperation(null, this.m_ContextObject, item.MachineID,item.BumpTestPointIDs);
                operGetFileNames.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
                operGetFileNames.ExecuteOperation(null);
                object oFiles;
                operGetFileNames.GetResult(out oFiles);

                // The lookup result must be a string array, or the cast throws; a null result
                // leaves FileNames null.
                item.FileNames = (string[]) oFiles; 
            }


            m_StoreBumpTestPointsOperation = new StoreBumpTestPoints2FileOperation(this, m_ContextObject, m_bumpTestPointsDestination, machines, this.m_StorageOptions);
            // Handlers are attached before Start so that no progress or completion event raised by
            // the child is missed.
            m_StoreBumpTestPointsOperation.ProgressChanged += ReportProgress;
            m_StoreBumpTestPointsOperation.OperationCompleted += OnStoreInspectionsCompleted;
            m_StoreBumpTestPointsOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
            // Created before Start because OnStoreInspectionsCompleted calls Set on it; a
            // completion raised before this line would find no event.
            m_StoreBumpTestPointsDoneEvent = new ManualResetEvent(false);
            m_StoreBumpTestPointsOperation.Start(null);

            // Polls every 300 ms so a stop request is noticed. On stop, the store operation is
            // cancelled and awaited, so it is not disposed while still running.
            while (!m_StoreBumpTestPointsDoneEvent.WaitOne(300, true))
            {
                if (this.IsStopped())
                {
                    m_StoreBumpTestPointsOperation.Cancel();
                    m_StoreBumpTestPointsDoneEvent.WaitOne();
                    break;
                }
            }
            object oResult;
            // Read while the child is still held; ExecuteStoreBumpTestPointsToFile disposes it
            // right after this method returns.
            m_StoreBumpTestPointsOperation.GetResult(out oResult);

            // An error reported through the completion args is rethrown here, so the caller's
            // finally still unhooks and disposes the child.
            if (m_StoreBumpTestPointsDoneEventArgs != null && m_StoreBumpTestPointsDoneEventArgs.Error != null)
                throw m_StoreBumpTestPointsDoneEventArgs.Error;

            // A null child result becomes a null list, and DoOperation then fails when it reads
            // Count.
            return  (List<SQL2FileTransferTaskDO>) oResult;
        }

        /// <summary>
        /// Builds the machine list and runs the store phase, then always detaches and disposes the
        /// store child in finally.
        /// </summary>
        private List<SQL2FileTransferTaskDO> ExecuteStoreBumpTestPointsToFile()
        {
            List<SQL2FileTransferTaskDO> result = null;
            try
            {
                List<StoreBumpTestPoints2FileOperation.MachineBumpTestIDs> machines = null;
                // Machine-only request: one entry is built from the constructor's machine ID and
                // point IDs, with no database query.
                if (Guid.Empty == m_shopID)
                {
                    machines = new List<StoreBumpTestPoints2FileOperation.MachineBumpTestIDs>();
                    StoreBumpTestPoints2FileOperation.MachineBumpTestIDs machineIDs = new StoreBumpTestPoints2FileOperation.MachineBumpTestIDs();
                    machineIDs.MachineID = m_machineID;
                    machineIDs.BumpTestPointIDs = m_bumpTestPointIDs;
                    machines.Add(machineIDs);
                }
                else
                {
                    machines = ReadMachineBumpTestPointsIDs(m_shopID);
                }
                result = ExecuteStoreMachineBumpTestPointsToFile(machines);

            }
            finally
            {
                if (m_StoreBumpTestPointsOperation != null)
                {
                    m_StoreBumpTestPointsOperation.ProgressChanged -= ReportProgress;
                    m_StoreBumpTestPointsOperation.OperationCompleted -= OnStoreInspectionsCompleted;
                    m_StoreBumpTestPointsOperation.Dispose();
                    // Nulling the field makes GetResult fall through to the transfer child or to
                    // m_Result.
                    m_StoreBumpTestPointsOperation = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads every machine of the shop with its linked bump test points and returns one entry
        /// per machine, holding that machine's point IDs in row order.
        /// </summary>
        private List<StoreBumpTestPoints2FileOperation.MachineBumpTestIDs> ReadMachineBumpTestPointsIDs(Guid shopID)
        {
            List<StoreBumpTestPoints2FileOperation.MachineBumpTestIDs> result = new List<StoreBumpTestPoints2FileOperation.MachineBumpTestIDs>();
            // ORDER BY MACHINE_ID keeps all rows of a machine next to each other, which the
            // grouping loop below relies on.
            string query = @"

                SELECT M.MACHINE_ID, P.POINT_ID 
                FROM 
	                TBUMPTESTPOINT_MACHINE_LINKS BTPML 
		                JOIN TPOINT P ON BTPML.POINT_ID = P.POINT_ID
                        JOIN TMACHINES M ON BTPML.MACHINE_ID = M.MACHINE_ID
                WHERE 
	                M.SHOP_ID = @ShopID
                ORDER BY
	                M.MACHINE_ID";
            SqlCommand command = new SqlCommand(query, this.m_SQLConnection);
            command.Parameters.Add(new SqlParameter("ShopID", shopID));
            // A timeout of 0 lets the query run without a time limit.
            command.CommandTimeout = 0;  

            try
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Grouping state: the entry being filled, its collected point IDs and the
                    // machine ID of the current run of rows.
                    StoreBumpTestPoints2FileOperation.MachineBumpTestIDs machineIDs = null;
                    List<Guid> pointIDs = null;
                    Guid currentMachineID = Guid.Empty; 
                    while (reader.Read())
                    {
                        Guid machineID = reader.GetGuid(0);
                        // Example: rows (M1,P1), (M1,P2), (M2,P3) give M1 with [P1, P2] when M2
                        // first appears, and then M2 with [P3] after the loop.
                        if (currentMachineID != machineID)
                        {
                            // Closes the previous machine's entry by copying its collected IDs
                            // into an array before the new entry is started.
                            if (machineIDs != null)
                            {
                                machineIDs.BumpTestPointIDs = new Guid[pointIDs.Count];

                                int iIndex = 0;
                                foreach (Guid id in pointIDs)
                                {
                                    machineIDs.BumpTestPointIDs[iIndex] = id;
                                    iIndex++;
                                }

                                result.Add(machineIDs);
                            }
                            machineIDs = new StoreBumpTestPoints2FileOperation.MachineBumpTestIDs();
                            machineIDs.MachineID = machineID;
                            currentMachineID = machineID;
                            pointIDs = new List<Guid>();
                        }
                        pointIDs.Add(reader.GetGuid(1));
                    }
                    // The last machine has no following row to close it, so its entry is finished
                    // here; with no rows at all, the result stays empty.
                    if (machineIDs != null)
                    {
                        machineIDs.BumpTestPointIDs = new Guid[pointIDs.Count];

                        int iIndex = 0;
                        foreach (Guid id in pointIDs)
                        {
                            machineIDs.BumpTestPointIDs[iIndex] = id;
                            iIndex++;
                        }

                        result.Add(machineIDs);
                    }
                }
            }
            finally
            {
                // Disposed in finally so the command is released even if ExecuteReader or a read
                // throws.
                command.Dispose();
            }
            return result;
        }

        private void OnStoreInspectionsCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            // The args are stored before Set, so the thread woken by the event finds them already
            // in place.
            m_StoreBumpTestPointsDoneEventArgs = e;
            this.m_StoreBumpTestPointsDoneEvent.Set();
        }
        

        /// <summary>
        /// Writes every task's temporary file as one entry into zipFileName and returns that name;
        /// the archive comment describes the organisation of the first task and every distinct
        /// machine.
        /// </summary>
        private static string PackFiles(ICollection<SQL2FileTransferTaskDO> fileTransferTasks, string zipFileName)
        {

            StringBuilder archiveDescription = new StringBuilder("Archived file content.\r\n\r\n");
            archiveDescription.Append("\tExported bump test points data for:\r\n");

            // Keyed by machine UId so that a machine listed in several tasks appears once in the
            // description.
            SortedList<Guid, Guid> exportedMachines = new SortedList<Guid, Guid>();
            int iIndex = 0;

            foreach (SQL2FileTransferTaskDO task in fileTransferTasks )
            {
                // The Company, Plant, Division and WorkShop header is taken from the first task
                // only; the flag turns it off for the tasks after it.
                if (iIndex == 0)
                {
                    iIndex = 1;
                    archiveDescription.Append(
                        string.Format(
                        "\t\tCompany = {0}, Plant = {1}, Division = {2}, WorkShop = {3}\r\n\t\t\tMachines:\r\n",
                        task.CompanyCode, task.PlantCode, task.DivisionCode, task.WorkShopCode));
                }


                // list machines
                foreach (MachineTag machineTag in task.Machines.Values )
                {
                    if (!exportedMachines.ContainsKey(machineTag.MachineUId))
                    {
                        archiveDescription.Append(
                            string.Format(
                            "\t\t\t\t{0}\r\n", machineTag.MachineUId));
                        exportedMachines.Add(machineTag.MachineUId, machineTag.MachineUId);
                    }
                }

            }

            byte[] buffer;
            FileStream inputFileStream;
            string curFileName;

            FileStream archiveFileStream = null;
            // Creates the archive when it is missing and otherwise opens the existing file for
            // writing.
            if (!File.Exists(zipFileName))
                archiveFileStream = File.Create(zipFileName);
            else
                archiveFileStream = File.OpenWrite(zipFileName);

            using ( ZipOutputStream zipOutputStream = new ZipOutputStream(archiveFileStream))
            {
                // SharpZipLib compression level on its 0 to 9 scale.
                zipOutputStream.SetLevel(7);
                zipOutputStream.SetComment(archiveDescription.ToString());
               
                foreach (SQL2FileTransferTaskDO task in fileTransferTasks )
                {
                    // A 512 KiB copy buffer, allocated anew for each task.
                    buffer = new byte[524288];
                    inputFileStream = File.OpenRead(task.TmpFileName);
                  
                    using (inputFileStream)
                    {

                        // The entry name is the temporary path with each "tmp" replaced by "dat"
                        // and cut after the last backslash, e.g. C:\Temp\a1.tmp becomes a1.dat.
                        curFileName = task.TmpFileName.Replace("tmp", "dat");
                        if (-1 != curFileName.LastIndexOf("\\"))
                            curFileName = curFileName.Substring(curFileName.LastIndexOf("\\") + 1,
                            curFileName.Length - curFileName.LastIndexOf("\\") - 1);
                        ZipEntry crtEntry = new ZipEntry(curFileName);
                        // Every entry carries the same description as the archive comment.
                        crtEntry.Comment = archiveDescription.ToString();
                        crtEntry.DateTime = System.DateTime.Now;
                        crtEntry.Size = inputFileStream.Length;
                        crtEntry.ZipFileIndex = 1;
                        zipOutputStream.PutNextEntry(crtEntry);
                        int iCount;
                        // Copies the file in chunks until Read returns 0; iCount bounds each
                        // write, so a short last chunk is written exactly.
                        while ((iCount = inputFileStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            zipOutputStream.Write(buffer, 0, iCount);
                        }

                        zipOutputStream.CloseEntry();
                    }

                }

                // Finish writes the zip's closing directory once all entries are in.
                zipOutputStream.Finish();
                zipOutputStream.Close();
            }
            return zipFileName;
        }

        /// <summary>
        /// Zips all task files into the first task's zip name, sends that zip through a transfer
        /// child and waits for it, then deletes the temporary files and the zip in finally.
        /// </summary>
        private void RunOperation_TransferInspectionsFileToRequestor(ICollection<SQL2FileTransferTaskDO> subject)
        {
            List<string> transferFileArguments = new List<string>();
            string tmpZipFileName = string.Empty;
            try
            {
                // No tasks means nothing was exported, which is reported to the client as an
                // information-type server exception.
                if (subject == null || subject.Count == 0)
                    throw new VDSrvException(
                        this.m_CurrentHandler.CurrentClientHandler.ClientName,
                        this.m_SQLConnection.Database,
                        this.m_OperationName,
                        MessageType.mtInformation,
                        -1,
                        this.m_OperationName,
                        ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataMessage"),
                        ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataReason"),
                        ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataRecomendation"),
                        ReportType.rtError,
                        DetailType.dtNone);

                // Only the first task's TmpZipFileName is used; the loop breaks after it, and
                // every task's file is packed into that one archive.
                foreach (SQL2FileTransferTaskDO item in subject)
                {
                    if (string.IsNullOrEmpty(tmpZipFileName ))
                    {
                        tmpZipFileName = item.TmpZipFileName;
                        transferFileArguments.Add(tmpZipFileName);
                        break;
                    }
                }
                PackFiles(subject, tmpZipFileName);

                m_TranferDoneEvent = new ManualResetEvent(false);
                // The transfer child receives the zip name, the done event and its progress range
                // from 75 to ONE_HUNDRED.
                m_TransferOperation = new TransferFileFromServer(this, m_ContextObject,
                    transferFileArguments, m_TranferDoneEvent, TRANSFER_FILE_PROGRESS_BEGIN,  Zenledor.VDESrv.TransferFileFromServer.ONE_HUNDRED );
                m_TransferOperation.ProgressChanged += ReportProgress;
                m_TransferOperation.Initialize(m_Dispatcher, this.CurrentClientHandler);
                m_TransferOperation.Start(null);

                // Polls every 300 ms; on a stop request the transfer is cancelled and the loop is
                // left.
                while (!m_TranferDoneEvent.WaitOne(300, true))
                {
                    if (this.IsStopped())
                    {
                        m_TransferOperation.Cancel();
                        break;
                    }
                }
                // An error recorded by the transfer child is rethrown after the cleanup in finally
                // has run.
                if (m_TransferOperation.OperationResult.Error != null)
                    throw m_TransferOperation.OperationResult.Error;
            }
            finally
            {    
                if (subject != null)
                {
                    foreach (SQL2FileTransferTaskDO item in subject)
                    {
                        // A failed delete is ignored so that the remaining temporary files are
                        // still removed.
                        try { File.Delete(item.TmpFileName); }
                        catch { }                       

                    }
                    if(!string.IsNullOrEmpty(tmpZipFileName))
                        File.Delete(tmpZipFileName);
                }
                // Detaching and nulling the child returns NextData to the base behaviour and
                // GetResult to m_Result.
                if (m_TransferOperation != null)
                {
                    m_TransferOperation.ProgressChanged -= ReportProgress;
                    m_TransferOperation.Dispose();
                    m_TransferOperation = null;
                }
            }
        }

        /// <summary>
        /// While the transfer runs, client requests for the next data block go to the transfer
        /// child; otherwise the base implementation handles them.
        /// </summary>
        public override bool NextData(object userData)
        {
            if (m_TransferOperation == null)
                return base.NextData(userData);//for iterator or workflow
            return m_TransferOperation.NextData(userData);
        }

        /// <summary>
        /// Answers from the running child first, store before transfer; once neither is held,
        /// m_Result is returned only if the export finished.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;

            if (m_StoreBumpTestPointsOperation != null)
                return m_StoreBumpTestPointsOperation.GetResult(out Result);
            if (m_TransferOperation != null)
                return m_TransferOperation.GetResult(out Result);

            if (m_IsHaveResults)
                Result = m_Result;
            
            return Result != null;
        }

        /// <summary>
        /// Renames the child's operation to this one's before forwarding; a state that is not
        /// progress args is forwarded as null.
        /// </summary>
        private void ReportProgress(object state)
        {
            var e = state as OperationProgressChangedEventArgs;
            if (e != null) 
                e.Operation.OperationName = this.m_OperationName;
            this.OnProgressChanged(e);
        }
    }
}
