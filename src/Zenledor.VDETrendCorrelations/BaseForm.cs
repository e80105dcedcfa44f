using System;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDETrendCorrelations
{
    /// <summary>
    /// Common frame of the floating correlation windows: the grid area (panelGrid, filled by the
    /// derived window), and below it the Report button, which shows the correlation report of the
    /// grids (CorrRepForm), and the Close button.
    /// </summary>
    internal class BaseForm : Form
    {
        private readonly MachineNode m_MachineNode;
        private readonly CorrType m_CorrType;
        private readonly RefTableUnits m_Units;
        private readonly DateTime m_From;
        private readonly DateTime m_To;

        protected Panel panelGrid;
        protected Button butClose;
        protected Button butReport;
        private Panel panButtons;

        public BaseForm(MachineNode machineNode, CorrType corrType, RefTableUnits units,
                        DateTime from, DateTime to)
        {
            m_MachineNode = machineNode;
            m_CorrType = corrType;
            m_Units = units;
            m_From = from;
            m_To = to;

            panelGrid = new Panel();
            panButtons = new Panel();
            butReport = new Button();
            butClose = new Button();
            SuspendLayout();

            panelGrid.Dock = DockStyle.Fill;
            panelGrid.Name = "panelGrid";
            panelGrid.TabIndex = 0;

            panButtons.Dock = DockStyle.Bottom;
            panButtons.Height = 40;
            panButtons.Name = "panButtons";
            panButtons.TabIndex = 1;

            butReport.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            butReport.Location = new Point(9, 9);
            butReport.Size = new Size(90, 23);
            butReport.Name = "butReport";
            butReport.TabIndex = 0;
            butReport.Text = ResourceLoaderStr.GetString("butReportText");
            butReport.Click += new EventHandler(butReport_Click);

            butClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            butClose.Location = new Point(panButtons.Width - 84, 9);
            butClose.Size = new Size(75, 23);
            butClose.Name = "butClose";
            butClose.TabIndex = 1;
            butClose.Click += new EventHandler(butClose_Click);

            panButtons.Controls.Add(butReport);
            panButtons.Controls.Add(butClose);
            Controls.Add(panelGrid);
            Controls.Add(panButtons);
            ResumeLayout(false);
        }

        /// <summary>
        /// The grid of correlations.
        /// </summary>
        protected virtual DataGridView Dgv
        {
            get { return null; }
        }

        /// <summary>
        /// The grid of fixed parameters; null for windows without fixations.
        /// </summary>
        protected virtual DataGridView DgvFix
        {
            get { return null; }
        }

        /// <summary>
        /// Number of trend slices that satisfy every fixation.
        /// </summary>
        protected virtual Int32 FixedCount
        {
            get { return 0; }
        }

        private void butReport_Click(object sender, EventArgs e)
        {
            using (CorrRepForm form = new CorrRepForm(m_MachineNode, Dgv, DgvFix, m_CorrType, FixedCount, m_Units, m_From, m_To))
            {
                form.ShowDialog(this);
            }
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
