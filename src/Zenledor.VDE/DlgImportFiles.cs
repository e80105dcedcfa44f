/*
 * Lists the given files by name, all checked, along with three check boxes for the kinds of data,
 * also all checked at start. Every change to a file check or a kind check reruns UpdateOkState, so
 * OK is enabled only while at least one file and one kind are checked. After the dialog closes,
 * FileNames maps the checked rows back to full paths, and the three Import properties report the
 * kind choices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Shows the files dropped on the tree and asks which of them, and which kinds of data in
    /// them (inspections, trends, diagnostic reports), are to be imported. OK is available while
    /// at least one file and one kind are chosen.
    /// </summary>
    internal class DlgImportFiles : Form
    {
        private readonly CheckedListBox lstFiles = new CheckedListBox();
        private readonly CheckBox chkInspections = new CheckBox();
        private readonly CheckBox chkTrends = new CheckBox();
        private readonly CheckBox chkDiagReports = new CheckBox();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();
        private readonly string[] m_FileNames;

        public DlgImportFiles(string[] fileNames)
        {
            m_FileNames = fileNames;
            InitializeComponent();
            // Items are added in the array's order and never reordered, so row i of the list
            // always stands for m_FileNames[i]; FileNames depends on this.
            foreach (string fileName in fileNames)
            {
                lstFiles.Items.Add(Path.GetFileName(fileName), true);
            }
            chkInspections.Checked = true;
            chkTrends.Checked = true;
            chkDiagReports.Checked = true;
            UpdateOkState();
        }

        /// <summary>The full names of the files chosen, in the order dropped.</summary>
        public List<string> FileNames
        {
            get
            {
                List<string> result = new List<string>();
                for (int i = 0; i < m_FileNames.Length; i++)
                {
                    if (lstFiles.GetItemChecked(i))
                        result.Add(m_FileNames[i]);
                }
                return result;
            }
        }

        public bool ImportInspections
        {
            get { return chkInspections.Checked; }
        }

        public bool ImportTrends
        {
            get { return chkTrends.Checked; }
        }

        public bool ImportDiagReports
        {
            get { return chkDiagReports.Checked; }
        }

        private void UpdateOkState()
        {
            // With an empty file array no row can be checked, so OK stays disabled.
            butOk.Enabled = lstFiles.CheckedItems.Count > 0 &&
                (chkInspections.Checked || chkTrends.Checked || chkDiagReports.Checked);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lstFiles.Location = new Point(12, 12);
            lstFiles.Size = new Size(300, 140);
            lstFiles.IntegralHeight = false;
            lstFiles.CheckOnClick = true;
            // ItemCheck comes before the item's state changes, so OK is updated once it has.
            lstFiles.ItemCheck += delegate { BeginInvoke(new MethodInvoker(UpdateOkState)); };
            chkInspections.Location = new Point(12, 160);
            chkInspections.Size = new Size(300, 20);
            chkInspections.Text = ResourceLoaderStr.GetString("DlgImportFiles_chkInspections");
            chkInspections.CheckedChanged += delegate { UpdateOkState(); };
            chkTrends.Location = new Point(12, 184);
            chkTrends.Size = new Size(300, 20);
            chkTrends.Text = ResourceLoaderStr.GetString("DlgImportFiles_chkTrends");
            chkTrends.CheckedChanged += delegate { UpdateOkState(); };
            chkDiagReports.Location = new Point(12, 208);
            chkDiagReports.Size = new Size(300, 20);
            chkDiagReports.Text = ResourceLoaderStr.GetString("DlgImportFiles_chkDiagReports");
            chkDiagReports.CheckedChanged += delegate { UpdateOkState(); };
            butOk.DialogResult = DialogResult.OK;
            butOk.Location = new Point(156, 240);
            butOk.Size = new Size(75, 23);
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(237, 240);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
            AcceptButton = butOk;
            CancelButton = butCancel;
            ClientSize = new Size(324, 275);
            Controls.AddRange(new Control[] { lstFiles, chkInspections, chkTrends, chkDiagReports, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceLoaderStr.GetString("DlgImportFiles_Caption");
            ResumeLayout(false);
        }
    }
}
