/*
 * Connects the facade's import controller to a Windows Forms progress dialog. A single modal
 * ProgressForm is created in the constructor. The BeginProgress, DisplayProgress and EndProgress
 * overrides reset, update and finish that form. A cancel on the form is passed back to the base
 * class's CancelOperation.
 */
using System;
using VDEFacade = Zenledor.VDEFacade;
using VDEConnectivity = Zenledor.VDEConnectivity;
using ASTDMessages = Zenledor.ASTDMessages;

using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace Zenledor.VDEAppControllers
{
    public sealed class VDEImportASTD2BBFileController : VDEFacade.ImportASTD2BBFileController
    {
        readonly ASTDMessages.ProgressForm m_ProgressForm ;
        private EventWaitHandle m_CancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        public VDEImportASTD2BBFileController(VDEFacade.ConnectionController ccontroller) : base(ccontroller)
        {
            // Thread culture should work here!!!
            // this way operations with Global controllers can produce language specific error messages...
            System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;
            m_ProgressForm = new ASTDMessages.ProgressForm(/*modal*/true);
            m_ProgressForm.OperationCanceled += new EventHandler(ProgressForm_OperationCanceled);
        }

        protected override void BeginProgress(string OperationName)
        {
            m_ProgressForm.Progress = 0;
            m_ProgressForm.Operation = "";
            m_ProgressForm.Activity = "";
            // ShowDialog blocks this thread until the form closes. The owner comes from the
            // connection controller, which must be a VDEConnectionController; otherwise the
            // as-cast yields null and this line throws.
            m_ProgressForm.ShowDialog( (m_ConnectController as VDEConnectionController).DialogOwner); 
        }

        protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
        {
            if (m_ProgressForm != null)
            {
               // Clamps the level to 0..100, e.g. -5 shows 0 and 130 shows 100.
               m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
               m_ProgressForm.Activity = currActivity;
               m_ProgressForm.Operation = operationName;
            }
        }

        protected override void EndProgress()
        {
            if (m_ProgressForm != null) 
            {	
               // Marks the form as closable rather than closing it here.
               m_ProgressForm.State = ASTDMessages.OperationStateInProgressForm.CanClose;
            }
        }

        private void ProgressForm_OperationCanceled(object sender, EventArgs e)
        {
            CancelOperation();
        }
    }
}
