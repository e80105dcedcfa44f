/*
 * Runs an inspection data import on a worker thread while the calling thread shows progress and
 * waits. ImportInspectionData stores its inputs in fields, starts the worker and joins it. The
 * worker builds an AOCImportInspectionController and waits for its operation. It leaves the
 * results and any error in fields that the caller reads after the join. State changes from the
 * import controller are forwarded to StateChanged and shown as progress.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Zenledor.VDEFacade
{
    using ASTDCommonInterfaces;

	public class ImportInspectionController : BaseProgressController
	{
		/// <summary>
		/// Routine variables
		/// </summary>
        protected string m_OperationName = String.Empty;

		protected readonly ConnectionController m_ConnectController;
		protected Exception m_LastException = null;
		protected readonly CultureInfo m_AppCulture = null;
		// start ASTD2-BB import operation variables
		protected List<ImportFileResultDO> m_Result = new List<ImportFileResultDO>(0);
		protected bool m_IsHaveManualData = false;
		protected List<string> m_DataFileNames = null;
        protected InspectionsSource m_InspectionsSource;
		/// <summary>
		/// Assigned by the worker thread, and CancelOperation uses it to reach the running import.
		/// </summary>
		private AOCImportInspectionController m_ImportInspectionsController = null;
		// stop ASTD2-BB import operation variables

		public ImportInspectionController(ConnectionController connectionController)
		{
			m_AppCulture = connectionController.AppCulture;
			m_ConnectController = connectionController;
			// The constructing thread also takes the connection's culture, so formatting and
			// resource lookups match those on the worker thread.
			Thread.CurrentThread.CurrentCulture = m_AppCulture;
			Thread.CurrentThread.CurrentUICulture = m_AppCulture;
		}

		public List<ImportFileResultDO> ImportInspectionData(string sDataFileName, string sDataFollowUpFileName, bool isHaveManualData, InspectionsSource inspectionsSource)
		{
			List<string> DataFileNames = new List<string>(1);

			DataFileNames.Add(sDataFileName);

			// The follow-up file is optional; a null or empty name yields a list with one item.
			if (!String.IsNullOrEmpty(sDataFollowUpFileName))
			{
				DataFileNames.Add(sDataFollowUpFileName);
			}

			return ImportInspectionData(DataFileNames, isHaveManualData, inspectionsSource);
		}

        public List<ImportFileResultDO> ImportInspectionData(List<string> DataFileNames, bool isHaveManualData, InspectionsSource inspectionsSource)
		{
			m_IsHaveManualData = isHaveManualData;
            m_InspectionsSource = inspectionsSource;

			if (DataFileNames == null) { throw new ArgumentNullException(ResourceLoaderStr.GetString("ErrorInspNamesArrayNull")); }

			m_OperationName = ResourceLoaderStr.GetString("ImportInspectionOperation");
			m_ConnectController.CheckConnectionException(m_OperationName);

			try
			{
				// The worker reads the file names, the manual-data flag and the source from
				// fields, so all of them are set before it starts.
				m_DataFileNames = DataFileNames;

				Thread thrd = new Thread(ImportInspectionDataThread);
				thrd.CurrentCulture = m_AppCulture;
				thrd.CurrentUICulture = m_AppCulture;
				thrd.Name = "ImportInspectionDataThread";
				thrd.Start();

				// Progress begins after the worker has started. Join then blocks this thread until
				// the worker has called EndProgress and stored its results.
				BeginProgress(m_OperationName);
				thrd.Join();
			}
			catch (Exception e) { m_ConnectController.CheckException(e, m_OperationName); }

			// An error from the worker, or from the final state change, is handed to the
			// connection controller here on the calling thread.
			m_ConnectController.CheckException(m_LastException, m_OperationName);
			return m_Result;
		}

		private AOCImportInspectionController BeginImportInspections(bool isHaveManualData, List<string> dataFileNames, InspectionsSource inspectionsSource)
		{
            return new AOCImportInspectionController(m_ConnectController, dataFileNames, isHaveManualData, inspectionsSource);
		}

		protected void CancelOperation()
		{
			if (m_ImportInspectionsController != null)
			{
				m_ImportInspectionsController.Cancel();
			}
		}

		private void ImportInspectionDataThread()
		{
			// Cleared first so that an error from an earlier run is not reported again.
			m_LastException = null;

			try
			{
				// The using block disposes the import controller when the wait ends or when an
				// exception leaves the block.
				using (m_ImportInspectionsController = BeginImportInspections(m_IsHaveManualData, m_DataFileNames, m_InspectionsSource))
				{
					m_ImportInspectionsController.StateChanged += OperationStateChanged;
					m_ImportInspectionsController.WaitOperation();
					m_ImportInspectionsController.StateChanged -= OperationStateChanged;
					m_Result = m_ImportInspectionsController.OperationResult;
					m_LastException = m_ImportInspectionsController.Error;
					EndProgress();
				}
			}
			catch (Exception e)
			{
				EndProgress();
				m_LastException = e;
			}
		}

		public event AsyncOperationController.StateChangedEventHandler StateChanged;

		private void OperationStateChanged(object sender, ServerStateArgs e)
		{
			if (StateChanged != null)
			{
				StateChanged(sender, e);
			}

			// Progress is shown for every state change, whether or not anything subscribed to
			// StateChanged.
			DisplayProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);

			if (e.OperationSt.IsFinalised)
			{
				m_LastException = e.OperationSt.Error;
			}
		}
	}
}
