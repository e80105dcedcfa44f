/*
 * Shows a correlation table taken from a DataGridView as a Crystal report in a viewer with its own
 * toolbar and context menu. The constructor stores the grids and context, localizes the form and
 * calls LoadRep. LoadRep builds a CorrRepDS through GetDataSource, binds it to a new Corr report,
 * fills the report's text parameters and logo through FillReportParams, and gives the report to
 * the viewer. Rows of the optional fixed grid go to the Fixed table and are left out of the
 * correlation tables. After each page move, 100% zoom or print, UpdateControlElements recomputes
 * which buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace Zenledor.VDETrendCorrelations
{
    public partial class CorrRepForm : Form
    {
        #region Field

        /// <summary>
        /// Dataset bound to the current report; null until LoadRep first runs, and
        /// UpdateControlElements treats null as "no report" and disables every action.
        /// </summary>
        private CorrRepDS m_DataSource;
        /// <summary>
        /// Set by UpdateLanguageStrings so the resource strings are applied at most once per form.
        /// </summary>
        private bool m_stringsWereLoaded;

        /// <summary>
        /// Main grid: column 0 holds the row names and each later column is one correlation column
        /// copied into the report.
        /// </summary>
        private readonly DataGridView m_Dgv;
        /// <summary>
        /// Optional fixed grid; when present, its rows are left out of the main tables and the main
        /// grid's data starts at column 2 instead of 1.
        /// </summary>
        private readonly DataGridView m_DgvFix;
        private readonly VDEHModel.MachineNode m_Machine;
        private readonly CorrType m_CorrType;
        private readonly int m_FixCount;
        /// <summary>
        /// May be null, in which case the unit column of the Fixed table stays empty.
        /// </summary>
        private VDEFacade.RefTableUnits m_Units;
        private readonly DateTime m_From, m_To;


        #endregion

        #region Constructors

        /// <summary>
        /// Only dgv is checked; dgvFix and units may be null, but machine must not be, since
        /// FillReportParams dereferences it and its parent chain.
        /// </summary>
        public CorrRepForm(VDEHModel.MachineNode machine, DataGridView dgv, DataGridView dgvFix, CorrType type, int fixCount, VDEFacade.RefTableUnits units, DateTime from, DateTime to)
        {
            if (dgv == null)
            {
                throw new Exception();
            }

            m_Dgv = dgv;
            m_DgvFix = dgvFix;
            m_Machine = machine;
            m_CorrType = type;
            m_FixCount = fixCount;
            m_Units = units;
            m_From = from;
            m_To = to;
            InitializeComponent();
            // The title key depends on the correlation type, e.g. a type whose text is X gives the
            // key IDS_XTABLE; FillReportParams reuses the same key for the table name.
            Text = ResourceLoaderStr.GetString(String.Format("IDS_{0}TABLE", m_CorrType));

            tbbPrint.Image = ResourceLoaderGra.GetBitmap("Print");
            tbbSaveToFile.Image = ResourceLoaderGra.GetBitmap("SaveToFile");
            tbbFirstPage.Image = ResourceLoaderGra.GetBitmap("First");
            tbbPreviousPage.Image = ResourceLoaderGra.GetBitmap("Previous");
            tbbNextPage.Image = ResourceLoaderGra.GetBitmap("Next");
            tbbLastPage.Image = ResourceLoaderGra.GetBitmap("Last");
            tbbZoom.Image = ResourceLoaderGra.GetBitmap("Zoom");

            // Runs before the report exists, so every action starts disabled; LoadRep calls it
            // again once the report is bound.
            UpdateControlElements();
            UpdateLanguageStrings();
            LoadRep();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the report from scratch; detaching the viewer and closing the old report before
        /// disposing the old dataset keeps the viewer from pointing at released data.
        /// </summary>
        private void LoadRep()
        {
            crystalReportViewer.Visible = true;
            crystalReportViewer.ReportSource = null;
            rptCorrRepDoc.Close();

            if (m_DataSource != null)
            {
                m_DataSource.Clear();
                m_DataSource.Dispose();
                m_DataSource = null;
            }

            // Repaints the form before the possibly slow dataset build.
            Update();
            m_DataSource = GetDataSource(m_Dgv);
            rptCorrRepDoc = new Corr();
            rptCorrRepDoc.SetDataSource(m_DataSource);
            // Must follow the assignment of m_DataSource, because FillReportParams writes the logo
            // into that dataset's first ReportPics row.
            FillReportParams();
            crystalReportViewer.ReportSource = rptCorrRepDoc;
            crystalReportViewer.Zoom(100);
            UpdateControlElements();
        }

        /// <summary>
        /// Fills every text parameter of the report from the string resources and the form's
        /// context, then stores the logo as PNG bytes in the dataset.
        /// </summary>
        private void FillReportParams()
        {
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_AvgText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_AVG"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_CountText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_COUNT"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_IntervalTextF.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_INTERVAL"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_LevelText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_LEVEL"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_MaxText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_MAX"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_MeasureText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_MEASURE"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_MinText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_MIN"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Fixed_ParamNameText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_FIXED_PARAMNAME"));

            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Continue.ParameterFieldName, ResourceLoaderStr.GetString("IDS_CONTINUE"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_DateText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DATE"));
            // The fix count is wrapped in b tags before being placed into the IDS_FIXEDTEXT format
            // string.
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_FixedText.ParameterFieldName, String.Format(ResourceLoaderStr.GetString("IDS_FIXEDTEXT"), "<b>" + m_FixCount + "</b>"));
            // Both ends use the short date format of the current culture.
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Interval.ParameterFieldName, String.Format("{0} - {1}", m_From.ToShortDateString(), m_To.ToShortDateString()));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_IntervalText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_INTERVAL"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Machine.ParameterFieldName, m_Machine.FullPath);
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_MachineText.ParameterFieldName, ResourceLoaderStr.GetString("IDS_MACHINE"));
            // Walks machine, workshop, plant and organization; any missing parent along this chain
            // throws here.
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Organization.ParameterFieldName, m_Machine.ParentWorkShop.ParentPlant.ParentOrganization.NodeName);
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_TableCorrName.ParameterFieldName, ResourceLoaderStr.GetString("IDS_CORRTABLE"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_TableName.ParameterFieldName, ResourceLoaderStr.GetString(String.Format("IDS_{0}TABLE", m_CorrType)));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_PageN.ParameterFieldName, ResourceLoaderStr.GetString("IDS_PAGEN"));
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_ofM.ParameterFieldName, ResourceLoaderStr.GetString("IDS_OFM"));

            using (Image img = ResourceLoaderGra.GetBitmap("Logo"))
            {
                byte[] image;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                    image = memoryStream.ToArray();
                    memoryStream.Close();
                }
                // Row 0 exists because GetDataSource adds exactly one ReportPics row.
                m_DataSource.ReportPics[0].logo = image;
            }
            rptCorrRepDoc.SetParameterValue(rptCorrRepDoc.Parameter_Footer.ParameterFieldName, String.Format("\n\t{0}\n\t{1}"
                , ResourceLoaderStr.GetString("IDS_SOFTWARE")
                , ResourceLoaderStr.GetString("IDS_ZENLEDOR"))
                );
        }

        /// <summary>
        /// Builds the report dataset: fixed rows into the Fixed table, and main grid cells spread
        /// over tables Corr1 to Corr4 with at most eight columns each.
        /// </summary>
        private CorrRepDS GetDataSource(DataGridView dgv)
        {
            Cursor.Current = Cursors.WaitCursor;

            CorrRepDS temp = new CorrRepDS();
            // Creates the single ReportPics row that FillReportParams later overwrites with the
            // logo bytes.
            temp.ReportPics.AddReportPicsRow(new byte[0]);
            int cNum = 1;
            DataTable dt = temp.Tables["Corr" + cNum];

            List<object> fx = new List<object>();

            if (m_DgvFix != null)
            {
                // Each fixed row must have at least seven cells: cell 0 is the name, cells 1 to 6
                // fill data[2] to data[7], and data[1] receives the unit abbreviation.
                foreach (DataGridViewRow r in m_DgvFix.Rows)
                {
                    object[] data = new object[8];
                    // These names are later compared with cell 0 of the main grid through object
                    // equality, so a row is skipped only when its value equals one of these.
                    fx.Add(r.Cells[0].Value);
                    data[0] = r.Cells[0].Value;

                    VDEConnectivity.TrendHandlerDO th = r.Tag as VDEConnectivity.TrendHandlerDO;
                    if (th != null && m_Units != null)
                    {
                        // Only set when the row tag is a TrendHandlerDO and units were supplied;
                        // otherwise the unit stays null.
                        data[1] = m_Units.GetUnit(th.Parameter.UnitType).UnitNameAbbrev;
                    }

                    data[2] = r.Cells[1].Value;
                    data[3] = r.Cells[2].Value;
                    data[4] = r.Cells[3].Value;
                    data[5] = r.Cells[4].Value;
                    data[6] = r.Cells[5].Value;
                    data[7] = r.Cells[6].Value;
                    temp.Fixed.Rows.Add(data);
                }
            }

            // The first data column is 2 with a fixed grid and 1 without, and every earlier column
            // is skipped.
            for (int colI = m_DgvFix != null ? 2 : 1; colI < dgv.ColumnCount; colI++)
            {
                for (int rowI = 0; rowI < dgv.RowCount; rowI++)
                {
                    if (!fx.Contains(dgv.Rows[rowI].Cells[0].Value))
                    {
                        // Each cell becomes one row: column header, row name, column index, row
                        // index, cell value.
                        dt.Rows.Add(dgv.Columns[colI].HeaderText, dgv.Rows[rowI].Cells[0].Value, colI, rowI, dgv.Rows[rowI].Cells[colI].Value);
                    }
                }

                // Switches tables after every eighth data column: without a fixed grid, columns 1
                // to 8 fill Corr1 and 9 to 16 fill Corr2; with one, columns 2 to 9 fill Corr1.
                if ((m_DgvFix != null ? (colI - 1) % 8 : colI % 8) == 0)
                {
                    // After Corr4 is full the loop stops, so at most 32 data columns reach the
                    // report; without a fixed grid, columns from 33 on are dropped.
                    if (cNum >= 4)
                    {
                        break;
                    }
                    dt = temp.Tables["Corr" + ++cNum];
                }
            }

            return temp;
        }

        private void UpdateLanguageStrings()
        {
            if (m_stringsWereLoaded)
            {
                return;
            }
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

            this.SaveReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_SAVEREPORT");
            this.printReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_PRINTREPORT");

            m_stringsWereLoaded = true;
        }

        /// <summary>
        /// Enables the actions from whether a dataset exists and from the current and last page
        /// numbers.
        /// </summary>
        private void UpdateControlElements()
        {
            int lastPageNumber = 0;
            int currentPageNumber = 0;

            if (crystalReportViewer.ReportSource != null)
            {
                ReportPageRequestContext reportPageRequestContext = new ReportPageRequestContext();
                lastPageNumber = rptCorrRepDoc.FormatEngine.GetLastPageNumber(reportPageRequestContext);
                currentPageNumber = crystalReportViewer.GetCurrentPageNumber();
            }

            // With no report source both numbers stay 0; current becomes 1, so neither the
            // backward nor the forward buttons are enabled.
            if (currentPageNumber <= 0)
            {
                currentPageNumber = 1;
            }

            Boolean reportExists = (m_DataSource != null);
            tbbPrint.Enabled = reportExists;
            tbbSaveToFile.Enabled = reportExists;
            // The context menu items are hidden rather than disabled when no report exists.
            this.SaveReportTSMItem.Visible = reportExists;
            this.printReportTSMItem.Visible = reportExists;

            // For example, page 1 of 3 disables First and Previous and enables Next and Last; on
            // page 3 of 3 the reverse holds.
            tbbFirstPage.Enabled = reportExists && (currentPageNumber > 1);
            tbbPreviousPage.Enabled = tbbFirstPage.Enabled;

            tbbNextPage.Enabled = reportExists && (currentPageNumber < lastPageNumber);
            tbbLastPage.Enabled = tbbNextPage.Enabled;

            tbbZoom.Enabled = reportExists;
            mnuZoom100.Enabled = reportExists;
            mnuZoomFitWidth.Enabled = reportExists;
            mnuFitPage.Enabled = reportExists;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Also handles the Print report context menu item.
        /// </summary>
        private void tbbPrint_Click(object sender, EventArgs e)
        {
            crystalReportViewer.PrintReport();
            UpdateControlElements();
        }

        /// <summary>
        /// Also handles the Save report context menu item; it passes the report to the shared save
        /// dialog and does not refresh the toolbar.
        /// </summary>
        private void tbbSaveToFile_Click(object sender, EventArgs e)
        {
            VDEReports.RepCommon.SaveReportToFileDlg(rptCorrRepDoc);
        }

        private void tbbFirstPage_Click(object sender, EventArgs e)
        {
            crystalReportViewer.ShowFirstPage();
            UpdateControlElements();
        }

        private void tbbPreviousPage_Click(object sender, EventArgs e)
        {
            crystalReportViewer.ShowPreviousPage();
            UpdateControlElements();
        }

        private void tbbNextPage_Click(object sender, EventArgs e)
        {
            crystalReportViewer.ShowNextPage();
            UpdateControlElements();
        }

        private void tbbLastPage_Click(object sender, EventArgs e)
        {
            crystalReportViewer.ShowLastPage();
            UpdateControlElements();
        }

        private void mnuZoom100_Click(object sender, EventArgs e)
        {
            crystalReportViewer.Zoom(100);
            UpdateControlElements();
        }

        private void mnuZoomFitWidth_Click(object sender, EventArgs e)
        {
            // Unlike the 100% zoom, this handler and the next one leave the toolbar state as it
            // is.
            crystalReportViewer.Zoom(1);
        }

        private void mnuFitPage_Click(object sender, EventArgs e)
        {
            crystalReportViewer.Zoom(2);
        }

        #endregion
    }
}
