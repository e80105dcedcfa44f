/*
 * Lets the user pick a copy count between 1 and a given maximum; DuplicatesCount returns the
 * chosen value as a whole number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks how many copies of a point to make: from 1 up to the number given (the points the
    /// element may still take).
    /// </summary>
    internal class DlgDuplicateElementPoint : Form
    {
        private readonly Label lblCount = new Label();
        private readonly NumericUpDown nudCount = new NumericUpDown();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();

        public DlgDuplicateElementPoint(int maxDuplicatesCount)
        {
            InitializeComponent();
            nudCount.Minimum = 1;
            // Math.Max keeps Maximum at least equal to Minimum. For a maximum of 0 the range
            // becomes 1 to 1, and OK stays disabled below.
            nudCount.Maximum = Math.Max(1, maxDuplicatesCount);
            nudCount.Value = 1;
            butOk.Enabled = maxDuplicatesCount >= 1;
        }

        public int DuplicatesCount
        {
            get { return (int)nudCount.Value; }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lblCount.Location = new Point(12, 15);
            lblCount.Size = new Size(190, 16);
            lblCount.Text = ResourceLoaderStr.GetString("DlgDuplicateElementPoint_lblCount");
            nudCount.Location = new Point(208, 12);
            nudCount.Size = new Size(104, 20);
            butOk.DialogResult = DialogResult.OK;
            butOk.Location = new Point(156, 46);
            butOk.Size = new Size(75, 23);
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(237, 46);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");
            AcceptButton = butOk;
            CancelButton = butCancel;
            ClientSize = new Size(324, 81);
            Controls.AddRange(new Control[] { lblCount, nudCount, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceLoaderStr.GetString("DlgDuplicateElementPoint_Caption");
            ResumeLayout(false);
        }
    }
}
