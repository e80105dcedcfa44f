/*
 * Collects either a new password typed twice or a choice of no local password. UpdateState runs at
 * construction and on every change of the check box or either text box. It enables the text boxes
 * only for a local password, and enables OK only when the two texts match or no local password is
 * chosen. Callers read Password and IsNoLocalPassword after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks for a user's new password (typed twice), or for an external password. OK is available
    /// with either an external password or two equal passwords.
    /// </summary>
    internal class DlgChangePassword : Form
    {
        private readonly CheckBox chkNoLocalPassword = new CheckBox();
        private readonly Label lblPassword = new Label();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Label lblConfirm = new Label();
        private readonly TextBox txtConfirm = new TextBox();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();

        public DlgChangePassword(string title, bool isNoLocalPassword)
        {
            InitializeComponent();
            Text = title;
            chkNoLocalPassword.Checked = isNoLocalPassword;
            // Setting Checked fires CheckedChanged only when the value actually changes, so with
            // false nothing would run; this call sets the initial state either way.
            UpdateState(this, EventArgs.Empty);
        }

        /// <summary>The password typed; empty for an external password.</summary>
        public string Password
        {
            get { return chkNoLocalPassword.Checked ? "" : txtPassword.Text; }
        }

        public bool IsNoLocalPassword
        {
            get { return chkNoLocalPassword.Checked; }
        }

        private void UpdateState(object sender, EventArgs e)
        {
            bool local = !chkNoLocalPassword.Checked;
            txtPassword.Enabled = local;
            txtConfirm.Enabled = local;
            butOk.Enabled = !local || txtPassword.Text == txtConfirm.Text;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            chkNoLocalPassword.Location = new Point(12, 12);
            chkNoLocalPassword.Size = new Size(300, 20);
            chkNoLocalPassword.Text = ResourceLoaderStr.GetString("DlgAddUser_chkNoLocalPassword");
            chkNoLocalPassword.CheckedChanged += UpdateState;
            lblPassword.Location = new Point(12, 43);
            lblPassword.Size = new Size(110, 16);
            lblPassword.Text = ResourceLoaderStr.GetString("DlgAddUser_lblPassword");
            txtPassword.Location = new Point(128, 40);
            txtPassword.Size = new Size(184, 20);
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.TextChanged += UpdateState;
            lblConfirm.Location = new Point(12, 72);
            lblConfirm.Size = new Size(110, 16);
            lblConfirm.Text = ResourceLoaderStr.GetString("DlgAddUser_lblConfirm");
            txtConfirm.Location = new Point(128, 69);
            txtConfirm.Size = new Size(184, 20);
            txtConfirm.UseSystemPasswordChar = true;
            txtConfirm.TextChanged += UpdateState;
            butOk.DialogResult = DialogResult.OK;
            butOk.Location = new Point(156, 104);
            butOk.Size = new Size(75, 23);
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(237, 104);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
            AcceptButton = butOk;
            CancelButton = butCancel;
            ClientSize = new Size(324, 139);
            Controls.AddRange(new Control[] { chkNoLocalPassword, lblPassword, txtPassword, lblConfirm, txtConfirm, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
