/*
 * Fetches a diagnostic report through an AOCGetDiagRep operation on a worker thread while the
 * calling thread shows a modal ProgressForm. GetDiagReport resets a manual-reset event, starts the
 * worker and blocks in ShowProgressForm. The form's Shown handler sets the event and releases the
 * worker, which runs the operation, stores its result and error in fields and marks the form
 * closable. After Join, the stored error goes to the connection controller's CheckException and
 * the stored result is returned.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
	/// <summary> Класс получения данных диагностического отчета. </summary>
	/// <remarks> 
	/// Инкапсулирует всю механику работы с асинхронной операцией. 
	/// </remarks>
	// ReSharper disable UnusedMember.Global
	public class GetDiagRepController : IDisposable
	// ReSharper restore UnusedMember.Global
	{
		private DiagRepFilterDO m_Filter;
		private VDEConnectionController m_ConnectionController;
		private readonly ProgressForm m_ProgressForm;
		private DiagRepDOBase m_Result;
		/// <summary>
		/// Created signaled and reset before each run; it is set again by the Shown handler, by
		/// ShowProgressForm when there is no owner, or by the catch block, so the worker waits
		/// until the dialog is up.
		/// </summary>
		private readonly EventWaitHandle m_ProgressShownEvent;
		private string m_ActivityName;
		private Exception m_LastException;
		/// <summary> Инициализирует новый объект класса GetDiagRepController. </summary>
		/// <param name="ccontroller">Содержит параметры соединения с сервером БД</param>
		public GetDiagRepController(VDEConnectionController ccontroller)
		{
			m_ConnectionController = ccontroller;
			m_ProgressShownEvent = new EventWaitHandle(true, EventResetMode.ManualReset);
			m_ProgressForm = new ProgressForm(false);
			m_ProgressForm.Shown += ProgressFormShownHandler;
		}

		/// <summary> Получает данные диагностического отчета. </summary>
		/// <param name="filter">Фильтр для выборки данных</param>
		public DiagRepDOBase GetDiagReport(DiagRepFilterDO filter)
		{
			m_Filter = filter;
			m_Result = null;
			m_ActivityName = ResourceLoaderStr.GetString("GetDiagRep");
			try
			{
				if (m_ProgressForm != null)
				{
					m_ProgressShownEvent.Reset();
				}
				Thread threadGetDiag = new Thread(GetDiagThread)
				                         	{
				                         		Name = "Get Diag Rep Thread",
				                         		CurrentCulture = Application.CurrentCulture,
				                         		CurrentUICulture = Application.CurrentCulture
				                         	};
				threadGetDiag.Start();
				if (m_ProgressForm != null)
				{
					// Blocks this thread while the dialog is open; the worker sets the form's
					// State to CanClose when it is done.
					ShowProgressForm (m_ActivityName);
				}
				threadGetDiag.Join ();
			}
			catch (Exception exc)
			{
				// Releases the worker if it is still waiting on the event, since the dialog that
				// would have set it may never have been shown.
				m_ProgressShownEvent.Set();
				m_ConnectionController.CheckException(exc, m_ActivityName);
			}//try-catch
			// Passes the error the worker stored (null if none) to CheckException on the calling
			// thread; after Join the field's value is final.
			m_ConnectionController.CheckException(m_LastException, m_ActivityName);
			return m_Result;
		}
		/// <summary> Начинает процесс получения данных. </summary>
		/// <param name="ccontroller">Содержит параметры соединения с сервером БД</param>
		/// <param name="filter">Фильтр для выборки данных</param>
		/// <returns>Контроллер асинхронной операции</returns>
		static AOCGetDiagRep BeginGetDiagRep(VDEConnectionController ccontroller, DiagRepFilterDO filter)
		{
			return new AOCGetDiagRep(ccontroller, filter);
		}

		private void GetDiagThread()
		{
			m_LastException = null;
			if (m_ProgressForm != null)
			{
				m_ProgressShownEvent.WaitOne();
			}
			m_LastException = null;
			try
			{
				using(var myOpController = BeginGetDiagRep (m_ConnectionController, m_Filter))
                {
					myOpController.StateChanged += OperationStateChanged;
					// Blocks the worker until the operation finishes; progress arrives meanwhile
					// through OperationStateChanged.
					myOpController.WaitOperation();
                    m_Result = myOpController.OperationResult;
					myOpController.StateChanged -= OperationStateChanged;

					m_LastException = myOpController.Error;
					// Lets the modal form close so ShowDialog in GetDiagReport returns and Join
					// can complete.
					HideProgressForm();
                }
			}
			catch (Exception exc)
			{
				HideProgressForm();
				m_LastException = exc;
			}//try-catch
		}
		void ProgressFormShownHandler(object sender, EventArgs e)
		{
			m_ProgressShownEvent.Set ();
		}

		private void ShowProgressForm (string operationName)
		{
			m_ProgressForm.Operation = operationName;
			m_ProgressForm.Progress = 0;
			m_ProgressForm.Activity = "";
			if (m_ConnectionController.DialogOwner != null)
			{
				m_ProgressForm.ShowDialog(m_ConnectionController.DialogOwner);
			}
			else
			{
				// With no owner no dialog is shown and Shown never fires, so the event is set here
				// to release the worker.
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
		private void ReflectProgress(string currActivity, int progressLevel)
		{
			if (m_ProgressForm != null && m_ConnectionController.DialogOwner != null)
			{
				// Clamps the percentage, e.g. 130 becomes 100 and -4 becomes 0.
				m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
				m_ProgressForm.Activity = currActivity;
			}
			else
			{
				Console.WriteLine("Progres: " + Math.Min(100, Math.Max(0, progressLevel)) + "% Activity:" + currActivity);
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Unhooks the Shown handler, disposes the form and drops the connection and result
			// references.
			m_ProgressForm.Shown -= ProgressFormShownHandler;
			m_ProgressForm.Dispose();
			m_ConnectionController = null;
			m_Result = null;
		}

		#endregion
	}
}
