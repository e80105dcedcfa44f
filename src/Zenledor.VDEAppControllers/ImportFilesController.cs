using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Zenledor.ASTDMessages;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
	/// <summary> Класс загрузки данных из файлов. </summary>
	/// <remarks> 
	/// Инкапсулирует всю механику работы с асинхронной операцией загрузки. 
	/// </remarks>
	public class ImportFilesController
	{
		/// <summary> Содержит параметры соединения с сервером БД </summary>
		// Содержит параметры соединения с сервером БД
		protected VDEConnectionController m_ConnectController;
		/// <summary> Содержит настройки культуры для форматирования </summary>
		private static readonly CultureInfo m_AppCulture;
		/// <summary> Связанная форма с отчетом о ходе выполнения операции. </summary>
		protected ProgressForm m_ProgressForm = new ProgressForm(false);
		/// <summary> Событие сигнализирующее об окончании работы процесса. </summary>
		protected EventWaitHandle m_ProgressShownEvent = new EventWaitHandle(true, EventResetMode.ManualReset);
		/// <summary> Статичный конструктор. </summary>
		static ImportFilesController()
		{
			// The installed locale is read once and shared by all instances.
			m_AppCulture = CommonLocaleInfo.GetVdeInstalledCulture();
		}

		/// <summary> Инициализирует новый объект класса ImportFilesController. </summary>
		/// <param name="ccontroller">Содержит параметры соединения с сервером БД</param>
		public ImportFilesController(VDEConnectionController ccontroller)
		{
			// The constructor also changes the culture of the calling thread, which stays changed
			// after it returns.
			Thread.CurrentThread.CurrentCulture = m_AppCulture;
			Thread.CurrentThread.CurrentUICulture = m_AppCulture;
			m_ConnectController = ccontroller;
			m_ProgressForm.Shown += ProgressShown;
		}

		/// <summary> Отображает окно с отчетом о ходе выполнения операции. </summary>
		/// <param name="OperatioName">Имя операции</param>
		private void ShowProgressForm (string OperatioName)
		{
			if (m_ProgressForm != null)
			{
				m_ProgressForm.Operation = "";
				m_ProgressForm.Activity = "";
				m_ProgressForm.Progress = 0;
				// Unlike the report controllers, this always shows a modal dialog, even when
				// DialogOwner is null; the worker is released only by the Shown event.
				m_ProgressForm.ShowDialog(m_ConnectController.DialogOwner);
			}//if
		}

		/// <summary> Закрывает окно с отчетом о ходе выполнения операции. </summary>
		private void HideProgressForm()
		{
			if (m_ProgressForm != null)
			{
				m_ProgressForm.State = OperationStateInProgressForm.CanClose;
			}//if
		}
		/// <summary> Содержит значение исключения сгенерированного в асинхронном потоке. </summary>
		// Содержит значение исключения сгенерированного в асинхронном потоке
		protected Exception m_LastException;

		/// <summary>
		/// The import settings are held in fields because the worker thread receives no arguments.
		/// </summary>
		private List<string> m_dataFileNames;

		private bool m_importInspections;

		private bool m_importFastTrends;

		private bool m_importDiagReports;

		/// <summary> Обрабатывает запрос об изменении состояния операции. </summary>
		/// <param name="sender">Объект источник</param>
		/// <param name="e">Состояние операции</param>
		void OnOperationStateChanged(object sender, ServerStateArgs e)
		{
			ReflectProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);
		}
		/// <summary> Отображает состояние выполняемой операции. </summary>
		/// <param name="operationName">Имя операции</param>
		/// <param name="currActivity">Имя текущей активности</param>
		/// <param name="progressLevel">Процент выполнения</param>
		private void ReflectProgress(string operationName, string currActivity, int progressLevel)
		{
			if (m_ProgressForm != null)
			{
				m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
				m_ProgressForm.Activity = currActivity;
				m_ProgressForm.Operation = operationName;
			}//if
		}

		/// <summary> Начинает процесс загрузки данных из файлов. </summary>
		/// <param name="dataFileNames">Список файлов данных</param>
		/// <param name="importInspections">Должны ли загружаться осмотры</param>
		/// <param name="importFastTrends">Должны ли загружаться данные параметрической диагностики</param>
		/// <param name="importDiagReports">Должны ли загружаться диагностические отчеты</param>
		public void ImportInspections(List<string> dataFileNames, bool importInspections, bool importFastTrends, bool importDiagReports)
		{
			m_dataFileNames = dataFileNames;
			m_importInspections = importInspections;
			m_importFastTrends = importFastTrends;
			m_importDiagReports = importDiagReports;
			try
			{
				Thread ImportThread = new Thread(ThreadImportFiles)
				                      	{
				                      		CurrentCulture = m_AppCulture,
				                      		CurrentUICulture = m_AppCulture,
				                      		Name = "ThreadRestoreDВ"
				                      	};
				if (m_ProgressForm != null)
				{
					// Reset before Start, so the worker waits until the dialog has been shown.
					m_ProgressShownEvent.Reset();
				}//if
				ImportThread.Start();
				// Blocks until the worker's finally block marks the form closable.
				ShowProgressForm(ResourceLoaderStr.GetString("ImportFilesOperation"));
				ImportThread.Join();
			}
			catch (Exception exc)
			{
				m_ConnectController.CheckException(exc, ResourceLoaderStr.GetString("ImportFilesOperation"));
			}/*catch*/
            // Errors from the worker are raised here, on the calling thread.
            m_ConnectController.CheckException(m_LastException, ResourceLoaderStr.GetString("ImportFilesOperation"));
		}

		/// <summary> Выполняет обработку данных в отдельной нити. </summary>
		/// <param name="parameters">Массив параметров</param>
		private void ThreadImportFiles(object parameters)
		{
			if (m_ProgressForm != null)
			{
				m_ProgressShownEvent.WaitOne();
			}//if
			// Cleared after the wait, so an error from an earlier run is not raised again.
			m_LastException = null;
			try
			{
				using (var aoc = BeginImportFiles())
				{
					aoc.StateChanged += OnOperationStateChanged;
					aoc.WaitOperation();
					aoc.StateChanged -= OnOperationStateChanged;
					m_LastException = aoc.Error;
				}
			}
			catch (Exception exc)
			{
				m_LastException = exc;
			}
			finally
			{
				// In finally, so the dialog can close on every path; if it stayed open, ShowDialog
				// and the Join would never return.
				HideProgressForm();
			}/*finally*/
		}

		/// <summary> Начинает процесс загрузки. </summary>
		private AOCImportFiles BeginImportFiles()
		{
			return new AOCImportFiles(m_ConnectController, m_dataFileNames, m_importInspections, m_importFastTrends, m_importDiagReports);
		}
		/// <summary> Обрабатывает запрос об отображении окна с отчетом о ходе выполнения операции. </summary>
		/// <param name="sender">Объект источник</param>
		/// <param name="e">События</param>
		private void ProgressShown (object sender, EventArgs e)
		{
			m_ProgressShownEvent.Set ();
		}
	}
}
