/*
 * Imports long-signal data files through an AOCImportLongSignalFilesController run on a worker
 * thread, while the calling thread shows progress. The public entry stores its inputs in fields,
 * checks the connection, starts the worker and starts progress. It then joins the worker. The
 * worker creates the operation, follows its state changes, and after the wait stores its result
 * and error. Only after Join does the caller read those fields and pass the error to the
 * connection controller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    public class ImportLongSignalFilesController : BaseProgressController
    { // internals
        protected readonly ConnectionController m_ConnectController;
        protected System.Exception m_LastException;
        protected readonly System.Globalization.CultureInfo m_AppCulture;

        // inputs params
        protected bool m_IsHaveManualData;
        protected List<string> m_DataFileNames;
        protected InspectionsSource m_InspectionsSource;
        private AOCImportLongSignalFilesController m_ImportLongSignalFilesController;
        protected string m_OperationName = string.Empty;

        /// <summary>
        /// Applies the application culture to the constructing thread so its strings and formatting
        /// follow it.
        /// </summary>
        public ImportLongSignalFilesController(ConnectionController connectionController)
        {
            m_AppCulture = connectionController.AppCulture;
            m_ConnectController = connectionController;
            
            System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;
        }

        #region importa analizu dlouheho signalu

        public List<ImportFileResultDO> ImportLongSignalFilesData(string sDataFileName,
                                                                  string sDataFollowUpFileName,
                                                                  bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            // Builds a list with the data file first and the follow-up file only when one is
            // given: ("a.dat", null) gives ["a.dat"], ("a.dat", "b.dat") gives both.
            var fileNames = new List<string>(1) {sDataFileName};
            if (!string.IsNullOrEmpty(sDataFollowUpFileName))
                fileNames.Add(sDataFollowUpFileName);

            return ImportLongSignalFilesData(fileNames, isHaveManualData, inspectionsSource);
        }

        public List<ImportFileResultDO> ImportLongSignalFilesData(List<string> DataFileNames, 
            bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            // Stored as fields because the worker thread reads its inputs from this instance.
            m_IsHaveManualData = isHaveManualData;
            m_InspectionsSource = inspectionsSource;
            // A null list stops the call before the connection check or any thread starts.
            if (DataFileNames == null)
                throw new ArgumentNullException(ResourceLoaderStr.GetString("ErrorLongSignalFilesNamesArrayNull"));

            m_OperationName = ResourceLoaderStr.GetString("ImportLongSignalFilesOperation");
            // The connection is checked for this operation before the worker is created.
            m_ConnectController.CheckConnectionException(m_OperationName);
            try
            {
                m_DataFileNames = DataFileNames;
                
                System.Threading.Thread aThread = new System.Threading.Thread(ImportLongSignalFilesDataThread);
                // The worker runs with the caller's cultures so messages it produces match.
                aThread.CurrentCulture = m_AppCulture;
                aThread.CurrentUICulture = m_AppCulture;
                aThread.Name = "ImportLongSignalFilesDataThread";
                aThread.Start();
                
                // The worker is started before progress begins; Join waits until it has stored its
                // result and error.
                BeginProgress(m_OperationName);

                // Приостановить поток процесса, пока тот жрать...
                aThread.Join();
            }
            catch (System.Exception ex)
            {
                // Failures in starting or joining the worker go to the connection controller under
                // the operation name.
                m_ConnectController.CheckException(ex, m_OperationName);
            }

            // The worker's error, or null, goes through the same check before the result is
            // returned.
            m_ConnectController.CheckException(m_LastException, m_OperationName);

            return m_Result;
        }

        private AOCImportLongSignalFilesController BeginImportLongSignalFiles(bool isHaveManualData, List<string> dataFileNames, InspectionsSource inspectionsSource)
        {
            return new AOCImportLongSignalFilesController(m_ConnectController, dataFileNames, isHaveManualData, inspectionsSource);
        }

        protected void CancelOperation()
        {
            if (m_ImportLongSignalFilesController != null)
            {
                m_ImportLongSignalFilesController.Cancel();
            }
        }

        /// <summary>
        /// Runs on the worker thread; it communicates with the caller only through m_Result and
        /// m_LastException.
        /// </summary>
        private void ImportLongSignalFilesDataThread()
        {
            // Cleared so an error from an earlier import on this instance is not reported again.
            m_LastException = null;

            try
            {
                using (
                    m_ImportLongSignalFilesController =
                        BeginImportLongSignalFiles(m_IsHaveManualData, m_DataFileNames, m_InspectionsSource)
                        )
                {
                    // Handlers are attached before waiting so state changes during the operation
                    // reach the progress display, and detached after.
                    m_ImportLongSignalFilesController.StateChanged += OperationStateChanged;
                    m_ImportLongSignalFilesController.WaitOperation();
                    m_ImportLongSignalFilesController.StateChanged -= OperationStateChanged;
                    m_Result = m_ImportLongSignalFilesController.OperationResult;
                    // Read after the wait, so it replaces any error set by OperationStateChanged.
                    m_LastException = m_ImportLongSignalFilesController.Error;

                    EndProgress();

                }
            }
            catch (Exception e)
            {
                // Progress is ended on failure too, so the display closes whether or not the
                // import succeeds.
                EndProgress();
                m_LastException = e;
            }
        }

        /// <summary>
        /// Starts as an empty list, so a caller never gets null if no import result has been read.
        /// </summary>
        protected List<ImportFileResultDO> m_Result = new List<ImportFileResultDO>(0);

        /// <summary>
        /// Synchronized locks the instance while handlers are added or removed, since the worker
        /// raises the event on another thread.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event AsyncOperationController.StateChangedEventHandler StateChanged;
        
        /// <summary>
        /// Called on the raising thread: forwards the event, updates progress, and once the
        /// operation is finalised stores its error.
        /// </summary>
        private void OperationStateChanged(object sender, ServerStateArgs e)
        {
            if (StateChanged != null) StateChanged(sender, e);

            DisplayProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName,
                            e.OperationSt.ProgressPercentage);

            if (e.OperationSt.IsFinalised)
                m_LastException = e.OperationSt.Error;
        }

        #endregion

    }
}
