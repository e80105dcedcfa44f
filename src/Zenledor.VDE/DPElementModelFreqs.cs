/*
 * Edits an element model's rotations as a grid of numbered rows, each with a read-only label and
 * an editable comment. LoadDataFrom puts each rotation at row Number − 1, keeps the RotationsNode
 * in the grid's Tag and each rotation's Guid in its row's Tag. The Add and Remove commands only
 * append or drop the last row, so labels run N1..Nn in order, and Add stops at nine rows.
 * SaveDataTo then brings the node's rotations into line with the grid, first by count and then by
 * number, copies the comments across and commits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Zenledor.AstdGUITools;
using Zenledor.VDECommonGUI;
using Zenledor.VDECommon;
using Zenledor.VDEHModel;
using Zenledor.VDERouteMap;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    internal class DPElementModelFreqs : DataPage
    {
        public static string CaptionResName = "DPElementModelFreqsCaption";
        public static string IconResName = "RotFreq";
        /// <summary>
        /// Width in pixels of both toolbar buttons, which show their text under a 24x24 image.
        /// </summary>
        private const int m_ButtonWidth_TextUnder = 60;



        public DPElementModelFreqs()
        {
            InitializeComponent();

            // Adding, removing or editing rows routes to DataChangedEventHandler.
            this.dgvFreqs.RowsAdded += new DataGridViewRowsAddedEventHandler(DataChangedEventHandler);
            this.dgvFreqs.RowsRemoved += new DataGridViewRowsRemovedEventHandler(DataChangedEventHandler);
            this.dgvFreqs.CellValueChanged += new DataGridViewCellEventHandler(DataChangedEventHandler);

            #region formating commands and filling menu, toolbar

            // Each command is bound to a context-menu item and a toolbar button; its Update
            // handler enables or disables them.
            m_PageCmdController.Commands.Add(new Command("EditingAdd", new Command.ExecuteHandler(EditingAdd_Execute),
                new Command.UpdateHandler(EditingAdd_Update)));
            m_PageCmdController.Commands["EditingAdd"].CommandInstances.Add(mnuAdd);
            m_PageCmdController.Commands["EditingAdd"].CommandInstances.Add(butAdd);


            m_PageCmdController.Commands.Add(new Command("EditingRemove", new Command.ExecuteHandler(EditingRemove_Execute),
                new Command.UpdateHandler(EditingRemove_Update)));
            m_PageCmdController.Commands["EditingRemove"].CommandInstances.Add(mnuDelete);
            m_PageCmdController.Commands["EditingRemove"].CommandInstances.Add(butDelete);

            #endregion

            LocalizeAndLoadImages();
        }

        private void EditingAdd_Execute(Command cmd)
        {
            int index = this.dgvFreqs.Rows.Add();
            DataGridViewRow row = this.dgvFreqs.Rows[index];
            // The label follows the row position, so the third row (index 2) becomes "N3",
            // matching the Number that SaveDataTo gives it.
            row.Cells[0].Value = "N" + (index + 1).ToString();
            row.Cells[0].Selected = true;

            DataGridViewTools.AlignDataGridViewHeightToRowsHeight(this.dgvFreqs);
        }

        private void EditingAdd_Update(Command cmd)
        {
            // Add is disabled once the grid holds nine rows.
            cmd.Enabled = this.dgvFreqs.Rows.Count < 9;
        }

        private void EditingRemove_Execute(Command cmd)
        {
            // Only the last row is ever removed, which keeps the remaining labels contiguous;
            // EditingRemove_Update disables the command on an empty grid, where RowCount − 1 would
            // be −1.
            DataGridViewRow row = this.dgvFreqs.Rows[this.dgvFreqs.RowCount - 1];

            if (row.Tag != null) //в тэге хранится guid существующей оборотной
            {
                // Rows created by Add have no Tag and skip this check; only rotations loaded from
                // the node can veto their removal.
                RotationsNode rotations = this.dgvFreqs.Tag as RotationsNode;
                RotationNode rotation = rotations[(Guid)row.Tag];
                string msg;
                // When the rotation refuses deletion, msg holds the reason, shown with the row
                // label in the caption, and the row stays.
                if (!rotation.IsCanDelete(out msg))
                {
                    MessageBox.Show(this.TopLevelControl, msg, 
                        ResourceLoaderStr.GetString("RotationDeletionCaption") + "  '" + row.Cells[0].Value + "'",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            
            this.dgvFreqs.Rows.Remove(row);
            DataGridViewTools.AlignDataGridViewHeightToRowsHeight(this.dgvFreqs);
        }

        private void EditingRemove_Update(Command cmd)
        {
            cmd.Enabled = this.dgvFreqs.Rows.Count > 0;
        }

        #region localization and image loading

        protected override void LocalizeAndLoadImages()
        {
            //localize menu
            mnuAdd.Text = ResourceLoaderStr.GetString("mnuEditAddText");
            mnuDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");

            //localize grid
            this.dgvFreqs.Columns[0].HeaderText = ResourceLoaderStr.GetString("headerRotFreqText");
            this.dgvFreqs.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvFreqs.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dgvFreqs.Columns[1].HeaderText = ResourceLoaderStr.GetString("CommentText");

            // Resets the change flag after the grid texts are set.
            IsChanged = false;

            // A non-null Tag means the images were loaded on an earlier call, so they are loaded
            // only once.
            if (this.tsEditing == null) return;
            if (this.tsEditing.Tag != null) return;

            //----------------------------------------------------------
            System.Drawing.Color TransparentColor = butAdd.ImageTransparentColor;
            img16x16.Images.Clear();
            img24x24.Images.Clear();


            //images for 16x16, there is prviously defined transparent color 
            //we can not allow issue with unfound TransparentColor
            img16x16.TransparentColor = TransparentColor;
            img16x16.Images.Add("RotFreqAdd", ResourceLoaderGra.GetBitmap("RotFreqAdd"));
            img16x16.Images.Add("RotFreqRemove", ResourceLoaderGra.GetBitmap("RotFreqRemove"));

            //images for 24x24, there is prviously defined transparent color 
            //we can not allow issue with unfound TransparentColor
            img24x24.TransparentColor = TransparentColor;
            img24x24.Images.Add("RotFreqAdd", ResourceLoaderGra.GetBitmap("RotFreqAdd_24x24"));
            img24x24.Images.Add("RotFreqRemove", ResourceLoaderGra.GetBitmap("RotFreqRemove_24x24"));

            this.butAdd.Text = ResourceLoaderStr.GetString("mnuEditAddText");
            this.butDelete.Text = ResourceLoaderStr.GetString("mnuEditDeleteText");

            // Keeps both image sizes on the toolbar's Tag; setting Tag also marks the images as
            // loaded for the guard above.
            ToolBarIcons icons = new ToolBarIcons(img16x16, img24x24);
            tsEditing.Tag = icons;
            tsEditing.ImageList = img16x16;
            butAdd.ImageKey = "RotFreqAdd";
            butDelete.ImageKey = "RotFreqRemove";
        }

        #endregion

        public override void LoadDataFrom(object dataObject)
        {
            // Clearing first means a reload never leaves rows from the previous object.
            dgvFreqs.Rows.Clear();
            ElementModelNode elementModel = dataObject as ElementModelNode;
            RotationsNode rotations = elementModel.Rotations;
            dgvFreqs.Tag = rotations;

            // DataGridViewRowCollection.Add(int) rejects a count below one, so an empty node adds
            // nothing here.
            if (rotations.Count > 0)
                dgvFreqs.Rows.Add(rotations.Count);

            foreach (KeyValuePair<Guid, RotationNode> de in rotations)
            {
                RotationProperties props = de.Value.RtoProperties;

                // Numbers are expected to run from 1 to Count, so each rotation fills a distinct
                // row; Number 3 lands in row index 2 with label "N3".
                int index = props.Number - 1;
                dgvFreqs.Rows[index].Cells[0].Value = "N" + (index + 1).ToString();
                dgvFreqs.Rows[index].Cells[1].Value = props.Comments;
                // EditingRemove_Execute later uses this Guid to look the rotation up and ask
                // whether it may be deleted.
                dgvFreqs.Rows[index].Tag = de.Key;
            }

            IsChanged = false;
            DataGridViewTools.AlignDataGridViewHeightToRowsHeight(this.dgvFreqs);
        }

        public override bool SaveDataTo(object dataObject)
        {
            //cheching parameters
            ElementModelNode elementModel = dataObject as ElementModelNode;
            // A missing model or rotation list is treated as nothing to save and still reports
            // success.
            if (elementModel == null) return true;
            RotationsNode rotations = elementModel.Rotations;
            if (rotations == null) return true;

            //if there are more rows in grid then object has - add a rotation to object
            //if there are less rows - remove a rotation from object
            if (rotations.Count < dgvFreqs.Rows.Count)
            {
                // Rows past the node's count become new rotations; with 2 rotations and 4 rows,
                // Numbers 3 and 4 are added with the comments of rows 2 and 3.
                for (int i = rotations.Count; i < dgvFreqs.Rows.Count; i++)
                {
                    RotationProperties rp = new RotationProperties();
                    rp.Number = i + 1;
                    if (dgvFreqs.Rows[i].Cells[1].Value != null)
                        rp.Comments = (string)dgvFreqs.Rows[i].Cells[1].Value;
                    rotations.AddRotation(rp);
                }
            }
            else if (rotations.Count > dgvFreqs.Rows.Count)
            {
                // Deletes from the highest Number down; with 5 rotations and 3 rows, i runs 4 then
                // 3, removing Numbers 5 and 4, matching Remove, which only drops the last rows.
                for (int i = rotations.Count - 1; i > dgvFreqs.Rows.Count - 1; i--)
                {
                    foreach (KeyValuePair<Guid, RotationNode> de in rotations)
                    {
                        if (de.Value.RtoProperties.Number == i + 1)
                        {
                            rotations.DeleteRotation(de.Key);
                            // Leaves the enumeration right after deleting, so it never goes on
                            // over the collection it just changed.
                            break;
                        }
                    }
                }
            }

            //for all items in grid compare its state with connected node state and change one if rquired
            for (int i = 0; i < dgvFreqs.Rows.Count; i++)
            {
                // Rows and rotations are matched by Number rather than by the row's Guid Tag, so
                // rows added since the load are covered too.
                foreach (KeyValuePair<Guid, RotationNode> de in rotations)
                {
                    if (de.Value.RtoProperties.Number == i + 1)
                    {
                        // An empty comment cell counts as an empty string, so clearing a cell
                        // clears the stored comment.
                        string comments = "";
                        if (dgvFreqs.Rows[i].Cells[1].Value != null)
                            comments = (string)dgvFreqs.Rows[i].Cells[1].Value;
                        // Writes only when the text differs, leaving unchanged rotations
                        // untouched.
                        if (rotations[de.Key].RtoProperties.Comments != comments)
                            rotations[de.Key].RtoProperties.Comments = comments;
                        break;
                    }
                }
            }

            // All adds, deletes and comment edits above are committed together here.
            rotations.Commit();
            return true;
        }

        public override ToolStrip MainToolbar
        {
            // Exposes the Add/Remove toolbar to the hosting container.
            get { return tsEditing; }
        }

        #region codegenerated

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns the context menu and both image lists, so they are released
                // here.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPElementModelFreqs));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsEditing = new System.Windows.Forms.ToolStrip();
            this.butAdd = new System.Windows.Forms.ToolStripButton();
            this.butDelete = new System.Windows.Forms.ToolStripButton();
            this.cmnuEditing = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvFreqs = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.img16x16 = new System.Windows.Forms.ImageList(this.components);
            this.img24x24 = new System.Windows.Forms.ImageList(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tsEditing.SuspendLayout();
            this.cmnuEditing.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFreqs)).BeginInit();
            this.SuspendLayout();
            // 
            // tsEditing
            // 
            this.tsEditing.AllowMerge = false;
            this.tsEditing.BackColor = System.Drawing.SystemColors.Control;
            this.tsEditing.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsEditing.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.butAdd,
            this.butDelete});
            this.tsEditing.Location = new System.Drawing.Point(0, 0);
            this.tsEditing.Name = "tsEditing";
            this.tsEditing.Size = new System.Drawing.Size(500, 44);
            this.tsEditing.TabIndex = 0;
            this.tsEditing.Text = "toolStrip1";
            // 
            // butAdd
            // 
            this.butAdd.AutoSize = false;
            this.butAdd.Image = ((System.Drawing.Image)(resources.GetObject("butAdd.Image")));
            this.butAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(DPElementModelFreqs.m_ButtonWidth_TextUnder, 41);
            this.butAdd.Text = "Добавить";
            this.butAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // butDelete
            // 
            this.butDelete.AutoSize = false;
            this.butDelete.Image = ((System.Drawing.Image)(resources.GetObject("butDelete.Image")));
            this.butDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(DPElementModelFreqs.m_ButtonWidth_TextUnder, 41);
            this.butDelete.Text = "Удалить";
            this.butDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // cmnuEditing
            // 
            this.cmnuEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAdd,
            this.mnuDelete});
            this.cmnuEditing.Name = "cmnuEditing";
            this.cmnuEditing.Size = new System.Drawing.Size(136, 48);
            // 
            // mnuAdd
            // 
            this.mnuAdd.Name = "mnuAdd";
            this.mnuAdd.Size = new System.Drawing.Size(135, 22);
            this.mnuAdd.Text = "Добавить";
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(135, 22);
            this.mnuDelete.Text = "Удалить";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvFreqs);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 44);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(500, 323);
            this.panel1.TabIndex = 1;
            // 
            // dgvFreqs
            // 
            this.dgvFreqs.AllowUserToAddRows = false;
            this.dgvFreqs.AllowUserToDeleteRows = false;
            this.dgvFreqs.AllowUserToResizeRows = false;
            this.dgvFreqs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFreqs.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvFreqs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvFreqs.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dgvFreqs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFreqs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgvFreqs.ContextMenuStrip = this.cmnuEditing;
            this.dgvFreqs.EnableHeadersVisualStyles = false;
            this.dgvFreqs.Location = new System.Drawing.Point(0, 0);
            this.dgvFreqs.MultiSelect = false;
            this.dgvFreqs.Name = "dgvFreqs";
            this.dgvFreqs.RowHeadersVisible = false;
            this.dgvFreqs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFreqs.Size = new System.Drawing.Size(412, 278);
            this.dgvFreqs.TabIndex = 4;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle1;
            this.Column1.FillWeight = 1F;
            this.Column1.HeaderText = "Оборотная";
            this.Column1.MinimumWidth = 50;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 68;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column2.FillWeight = 1F;
            this.Column2.HeaderText = "Комментарий";
            this.Column2.MinimumWidth = 50;
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // img16x16
            // 
            this.img16x16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img16x16.ImageSize = new System.Drawing.Size(16, 16);
            this.img16x16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // img24x24
            // 
            this.img24x24.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.img24x24.ImageSize = new System.Drawing.Size(24, 24);
            this.img24x24.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 44);
            // 
            // DPElementModelFreqs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tsEditing);
            this.Name = "DPElementModelFreqs";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tsEditing.ResumeLayout(false);
            this.tsEditing.PerformLayout();
            this.cmnuEditing.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFreqs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private ToolStrip tsEditing;
        private ContextMenuStrip cmnuEditing;
        private ToolStripButton butAdd;
        private ToolStripButton butDelete;
        private ToolStripMenuItem mnuAdd;
        private ToolStripMenuItem mnuDelete;
        private Panel panel1;
        /// <summary>
        /// Its Tag holds the RotationsNode from the last LoadDataFrom; row Tags hold the Guids of
        /// rotations that existed at that load.
        /// </summary>
        private DataGridView dgvFreqs;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        /// <summary>
        /// Both image lists start empty and are filled by LocalizeAndLoadImages under the keys
        /// RotFreqAdd and RotFreqRemove.
        /// </summary>
        private ImageList img16x16;
        private ImageList img24x24;
        private ToolStripSeparator toolStripSeparator1;

        #endregion
    }
}
