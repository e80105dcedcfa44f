/*
 * Imports diagnostic report files through an async server operation run on a worker thread.
 * ImportDiagRep first checks that every file exists, then starts the worker with the application
 * culture, calls BeginProgress and joins. The worker creates the async controller, follows its
 * state changes until WaitOperation returns, and copies its result and error into the shared
 * fields. After the join, CheckLastException hands m_LastException to the connection controller
 * and the collected results are returned.
 */
using System;
using System.IO;
using System.Globalization;
using System.Threading;
namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Summary description for ImportDiagRepController.
    /// </summary>
    public class ImportDiagRepController : BaseProgressController
    {
        #region Fields
        protected readonly ConnectionController m_ConnectController;
        protected System.Collections.Generic.List<string> m_FileNames;

        protected System.Collections.Generic.List<ImportFileResultDO> m_Result = new System.Collections.Generic.List<ImportFileResultDO>();

        protected Exception m_LastException = null;

        protected string m_ActivityName;

        protected readonly CultureInfo m_AppCulture;

        AOCImportDiagRepController m_ImportDiagReportsController = null; 
        #endregion
        public ImportDiagRepController(ConnectionController ccontroller)
        {
            m_AppCulture = ccontroller.AppCulture;
            m_ConnectController = ccontroller;

            // Set Local Culture Setting for Application
            Thread.CurrentThread.CurrentCulture = m_AppCulture;
            Thread.CurrentThread.CurrentUICulture = m_AppCulture;
        }

        public System.Collections.Generic.List<ImportFileResultDO> ImportDiagRep(System.Collections.Generic.List<string> fileNames)
        {
            m_FileNames = fileNames;

            m_ActivityName = ResourceLoaderStr.GetString("OpImportDiagRepName");

            // All files are checked before any thread starts, so one missing file stops the whole
            // import; a null list throws here, and an empty list skips the check.
            foreach (string FileName in m_FileNames)
            {
                if (!File.Exists(FileName))
                {
                    string OpErrorMessage = ResourceLoaderStr.GetString("OpImportDBErrorFileNotExistsMessage");
                    // The exception is built from resource strings, with its reason and
                    // recommendation set through the object initializer.
                    throw new VDException(
                        ResourceLoaderStr.GetString("OpImportDiagRepName"),
                        MessageType.ERROR, -1, ResourceLoaderStr.GetString("OpImportDiagRepName"), OpErrorMessage,
                        ReportType.MSG_BOX)
                    {
                        Reason = ResourceLoaderStr.GetString("OpImportDBErrorFileNotExistsReason"),
                        Recomendation = ResourceLoaderStr.GetString("OpImportDBErrorFileNotExistsRecomendation")
                    };
                }
            }

            try
            {
                Thread ImportDiagRepBackup = new Thread(new ThreadStart(ImportThread));
                ImportDiagRepBackup.Name = "Thread Import Diagnostic Report";
                ImportDiagRepBackup.CurrentCulture = m_AppCulture;
                ImportDiagRepBackup.CurrentUICulture = m_AppCulture;
                ImportDiagRepBackup.Start();

                BeginProgress(m_ActivityName);

                // Blocks until the worker ends, so m_Result and m_LastException are final when
                // read below.
                ImportDiagRepBackup.Join();
            }
            catch (Exception e)
            {
                // Catches only failures on the calling thread; worker exceptions arrive through
                // m_LastException.
                m_ConnectController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);

            return m_Result;
        }
        private void ImportThread()
        {
            // Reset so an error from an earlier call is not reported again.
            m_LastException = null;

			try
			{
                using (m_ImportDiagReportsController = BeginImportDiagRep(m_FileNames))
				{
                    m_ImportDiagReportsController.StateChanged += new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                    m_ImportDiagReportsController.WaitOperation();
                    m_ImportDiagReportsController.StateChanged -= new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);

                    // Replaces the initial empty list with the controller's result.
                    m_Result = m_ImportDiagReportsController.OperationResult;

                    // Overrides any error written by OperationStateChanged during the wait.
                    m_LastException = m_ImportDiagReportsController.Error;

					EndProgress();
				}
			}
			catch( System.Exception e )
			{
				// Both paths call EndProgress so the progress started on the calling thread is
				// closed when the worker fails too.
				m_LastException = e;
				EndProgress();
			}
        }
        #region Аynchronous operation  BEGIN.
        private AOCImportDiagRepController BeginImportDiagRep(System.Collections.Generic.List<string> fileNames)
        {
            return new AOCImportDiagRepController(m_ConnectController, fileNames);
        }


		protected void CancelOperation() 
		{
			// Null until the worker thread has created the controller, and then nothing is
			// cancelled.
			if( m_ImportDiagReportsController != null )
			{
                m_ImportDiagReportsController.Cancel();
			}
		}
		#endregion

		#region Events
        /// <summary>
        /// Событие возникает при изменении состояния Async операции на сервере.
        /// </summary>
        public event AsyncOperationController.StateChangedEventHandler StateChanged;

        private void OperationStateChanged(object sender, ServerStateArgs e)
        {
            // Raise event
            if (StateChanged != null)
            {
                StateChanged(sender, e);
            }

            DisplayProgress( e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);

			if( e.OperationSt.IsFinalised )
			{
				// Only a finalised state records the server's error.
				m_LastException = e.OperationSt.Error;
			}
		}
		#endregion

		/// <summary>
		/// Runs on the calling thread after the join.
		/// </summary>
		private void CheckLastException(string opName)
		{
			m_ConnectController.CheckException( m_LastException, opName );
		}
    }
}
