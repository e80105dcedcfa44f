namespace Zenledor.VDETrendCorrelations
{
    partial class CorrRepForm 
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tbbPrint;
        private System.Windows.Forms.ToolStripButton tbbSaveToFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbbFirstPage;
        private System.Windows.Forms.ToolStripButton tbbPreviousPage;
        private System.Windows.Forms.ToolStripButton tbbLastPage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton tbbZoom;
        private System.Windows.Forms.ToolStripButton tbbNextPage;
        private System.Windows.Forms.SaveFileDialog sfdSaveFileDialog;
        private System.Windows.Forms.ContextMenuStrip cmnuZoomMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuZoom100;
        private System.Windows.Forms.ToolStripMenuItem mnuZoomFitWidth;
        private System.Windows.Forms.ToolStripMenuItem mnuFitPage;
        private System.Windows.Forms.ContextMenuStrip cmnuReport;
        private System.Windows.Forms.ToolStripMenuItem SaveReportTSMItem;
        private System.Windows.Forms.ToolStripMenuItem printReportTSMItem;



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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tbbSaveToFile = new System.Windows.Forms.ToolStripButton();
            this.tbbPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbFirstPage = new System.Windows.Forms.ToolStripButton();
            this.tbbPreviousPage = new System.Windows.Forms.ToolStripButton();
            this.tbbNextPage = new System.Windows.Forms.ToolStripButton();
            this.tbbLastPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbZoom = new System.Windows.Forms.ToolStripDropDownButton();
            this.cmnuZoomMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuZoom100 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuZoomFitWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFitPage = new System.Windows.Forms.ToolStripMenuItem();
            this.crystalReportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.cmnuReport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SaveReportTSMItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printReportTSMItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sfdSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.rptCorrRepDoc = new Zenledor.VDETrendCorrelations.Corr();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip.SuspendLayout();
            this.cmnuZoomMenuStrip.SuspendLayout();
            this.cmnuReport.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbSaveToFile,
            this.tbbPrint,
            this.toolStripSeparator1,
            this.tbbFirstPage,
            this.tbbPreviousPage,
            this.tbbNextPage,
            this.tbbLastPage,
            this.toolStripSeparator2,
            this.tbbZoom});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(593, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "tbrToolBar";
            // 
            // tbbSaveToFile
            // 
            this.tbbSaveToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbSaveToFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbSaveToFile.Name = "tbbSaveToFile";
            this.tbbSaveToFile.Size = new System.Drawing.Size(23, 22);
            this.tbbSaveToFile.Text = "tbbSaveToFile";
            this.tbbSaveToFile.Click += new System.EventHandler(this.tbbSaveToFile_Click);
            // 
            // tbbPrint
            // 
            this.tbbPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbPrint.Name = "tbbPrint";
            this.tbbPrint.Size = new System.Drawing.Size(23, 22);
            this.tbbPrint.Text = "tbbPrint";
            this.tbbPrint.Click += new System.EventHandler(this.tbbPrint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbFirstPage
            // 
            this.tbbFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbFirstPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbFirstPage.Name = "tbbFirstPage";
            this.tbbFirstPage.Size = new System.Drawing.Size(23, 22);
            this.tbbFirstPage.Text = "tbbFirstPage";
            this.tbbFirstPage.Click += new System.EventHandler(this.tbbFirstPage_Click);
            // 
            // tbbPreviousPage
            // 
            this.tbbPreviousPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbPreviousPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbPreviousPage.Name = "tbbPreviousPage";
            this.tbbPreviousPage.Size = new System.Drawing.Size(23, 22);
            this.tbbPreviousPage.Text = "tbbPreviousPage";
            this.tbbPreviousPage.Click += new System.EventHandler(this.tbbPreviousPage_Click);
            // 
            // tbbNextPage
            // 
            this.tbbNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbNextPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbNextPage.Name = "tbbNextPage";
            this.tbbNextPage.Size = new System.Drawing.Size(23, 22);
            this.tbbNextPage.Text = "tbbNextPage";
            this.tbbNextPage.Click += new System.EventHandler(this.tbbNextPage_Click);
            // 
            // tbbLastPage
            // 
            this.tbbLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbLastPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbLastPage.Name = "tbbLastPage";
            this.tbbLastPage.Size = new System.Drawing.Size(23, 22);
            this.tbbLastPage.Text = "tbbLastPage";
            this.tbbLastPage.Click += new System.EventHandler(this.tbbLastPage_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbZoom
            // 
            this.tbbZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbZoom.DropDown = this.cmnuZoomMenuStrip;
            this.tbbZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbZoom.Name = "tbbZoom";
            this.tbbZoom.Size = new System.Drawing.Size(13, 22);
            this.tbbZoom.Text = "tbbZoom";
            // 
            // cmnuZoomMenuStrip
            // 
            this.cmnuZoomMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuZoom100,
            this.mnuZoomFitWidth,
            this.mnuFitPage});
            this.cmnuZoomMenuStrip.Name = "cmnuZoomMenuStrip";
            this.cmnuZoomMenuStrip.OwnerItem = this.tbbZoom;
            this.cmnuZoomMenuStrip.ShowImageMargin = false;
            this.cmnuZoomMenuStrip.Size = new System.Drawing.Size(129, 70);
            // 
            // mnuZoom100
            // 
            this.mnuZoom100.Name = "mnuZoom100";
            this.mnuZoom100.ShowShortcutKeys = false;
            this.mnuZoom100.Size = new System.Drawing.Size(128, 22);
            this.mnuZoom100.Text = "mnuZoom100";
            this.mnuZoom100.Click += new System.EventHandler(this.mnuZoom100_Click);
            // 
            // mnuZoomFitWidth
            // 
            this.mnuZoomFitWidth.Name = "mnuZoomFitWidth";
            this.mnuZoomFitWidth.ShowShortcutKeys = false;
            this.mnuZoomFitWidth.Size = new System.Drawing.Size(128, 22);
            this.mnuZoomFitWidth.Text = "mnuZoomFitWidth";
            this.mnuZoomFitWidth.Click += new System.EventHandler(this.mnuZoomFitWidth_Click);
            // 
            // mnuFitPage
            // 
            this.mnuFitPage.Name = "mnuFitPage";
            this.mnuFitPage.ShowShortcutKeys = false;
            this.mnuFitPage.Size = new System.Drawing.Size(128, 22);
            this.mnuFitPage.Text = "mnuFitPage";
            this.mnuFitPage.Click += new System.EventHandler(this.mnuFitPage_Click);
            // 
            // crystalReportViewer
            // 
            this.crystalReportViewer.ActiveViewIndex = -1;
            this.crystalReportViewer.ContextMenuStrip = this.cmnuReport;
            this.crystalReportViewer.DisplayGroupTree = false;
            this.crystalReportViewer.DisplayStatusBar = false;
            this.crystalReportViewer.DisplayToolbar = false;
            this.crystalReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer.EnableDrillDown = false;
            this.crystalReportViewer.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer.Name = "crystalReportViewer";
            this.crystalReportViewer.SelectionFormula = "";
            this.crystalReportViewer.Size = new System.Drawing.Size(593, 419);
            this.crystalReportViewer.TabIndex = 0;
            this.crystalReportViewer.ViewTimeSelectionFormula = "";
            // 
            // cmnuReport
            // 
            this.cmnuReport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveReportTSMItem,
            this.printReportTSMItem});
            this.cmnuReport.Name = "cmnuReport";
            this.cmnuReport.ShowImageMargin = false;
            this.cmnuReport.Size = new System.Drawing.Size(128, 70);
            // 
            // SaveReportTSMItem
            // 
            this.SaveReportTSMItem.Name = "SaveReportTSMItem";
            this.SaveReportTSMItem.Size = new System.Drawing.Size(127, 22);
            this.SaveReportTSMItem.Text = "Save report";
            this.SaveReportTSMItem.Click += new System.EventHandler(this.tbbSaveToFile_Click);
            // 
            // printReportTSMItem
            // 
            this.printReportTSMItem.Name = "printReportTSMItem";
            this.printReportTSMItem.Size = new System.Drawing.Size(127, 22);
            this.printReportTSMItem.Text = "Print report";
            this.printReportTSMItem.Click += new System.EventHandler(this.tbbPrint_Click);
            // 
            // sfdSaveFileDialog
            // 
            this.sfdSaveFileDialog.DefaultExt = "rtf";
            this.sfdSaveFileDialog.RestoreDirectory = true;
            this.sfdSaveFileDialog.SupportMultiDottedExtensions = true;
            // 
            // CorrRepForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(593, 419);
            this.ContextMenuStrip = this.cmnuReport;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.crystalReportViewer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CorrRepForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.cmnuZoomMenuStrip.ResumeLayout(false);
            this.cmnuReport.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Corr rptCorrRepDoc;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
