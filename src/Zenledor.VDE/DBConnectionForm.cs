/*
 * Collects a server name, a user and a password in a fixed-size dialog: the caller passes the
 * recent servers, shows the form, and after OK reads Server, User and Password; every caption
 * comes from the string resources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks for the server to connect to (typed, or one of the servers used lately), the user and
    /// the password.
    /// </summary>
    internal class DBConnectionForm : Form
    {
        private readonly Label lblServer = new Label();
        private readonly ComboBox cboServer = new ComboBox();
        private readonly Label lblUser = new Label();
        private readonly TextBox txtUser = new TextBox();
        private readonly Label lblPassword = new Label();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();

        public DBConnectionForm(List<string> recentServers)
        {
            InitializeComponent();
            // The servers are listed in the order given; a null list throws here.
            foreach (string server in recentServers)
            {
                cboServer.Items.Add(server);
            }
        }

        public string Server
        {
            // Server and User drop surrounding spaces, while Password keeps the text exactly as
            // typed.
            get { return cboServer.Text.Trim(); }
            set { cboServer.Text = value; }
        }

        public string User
        {
            get { return txtUser.Text.Trim(); }
            set { txtUser.Text = value; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lblServer.Location = new Point(12, 15);
            lblServer.Size = new Size(90, 16);
            lblServer.Text = ResourceLoaderStr.GetString("DBConnectionForm_lblServer");
            cboServer.Location = new Point(108, 12);
            cboServer.Size = new Size(204, 21);
            lblUser.Location = new Point(12, 44);
            lblUser.Size = new Size(90, 16);
            lblUser.Text = ResourceLoaderStr.GetString("DBConnectionForm_lblUser");
            txtUser.Location = new Point(108, 41);
            txtUser.Size = new Size(204, 20);
            lblPassword.Location = new Point(12, 73);
            lblPassword.Size = new Size(90, 16);
            lblPassword.Text = ResourceLoaderStr.GetString("DBConnectionForm_lblPassword");
            txtPassword.Location = new Point(108, 70);
            txtPassword.Size = new Size(204, 20);
            txtPassword.UseSystemPasswordChar = true;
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
            Controls.AddRange(new Control[] { lblServer, cboServer, lblUser, txtUser, lblPassword, txtPassword, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = ResourceLoaderStr.GetString("DBConnectionForm_Caption");
            ResumeLayout(false);
        }
    }
}
