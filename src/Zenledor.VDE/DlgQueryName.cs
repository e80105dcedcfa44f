/*
 * Prompts for a name and validates it as it is typed. txtName_TextChanged trims the text and
 * disables OK when it is empty. When the text matches an excluded name, ignoring case, it disables
 * OK and shows an error icon and tooltip; otherwise it enables OK and clears both. Show is the
 * only way to create the dialog: it fills in the caption, hint, excluded names and warning, seeds
 * the text box and runs the check once. It copies the trimmed name back through the ref argument
 * only on OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks for the name of a new or renamed object. OK is available for a name that is not empty
    /// and not one of the names given (compared trimmed and ignoring case); a name in use is
    /// marked with a warning.
    /// </summary>
    internal class DlgQueryName : Form
    {
        private readonly Label lblName = new Label();
        private readonly TextBox txtName = new TextBox();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();
        private readonly ToolTip toolTip = new ToolTip();
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        private IEnumerable<string> m_ExceptNames;
        private string m_WarningMessage;

        private DlgQueryName()
        {
            InitializeComponent();
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Example: with excluded names {"Pump A"}, typing " pump a " trims to "pump a", which
            // lowercases to the same text, so OK is disabled and the warning is shown.
            string objName = txtName.Text.Trim();
            if (objName == "")
            {
                errorProvider.SetError(txtName, "");
                butOk.Enabled = false;
                return;
            }

            // A null list of excluded names means any non-empty name is accepted.
            if (m_ExceptNames != null)
            {
                foreach (string strOldName in m_ExceptNames)
                {
                    if (objName.ToLower() == strOldName.ToLower())
                    {
                        butOk.Enabled = false;
                        errorProvider.SetError(txtName, m_WarningMessage);
                        ToolTipEx.ShowToolTip(toolTip, txtName, m_WarningMessage);
                        return;
                    }
                }
            }

            butOk.Enabled = true;
            errorProvider.SetError(txtName, "");
            ToolTipEx.ShowToolTip(toolTip, txtName, "");
        }

        /// <summary>
        /// On OK objectName becomes the name typed (trimmed); on Cancel it keeps the caller's
        /// value.
        /// </summary>
        public static DialogResult Show(
                                IWin32Window owner,
                                string title,
                                string hint,
                                IEnumerable<string> exceptNames,
                                string objectTypeStub,
                                ref string objectName)
        {
            using (DlgQueryName dlg = new DlgQueryName())
            {
                dlg.Text = title;
                dlg.lblName.Text = hint;
                // The excluded names and the warning are set before the text box is filled,
                // because filling it can fire TextChanged, which reads them.
                dlg.m_ExceptNames = exceptNames;
                if (String.IsNullOrEmpty(objectTypeStub))
                {
                    dlg.m_WarningMessage = ResourceLoaderStr.GetString("DlgQueryNameWarnNameExists");
                }
                else
                {
                    dlg.m_WarningMessage =
                        string.Format(ResourceLoaderStr.GetString("DlgQueryNameWarnNameExistsFmt"), objectTypeStub);
                }
                dlg.txtName.Text = objectName;
                dlg.txtName.SelectAll();
                // Assigning Text raises TextChanged only when the text differs from the current
                // empty text, so for a null or empty objectName the check is run here to set OK's
                // initial state.
                dlg.txtName_TextChanged(dlg, EventArgs.Empty);

                DialogResult res = dlg.ShowDialog(owner);
                if (res == DialogResult.OK)
                {
                    objectName = dlg.txtName.Text.Trim();
                }
                return res;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lblName.AutoSize = true;
            lblName.Location = new Point(19, 9);
            txtName.Location = new Point(22, 25);
            txtName.Size = new Size(295, 20);
            txtName.TextChanged += txtName_TextChanged;
            butOk.DialogResult = DialogResult.OK;
            butOk.Location = new Point(161, 56);
            butOk.Size = new Size(75, 23);
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(242, 56);
            butCancel.Size = new Size(75, 23);
            errorProvider.ContainerControl = this;
            AcceptButton = butOk;
            CancelButton = butCancel;
            ClientSize = new Size(337, 91);
            Controls.AddRange(new Control[] { lblName, txtName, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
