/*
 * Overrides the begin, display and end progress hooks of ExportImportDBStructController, and all
 * three drive the single ProgressForm created in the constructor. The installed culture is read
 * once in the static constructor and applied to the constructing thread. BeginProgress resets the
 * form and shows it modally over the connection controller's dialog owner. DisplayProgress updates
 * the form's fields, and EndProgress marks it as closable.
 */
using System;
using System.Globalization;
using Zenledor.ASTDMessages;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDBConfigController
{
    public class VDEExportImportDBStructController : ExportImportDBStructController
    {
        private readonly ProgressForm m_ProgressForm;
        private static readonly CultureInfo m_AppCulture;
        static VDEExportImportDBStructController()
        {
            m_AppCulture = CommonLocaleInfo.GetVdeInstalledCulture();
        }
        
        public VDEExportImportDBStructController(ConnectionController ccontroller)
            : base(ccontroller)
        {
            // The culture is set before the form is built so the form's text follows the installed
            // culture. This affects only the thread that creates the controller.
            System.Threading.Thread.CurrentThread.CurrentCulture = m_AppCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = m_AppCulture;

            m_ProgressForm = new ProgressForm(false);
        }

        #region implements ExportImportDBStructController

        protected override void BeginProgress(string OperationName)
        {
            this.m_ProgressForm.Progress = 0;
            this.m_ProgressForm.Operation = "";
            this.m_ProgressForm.Activity = "";
            
            // The connection controller must be a VDEConnectionController. Otherwise the as cast
            // yields null, and reading DialogOwner throws.
            this.m_ProgressForm.ShowDialog((this.m_ConnectController as VDEConnectionController).DialogOwner);
        }

        protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
        {
            if (this.m_ProgressForm != null)
            {
                // Keeps the value within 0 to 100, so 130 shows as 100 and -5 shows as 0.
                this.m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
                this.m_ProgressForm.Activity = currActivity;
                this.m_ProgressForm.Operation = operationName;
            }
        }

        protected override void EndProgress()
        {
            if (this.m_ProgressForm != null)
            {
                // Only lets the user close the form; this code does not close it.
                this.m_ProgressForm.State = OperationStateInProgressForm.CanClose;
            }
        }

        #endregion
    }
}
