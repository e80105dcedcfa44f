/*
 * Modal dialog that asks for a name and a comment and keeps its OK button disabled while the
 * trimmed name is blank or matches one of a set of excluded names, ignoring case. The static Show
 * builds the dialog, fills its fields, stores the exclusion list and warning text, runs the name
 * check once, then shows it. Only an OK result writes the trimmed name and comment back to the
 * caller.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Zenledor.VDE
{
    internal partial class DlgQueryNameWithComment : Form
    {
        // * ---------------------------------------------------------------------------------
        protected IEnumerable<string> m_ExceptNames;
        protected string m_WarningMessage;

        // * ---------------------------------------------------------------------------------
        #region MFC-emu

        protected DlgQueryNameWithComment()
        {
            // Designer setup must come first; the localized texts then replace the designer's
            // literal captions.
            InitializeComponent();

            this.butOk.Text = ResourceLoaderStr.GetString("butOKText");
            this.butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
            this.lblComment.Text = ResourceLoaderStr.GetString("CommentText") + ":";
        }

        #endregion

        // * ---------------------------------------------------------------------------------
        protected void txtName_TextChanged(object sender, EventArgs e)
        {
            string objName = txtName.Text.Trim();
            // A blank or whitespace-only name disables OK without showing a warning.
            if(objName == "")
            {
                this.errorProvider.SetError(txtName, "");

                this.butOk.Enabled = false;

                return;
            }
            
            if(m_ExceptNames != null)
            {
                foreach(string strOldName in m_ExceptNames)
                {
                    // The trimmed input is compared with each excluded name after lowering both,
                    // so "Pump " and "pump" clash.
                    if(objName.ToLower() == strOldName.ToLower())
                    {
                        this.butOk.Enabled = false;

                        errorProvider.SetError(txtName, m_WarningMessage);
                        ToolTipEx.ShowToolTip(toolTip, txtName, m_WarningMessage);

                        return;
                    }
                }
            }
            
            this.butOk.Enabled = true;

            errorProvider.SetError(txtName, "");
            ToolTipEx.ShowToolTip(toolTip, txtName, "");
        }

        // * ---------------------------------------------------------------------------------
        public static DialogResult Show(
                                IWin32Window owner,
                                string title, 
                                string hint,
                                IEnumerable<string> exceptNames,
                                string objectTypeStub,
                                ref string objectName,
                                out string comment)
        {
            // * ---------------
            comment = "";

            // * ---------------
            DlgQueryNameWithComment dlg = new DlgQueryNameWithComment();

            dlg.Text = title;
            dlg.lblName.Text = hint;
            dlg.txtName.Text = objectName;
            dlg.txtName.SelectAll();
            dlg.txtComment.Text = "";
            
            // Setting txtName.Text above can raise TextChanged before the exclusion list and
            // warning exist, so the handler is run again explicitly once both are set.
            dlg.m_ExceptNames = exceptNames;
            // With no type stub the generic warning is used; otherwise the stub is formatted into
            // the type-specific message.
            if(String.IsNullOrEmpty(objectTypeStub))
            {
                dlg.m_WarningMessage = ResourceLoaderStr.GetString("DlgQueryNameWarnNameExists");
            }
            else
            {
                dlg.m_WarningMessage = 
                    string.Format(ResourceLoaderStr.GetString("DlgQueryNameWarnNameExistsFmt"), objectTypeStub);
            }

            // * ---------------
            dlg.txtName_TextChanged(dlg, EventArgs.Empty);

            // * ---------------
            DialogResult res = dlg.ShowDialog(owner);
            // On Cancel or close, objectName keeps the caller's value and comment stays empty.
            if(res == DialogResult.OK)
            {
                objectName = dlg.txtName.Text.Trim();
                comment = dlg.txtComment.Text.Trim();
            }

            // * ---------------
            return res;
        }
    }
}
