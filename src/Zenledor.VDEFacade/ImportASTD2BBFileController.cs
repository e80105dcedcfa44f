/*
 * Imports a list of files through an AOCImportASTD2BBFileController on a worker thread while the
 * calling thread runs the progress display. The worker subscribes to the operation's state
 * changes, waits for it, then stores its error and result in fields shared with the caller. The
 * caller joins the worker before reading those fields. It then hands any error to the connection
 * controller and returns the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    public class ImportASTD2BBFileController : BaseProgressController
    {
        protected readonly ConnectionController m_ConnectController;
        protected List<string> m_FileNames;
        protected System.Exception m_LastException;
        protected string m_ActivityName;
        protected readonly System.Globalization.CultureInfo m_AppCulture;

        private List<ImportFileResultDO> m_OperationResult;
        private AOCImportASTD2BBFileController m_ImportASTD2BBFileController;

        /// <summary>
        /// Sets the constructing thread's culture to the application culture, so resource strings
        /// and formatting on it follow that culture.
        /// </summary>
        public ImportASTD2BBFileController(ConnectionController ccontroller)
        {
            m_AppCulture = ccontroller.AppCulture;
            m_ConnectController = ccontroller;
            System.Threading.Thread.CurrentThread.CurrentCulture = ccontroller.AppCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ccontroller.AppCulture;
        }
        
        public List<ImportFileResultDO> ImportASTD2BBFile(List<string> fileName)
        {
            m_FileNames = fileName;
            m_ActivityName = ResourceLoaderStr.GetString("OpImportASTD2BBFilesName");

            try
            {
                System.Threading.Thread aThread = new System.Threading.Thread(ImportThread);
                aThread.Name = "Import ASTD2 BB Files Thread";
                // The worker gets the same cultures, so messages produced on it match the
                // caller's.
                aThread.CurrentCulture = m_ConnectController.AppCulture;
                aThread.CurrentUICulture = m_ConnectController.AppCulture;
                aThread.Start();

                // The thread is started before progress begins; Join then makes the worker's
                // writes to m_LastException and m_OperationResult visible here.
                BeginProgress(ResourceLoaderStr.GetString("OpImportASTD2BBFilesName"));
                
                aThread.Join();
            }
            catch (System.Exception ex)
            {
                // Failures in starting or joining the worker are passed to the connection
                // controller under the activity name.
                m_ConnectController.CheckException(ex, m_ActivityName);
            }

            // The worker's error, or null, goes through the same check before the result is
            // returned.
            CheckLastException(m_ActivityName);

            // Holds whatever a worker last assigned; it is null until a worker first reads an
            // operation result.
            return m_OperationResult;
        }

        private void ImportThread()
        {
            // Cleared so an error from an earlier call on this instance is not reported again.
            m_LastException = null;

            try
            {
                using (m_ImportASTD2BBFileController = BeginImportASTD2BBFile(m_FileNames))
                {
                    // Subscribing before waiting lets every state change during the wait reach the
                    // progress display.
                    m_ImportASTD2BBFileController.StateChanged += OperationStateChanged;
                    m_ImportASTD2BBFileController.WaitOperation();
                    m_ImportASTD2BBFileController.StateChanged -= OperationStateChanged;
                    // Read after the wait, so it replaces any error stored by
                    // OperationStateChanged.
                    m_LastException = m_ImportASTD2BBFileController.Error;
                    m_OperationResult = m_ImportASTD2BBFileController.OperationResult;

                    EndProgress();
                }
            }
            catch (System.Exception e)
            {
                m_LastException = e;
                // Progress is ended on the failure path too, so the display closes whatever
                // happens.
                EndProgress();
            }
        }

        private AOCImportASTD2BBFileController BeginImportASTD2BBFile(List<string> fileNames)
        {
            return new AOCImportASTD2BBFileController(m_ConnectController, fileNames);
        }

        /// <summary>
        /// Does nothing until a worker has created the operation controller.
        /// </summary>
        protected void CancelOperation()
        {
            if (m_ImportASTD2BBFileController != null)
            {
                m_ImportASTD2BBFileController.Cancel();
            }
        }

        /// <summary>
        /// Synchronized makes adding and removing handlers lock the instance, since handlers may
        /// change while the worker raises the event.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event AsyncOperationController.StateChangedEventHandler StateChanged;

        /// <summary>
        /// Runs on the thread that raises the state change: it forwards the event, updates
        /// progress, and once the operation is finalised keeps its error.
        /// </summary>
        private void OperationStateChanged(object sender, ServerStateArgs e)
        {
            if (StateChanged != null) StateChanged(sender, e);

            DisplayProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName,
                            e.OperationSt.ProgressPercentage);

            if (e.OperationSt.IsFinalised)
                m_LastException = e.OperationSt.Error;
        }

        private void CheckLastException(string opName)
        {
            m_ConnectController.CheckException(m_LastException, opName);
        }
    }
}
