using System;
using System.Collections.Generic;

using System.IO;
using System.Threading;
using System.ComponentModel;
using Zenledor.VDECommon;
using Zenledor.VDESrv.Operations.StoreInspection2DB;
using Zenledor.VDEFacade;
using SharpZipLib = ICSharpCode.SharpZipLib;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Summary description for ImportFile2DBOperation.
	/// </summary>
	internal class ImportFile2DBOperation: BaseOperation
	{
		AsyncOperation m_AsyncOp;
		private readonly bool m_ThereIsManualData;
		private readonly List<ImportFileResultDO> m_Result = new List<ImportFileResultDO>();
		private readonly ManualResetEvent m_eventFilesAreReceived;
		private TransferFileToServerOperation m_FilesTransferOperation;
		private readonly int m_FilesToImportAmt;
		private int m_ImportingFileIdx;
		private string m_CurrentFileName;
		readonly List<Guid> m_MachineEventsIDList;
		/// <summary>
		/// To calc that because of we had already imported we will not send emails by followup
		/// </summary>
		List<Guid> m_EventsToSend;
		readonly private InspectionsSource m_InspectionsSource;

		const int TRANSFER_INSP_PROGRESS_BEGIN = 1;
		/// <summary>
		/// Not const because the list constructor overrides it. The store band runs from here up to
		/// CALC_INSP_PROGRESS_BEGIN.
		/// </summary>
		readonly int STORE_INSP_PROGRESS_BEGIN = 30;
		const int CALC_INSP_PROGRESS_BEGIN = 70;

		/// <summary>
		/// receive files from VDEConsole
		/// </summary>
		/// <param name="parentOperation">Parent Operation</param>
		/// <param name="contextObject">contextObject</param>
		/// <param name="thereIsManualData">if manual data is second file then true</param>
		/// <param name="filesToImportAmt">how many files located in cache</param>
		/// <param name="inspectionsSource">from what application we started import. for printing reports in sdr form in Database ASTD3APPLICATION</param>
		public ImportFile2DBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, bool thereIsManualData, int filesToImportAmt, InspectionsSource inspectionsSource)
			: base(parentOperation, contextObject)
		{
			m_ActivityName = ResourceLoaderStr.GetString("OpTransferInspectionData");
			m_OperationName = ResourceLoaderStr.GetString("OpTransferInspectionData");
			m_ThereIsManualData = thereIsManualData;
			m_FilesToImportAmt = filesToImportAmt;
			m_ImportingFileIdx = 0;
			m_eventFilesAreReceived = new ManualResetEvent(false);
			m_MachineEventsIDList = new List<Guid>();
			m_InspectionsSource = inspectionsSource;

			//indicates this is data write operation
			m_OperationAction = OperationActionType.DataWrite;

			//This operation should use RW-Lock
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
			m_CurrentHandler.Rights = ReqRights.W;
		}

		/// <summary>
		/// receive files from FVIDL
		/// </summary>
		/// <param name="files">in this collection key - file to import, value - associated with file AccData manual file or empty</param>
		/// <param name="parentOperation">Parent Operation</param>
		/// <param name="contextObject">contextObject</param>
		/// <param name="inspectionsSource">from what application we started import. for printing reports in sdr form in Database ASTD3APPLICATION</param>
		public ImportFile2DBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<KeyValuePair<string, string>> files, InspectionsSource inspectionsSource)
			: base(parentOperation, contextObject)
		{
			m_ActivityName = ResourceLoaderStr.GetString("OpTransferInspectionData");
			m_OperationName = ResourceLoaderStr.GetString("OpTransferInspectionData");
			m_ThereIsManualData = false;
			//TransferFileToServerOperation is not started
			m_ImportingFileIdx = 0;
			m_FilesToImportAmt = files.Count;
			m_MachineEventsIDList = new List<Guid>();
			m_InspectionsSource = inspectionsSource;

			m_InspectionsFiles = files;
			// Files from a given list skip the transfer phase, so the store phase starts its
			// progress band at 1 instead of 30.
			STORE_INSP_PROGRESS_BEGIN = 1;

			//indicates this is data write operation
			m_OperationAction = OperationActionType.DataWrite;

			//This operation should use RW-Lock
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
			m_CurrentHandler.Rights = ReqRights.W;
		}

		protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
		{
			m_AsyncOp = asyncOp;
			Exception unhandled = null;
			try
			{
				DBMetaProvider dbMetaProvider = m_ContextDataManage.MetaDataForInspections;
				dbMetaProvider.Clear();

				SendProgress(TRANSFER_INSP_PROGRESS_BEGIN, m_AsyncOp, m_OperationName);

				List<string> outUnZippedInspections = null;
				if (m_InspectionsFiles == null)
				{

					Dictionary<string, string> actuallyReceivedFiles;
					bool selfOperation;
					startFilesTransferOperation(out actuallyReceivedFiles, out selfOperation);

					if (m_FilesTransferOperation != null && m_FilesTransferOperation.OperationResult != null && m_FilesTransferOperation.OperationResult.Error != null)
						throw m_FilesTransferOperation.OperationResult.Error;

					string inFollowUpFile = String.Empty;
					bool transferEnough = false;
					//See how many did we really manage to receive and for each one of them
					//we must now start the Store-In-Database Operation
					for (Dictionary<string, string>.Enumerator receivedFiles = actuallyReceivedFiles.GetEnumerator(); receivedFiles.MoveNext() && !transferEnough; m_ImportingFileIdx++)
					{
						KeyValuePair<string, string> pair = receivedFiles.Current;
						m_Result.Add(new ImportFileResultDO());
						m_Result[m_ImportingFileIdx].FileName = pair.Key;
						m_CurrentFileName = Path.GetFileName(pair.Key);
						string inspFile = pair.Value;
						m_Result[m_ImportingFileIdx].HasErrors = false;
						m_Result[m_ImportingFileIdx].HasWarnings = false;

						if (!IsStopped())
						{
							try
							{
								//get next file
								//if its machine data we should use it as accompanying manual data
								if (m_ThereIsManualData && (receivedFiles.MoveNext()))
								{
									inFollowUpFile = ConsiderArchive(receivedFiles.Current.Value);
									transferEnough = true;
								}

								ConsiderArchive(inspFile, out outUnZippedInspections);

								foreach (string unZippedInspFile in outUnZippedInspections)
								{
									List<Guid> machineEventsIDList;

									bool hasErrors, hasWarnings;
									
									//Store and finish-up
									ExecuteStoreInspection2DB(unZippedInspFile, inFollowUpFile, out machineEventsIDList, out hasErrors, out hasWarnings);

									// Errors and warnings are sticky per source file. One bad
									// entry of an archive marks the whole file even if later
									// entries succeed.
									if (! m_Result[m_ImportingFileIdx].HasErrors)
										m_Result[m_ImportingFileIdx].HasErrors = hasErrors;

									if (! m_Result[m_ImportingFileIdx].HasWarnings)
										m_Result[m_ImportingFileIdx].HasWarnings = hasWarnings;
									
									// Event IDs are collected without duplicates across all files,
									// so statistics are calculated once per event.
									if (machineEventsIDList != null)
										foreach (Guid machineEventInspectionID in machineEventsIDList)
											if (!m_MachineEventsIDList.Contains(machineEventInspectionID))
												m_MachineEventsIDList.Add(machineEventInspectionID);
								}

							}
							catch
							{
								m_Result[m_ImportingFileIdx].HasErrors = true;
							}
							finally
							{
								try
								{
									//Machine file
									File.Delete(inspFile);
								}
								catch { }

								// If ConsiderArchive threw, outUnZippedInspections keeps its value
								// from an earlier file or is still null.
								if (outUnZippedInspections != null)
								foreach (string unZippedInspection in outUnZippedInspections)
								{
									try
									{
										//zip archive
										File.Delete(unZippedInspection);
									}
									catch { }
								}

								//manual file
								if (!string.IsNullOrEmpty(inFollowUpFile))
								{
									try
									{
										File.Delete(inFollowUpFile);
									}
									catch { }
								}

								// Metadata is cleared after every file so cached metadata does not
								// carry over to the next inspection.
								if (dbMetaProvider != null)
									dbMetaProvider.Clear();
							}
						}
						else
						{
							// RW-Lock cancel
							m_Result[m_ImportingFileIdx].HasErrors = true;
						}
					}
					m_CurrentFileName = String.Empty;
				}
				else
				{
					string inFollowUpFile = String.Empty;
					//See how many did we really manage to receive and for each one of them
					//we must now start the Store-In-Database Operation
					foreach (KeyValuePair<string, string> pair in m_InspectionsFiles)
					{
						// Incremented before the body, so m_ImportingFileIdx is one-based here and
						// m_Result is addressed with m_ImportingFileIdx - 1.
						m_ImportingFileIdx++;
						m_Result.Add(new ImportFileResultDO());
						string inspFile = pair.Key;
						m_Result[m_ImportingFileIdx - 1].FileName = inspFile;
						m_CurrentFileName = Path.GetFileName(inspFile);
						string zippedInspFile = pair.Value;
						m_Result[m_ImportingFileIdx - 1].HasErrors = false;
						m_Result[m_ImportingFileIdx - 1].HasWarnings = false;

						if (!IsStopped())
						{
							try
							{
								ConsiderArchive(zippedInspFile, out outUnZippedInspections);

								foreach (string unZippedInspFile in outUnZippedInspections)
								{
									List<Guid> machineEventsIDList;

									bool hasErrors, hasWarnings;

									//Store and finish-up
									ExecuteStoreInspection2DB(unZippedInspFile, inFollowUpFile, out machineEventsIDList, out hasErrors, out hasWarnings);
									
									if (!m_Result[m_ImportingFileIdx - 1].HasErrors)
										m_Result[m_ImportingFileIdx - 1].HasErrors = hasErrors;

									if (! m_Result[m_ImportingFileIdx - 1].HasWarnings)
										m_Result[m_ImportingFileIdx - 1].HasWarnings = hasWarnings;
									
									if (machineEventsIDList != null)
										foreach (Guid machineEventInspectionID in machineEventsIDList)
											if (!m_MachineEventsIDList.Contains(machineEventInspectionID))
												m_MachineEventsIDList.Add(machineEventInspectionID);
								}
							}
							catch
							{
								m_Result[m_ImportingFileIdx - 1].HasErrors = true;
							}
							finally
							{
								try
								{
									//Inspection file (VDEConsole cache)
									File.Delete(zippedInspFile);
								}
								catch { }

								if (outUnZippedInspections != null)
								foreach (string unZippedInspection in outUnZippedInspections)
								{
									try
									{
										//zip archive
										File.Delete(unZippedInspection);
									}
									catch { }
								}

								//manual file
								if (! string.IsNullOrEmpty(inFollowUpFile))
								{
									try
									{
										File.Delete(inFollowUpFile);
									}
									catch { }
								}

								if (dbMetaProvider != null)
									dbMetaProvider.Clear();
							}
						}
						else
						{
							// RW-Lock cancel
							m_Result[m_ImportingFileIdx - 1].HasErrors = true;
						}
					}
					m_CurrentFileName = String.Empty;
				}

				//Calculate Statistics
				bool calcResult;
				ExecuteCalcInspectionData(m_MachineEventsIDList, out calcResult);

				SendProgress(95, m_AsyncOp, m_ActivityName);

				// A failure while sending emails does not fail the import. It only flags every
				// file result with a warning.
				SendInspectionsByEMail newOP;
				try
				{
					// m_EventsToSend holds the lists collected from all stored inspections.
					newOP = new SendInspectionsByEMail(
						this,
						m_ContextObject,
						m_EventsToSend,
						m_InspectionsSource
						);
					newOP.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
					newOP.ExecuteOperation(null);
				}
				catch (Exception)
				{
					foreach (ImportFileResultDO importResult in m_Result)
						importResult.HasWarnings = true;
				}

				m_IsHaveResults = true;
				SendProgress(100, m_AsyncOp, m_ActivityName);

				// The results are held until the client fetches them with GetResult, which sets
				// m_SendDoneEvent. The wait polls every 300 ms so a cancel can end it.
				while (!m_SendDoneEvent.WaitOne(300, true))
				{
					if (IsStopped())
						break;
				}

				m_IsHaveResults = false;
			}
			catch (Exception ex)
			{
				unhandled = ex;
				VDException.Report(ex);
			} finally
			{
				// Complete runs on every path, so the caller always receives a completion, with
				// the exception when one escaped.
				Complete(unhandled, asyncOp);
			}
		}

		public override bool NextData(object userData)
		{
			// Only valid in the transfer mode. In the list mode m_FilesTransferOperation is never
			// created.
			return m_FilesTransferOperation.NextData(userData);
		}

		/// <summary>
		/// After CalcInspectionDataOperation progress reporting
		/// </summary>
		/// <param name="state"></param>
		private void ReportProgressForCalcInspection(object state)
		{
			OperationProgressChangedEventArgs re = state as OperationProgressChangedEventArgs;
			if (re != null)
			{
				//Convert progressPercentage from relative finished amount to absolute value.
				float f = Convert.ToSingle(CALC_INSP_PROGRESS_BEGIN) + Convert.ToSingle(re.ProgressPercentage) * (100 - Convert.ToSingle(CALC_INSP_PROGRESS_BEGIN)) / 100;
				OperationProgressChangedEventArgs doWorkArgs = new OperationProgressChangedEventArgs(Convert.ToInt32(f), re.UserState, re.HaveData, re.ReadyForNext, re.Operation, re.ActivityName, re.ActivityFinalised);
				//we need output progress of ImportFile2DBOperation instead of CalcInspectionDataOperation. Set right OperationName.
				doWorkArgs.Operation.OperationName = m_OperationName;
				OnProgressChanged(doWorkArgs);
			}
		}

		/// <summary>
		/// Process Progress from Store2DB and TransferFile2Server operation
		/// </summary>
		/// <param name="state"></param>
		private void ReportProgress(object state)
		{
			OperationProgressChangedEventArgs re = state as OperationProgressChangedEventArgs;
			if (re == null)
				return;
				
			string activityName = re.ActivityName;
			re.Operation.OperationName = m_OperationName;

			// The file counter and name are appended only while a file is being processed. After
			// the loops m_CurrentFileName is reset to empty.
			if (!String.IsNullOrEmpty(m_CurrentFileName))
				activityName = string.Format("{0} {1}\r\n{2}", m_ActivityName, GetAdditionalActivityText(), m_CurrentFileName);

			OperationProgressChangedEventArgs doWorkArgs = new OperationProgressChangedEventArgs(re.ProgressPercentage, re.UserState, re.HaveData, re.ReadyForNext, re.Operation,
								activityName, re.ActivityFinalised);
			//we need output progress of ImportFile2DBOperation instead of StoreInspection2DBOperation.
			OnProgressChanged(doWorkArgs);
		}


		private string GetAdditionalActivityText()
		{
			// Before the first file starts, the counter shows 1 instead of 0.
			if (m_ImportingFileIdx == 0)
				return string.Format("({0}/{1})...", 1, m_FilesToImportAmt);
			return string.Format("({0}/{1})...", m_ImportingFileIdx, m_FilesToImportAmt);
		}
	  /// <summary>
	  /// extract zip machine file
    /// </summary>
    /// <param name="inFile"></param>
    /// <returns></returns>
		private static string ConsiderArchive(string inFile)
		{
			string outFile = inFile;
			List<string> outEntries;
			CheckAndInflate(inFile, out outEntries);
			if (outEntries != null && outEntries.Count > 0)
			{
				try
				{
					File.Delete(inFile);
				}
				catch { }
				for (int i = 1; i < outEntries.Count; i++)
				{
					try
					{
						File.Delete(outEntries[i]);
					}
					catch { }
				}
				outFile = outEntries[0];
			}
			return outFile;
		}

		/// <summary>
		/// Yields every extracted entry, or the input itself when it is not an archive or has no
		/// entries, so callers always get at least one file to store.
		/// </summary>
		private static void ConsiderArchive(string inFile, out List<string> outFiles)
		{
			outFiles = null;
			CheckAndInflate(inFile, out outFiles);
			if (outFiles != null && outFiles.Count > 0)
			{
				//Delete unziped archive
				try
				{
					File.Delete(inFile);
				}
				catch { }
			}
			else
			{
				outFiles = new List<string> { inFile };
			}
		}

		private static void CheckAndInflate(string fileName, out List<string> outEntries)
		{
			SharpZipLib.Zip.ZipFile zipTestFile = null;
			outEntries = null;

			bool isZipFile;
			try
			{
				using (zipTestFile = new SharpZipLib.Zip.ZipFile(fileName))
				{
					// Opening or testing throws on non-zip content, which is treated as "not an
					// archive" rather than an error.
					isZipFile = zipTestFile.TestArchive(false);
				}
			}
			catch (Exception)
			{
				isZipFile = false;
			}
			finally
			{
				if (zipTestFile != null)
					zipTestFile.Close();
			}

			// A file that is not a zip is left as is. It may hold encoded data.
			if (!isZipFile)
			{
				//Нет никакого смысла далее делать что-либо с этим файлом.
				//Возможно, он относится к кодированным данным.
				return;
			}

			try
			{
				string dir = Path.GetDirectoryName(fileName);
				var zipEntries = new List<string>();
				outEntries = zipEntries;
				SharpZipLib.Zip.ZipInputStream zip = new SharpZipLib.Zip.ZipInputStream(File.OpenRead(fileName));

				using (zip)
				{
					SharpZipLib.Zip.ZipEntry theEntry;
					int size = 2048;
					byte[] data = new byte[size];

					while ((theEntry = zip.GetNextEntry()) != null)
					{
						string directoryName = Path.Combine(dir, Path.GetDirectoryName(theEntry.Name));
						string fileNameEntry = Path.GetFileName(theEntry.Name);
						string destinationFile = Path.Combine(directoryName, fileNameEntry);

						// Entries whose resolved path would fall outside the archive's directory
						// are skipped, for example names containing "..". Other entries are still
						// extracted.
						if (!IsInsideFolder(string.IsNullOrEmpty(dir) ? "." : dir, destinationFile))
						{
							continue;
						}

						// create directory 
						if (directoryName != string.Empty)
						{
							Directory.CreateDirectory(directoryName);
						}

						if (fileNameEntry == string.Empty)
						{
							continue;
						}

						if (destinationFile != string.Empty)
						{
							using (FileStream streamWriter = File.Create(destinationFile))
							{
								while (true)
								{
									// Copies the current entry in 2048-byte chunks. A read of 0
									// bytes marks the end of that entry.
									size = zip.Read(data, 0, data.Length);
									if (size > 0)
									{
										streamWriter.Write(data, 0, size);
									}
									else
									{
										break;
									}
								}
							}
						}

						// Entries are extracted next to the archive and may overwrite existing
						// files with the same name.
						zipEntries.Add(destinationFile);
					}
				}
			}
			finally
			{
				zipTestFile.Close();
			}
		}

		private static bool IsInsideFolder(string baseFolder, string path)
		{
			string fullPath = Path.GetFullPath(path);
			// The separator is appended so that a sibling such as "C:\\dataX" does not match the
			// root "C:\\data". The comparison ignores case, as Windows paths do.
			string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		public override bool GetResult(out object Result)
		{
			Result = m_Result;
			// Handing out the results releases the wait at the end of DoOperation.
			m_SendDoneEvent.Set();
			return true;
		}

		private void startFilesTransferOperation(out Dictionary<string, string> actuallyReceivedFiles, out bool bResult)
		{
			bResult = true;
			actuallyReceivedFiles = null;
			var cache = new FileCache(CacheMode.Import);

			//Plug in the recursive part that sends us the actual files
			m_FilesTransferOperation = new TransferFileToServerOperation(this, m_ContextObject, cache.CachePath, m_FilesToImportAmt, m_eventFilesAreReceived, TRANSFER_INSP_PROGRESS_BEGIN, STORE_INSP_PROGRESS_BEGIN);
			//Subscribe for progress reports
			m_FilesTransferOperation.ProgressChanged += ReportProgress;
			m_FilesTransferOperation.OnProgressReportDelegate = ReportProgress;
			m_FilesTransferOperation.Initialize(m_Dispatcher, CurrentClientHandler);
			m_FilesTransferOperation.Start(null);
			// Waits until the client has sent all files, polling every 300 ms. On a cancel the
			// transfer is cancelled and whatever was received so far is imported.
			while (!(m_eventFilesAreReceived.WaitOne(300, true)))
			{
				//Cancel is activated from the client
				if (IsStopped())
				{
					//Cancel the transfer files to server second thread, too
					m_FilesTransferOperation.Cancel();
					break;
				}
			}

			m_FilesTransferOperation.ProgressChanged -= ReportProgress;

			// A transfer failure is rethrown, so the whole import fails rather than importing a
			// partial set.
			if (m_FilesTransferOperation != null && m_FilesTransferOperation.OperationResult != null && m_FilesTransferOperation.OperationResult.Error != null)
				throw m_FilesTransferOperation.OperationResult.Error;

			actuallyReceivedFiles = m_FilesTransferOperation.ActuallyReceivedFiles;
		}

		/// <summary>
		/// This function is invoked when asynchrounous StoreInspectionData operation has completed its task.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnStoreInspection2DBCompleted(object sender, OperationAsyncCompletedEventArgs e)
		{
			m_StoreInspectionDataCompletedEventArgs = e;
			m_StoreInspection2DBEvent.Set();
		}

		/// <summary>
		/// Start the StoreInspectionData async operation and wait until it is complete.
		/// </summary>
		private void ExecuteStoreInspection2DB(string inspectionFileName, string followUpFileName, out List<Guid> machineEventsIDList, out bool hasErrors, out bool hasWarnings)
		{
			StoreInspection2DBOperation newOP = null;
			machineEventsIDList = null;
			// Both flags default to true, so a cancelled store counts as errors and warnings.
			hasErrors = true;
			hasWarnings = true;
			try
			{
				//реальный процент выполнения для активности зависит от того как много файлов будет импортированно сейчас
				float sCR = (CALC_INSP_PROGRESS_BEGIN - STORE_INSP_PROGRESS_BEGIN) / (float)m_FilesToImportAmt;
				// Store progress is split evenly across files between STORE_INSP_PROGRESS_BEGIN
				// and CALC_INSP_PROGRESS_BEGIN. With 30..70 and 4 files, sCR is 10, so the second
				// file (index 2) reports 40..50. Index 0 gives a band that starts below
				// STORE_INSP_PROGRESS_BEGIN.
				int saveBegin = (int)((m_ImportingFileIdx - 1) * sCR) + STORE_INSP_PROGRESS_BEGIN;
				int saveEnd = saveBegin + (int)sCR;

				//Run SaveInspectionData Operation
				newOP = new StoreInspection2DBOperation(this, m_ContextObject,
					inspectionFileName: inspectionFileName,
					followUpFileName: followUpFileName,
					machineEventsIDList: out machineEventsIDList,
					progressLvlBegin: saveBegin,
					progressLvlEnd: saveEnd);

				//subscribe for operation complete event
				newOP.OperationCompleted += OnStoreInspection2DBCompleted;

				//subscribe for progress reports
				newOP.ProgressChanged += ReportProgress;
				newOP.Initialize(m_Dispatcher, CurrentClientHandler);
				// A fresh event is created for each file, because the completion handler writes
				// shared fields.
				m_StoreInspection2DBEvent = new ManualResetEvent(false);

				//start async operation
				newOP.Start(null);

				//wait until it has finished
				m_StoreInspection2DBEvent.WaitOne();
				if (m_StoreInspectionDataCompletedEventArgs.Error != null)
					throw new VDSrvException(m_StoreInspectionDataCompletedEventArgs.Error);

				if (!m_StoreInspectionDataCompletedEventArgs.Cancelled)
				{
					//get result of specific the StoreInspection2DBObject operation
					Object Result;
					newOP.GetResult(out Result);
					StoreInspectionResult si = (StoreInspectionResult)Result;
					hasErrors = si.ErrorExists;
					hasWarnings = si.WarningsExists;
				}
			}
			catch (Exception e)
			{
				VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				throw;
			}
			finally
			{
				if (newOP != null)
				{
					//unsubscibe to operation complete event
					newOP.OperationCompleted -= OnStoreInspection2DBCompleted;
					newOP.ProgressChanged -= ReportProgress;

					Object Result;
					// Event IDs are taken even when the store failed or was cancelled, as long as
					// the child returns a result.
					if (newOP.GetResult(out Result))
					{
						machineEventsIDList = ((StoreInspectionResult)Result).MachineEventIDList;
						if (m_EventsToSend == null)
							m_EventsToSend = new List<Guid>();
						foreach (Guid eventID in ((StoreInspectionResult)Result).MachineEventIDListForSend)
							if (!m_EventsToSend.Contains(eventID))
								m_EventsToSend.Add(eventID);
					}

					newOP.Dispose();
				}
			}
		}

		/// <summary>
		/// This function is invoked when asynchrounous CalcInspectionData operation has completed its task.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCalcInspectionDataCompleted(object sender, OperationAsyncCompletedEventArgs e)
		{
			m_CalcInspectionDataCompletedEventArgs = e;
			m_CalcInspectionDataEvent.Set();
		}

		/// <summary>
		/// Start the CalcInspectionData async operation and wait until it is complete.
		/// </summary>
		private void ExecuteCalcInspectionData(List<Guid> machineEventIDList, out bool bResult)
		{
			CalcInspectionDataOperation newOP = null;
			bResult = false;
			try
			{
				// With no machine events the calculation is skipped and bResult stays false.
				if (machineEventIDList.Count > 0)
				{
					//Run CalcInspectionData Operation
					newOP = new CalcInspectionDataOperation(this, m_ContextObject, machineEventIDList, true);

					//subscribe for operation complete event
					newOP.OperationCompleted += OnCalcInspectionDataCompleted;

					//subscribe for progress reports
					newOP.ProgressChanged += ReportProgressForCalcInspection;
					newOP.Initialize(m_Dispatcher, CurrentClientHandler);
					m_CalcInspectionDataEvent = new ManualResetEvent(false);

					//start async operation
					newOP.Start(null);

					//wait until it has finished
					while (!(m_CalcInspectionDataEvent.WaitOne(250, true)))
					{
						//Cancel is activated from the client
						if (IsStopped())
							newOP.Cancel();
					}

					if (m_CalcInspectionDataCompletedEventArgs.Error != null)
					{
						// VDException keeps its type. Any other error is wrapped with the same
						// message.
						if (m_CalcInspectionDataCompletedEventArgs.Error is VDException)
							throw new VDException(m_CalcInspectionDataCompletedEventArgs.Error);

						throw new Exception(m_CalcInspectionDataCompletedEventArgs.Error.Message, m_CalcInspectionDataCompletedEventArgs.Error);
					}

					if (!m_CalcInspectionDataCompletedEventArgs.Cancelled)
					{
						//get result of specific the CalcInspectionData operation
						Object Result;
						newOP.GetResult(out Result);
						bResult = (bool)Result;
					}
				}
			}
			catch (Exception e)
			{
				VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				throw;
			}
			finally
			{
				if (newOP != null)
				{
					//unsubscibe to operation complete event
					newOP.OperationCompleted -= OnCalcInspectionDataCompleted;
					newOP.ProgressChanged -= ReportProgressForCalcInspection;
					newOP.Dispose();
				}
			}
		}

		readonly List<KeyValuePair<string, string>> m_InspectionsFiles;
		ManualResetEvent m_StoreInspection2DBEvent;
		OperationAsyncCompletedEventArgs m_StoreInspectionDataCompletedEventArgs;

		ManualResetEvent m_CalcInspectionDataEvent;
		OperationAsyncCompletedEventArgs m_CalcInspectionDataCompletedEventArgs;
		readonly ManualResetEvent m_SendDoneEvent = new ManualResetEvent(false);
	}
}
