/*
 * Edits one user entry: the constructor sets the title, name and password kind, then runs
 * UpdateState once so the controls match before the form shows; after that every text or check
 * change reruns it, and the caller reads UserName, Password and IsNoLocalPassword after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks for a user's name and password (typed twice), or for an external password. OK is
    /// available for a name that is not empty with either an external password or two equal
    /// passwords.
    /// </summary>
    internal class DlgAddUser : Form
    {
        private readonly Label lblUserName = new Label();
        private readonly TextBox txtUserName = new TextBox();
        private readonly CheckBox chkNoLocalPassword = new CheckBox();
        private readonly Label lblPassword = new Label();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Label lblConfirm = new Label();
        private readonly TextBox txtConfirm = new TextBox();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();

        public DlgAddUser(string title, string userName, bool isNoLocalPassword)
        {
            InitializeComponent();
            Text = title;
            txtUserName.Text = userName;
            chkNoLocalPassword.Checked = isNoLocalPassword;
            UpdateState(this, EventArgs.Empty);
        }

        public string UserName
        {
            get { return txtUserName.Text.Trim(); }
        }

        /// <summary>The password typed; empty for an external password.</summary>
        public string Password
        {
            // The password boxes keep their text while the check is set, so the check is read
            // first.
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
            // UserName is trimmed, so a name of spaces only keeps OK disabled; two empty passwords
            // count as equal, so an empty local password is accepted.
            butOk.Enabled = UserName.Length != 0 && (!local || txtPassword.Text == txtConfirm.Text);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lblUserName.Location = new Point(12, 15);
            lblUserName.Size = new Size(110, 16);
            lblUserName.Text = ResourceLoaderStr.GetString("DlgAddUser_lblUserName");
            txtUserName.Location = new Point(128, 12);
            txtUserName.Size = new Size(184, 20);
            txtUserName.TextChanged += UpdateState;
            chkNoLocalPassword.Location = new Point(12, 40);
            chkNoLocalPassword.Size = new Size(300, 20);
            chkNoLocalPassword.Text = ResourceLoaderStr.GetString("DlgAddUser_chkNoLocalPassword");
            chkNoLocalPassword.CheckedChanged += UpdateState;
            lblPassword.Location = new Point(12, 71);
            lblPassword.Size = new Size(110, 16);
            lblPassword.Text = ResourceLoaderStr.GetString("DlgAddUser_lblPassword");
            txtPassword.Location = new Point(128, 68);
            txtPassword.Size = new Size(184, 20);
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.TextChanged += UpdateState;
            lblConfirm.Location = new Point(12, 100);
            lblConfirm.Size = new Size(110, 16);
            lblConfirm.Text = ResourceLoaderStr.GetString("DlgAddUser_lblConfirm");
            txtConfirm.Location = new Point(128, 97);
            txtConfirm.Size = new Size(184, 20);
            txtConfirm.UseSystemPasswordChar = true;
            txtConfirm.TextChanged += UpdateState;
            butOk.DialogResult = DialogResult.OK;
            butOk.Location = new Point(156, 132);
            butOk.Size = new Size(75, 23);
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(237, 132);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
            AcceptButton = butOk;
            CancelButton = butCancel;
            ClientSize = new Size(324, 167);
            Controls.AddRange(new Control[] { lblUserName, txtUserName, chkNoLocalPassword, lblPassword, txtPassword, lblConfirm, txtConfirm, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
