/*
 * Offers a blocking import of bump-test files. The public method checks its input and the
 * connection, starts a worker thread, and calls BeginProgress on the calling thread before joining
 * the worker. The worker creates the asynchronous import controller, forwards its state events to
 * StateChanged and to the progress display, and waits for the operation. It leaves the result and
 * any error in shared fields, which the calling thread reads after Join. Worker errors, and errors
 * from starting or joining the worker, go to the connection controller's CheckException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    public class ImportBumpTestFilesController : BaseProgressController
    {
        protected readonly ConnectionController m_ConnectController;
        protected string m_OperationName = String.Empty;
        protected System.Exception m_LastException;
        /// <summary>
        /// Starts empty and is replaced by the worker when the operation ends.
        /// </summary>
        protected List<ImportFileResultDO> m_Result = new List<ImportFileResultDO>(0);
        protected readonly System.Globalization.CultureInfo m_AppCulture;

        protected bool m_IsHaveManualData;
        protected List<String> m_DataFileNames;
        protected InspectionsSource m_InspectionsSource;
        private AOCImportBumpTestFilesController m_ImportBumpTestFilesController;

        /// <summary>
        /// The constructor also switches the calling thread's culture and UI culture to the
        /// connection's application culture.
        /// </summary>
        public ImportBumpTestFilesController(ConnectionController connectionController)
		{
            m_AppCulture = connectionController.AppCulture;
            m_ConnectController = connectionController;
            Thread.CurrentThread.CurrentCulture = m_AppCulture;
            Thread.CurrentThread.CurrentUICulture = m_AppCulture;
        }

        /// <summary>
        /// Example: ("a.dat", null) or ("a.dat", "") imports one file; a non-empty follow-up name
        /// is added as the second file.
        /// </summary>
        public List<ImportFileResultDO> ImportBumpTestFilesData(String sDataFileName, String sDataFollowUpFileName, bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            List<string> dataFileNames = new List<string>(1);
            dataFileNames.Add(sDataFileName);
            if (!String.IsNullOrEmpty(sDataFollowUpFileName))
                dataFileNames.Add(sDataFollowUpFileName);

            return ImportBumpTestFilesData(dataFileNames, isHaveManualData, inspectionsSource);
        }

        /// <summary>
        /// Import BumpTest data from files
        /// </summary>
        /// <param name="DataFileNames">Имена файлов для импорта</param>
        /// <param name="isHaveManualData">Данные из файла содержат сопутствующие ручные данные</param>
        /// <param name="inspectionsSource">Источник Данных Осмотров</param>
        /// <returns>Результат импорта данных IDs</returns>
        public List<ImportFileResultDO> ImportBumpTestFilesData(List<String> DataFileNames, bool isHaveManualData, InspectionsSource inspectionsSource)
        {
            m_IsHaveManualData = isHaveManualData;
            m_InspectionsSource = inspectionsSource;

            // An empty list passes this check; only null is rejected.
            if (DataFileNames == null)
                throw new ArgumentNullException(ResourceLoaderStr.GetString("ErrorBumpTestFilesNamesArrayNull"));

            m_OperationName = ResourceLoaderStr.GetString("ImportBumpTestFilesOperation");
            m_ConnectController.CheckConnectionException(m_OperationName);
            try
            {
                m_DataFileNames = DataFileNames;

                // The worker runs with the application culture, like the calling thread.
                Thread localthread = new Thread(ImportBumpTestFilesDataThread);
                localthread.CurrentCulture = m_AppCulture;
                localthread.CurrentUICulture = m_AppCulture;
                localthread.Name = "ImportBumpTestFilesDataThread";
                localthread.Start();
                // BeginProgress is called after Start, so the worker may already be reporting
                // progress; Join then blocks until the worker has finished, after which m_Result
                // and m_LastException are ready to read.
                BeginProgress(m_OperationName);
                localthread.Join();
            }
            catch (Exception ex)
            {
                m_ConnectController.CheckException(ex, m_OperationName);
            }
            // Worker errors are stored in m_LastException and surface here, on the calling thread,
            // after Join.
            m_ConnectController.CheckException(m_LastException, m_OperationName);
            return m_Result;
        }

        private AOCImportBumpTestFilesController BeginImportBumpTestFiles(bool isHaveManualData, List<String> dataFileNames, InspectionsSource inspectionsSource)
        {
            return new AOCImportBumpTestFilesController(m_ConnectController, dataFileNames, isHaveManualData, inspectionsSource);
        }



        /// <summary>
        /// Does nothing until a worker has created the import controller.
        /// </summary>
        protected void CancelOperation()
        {
            if (m_ImportBumpTestFilesController != null)
                m_ImportBumpTestFilesController.Cancel();
        }

        void ImportBumpTestFilesDataThread()
        {
            m_LastException = null;

            try
            {
                // The using block disposes the import controller even when WaitOperation throws.
                using (m_ImportBumpTestFilesController = BeginImportBumpTestFiles(m_IsHaveManualData, m_DataFileNames, m_InspectionsSource))
                {
                    // The handler is attached before waiting, so state changes raised during the
                    // wait reach OperationStateChanged.
                    m_ImportBumpTestFilesController.StateChanged += new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                    m_ImportBumpTestFilesController.WaitOperation();
                    m_ImportBumpTestFilesController.StateChanged -= new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                    m_Result = m_ImportBumpTestFilesController.OperationResult;
                    // This overwrites the error recorded by OperationStateChanged with the
                    // controller's own Error value.
                    m_LastException = m_ImportBumpTestFilesController.Error;
                    EndProgress();
                }
            }
            catch (System.Exception ex)
            {
                // EndProgress is called on the failure path as well as the success path.
                EndProgress();
                m_LastException = ex;
            }
        }

        public event AsyncOperationController.StateChangedEventHandler StateChanged;

        void OperationStateChanged(object sender, ServerStateArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(sender, e);
            }
            // Progress is shown for each state change after outside subscribers have been
            // notified; the final state also records its error.
            DisplayProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);

            if (e.OperationSt.IsFinalised)
            {
                m_LastException = e.OperationSt.Error;
            }
        }
    }
}
