/*
 * Imports APF run-up/coast-down data files through an async server operation on a worker thread
 * while the calling thread shows progress. The public method stores names and options in fields,
 * starts the worker with the application culture, calls BeginProgress and joins. The worker
 * creates the async controller, follows its state changes until WaitOperation returns, and copies
 * its result and error into m_Result and m_LastException. After the join, the calling thread
 * passes m_LastException to CheckException and returns m_Result.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Summary description for ImportAPFRunUpCoastDownFilesController.
    /// </summary>
    public class ImportAPFRunUpCoastDownFilesController : BaseProgressController
    {
        #region Fields
        protected readonly ConnectionController	m_ConnectController;
        protected Exception						m_LastException = null;
        protected readonly CultureInfo			m_AppCulture;
        protected bool                          m_IsHaveManualData;
        protected string m_OperationName = string.Empty;
        protected System.Collections.Generic.List<string> m_DataFileNames;
        protected InspectionsSource m_InspectionsSource;

        /// <summary>
        /// Assigned by the worker thread inside its using block, so it stays null until the worker
        /// has created the controller.
        /// </summary>
        AOCImportAPFRunUpCoastDownFilesController m_ImportAPFRunUpCoastDownFilesController = null;

        /// <summary>
        /// Starts as an empty list; the worker replaces it with the controller's OperationResult.
        /// </summary>
        protected System.Collections.Generic.List<ImportFileResultDO> m_Result = new System.Collections.Generic.List<ImportFileResultDO>( 0 );
		#endregion
		#region Constructors
        public ImportAPFRunUpCoastDownFilesController(ConnectionController connectionController)
        {
            // This sets the culture of the thread that constructs the object, not the worker; the
            // worker gets the same culture separately before it starts.
            m_AppCulture = connectionController.AppCulture;
            m_ConnectController = connectionController;

            // Set Local Culture Setting for Application
            Thread.CurrentThread.CurrentCulture = m_AppCulture;
            Thread.CurrentThread.CurrentUICulture = m_AppCulture;
        }
        #endregion
		#region Interface

        public System.Collections.Generic.List<ImportFileResultDO> ImportAPFRunUpCoastDownFilesData(
            string sDataFileName, string sDataFollowUpFileName, bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            System.Collections.Generic.List<string> DataFileNames = new System.Collections.Generic.List<string>(1);
            DataFileNames.Add(sDataFileName);

            // The follow-up file is optional: ("a.dat", null) gives one name, and ("a.dat",
            // "b.dat") gives two in that order.
            if (!String.IsNullOrEmpty(sDataFollowUpFileName))
            {
                DataFileNames.Add(sDataFollowUpFileName);
            }
            return ImportAPFRunUpCoastDownFilesData(DataFileNames, isHaveManualData, inspectionsSource);
        }


        public System.Collections.Generic.List<ImportFileResultDO> ImportAPFRunUpCoastDownFilesData(
            System.Collections.Generic.List<string> DataFileNames, bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            m_IsHaveManualData = isHaveManualData;
            m_InspectionsSource = inspectionsSource;

            if (DataFileNames == null) throw new System.ArgumentNullException(ResourceLoaderStr.GetString("ErrorAPFRunUpCoastDownFilesNamesArrayNull"));

            m_OperationName = ResourceLoaderStr.GetString("ImportAPFRunUpCoastDownFilesOperation");
            m_ConnectController.CheckConnectionException(m_OperationName);

            try
            {
                // Written before Start so the worker reads the list through the field.
                m_DataFileNames = DataFileNames;
                Thread ImportAPFRunUpCoastDownFilesThread = new Thread(new ThreadStart(ImportAPFRunUpCoastDownFilesDataThread));
                ImportAPFRunUpCoastDownFilesThread.CurrentCulture = m_AppCulture;
                ImportAPFRunUpCoastDownFilesThread.CurrentUICulture = m_AppCulture;
                ImportAPFRunUpCoastDownFilesThread.Name = "ImportAPFRunUpCoastDownFilesDataThread";
                ImportAPFRunUpCoastDownFilesThread.Start();

                // BeginProgress runs on this thread while the worker is active; Join then blocks
                // until the worker, including its EndProgress call, has finished.
                BeginProgress(m_OperationName);

                ImportAPFRunUpCoastDownFilesThread.Join();
            }
            catch (Exception e)
            {
                // Catches failures on this thread only (start, progress, join); exceptions inside
                // the worker never reach here and are stored in m_LastException instead.
                m_ConnectController.CheckException(e, m_OperationName);
            }

            // Receives whatever the worker or the last finalised state left in m_LastException,
            // which is null when no error was recorded.
            m_ConnectController.CheckException(m_LastException, m_OperationName);

            return m_Result;
        }
        #region Аynchronous operation  BEGIN.
        private AOCImportAPFRunUpCoastDownFilesController BeginImportAPFRunUpCoastDownFiles(bool isHaveManualData, System.Collections.Generic.List<string> dataFileNames,
            InspectionsSource inspectionsSource)
        {
            return new AOCImportAPFRunUpCoastDownFilesController(m_ConnectController, dataFileNames, isHaveManualData, inspectionsSource);
        }

		protected void CancelOperation() 
        {
			// Does nothing until the worker has assigned the controller field.
			if( m_ImportAPFRunUpCoastDownFilesController != null )
			{
                m_ImportAPFRunUpCoastDownFilesController.Cancel();
			}
        }

        private void ImportAPFRunUpCoastDownFilesDataThread()
        {
            // Cleared first so an error from an earlier call is not reported again.
            m_LastException = null;
            try
            {
                using (m_ImportAPFRunUpCoastDownFilesController = BeginImportAPFRunUpCoastDownFiles(m_IsHaveManualData,
                    m_DataFileNames,
                    m_InspectionsSource))
                {
                    // Subscribed before WaitOperation so state changes during the wait update
                    // progress and the error field.
                    m_ImportAPFRunUpCoastDownFilesController.StateChanged += new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                    m_ImportAPFRunUpCoastDownFilesController.WaitOperation();
                    m_ImportAPFRunUpCoastDownFilesController.StateChanged -= new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);

                    m_Result = m_ImportAPFRunUpCoastDownFilesController.OperationResult;

                    // Overwrites any error stored by OperationStateChanged with the controller's
                    // own Error value.
                    m_LastException = m_ImportAPFRunUpCoastDownFilesController.Error;

                    EndProgress();
                }
            }
            catch (Exception e)
            {
                // Both paths call EndProgress so the progress display begun on the calling thread
                // is closed when the worker fails too.
                EndProgress();
                m_LastException = e;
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

            DisplayProgress( e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage );

			if( e.OperationSt.IsFinalised )
			{
				// Only a finalised state updates the error; intermediate states leave it as it is.
				m_LastException = e.OperationSt.Error;
			}
        }
        #endregion
        #endregion
    }
}
