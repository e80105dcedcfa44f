/*
 * Shows a Crystal Reports view of the inspection parameters held in an InspectionMissingDataDO, in
 * separate vibro, tacho and regime sections, with header texts and counts taken from an
 * InspectionDetail and a MachineNode. The constructor stores its inputs, sets up the controls and
 * then calls LoadRep. LoadRep builds a MissingDataDS through GetDataSource, binds it to a new
 * report and calls FillReportParams. FillReportParams sets the report parameters and writes the
 * logo into the dataset's ReportPics row, so GetDataSource must run before it. The toolbar and
 * menu handlers drive the viewer, and most of them call UpdateControlElements to enable or disable
 * the paging buttons again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;

using CrystalDecisions.Shared;

using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDEReports {
    public partial class MissingDataRptForm : Form {
        #region ForSessionRestore
        /// <summary>
        /// Holds the three parameter lists and the Date that become the report's rows, its
        /// section-hide flags and its Interval parameter; it is set once in the constructor.
        /// </summary>
        readonly InspectionMissingDataDO m_Data;
        #endregion
        /// <summary>
        /// Dataset bound to the current report; LoadRep replaces it and Dispose releases it. While
        /// it is null, UpdateControlElements disables every print, save, paging and zoom control.
        /// </summary>
        private MissingDataDS m_DataSource;
        /// <summary>
        /// Guard that makes UpdateLanguageStrings assign the tooltip and menu texts only on its
        /// first call.
        /// </summary>
        private bool m_stringsWereLoaded;
        /// <summary>
        /// Supplies FullPath and, through ParentWorkShop, ParentPlant and ParentOrganization, the
        /// organization name; FillReportParams dereferences each link of that chain.
        /// </summary>
        readonly MachineNode m_Machine;
        /// <summary>
        /// Supplies the total and measured counts that FillReportParams formats into the section
        /// header texts.
        /// </summary>
        readonly InspectionDetail m_Insp;
        readonly RefTable m_RefTable;

        #region Controls Declaration

        private System.ComponentModel.IContainer components;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer;
        private ToolStrip toolStrip;
        private ToolStripButton tbbPrint;
        private ToolStripButton tbbSaveToFile;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tbbFirstPage;
        private ToolStripButton tbbPreviousPage;
        private ToolStripButton tbbLastPage;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton tbbZoom;
        private ToolStripButton tbbNextPage;
        private SaveFileDialog sfdSaveFileDialog;
        private ContextMenuStrip cmnuZoomMenuStrip;
        private ToolStripMenuItem mnuZoom100;
        private ToolStripMenuItem mnuZoomFitWidth;
        private ToolStripMenuItem mnuFitPage;
        private ContextMenuStrip cmnuReport;
        private ToolStripMenuItem SaveReportTSMItem;
        private ToolStripMenuItem printReportTSMItem;
        private ToolTip toolTip1;

        #endregion
        /// <summary>
        /// InitializeComponent creates a first instance; LoadRep closes it and assigns a new one on
        /// every load.
        /// </summary>
        private MissingDataRpt rptMissingDataRpt;

        #region MissingDataRptForm
        public MissingDataRptForm(InspectionMissingDataDO data, MachineNode machine, InspectionDetail insp, RefTable refTable) {
            m_Data = data;
            m_Machine = machine;
            m_Insp = insp;
            m_RefTable = refTable;

            // Must run before any control below is touched, because the control fields are only
            // created here.
            InitializeComponent();

            this.crystalReportViewer.BorderStyle = BorderStyle.None;
            this.crystalReportViewer.ReportSource = null;

            this.Text = ResourceLoaderStr.GetString("IDS_MissingDataRpt_TableName");
            this.tbbPrint.Image = ResourceLoaderGra.GetBitmap("Print");
            this.tbbSaveToFile.Image = ResourceLoaderGra.GetBitmap("SaveToFile");
            this.tbbFirstPage.Image = ResourceLoaderGra.GetBitmap("First");
            this.tbbPreviousPage.Image = ResourceLoaderGra.GetBitmap("Previous");
            this.tbbNextPage.Image = ResourceLoaderGra.GetBitmap("Next");
            this.tbbLastPage.Image = ResourceLoaderGra.GetBitmap("Last");
            this.tbbZoom.Image = ResourceLoaderGra.GetBitmap("Zoom");

            // No report source and no dataset exist yet at this point, so this call leaves every
            // action control disabled until LoadRep has run.
            UpdateControlElements();
            UpdateLanguageStrings();
            LoadRep();
        }
        #endregion
        #region LoadRep
        private void LoadRep() {
            crystalReportViewer.Visible = true;
            // The viewer is detached before the previous report is closed; on the first call this
            // closes the instance created by InitializeComponent.
            this.crystalReportViewer.ReportSource = null;
            this.rptMissingDataRpt.Close();

            // The dataset from an earlier load is cleared and released; on the first load it is
            // still null and this block is skipped.
            if (m_DataSource != null) {
                m_DataSource.Clear();
                m_DataSource.Dispose();
                m_DataSource = null;
            }

            // Forces a repaint of the form before the data and the report are rebuilt.
            this.Update();

            m_DataSource = GetDataSource();

            this.rptMissingDataRpt = new MissingDataRpt();
            this.rptMissingDataRpt.SetDataSource(m_DataSource);

            // Must come after SetDataSource and after m_DataSource is assigned, because it indexes
            // m_DataSource.ReportPics[0].
            FillReportParams();

            this.crystalReportViewer.ReportSource = rptMissingDataRpt;
            // Uses the same zoom value as mnuZoomFitWidth_Click.
            this.crystalReportViewer.Zoom(1);

            // Runs again now that ReportSource is set, so the page count comes from the new
            // report.
            UpdateControlElements();
        }
        #endregion
        #region GetDataSource
        /// <summary>
        /// One row per parameter without a measurement, in the order of m_Data's lists, and the
        /// single ReportPics row FillReportParams writes the logo into.
        /// </summary>
        private MissingDataDS GetDataSource() {
            // Example: 3 vibro channels, no tacho channels and 2 regime parameters give 3 Vibro
            // rows, 0 Tacho rows, 2 Regime rows and the one ReportPics row.
            MissingDataDS ret = new MissingDataDS();
            // Added with a null logo so that the row exists before FillReportParams fills it in by
            // index 0.
            ret.ReportPics.AddReportPicsRow(null);
            foreach (InspectionParameter param in m_Data.VibroChannels)
                ret.Vibro.AddParametersRow(param.Name);
            foreach (InspectionParameter param in m_Data.TachoChannels)
                ret.Tacho.AddParametersRow(param.Name);
            foreach (InspectionParameter param in m_Data.RegimeParameters)
                ret.Regime.AddParametersRow(param.Name);
            return ret;
        }
        #endregion
        #region FillReportParams
        private void FillReportParams() {

            // A section is hidden only when its list is empty; for example, TachoChannels.Count ==
            // 0 sets HideTacho to true.
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_HideVibro.ParameterFieldName, m_Data.VibroChannels.Count == 0);
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_HideTacho.ParameterFieldName, m_Data.TachoChannels.Count == 0);
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_HideRegime.ParameterFieldName, m_Data.RegimeParameters.Count == 0);

            // Each header text is a resource format string with the count placed at {0}; for
            // example, a format of "Total: {0}" with VibroTotal = 12 gives "Total: 12". The three
            // measured texts all use the same IDS_MissingDataRpt_Measured format.
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_VibroParamCountText.ParameterFieldName,
                String.Format(ResourceLoaderStr.GetString("IDS_MissingDataRpt_VibroTotal"), m_Insp.VibroTotal));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_VibroParamMeasuredText.ParameterFieldName,
                String.Format(ResourceLoaderStr.GetString("IDS_MissingDataRpt_Measured"), m_Insp.VibroMeasurement));

            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_TachoParamCountText.ParameterFieldName,
                String.Format(ResourceLoaderStr.GetString("IDS_MissingDataRpt_TachoTotal"), m_Insp.TachoTotal));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_TachoParamMeasuredText.ParameterFieldName,
                String.Format(ResourceLoaderStr.GetString("IDS_MissingDataRpt_Measured"), m_Insp.TachoMeasurement));

            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_RegimeParamCountText.ParameterFieldName,
                String.Format(ResourceLoaderStr.GetString("IDS_MissingDataRpt_RegimeTotal"), m_Insp.ParametersTotal));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_RegimeParamMeasuredText.ParameterFieldName,
                String.Format(ResourceLoaderStr.GetString("IDS_MissingDataRpt_Measured"), m_Insp.ParametersMeasurement));

            // The Interval parameter receives m_Data.Date as it is, with no formatting.
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Interval.ParameterFieldName, m_Data.Date);
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Machine.ParameterFieldName, m_Machine.FullPath);
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Organization.ParameterFieldName,
                m_Machine.ParentWorkShop.ParentPlant.ParentOrganization.NodeName);

            // Fixed captions come straight from the string resources with no formatting.
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_DateText.ParameterFieldName, 
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_Date"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_IntervalText.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_Interval"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_MachineText.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_MachineText"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_MissedData.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_MissedData"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_RegimeParamText.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_RegimeParamText"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_TableName.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_TableName"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_TachoParamText.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_TachoParamText"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_VibroParamText.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_VibroParamText"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_PageN.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_PAGEN"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_ofM.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_OFM"));

            // Column headers; all three Measure columns share IDS_MissingDataRpt_Measure.
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Vibro_VibroName.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_VibroName"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Vibro_VibroDir.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_Dir"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Vibro_VibroCode.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_Code"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Vibro_VibroMeasure.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_Measure"));

            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Tacho_TachoName.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_TachoName"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Tacho_TachoMeasure.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_Measure"));

            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Regime_RegimeName.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_RegimeName"));
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Regime_RegimeMeasure.ParameterFieldName,
                ResourceLoaderStr.GetString("IDS_MissingDataRpt_Measure"));

            // The logo bitmap is encoded to PNG bytes through a MemoryStream and stored in the
            // dataset's picture row; the using blocks dispose both the image and the stream.
            using (Image img = ResourceLoaderGra.GetBitmap("Logo")) {
                byte[] bytes;
                using (MemoryStream ms = new MemoryStream()) {
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    bytes = ms.ToArray();
                    ms.Close();
                }
                m_DataSource.ReportPics[0].logo = bytes;
            }

            // Each of the two footer strings is preceded by a newline and a tab.
            rptMissingDataRpt.SetParameterValue(rptMissingDataRpt.Parameter_Footer.ParameterFieldName,
                String.Format("\n\t{0}\n\t{1}", ResourceLoaderStr.GetString("IDS_SOFTWARE"), ResourceLoaderStr.GetString("IDS_ZENLEDOR")));
        }
        #endregion

        #region UpdateLanguageStrings
        private void UpdateLanguageStrings() {
            // Returns at once after the first successful call, so later calls do not reassign any
            // text.
            if (m_stringsWereLoaded) return;

            tbbPrint.ToolTipText = ResourceLoaderStr.GetString("IDS_TOOLBAR_PRINT");
            tbbSaveToFile.ToolTipText = ResourceLoaderStr.GetString("IDS_TOOLBAR_SAVETOFILE");
            tbbFirstPage.ToolTipText = ResourceLoaderStr.GetString("IDS_TOOLBAR_FIRST");
            tbbPreviousPage.ToolTipText = ResourceLoaderStr.GetString("IDS_TOOLBAR_PREVIOUS");
            tbbNextPage.ToolTipText = ResourceLoaderStr.GetString("IDS_TOOLBAR_NEXT");
            tbbLastPage.ToolTipText = ResourceLoaderStr.GetString("IDS_TOOLBAR_LAST");
            tbbZoom.ToolTipText = ResourceLoaderStr.GetString("IDS_TOOLBAR_ZOOM");
            mnuZoom100.Text = ResourceLoaderStr.GetString("IDS_TOOLBAR_ZOOM100");
            mnuZoomFitWidth.Text = ResourceLoaderStr.GetString("IDS_TOOLBAR_ZOOMWIDTH");
            mnuFitPage.Text = ResourceLoaderStr.GetString("IDS_TOOLBAR_ZOOMWHOLE");
            SaveReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_SAVEREPORT");
            printReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_PRINTREPORT");

            m_stringsWereLoaded = true;
        }
        #endregion
        #region UpdateControlElements
        private void UpdateControlElements() {
            var pageCount = 0;
            var viewedPageCount = 0;

            // Page numbers are read only when a report is attached; otherwise both counts stay 0.
            if (this.crystalReportViewer.ReportSource != null) {
                var requestContext = new ReportPageRequestContext();
                // Asks the report's format engine for its last page number, using a new, empty
                // request context.
                pageCount = rptMissingDataRpt.FormatEngine.GetLastPageNumber(requestContext);
                viewedPageCount = this.crystalReportViewer.GetCurrentPageNumber();
            }
            // Treats the viewer's current page as at least 1. For example, with no report
            // attached, pageCount = 0 and the page is 1, so Next and Last stay disabled.
            if (viewedPageCount <= 0) viewedPageCount = 1;
            var enable = (m_DataSource != null);
            tbbPrint.Enabled = enable;
            tbbSaveToFile.Enabled = enable;
            // The context-menu items are hidden rather than disabled when there is no dataset.
            SaveReportTSMItem.Visible = enable;
            printReportTSMItem.Visible = enable;
            // Example: with 3 pages, page 1 disables First and Previous and enables Next and Last;
            // page 3 does the reverse. A one-page report disables all four.
            tbbFirstPage.Enabled = enable && viewedPageCount > 1;
            tbbPreviousPage.Enabled = tbbFirstPage.Enabled;
            tbbNextPage.Enabled = enable && viewedPageCount < pageCount;
            tbbLastPage.Enabled = tbbNextPage.Enabled;
            tbbZoom.Enabled = enable;
            mnuZoom100.Enabled = enable;
            mnuZoomFitWidth.Enabled = enable;
            mnuFitPage.Enabled = enable;
        }
        #endregion

        #region Tool Strip Buttons handlers
        /// <summary>
        /// Also handles printReportTSMItem's Click event.
        /// </summary>
        private void tbbPrint_Click(object sender, EventArgs e) {
            this.crystalReportViewer.PrintReport();
            UpdateControlElements();
        }

        /// <summary>
        /// Also handles SaveReportTSMItem's Click event; it does not refresh the control states
        /// afterward.
        /// </summary>
        private void tbbSaveToFile_Click(object sender, EventArgs e) {
            RepCommon.SaveReportToFileDlg(rptMissingDataRpt);
        }

        private void tbbFirstPage_Click(object sender, EventArgs e) {
            this.crystalReportViewer.ShowFirstPage();
            UpdateControlElements();
        }

        private void tbbPreviousPage_Click(object sender, EventArgs e) {
            this.crystalReportViewer.ShowPreviousPage();
            UpdateControlElements();
        }

        private void tbbNextPage_Click(object sender, EventArgs e) {
            this.crystalReportViewer.ShowNextPage();
            UpdateControlElements();
        }

        private void tbbLastPage_Click(object sender, EventArgs e) {
            this.crystalReportViewer.ShowLastPage();
            UpdateControlElements();
        }

        /// <summary>
        /// Unlike the other two zoom handlers, this one refreshes the control states afterward.
        /// </summary>
        private void mnuZoom100_Click(object sender, EventArgs e) {
            this.crystalReportViewer.Zoom(100);
            UpdateControlElements();
        }

        private void mnuZoomFitWidth_Click(object sender, EventArgs e) {
            // Neither this handler nor mnuFitPage_Click calls UpdateControlElements.
            this.crystalReportViewer.Zoom(1);
        }

        private void mnuFitPage_Click(object sender, EventArgs e) {
            this.crystalReportViewer.Zoom(2);
        }
        #endregion

        #region Standard methods
        /// <summary>
        /// Releases resources in a set order: the viewer is detached first, then the report is
        /// closed and disposed, then the dataset is released, and finally the designer components.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (crystalReportViewer != null) {
                    crystalReportViewer.ReportSource = null;
                }
                if (rptMissingDataRpt != null) {
                    rptMissingDataRpt.Close();
                    rptMissingDataRpt.Dispose();
                    rptMissingDataRpt = null;
                }
                if (m_DataSource != null) {
                    m_DataSource.Dispose();
                    m_DataSource = null;
                }
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the zoom drop-down and the viewer. cmnuReport serves as the context
        /// menu of both the viewer and the form, and its two items reuse the toolbar's save and
        /// print handlers. The viewer's own toolbar, status bar and group tree are switched off, so
        /// paging and zoom are available only through this form's toolbar.
        /// </summary>
        private void InitializeComponent() {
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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.rptMissingDataRpt = new MissingDataRpt();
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
            this.toolStrip.Size = new System.Drawing.Size(842, 25);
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
            this.cmnuZoomMenuStrip.Size = new System.Drawing.Size(144, 70);
            // 
            // mnuZoom100
            // 
            this.mnuZoom100.Name = "mnuZoom100";
            this.mnuZoom100.ShowShortcutKeys = false;
            this.mnuZoom100.Size = new System.Drawing.Size(143, 22);
            this.mnuZoom100.Text = "mnuZoom100";
            this.mnuZoom100.Click += new System.EventHandler(this.mnuZoom100_Click);
            // 
            // mnuZoomFitWidth
            // 
            this.mnuZoomFitWidth.Name = "mnuZoomFitWidth";
            this.mnuZoomFitWidth.ShowShortcutKeys = false;
            this.mnuZoomFitWidth.Size = new System.Drawing.Size(143, 22);
            this.mnuZoomFitWidth.Text = "mnuZoomFitWidth";
            this.mnuZoomFitWidth.Click += new System.EventHandler(this.mnuZoomFitWidth_Click);
            // 
            // mnuFitPage
            // 
            this.mnuFitPage.Name = "mnuFitPage";
            this.mnuFitPage.ShowShortcutKeys = false;
            this.mnuFitPage.Size = new System.Drawing.Size(143, 22);
            this.mnuFitPage.Text = "mnuFitPage";
            this.mnuFitPage.Click += new System.EventHandler(this.mnuFitPage_Click);
            // 
            // crystalReportViewer
            // 
            this.crystalReportViewer.ActiveViewIndex = -1;
            this.crystalReportViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.crystalReportViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewer.ContextMenuStrip = this.cmnuReport;
            this.crystalReportViewer.DisplayGroupTree = false;
            this.crystalReportViewer.DisplayStatusBar = false;
            this.crystalReportViewer.DisplayToolbar = false;
            this.crystalReportViewer.EnableDrillDown = false;
            this.crystalReportViewer.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer.Name = "crystalReportViewer";
            this.crystalReportViewer.SelectionFormula = "";
            this.crystalReportViewer.Size = new System.Drawing.Size(842, 512);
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
            this.cmnuReport.Size = new System.Drawing.Size(114, 48);
            // 
            // SaveReportTSMItem
            // 
            this.SaveReportTSMItem.Name = "SaveReportTSMItem";
            this.SaveReportTSMItem.Size = new System.Drawing.Size(113, 22);
            this.SaveReportTSMItem.Text = "Save report";
            this.SaveReportTSMItem.Click += new System.EventHandler(this.tbbSaveToFile_Click);
            // 
            // printReportTSMItem
            // 
            this.printReportTSMItem.Name = "printReportTSMItem";
            this.printReportTSMItem.Size = new System.Drawing.Size(113, 22);
            this.printReportTSMItem.Text = "Print report";
            this.printReportTSMItem.Click += new System.EventHandler(this.tbbPrint_Click);
            // 
            // sfdSaveFileDialog
            // 
            this.sfdSaveFileDialog.DefaultExt = "rtf";
            this.sfdSaveFileDialog.RestoreDirectory = true;
            this.sfdSaveFileDialog.SupportMultiDottedExtensions = true;
            // 
            // MissingDataRptForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(842, 512);
            this.ContextMenuStrip = this.cmnuReport;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.crystalReportViewer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MissingDataRptForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.cmnuZoomMenuStrip.ResumeLayout(false);
            this.cmnuReport.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
