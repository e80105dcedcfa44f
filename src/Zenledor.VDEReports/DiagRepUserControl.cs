/*
 * A WinForms control that shows a diagnostic report in a Crystal Reports viewer, with its own
 * toolbar and context menu. The host calls InitReport to supply the create and change-parameters
 * callbacks and sets Filter. It then calls LoadDiagRep with report data, or ShowNotCreatedReport
 * or ShowNoData to show a message instead. LoadDiagRep builds a typed dataset: one shop row per
 * input report, machine rows sorted by organization, plant, shop and machine code, and generated
 * state and time-axis images. It then passes the localized captions to report parameters. After
 * each load or navigation, UpdateControlElements re-enables buttons from whether a data source
 * exists and where the current page sits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Zenledor.VDEFacade;

namespace Zenledor.VDEReports
{
  public class DiagRepUserControl : UserControl
  {
    /// <summary>
    /// Dataset behind the shown report, or null while a message is shown. UpdateControlElements
    /// uses its presence to enable print, save, zoom and navigation.
    /// </summary>
    private DiagRepViewDataSource m_DataSource;
    /// <summary>
    /// Guard so UpdateLanguageStrings fills tooltips and menu texts only once per control.
    /// </summary>
    private Boolean m_stringsWereLoaded = false;
    private DiagRepFilterDO m_filter;
    /// <summary>
    /// Report period: it starts as Filter's range, and GetDataSource widens it to cover every input
    /// report. FillReportParams reads both values, so GetDataSource must run first.
    /// </summary>
    private DateTime m_DateFrom, m_DateTo;

    private IContainer components;
    private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewerInsp;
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
    private ToolStripButton tbbCreate;
    private ToolStripButton tbbParameters;
    private ToolStripSeparator toolStripSeparator3;
    private Label lblMessage;
    private ContextMenuStrip cmnuReport;
    private ToolStripMenuItem CreateReportTSMItem;
    private ToolStripMenuItem SaveReportTSMItem;
    private ToolStripMenuItem printReportTSMItem;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem reportParametersTSMItem;
    /// <summary>
    /// The designer creates this document, and LoadDiagRep replaces it on every load after closing
    /// the previous one.
    /// </summary>
    private DiagRep rptDiagRepDoc;
    private ToolTip toolTip1;

    /// <summary>
    /// Loads toolbar images from resource bitmaps, then runs UpdateControlElements with no data
    /// source, so print, save, zoom and navigation start disabled. Localized texts are loaded
    /// later, by InitReport or LoadDiagRep.
    /// </summary>
    public DiagRepUserControl()
    {
      InitializeComponent();

      crystalReportViewerInsp.BorderStyle = BorderStyle.None;
      tbbCreate.Image = ResourceLoaderGra.GetBitmap("Create");
      tbbParameters.Image = ResourceLoaderGra.GetBitmap("Params");
      tbbPrint.Image = ResourceLoaderGra.GetBitmap("Print");
      tbbSaveToFile.Image = ResourceLoaderGra.GetBitmap("SaveToFile");
      tbbFirstPage.Image = ResourceLoaderGra.GetBitmap("First");
      tbbPreviousPage.Image = ResourceLoaderGra.GetBitmap("Previous");
      tbbNextPage.Image = ResourceLoaderGra.GetBitmap("Next");
      tbbLastPage.Image = ResourceLoaderGra.GetBitmap("Last");
      tbbZoom.Image = ResourceLoaderGra.GetBitmap("Zoom");

      UpdateControlElements();
    }

    /// <summary>
    /// Must be set before LoadDiagRep or the parameters dialog. GetDataSource and FillReportParams
    /// read its dates and flag directly.
    /// </summary>
    public DiagRepFilterDO Filter
    {
      get { return m_filter; }
      set { m_filter = value; }
    }

    /// <summary>
    /// Host callbacks. tbbCreate_Click and tbbParameters_Click invoke them directly, so InitReport
    /// must run before the toolbar or menu is used.
    /// </summary>
    public delegate void CreateReportDelegate();
    public delegate void ChangeParametersDelegate();
    private CreateReportDelegate m_createReport;
    private ChangeParametersDelegate m_changeParameters;

    /// <summary>
    /// Stores both callbacks and loads the localized toolbar and menu texts if that has not
    /// happened yet.
    /// </summary>
    public void InitReport(
        CreateReportDelegate createDelegate,
        ChangeParametersDelegate paramsDelegate
        )
    {
      m_createReport = createDelegate;
      m_changeParameters = paramsDelegate;
      UpdateLanguageStrings();
    }

    /// <summary>
    /// Drops the dataset and detaches the viewer, then shows a localized message. With m_DataSource
    /// null, UpdateControlElements disables every button except create and parameters and hides the
    /// save and print menu items.
    /// </summary>
    public void ShowNotCreatedReport()
    {
      m_DataSource = null;
      crystalReportViewerInsp.ReportSource = null;
      crystalReportViewerInsp.Visible = false;
      lblMessage.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_NOT_CREATED");
      lblMessage.Visible = true;
      UpdateControlElements();
    }

    /// <summary>
    /// Same steps as ShowNotCreatedReport, with a different message key.
    /// </summary>
    public void ShowNoData()
    {
      m_DataSource = null;
      crystalReportViewerInsp.ReportSource = null;
      crystalReportViewerInsp.Visible = false;
      lblMessage.Text = ResourceLoaderStr.GetString("IDS_INSP_REPORT_NO_DATA");
      lblMessage.Visible = true;
      UpdateControlElements();
    }

    /// <summary>
    /// Replaces the shown report. It detaches the viewer, closes the old document, clears and
    /// disposes the old dataset, builds a new dataset and document, and fills the parameters.
    /// Returns true when at least one shop row was created, that is, when diagRepDO held at least
    /// one DiagRepDO.
    /// </summary>
    public bool LoadDiagRep(DiagRepDOBase diagRepDO)
    {
      lblMessage.Visible = false;
      crystalReportViewerInsp.Visible = true;

      crystalReportViewerInsp.Cursor = Cursors.WaitCursor;

      UpdateLanguageStrings();

      crystalReportViewerInsp.ReportSource = null;
      rptDiagRepDoc.Close();

      if (m_DataSource != null)
      {
        m_DataSource.Clear();
        m_DataSource.Dispose();
        m_DataSource = null;
      }

      // GetDataSource also sets m_DateFrom and m_DateTo, which FillReportParams needs, so this
      // call must come before FillReportParams.
      m_DataSource = GetDataSource(diagRepDO);

      rptDiagRepDoc = new DiagRep();

      rptDiagRepDoc.SetDataSource(m_DataSource);

      // Besides setting parameters, this writes the logo into ReportPics row 0 of m_DataSource.
      FillReportParams();

      crystalReportViewerInsp.ReportSource = rptDiagRepDoc;
      // Zoom(1) is the same value the fit-width menu item uses.
      crystalReportViewerInsp.Zoom(1);

      UpdateControlElements();

      return m_DataSource.TSHOP_REPORT.Count > 0;
    }

    /// <summary>
    /// Passes the filter flag, the widened period and localized captions to the report's
    /// parameters. The two legend strings are composed here. For example, LegendAlarm becomes "A -
    /// &lt;failure text&gt;, B - &lt;warning text&gt;.", and those letters match the ALARMSTR
    /// values built in GetDataSource.
    /// </summary>
    private void FillReportParams()
    {
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_AlarmOnly.ParameterFieldName, Filter.OnlyActualSetpoint);
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_DateTo.ParameterFieldName, m_DateTo);
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_DateFrom.ParameterFieldName, m_DateFrom);
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_AgregateName.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_MACHINENAME"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_AgregateType.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_MACHINETYPE"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_AlarmType.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_ALARMTYPE"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_CreationDate.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_CREATIONDATE"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_DatePeriod.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_DATEPERIOD"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_Diagnostician.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_DIAGNOSTICIAN"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_Header.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_HEADER"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_Recomendation.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_RECOMENDATION"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_ReportName.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_REPORTNAME"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_RunHours.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_RUNHOURS"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_State.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_STATE"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_Signature.ParameterFieldName, ResourceLoaderStr.GetString("IDS_INSPREPORT_SIGNATURE"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_FIO.ParameterFieldName, ResourceLoaderStr.GetString("IDS_INSPREPORT_FIO"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_InfoAccepted.ParameterFieldName, ResourceLoaderStr.GetString("IDS_INSPREPORT_INFOACCEPTED"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_PageN.ParameterFieldName, ResourceLoaderStr.GetString("IDS_INSPREPORT_PAGE"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_ofM.ParameterFieldName, ResourceLoaderStr.GetString("IDS_INSPREPORT_OF"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_Legend.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_LEGEND"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_MachineOff.ParameterFieldName, ResourceLoaderStr.GetString("IDS_DIAGREP_MODEOFF"));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_LegendState.ParameterFieldName, String.Format("{0} - {1}, {2} - {3}, {4} - {5}, {6} - {7}.",
        ResourceLoaderStr.GetString("IDS_DIAGREP_NDP"), ResourceLoaderStr.GetString("IDS_DIAGREP_NDP_STR"),
        ResourceLoaderStr.GetString("IDS_DIAGREP_TPM"), ResourceLoaderStr.GetString("IDS_DIAGREP_TPM_STR"),
        ResourceLoaderStr.GetString("IDS_DIAGREP_NRM"), ResourceLoaderStr.GetString("IDS_DIAGREP_NRM_STR"),
        ResourceLoaderStr.GetString("IDS_DIAGREP_NOB"), ResourceLoaderStr.GetString("IDS_DIAGREP_NOB_STR")));
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_LegendAlarm.ParameterFieldName, String.Format("{0} - {1}, {2} - {3}.",
        "A", ResourceLoaderStr.GetString("IDS_DIAGREP_FAILURE"),
        "B", ResourceLoaderStr.GetString("IDS_DIAGREP_WARNING")
        ));

      // The bitmap is disposed once MakeImage.GetImageArray has produced the value stored in the
      // row. Row 0 exists because GetDataSource adds it.
      using (Bitmap logo = ResourceLoaderGra.GetBitmap("Logo"))
      {
        m_DataSource.ReportPics[0].logo = MakeImage.GetImageArray(logo);
      }

      // The footer is two tab-indented lines separated by a newline.
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_Footer.ParameterFieldName,
        String.Format("\t{0}\n\t{1}",
          ResourceLoaderStr.GetString("IDS_INSPREPORT_SOFTWARE"),
          ResourceLoaderStr.GetString("IDS_INSPREPORT_ZENLEDOR")));

      // Chooses the caption from the same OnlyActualSetpoint flag that is passed as the AlarmOnly
      // parameter.
      rptDiagRepDoc.SetParameterValue(rptDiagRepDoc.Parameter_AlarmText.ParameterFieldName,
        Filter.OnlyActualSetpoint ? 
        ResourceLoaderStr.GetString("IDS_DIAGREP_ALARMMACHINE") :
        ResourceLoaderStr.GetString("IDS_DIAGREP_ALLMACHINE"));
    }

    /// <summary>
    /// Makes two passes over the input reports. The first widens the period; the second adds a shop
    /// row per report and collects its machines. The machines are then sorted and added as child
    /// rows, each with a state image drawn on a shared time axis.
    /// </summary>
    private DiagRepViewDataSource GetDataSource(DiagRepDOBase diagRepDO)
    {
      DiagRepViewDataSource ret = new DiagRepViewDataSource();

      // Adds a single picture row with empty values. timePic is filled below and logo in
      // FillReportParams, and both use index 0.
      ret.ReportPics.AddReportPicsRow(null, null);

      m_DateFrom = Filter.DateTimeFrom;
      m_DateTo = Filter.DateTimeTo;

      using (MakeImage mi = new MakeImage())
      {
        MakeImage.PictureData mipd = new MakeImage.PictureData();

        // Only widens the range. For example, a filter of day 5 to day 20 with reports covering
        // days 3–10 and 15–25 gives a period of day 3 to day 25. The time image therefore spans
        // every report.
        foreach (DiagRepDO ddo in diagRepDO.DiagRepDO)
        {
          if (ddo.DateFrom < m_DateFrom)
            m_DateFrom = ddo.DateFrom;
          if (ddo.DateTo > m_DateTo)
            m_DateTo = ddo.DateTo;
        }

        mipd.Time = new MakeImage.PictureTime(m_DateFrom, m_DateTo);
        ret.ReportPics[0].timePic = mi.MakeTimeImage(mipd.Time);

        // Each machine is paired with its parent shop row, so the sort can use the organization,
        // plant and shop codes stored on that row.
        List<KeyValuePair<DiagRepViewDataSource.TSHOP_REPORTRow, DiagRepMachineDO>> machines = new List<KeyValuePair<DiagRepViewDataSource.TSHOP_REPORTRow, DiagRepMachineDO>>();

        foreach (DiagRepDO ddo in diagRepDO.DiagRepDO)
        {
          DiagRepViewDataSource.TSHOP_REPORTRow tsr = ret.TSHOP_REPORT.NewTSHOP_REPORTRow();

          tsr.DATETIME_FROM = ddo.DateFrom;
          tsr.DATETIME_TO = ddo.DateTo;
          tsr.DATETIME_UPDATE = ddo.UpdateDate;
          tsr.ORGANIZATION_CODE = ddo.OrganizationCode;
          tsr.ORGANIZATION_NAME = ddo.OrganizationName;
          tsr.ORGANIZATION_ID = ddo.OrganizationId;
          tsr.PLANT_CODE = ddo.PlantCode;
          tsr.PLANT_NAME = ddo.PlantName;
          tsr.PLANT_ID = ddo.PlantId;
          tsr.REPORT_ID = ddo.ReportId;
          tsr.SHOP_CODE = ddo.WorkShopCode;
          tsr.SHOP_NAME = ddo.WorkShopName;
          tsr.SHOP_ID = ddo.WorkShopId;

          ret.TSHOP_REPORT.AddTSHOP_REPORTRow(tsr);

          foreach (DiagRepMachineDO drmd in ddo.DiagRepMachine)
          {
            var j = new KeyValuePair<DiagRepViewDataSource.TSHOP_REPORTRow, DiagRepMachineDO>(tsr, drmd);
            machines.Add(j);
          }
        }

        // Machine rows are added to the table in this sorted order, not in input order.
        machines.Sort(CompareMachines);

        foreach (KeyValuePair<DiagRepViewDataSource.TSHOP_REPORTRow, DiagRepMachineDO> drmd in machines)
        {
          DiagRepViewDataSource.TSHOP_REPORT_MACHINERow tmr = ret.TSHOP_REPORT_MACHINE.NewTSHOP_REPORT_MACHINERow();

          // Assigning the parent row links the machine to its shop report through the dataset
          // relation.
          tmr.TSHOP_REPORTRow = drmd.Key;
          tmr.ALARM = drmd.Value.Alarm;
          tmr.MACHINE_NUMBER = drmd.Value.MachineCode;
          tmr.MACHINE_ID = drmd.Value.MachineId;
          tmr.MACHINE_NAME = drmd.Value.MachineName;
          tmr.RECOMENDATION = drmd.Value.Recomendation;
          // Set only for positive ids; otherwise the column keeps its default.
          if (drmd.Value.RecomendationId > 0)
            tmr.RECOMENDATION_ID = drmd.Value.RecomendationId;
          tmr.RUNHOURS = drmd.Value.RunHours;
          tmr.WARNING = drmd.Value.Warning;
          tmr.MACHINE_MODEL_NAME = drmd.Value.MachineModel;

          // For example, alarm and warning give "A B", only alarm gives "A ", only warning gives "
          // B", and neither gives " ".
          string a = drmd.Value.Alarm ? "A" : "";
          string w = drmd.Value.Warning ? "B" : "";

          tmr.ALARMSTR = a + " " + w;

          ret.TSHOP_REPORT_MACHINE.AddTSHOP_REPORT_MACHINERow(tmr);

          // One PictureData is reused for all machines. Time is set once above, and the regime and
          // state data are replaced before each image is drawn.
          mipd.RegimeData = drmd.Value.DiagRepMachineRegime;
          mipd.StateData = drmd.Value.DiagRepMachineState;

          // The row is already in the table, so the image is written to the attached row.
          tmr.pic = mi.MakeStateImage(mipd);
        }

      }

      return ret;
    }

    /// <summary>
    /// Orders by organization code, then plant code, then shop code, then machine code, returning
    /// the difference of the first unequal pair. For example, equal organizations with plants 3 and
    /// 7 give -4, so x sorts first. Because List.Sort is unstable, machines with all four codes
    /// equal can end up in any order.
    /// </summary>
    private static int CompareMachines(KeyValuePair<DiagRepViewDataSource.TSHOP_REPORTRow, DiagRepMachineDO> x, KeyValuePair<DiagRepViewDataSource.TSHOP_REPORTRow, DiagRepMachineDO> y)
    {
      if (x.Key.ORGANIZATION_CODE != y.Key.ORGANIZATION_CODE)
        return x.Key.ORGANIZATION_CODE - y.Key.ORGANIZATION_CODE;
      if (x.Key.PLANT_CODE != y.Key.PLANT_CODE)
        return x.Key.PLANT_CODE - y.Key.PLANT_CODE;
      if (x.Key.SHOP_CODE != y.Key.SHOP_CODE)
        return x.Key.SHOP_CODE - y.Key.SHOP_CODE;
      if (x.Value.MachineCode != y.Value.MachineCode)
        return x.Value.MachineCode - y.Value.MachineCode;
      
      return 0;
    }

    /// <summary>
    /// Called from InitReport and LoadDiagRep, but it does its work only the first time. Later
    /// calls keep the texts loaded then.
    /// </summary>
    private void UpdateLanguageStrings()
    {
      if (m_stringsWereLoaded)
        return;

      tbbCreate.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_CREATE");
      tbbParameters.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_PARAMETERS");
      tbbPrint.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_PRINT");
      tbbSaveToFile.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_SAVETOFILE");
      tbbFirstPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_FIRST");
      tbbPreviousPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_PREVIOUS");
      tbbNextPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_NEXT");
      tbbLastPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_LAST");
      tbbZoom.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOM");
      mnuZoom100.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOM100");
      mnuZoomFitWidth.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOMWIDTH");
      mnuFitPage.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOMWHOLE");

      CreateReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_CREATEREPORT");
      SaveReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_SAVEREPORT");
      printReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_PRINTREPORT");
      reportParametersTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_PARAMSREPORT");

      m_stringsWereLoaded = true;
    }

    /// <summary>
    /// Reads the last page from the format engine only while the viewer has a source. Examples:
    /// page 1 of 3 disables First and Previous and enables Next and Last; page 3 of 3 is the
    /// reverse. With no source, lastPage stays 0, so all navigation is disabled.
    /// </summary>
    private void UpdateControlElements()
    {
      int lastPage = 0;
      int currentPage = 0;

      if (crystalReportViewerInsp.ReportSource != null)
      {
        ReportPageRequestContext ctx = new ReportPageRequestContext();
        lastPage = rptDiagRepDoc.FormatEngine.GetLastPageNumber(ctx);
        currentPage = crystalReportViewerInsp.GetCurrentPageNumber();
      }

      // A page number of 0 or less is treated as page 1, which keeps First and Previous disabled.
      if (currentPage <= 0)
        currentPage = 1;

      bool visible = m_DataSource != null;
      tbbPrint.Enabled = visible;
      tbbSaveToFile.Enabled = visible;

      SaveReportTSMItem.Visible = visible;
      printReportTSMItem.Visible = visible;

      tbbFirstPage.Enabled = visible && currentPage > 1;
      tbbPreviousPage.Enabled = tbbFirstPage.Enabled;
      tbbNextPage.Enabled = visible && currentPage < lastPage;
      tbbLastPage.Enabled = tbbNextPage.Enabled;
      tbbZoom.Enabled = visible;
      mnuZoom100.Enabled = visible;
      mnuZoomFitWidth.Enabled = visible;
      mnuFitPage.Enabled = visible;
    }

    /// <summary>
    /// Also reached from the context menu's print item.
    /// </summary>
    private void tbbPrint_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.PrintReport();
      UpdateControlElements();
    }

    /// <summary>
    /// Hands the current document to RepCommon's save dialog. Button state is not refreshed
    /// afterwards.
    /// </summary>
    private void tbbSaveToFile_Click(object sender, EventArgs e)
    {
      RepCommon.SaveReportToFileDlg(rptDiagRepDoc);
    }

    private void tbbFirstPage_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.ShowFirstPage();
      UpdateControlElements();
    }

    private void tbbPreviousPage_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.ShowPreviousPage();
      UpdateControlElements();
    }

    private void tbbNextPage_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.ShowNextPage();
      UpdateControlElements();
    }

    private void tbbLastPage_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.ShowLastPage();
      UpdateControlElements();
    }

    private void mnuZoom100_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.Zoom(100);
      UpdateControlElements();
    }

    /// <summary>
    /// Unlike mnuZoom100_Click, this and the fit-page handler do not refresh button state.
    /// </summary>
    private void mnuZoomFitWidth_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.Zoom(1);
    }

    private void mnuFitPage_Click(object sender, EventArgs e)
    {
      crystalReportViewerInsp.Zoom(2);
    }

    /// <summary>
    /// Shared by the toolbar button and the context menu's create item. It only runs the host
    /// callback.
    /// </summary>
    private void tbbCreate_Click(object sender, EventArgs e)
    {
      m_createReport();
    }

    /// <summary>
    /// The dialog works on m_filter. Only when it closes with OK and reports a change is the host
    /// notified. The user then chooses between rebuilding the report and showing the not-created
    /// message, which also discards the current dataset.
    /// </summary>
    private void tbbParameters_Click(object sender, EventArgs e)
    {
      DlgDiagRepParameters dlg = new DlgDiagRepParameters(m_filter);

      if (dlg.ShowDialog(this) == DialogResult.OK && dlg.ParametersChanged)
      {
        m_changeParameters();

        if (MessageBox.Show(ResourceLoaderStr.GetString("IDS_PARAMREPORT_MSGBOXTEXT"), ResourceLoaderStr.GetString("IDS_PARAMREPORT_MSGBOXCAPT"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          m_createReport();
        else
          ShowNotCreatedReport();
      }
    }

    /// <summary>
    /// components owns both context menus and the tooltip, because they were constructed with it,
    /// so they are disposed here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The context menu items reuse the toolbar click handlers, so create, save,
    /// print and parameters behave the same from either place.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.tbbCreate = new System.Windows.Forms.ToolStripButton();
      this.tbbParameters = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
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
      this.crystalReportViewerInsp = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
      this.cmnuReport = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.CreateReportTSMItem = new System.Windows.Forms.ToolStripMenuItem();
      this.SaveReportTSMItem = new System.Windows.Forms.ToolStripMenuItem();
      this.printReportTSMItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.reportParametersTSMItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sfdSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.lblMessage = new System.Windows.Forms.Label();
      this.rptDiagRepDoc = new DiagRep();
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
        this.tbbCreate,
        this.tbbParameters,
        this.toolStripSeparator3,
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
      this.toolStrip.Size = new System.Drawing.Size(601, 25);
      this.toolStrip.TabIndex = 1;
      this.toolStrip.Text = "tbrToolBar";
      // 
      // tbbCreate
      // 
      this.tbbCreate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tbbCreate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tbbCreate.Name = "tbbCreate";
      this.tbbCreate.Size = new System.Drawing.Size(23, 22);
      this.tbbCreate.Text = "tbbPrint";
      this.tbbCreate.Click += new System.EventHandler(this.tbbCreate_Click);
      // 
      // tbbParameters
      // 
      this.tbbParameters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tbbParameters.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tbbParameters.Name = "tbbParameters";
      this.tbbParameters.Size = new System.Drawing.Size(23, 22);
      this.tbbParameters.Text = "tbbPrint";
      this.tbbParameters.Click += new System.EventHandler(this.tbbParameters_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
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
      // crystalReportViewerInsp
      // 
      this.crystalReportViewerInsp.ActiveViewIndex = -1;
      this.crystalReportViewerInsp.ContextMenuStrip = this.cmnuReport;
      this.crystalReportViewerInsp.DisplayGroupTree = false;
      this.crystalReportViewerInsp.DisplayStatusBar = false;
      this.crystalReportViewerInsp.DisplayToolbar = false;
      this.crystalReportViewerInsp.Dock = System.Windows.Forms.DockStyle.Fill;
      this.crystalReportViewerInsp.EnableDrillDown = false;
      this.crystalReportViewerInsp.Location = new System.Drawing.Point(0, 0);
      this.crystalReportViewerInsp.Name = "crystalReportViewerInsp";
      this.crystalReportViewerInsp.SelectionFormula = "";
      this.crystalReportViewerInsp.Size = new System.Drawing.Size(601, 453);
      this.crystalReportViewerInsp.TabIndex = 0;
      this.crystalReportViewerInsp.ViewTimeSelectionFormula = "";
      // 
      // cmnuReport
      // 
      this.cmnuReport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.CreateReportTSMItem,
        this.SaveReportTSMItem,
        this.printReportTSMItem,
        this.toolStripMenuItem1,
        this.reportParametersTSMItem});
      this.cmnuReport.Name = "cmnuReport";
      this.cmnuReport.ShowImageMargin = false;
      this.cmnuReport.Size = new System.Drawing.Size(152, 98);
      // 
      // CreateReportTSMItem
      // 
      this.CreateReportTSMItem.Name = "CreateReportTSMItem";
      this.CreateReportTSMItem.Size = new System.Drawing.Size(151, 22);
      this.CreateReportTSMItem.Text = "Create report";
      this.CreateReportTSMItem.Click += new System.EventHandler(this.tbbCreate_Click);
      // 
      // SaveReportTSMItem
      // 
      this.SaveReportTSMItem.Name = "SaveReportTSMItem";
      this.SaveReportTSMItem.Size = new System.Drawing.Size(151, 22);
      this.SaveReportTSMItem.Text = "Save report";
      this.SaveReportTSMItem.Click += new System.EventHandler(this.tbbSaveToFile_Click);
      // 
      // printReportTSMItem
      // 
      this.printReportTSMItem.Name = "printReportTSMItem";
      this.printReportTSMItem.Size = new System.Drawing.Size(151, 22);
      this.printReportTSMItem.Text = "Print report";
      this.printReportTSMItem.Click += new System.EventHandler(this.tbbPrint_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(148, 6);
      // 
      // reportParametersTSMItem
      // 
      this.reportParametersTSMItem.Name = "reportParametersTSMItem";
      this.reportParametersTSMItem.Size = new System.Drawing.Size(151, 22);
      this.reportParametersTSMItem.Text = "Report parameters";
      this.reportParametersTSMItem.Click += new System.EventHandler(this.tbbParameters_Click);
      // 
      // sfdSaveFileDialog
      // 
      this.sfdSaveFileDialog.DefaultExt = "rtf";
      this.sfdSaveFileDialog.RestoreDirectory = true;
      this.sfdSaveFileDialog.SupportMultiDottedExtensions = true;
      // 
      // lblMessage
      // 
      this.lblMessage.AutoSize = true;
      this.lblMessage.Location = new System.Drawing.Point(34, 57);
      this.lblMessage.Name = "lblMessage";
      this.lblMessage.Size = new System.Drawing.Size(60, 13);
      this.lblMessage.TabIndex = 2;
      this.lblMessage.Text = "lblMessage";
      // 
      // DiagRepUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ContextMenuStrip = this.cmnuReport;
      this.Controls.Add(this.lblMessage);
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.crystalReportViewerInsp);
      this.Name = "DiagRepUserControl";
      this.Size = new System.Drawing.Size(601, 453);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.cmnuZoomMenuStrip.ResumeLayout(false);
      this.cmnuReport.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
