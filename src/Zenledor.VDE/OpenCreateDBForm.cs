using System;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDE
{
    /// <summary>
    /// Chooses the database to open, or names a new one, among the databases of the server the
    /// client is connected to. Opening and creating are left to DBController, which reports its
    /// own errors.
    /// </summary>
    internal class OpenCreateDBForm : Form
    {
        private readonly bool m_Create;
        private readonly string[] m_DBList;

        private readonly Label lblDatabases = new Label();
        private readonly ListBox lstDatabases = new ListBox();
        private readonly Label lblName = new Label();
        private readonly TextBox txtName = new TextBox();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();

        private OpenCreateDBForm(bool create, string[] dbList)
        {
            m_Create = create;
            m_DBList = dbList;
            InitializeComponent();
            foreach (string dbName in dbList)
            {
                lstDatabases.Items.Add(dbName);
            }
            lblName.Visible = create;
            txtName.Visible = create;
            lstDatabases.Enabled = !create;
            UpdateOkState();
        }

        /// <summary>
        /// The name chosen (open) or typed, trimmed (create).
        /// </summary>
        private string DatabaseName
        {
            get
            {
                if (m_Create)
                    return txtName.Text.Trim();
                return lstDatabases.SelectedItem as string;
            }
        }

        /// <summary>
        /// OK is available for a database chosen from the list, or for a new name that is not
        /// empty and names no database of the server (ignoring case).
        /// </summary>
        private void UpdateOkState()
        {
            string name = DatabaseName;
            bool ok = !string.IsNullOrEmpty(name);
            if (ok && m_Create)
            {
                foreach (string dbName in m_DBList)
                {
                    if (string.Compare(dbName, name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ok = false;
                        break;
                    }
                }
            }
            butOk.Enabled = ok;
        }

        /// <summary>
        /// Opens the database chosen; false when the list cannot be had, the dialog is cancelled
        /// or the database does not open.
        /// </summary>
        public static bool ShowOpenDBDialog(DBController dbController)
        {
            string dbName = ShowDialog(dbController, false);
            if (dbName == null)
                return false;
            return dbController.TryOpenDatabase(dbName);
        }

        /// <summary>
        /// Creates a database under the name typed, in the unit system given; false when the list
        /// cannot be had, the dialog is cancelled or the database is not created.
        /// </summary>
        public static bool ShowCreateDBDialog(DBController dbController, CalcNotations calcNotation)
        {
            string dbName = ShowDialog(dbController, true);
            if (dbName == null)
                return false;
            return dbController.TryCreateDatabase(dbName, calcNotation);
        }

        private static string ShowDialog(DBController dbController, bool create)
        {
            string[] dbList;
            try
            {
                dbList = dbController.ConnectionController.DBList();
            }
            catch (VDException e)
            {
                MainForm.TreatVDException(e);
                return null;
            }

            using (OpenCreateDBForm dlg = new OpenCreateDBForm(create, dbList))
            {
                if (dlg.ShowDialog(MainForm.TheForm) != DialogResult.OK)
                    return null;
                return dlg.DatabaseName;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lblDatabases.Location = new Point(12, 9);
            lblDatabases.Size = new Size(300, 16);
            lblDatabases.Text = ResourceLoaderStr.GetString("OpenCreateDBForm_lblDatabases");
            lstDatabases.Location = new Point(12, 28);
            lstDatabases.Size = new Size(300, 160);
            lstDatabases.IntegralHeight = false;
            lstDatabases.SelectedIndexChanged += delegate { UpdateOkState(); };
            lstDatabases.DoubleClick += delegate
            {
                if (butOk.Enabled)
                    DialogResult = DialogResult.OK;
            };
            lblName.Location = new Point(12, 196);
            lblName.Size = new Size(300, 16);
            lblName.Text = ResourceLoaderStr.GetString("OpenCreateDBForm_lblName");
            txtName.Location = new Point(12, 215);
            txtName.Size = new Size(300, 20);
            txtName.TextChanged += delegate { UpdateOkState(); };
            butOk.DialogResult = DialogResult.OK;
            butOk.Location = new Point(156, 246);
            butOk.Size = new Size(75, 23);
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(237, 246);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
            AcceptButton = butOk;
            CancelButton = butCancel;
            ClientSize = new Size(324, 281);
            Controls.AddRange(new Control[] { lblDatabases, lstDatabases, lblName, txtName, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceLoaderStr.GetString(m_Create ? "OpenCreateDBForm_CreateCaption" : "OpenCreateDBForm_OpenCaption");
            ResumeLayout(false);
        }
    }
}
