/*
 * Wraps ImportInspectionController with a modal ProgressForm: BeginProgress shows it,
 * DisplayProgress updates it, EndProgress sets it to CanClose, and cancelling in the form calls
 * the inherited CancelOperation.
 */
using System;
using System.Windows.Forms;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
	/// <summary> Контроллер загрузки информации об осмотрах из XML файла </summary>
	// ReSharper disable UnusedMember.Global
	public sealed class VDEImportInspectionController:ImportInspectionController
	// ReSharper restore UnusedMember.Global
	{
		private readonly ProgressForm m_ProgressForm = new ProgressForm(false);

		public VDEImportInspectionController(ConnectionController ccontroller)
			: base(ccontroller)
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;

			// The overrides work on this form, created with true, whose OperationCanceled event
			// calls CancelOperation.
			m_ProgressForm = new ProgressForm(true);
			m_ProgressForm.OperationCanceled += ProgressForm_OperationCanceled;
		}

		#region Внутренние методы

		protected override void BeginProgress(string OperationName)
		{
			m_ProgressForm.Progress = 0;
			m_ProgressForm.Operation = "";
			m_ProgressForm.Activity = "";
			// Blocks the calling thread until the dialog closes. The connection controller must be
			// a VDEConnectionController, or the as-cast gives null.
			m_ProgressForm.ShowDialog((m_ConnectController as VDEConnectionController).DialogOwner);
		}
		protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
		{
			if (m_ProgressForm != null)
			{
				// Clamps the level into 0..100, e.g. 250 shows as 100.
				m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
				m_ProgressForm.Activity = currActivity;
				m_ProgressForm.Operation = operationName;
			}/*if*/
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
