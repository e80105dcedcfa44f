/*
 * Exports run-up and coast-down point data to a zip archive and sends it to the requesting client.
 * The machine list comes from one machine with its given point IDs or, when a shop ID is set, from
 * a database query over that shop. For each machine the file names are looked up first; then a
 * child operation writes temporary files, which are zipped and passed to a transfer child
 * operation. Both child operations are awaited by polling an event every 300 ms and are cancelled
 * when this operation is stopped. While a child operation field is non-null, NextData and
 * GetResult delegate to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Threading;


using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using Zenledor.VDEScripting;

namespace Zenledor.VDESrv {
    /// <summary>
    /// Экспорт данных обороток/замедлений приборов без конфигурирования маршрутов.
    /// </summary>
    internal sealed class ExportAPFRunUpCoastDownPointsOperation : BaseOperation {
        /// <summary>
        /// The transfer phase reports progress on the range from 75 to 100, so the steps before it
        /// own the part below 75.
        /// </summary>
        private const int TRANSFER_FILE_PROGRESS_BEGIN = 75;

        private readonly string m_APFRunUpCoastDownPointsDestination;
		private readonly Guid m_shopID;
		private readonly Guid m_machineID;
		private readonly Guid[] m_deviceAPFPointIDs;

		/// <summary>
		/// The transfer child is set only while RunOperation_TransferInspectionsFileToRequestor
		/// runs; its finally block disposes it and sets it back to null.
		/// </summary>
		private TransferFileFromServer m_TransferOperation;
	    private ManualResetEvent m_TranferDoneEvent;

        /// <summary>
        /// The store child is alive only inside ExecuteStoreAPFRunUpCoastDownPointsToFile. The
        /// completion handler fills the event args and sets the done event, and the waiting loop
        /// then reads the error from those args.
        /// </summary>
        private StoreAPFRunUpCoastDownPoints2FileOperation m_StoreAPFRunUpCoastDownPointsOperation;
        private ManualResetEvent m_StoreAPFRunUpCoastDownPointsDoneEvent;
        private OperationAsyncCompletedEventArgs m_StoreAPFRunUpCoastDownPointsDoneEventArgs;
        private ExportStorageOption m_StorageOptions;
        /// <summary>
        /// These are the transfer tasks returned by the store step; GetResult returns them only
        /// when m_IsHaveResults is true.
        /// </summary>
        private List<SQL2FileTransferTaskDO> m_Result;

	    public ExportAPFRunUpCoastDownPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid shopID, Guid machineID, Guid[] deviceAPFPointIDs, string destination, ExportStorageOption StorageOptions)
           : base(parentOperation, contextObject) {
            m_ActivityName = ResourceLoaderStr.GetString("ExportAPFRunUpCoastDownPointsDataToFile");
            m_OperationName = ResourceLoaderStr.GetString("ExportAPFRunUpCoastDownPointsDataToFile");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_shopID = shopID;
			m_machineID = machineID;
            m_deviceAPFPointIDs = deviceAPFPointIDs;
            m_APFRunUpCoastDownPointsDestination = destination;
            m_StorageOptions = StorageOptions;
        }

        #region BASE OPERATION OVERRIDING...
        /// <summary>
        /// The store step must run before the transfer step, because the transfer needs its task
        /// list. m_IsHaveResults becomes true only if both steps succeed and at least one task
        /// exists. An exception is reported and handed to Complete rather than rethrown, and
        /// Complete runs on every path.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp) {
            Exception error = null;
            try {
                m_IsHaveResults = false;
                WriteLogMessage( ResourceLoaderStr.GetString("ExportAPFRunUpCoastDownPointsToFileOperation_BeginOperation"),"", "", "", MessageType.Information );
                m_Result = ExecuteStoreAPFRunUpCoastDownPointsToFile( );
                RunOperation_TransferInspectionsFileToRequestor( m_Result );
                m_IsHaveResults =  m_Result.Count > 0;
                WriteLogMessage( ResourceLoaderStr.GetString("ExportAPFRunUpCoastDownPointsToFileOperation_EndOperation"), "", "","", MessageType.Information );
            }
            catch ( Exception e ) {
                error = e;
                VDException.Report( e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName );
            }
            finally {
                Complete( error, asyncOp );
            }
        }
        #endregion

       
		/// <summary>
		/// The file-names operation runs synchronously for each machine, without a parent, and its
		/// result is written into that machine's entry. The store child therefore receives entries
		/// that already hold their file names.
		/// </summary>
		private List<SQL2FileTransferTaskDO> ExecuteStoreMachineAPFRunUpCoastDownPointsToFile(List<StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs> machines) {
			foreach (var machine in machines) {
				var getAPFRunUpCoastDownFileNamesOperation = new GetAPFRunUpCoastDownFileNamesOperation(null, m_ContextObject, machine.MachineID, machine.DeviceAPFPointIDs);
				getAPFRunUpCoastDownFileNamesOperation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
				getAPFRunUpCoastDownFileNamesOperation.ExecuteOperation(null);
				object tmpObj;
				getAPFRunUpCoastDownFileNamesOperation.GetResult( out tmpObj );
				machine.FileNames = (String[]) tmpObj;
                
			}
			m_StoreAPFRunUpCoastDownPointsOperation = new StoreAPFRunUpCoastDownPoints2FileOperation(this, m_ContextObject, m_APFRunUpCoastDownPointsDestination, machines, m_StorageOptions);
			m_StoreAPFRunUpCoastDownPointsOperation.ProgressChanged += ReportProgress;
			m_StoreAPFRunUpCoastDownPointsOperation.OperationCompleted += OnStoreInspectionsCompleted;
			m_StoreAPFRunUpCoastDownPointsOperation.Initialize(m_Dispatcher, CurrentClientHandler);

			// The done event is created before Start because the completion handler calls Set on
			// it, and completion can arrive as soon as the child starts.
			m_StoreAPFRunUpCoastDownPointsDoneEvent = new ManualResetEvent(false);

			m_StoreAPFRunUpCoastDownPointsOperation.Start(null);

			// If the operation is stopped, the child is cancelled and the loop exits without
			// waiting for it to complete. The result is then read as it stands.
			while (!m_StoreAPFRunUpCoastDownPointsDoneEvent.WaitOne(300, true)) {
				if (IsStopped()) {
					m_StoreAPFRunUpCoastDownPointsOperation.Cancel();
					break;
				}
			}
			object obj;
			m_StoreAPFRunUpCoastDownPointsOperation.GetResult(out obj);
			// The completion args stay null if the loop exited on cancel before completion
			// arrived. In that case no error is rethrown here.
			if (m_StoreAPFRunUpCoastDownPointsDoneEventArgs != null && m_StoreAPFRunUpCoastDownPointsDoneEventArgs.Error != null) {
				throw m_StoreAPFRunUpCoastDownPointsDoneEventArgs.Error;
			}
			return (List<SQL2FileTransferTaskDO>) obj;
		}

        /// <summary>
        /// The finally block always detaches both handlers, disposes the store child and clears the
        /// field. After that, GetResult stops delegating to the child, even when storing failed.
        /// </summary>
        private List<SQL2FileTransferTaskDO> ExecuteStoreAPFRunUpCoastDownPointsToFile() {
            List<SQL2FileTransferTaskDO> inspectionDatasArchivePaths = null;
            try {
				List<StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs> machines = null;

				// An empty shop ID selects single-machine mode, which uses the machine and point
				// IDs given to the constructor without querying the database.
				if (Guid.Empty == m_shopID) {
					machines = new List<StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs>();
					var tmp = new StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs();
					tmp.MachineID = m_machineID;
					tmp.DeviceAPFPointIDs = m_deviceAPFPointIDs;
					machines.Add(tmp);
				} else {
					machines = ReadMachineDeviceAPFPointsIDs(m_shopID);
				}

				inspectionDatasArchivePaths = ExecuteStoreMachineAPFRunUpCoastDownPointsToFile(machines);
            } finally {
				
                if (m_StoreAPFRunUpCoastDownPointsOperation != null) {
                    m_StoreAPFRunUpCoastDownPointsOperation.ProgressChanged -= ReportProgress;
                    m_StoreAPFRunUpCoastDownPointsOperation.OperationCompleted -= OnStoreInspectionsCompleted;
                    m_StoreAPFRunUpCoastDownPointsOperation.Dispose();
                    m_StoreAPFRunUpCoastDownPointsOperation = null;
                }
            }

            return inspectionDatasArchivePaths;
        }

		/// <summary>
		/// Считывает из базы данных уникальные id'шники машин и точек, для которых выкачиваются данные обороток/замедлений.
		/// </summary>
		/// <param name="shopID">Линия на которой будут искаться машины.</param>
		/// <returns>Список машин с id'шниками точек.</returns>
		private List<StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs> ReadMachineDeviceAPFPointsIDs(Guid shopID) {

			// The query returns distinct machine and point pairs from run-up or coast-down events
			// on machines of the shop. CommandTimeout 0 lets the query run with no time limit.
			var resultList = new List<StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs>();
			const string queryStr = @"
                    SELECT DISTINCT ME.MACHINE_ID, MES.POINT_ID 
                        FROM TMACHINE_EVENTS ME 
                        JOIN TMACHINES M ON ME.MACHINE_ID = M.MACHINE_ID 
                        JOIN TMEASUREMENTS MES ON MES.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                    WHERE
                        (ME.TYPE_EVENT_ID = @TYPE_EVENT_ID1 OR ME.TYPE_EVENT_ID = @TYPE_EVENT_ID2)
                        AND M.SHOP_ID = @ShopID
                    ORDER BY ME.MACHINE_ID";

			using(var tmpSqlCommand = new SqlCommand(queryStr, m_SQLConnection)) {
				tmpSqlCommand.Parameters.AddWithValue("ShopID", shopID);
				tmpSqlCommand.Parameters.AddWithValue("@TYPE_EVENT_ID1", MachineEventTypes.APF_Run_Up);
				tmpSqlCommand.Parameters.AddWithValue("@TYPE_EVENT_ID2", MachineEventTypes.APF_Coast_Down);
				tmpSqlCommand.CommandTimeout = 0;
				using(var tmpDataReader = tmpSqlCommand.ExecuteReader()) {
					StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs tmpMachine = null;
					List<Guid> tmpPointsIDs = null;
					Guid tmpMachineID = Guid.Empty;

					// Grouping relies on rows for one machine arriving consecutively; the query
					// orders by machine ID, so each machine becomes a single entry.
					while(tmpDataReader.Read()) {
						Guid t_id = tmpDataReader.GetGuid(0);
						// A change of machine ID closes the current entry: its collected point IDs
						// are copied into an array and the entry is added. For example, the rows
						// (A,p1), (A,p2), (B,p3) produce A with [p1,p2] and B with [p3].
						if(tmpMachineID != t_id) {
							if(tmpMachine != null) {
								tmpMachine.DeviceAPFPointIDs = new Guid[tmpPointsIDs.Count];
								int j = 0;
								foreach(Guid ID in tmpPointsIDs) {
									tmpMachine.DeviceAPFPointIDs[j] = ID;
									++j;
								}
								resultList.Add(tmpMachine);
							}
							tmpMachine = new StoreAPFRunUpCoastDownPoints2FileOperation.MachineDeviceAPFIDs {
								MachineID = t_id
							};
							tmpMachineID = t_id;
							tmpPointsIDs = new List<Guid>();
						}
						tmpPointsIDs.Add(tmpDataReader.GetGuid(1));
					}
					// The last machine is never closed inside the loop, so it is added here. If
					// the query returns no rows, the list stays empty.
					if(tmpMachine != null) {
						tmpMachine.DeviceAPFPointIDs = new Guid[tmpPointsIDs.Count];
						int i = 0;
						foreach(Guid ID in tmpPointsIDs) {
							tmpMachine.DeviceAPFPointIDs[i] = ID;
							++i;
						}
						resultList.Add(tmpMachine);
					}
				}
			}
			return resultList;
		}

        /// <summary>
        /// The event args are stored before Set, so the waiting thread finds them already filled
        /// when it wakes up.
        /// </summary>
        private void OnStoreInspectionsCompleted(object sender, OperationAsyncCompletedEventArgs e) {
            m_StoreAPFRunUpCoastDownPointsDoneEventArgs = e;
            m_StoreAPFRunUpCoastDownPointsDoneEvent.Set();
        }

        /// <summary>
        /// The archive comment lists the company, plant, division and workshop codes from the first
        /// task only. It then lists each machine UId once across all tasks, with the SortedList
        /// acting as a set. Each temporary file becomes one entry, written at compression level 7,
        /// and the method returns the zip file name it was given.
        /// </summary>
        private static string PackFiles(ICollection<SQL2FileTransferTaskDO> fileTransferTasks, string zipFileName) {
            StringBuilder LStringBuilder = new StringBuilder("Archived file content.\r\n\r\n");
            LStringBuilder.Append("\tExported APF Run-ups/Coast-downs points data for:\r\n");
            SortedList<Guid, Guid> sl_Machines = new SortedList<System.Guid, System.Guid>();
            int i_Plant = 0;
            foreach(SQL2FileTransferTaskDO fileTransferTask in fileTransferTasks) {
                if(i_Plant == 0)
                {
                    i_Plant = 1;
                    LStringBuilder.Append(string.Format("\t\tCompany = {0}, Plant = {1}, Division = {2}, WorkShop = {3}\r\n\t\t\tMachines:\r\n",
                        fileTransferTask.CompanyCode, fileTransferTask.PlantCode, fileTransferTask.DivisionCode, fileTransferTask.WorkShopCode));
                }
                foreach (MachineTag machie in fileTransferTask.Machines.Values) {
                    if (!sl_Machines.ContainsKey(machie.MachineUId)) {
                        LStringBuilder.Append(string.Format("\t\t\t\t{0}\r\n", machie.MachineUId));
                        sl_Machines.Add(machie.MachineUId, machie.MachineUId);
                }
            }
            }

            const int BUFFER_SIZE = 512 * 1024; // 512 Кбайт
            // A new file is created when the name does not exist yet; otherwise the existing file
            // is opened for writing.
            using (FileStream zipFileStream = (!File.Exists(zipFileName) ? File.Create(zipFileName) : File.OpenWrite(zipFileName))) {
                using (ZipOutputStream zipFileSS = new ZipOutputStream(zipFileStream)) {
                    zipFileSS.SetLevel(7);
                    zipFileSS.SetComment(LStringBuilder.ToString());
                    foreach (SQL2FileTransferTaskDO fileTransferTask in fileTransferTasks) {
                        byte[] buffer = new byte[BUFFER_SIZE];
                        using (FileStream fileStream = File.OpenRead(fileTransferTask.TmpFileName)) {
                            // The entry name replaces every case-sensitive "tmp" in the whole path
                            // with "dat" and then keeps only the part after the last backslash.
                            // For example, "D:\work\x1.tmp" becomes "D:\work\x1.dat" and then
                            // "x1.dat".
                            string LDestFileName = fileTransferTask.TmpFileName.Replace("tmp", "dat");
                            if (LDestFileName.LastIndexOf("\\") != -1)
                                LDestFileName = LDestFileName.Substring(LDestFileName.LastIndexOf("\\") + 1, LDestFileName.Length - (LDestFileName.LastIndexOf("\\") + 1));
                            ZipEntry entry = new ZipEntry(LDestFileName) {
                                Comment = LStringBuilder.ToString(), 
                                DateTime = DateTime.Now, 
                                Size = fileStream.Length, 
                                ZipFileIndex = 1
                            };
                            zipFileSS.PutNextEntry(entry);
                            int sourceBytes;
                            // The file is copied in 512 KB chunks. The last read returns 0, which
                            // writes nothing and ends the loop.
                            do {
                                sourceBytes = fileStream.Read(buffer, 0, buffer.Length);
                                zipFileSS.Write(buffer, 0, sourceBytes);
                            } while (sourceBytes > 0);
                            zipFileSS.CloseEntry();
                        }
                    }

                    zipFileSS.Finish();
                    zipFileSS.Close();
                    return zipFileName;
                }
            }
        }

        /// <summary>
        /// The archive name comes from the first task's TmpZipFileName, and only that archive is
        /// transferred. An empty or null task list raises an informational VDSrvException.
        /// Temporary files, the archive and the transfer child are always cleaned up afterwards.
        /// </summary>
        private void RunOperation_TransferInspectionsFileToRequestor(ICollection<SQL2FileTransferTaskDO> subject) {
            List<string> fileList = new List<string>();

            string archiveFileName = String.Empty;
            try {
                if (subject == null || subject.Count == 0)
                    throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_SQLConnection.Database,
                                             m_OperationName, MessageType.Information, -1, m_OperationName,
                                             ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataMessage"),
                                             ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataReason"),
                                             ResourceLoaderStr.GetString("ExportInspectionsDataToFileNotExistsDataRecomendation"),
                                             ReportType.Mini, DetailType.OperationOnly);

                // ReSharper disable LoopCanBeConvertedToQuery
                foreach (SQL2FileTransferTaskDO sql2FileTransferTask in subject)
                // ReSharper restore LoopCanBeConvertedToQuery
                {
                    if (String.IsNullOrEmpty(archiveFileName)) {
                        archiveFileName = sql2FileTransferTask.TmpZipFileName;
                        fileList.Add(archiveFileName);
                        break;
                    }
                }
                PackFiles(subject, archiveFileName);
                // The done event is handed to TransferFileFromServer, which signals it; the loop
                // below polls it in the same way as in the store step.
                m_TranferDoneEvent = new ManualResetEvent(false);

                m_TransferOperation = new TransferFileFromServer(this, m_ContextObject, fileList, m_TranferDoneEvent, TRANSFER_FILE_PROGRESS_BEGIN, 100);
                m_TransferOperation.ProgressChanged += ReportProgress;
                m_TransferOperation.Initialize(m_Dispatcher, CurrentClientHandler);
                m_TransferOperation.Start(null);

                while (!m_TranferDoneEvent.WaitOne(300, true)) {
                    if (IsStopped()) {
                        m_TransferOperation.Cancel();
                        break;
                    }
                }
                // This check also runs after a cancel, so an error that the transfer has recorded
                // by then is still rethrown.
                if (m_TransferOperation.OperationResult.Error != null)
                    throw m_TransferOperation.OperationResult.Error;
            }
            finally {
                // Each delete is wrapped in its own try, so one temporary file that cannot be
                // deleted does not stop the others from being removed.
                if (subject != null)
                    foreach (SQL2FileTransferTaskDO sql2FileTransferTask in subject) {
                        try {
                            File.Delete(sql2FileTransferTask.TmpFileName);
                        } catch {
                        }
                }
                if (!String.IsNullOrEmpty(archiveFileName))
                    File.Delete(archiveFileName);

                if (m_TransferOperation != null) {
                    m_TransferOperation.ProgressChanged -= ReportProgress;
                    m_TransferOperation.Dispose();
                    m_TransferOperation = null;
                }
            }
		}

		#region ACYNCH EXECUTION...
		///<summary>
		/// Получить данные с с DC-сервера
		///</summary>
		///<param name="userData">Данные для вызова метода<see cref="NextData" /></param>
		///<returns>true, если операция еще не закончилась</returns>
        public override bool NextData(Object userData) {
            // While the transfer child exists, data requests go to it; otherwise the base handling
            // applies.
            if (m_TransferOperation==null)
                return base.NextData(userData);
            return m_TransferOperation.NextData(userData);
        }
		#endregion

        #region RESULTS OBTAINING...
        ///<summary>
        /// Получить результат выполнения операции
        ///</summary>
        ///<param name="Result">Результат операции</param>
        ///<returns>true, если операция успешно завершена</returns>
        public override bool GetResult(out Object Result) {
            // The children are checked first, and they are non-null only while a step is still
            // running, for example during cancellation. Otherwise the stored tasks are returned,
            // and the method reports success only when a result was set.
            Result = null;
            if (m_StoreAPFRunUpCoastDownPointsOperation != null) // для случая отмены
                return m_StoreAPFRunUpCoastDownPointsOperation.GetResult(out Result);
            if (m_TransferOperation != null) // для случая отмены
                return  m_TransferOperation.GetResult(out Result);
            if (m_IsHaveResults) Result = m_Result;
            return Result != null;
        }
		#endregion

        #region EVENTS PROCESSING...
        /// <summary>
        /// Progress from a child is relabelled with this operation's name before it is forwarded. A
        /// state of another type is forwarded as null.
        /// </summary>
        private void ReportProgress(object state) {
            OperationProgressChangedEventArgs oper = state as OperationProgressChangedEventArgs;
            if (oper != null)
                oper.Operation.OperationName = m_OperationName;
            OnProgressChanged(oper);
        }
        #endregion
    }
}
