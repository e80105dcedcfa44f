/*
 * Gives ImportBumpTestFilesController a modal ProgressForm: the three progress overrides open,
 * update and release the dialog, and the form's cancel event calls the inherited CancelOperation.
 */
using System;
using System.Windows.Forms;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
	// ReSharper disable UnusedMember.Global
	public sealed class VDEImportBumpTestFilesController : ImportBumpTestFilesController
	// ReSharper restore UnusedMember.Global
	{
		private readonly ProgressForm m_ProgressForm = new ProgressForm(false);

		public VDEImportBumpTestFilesController(ConnectionController ccontroller)
			: base(ccontroller)
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;

			// This form, created with true and hooked to OperationCanceled, is the one every
			// override works on.
			m_ProgressForm = new ProgressForm(true);
			m_ProgressForm.OperationCanceled += ProgressForm_OperationCanceled;
		}

		#region Внутренние методы

		protected override void BeginProgress(string OperationName)
		{
			m_ProgressForm.Progress = 0;
			m_ProgressForm.Operation = "";
			m_ProgressForm.Activity = "";
			// Blocks the calling thread while the dialog is open. The connection controller has to
			// be a VDEConnectionController, or the as-cast yields null.
			m_ProgressForm.ShowDialog((m_ConnectController as VDEConnectionController).DialogOwner);
		}
		protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
		{
			if (m_ProgressForm != null)
			{
				// Clamps the level into 0..100, e.g. 105 shows as 100.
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
