/*
 * Exports long signal measurement data, for one machine or for every machine of a shop, into a zip
 * archive and sends it to the requesting client. DoOperation runs in order: each machine's points
 * are loaded, a child store operation returns transfer tasks naming temporary files, PackFiles
 * zips those files and a child transfer operation sends the zip. Both children run asynchronously
 * and are awaited by polling a ManualResetEvent every 300 ms, which lets a stop request cancel
 * them. While a child runs it is held in a field and NextData and GetResult delegate to it.
 * Temporary files and the zip are deleted once the transfer phase ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using System.ComponentModel;
using System.Threading;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using ICSharpCode.SharpZipLib.Zip;
namespace Zenledor.VDESrv
{
    sealed class ExportLongSignalPointsOperation : BaseOperation
    {
        /// <summary>
        /// Start of the progress range given to the transfer child, which reports from 75 up to
        /// TransferFileFromServer.ONE_HUNDRED.
        /// </summary>
        private const int TRANSFER_FILE_PROGRESS_BEGIN = 75;

        #region Fields

        /// <summary>
        /// Only passed on to the store child as its destination.
        /// </summary>
        private readonly string m_LongSignalPointsDestination;
        /// <summary>
        /// When the shop ID is Guid.Empty, m_machineID and m_longSignalPointIDs form the single
        /// export entry; otherwise the machines and their points come from the database.
        /// </summary>
        private Guid m_shopID;
        private Guid m_machineID;
        private readonly Guid[] m_longSignalPointIDs;
        /// <summary>
        /// Held only while the transfer phase runs, so NextData and GetResult reach it then; the
        /// done event is handed to the transfer child and waited on here.
        /// </summary>
        private TransferFileFromServer m_TransferOperation;
        private ManualResetEvent m_TranferDoneEvent;

        /// <summary>
        /// Held from the start of the store phase until disposal; OnStoreInspectionsCompleted
        /// stores the args and then sets the event.
        /// </summary>
        private StoreLongSignalPoints2FileOperation m_StoreLongSignalPointsOperation;
        private ManualResetEvent m_StoreLongSignalPointsDoneEvent;
        private OperationAsyncCompletedEventArgs m_StoreLongSignalPointsDoneEventArgs;

        /// <summary>
        /// Passed unchanged to the store child.
        /// </summary>
        private ExportStorageOption m_StorageOptions;

        /// <summary>
        /// Task list from the store phase, exposed by GetResult only once m_IsHaveResults is true.
        /// </summary>
        private List<SQL2FileTransferTaskDO> m_Result;
        #endregion

        #region Construction

        /// <summary>
        /// Marks the export as a data read that needs read rights and a read block; m_UseSQL is set
        /// because the shop branch queries m_SQLConnection.
        /// </summary>
        public ExportLongSignalPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,Guid shopID, Guid machineID, Guid[] longSignalPointIDs, string destination, ExportStorageOption StorageOptions)
            : base(parentOperation, contextObject)
        {
            m_ActivityName = ResourceLoaderStr.GetString("ExportLongSignalPointsDataToFile");
            // The same name is stamped onto child progress events by ReportProgress.
            m_OperationName = ResourceLoaderStr.GetString("ExportLongSignalPointsDataToFile");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_shopID = shopID;
            m_machineID = machineID;
            m_longSignalPointIDs = longSignalPointIDs;
            m_LongSignalPointsDestination = destination;
            m_StorageOptions = StorageOptions;
        }
             
        #endregion


        #region Protected

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            Exception backgroundException = null;

            try
            {
                // Reset at the start so that a failed run leaves no result visible through
                // GetResult.
                m_IsHaveResults = false;

                WriteLogMessage(ResourceLoaderStr.GetString("ExportLongSignalPointsToFileOperation_BeginOperation"), "", "", "", MessageType.mtInformation);

                             
                // The store phase has to finish first because the transfer phase packs the files
                // it lists; an empty list makes the transfer phase throw into the catch below.
                m_Result = ExecuteStoreLongSignalPointsToFile();
                RunOperation_TransferInspectionsFileToRequestor(m_Result);
                // Reached only when the transfer has not thrown, so the result is exposed for
                // completed exports only.
                m_IsHaveResults = m_Result.Count > 0;

                WriteLogMessage(ResourceLoaderStr.GetString("ExportLongSignalPointsToFileOperation_EndOperation"), "", "", "", MessageType.mtInformation);
            }
            catch (Exception e)
            {
                // Stored for Complete and reported with the client and database names instead of
                // being rethrown.
                backgroundException = e;
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Complete runs on both paths so the asynchronous caller always gets a completion.
                this.Complete(backgroundException, asyncOp);
            }
        }
     
        #endregion


        /// <summary>
        /// First resolves each machine's long signal IDs to point objects with a synchronous
        /// lookup, then hands the whole list to one asynchronous store child and waits for it.
        /// </summary>
        private List<SQL2FileTransferTaskDO> ExecuteStoreMachineLongSignalPointsToFile(List<StoreLongSignalPoints2FileOperation.MachineLongSignalIDs> machines)
        {
            foreach (StoreLongSignalPoints2FileOperation.MachineLongSignalIDs item in machines)
            {
                // No parent is given, so the lookup runs directly and GetResult is read right
                // after ExecuteOperation returns.
                GetLSPointsOperation operGetPoints = new GetLSPointsOperation((BaseOperation)null, this.m_ContextObject, item.LongSignalIDs);
                operGetPoints.Initialize(this.m_Dispatcher, this.m_CurrentHandler.CurrentClientHandler);
                operGetPoints.ExecuteOperation(null);
                object oPoints;
                operGetPoints.GetResult(out oPoints);

                // The result must be a PointDO array or the cast throws; null leaves ResPoints
                // null.
                item.ResPoints= (PointDO[]) oPoints;
            }

            m_StoreLongSignalPointsOperation = new StoreLongSignalPoints2FileOperation(this, m_ContextObject, m_LongSignalPointsDestination, machines, this.m_StorageOptions);
            m_StoreLongSignalPointsOperation.ProgressChanged += ReportProgress;
            // Handlers are attached before Start so that no event from the child is lost.
            m_StoreLongSignalPointsOperation.OperationCompleted += OnStoreInspectionsCompleted;
            m_StoreLongSignalPointsOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);
            // Created before Start because the completion handler calls Set on it.
            m_StoreLongSignalPointsDoneEvent = new ManualResetEvent(false);
            m_StoreLongSignalPointsOperation.Start(null);

            // Polls every 300 ms so a stop request is noticed. If the loop breaks on stop, the
            // store operation is cancelled and the completion args may still be null.
            while (!m_StoreLongSignalPointsDoneEvent.WaitOne(300, true))
            {
                if (this.IsStopped())
                {
                    m_StoreLongSignalPointsOperation.Cancel();
                    break;
                }
            }
            object oResult;
            // The result is read while the child is still held; the caller disposes it afterwards.
            m_StoreLongSignalPointsOperation.GetResult(out oResult);

            // A store error is rethrown here so the caller's finally still detaches and disposes
            // the child.
            if (m_StoreLongSignalPointsDoneEventArgs != null && m_StoreLongSignalPointsDoneEventArgs.Error != null)
                throw m_StoreLongSignalPointsDoneEventArgs.Error;

            // A null child result becomes a null list, which DoOperation then reads Count from.
            return  (List<SQL2FileTransferTaskDO>) oResult;
        }

        /// <summary>
        /// Builds the machine list and runs the store phase; the finally detaches, disposes and
        /// nulls the store child on every path.
        /// </summary>
        private List<SQL2FileTransferTaskDO> ExecuteStoreLongSignalPointsToFile()
        {
            List<SQL2FileTransferTaskDO> result = null;
            try
            {
                List<StoreLongSignalPoints2FileOperation.MachineLongSignalIDs> machines = null;
                // Machine-only request: a single entry is built from the constructor arguments
                // without querying the database.
                if (Guid.Empty == m_shopID)
                {
                    machines = new List<StoreLongSignalPoints2FileOperation.MachineLongSignalIDs>();
                    StoreLongSignalPoints2FileOperation.MachineLongSignalIDs machineIDs = new StoreLongSignalPoints2FileOperation.MachineLongSignalIDs();
                    machineIDs.MachineID = m_machineID;
                    machineIDs.LongSignalIDs = m_longSignalPointIDs;
                    machines.Add(machineIDs);
                }
                else
                {
                    machines = ReadMachineLongSignalPointsIDs(m_shopID);
                }
                result = ExecuteStoreMachineLongSignalPointsToFile(machines);

            }
            finally
            {
                if (m_StoreLongSignalPointsOperation != null)
                {
                    m_StoreLongSignalPointsOperation.ProgressChanged -= ReportProgress;
                    m_StoreLongSignalPointsOperation.OperationCompleted -= OnStoreInspectionsCompleted;
                    m_StoreLongSignalPointsOperation.Dispose();
                    m_StoreLongSignalPointsOperation = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the machine and point pairs of the shop's long signal events and returns one entry
        /// per machine, listing the IDs in the order the rows arrive.
        /// </summary>
        private List<StoreLongSignalPoints2FileOperation.MachineLongSignalIDs> ReadMachineLongSignalPointsIDs(Guid shopID)
        {
            List<StoreLongSignalPoints2FileOperation.MachineLongSignalIDs> result = new List<StoreLongSignalPoints2FileOperation.MachineLongSignalIDs>();
            // DISTINCT yields each machine and point pair once, even when several long signal
            // events of a machine measured the same point.
            string query = @"
                    SELECT DISTINCT ME.MACHINE_ID, MES.POINT_ID 
                        FROM TMACHINE_EVENTS ME 
                        JOIN TMACHINES M ON ME.MACHINE_ID = M.MACHINE_ID 
                        JOIN TMEASUREMENTS MES ON MES.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                    WHERE
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID AND M.SHOP_ID = @ShopID";
            SqlCommand command = new SqlCommand(query, this.m_SQLConnection);
            command.Parameters.AddWithValue("ShopID", shopID);
            // Restricts the events to the long signal type.
            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.LongSignal);

            // A timeout of 0 removes the time limit for the query.
            command.CommandTimeout = 0;  

            try
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Grouping state: the entry being filled, its IDs and the machine ID of the
                    // current run of rows.
                    StoreLongSignalPoints2FileOperation.MachineLongSignalIDs machineIDs = null;
                    List<Guid> measurementIDs = null;
                    Guid currentMachineID = Guid.Empty; 
                    while (reader.Read())
                    {
                        Guid machineID = reader.GetGuid(0);
                        // A change of machine ID between consecutive rows closes the previous
                        // entry: rows (M1,P1), (M1,P2), (M2,P3) give M1 [P1, P2] here and M2 [P3]
                        // after the loop.
                        if (currentMachineID != machineID)
                        {
                            if (machineIDs != null)
                            {
                                machineIDs.LongSignalIDs = new Guid[measurementIDs.Count];

                                int iIndex = 0;
                                foreach (Guid id in measurementIDs)
                                {
                                    machineIDs.LongSignalIDs[iIndex] = id;
                                    iIndex++;
                                }

                                result.Add(machineIDs);
                            }
                            machineIDs = new StoreLongSignalPoints2FileOperation.MachineLongSignalIDs();
                            machineIDs.MachineID = machineID;
                            currentMachineID = machineID;
                            measurementIDs = new List<Guid>();
                        }
                        measurementIDs.Add(reader.GetGuid(1));
                    }
                    // The final machine is closed after the loop; with no rows the result list
                    // stays empty.
                    if (machineIDs != null)
                    {
                        machineIDs.LongSignalIDs = new Guid[measurementIDs.Count];

                        int iIndex = 0;
                        foreach (Guid id in measurementIDs)
                        {
                            machineIDs.LongSignalIDs[iIndex] = id;
                            iIndex++;
                        }

                        result.Add(machineIDs);
                    }
                }
            }
            finally
            {
                // Disposed in finally so the command is released even when the read throws.
                command.Dispose();
            }
            return result;
        }

        private void OnStoreInspectionsCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            // Args are stored before Set so that the woken thread already sees them.
            m_StoreLongSignalPointsDoneEventArgs = e;
            this.m_StoreLongSignalPointsDoneEvent.Set();
        }
        

        /// <summary>
        /// Zips each task's temporary file into zipFileName under a shared description listing the
        /// first task's organisation and every distinct machine, then returns that name.
        /// </summary>
        private static string PackFiles(ICollection<SQL2FileTransferTaskDO> fileTransferTasks, string zipFileName)
        {

            StringBuilder archiveDescription = new StringBuilder("Archived file content.\r\n\r\n");
            archiveDescription.Append("\tExported Long Signal points data for:\r\n");

            // Keyed by machine UId so a machine that occurs in several tasks is described once.
            SortedList<Guid, Guid> exportedMachines = new SortedList<Guid, Guid>();
            int iIndex = 0;

            foreach (SQL2FileTransferTaskDO task in fileTransferTasks )
            {
                // The organisation header comes from the first task only.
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
                    buffer = new byte[524288];
                    inputFileStream = File.OpenRead(task.TmpFileName);
                  
                    using (inputFileStream)
                    {

                        // Each "tmp" in the path becomes "dat", and only the text after the last
                        // backslash is kept: C:\Temp\b2.tmp becomes b2.dat.
                        curFileName = task.TmpFileName.Replace("tmp", "dat");
                        if (-1 != curFileName.LastIndexOf("\\"))
                            curFileName = curFileName.Substring(curFileName.LastIndexOf("\\") + 1,
                            curFileName.Length - curFileName.LastIndexOf("\\") - 1);
                        ZipEntry crtEntry = new ZipEntry(curFileName);
                        crtEntry.Comment = archiveDescription.ToString();
                        crtEntry.DateTime = System.DateTime.Now;
                        // The entry size is set from the source file's length before its data is
                        // written.
                        crtEntry.Size = inputFileStream.Length;
                        crtEntry.ZipFileIndex = 1;
                        zipOutputStream.PutNextEntry(crtEntry);
                        int iCount;
                        // Streams 512 KiB chunks until Read returns 0, writing exactly iCount
                        // bytes each time.
                        while ((iCount = inputFileStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            zipOutputStream.Write(buffer, 0, iCount);
                        }

                        zipOutputStream.CloseEntry();
                    }

                }

                // Finish writes the archive's closing directory after the last entry.
                zipOutputStream.Finish();
                zipOutputStream.Close();
            }
            return zipFileName;
        }

        /// <summary>
        /// Packs all task files into the first task's zip, transfers it and waits, then in finally
        /// deletes the temporary files, the zip and the transfer child.
        /// </summary>
        private void RunOperation_TransferInspectionsFileToRequestor(ICollection<SQL2FileTransferTaskDO> subject)
        {
            List<string> transferFileArguments = new List<string>();
            string tmpZipFileName = string.Empty;
            try
            {
                // An empty or null task list is reported as an information-type server exception,
                // because there is nothing to send.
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

                // The loop breaks after the first task, so its TmpZipFileName names the single
                // archive for all tasks.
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
                m_TransferOperation = new TransferFileFromServer(this, m_ContextObject,
                    transferFileArguments, m_TranferDoneEvent, TRANSFER_FILE_PROGRESS_BEGIN,  Zenledor.VDESrv.TransferFileFromServer.ONE_HUNDRED );
                m_TransferOperation.ProgressChanged += ReportProgress;
                m_TransferOperation.Initialize(m_Dispatcher, this.CurrentClientHandler);
                m_TransferOperation.Start(null);

                // Polls every 300 ms; on a stop request the transfer is cancelled and waiting
                // ends.
                while (!m_TranferDoneEvent.WaitOne(300, true))
                {
                    if (this.IsStopped())
                    {
                        m_TransferOperation.Cancel();
                        break;
                    }
                }
                // An error recorded by the transfer child is rethrown after the cleanup in
                // finally.
                if (m_TransferOperation.OperationResult.Error != null)
                    throw m_TransferOperation.OperationResult.Error;
            }
            finally
            {    
                if (subject != null)
                {
                    foreach (SQL2FileTransferTaskDO item in subject)
                    {
                        // Delete failures are swallowed so that each remaining temporary file is
                        // still attempted.
                        try { File.Delete(item.TmpFileName); }
                        catch { }                       

                    }
                    if(!string.IsNullOrEmpty(tmpZipFileName))
                        File.Delete(tmpZipFileName);
                }
                // Nulling the child sends NextData back to the base class and GetResult to
                // m_Result.
                if (m_TransferOperation != null)
                {
                    m_TransferOperation.ProgressChanged -= ReportProgress;
                    m_TransferOperation.Dispose();
                    m_TransferOperation = null;
                }
            }
        }

        /// <summary>
        /// During the transfer, requests for the next data block are forwarded to the transfer
        /// child; otherwise the base class answers.
        /// </summary>
        public override bool NextData(object userData)
        {
            if (m_TransferOperation == null)
                return base.NextData(userData);//for iterator or workflow
            return m_TransferOperation.NextData(userData);
        }

        /// <summary>
        /// The store child is checked first, then the transfer child; with neither held, m_Result
        /// is returned only for a finished export.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;

            if (m_StoreLongSignalPointsOperation != null)
                return m_StoreLongSignalPointsOperation.GetResult(out Result);
            if (m_TransferOperation != null)
                return m_TransferOperation.GetResult(out Result);

            if (m_IsHaveResults)
                Result = m_Result;
            
            return Result != null;
        }

        /// <summary>
        /// Relabels child progress with this operation's name before forwarding; a state that is
        /// not progress args is forwarded as null.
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
