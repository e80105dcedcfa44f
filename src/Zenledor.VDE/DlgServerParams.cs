/*
 * Shows a memory size in an up-down control and returns the edited value as
 * SqlServerMaxMemorySize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Sets the most memory the SQL server may take, in MB, starting from the value it has.
    /// </summary>
    internal class DlgServerParams : Form
    {
        private readonly Label lblMaxMemory = new Label();
        private readonly NumericUpDown nudMaxMemory = new NumericUpDown();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();

        public DlgServerParams(uint sqlServerMaxMemorySize)
        {
            InitializeComponent();
            // Maximum is raised before Value is set because NumericUpDown rejects a value above
            // its Maximum, which defaults to 100; uint.MaxValue lets any uint that is passed in
            // fit.
            nudMaxMemory.Maximum = uint.MaxValue;
            nudMaxMemory.Value = sqlServerMaxMemorySize;
        }

        public uint SqlServerMaxMemorySize
        {
            get { return (uint)nudMaxMemory.Value; }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lblMaxMemory.Location = new Point(12, 15);
            lblMaxMemory.Size = new Size(190, 16);
            lblMaxMemory.Text = ResourceLoaderStr.GetString("DlgServerParams_lblMaxMemory");
            nudMaxMemory.Location = new Point(208, 12);
            nudMaxMemory.Size = new Size(104, 20);
            nudMaxMemory.Minimum = 0;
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
            Controls.AddRange(new Control[] { lblMaxMemory, nudMaxMemory, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceLoaderStr.GetString("DlgServerParams_Caption");
            ResumeLayout(false);
        }
    }
}
