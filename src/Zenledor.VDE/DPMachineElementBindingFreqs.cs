/*
 * Shows one grid row per rotation of a machine model element's model and lets the user bind each
 * rotation to a tachometer channel through a right-click menu. LoadDataFrom builds the rows and
 * places each rotation at row index Number - 1. It then fills the context menu with the model's
 * tacho points and shows existing bindings; the chosen channel is kept in the Tag of the row's
 * third cell. SaveDataTo reads those Tags back into the element's linked rotations and commits
 * them. MakeReadOnly disables the grid, which also stops LoadDataFrom from showing the rotations
 * warning.
 */
#region Using

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using Zenledor.VDEHModel;
using Zenledor.DomainObjects;


#endregion

namespace Zenledor.VDE
{
    /// <summary>
    /// DataPage объект обеспечивает отображение\модификацию объекта MachineElementNode,
    /// MachineModelElementNode
    /// </summary>
    internal partial class DPMachineElementBindingFreqs : DataPage
    {
        public static string CaptionResName = "BindingFreqsCaption";
        public static string IconResName = "RotFreq";

        /// <summary>
        /// One context menu shared by every rotation row; its items are rebuilt on each load from
        /// the model's tacho points.
        /// </summary>
        private readonly ContextMenuStrip m_cmnuTachoPoints;
        /// <summary>
        /// Gets one null slot per rotation on load, so the binding pass can write at index Number -
        /// 1.
        /// </summary>
        private readonly List<TachoChannelNode> m_Channels = new List<TachoChannelNode>();
        /// <summary>
        /// Delete entry of the context menu; it stays null until a model with at least one tacho
        /// point has been loaded.
        /// </summary>
        private ToolStripItem m_mnuDelete;

        public DPMachineElementBindingFreqs()
        {
            InitializeComponent();
            m_cmnuTachoPoints = new ContextMenuStrip();
            m_cmnuTachoPoints.Opened += cmnuTachoPoints_Opened;
            // Rows come only from the model's rotations, so the row count stays equal to the
            // rotation count that the Number - 1 indexing relies on.
            dgvFreqs.AllowUserToAddRows = false;
            dgvFreqs.CellValueChanged += DataChangedEventHandler;
            // A right-click moves the current cell before the menu opens; see
            // dgvFreqs_CellMouseDown.
            dgvFreqs.CellMouseDown += dgvFreqs_CellMouseDown;
        }

        private void InitializeTachoChannelSelection(MachineModelNode mmNode)
        {
            // Old items are cleared first, so reloading for another model does not keep stale
            // channels; with no tacho points the menu stays empty and m_mnuDelete keeps its
            // previous item.
            m_cmnuTachoPoints.Items.Clear();

            if (mmNode.TachoPoints.Count == 0)
            {
                return;
            }

            Image img = ResourceLoaderGra.GetIcon("RotationFreq").ToBitmap();

            foreach (var thPoint in mmNode.TachoPoints.PointNodes)
            {
                // Each tacho point contributes the entry its model point's Channels indexer
                // returns for -1. The node goes into the item Tag so the click handler can store
                // it in the cell.
                ChannelNode channel = thPoint.ModelPoint.Channels[-1];
                ToolStripItem item = m_cmnuTachoPoints.Items.Add(channel.ChannelName, img, cmnuTachoPoints_ItemClick);
                item.Tag = channel;
            }

            m_cmnuTachoPoints.Items.Add("-");
            m_mnuDelete = m_cmnuTachoPoints.Items.Add(ResourceLoaderStr.GetString("mnuEditDeleteText"), null, cmnuTachoPoints_ItemDeleteClick);
        }

        private void cmnuTachoPoints_Opened(object sender, EventArgs e)
        {
            // Delete is offered only when the current cell holds a channel in its Tag, which in
            // practice means right-clicking a bound third cell.
            m_mnuDelete.Enabled = dgvFreqs.CurrentCell != null && dgvFreqs.CurrentCell.Tag != null;
        }

        void cmnuTachoPoints_ItemClick(object sender, EventArgs e)
        {
            var item = sender as ToolStripItem;
            if (item != null)
            {
                object tag = item.Tag;
                if (tag is ChannelNode && dgvFreqs.CurrentRow != null)
                {
                    // The name is only for display; SaveDataTo reads the Tag.
                    dgvFreqs.CurrentRow.Cells[2].Value = (tag as ChannelNode).ChannelName;
                    dgvFreqs.CurrentRow.Cells[2].Tag = tag;
                }
            }
        }

        void cmnuTachoPoints_ItemDeleteClick(object sender, EventArgs e)
        {
            if (dgvFreqs.CurrentRow != null)
            {
                // Clearing the Tag unbinds the rotation: SaveDataTo then writes null into its
                // LinkedChannel.
                dgvFreqs.CurrentRow.Cells[2].Value = null;
                dgvFreqs.CurrentRow.Cells[2].Tag = null;
            }
        }

