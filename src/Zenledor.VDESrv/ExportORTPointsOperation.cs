/*
 * Exports out-of-route point data for one machine, or for every machine of a shop, to zipped files
 * and sends them to the requesting client. DoOperation first builds machine-to-point ID groups and
 * loads each group's points. A StoreORTPoints2FileOperation child then turns the groups into file
 * transfer tasks. Each task's temporary file is zipped, and a TransferFileFromServer child runs
 * over the zip names. Both children run asynchronously and are awaited by polling a
 * ManualResetEvent every 300 ms, with the child cancelled if this operation is stopped.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Text;
    using System.Threading;
    using Zenledor.VDEConnectivity;
    using ICSharpCode.SharpZipLib.Zip;
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;
    using System.Collections;
    /// <summary>
    /// Export out-of-route points data to file
    /// </summary> 		
    internal sealed class ExportORTPointsOperation : BaseOperation
    {
        #region Fields

        /// <summary>
        /// Start value handed to the transfer child, alongside 100, when the zips are sent after
        /// the store phase.
        /// </summary>
        private const int TRANSFER_FILE_PROGRESS_BEGIN = 75;
        private readonly string m_ortPointsDestination;
        private Guid m_shopID;
        private Guid m_machineID;
        /// <summary>
        /// Point IDs used only when m_shopID is Guid.Empty; otherwise the IDs are read from the
        /// database for each machine of the shop.
        /// </summary>
        private readonly Guid[] m_ortPointIDs;
        private TransferFileFromServer m_TransferOperation;
        /// <summary>
        /// Handed to the transfer child and polled until it is set or until this operation is
        /// stopped.
        /// </summary>
        private ManualResetEvent m_TranferDoneEvent;
        private StoreORTPoints2FileOperation m_StoreORTPointsOperation;
        /// <summary>
        /// Set only by OnStoreInspectionsCompleted; awaited in ExecuteStoreMachineORTPointsToFile.
        /// </summary>
        private ManualResetEvent m_StoreORTPointsDoneEvent;
        /// <summary>
        /// Completion arguments of the store child; stays null until its completion handler has
        /// run.
        /// </summary>
        private OperationAsyncCompletedEventArgs m_StoreORTPointsDoneEventArgs;
        private ExportStorageOption m_StorageOptions;
        /// <summary>
        /// Transfer tasks produced by the store child; exposed through GetResult once the export
        /// has finished with at least one task.
        /// </summary>
        private List<SQL2FileTransferTaskDO> m_Result;

        #endregion 

        #region Constructor

        /// <summary>
        /// Passing Guid.Empty as shopID selects single-machine mode, which uses machineID and
        /// ortPointIDs; any other shopID makes the operation read machines and points from the
        /// database and ignore those two arguments.
        /// </summary>
        public ExportORTPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid shopID, Guid machineID, Guid[] ortPointIDs, string destination, ExportStorageOption StorageOptions)
            : base(parentOperation, contextObject)
        {
            m_ActivityName = ResourceLoaderStr.GetString("ExportORTPointsDataToFile");
            m_OperationName = ResourceLoaderStr.GetString("ExportORTPointsDataToFile");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_shopID = shopID;
            m_machineID = machineID;
            m_ortPointIDs = ortPointIDs;
            m_ortPointsDestination = destination;
            m_StorageOptions = StorageOptions;
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Runs the store phase, then the transfer phase. Any exception is reported and passed to
        /// Complete, including the informational one raised when no tasks were produced. Complete
        /// is called from finally on every path.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            Exception ex = null;
            try
            {
                m_IsHaveResults = false;
                WriteLogMessage(ResourceLoaderStr.GetString("ExportORTPointsToFileOperation_BeginOperation"), 
                                string.Empty,
                                string.Empty, 
                                string.Empty, 
                                MessageType.Info);
                m_Result = ExecuteStoreORTPointsToFile();
                //Run transfer operation
                RunOperation_TransferInspectionsFileToRequestor(m_Result);
                // The transfer step throws on a null or empty list, so reaching this line means at
                // least one task exists.
                m_IsHaveResults = m_Result.Count > 0;

                WriteLogMessage(ResourceLoaderStr.GetString("ExportORTPointsToFileOperation_EndOperation"),
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                MessageType.Info);
            }
            catch (Exception exc)
            {
                ex = exc;
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                Complete(ex, asyncOp);
            }
        }

		/// <summary>
		/// Loads the points of each machine group synchronously, then runs the store child over all
		/// groups and blocks until it completes or this operation is stopped. The child's error is
		/// rethrown when its completion arguments carry one, and the child's result is returned
		/// cast to a task list.
		/// </summary>
		private List<SQL2FileTransferTaskDO> ExecuteStoreMachineORTPointsToFile(List<StoreORTPoints2FileOperation.MachineOrtIDs> machines)
		{
			foreach (StoreORTPoints2FileOperation.MachineOrtIDs machineOrtIDs in machines)
			{
				// This child has no parent and is executed inline; its result is cast to a PointDO
				// array and attached to the group as ResPoints for the store child to use.
				GetORTPointsOperation getORTPointsOperation = new GetORTPointsOperation(null, m_ContextObject,machineOrtIDs.OrtPointIDs);
				getORTPointsOperation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
				getORTPointsOperation.ExecuteOperation(null);
				object outData;
				getORTPointsOperation.GetResult(out outData);
				machineOrtIDs.ResPoints = (VDEFacade.PointDO[])outData;
			}

			// The handlers are attached and the done event is created before Start, so a
			// completion raised at once still finds an event to set.
			m_StoreORTPointsOperation = new StoreORTPoints2FileOperation(this, m_ContextObject, m_ortPointsDestination, machines, m_StorageOptions);
			m_StoreORTPointsOperation.ProgressChanged += ReportProgress;
			m_StoreORTPointsOperation.OperationCompleted += OnStoreInspectionsCompleted;
			m_StoreORTPointsOperation.Initialize(m_Dispatcher, CurrentClientHandler);
			m_StoreORTPointsDoneEvent = new ManualResetEvent(false);
			m_StoreORTPointsOperation.Start(null);
			// Waits in 300 ms slices so IsStopped is checked between them; on stop the child is
			// cancelled and the loop is left without waiting for its completion.
			while (!m_StoreORTPointsDoneEvent.WaitOne(300, true))
			{
				if (IsStopped())
				{
					m_StoreORTPointsOperation.Cancel();
					break;
				}
			}
			object outObject;
			m_StoreORTPointsOperation.GetResult(out outObject);
			// The completion handler may not have run yet. If the wait ended through
			// IsStopped before completion, m_StoreORTPointsDoneEventArgs may still be null.
			if (m_StoreORTPointsDoneEventArgs != null && m_StoreORTPointsDoneEventArgs.Error != null)
			{
				throw m_StoreORTPointsDoneEventArgs.Error;
			}
			return (List<SQL2FileTransferTaskDO>)outObject;
		}

		/// <summary>
		/// Builds the machine groups and stores them: either one group from the constructor
		/// arguments or one group per machine of the shop. The finally block unhooks and disposes
		/// the store child and clears the field, so GetResult stops delegating to it.
		/// </summary>
		private List<SQL2FileTransferTaskDO> ExecuteStoreORTPointsToFile()
		{
			List<SQL2FileTransferTaskDO> result = null;
			try
			{
				List<StoreORTPoints2FileOperation.MachineOrtIDs> machines = null;

				// Guid.Empty marks single-machine mode.
				if (Guid.Empty == m_shopID)
				{
					machines = new List<StoreORTPoints2FileOperation.MachineOrtIDs>();
					StoreORTPoints2FileOperation.MachineOrtIDs MachineORTPoints = new StoreORTPoints2FileOperation.MachineOrtIDs();
					MachineORTPoints.MachineID = m_machineID;
					MachineORTPoints.OrtPointIDs = m_ortPointIDs;
					machines.Add(MachineORTPoints);
				}
				else
				{
					machines = ReadMachineORTPointsIDs(m_shopID);
				}
				result = ExecuteStoreMachineORTPointsToFile(machines);
			}
			finally
			{
				if (m_StoreORTPointsOperation != null)
				{
					m_StoreORTPointsOperation.ProgressChanged -= ReportProgress;
					m_StoreORTPointsOperation.OperationCompleted -= OnStoreInspectionsCompleted;
					m_StoreORTPointsOperation.Dispose();
					m_StoreORTPointsOperation = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Groups the shop's out-of-route point links by machine. The query sorts by MACHINE_ID, so
		/// each machine's rows are contiguous, and a new group starts whenever the ID changes. For
		/// rows (A,p1),(A,p2),(B,p3) the result is A:[p1,p2], then B:[p3]. A shop without links
		/// gives an empty list.
		/// </summary>
		private List<StoreORTPoints2FileOperation.MachineOrtIDs> ReadMachineORTPointsIDs(Guid shopID)
		{
			List<StoreORTPoints2FileOperation.MachineOrtIDs> result=new List<StoreORTPoints2FileOperation.MachineOrtIDs>();

			string query = @"
				SELECT M.MACHINE_ID, P.POINT_ID 
				FROM 
					TORTPOINT_MACHINE_LINKS OPML 
						JOIN TPOINT P ON OPML.POINT_ID = P.POINT_ID
                        JOIN TMACHINES M ON OPML.MACHINE_ID = M.MACHINE_ID
					WHERE 
						M.SHOP_ID = @ShopID
					ORDER BY
						M.MACHINE_ID";

			SqlCommand cmd = new SqlCommand(query, m_SQLConnection);
			cmd.Parameters.Add(new SqlParameter("ShopID", shopID));
			// Zero means no command timeout, so the query for a large shop is not cut off by time.
			cmd.CommandTimeout = 0;
			try
			{
				using (SqlDataReader reader = cmd.ExecuteReader())
				{
					StoreORTPoints2FileOperation.MachineOrtIDs Machine = null;
					List<Guid> MachineORTIDs=null;
					Guid MachineId = Guid.Empty;
					while (reader.Read())
					{
						Guid machine_id = reader.GetGuid(0);
						// The Guid.Empty start value makes the first row open the first group; any
						// previous group is closed into the result first.
						if (MachineId != machine_id)
						{
							if (Machine != null)
							{
								Machine.OrtPointIDs = new Guid[MachineORTIDs.Count];
								int i = 0;
								foreach (Guid point_id in MachineORTIDs)
								{
									Machine.OrtPointIDs[i]=point_id;
									++i;
								}

								result.Add(Machine);
							}
							Machine = new StoreORTPoints2FileOperation.MachineOrtIDs();
							Machine.MachineID=machine_id;
							MachineId = machine_id;
							MachineORTIDs = new List<Guid>();
						}
						MachineORTIDs.Add(reader.GetGuid(1));
					}
					// The last group has no following ID change, so it is closed here.
					if (Machine != null)
					{
						Machine.OrtPointIDs = new Guid[MachineORTIDs.Count];
						int i = 0;
						foreach (Guid point_id in MachineORTIDs)
						{
							Machine.OrtPointIDs[i] = point_id;
							++i;
						}

						result.Add(Machine);
					}
				}
			}
			finally
			{
				cmd.Dispose();
			}

			return result;
		}


		/// <summary>
		/// Runs on the store child's completion; the arguments are saved before the event is set so
		/// the waiting thread sees them once it wakes.
		/// </summary>
		private void OnStoreInspectionsCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            m_StoreORTPointsDoneEventArgs = e;
			m_StoreORTPointsDoneEvent.Set();
        }

        /// <summary>
        /// Pack data file to *.zip archive
        /// </summary>
        /// <returns>zip file name</returns>
        private static string PackFile(SQL2FileTransferTaskDO fileTransferTaskDO)
        {
            // Writes the task's temporary data file as the single entry of a new zip at
            // TmpZipFileName. The archive and the entry share a comment that lists the
            // organisation codes and each distinct machine UID once.
            StringBuilder archiveComment = new StringBuilder("Archived file content.\r\n\r\n");
            archiveComment.Append("\tExported out-of-route points data for:\r\n");
            archiveComment.Append(string.Format("\t\tCompany = {0}, Plant = {1}, Division = {2}, WorkShop = {3}\r\n\t\t\tMachines:\r\n",
                fileTransferTaskDO.CompanyCode,
                fileTransferTaskDO.PlantCode,
                fileTransferTaskDO.DivisionCode,
                fileTransferTaskDO.WorkShopCode));
            // Used only as a set, so that a machine UID appearing under several tags is listed
            // once.
            SortedList<Guid, Guid> tempList = new SortedList<Guid, Guid>();
            foreach (MachineTag machineTag in fileTransferTaskDO.Machines.Values)
            {
                if (!tempList.ContainsKey(machineTag.MachineUId))
                {
                    archiveComment.Append(string.Format("\t\t\t\t{0}\r\n", machineTag.MachineUId));
                    tempList.Add(machineTag.MachineUId, machineTag.MachineUId);
                }
            }
            archiveComment.Append(string.Format("\t\tDataFileName: {0}\r\n\r\n", fileTransferTaskDO.GenerateZippedItemName));
            using (ZipOutputStream zipOuputStream = new ZipOutputStream(File.Create(fileTransferTaskDO.TmpZipFileName)))
            {
                zipOuputStream.SetLevel(7);
                zipOuputStream.SetComment(archiveComment.ToString());
                // 512 KiB copy buffer; the data file is streamed into the entry in chunks of this
                // size rather than loaded whole.
                byte[] buffer = new byte[524288];
                using (FileStream fileStream = File.OpenRead(fileTransferTaskDO.TmpFileName))
                {
                    ZipEntry entry = new ZipEntry(fileTransferTaskDO.GenerateZippedItemName);
                    entry.Comment = archiveComment.ToString();
                    entry.DateTime = DateTime.Now;
                    entry.Size = fileStream.Length;
                    entry.ZipFileIndex = 1L;
                    zipOuputStream.PutNextEntry(entry);
                    int count;
                    while ((count = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                        zipOuputStream.Write(buffer, 0, count);
                    zipOuputStream.CloseEntry();
                }
                zipOuputStream.Finish();
                zipOuputStream.Close();
            }
            return fileTransferTaskDO.TmpZipFileName;

        }

        /// <summary>
        /// Execute transfer file operation
        /// </summary>
        /// <param name="subject">file transfer tasks</param>
        private void RunOperation_TransferInspectionsFileToRequestor(ICollection<SQL2FileTransferTaskDO> subject)
        {
            // Zips every task's file, then runs the transfer child over the zip names and waits
            // for it the same way as the store phase. A null or empty task list raises an
            // informational VDSrvException instead. The finally block deletes each task's data and
            // zip file, ignoring delete failures, and disposes the child whether or not the
            // transfer worked.
            List<string> fileNames = new List<string>();
			try
			{
				if (subject == null || subject.Count == 0)
				{
					throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_SQLConnection.Database, m_OperationName,
											 MessageType.Info, -1, m_OperationName, ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataMessage"),
											 ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataReason"),
											 ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataRecomendation"), ReportType.Log, DetailType.Detailed);
				}

				foreach (SQL2FileTransferTaskDO taskDO in subject)
				{
					fileNames.Add(PackFile(taskDO));
				}
				m_TranferDoneEvent = new ManualResetEvent(false);

				m_TransferOperation = new TransferFileFromServer(this, m_ContextObject, fileNames, m_TranferDoneEvent,
																 TRANSFER_FILE_PROGRESS_BEGIN, 100);
				m_TransferOperation.ProgressChanged += ReportProgress;
				m_TransferOperation.Initialize(m_Dispatcher, CurrentClientHandler);
				m_TransferOperation.Start(null);
				while (!m_TranferDoneEvent.WaitOne(300, true))
				{
					if (IsStopped())
					{
						m_TransferOperation.Cancel();
						break;
					}
				}

				// An error recorded by the transfer child is rethrown here and reaches
				// DoOperation's catch.
				if (m_TransferOperation.OperationResult.Error != null)
				{
					throw m_TransferOperation.OperationResult.Error;
				}
			}
			finally
			{
				if (subject != null)
				{
					foreach (SQL2FileTransferTaskDO taskDO in subject)
					{
						try
						{
							File.Delete(taskDO.TmpFileName);
							File.Delete(taskDO.TmpZipFileName);
						}
						catch
						{
						}
					}
				}
				if (m_TransferOperation != null)
				{
					m_TransferOperation.ProgressChanged -= ReportProgress;
					m_TransferOperation.Dispose();
					m_TransferOperation = null;
				}
			}
        }
        #endregion

        #region Public methods

        /// <summary>
        /// While a transfer child exists, follow-up data requests go to it; otherwise the base
        /// handling applies.
        /// </summary>
        public override bool NextData(object userData)
        {
            return m_TransferOperation == null ? base.NextData(userData) : m_TransferOperation.NextData(userData);
        }


        /// <summary>
        /// Delegates to whichever child still exists, checking the store child first. Once both are
        /// cleared, it returns the task list only if the export produced results, and returns false
        /// otherwise.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            if (m_StoreORTPointsOperation != null)
            {
                return m_StoreORTPointsOperation.GetResult(out Result);
            }
            if (m_TransferOperation != null)
            {
                return m_TransferOperation.GetResult(out Result);
            }
            if (m_IsHaveResults)
            {
                Result = m_Result;
            }

            return Result != null;
        }
        #endregion

        /// <summary>
        /// Report progress
        /// </summary>
        private void ReportProgress(object state)
        {
            // Child progress arguments are relabelled with this operation's name before being
            // raised as this operation's progress; a state of any other type is forwarded as null.
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;
            if (e != null)
            {
                e.Operation.OperationName = m_OperationName;
            }
            OnProgressChanged(e);
        }
    }

}
