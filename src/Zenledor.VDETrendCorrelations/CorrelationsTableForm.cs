/*
 * Builds a read-only grid with single-cell selection, docks it in the base form's panelGrid, and
 * hands it to the base class through the Dgv override, so the base class's code works on this
 * grid. Derived dialogs pass a correlation type and a resource key. The key becomes the form's
 * Name and is used to look up the title text. Grid and form properties are set while layout is
 * suspended.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDETrendCorrelations
{
    /// <summary>
    /// Floating window with the table of correlations (dgvCorrelations), filled by
    /// TrendCorrelations: column 0 holds the parameter names, the other columns the coefficients.
    /// Its name gives the window's title text (name + "Text").
    /// </summary>
    internal abstract class CorrelationsTableForm : BaseForm
    {
        public DataGridView dgvCorrelations;

        protected CorrelationsTableForm(MachineNode machineNode, CorrType corrType, RefTableUnits units,
                                  DateTime from, DateTime to, string name)
            : base(machineNode, corrType, units, from, to)
        {
            // BeginInit and SuspendLayout are paired with EndInit and ResumeLayout below, so the
            // properties are applied in one batch.
            dgvCorrelations = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(dgvCorrelations)).BeginInit();
            SuspendLayout();

            dgvCorrelations.AllowUserToAddRows = false;
            dgvCorrelations.AllowUserToDeleteRows = false;
            dgvCorrelations.AllowUserToResizeRows = false;
            dgvCorrelations.BackgroundColor = SystemColors.Control;
            dgvCorrelations.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            dgvCorrelations.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvCorrelations.Dock = DockStyle.Fill;
            dgvCorrelations.MultiSelect = false;
            dgvCorrelations.Name = "dgvCorrelations";
            dgvCorrelations.ReadOnly = true;
            dgvCorrelations.RowHeadersVisible = false;
            dgvCorrelations.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvCorrelations.TabIndex = 0;
            // panelGrid belongs to the base form and already exists here, because the base
            // constructor runs first.
            panelGrid.Controls.Add(dgvCorrelations);

            // Both Enter and Esc go to the single close button.
            AcceptButton = butClose;
            CancelButton = butClose;
            ClientSize = new Size(592, 366);
            MaximizeBox = false;
            MinimumSize = new Size(400, 300);
            Name = name;
            ShowIcon = false;
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(dgvCorrelations)).EndInit();
            // Passing false resumes layout without forcing an immediate layout pass.
            ResumeLayout(false);

            // Text is set after layout resumes. For example, DlgR2RCorrelations looks up the
            // resource key "DlgR2RCorrelationsText".
            Text = ResourceLoaderStr.GetString(name + "Text");
            butClose.Text = ResourceLoaderStr.GetString("butCloseText");
        }

        /// <summary>
        /// The base class reaches the grid only through this property.
        /// </summary>
        protected override DataGridView Dgv
        {
            get { return dgvCorrelations; }
        }
    }
}
