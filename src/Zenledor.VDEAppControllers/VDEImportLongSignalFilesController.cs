/*
 * Connects the ImportLongSignalFilesController base to one ProgressForm. BeginProgress resets the
 * form and shows it modally, DisplayProgress updates it, and EndProgress marks it closable. A
 * cancel from the form is passed to the base's CancelOperation.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
    public sealed class VDEImportLongSignalFilesController : ImportLongSignalFilesController
    {
        private readonly ProgressForm m_ProgressForm = new ProgressForm(false);

        public VDEImportLongSignalFilesController(ConnectionController ccontroller)
            : base(ccontroller)
        {
            // Only the thread that constructs the controller gets the base culture.
            Thread.CurrentThread.CurrentCulture = base.m_AppCulture;
            Thread.CurrentThread.CurrentUICulture = base.m_AppCulture;
            // Replaces the field initializer's instance, so the form in use is the one created
            // with true.
            m_ProgressForm = new ProgressForm(true);
            m_ProgressForm.OperationCanceled += new EventHandler(ProgressForm_OperationCanceled);
        }

        protected override void BeginProgress(string OperationName)
        {
            m_ProgressForm.Progress = 0;
            m_ProgressForm.Operation = "";
            m_ProgressForm.Activity = "";
            // ShowDialog is modal, so this call blocks its thread until the form closes.
            m_ProgressForm.ShowDialog((m_ConnectController as VDEConnectionController).DialogOwner);
        }


        protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
        {
            if (m_ProgressForm != null)
            {
                // Clamps to 0–100: 130 shows as 100, and -5 shows as 0.
                m_ProgressForm.Progress = Math.Min(100,Math.Max(0,progressLevel));
                m_ProgressForm.Activity = currActivity;
                m_ProgressForm.Operation = operationName;
            }
        }

        private void ProgressForm_OperationCanceled(object sender,EventArgs e)
        {
            base.CancelOperation();
        }

        protected override void EndProgress()
        {
            if (m_ProgressForm != null)
            {
                // Marks the form closable but does not close it.
                m_ProgressForm.State = OperationStateInProgressForm.CanClose;
            }
        }
    }
}
