/*
 * Validates an export destination on the local file system, then starts a remote asynchronous
 * export from a worker thread while a modal progress dialog blocks the caller, and returns the
 * list of transfer tasks the operation yields. The arguments are kept in instance fields that the
 * worker reads when it creates the operation controller, so the fields are filled before the
 * thread starts. A manual-reset event holds the worker until the dialog's Shown event fires. The
 * worker marks the dialog closable when it finishes, and its stored error is checked on the
 * caller's thread after Join.
 */
using System;
using System.Threading;
using System.IO;
using System.Text;
using System.Globalization;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.ASTDMessages;
using System.Collections.Generic;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// ExportBumpTestPointsController class.
	/// </summary>
	public class ExportBumpTestPointsController
	{
		#region members

		/// <summary>
		/// Filled once by the static constructor and assigned to the constructing thread and to
		/// every worker thread, so both threads share one culture.
		/// </summary>
		private static readonly CultureInfo m_AppCulture;

		ExportDataFormat m_FormatInspectionsDataAs;
		ExportRange m_TakeInspectionsRange;
		DateTime m_InspectionsRangeBegin;
		DateTime m_InspectionsRangeEnd;
		ExportStorageOption m_StoreInspectionsAs;
		Boolean m_GenerateMonthlyFolders;
		String m_InspectionsDestination;

		private System.Guid m_shopID;
		private System.Guid m_machineID;
		private System.Guid[] m_bumpTestPointIDs;

		/// <summary>
		/// Assigned by the worker once WaitOperation returns. It is never reset per call, so a
		/// failed run returns the value from an earlier run, or null on the first run.
		/// </summary>
		List<SQL2FileTransferTaskDO> m_Result;

		#region AsyncOperation members

		protected VDEConnectionController m_ConnectController;
		protected AOCExportBumpTestPointsController m_AsyncOperation;
		protected FileTransferCollection m_TransferCollection;
		/// <summary>
		/// Holds the server error or the exception caught by the worker. The calling thread reads
		/// it only after Join.
		/// </summary>
		protected Exception m_LastException;
		protected ProgressForm m_ProgressForm = new ProgressForm(false);
		/// <summary>
		/// Initially signalled. It is reset before each worker starts and set again by
		/// ProgressShown.
		/// </summary>
		protected EventWaitHandle m_ProgressShownEvent = new EventWaitHandle(true, EventResetMode.ManualReset);
		protected String m_OperationName = String.Empty;

		#endregion

		#endregion

		#region constructor

		static ExportBumpTestPointsController()
		{
			// Get VDE culture, as installed in the machine
			m_AppCulture = CommonLocaleInfo.GetVdeInstalledCulture();
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="ccontroller"></param>
		public ExportBumpTestPointsController(VDEConnectionController ccontroller)
		{
			// Set default culture specific settings
			System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
			// Alters the culture of the thread that builds this controller, and that culture
			// persists afterwards.
			System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;

			m_ConnectController = ccontroller;
			// A single subscription here serves the dialog of every export run on this instance.
			m_ProgressForm.Shown += new System.EventHandler(ProgressShown);
		}

		#endregion

		#region Operation controller handler methods

		private AOCExportBumpTestPointsController BeginExportBumpTestPoints()
		{
			// Called on the worker thread and built from the fields the public method stored. The
			// worker disposes it through its using block.
			AOCExportBumpTestPointsController opController = new AOCExportBumpTestPointsController(m_ConnectController,
				m_shopID, m_machineID, m_bumpTestPointIDs, m_FormatInspectionsDataAs, m_TakeInspectionsRange,
				m_InspectionsRangeBegin, m_InspectionsRangeEnd, m_StoreInspectionsAs, m_GenerateMonthlyFolders, m_InspectionsDestination);
			return opController;
		}

		#endregion

		#region public methods ExportInspectionsData
        public List<SQL2FileTransferTaskDO> ExportBumpTestPointsData(System.Guid shopID, System.Guid machineID,
            System.Guid[] bumpTestPointIDs, 
			ExportDataFormat		formatAs,
			ExportRange				range,
			DateTime				rangeBegin,
			DateTime				rangeEnd,
			ExportStorageOption		storeAs,
			Boolean					generateMonthlyFolders,
			String					destination)
		{
			m_OperationName = ResourceLoaderStr.GetString("ExportInspectionOperation_Name");

			// Check for null connection exception
			m_ConnectController.CheckConnectionException(m_OperationName);

			// Check for empty parameter exception
			if (destination == null)
				throw new ArgumentNullException(ResourceLoaderStr.GetString("ExportInspectionOperation_Name"));

			m_shopID = shopID;
			m_machineID = machineID;
			m_bumpTestPointIDs = bumpTestPointIDs;
			m_FormatInspectionsDataAs = formatAs;
			m_TakeInspectionsRange = range;
			m_InspectionsRangeBegin = rangeBegin;
			m_InspectionsRangeEnd = rangeEnd;
			m_StoreInspectionsAs = storeAs;
			m_GenerateMonthlyFolders = generateMonthlyFolders;
			// Reset so that an error from a previous call is not reported again.
			m_LastException = null;

			// Check correctness of file name
			if (!FileNameValidator.Validate(destination))
			{
                VDException exInvalidName = new VDException(ResourceLoaderStr.GetString("ExportInspectionOperation"), MessageType.Warning, -1, "ExportBumpTestPointsController", ResourceLoaderStr.GetString("ExportInspectionOperation_InvalidFileName"), ReportType.INSPEKTTM_QUERY);
				throw exInvalidName;
			}

			// Check for write access to destination folder
			String tempFile;

			// Options other than a single file treat destination as a folder to be probed. A
			// folder that does not exist skips the probe without raising an error here.
			if (m_StoreInspectionsAs != ExportStorageOption.StoreToSingleFile)
			{
				// Example: D:\Out becomes D:\Out\ followed by a random name like a1b2c3d4.e5f,
				// which keeps the probe away from real files in practice.
				tempFile = destination + Path.DirectorySeparatorChar + Path.GetRandomFileName();

				if (Directory.Exists(destination))
				{
					FileStream tempStream = null;
					try
					{
						// Append creates the file when missing. Writing three bytes and then
						// deleting the file confirms both write and delete permission. Only
						// UnauthorizedAccessException is wrapped; any other IO exception passes
						// through unchanged.
						tempStream = new FileStream(tempFile, FileMode.Append, FileAccess.Write);
						byte[] tempBuf = { 1, 2, 3 };
						tempStream.Write(tempBuf, 0, tempBuf.Length);
						tempStream.Close();
						File.Delete(tempFile);
					}
					catch (System.UnauthorizedAccessException e1)
					{
                        VDException exInvalidDest = new VDException(e1, ResourceLoaderStr.GetString("ExportInspectionOperation_Name"), MessageType.Error, -1, "BackupDB",
                            String.Format(ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorFolderAccessMessage"), destination),
							ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorFolderAccessReason"),
							ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorFolderAccessRecomendation"),
							ReportType.INSPEKTTM_QUERY, DetailType.PathTooLongDS);
						throw exInvalidDest;
					}
					finally
					{
						// Covers a Write failure that skipped the earlier Close. A second Close on
						// a FileStream does nothing.
						if (tempStream != null)
							tempStream.Close();
					}
				}
			}
			else
			{
				// Single-file mode removes an existing file before the remote export begins, so
				// the old file is lost even if the export then fails.
				tempFile = destination;
				if (File.Exists(tempFile))
				{
					try
					{
						File.Delete(tempFile);
					}
					catch (System.UnauthorizedAccessException e2)
					{
						VDException exInvalidDest = new VDException(e2, ResourceLoaderStr.GetString("ExportInspectionOperation_Name"), MessageType.Error, -1, "BackupDB",
							String.Format(ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileMessage"), tempFile),
							ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileReason"),
							ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileRecomendation"),
							ReportType.INSPEKTTM_QUERY, DetailType.PathTooLongDS);
						throw exInvalidDest;
					}
				}
				else
				{
					// When no file exists yet, a probe at the exact destination path checks that a
					// new file can be created there.
					FileStream tempStream = null;
					try
					{
						tempStream = new FileStream(tempFile, FileMode.Append, FileAccess.Write);
						byte[] tempBuf = { 1, 2, 3 };
						tempStream.Write(tempBuf, 0, tempBuf.Length);
						tempStream.Close();
						File.Delete(tempFile);
					}
					catch (System.UnauthorizedAccessException e1)
					{
						VDException exInvalidDest = new VDException(e1, ResourceLoaderStr.GetString("ExportInspectionOperation_Name"), MessageType.Error, -1, "BackupDB",
							String.Format(ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileMessage"), tempFile),
							ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileReason"),
							ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileRecomendation"),
							ReportType.INSPEKTTM_QUERY, DetailType.PathTooLongDS);
						throw exInvalidDest;
					}
					finally
					{
						if (tempStream != null)
							tempStream.Close();
					}
				}
			}

			// Assigned only after all checks succeeded, so the worker is never given a rejected
			// destination.
			m_InspectionsDestination = destination;

			//data is exported back to client

            try
            {
                // GetDirectoryName yields the parent. D:\Out\points.csv gives D:\Out, and a folder
                // destination D:\Out\Bump also gives D:\Out.
                m_TransferCollection = new FileTransferCollection(Path.GetDirectoryName(m_InspectionsDestination));
                // Create worker thread
                Thread newThread = new Thread(new ThreadStart(ExportBumpTestPointsDataThread));
                // Set culture
                newThread.CurrentCulture = m_AppCulture;
                newThread.CurrentUICulture = m_AppCulture;
                newThread.Name = "ExportBumpTestPointsDataThread";

                // The prior run left the event signalled. Resetting it here makes the worker wait
                // for this dialog's Shown event.
                if (m_ProgressForm != null)
                    m_ProgressShownEvent.Reset();

                // Start working thread
                newThread.Start();

                // ShowDialog blocks this thread until the worker marks the form CanClose, which is
                // why Join normally returns at once.
                ShowProgressForm(m_OperationName);

                // Wait for working thread to complete its execution
                newThread.Join();
            }
            catch (Exception ex)
            {
                // Failures in starting the thread, showing the dialog or joining are passed to the
                // connection controller. Errors inside the worker come back through
                // m_LastException.
                m_ConnectController.CheckException(ex, m_OperationName);
            }

            // Check is there any genral (connectivity) exception
            m_ConnectController.CheckException(m_LastException, m_OperationName);

			return m_Result;
		}
		#endregion

		#region ExportInspectionsDataThread
		/// <summary>
		/// Thread that wait for asynchronous execution to finish.
		/// </summary>
		private void ExportBumpTestPointsDataThread()
		{
			// This wait ensures CanClose cannot be set before ShowDialog has displayed the dialog.
			if (m_ProgressForm != null)
				m_ProgressShownEvent.WaitOne();

			m_LastException = null;
			try
			{
				using (m_AsyncOperation = BeginExportBumpTestPoints())
				{
					m_AsyncOperation.StateChanged +=
						new AsyncOperationController.StateChangedEventHandler(StateChanged);

					// The worker blocks here until the remote operation completes, while
					// StateChanged relays progress.
					m_AsyncOperation.WaitOperation();

					// Delegates built from the same method and instance are equal, so this
					// detaches the handler attached above.
					m_AsyncOperation.StateChanged -=
						new AsyncOperationController.StateChangedEventHandler(StateChanged);

					// Retrieve eventual error from server and reflect it
					m_LastException = m_AsyncOperation.Error;
					// Retrieve result
					m_Result = m_AsyncOperation.Result;
				}
			}
			catch (Exception ex)
			{
				// Stored instead of rethrown, because an exception on this thread would not reach
				// the waiting caller. The caller picks it up after Join.
				m_LastException = ex;
			}
			finally
			{
				// Executes on every path out of the try, so the modal dialog can always be
				// released.
				HideProgressForm();
			}
		}
		#endregion

		#region StateChanged
		/// <summary>
		/// Fired by the operation controller during WaitOperation. It passes on only the activity
		/// name and the percentage.
		/// </summary>
		private void StateChanged(Object sender, ServerStateArgs e)
		{
			ReflectProgress(e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);
		}
		#endregion

		#region ReflectProgress
		private void ReflectProgress(string currActivity, Int32 progressLevel)
		{
			if (m_ProgressForm != null)
			{
				// Bounds the value to 0..100, so 150 displays as 100 and -10 as 0.
				m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
				m_ProgressForm.Activity = currActivity;
			}
		}
		#endregion

		#region ShowProgressForm
		private void ShowProgressForm(String OperatioName)
		{
			if (m_ProgressForm != null)
			{
				m_ProgressForm.Operation = OperatioName;
				m_ProgressForm.Progress = 0;
				m_ProgressForm.Activity = "";
				// Blocks the calling thread until the worker sets the form's state to CanClose.
				m_ProgressForm.ShowDialog(m_ConnectController.DialogOwner);
			}
		}
		#endregion

		#region HideProgressForm
		private void HideProgressForm()
		{
			if (m_ProgressForm != null)
			{
				m_ProgressForm.State = OperationStateInProgressForm.CanClose;
			}
		}
		#endregion

		#region ProgressShown
		private void ProgressShown(object sender, System.EventArgs e)
		{
			// Lets the worker continue past its WaitOne.
			m_ProgressShownEvent.Set();
		}
		#endregion
	}
}
