/*
 * Fetches inspection report data through an AOCInspRep operation on a worker thread while the
 * calling thread shows a modal ProgressForm, in two modes. GetInspReport stores the operation
 * result and returns it. GetInspReportForXls instead passes GetInspRepData to a caller-supplied
 * export delegate and reports how the export ended. Both modes reset a manual-reset event, start
 * the worker, block in ShowProgressForm until the Shown handler sets the event, join the worker,
 * then pass any stored error to CheckException. The m_HasShowProgress flag decides which progress
 * reaches the form.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zenledor.ASTDMessages;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
    /// <summary> Класс получения данных отчета по осмотрам. </summary>
    /// <remarks> 
    /// Инкапсулирует всю механику работы с асинхронной операцией. 
    /// </remarks>
    public class InspReportController : IDisposable
    {
        /// <summary> Содержит фильтры для выборки отчета по осмотрам </summary>
        private InspRep_FilterDO m_Filter;

        /// <summary> Содержит параметры соединения с сервером БД </summary>
        private VDEConnectionController m_ConnectionController;

        /// <summary> Связанная форма с отчетом о ходе выполнения операции </summary>
        private readonly ProgressForm m_ProgressForm;

        /// <summary> Содержит результат выполнения операции </summary>
        private InspRepDataDO m_Result;

        /// <summary> Событие сигнализирующее об окончании работы процесса </summary>
        private readonly EventWaitHandle m_ProgressShownEvent;

        /// <summary> Содержит имя текущей операции </summary>
        private string m_ActivityName;

        /// <summary> Содержит значение исключения сгенерированного в асинхронном потоке </summary>
        private Exception m_LastException;

        /// <summary>
        /// The caller's export routine; it is invoked with GetInspRepData, and the state it returns
        /// is kept in m_StateOfProcessXls.
        /// </summary>
        private ProcessXlsDelegate m_DlgtProcessXls;
        /// <summary>
        /// Called with XlsProgressChanged on the worker before the export; the unsubscribe delegate
        /// gets the same handler in the finally block. GetInspReportForXls clears all three
        /// delegates when it ends.
        /// </summary>
        private SubUnsubUpdateProgressDelegate m_DlgtSubscribeUpdateProgress;
        private SubUnsubUpdateProgressDelegate m_DlgtUnsubscribeUpdateProgress;
        /// <summary>
        /// Set to Impossible at the start of each export run and replaced by the export delegate's
        /// result; GetInspReportForXls picks its final message from it.
        /// </summary>
        private ProcessXlsState m_StateOfProcessXls;

        /// <summary>
        /// When false and a dialog owner exists, ReflectProgress leaves the form untouched. The
        /// export mode keeps it false, and XlsProgressChanged raises it only for its own update.
        /// </summary>
        private bool m_HasShowProgress = true;

        

        /// <summary> Инициализирует новый объект класса InspReportController. </summary>
        /// <param name="ccontroller">Содержит параметры соединения с сервером БД</param>
        public InspReportController(VDEConnectionController ccontroller)
        {
            m_ConnectionController = ccontroller;
            // Created signaled, so it blocks a worker only after a run has reset it.
            m_ProgressShownEvent = new EventWaitHandle(true, EventResetMode.ManualReset);
            m_ProgressForm = new ProgressForm(false);
            m_ProgressForm.Shown += ProgressFormShownHandler;
        }

        /// <summary> Получает данные отчета по осмотрам. </summary>
        /// <param name="filter">Фильтр для выборки данных</param>
        public InspRepDataDO GetInspReport(InspRep_FilterDO filter)
        {
            m_Filter = filter;
            m_Result = null;
            m_ActivityName = ResourceLoaderStr.GetString("OperationInspectionReportName");
            try
            {
                if (m_ProgressForm != null)
                {
                    m_ProgressShownEvent.Reset();
                }
                var threadGetInsp = new Thread(GetInspectionThread)
                {
                    Name = "Get Inspection Report Thread",
                    CurrentCulture = Application.CurrentCulture,
                    CurrentUICulture = Application.CurrentCulture
                };
                threadGetInsp.Start();
                if (m_ProgressForm != null)
                {
                    // Blocks while the dialog is open; the worker's HideProgressForm lets it
                    // close, and Join then waits for the worker to finish.
                    ShowProgressForm(m_ActivityName);
                }
                threadGetInsp.Join();
            }
            catch (Exception exc)
            {
                // Releases the worker if the dialog never came up to set the event.
                m_ProgressShownEvent.Set();
                m_ConnectionController.CheckException(exc, m_ActivityName);
            }//try-catch
            m_ConnectionController.CheckException(m_LastException, m_ActivityName);
            return m_Result;
        }


        public void GetInspReportForXls(ProcessXlsDelegate dlgtProcessXls, SubUnsubUpdateProgressDelegate dlgtSubscribeUpdateProgress,
                                    SubUnsubUpdateProgressDelegate dlgtUnsubscribeUpdateProgress, ShowNoDataDelegate dlgtShowNoData)
        {
            // Suppresses operation progress in the form for the whole export; XlsProgressChanged
            // updates it instead.
            m_HasShowProgress = false;
            m_DlgtProcessXls = dlgtProcessXls;
            m_DlgtSubscribeUpdateProgress = dlgtSubscribeUpdateProgress;
            m_DlgtUnsubscribeUpdateProgress = dlgtUnsubscribeUpdateProgress;
            m_ActivityName = ResourceLoaderStr.GetString("OperationInspectionReportName");
            try
            {
                if (m_ProgressForm != null)
                {
                    m_ProgressShownEvent.Reset();
                }
                var threadGetInspXls = new Thread(GetInspectionThreadForXls)
                                      {
                                          Name = "Get Inspection Report Thread",
                                          CurrentCulture = Application.CurrentCulture,
                                          CurrentUICulture = Application.CurrentCulture
                                      };
                threadGetInspXls.Start();
                if (m_ProgressForm != null)
                {
                    ShowProgressForm(m_ActivityName);
                }
                threadGetInspXls.Join();
            }
            catch (Exception exc)
            {
                m_ProgressShownEvent.Set();
                m_ConnectionController.CheckException(exc, m_ActivityName);
                // Clears the delegates and restores the flag; the same reset runs again below,
                // because execution continues after this block.
                m_DlgtSubscribeUpdateProgress = null;
                m_DlgtUnsubscribeUpdateProgress = null;
                m_DlgtProcessXls = null;
                m_HasShowProgress = true;
            }//try-catch
            m_ConnectionController.CheckException(m_LastException, m_ActivityName);
            // Chooses the outcome message. NoData calls the caller's no-data delegate and HaveData
            // shows a success box. Impossible, kept when the export threw or returned it, shows
            // nothing.
            switch (m_StateOfProcessXls)
            {
                case ProcessXlsState.NoData:
                    dlgtShowNoData();
                    break;
                case ProcessXlsState.HaveData:
                    MessageBox.Show("Экспорт успешно завершен", "Экспорт в Excel");
                    break;
                default:
                    break;
            }

            // Restores the default state so a later GetInspReport call shows operation progress in
            // the form again.
            m_DlgtSubscribeUpdateProgress = null;
            m_DlgtUnsubscribeUpdateProgress = null;
            m_DlgtProcessXls = null;
            m_HasShowProgress = true;
        }

        /// <summary> Начинает процесс получения данных. </summary>
        /// <param name="ccontroller">Содержит параметры соединения с сервером БД</param>
        /// <param name="filter">Фильтр для выборки данных</param>
        /// <returns>Контроллер асинхронной операции</returns>
        static AOCInspRep BeginGetInspRep(VDEConnectionController ccontroller, InspRep_FilterDO filter)
        {
            return new AOCInspRep(ccontroller, filter);
        }

        /// <summary>
        /// Runs an AOCInspRep synchronously on whichever thread the export delegate calls it from.
        /// It overwrites m_LastException with the operation's error, so the latest call's error is
        /// what gets checked, unless the export then throws.
        /// </summary>
        private InspRepDataDO GetInspRepData(InspRep_FilterDO filter)
        {
            InspRepDataDO rez;
            using (var myOpController = BeginGetInspRep(m_ConnectionController, filter))
            {
                myOpController.StateChanged += OperationStateChanged;
                myOpController.WaitOperation();
                rez = myOpController.OperationResult;
                myOpController.StateChanged -= OperationStateChanged;

                m_LastException = myOpController.Error;
            }

            return rez;
        }

        private void GetInspectionThread()
        {
            m_LastException = null;
            if (m_ProgressForm != null)
            {
                // Waits until the dialog is shown, or until ShowProgressForm sets the event for a
                // call with no owner.
                m_ProgressShownEvent.WaitOne();
            }
            m_LastException = null;
            try
            {
                using (var myOpController = BeginGetInspRep(m_ConnectionController, m_Filter))
                {
                    myOpController.StateChanged += OperationStateChanged;
                    myOpController.WaitOperation();
                    m_Result = myOpController.OperationResult;
                    myOpController.StateChanged -= OperationStateChanged;

                    m_LastException = myOpController.Error;
                    // Setting CanClose lets the modal dialog close so the calling thread can
                    // proceed to Join.
                    HideProgressForm();
                }
            }
            catch (Exception exc)
            {
                HideProgressForm();
                m_LastException = exc;
            }//try-catch
        }

        private void GetInspectionThreadForXls()
        {
            m_LastException = null;
            if (m_ProgressForm != null)
            {
                m_ProgressShownEvent.WaitOne();
            }
            m_LastException = null;
            // Default outcome if the export throws before returning a state.
            m_StateOfProcessXls = ProcessXlsState.Impossible;
            try
            {
                // Subscribes XlsProgressChanged through the caller, so export progress reaches the
                // form while operation progress stays hidden.
                m_DlgtSubscribeUpdateProgress.Invoke(XlsProgressChanged);

                m_StateOfProcessXls = m_DlgtProcessXls.Invoke(GetInspRepData);
            }
            catch (Exception exc)
            {
                m_LastException = exc;
            }//try-catch
            finally
            {
                // Runs on failure as well, so the handler is removed and the dialog is allowed to
                // close either way.
                m_DlgtUnsubscribeUpdateProgress.Invoke(XlsProgressChanged);
                HideProgressForm();
            }
        }

        void ProgressFormShownHandler(object sender, EventArgs e)
        {
            m_ProgressShownEvent.Set();
        }

        private void ShowProgressForm(string OperatioName)
        {
            m_ProgressForm.Operation = OperatioName;
            m_ProgressForm.Progress = 0;
            // The activity line shows the operation name until the first progress update replaces
            // it.
            m_ProgressForm.Activity = OperatioName;
            if (m_ConnectionController.DialogOwner != null)
            {
                m_ProgressForm.ShowDialog(m_ConnectionController.DialogOwner);
            }
            else
            {
                m_ProgressShownEvent.Set();
            }//if-else
        }

        private void HideProgressForm()
        {
            m_ProgressForm.State = OperationStateInProgressForm.CanClose;
        }
        void OperationStateChanged(object sender, ServerStateArgs e)
        {
            ReflectProgress(e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);
        }

        void XlsProgressChanged(object sender, XlsProgressEventArgs e)
        {
            // Raises the flag so this one update reaches the form, then lowers it again so
            // operation progress from GetInspRepData stays hidden.
            m_HasShowProgress = true;
            ReflectProgress(e.Description, e.ProgressValue);
            m_HasShowProgress = false;
        }

        private void ReflectProgress(string currActivity, int progressLevel)
        {
            // Without a dialog owner the flag is ignored and every update goes to the console.
            if (m_ProgressForm != null && m_ConnectionController.DialogOwner != null)
            {
                if (m_HasShowProgress)
                {
                    // Clamps the level, e.g. 150 becomes 100.
                    m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
                    m_ProgressForm.Activity = currActivity;
                }
            }
            else
            {
                Console.WriteLine("Progres: " + Math.Min(100, Math.Max(0, progressLevel)) + "% Activity:" + currActivity);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Unhooks Shown, disposes the form and drops the connection and result references.
            m_ProgressForm.Shown -= ProgressFormShownHandler;
            m_ProgressForm.Dispose();
            m_ConnectionController = null;
            m_Result = null;
        }

        #endregion
    }
}
