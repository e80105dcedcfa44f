namespace Zenledor.VDE
{
	partial class DPMachineFormulas
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPMachineFormulas));
			this.dgvFormulas = new System.Windows.Forms.DataGridView();
			this.col_Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_Unit = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.col_Formula = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_PP = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_AP = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_PM = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_AM = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_D = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_S = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.col_T = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cmnuEditing = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDuplicate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHLine1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuEditFormula = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHLine2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuComment = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbAdd = new System.Windows.Forms.ToolStripButton();
			this.tsbDelete = new System.Windows.Forms.ToolStripButton();
			this.tsEditing = new System.Windows.Forms.ToolStrip();
			this.tsbDuplicate = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbEditFormula = new System.Windows.Forms.ToolStripButton();
			this.tipComment = new System.Windows.Forms.ToolTip(this.components);
			this.panEditorTitle = new System.Windows.Forms.Panel();
			this.lblEditorTitle = new System.Windows.Forms.Label();
			this.panColumnDescr = new System.Windows.Forms.Panel();
			this.lblColumnDescr = new System.Windows.Forms.Label();
			this.lblHorzLine = new System.Windows.Forms.Label();
			this.img16x16 = new System.Windows.Forms.ImageList(this.components);
			this.img24x24 = new System.Windows.Forms.ImageList(this.components);
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvFormulas)).BeginInit();
			this.cmnuEditing.SuspendLayout();
			this.tsEditing.SuspendLayout();
			this.panEditorTitle.SuspendLayout();
			this.panColumnDescr.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvFormulas
			// 
			this.dgvFormulas.AllowUserToDeleteRows = false;
			this.dgvFormulas.AllowUserToResizeRows = false;
			this.dgvFormulas.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvFormulas.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvFormulas.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
			this.dgvFormulas.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvFormulas.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.col_Number,
				this.col_Name,
				this.col_Unit,
				this.col_Formula,
				this.col_PP,
				this.col_AP,
				this.col_PM,
				this.col_AM,
				this.col_D,
				this.col_S,
				this.col_T});
			this.dgvFormulas.ContextMenuStrip = this.cmnuEditing;
			this.dgvFormulas.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvFormulas.Location = new System.Drawing.Point(0, 74);
			this.dgvFormulas.MultiSelect = false;
			this.dgvFormulas.Name = "dgvFormulas";
			this.dgvFormulas.RowHeadersVisible = false;
			this.dgvFormulas.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvFormulas.Size = new System.Drawing.Size(500, 380);
			this.dgvFormulas.TabIndex = 5;
			this.dgvFormulas.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFormulas_CellMouseLeave);
			this.dgvFormulas.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFormulas_CellValidated);
			this.dgvFormulas.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvFormulas_CellFormatting);
			this.dgvFormulas.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvFormulas_CellValidating);
			this.dgvFormulas.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFormulas_CellMouseEnter);
			this.dgvFormulas.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvFormulas_CellPainting);
			this.dgvFormulas.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvFormulas_CellMouseDoubleClick);
			this.dgvFormulas.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvFormulas_EditingControlShowing);
			this.dgvFormulas.CurrentCellChanged += new System.EventHandler(this.dgvFormulas_CurrentCellChanged);
			// 
			// col_Number
			// 
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_Number.DefaultCellStyle = dataGridViewCellStyle1;
			this.col_Number.HeaderText = "№";
			this.col_Number.Name = "col_Number";
			this.col_Number.ReadOnly = true;
			this.col_Number.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.col_Number.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_Number.Width = 30;
			// 
			// col_Name
			// 
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_Name.DefaultCellStyle = dataGridViewCellStyle2;
			this.col_Name.HeaderText = "Название параметра";
			this.col_Name.MaxInputLength = 128;
			this.col_Name.Name = "col_Name";
			this.col_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_Name.Width = 140;
			// 
			// col_Unit
			// 
			this.col_Unit.AutoComplete = false;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_Unit.DefaultCellStyle = dataGridViewCellStyle3;
			this.col_Unit.DisplayStyleForCurrentCellOnly = true;
			this.col_Unit.HeaderText = "Ед. изм.";
			this.col_Unit.Items.AddRange(new object[] {
				"мм/с"});
			this.col_Unit.Name = "col_Unit";
			this.col_Unit.Width = 60;
			// 
			// col_Formula
			// 
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_Formula.DefaultCellStyle = dataGridViewCellStyle4;
			this.col_Formula.HeaderText = "Формула расчета";
			this.col_Formula.Name = "col_Formula";
			this.col_Formula.ReadOnly = true;
			this.col_Formula.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_Formula.Width = 140;
			// 
			// col_PP
			// 
			dataGridViewCellStyle5.Format = "N3";
			dataGridViewCellStyle5.NullValue = "-";
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_PP.DefaultCellStyle = dataGridViewCellStyle5;
			this.col_PP.HeaderText = "П+";
			this.col_PP.Name = "col_PP";
			this.col_PP.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_PP.Width = 50;
			// 
			// col_AP
			// 
			dataGridViewCellStyle6.Format = "N3";
			dataGridViewCellStyle6.NullValue = "-";
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_AP.DefaultCellStyle = dataGridViewCellStyle6;
			this.col_AP.HeaderText = "А+";
			this.col_AP.Name = "col_AP";
			this.col_AP.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_AP.Width = 50;
			// 
			// col_PM
			// 
			dataGridViewCellStyle7.Format = "N3";
			dataGridViewCellStyle7.NullValue = "-";
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_PM.DefaultCellStyle = dataGridViewCellStyle7;
			this.col_PM.HeaderText = "П-";
			this.col_PM.Name = "col_PM";
			this.col_PM.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_PM.Width = 50;
			// 
			// col_AM
			// 
			dataGridViewCellStyle8.Format = "N3";
			dataGridViewCellStyle8.NullValue = "-";
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_AM.DefaultCellStyle = dataGridViewCellStyle8;
			this.col_AM.HeaderText = "А-";
			this.col_AM.Name = "col_AM";
			this.col_AM.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_AM.Width = 50;
			// 
			// col_D
			// 
			dataGridViewCellStyle9.Format = "N3";
			dataGridViewCellStyle9.NullValue = "-";
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_D.DefaultCellStyle = dataGridViewCellStyle9;
			this.col_D.HeaderText = "D";
			this.col_D.Name = "col_D";
			this.col_D.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_D.Width = 50;
			// 
			// col_S
			// 
			dataGridViewCellStyle10.Format = "N3";
			dataGridViewCellStyle10.NullValue = "-";
			dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_S.DefaultCellStyle = dataGridViewCellStyle10;
			this.col_S.HeaderText = "s";
			this.col_S.Name = "col_S";
			this.col_S.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_S.Width = 50;
			// 
			// col_T
			// 
			dataGridViewCellStyle11.Format = "N0";
			dataGridViewCellStyle11.NullValue = "-";
			dataGridViewCellStyle11.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.col_T.DefaultCellStyle = dataGridViewCellStyle11;
			this.col_T.HeaderText = "Тизм.";
			this.col_T.Name = "col_T";
			this.col_T.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.col_T.Width = 50;
			// 
			// cmnuEditing
			// 
			this.cmnuEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuAdd,
				this.mnuDuplicate,
				this.mnuDelete,
				this.mnuHLine1,
				this.mnuEditFormula,
				this.mnuHLine2,
				this.mnuComment});
			this.cmnuEditing.Name = "cmnuEditing";
			this.cmnuEditing.Size = new System.Drawing.Size(212, 126);
			// 
			// mnuAdd
			// 
			this.mnuAdd.Name = "mnuAdd";
			this.mnuAdd.Size = new System.Drawing.Size(211, 22);
			this.mnuAdd.Text = "Добавить формулу";
			// 
			// mnuDuplicate
			// 
			this.mnuDuplicate.Name = "mnuDuplicate";
			this.mnuDuplicate.Size = new System.Drawing.Size(211, 22);
			this.mnuDuplicate.Text = "Дублировать формулу";
			// 
			// mnuDelete
			// 
			this.mnuDelete.Name = "mnuDelete";
			this.mnuDelete.Size = new System.Drawing.Size(211, 22);
			this.mnuDelete.Text = "Удалить формулу";
			// 
			// mnuHLine1
			// 
			this.mnuHLine1.Name = "mnuHLine1";
			this.mnuHLine1.Size = new System.Drawing.Size(208, 6);
			// 
			// mnuEditFormula
			// 
			this.mnuEditFormula.Name = "mnuEditFormula";
			this.mnuEditFormula.Size = new System.Drawing.Size(211, 22);
			this.mnuEditFormula.Text = "Редактировать формулу";
			// 
			// mnuHLine2
			// 
			this.mnuHLine2.Name = "mnuHLine2";
			this.mnuHLine2.Size = new System.Drawing.Size(208, 6);
			// 
			// mnuComment
			// 
			this.mnuComment.Name = "mnuComment";
			this.mnuComment.Size = new System.Drawing.Size(211, 22);
			this.mnuComment.Text = "Задать комментарий";
			// 
			// tsbAdd
			// 
			this.tsbAdd.AutoSize = false;
			this.tsbAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbAdd.Image")));
			this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAdd.Name = "tsbAdd";
			this.tsbAdd.Size = new System.Drawing.Size(90, 41);
			this.tsbAdd.Text = "Добавить";
			this.tsbAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsbDelete
			// 
			this.tsbDelete.AutoSize = false;
			this.tsbDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbDelete.Image")));
			this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDelete.Name = "tsbDelete";
			this.tsbDelete.Size = new System.Drawing.Size(90, 41);
			this.tsbDelete.Text = "Удалить";
			this.tsbDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsEditing
			// 
			this.tsEditing.AllowMerge = false;
			this.tsEditing.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsEditing.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.tsEditing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripSeparator2,
				this.tsbAdd,
				this.tsbDuplicate,
				this.tsbDelete,
				this.toolStripSeparator1,
				this.tsbEditFormula});
			this.tsEditing.Location = new System.Drawing.Point(0, 0);
			this.tsEditing.Name = "tsEditing";
			this.tsEditing.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tsEditing.Size = new System.Drawing.Size(500, 44);
			this.tsEditing.TabIndex = 4;
			this.tsEditing.Text = "tsEditing";
			// 
			// tsbDuplicate
			// 
			this.tsbDuplicate.AutoSize = false;
			this.tsbDuplicate.Image = ((System.Drawing.Image)(resources.GetObject("tsbDuplicate.Image")));
			this.tsbDuplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDuplicate.Name = "tsbDuplicate";
			this.tsbDuplicate.Size = new System.Drawing.Size(90, 41);
			this.tsbDuplicate.Text = "Дублировать";
			this.tsbDuplicate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 44);
			// 
			// tsbEditFormula
			// 
			this.tsbEditFormula.AutoSize = false;
			this.tsbEditFormula.Image = ((System.Drawing.Image)(resources.GetObject("tsbEditFormula.Image")));
			this.tsbEditFormula.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbEditFormula.Name = "tsbEditFormula";
			this.tsbEditFormula.Size = new System.Drawing.Size(90, 41);
			this.tsbEditFormula.Text = "Редактировать";
			this.tsbEditFormula.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tipComment
			// 
			this.tipComment.IsBalloon = true;
			// 
			// panEditorTitle
			// 
			this.panEditorTitle.Controls.Add(this.lblEditorTitle);
			this.panEditorTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.panEditorTitle.Location = new System.Drawing.Point(0, 44);
			this.panEditorTitle.Name = "panEditorTitle";
			this.panEditorTitle.Size = new System.Drawing.Size(500, 30);
			this.panEditorTitle.TabIndex = 6;
			// 
			// lblEditorTitle
			// 
			this.lblEditorTitle.AutoSize = true;
			this.lblEditorTitle.Location = new System.Drawing.Point(3, 9);
			this.lblEditorTitle.Name = "lblEditorTitle";
			this.lblEditorTitle.Size = new System.Drawing.Size(113, 13);
			this.lblEditorTitle.TabIndex = 0;
			this.lblEditorTitle.Text = "Название редактора";
			// 
			// panColumnDescr
			// 
			this.panColumnDescr.Controls.Add(this.lblColumnDescr);
			this.panColumnDescr.Controls.Add(this.lblHorzLine);
			this.panColumnDescr.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panColumnDescr.Location = new System.Drawing.Point(0, 454);
			this.panColumnDescr.Name = "panColumnDescr";
			this.panColumnDescr.Size = new System.Drawing.Size(500, 46);
			this.panColumnDescr.TabIndex = 7;
			// 
			// lblColumnDescr
			// 
			this.lblColumnDescr.BackColor = System.Drawing.SystemColors.Control;
			this.lblColumnDescr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblColumnDescr.Location = new System.Drawing.Point(0, 2);
			this.lblColumnDescr.Name = "lblColumnDescr";
			this.lblColumnDescr.Size = new System.Drawing.Size(500, 44);
			this.lblColumnDescr.TabIndex = 1;
			this.lblColumnDescr.Text = "Описание столбца";
			// 
			// lblHorzLine
			// 
			this.lblHorzLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblHorzLine.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblHorzLine.Location = new System.Drawing.Point(0, 0);
			this.lblHorzLine.Name = "lblHorzLine";
			this.lblHorzLine.Size = new System.Drawing.Size(500, 2);
			this.lblHorzLine.TabIndex = 2;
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
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 44);
			// 
			// DPMachineFormulas
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dgvFormulas);
			this.Controls.Add(this.panEditorTitle);
			this.Controls.Add(this.tsEditing);
			this.Controls.Add(this.panColumnDescr);
			this.Name = "DPMachineFormulas";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvFormulas)).EndInit();
			this.cmnuEditing.ResumeLayout(false);
			this.tsEditing.ResumeLayout(false);
			this.tsEditing.PerformLayout();
			this.panEditorTitle.ResumeLayout(false);
			this.panEditorTitle.PerformLayout();
			this.panColumnDescr.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.DataGridView dgvFormulas;
		private System.Windows.Forms.ToolStripButton tsbAdd;
		private System.Windows.Forms.ToolStripButton tsbDelete;
		private System.Windows.Forms.ToolStrip tsEditing;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbEditFormula;
		private System.Windows.Forms.ToolStripButton tsbDuplicate;
		private System.Windows.Forms.ContextMenuStrip cmnuEditing;
		private System.Windows.Forms.ToolStripMenuItem mnuAdd;
		private System.Windows.Forms.ToolStripMenuItem mnuDuplicate;
		private System.Windows.Forms.ToolStripMenuItem mnuDelete;
		private System.Windows.Forms.ToolStripSeparator mnuHLine2;
		private System.Windows.Forms.ToolStripMenuItem mnuEditFormula;
		private System.Windows.Forms.ToolStripMenuItem mnuComment;
		private System.Windows.Forms.ToolStripSeparator mnuHLine1;
		private System.Windows.Forms.ToolTip tipComment;
		private System.Windows.Forms.Panel panEditorTitle;
		private System.Windows.Forms.Label lblEditorTitle;
		private System.Windows.Forms.Panel panColumnDescr;
		private System.Windows.Forms.Label lblColumnDescr;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_Number;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_Name;
		private System.Windows.Forms.DataGridViewComboBoxColumn col_Unit;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_Formula;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_PP;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_AP;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_PM;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_AM;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_D;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_S;
		private System.Windows.Forms.DataGridViewTextBoxColumn col_T;
		private System.Windows.Forms.Label lblHorzLine;
		private System.Windows.Forms.ImageList img16x16;
		private System.Windows.Forms.ImageList img24x24;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	}
}
