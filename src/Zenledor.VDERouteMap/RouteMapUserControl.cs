/*
 * Shows the route map report in a Crystal viewer whose own toolbar is hidden, with a ToolStrip for
 * print, save, page navigation and zoom. LoadRoute clears any earlier report and data source. Only
 * when given a RouteNode and a RefTable does it build a RouteDataSource, bind it to the one
 * ReportRouteMap, fill its parameters and display it. A non-null m_DataSource marks a loaded
 * report: UpdateControlElements enables buttons only then, and gates navigation by the current
 * page against the last page.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEReports;

namespace Zenledor.VDERouteMap
{
	/// <summary>
	/// Summary description for RouteMapUserControl.
	/// </summary>
	public class RouteMapUserControl : UserControl
	{
		// Private Data Members
		private RouteDataSource m_DataSource;

		// Windows.Forms controls
		private System.ComponentModel.IContainer components;
		private CrystalDecisions.Windows.Forms.CrystalReportViewer crvCrystalReportViewer;
		private System.Windows.Forms.ToolStrip toolStrip;
		private ReportRouteMap rptRouteMap;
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

		/// <summary>
		/// Images are set after InitializeComponent creates the buttons; the closing
		/// UpdateControlElements runs with no data source, so all buttons start disabled.
		/// </summary>
		public RouteMapUserControl()
		{
			InitializeComponent();

			// Initialize the toolbar icons
			tbbPrint.Image = (System.Drawing.Image) ResourceLoaderGra.GetBitmap("Print");
			tbbSaveToFile.Image = (System.Drawing.Image) ResourceLoaderGra.GetBitmap("SaveToFile");
			tbbFirstPage.Image = (System.Drawing.Image) ResourceLoaderGra.GetBitmap("First");
			tbbPreviousPage.Image = (System.Drawing.Image) ResourceLoaderGra.GetBitmap("Previous");
			tbbNextPage.Image = (System.Drawing.Image) ResourceLoaderGra.GetBitmap("Next");
			tbbLastPage.Image = (System.Drawing.Image) ResourceLoaderGra.GetBitmap("Last");
			tbbZoom.Image = (System.Drawing.Image) ResourceLoaderGra.GetBitmap("Zoom");

			// Update the control elements
			UpdateControlElements();
		}


		/// <summary>
		/// Casting with as means a wrong type or null in either argument leaves the control empty
		/// rather than throwing: the old report is cleared, nothing is loaded and the toolbar ends
		/// disabled.
		/// </summary>
		public void LoadRoute(object routeData, object refTable)
		{
			// Update in case language was changed in options dialog
			UpdateLanguageStrings();

			// Reset in case report document was already set
			crvCrystalReportViewer.ReportSource = null;
			// The viewer and report let go of the old data before the old RouteDataSource is
			// disposed, so neither is left pointing at a disposed data set.
			rptRouteMap.SetDataSource((DataSet)null);
			if (m_DataSource != null)
			{
				m_DataSource.Dispose();
				m_DataSource = null;
			}


			// Cast the generic objects to their concrete type
			RouteNode SelectedRoute = routeData as RouteNode;
			RefTable refDocument = refTable as RefTable;

			// Fill in the add-in information if concrete object is not null
			if (SelectedRoute != null && refDocument != null)
			{
				this.Update();

				// prepare data sources
				m_DataSource = new RouteDataSource(SelectedRoute, refDocument);

				// Load the report
				rptRouteMap.SetDataSource((DataSet)m_DataSource);

				// Parameters are filled after SetDataSource and before the viewer receives the
				// report, so the first rendering already carries them.
				m_DataSource.FillReportParameters(rptRouteMap);
				crvCrystalReportViewer.ReportSource = rptRouteMap;
				// This is the same value mnuZoomFitWidth_Click passes, so a newly loaded report
				// opens in that zoom mode.
				crvCrystalReportViewer.Zoom(1);
			}

			// Update the control elements 
			UpdateControlElements();
			
		}


		private void UpdateLanguageStrings()
		{
			// Update strings of tooltips and menu commands
			tbbPrint.ToolTipText = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_PRINT");
			tbbSaveToFile.ToolTipText = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_SAVETOFILE");
			tbbFirstPage.ToolTipText = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_FIRST");
			tbbPreviousPage.ToolTipText = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_PREVIOUS");
			tbbNextPage.ToolTipText = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_NEXT");
			tbbLastPage.ToolTipText = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_LAST");
			tbbZoom.ToolTipText = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_ZOOM");
			mnuZoom100.Text = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_ZOOM100");
			mnuZoomFitWidth.Text = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_ZOOMWIDTH");
			mnuFitPage.Text = ResourceLoaderStr.GetString("IDS_ROUTEMAP_TOOLBAR_ZOOMWHOLE");

			return;
		}


		/// <summary>
		/// Example: with no report, LastPageNumber stays 0 and CurrentPageNumber becomes 1, so all
		/// navigation is off. On page 1 of 3 only Next and Last are on; on page 3 of 3 only First
		/// and Previous are on.
		/// </summary>
		private void UpdateControlElements()
		{
			int LastPageNumber = 0;
			int CurrentPageNumber = 0;
				
			// Determine the last page number if the report source is set
			if (crvCrystalReportViewer.ReportSource != null)
			{
				// Determine the  page numbers
				ReportPageRequestContext context = new ReportPageRequestContext();
				// The last page comes from the report's format engine, while the current page
				// comes from the viewer.
				LastPageNumber = rptRouteMap.FormatEngine.GetLastPageNumber(context);
				CurrentPageNumber = crvCrystalReportViewer.GetCurrentPageNumber();
			}
	
			// Set current page number to 1 if page number is invalid
			if (CurrentPageNumber <= 0)
			{
				// A non-positive page from the viewer counts as page 1, which keeps First and
				// Previous off.
				CurrentPageNumber = 1;
			}

			// Update the toolbar
			tbbPrint.Enabled = m_DataSource != null;
			tbbSaveToFile.Enabled = m_DataSource != null;
			tbbFirstPage.Enabled = (m_DataSource != null) && (CurrentPageNumber > 1);
			tbbPreviousPage.Enabled = tbbFirstPage.Enabled;
			tbbNextPage.Enabled = (m_DataSource != null) && (CurrentPageNumber < LastPageNumber);
			tbbLastPage.Enabled = tbbNextPage.Enabled;
			tbbZoom.Enabled = m_DataSource != null;

			// Update the context menu
			mnuZoom100.Enabled = m_DataSource != null;
			mnuZoomFitWidth.Enabled = m_DataSource != null;
			mnuFitPage.Enabled = m_DataSource != null;
		}


		private void tbbPrint_Click(object sender, System.EventArgs e)
		{
		    crvCrystalReportViewer.PrintReport();
			UpdateControlElements();

		}

		private void tbbSaveToFile_Click(object sender, System.EventArgs e)
		{
			// Passes the report document itself, not the viewer, to RepCommon.SaveReportToFileDlg.
			RepCommon.SaveReportToFileDlg(rptRouteMap);
		}

		private void tbbFirstPage_Click(object sender, System.EventArgs e)
		{
			crvCrystalReportViewer.ShowFirstPage();
			UpdateControlElements();
		}

		private void tbbPreviousPage_Click(object sender, System.EventArgs e)
		{
			crvCrystalReportViewer.ShowPreviousPage();
			UpdateControlElements();
		}

		private void tbbNextPage_Click(object sender, System.EventArgs e)
		{
			crvCrystalReportViewer.ShowNextPage();
			UpdateControlElements();
		}

		private void tbbLastPage_Click(object sender, System.EventArgs e)
		{
			crvCrystalReportViewer.ShowLastPage();
			UpdateControlElements();
		}

		private void mnuZoom100_Click(object sender, System.EventArgs e)
		{
			// 100 here differs from the values 1 and 2 passed by the other two zoom items.
			crvCrystalReportViewer.Zoom(100);
			UpdateControlElements();
		}

		private void mnuZoomFitWidth_Click(object sender, System.EventArgs e)
		{
			crvCrystalReportViewer.Zoom(1);
		}

		private void mnuFitPage_Click(object sender, System.EventArgs e)
		{
			crvCrystalReportViewer.Zoom(2); // value of 2 is undocumented!!
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only when disposing is true; base cleanup runs in
			// both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.tbbPrint = new System.Windows.Forms.ToolStripButton();
			this.tbbSaveToFile = new System.Windows.Forms.ToolStripButton();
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
			this.rptRouteMap = new Zenledor.VDERouteMap.ReportRouteMap();
			this.crvCrystalReportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
			this.sfdSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.toolStrip.SuspendLayout();
			this.cmnuZoomMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbPrint,
            this.tbbSaveToFile,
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
			this.toolStrip.Size = new System.Drawing.Size(601, 25);
			this.toolStrip.TabIndex = 1;
			this.toolStrip.Text = "tbrToolBar";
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
			// tbbSaveToFile
			// 
			this.tbbSaveToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbSaveToFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbSaveToFile.Name = "tbbSaveToFile";
			this.tbbSaveToFile.Size = new System.Drawing.Size(23, 22);
			this.tbbSaveToFile.Text = "tbbSaveToFile";
			this.tbbSaveToFile.Click += new System.EventHandler(this.tbbSaveToFile_Click);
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
			// crvCrystalReportViewer
			// 
			this.crvCrystalReportViewer.ActiveViewIndex = -1;
			this.crvCrystalReportViewer.DisplayGroupTree = false;
			this.crvCrystalReportViewer.DisplayStatusBar = false;
			this.crvCrystalReportViewer.DisplayToolbar = false;
			this.crvCrystalReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.crvCrystalReportViewer.EnableDrillDown = false;
			this.crvCrystalReportViewer.Location = new System.Drawing.Point(0, 0);
			this.crvCrystalReportViewer.Name = "crvCrystalReportViewer";
			this.crvCrystalReportViewer.SelectionFormula = "";
			this.crvCrystalReportViewer.Size = new System.Drawing.Size(601, 453);
			this.crvCrystalReportViewer.TabIndex = 0;
			this.crvCrystalReportViewer.ViewTimeSelectionFormula = "";
			// 
			// sfdSaveFileDialog
			// 
			this.sfdSaveFileDialog.DefaultExt = "rtf";
			this.sfdSaveFileDialog.RestoreDirectory = true;
			this.sfdSaveFileDialog.SupportMultiDottedExtensions = true;
			// 
			// RouteMapUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.crvCrystalReportViewer);
			this.Name = "RouteMapUserControl";
			this.Size = new System.Drawing.Size(601, 453);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.cmnuZoomMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
