using System.Windows.Forms;

namespace Zenledor.VDE
{
    partial class DPMachineInspections
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
            
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelListInfo6 = new System.Windows.Forms.Label();
            this.labelListInfo5 = new System.Windows.Forms.Label();
            this.labelListInfo4 = new System.Windows.Forms.Label();
            this.labelListInfo3 = new System.Windows.Forms.Label();
            this.labelListInfo2 = new System.Windows.Forms.Label();
            this.labelListInfo1 = new System.Windows.Forms.Label();
            this.dgvInspections = new System.Windows.Forms.DataGridView();
            this.col_DateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Points = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Tacho = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Parameters = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Comment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmnuInspections = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuSetBasic = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuChangeComment = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChangeRecomendation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRegime = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRegimeStart = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRegimeStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuMissInspections = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSaveEvent = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteEvent = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDeleteEvent = new System.Windows.Forms.Button();
            this.btnSetBasic = new System.Windows.Forms.Button();
            this.btnMissInspections = new System.Windows.Forms.Button();
            this.btnChangeComment = new System.Windows.Forms.Button();
            this.lblComment = new System.Windows.Forms.Label();
            this.labelBevel = new System.Windows.Forms.Label();
            this.labelResultGroup = new System.Windows.Forms.Label();
            this.lblRecomendation = new System.Windows.Forms.Label();
            this.btnChangeRecomendation = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tipComment = new System.Windows.Forms.ToolTip(this.components);
            this.lblRecomendationText = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.Label();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInspections)).BeginInit();
            this.cmnuInspections.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelListInfo6);
            this.panel1.Controls.Add(this.labelListInfo5);
            this.panel1.Controls.Add(this.labelListInfo4);
            this.panel1.Controls.Add(this.labelListInfo3);
            this.panel1.Controls.Add(this.labelListInfo2);
            this.panel1.Controls.Add(this.labelListInfo1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(643, 31);
            this.panel1.TabIndex = 7;
            // 
            // labelListInfo6
            // 
            this.labelListInfo6.AutoSize = true;
            this.labelListInfo6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelListInfo6.Location = new System.Drawing.Point(410, 10);
            this.labelListInfo6.Name = "labelListInfo6";
            this.labelListInfo6.Size = new System.Drawing.Size(71, 13);
            this.labelListInfo6.TabIndex = 11;
            this.labelListInfo6.Text = "23.01.2009";
            // 
            // labelListInfo5
            // 
            this.labelListInfo5.AutoSize = true;
            this.labelListInfo5.Location = new System.Drawing.Point(385, 10);
            this.labelListInfo5.Name = "labelListInfo5";
            this.labelListInfo5.Size = new System.Drawing.Size(19, 13);
            this.labelListInfo5.TabIndex = 10;
            this.labelListInfo5.Text = "по";
            // 
            // labelListInfo4
            // 
            this.labelListInfo4.AutoSize = true;
            this.labelListInfo4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelListInfo4.Location = new System.Drawing.Point(308, 10);
            this.labelListInfo4.Name = "labelListInfo4";
            this.labelListInfo4.Size = new System.Drawing.Size(71, 13);
            this.labelListInfo4.TabIndex = 9;
            this.labelListInfo4.Text = "23.02.2008";
            // 
            // labelListInfo3
            // 
            this.labelListInfo3.AutoSize = true;
            this.labelListInfo3.Location = new System.Drawing.Point(224, 10);
            this.labelListInfo3.Name = "labelListInfo3";
            this.labelListInfo3.Size = new System.Drawing.Size(78, 13);
            this.labelListInfo3.TabIndex = 8;
            this.labelListInfo3.Text = "в интервале с";
            // 
            // labelListInfo2
            // 
            this.labelListInfo2.AutoSize = true;
            this.labelListInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelListInfo2.Location = new System.Drawing.Point(172, 10);
            this.labelListInfo2.Name = "labelListInfo2";
            this.labelListInfo2.Size = new System.Drawing.Size(21, 13);
            this.labelListInfo2.TabIndex = 7;
            this.labelListInfo2.Text = "34";
            // 
            // labelListInfo1
            // 
            this.labelListInfo1.AutoSize = true;
            this.labelListInfo1.Location = new System.Drawing.Point(3, 10);
            this.labelListInfo1.Name = "labelListInfo1";
            this.labelListInfo1.Size = new System.Drawing.Size(163, 13);
            this.labelListInfo1.TabIndex = 6;
            this.labelListInfo1.Text = "Всего обследований агрегата:";
            // 
            // dgvInspections
            // 
            this.dgvInspections.AllowUserToAddRows = false;
            this.dgvInspections.AllowUserToDeleteRows = false;
            this.dgvInspections.AllowUserToResizeRows = false;
            this.dgvInspections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvInspections.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvInspections.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInspections.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvInspections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInspections.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_DateTime,
            this.col_Status,
            this.col_Points,
            this.col_Tacho,
            this.col_Parameters,
            this.col_Comment});
            this.dgvInspections.ContextMenuStrip = this.cmnuInspections;
            this.dgvInspections.Location = new System.Drawing.Point(0, 31);
            this.dgvInspections.MultiSelect = false;
            this.dgvInspections.Name = "dgvInspections";
            this.dgvInspections.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInspections.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvInspections.RowHeadersVisible = false;
            this.dgvInspections.RowHeadersWidth = 14;
            this.dgvInspections.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvInspections.RowTemplate.Height = 18;
            this.dgvInspections.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInspections.Size = new System.Drawing.Size(643, 330);
            this.dgvInspections.TabIndex = 8;
            this.dgvInspections.VirtualMode = true;
            this.dgvInspections.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInspections_RowEnter);
            this.dgvInspections.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvInspections_ColumnHeaderMouseClick);
            this.dgvInspections.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvInspections_CellMouseDown);
            this.dgvInspections.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvInspections_CellValueNeeded);
            this.dgvInspections.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvInspections_CellFormatting);
            this.dgvInspections.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvInspections_CellPainting);
            // 
            // col_DateTime
            // 
            this.col_DateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.col_DateTime.DefaultCellStyle = dataGridViewCellStyle3;
            this.col_DateTime.FillWeight = 98.90017F;
            this.col_DateTime.HeaderText = "Дата/Время";
            this.col_DateTime.MinimumWidth = 110;
            this.col_DateTime.Name = "col_DateTime";
            this.col_DateTime.ReadOnly = true;
            this.col_DateTime.Width = 110;
            // 
            // col_Status
            // 
            this.col_Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.col_Status.FillWeight = 98.90017F;
            this.col_Status.HeaderText = "Статус";
            this.col_Status.MinimumWidth = 55;
            this.col_Status.Name = "col_Status";
            this.col_Status.ReadOnly = true;
            this.col_Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.col_Status.Width = 55;
            // 
            // col_Points
            // 
            this.col_Points.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.col_Points.DefaultCellStyle = dataGridViewCellStyle4;
            this.col_Points.FillWeight = 98.90017F;
            this.col_Points.HeaderText = "Виброточек";
            this.col_Points.MinimumWidth = 100;
            this.col_Points.Name = "col_Points";
            this.col_Points.ReadOnly = true;
            this.col_Points.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_Tacho
            // 
            this.col_Tacho.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.col_Tacho.DefaultCellStyle = dataGridViewCellStyle5;
            this.col_Tacho.FillWeight = 98.90017F;
            this.col_Tacho.HeaderText = "Тахоканалов";
            this.col_Tacho.MinimumWidth = 100;
            this.col_Tacho.Name = "col_Tacho";
            this.col_Tacho.ReadOnly = true;
            this.col_Tacho.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_Parameters
            // 
            this.col_Parameters.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            this.col_Parameters.DefaultCellStyle = dataGridViewCellStyle6;
            this.col_Parameters.FillWeight = 98.90017F;
            this.col_Parameters.HeaderText = "Параметров";
            this.col_Parameters.MinimumWidth = 100;
            this.col_Parameters.Name = "col_Parameters";
            this.col_Parameters.ReadOnly = true;
            this.col_Parameters.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // col_Comment
            // 
            this.col_Comment.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.col_Comment.FillWeight = 98.90017F;
            this.col_Comment.HeaderText = "Комментарий";
            this.col_Comment.Name = "col_Comment";
            this.col_Comment.ReadOnly = true;
            this.col_Comment.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cmnuInspections
            // 
            this.cmnuInspections.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSetBasic,
            this.toolStripSeparator1,
            this.mnuChangeComment,
            this.mnuChangeRecomendation,
            this.mnuRegime,
            this.toolStripMenuItem2,
            this.mnuMissInspections,
            this.toolStripMenuItem3,
            this.mnuSaveEvent,
            this.mnuDeleteEvent});
            this.cmnuInspections.Name = "cmnuInspections";
            this.cmnuInspections.Size = new System.Drawing.Size(266, 176);
            // 
            // mnuSetBasic
            // 
            this.mnuSetBasic.Name = "mnuSetBasic";
            this.mnuSetBasic.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.mnuSetBasic.Size = new System.Drawing.Size(265, 22);
            this.mnuSetBasic.Text = "Опорное обследование";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(262, 6);
            // 
            // mnuChangeComment
            // 
            this.mnuChangeComment.Name = "mnuChangeComment";
            this.mnuChangeComment.Size = new System.Drawing.Size(265, 22);
            this.mnuChangeComment.Text = "Комментарий...";
            // 
            // mnuChangeRecomendation
            // 
            this.mnuChangeRecomendation.Name = "mnuChangeRecomendation";
            this.mnuChangeRecomendation.Size = new System.Drawing.Size(265, 22);
            this.mnuChangeRecomendation.Text = "Рекомендация...";
            // 
            // mnuRegime
            // 
            this.mnuRegime.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRegimeStart,
            this.mnuRegimeStop});
            this.mnuRegime.Name = "mnuRegime";
            this.mnuRegime.Size = new System.Drawing.Size(265, 22);
            this.mnuRegime.Text = "Режим работы";
            // 
            // mnuRegimeStart
            // 
            this.mnuRegimeStart.Name = "mnuRegimeStart";
            this.mnuRegimeStart.Size = new System.Drawing.Size(194, 22);
            this.mnuRegimeStart.Text = "Агрегат \'В работе\'";
            // 
            // mnuRegimeStop
            // 
            this.mnuRegimeStop.Name = "mnuRegimeStop";
            this.mnuRegimeStop.Size = new System.Drawing.Size(194, 22);
            this.mnuRegimeStop.Text = "Агрегат \'Остановлен\'";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(262, 6);
            // 
            // mnuMissInspections
            // 
            this.mnuMissInspections.Name = "mnuMissInspections";
            this.mnuMissInspections.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.mnuMissInspections.Size = new System.Drawing.Size(265, 22);
            this.mnuMissInspections.Text = "Пропущенные измерения...";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(262, 6);
            // 
            // mnuSaveEvent
            // 
            this.mnuSaveEvent.Name = "mnuSaveEvent";
            this.mnuSaveEvent.Size = new System.Drawing.Size(265, 22);
            this.mnuSaveEvent.Text = "Сохранить обследование";
            // 
            // mnuDeleteEvent
            // 
            this.mnuDeleteEvent.Name = "mnuDeleteEvent";
            this.mnuDeleteEvent.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.mnuDeleteEvent.Size = new System.Drawing.Size(265, 22);
            this.mnuDeleteEvent.Text = "Удалить обследование";
            // 
            // btnDeleteEvent
            // 
            this.btnDeleteEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteEvent.Location = new System.Drawing.Point(489, 450);
            this.btnDeleteEvent.Name = "btnDeleteEvent";
            this.btnDeleteEvent.Size = new System.Drawing.Size(154, 23);
            this.btnDeleteEvent.TabIndex = 14;
            this.btnDeleteEvent.Text = "Удалить обследование";
            this.btnDeleteEvent.UseVisualStyleBackColor = true;
            // 
            // btnSetBasic
            // 
            this.btnSetBasic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetBasic.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSetBasic.Location = new System.Drawing.Point(165, 450);
            this.btnSetBasic.Name = "btnSetBasic";
            this.btnSetBasic.Size = new System.Drawing.Size(156, 23);
            this.btnSetBasic.TabIndex = 13;
            this.btnSetBasic.Text = "Опорное обследование";
            this.btnSetBasic.UseVisualStyleBackColor = true;
            // 
            // btnMissInspections
            // 
            this.btnMissInspections.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMissInspections.Location = new System.Drawing.Point(3, 450);
            this.btnMissInspections.Name = "btnMissInspections";
            this.btnMissInspections.Size = new System.Drawing.Size(156, 23);
            this.btnMissInspections.TabIndex = 12;
            this.btnMissInspections.Text = "Пропущенные измерения";
            this.btnMissInspections.UseVisualStyleBackColor = true;
            // 
            // btnChangeComment
            // 
            this.btnChangeComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeComment.Location = new System.Drawing.Point(568, 381);
            this.btnChangeComment.Name = "btnChangeComment";
            this.btnChangeComment.Size = new System.Drawing.Size(75, 23);
            this.btnChangeComment.TabIndex = 11;
            this.btnChangeComment.Text = "Изменить";
            this.btnChangeComment.UseVisualStyleBackColor = true;
            // 
            // lblComment
            // 
            this.lblComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(15, 387);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(80, 13);
            this.lblComment.TabIndex = 9;
            this.lblComment.Text = "Комментарий:";
            // 
            // labelBevel
            // 
            this.labelBevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBevel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelBevel.Location = new System.Drawing.Point(6, 371);
            this.labelBevel.Name = "labelBevel";
            this.labelBevel.Size = new System.Drawing.Size(640, 2);
            this.labelBevel.TabIndex = 15;
            // 
            // labelResultGroup
            // 
            this.labelResultGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelResultGroup.AutoSize = true;
            this.labelResultGroup.Location = new System.Drawing.Point(6, 364);
            this.labelResultGroup.Name = "labelResultGroup";
            this.labelResultGroup.Size = new System.Drawing.Size(35, 13);
            this.labelResultGroup.TabIndex = 16;
            this.labelResultGroup.Text = "label1";
            // 
            // lblRecomendation
            // 
            this.lblRecomendation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRecomendation.AutoSize = true;
            this.lblRecomendation.Location = new System.Drawing.Point(15, 414);
            this.lblRecomendation.Name = "lblRecomendation";
            this.lblRecomendation.Size = new System.Drawing.Size(85, 13);
            this.lblRecomendation.TabIndex = 17;
            this.lblRecomendation.Text = "Рекомендация:";
            // 
            // btnChangeRecomendation
            // 
            this.btnChangeRecomendation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeRecomendation.Location = new System.Drawing.Point(568, 408);
            this.btnChangeRecomendation.Name = "btnChangeRecomendation";
            this.btnChangeRecomendation.Size = new System.Drawing.Size(75, 23);
            this.btnChangeRecomendation.TabIndex = 19;
            this.btnChangeRecomendation.Text = "Изменить";
            this.btnChangeRecomendation.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(6, 440);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(640, 2);
            this.label1.TabIndex = 20;
            // 
            // lblRecomendationText
            // 
            this.lblRecomendationText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRecomendationText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblRecomendationText.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRecomendationText.ImageIndex = 0;
            this.lblRecomendationText.Location = new System.Drawing.Point(106, 411);
            this.lblRecomendationText.Name = "lblRecomendationText";
            this.lblRecomendationText.Size = new System.Drawing.Size(456, 20);
            this.lblRecomendationText.TabIndex = 23;
            this.lblRecomendationText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRecomendationText.Paint += new System.Windows.Forms.PaintEventHandler(this.lblRecomendationText_Paint);
            // 
            // txtComment
            // 
            this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComment.AutoEllipsis = true;
            this.txtComment.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtComment.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtComment.ImageIndex = 0;
            this.txtComment.Location = new System.Drawing.Point(106, 384);
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(456, 20);
            this.txtComment.TabIndex = 24;
            this.txtComment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveEvent.Location = new System.Drawing.Point(327, 450);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(156, 23);
            this.btnSaveEvent.TabIndex = 25;
            this.btnSaveEvent.Text = "Сохранить обследование";
            this.btnSaveEvent.UseVisualStyleBackColor = true;
            // 
            // DPMachineInspections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSaveEvent);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblRecomendationText);
            this.Controls.Add(this.btnChangeRecomendation);
            this.Controls.Add(this.lblRecomendation);
            this.Controls.Add(this.btnDeleteEvent);
            this.Controls.Add(this.dgvInspections);
            this.Controls.Add(this.labelResultGroup);
            this.Controls.Add(this.btnSetBasic);
            this.Controls.Add(this.labelBevel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.btnChangeComment);
            this.Controls.Add(this.btnMissInspections);
            this.Name = "DPMachineInspections";
            this.Size = new System.Drawing.Size(660, 487);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInspections)).EndInit();
            this.cmnuInspections.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel panel1;
        private Label labelListInfo6;
        private Label labelListInfo5;
        private Label labelListInfo4;
        private Label labelListInfo3;
        private Label labelListInfo2;
        private Label labelListInfo1;
        private DataGridView dgvInspections;
        private Button btnDeleteEvent;
        private Button btnSetBasic;
        private Button btnMissInspections;
        private Button btnChangeComment;
        private Label lblComment;
        private Label labelBevel;
        private Label labelResultGroup;
        private Label lblRecomendation;
        private Button btnChangeRecomendation;
        private Label label1;
        private ContextMenuStrip cmnuInspections;
        private ToolStripMenuItem mnuMissInspections;
        private ToolStripMenuItem mnuSetBasic;
        private ToolStripMenuItem mnuDeleteEvent;
        private ToolTip tipComment;
        private ToolStripMenuItem mnuChangeComment;
        private ToolStripMenuItem mnuChangeRecomendation;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem3;
        private Label lblRecomendationText;
        private Label txtComment;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuRegime;
        private ToolStripMenuItem mnuRegimeStart;
        private ToolStripMenuItem mnuRegimeStop;
        private ToolStripMenuItem mnuSaveEvent;
        private DataGridViewTextBoxColumn col_DateTime;
        private DataGridViewTextBoxColumn col_Status;
        private DataGridViewTextBoxColumn col_Points;
        private DataGridViewTextBoxColumn col_Tacho;
        private DataGridViewTextBoxColumn col_Parameters;
        private DataGridViewTextBoxColumn col_Comment;
        private Button btnSaveEvent;
    }
}
