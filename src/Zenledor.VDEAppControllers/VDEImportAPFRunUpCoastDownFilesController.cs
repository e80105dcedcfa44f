/*
 * Supplies a WinForms progress dialog to ImportAPFRunUpCoastDownFilesController by overriding
 * BeginProgress, DisplayProgress and EndProgress, and forwards a cancel request from the form to
 * the inherited CancelOperation.
 */
using System;
using System.Windows.Forms;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
	// ReSharper disable UnusedMember.Global
	public sealed class VDEImportAPFRunUpCoastDownFilesController : ImportAPFRunUpCoastDownFilesController
	// ReSharper restore UnusedMember.Global
	{
		private readonly ProgressForm m_ProgressForm = new ProgressForm(false);

		public VDEImportAPFRunUpCoastDownFilesController(ConnectionController ccontroller)
			: base(ccontroller)
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;

			// Every override uses this form, created with true, whose OperationCanceled event is
			// wired to CancelOperation.
			m_ProgressForm = new ProgressForm(true);
			m_ProgressForm.OperationCanceled += ProgressForm_OperationCanceled;
		}

		#region Внутренние методы

		protected override void BeginProgress(string OperationName)
		{
			m_ProgressForm.Progress = 0;
			m_ProgressForm.Operation = "";
			m_ProgressForm.Activity = "";
			// ShowDialog blocks until the form closes. m_ConnectController must be a
			// VDEConnectionController here, or the as-cast gives null.
			m_ProgressForm.ShowDialog((m_ConnectController as VDEConnectionController).DialogOwner);
		}
		protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
		{
			if (m_ProgressForm != null)
			{
				// Clamps the level, e.g. -10 shows as 0 and 140 as 100.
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
