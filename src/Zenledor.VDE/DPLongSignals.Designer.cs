namespace Zenledor.VDE
{
	partial class DPLongSignals
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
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
			this.cmnuSignals = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuEditMeasComment = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteMeasData = new System.Windows.Forms.ToolStripMenuItem();
			this.imgIcons = new System.Windows.Forms.ImageList(this.components);
			this.pointChannelTabs = new Zenledor.VDE.PointChannelTabs();
			this.lstvSignals = new System.Windows.Forms.ListView();
			this.colDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.splitter = new System.Windows.Forms.Splitter();
			System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
			toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.cmnuSignals.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripMenuItem1
			// 
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new System.Drawing.Size(231, 6);
			// 
			// cmnuSignals
			// 
			this.cmnuSignals.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuEditMeasComment,
				toolStripMenuItem1,
				this.mnuDeleteMeasData});
			this.cmnuSignals.Name = "cmnuEditing";
			this.cmnuSignals.ShowImageMargin = false;
			this.cmnuSignals.ShowItemToolTips = false;
			this.cmnuSignals.Size = new System.Drawing.Size(235, 54);
			// 
			// mnuEditMeasComment
			// 
			this.mnuEditMeasComment.Name = "mnuEditMeasComment";
			this.mnuEditMeasComment.Size = new System.Drawing.Size(234, 22);
			this.mnuEditMeasComment.Text = "Задать комментарий к измерению";
			// 
			// mnuDeleteMeasData
			// 
			this.mnuDeleteMeasData.Name = "mnuDeleteMeasData";
			this.mnuDeleteMeasData.Size = new System.Drawing.Size(234, 22);
			this.mnuDeleteMeasData.Text = "Удалить данные измерения";
			// 
			// imgIcons
			// 
			this.imgIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imgIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.imgIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pointChannelTabs
			// 
			this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pointChannelTabs.Location = new System.Drawing.Point(153, 0);
			this.pointChannelTabs.Name = "pointChannelTabs";
			this.pointChannelTabs.Size = new System.Drawing.Size(346, 500);
			this.pointChannelTabs.TabIndex = 10;
			this.pointChannelTabs.TabPageShown += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageShown);
			this.pointChannelTabs.TabPageHiding += new System.EventHandler<Zenledor.VDE.PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageHiding);
			// 
			// lstvSignals
			// 
			this.lstvSignals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colDate});
			this.lstvSignals.ContextMenuStrip = this.cmnuSignals;
			this.lstvSignals.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstvSignals.FullRowSelect = true;
			this.lstvSignals.HideSelection = false;
			this.lstvSignals.LabelWrap = false;
			this.lstvSignals.Location = new System.Drawing.Point(0, 0);
			this.lstvSignals.Name = "lstvSignals";
			this.lstvSignals.OwnerDraw = true;
			this.lstvSignals.ShowItemToolTips = true;
			this.lstvSignals.Size = new System.Drawing.Size(150, 500);
			this.lstvSignals.SmallImageList = this.imgIcons;
			this.lstvSignals.TabIndex = 9;
			this.lstvSignals.UseCompatibleStateImageBehavior = false;
			this.lstvSignals.View = System.Windows.Forms.View.Details;
			this.lstvSignals.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstvSignals_DrawColumnHeader);
			this.lstvSignals.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvSignals_DrawItem);
			this.lstvSignals.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvSignals_ColumnClick);
			this.lstvSignals.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstvSignals_ItemSelectionChanged);
			// 
			// colDate
			// 
			this.colDate.Text = "Дата/Время";
			this.colDate.Width = 91;
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(150, 0);
			this.splitter.MinExtra = 200;
			this.splitter.MinSize = 70;
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 500);
			this.splitter.TabIndex = 11;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// DPLongSignals
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pointChannelTabs);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.lstvSignals);
			this.Name = "DPLongSignals";
			this.Size = new System.Drawing.Size(499, 500);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.cmnuSignals.ResumeLayout(false);
			this.ResumeLayout(false);
		
		}
		#endregion
		
		private System.Windows.Forms.ImageList imgIcons;
		private System.Windows.Forms.ContextMenuStrip cmnuSignals;
		private System.Windows.Forms.ToolStripMenuItem mnuEditMeasComment;
		private System.Windows.Forms.ToolStripMenuItem mnuDeleteMeasData;
		private PointChannelTabs pointChannelTabs;
		private System.Windows.Forms.ListView lstvSignals;
		private System.Windows.Forms.ColumnHeader colDate;
		private System.Windows.Forms.Splitter splitter;
	}
}
