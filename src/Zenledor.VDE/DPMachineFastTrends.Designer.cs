namespace Zenledor.VDE
{
	partial class DPMachineFastTrends
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lstvDates = new System.Windows.Forms.ListView();
			this.colDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.cmnuTrendDates = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.itmDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlRightControls = new System.Windows.Forms.Panel();
			this.pnlTrends = new System.Windows.Forms.Panel();
			this.cbExtendedList = new System.Windows.Forms.CheckBox();
			this.lblFamily = new System.Windows.Forms.Label();
			this.cboFamilies = new System.Windows.Forms.ComboBox();
			this.splitterPanels = new System.Windows.Forms.Splitter();
			this.mnuCalcFormulas = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.cmnuTrendDates.SuspendLayout();
			this.pnlRightControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstvDates
			// 
			this.lstvDates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDate});
			this.lstvDates.ContextMenuStrip = this.cmnuTrendDates;
			this.lstvDates.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstvDates.FullRowSelect = true;
			this.lstvDates.HideSelection = false;
			this.lstvDates.LabelWrap = false;
			this.lstvDates.Location = new System.Drawing.Point(0, 0);
			this.lstvDates.MultiSelect = false;
			this.lstvDates.Name = "lstvDates";
			this.lstvDates.OwnerDraw = true;
			this.lstvDates.Size = new System.Drawing.Size(150, 500);
			this.lstvDates.TabIndex = 8;
			this.lstvDates.UseCompatibleStateImageBehavior = false;
			this.lstvDates.View = System.Windows.Forms.View.Details;
			this.lstvDates.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstvDates_DrawColumnHeader);
			this.lstvDates.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvDates_DrawItem);
			this.lstvDates.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvDates_ColumnClick);
			// 
			// colDate
			// 
			this.colDate.Text = "Дата/Время";
			this.colDate.Width = 91;
			// 
			// cmnuTrendDates
			// 
			this.cmnuTrendDates.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmDelete,
            this.mnuCalcFormulas});
			this.cmnuTrendDates.Name = "cmnuTrendDates";
			this.cmnuTrendDates.Size = new System.Drawing.Size(193, 70);
			// 
			// itmDelete
			// 
			this.itmDelete.Name = "itmDelete";
			this.itmDelete.Size = new System.Drawing.Size(192, 22);
			this.itmDelete.Text = "Удалить";
			// 
			// pnlRightControls
			// 
			this.pnlRightControls.Controls.Add(this.pnlTrends);
			this.pnlRightControls.Controls.Add(this.cbExtendedList);
			this.pnlRightControls.Controls.Add(this.lblFamily);
			this.pnlRightControls.Controls.Add(this.cboFamilies);
			this.pnlRightControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlRightControls.Location = new System.Drawing.Point(153, 0);
			this.pnlRightControls.Name = "pnlRightControls";
			this.pnlRightControls.Size = new System.Drawing.Size(586, 500);
			this.pnlRightControls.TabIndex = 9;
			// 
			// pnlTrends
			// 
			this.pnlTrends.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlTrends.Location = new System.Drawing.Point(0, 30);
			this.pnlTrends.Name = "pnlTrends";
			this.pnlTrends.Size = new System.Drawing.Size(586, 470);
			this.pnlTrends.TabIndex = 7;
			// 
			// cbExtendedList
			// 
			this.cbExtendedList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbExtendedList.Location = new System.Drawing.Point(389, 5);
			this.cbExtendedList.Name = "cbExtendedList";
			this.cbExtendedList.Size = new System.Drawing.Size(194, 17);
			this.cbExtendedList.TabIndex = 6;
			this.cbExtendedList.Text = "Расширенный выбор";
			this.cbExtendedList.UseVisualStyleBackColor = true;
			this.cbExtendedList.CheckedChanged += new System.EventHandler(this.cbExtendedList_CheckedChanged);
			// 
			// lblFamily
			// 
			this.lblFamily.AutoSize = true;
			this.lblFamily.Location = new System.Drawing.Point(3, 6);
			this.lblFamily.Name = "lblFamily";
			this.lblFamily.Size = new System.Drawing.Size(63, 13);
			this.lblFamily.TabIndex = 5;
			this.lblFamily.Text = "Семейство";
			// 
			// cboFamilies
			// 
			this.cboFamilies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cboFamilies.DisplayMember = "Name";
			this.cboFamilies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFamilies.FormattingEnabled = true;
			this.cboFamilies.Location = new System.Drawing.Point(72, 3);
			this.cboFamilies.Name = "cboFamilies";
			this.cboFamilies.Size = new System.Drawing.Size(311, 21);
			this.cboFamilies.TabIndex = 4;
			// 
			// splitterPanels
			// 
			this.splitterPanels.Location = new System.Drawing.Point(150, 0);
			this.splitterPanels.Name = "splitterPanels";
			this.splitterPanels.Size = new System.Drawing.Size(3, 500);
			this.splitterPanels.TabIndex = 10;
			this.splitterPanels.TabStop = false;
			// 
			// mnuCalcFormulas
			// 
			this.mnuCalcFormulas.Name = "mnuCalcFormulas";
			this.mnuCalcFormulas.Size = new System.Drawing.Size(192, 22);
			this.mnuCalcFormulas.Text = "Рассчитать формулы";
			// 
			// DPMachineFastTrends
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlRightControls);
			this.Controls.Add(this.splitterPanels);
			this.Controls.Add(this.lstvDates);
			this.Name = "DPMachineFastTrends";
			this.Size = new System.Drawing.Size(739, 500);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.cmnuTrendDates.ResumeLayout(false);
			this.pnlRightControls.ResumeLayout(false);
			this.pnlRightControls.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ListView lstvDates;
		private System.Windows.Forms.ColumnHeader colDate;
		private System.Windows.Forms.Panel pnlRightControls;
		private System.Windows.Forms.CheckBox cbExtendedList;
		private System.Windows.Forms.Label lblFamily;
		private System.Windows.Forms.ComboBox cboFamilies;
		private System.Windows.Forms.Panel pnlTrends;
		private System.Windows.Forms.ContextMenuStrip cmnuTrendDates;
		private System.Windows.Forms.ToolStripMenuItem itmDelete;
		private System.Windows.Forms.Splitter splitterPanels;
		private System.Windows.Forms.ToolStripMenuItem mnuCalcFormulas;
	}
}