        private void dgvFreqs_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.Button == MouseButtons.Right)
            {
                // Menu actions work on CurrentRow, so moving the current cell here makes them
                // target the row under the mouse rather than the previously selected row.
                dgvFreqs.CurrentCell = dgvFreqs.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (!dgvFreqs.Focused && dgvFreqs.CanFocus)
                {
                    dgvFreqs.Focus();
                }
            }
        }

        protected override void LocalizeAndLoadImages()
        {
            dgvFreqs.Columns[0].HeaderText = ResourceLoaderStr.GetString("headerRotFreqText");
            dgvFreqs.Columns[1].HeaderText = ResourceLoaderStr.GetString("CommentText");
            dgvFreqs.Columns[2].HeaderText = ResourceLoaderStr.GetString("headerFreqText");
            dgvFreqs.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvFreqs.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        }

        public override void MakeReadOnly()
        {
            var cellStyle = new DataGridViewCellStyle();
            cellStyle.BackColor = s_ColorReadOnlyCell;
            cellStyle.SelectionBackColor = s_ColorReadOnlyCell;
            cellStyle.SelectionForeColor = SystemColors.ControlText;

            dgvFreqs.DefaultCellStyle = cellStyle;
            Column3.DefaultCellStyle = cellStyle;
            dgvFreqs.Enabled = false;
        }

        public override void LoadDataFrom(object dataObject)
        {
            dgvFreqs.Rows.Clear();

            // Reset before filling and again at the end, because the cell writes below raise
            // CellValueChanged, which is wired to DataChangedEventHandler.
            IsChanged = false;

            MachineModelElementNode modelElement;

            // A MachineElementNode is redirected to its model element; any other object leaves the
            // grid empty.
            if (dataObject is MachineModelElementNode)
            {
                modelElement = dataObject as MachineModelElementNode;
            }
            else if (dataObject is MachineElementNode)
            {
                modelElement = (dataObject as MachineElementNode).ModelElement;
            }
            else
            {
                return;
            }

            RotationsNode rotations = modelElement.Model.Rotations;
            if (rotations.Count == 0)
            {
                DataGridViewTools.AlignDataGridViewHeightToRowsHeight(dgvFreqs);
                return;
            }

            dgvFreqs.Rows.Add(rotations.Count);
            DataGridViewTools.AlignDataGridViewHeightToRowsHeight(dgvFreqs);

            foreach (KeyValuePair<Guid, RotationNode> rotationInfo in rotations)
            {
                RotationProperties propVal = rotationInfo.Value.RtoProperties;
                // Rotation numbers are used as 1-based row positions: Number 3 goes to row 2 and
                // is labelled N3. Rows are added up front, so rotations can be visited in any
                // order.
                int i = propVal.Number - 1;
                dgvFreqs.Rows[i].Cells[0].Value = "N" + propVal.Number;
                dgvFreqs.Rows[i].Cells[1].Value = propVal.Comments;
                dgvFreqs.Rows[i].Tag = rotationInfo.Key; // хэшируем Guid модельной оборотной
                dgvFreqs.Rows[i].ContextMenuStrip = m_cmnuTachoPoints;
                m_Channels.Add(null);
            }

            // Сохраняем ноду ChannelNode в Tag ячейки TathoChannel Начало
            InitializeTachoChannelSelection(modelElement.ParentMachineModel);

            //Перебираем привязки оборотных к каналам
            foreach (KeyValuePair<Guid, LinkedRotationNode> valuePair in modelElement.LinkedRotations)
            {
                if (valuePair.Value.LinkedChannel != null)
                {
                    // Only bound rotations are filled in; unbound ones keep an empty third cell.
                    int i = valuePair.Value.ModelRotation.RtoProperties.Number - 1;
                    dgvFreqs.Rows[i].Cells[2].Value = valuePair.Value.LinkedChannel.ChannelName;
                    dgvFreqs.Rows[i].Cells[2].Tag = valuePair.Value.LinkedChannel;
                    m_Channels[i] = valuePair.Value.LinkedChannel;
                }
            }
            //Сохраняем ноду ChannelNode в Tag ячейки TathoChannel Конец

            if (dgvFreqs.Enabled)
            {
                // Skipped when MakeReadOnly has disabled the grid.
                DlgChangeRotationsWarning.ShowIfNeeded(MainForm.TheForm);
            }

            IsChanged = false;
        }

        public override bool SaveDataTo(object dataObject)
        {
            // Only a MachineModelElementNode is written. Anything else, including the
            // MachineElementNode that LoadDataFrom accepts, returns true without changes.
            var modelElement = dataObject as MachineModelElementNode;
            if (modelElement == null)
            {
                return true;
            }

            foreach (KeyValuePair<Guid, LinkedRotationNode> valuePair in modelElement.LinkedRotations)
            {
                int i = valuePair.Value.ModelRotation.RtoProperties.Number - 1;
                // Every linked rotation is overwritten from its row's Tag, so a cleared cell
                // stores null.
                valuePair.Value.LinkedChannel = (TachoChannelNode)dgvFreqs.Rows[i].Cells[2].Tag;
            }

            // Committed once, after all links have been assigned.
            modelElement.LinkedRotations.Commit(true);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
