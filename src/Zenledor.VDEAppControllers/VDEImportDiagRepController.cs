/*
 * Adds a modal progress dialog to ImportDiagRepController. BeginProgress opens it with cleared
 * texts, DisplayProgress updates it with clamped values, and EndProgress sets it to CanClose. A
 * cancel request from the form calls the inherited CancelOperation. The form is protected, so
 * derived classes can reach the same dialog.
 */
using System;
using System.Windows.Forms;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
	/// <summary> Контроллер загрузки диагностического отчета из XML файла </summary>
	// ReSharper disable UnusedMember.Global
	public class VDEImportDiagRepController : ImportDiagRepController
	// ReSharper restore UnusedMember.Global
	{
		protected readonly ProgressForm m_ProgressForm;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="ccontroller"></param>
		public VDEImportDiagRepController(ConnectionController ccontroller)
			: base(ccontroller)
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;

			// Created with true, with OperationCanceled hooked here; all overrides and any
			// subclass use this instance.
			m_ProgressForm = new ProgressForm(true);
			m_ProgressForm.OperationCanceled += ProgressForm_OperationCanceled;
		}

		#region Внутренние методы  переопределения

		/// <param name="OperationName">Название операции</param>
		protected override void BeginProgress(string OperationName)
		{
			m_ProgressForm.Progress = 0;
			m_ProgressForm.Operation = "";
			m_ProgressForm.Activity = "";
			// ShowDialog blocks until the form closes. The as-cast requires m_ConnectController to
			// be a VDEConnectionController, or it yields null.
			m_ProgressForm.ShowDialog((m_ConnectController as VDEConnectionController).DialogOwner);
		}
		/// <param name="operationName">Название операции</param>
		/// <param name="currActivity">Подоперация</param>
		/// <param name="progressLevel">Прогресc</param>
		protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
		{
			if (m_ProgressForm != null)
			{
				// Clamps the level, e.g. -3 shows as 0 and 120 as 100.
				m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
				m_ProgressForm.Activity = currActivity;
				m_ProgressForm.Operation = operationName;
			}//if
		}

		private void ProgressForm_OperationCanceled(object sender, EventArgs e)
		{
			CancelOperation();
		}
		protected override void EndProgress()
		{
			if (m_ProgressForm != null)
			{
				m_ProgressForm.State = OperationStateInProgressForm.CanClose;
			}//if
		}
		#endregion
	}
}
