/*
 * Runs an ORT file import as a blocking call with progress display. The public method stores its
 * arguments in fields, starts a worker thread with the application culture, calls BeginProgress
 * and joins the worker. The worker creates an AOCImportORTFilesController, forwards its state
 * changes to StateChanged and DisplayProgress, waits, then saves the result and error in fields.
 * After the join the saved error goes to CheckException and the saved result is returned.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    public class ImportORTFilesController : BaseProgressController
    {
        protected readonly ConnectionController m_ConnectController;
        protected string m_OperationName = string.Empty;

        protected Exception m_LastException = null;
        protected readonly CultureInfo m_AppCulture;

        protected bool m_IsHaveManualData;
        protected List<string> m_DataFileNames;
        protected InspectionsSource m_InspectionsSource;
        /// <summary>
        /// Returned unchanged, an empty list on first use, if the worker fails before assigning it.
        /// </summary>
        protected List<ImportFileResultDO> m_Result = new List<ImportFileResultDO>(0);

        #region Constructor
        public ImportORTFilesController(ConnectionController connectionController)
        {
            m_AppCulture = connectionController.AppCulture;
            m_ConnectController = connectionController;

            // Changes the culture of whichever thread builds this controller, not only of the
            // import thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;
        }
        #endregion

        #region Operation handlers

        #region Import execute operation

        public List<ImportFileResultDO> ImportORTFilesData(string sDataFileName, string sDataFollowUpFileName, bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            List<string> DataFileNames = new List<string>(1);
            DataFileNames.Add(sDataFileName);
            // The follow-up file is optional: null or empty leaves a one-item list.
            if (!string.IsNullOrEmpty(sDataFollowUpFileName))
            {
                DataFileNames.Add(sDataFollowUpFileName);
            }
            return ImportORTFilesData(DataFileNames, isHaveManualData, inspectionsSource);
        }

        public List<ImportFileResultDO> ImportORTFilesData(List<string> DataFileNames, bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            m_IsHaveManualData = isHaveManualData;
            m_InspectionsSource = inspectionsSource;

            if (DataFileNames == null)
            {
                throw new ArgumentNullException(ResourceLoaderStr.GetString("ErrorORTFilesNamesArrayNull"));
            }

            m_OperationName = ResourceLoaderStr.GetString("ImportORTFilesOperation");
            m_ConnectController.CheckConnectionException(m_OperationName);

            try
            {
                m_DataFileNames = DataFileNames;


                Thread threadController = new Thread(new ThreadStart(ImportORTFilesDataThread));
                threadController.CurrentCulture = m_AppCulture;
                threadController.CurrentUICulture = m_AppCulture;
                threadController.Name = "ImportORTFilesDataThread";
                threadController.Start();

                // Runs after Start, so the worker may already be reporting progress; Join then
                // waits until the worker has ended.
                BeginProgress(m_OperationName);
                threadController.Join();
            }
            catch (Exception ex)
            {
                m_ConnectController.CheckException(ex, m_OperationName);
            }

            // Reached even when no error was recorded, in which case m_LastException is null.
            m_ConnectController.CheckException(m_LastException, m_OperationName);

            return m_Result;
        }

        /// <summary>
        /// Set by the worker and read by CancelOperation; it is not cleared when the using block
        /// disposes the operation.
        /// </summary>
        AOCImportORTFilesController m_ImportORTFilesController = null;

        private AOCImportORTFilesController BeginImportORTFiles(bool isHaveManualData, List<string> dataFileNames, InspectionsSource inspectionsSource
            )
        {
            return new AOCImportORTFilesController(m_ConnectController, dataFileNames, isHaveManualData, inspectionsSource);
        }

        #endregion Import execute operation

        protected void CancelOperation()
        {
            if (m_ImportORTFilesController != null)
                m_ImportORTFilesController.Cancel();
        }

        #region Asynchronous process execution

        void ImportORTFilesDataThread()
        {
            // Cleared so an error from an earlier run is not reported again.
            this.m_LastException = null;

            try
            {
                using (m_ImportORTFilesController = BeginImportORTFiles(m_IsHaveManualData, this.m_DataFileNames, m_InspectionsSource))
                {
                    m_ImportORTFilesController.StateChanged += OperationStateChanged;
                    m_ImportORTFilesController.WaitOperation();
                    m_ImportORTFilesController.StateChanged -= OperationStateChanged;
                    m_Result = m_ImportORTFilesController.OperationResult;

                    // Overwrites any error saved by OperationStateChanged on the final state with
                    // the operation's own Error value.
                    m_LastException = m_ImportORTFilesController.Error;

                    EndProgress();
                }
            }
            catch (Exception ex)
            {
                EndProgress();
                // Exceptions from creating, waiting on or reading the operation are handed to the
                // calling thread through this field instead of escaping the worker.
                m_LastException = ex;
            }
        }


        event AsyncOperationController.StateChangedEventHandler m_StateChanged;
        public event AsyncOperationController.StateChangedEventHandler StateChanged
        {
            // Synchronized add and remove lock on this instance, so subscriptions made from
            // several threads do not overwrite each other.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_StateChanged += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_StateChanged -= value;
            }
        }


        // асинхронный обработчик смены состояния операции
        private void OperationStateChanged(object sender, ServerStateArgs e)
        {
            // Subscribers get the operation's sender and args unchanged, before progress is shown.
            if (m_StateChanged != null) m_StateChanged(sender, e);
            this.DisplayProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);

            if (e.OperationSt.IsFinalised)
                m_LastException = e.OperationSt.Error;
        }
        #endregion Asynchronous process execution

        #endregion Operation handlers
    }
}
