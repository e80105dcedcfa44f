/*
 * Routes progress from the ImportORTFilesController base into one ProgressForm. BeginProgress
 * resets the form and shows it modally, DisplayProgress updates it, and EndProgress marks it
 * closable. Cancelling in the form calls the base's CancelOperation.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;

namespace Zenledor.VDEAppControllers
{
    public sealed class VDEImportORTFilesController : ImportORTFilesController
    {
        private readonly ProgressForm m_ProgressForm = new ProgressForm(false);

        public VDEImportORTFilesController(ConnectionController ccontroller)
            : base(ccontroller)
        {
            // Sets the base culture on the constructing thread only.
            Thread.CurrentThread.CurrentCulture = base.m_AppCulture;
            Thread.CurrentThread.CurrentUICulture = base.m_AppCulture;
            // Supersedes the field initializer, so the form in use is the one built with true.
            m_ProgressForm = new ProgressForm(true);
            m_ProgressForm.OperationCanceled += new EventHandler(ProgressForm_OperationCanceled);
        }

        protected override void BeginProgress(string OperationName)
        {
            m_ProgressForm.Progress = 0;
            m_ProgressForm.Operation = "";
            m_ProgressForm.Activity = "";
            // The modal ShowDialog blocks this call until the form closes, and its owner comes
            // from the connection controller.
            m_ProgressForm.ShowDialog((m_ConnectController as VDEConnectionController).DialogOwner);
        }


        protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
        {
            if (m_ProgressForm != null)
            {
                // A level of 150 shows as 100, and -10 shows as 0.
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
                // Only allows closing; the form stays open until it is closed.
                m_ProgressForm.State = OperationStateInProgressForm.CanClose;
            }
        }
    }
}
