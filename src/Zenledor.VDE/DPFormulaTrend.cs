/*
 * Shows a trend for a monitoring formula node over the user's current time interval, using the
 * formula trend worker held in m_tv. LoadDataFrom subscribes to time-interval changes, stores the
 * node, creates the worker on first use and calls ShowContent. ShowContent loads data for the
 * interval and prepares the control with the settings saved for the node's machine model. Each
 * interval change runs ShowContent again with the new bounds. FreeDataLoaded unsubscribes and
 * saves the worker's settings back, and BeforeDestroy detaches and destroys the worker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDEaxME;

using VDETreeNode = Zenledor.VDEHModel.StructNode;
using MachineNode = Zenledor.VDEHModel.MachineNode;
using PointNode = Zenledor.VDEHModel.PointNode;
using MonitoringFormulaNode = Zenledor.VDEHModel.MonitoringFormulaNode;

using Zenledor.VDEaxTndVO;

namespace Zenledor.VDE {
  internal class DPFormulaTrend : DPCompareTrendSource {
    #region Constructors and destructors
    public DPFormulaTrend() {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      CreateAdditionalTrendCommands();
      MergeToolBarWithChild(null);
    }
    #endregion Constructors and destructors

    #region Methods

    #region prop
    /// <summary>
    /// Per-user trend settings blob keyed by the parent machine model's identifier, so every
    /// formula node under the same machine model shares one entry. Both accessors dereference
    /// m_MonitFormulaNode, so it must be set.
    /// </summary>
    private byte[] CurrentTndvoUserProp {
      get {
        return ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_MonitFormulaNode.ParentMachineModel.Identifier];
      }
      set {
        ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_MonitFormulaNode.ParentMachineModel.Identifier] = value;
      }
    }
    #endregion prop

    #region activation

    private bool ShowContent(TrendViewerWorkerFormula tv, DateTime dtMin, DateTime dtMax) {
      // Clears any earlier message before reloading. A VDETndVOException below puts its message
      // back into the label.
      DataPage.ShowHideMessageLabel(this, "");
      try {
        // When data initialisation reports false, the control is not prepared and no handler is
        // attached.
        if (!tv.InitDataForFamilyForming(m_MonitFormulaNode, dtMin, dtMax))
          return false;

        m_tv.PrepareControl(this, CurrentTndvoUserProp, null);
        

        // Removing before adding leaves exactly one subscription, even though ShowContent runs
        // again on every interval change.
        m_tv.VDExceptionHandler -=
          new EventHandler<Zenledor.VDEaxTndVO.TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
        m_tv.VDExceptionHandler +=
          new EventHandler<Zenledor.VDEaxTndVO.TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);

        return true;
      }
      catch (Zenledor.VDEaxTndVO.VDETndVOException ex) {
        DataPage.ShowHideMessageLabel(this, ex.Message);
        return false;
      }
      catch (VDEFacade.VDException ex) {
        MainForm.TreatVDException(ex);
        return false;
      }
    }

    // handles time interval change
    private void TimeIntervalChangedEventHandler(object sender, EventArgs e) {
      try {
        // The cast relies on LoadDataFrom having created m_tv as a TrendViewerWorkerFormula. Any
        // non-VDException is wrapped so that MainForm handles both kinds the same way.
        ShowContent((TrendViewerWorkerFormula)m_tv, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
      }
      catch (VDEFacade.VDException ex) {
        MainForm.TreatVDException(ex);
      }
      catch(Exception ex) {
        MainForm.TreatVDException(new VDEFacade.VDException(ex));
      }
    }

    private void VDExceptionEventHandler(object sender, Zenledor.VDEaxTndVO.TrendViewerWorkerBase.VDExceptionEventArgs e) {
      MainForm.TreatVDException(e.Exception);
    }

    #endregion activation

    #region base overrides

    protected override MachineNode GetCurrentMachine() {
      return m_MonitFormulaNode.ParentMachineModel.ParentMachine;
    }

    public override void LoadDataFrom(Object dataObject) {
      // Subscribes before the type check, so a non-formula object still leaves the handler
      // attached until FreeDataLoaded removes it.
      ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;

      m_MonitFormulaNode = dataObject as MonitoringFormulaNode;

      if (m_MonitFormulaNode == null)
        return;

      // The worker is created once and reused by later loads until BeforeDestroy clears it.
      if (m_tv == null)
        m_tv = new TrendViewerWorkerFormula(MainForm.CurConnectController);

      ShowContent((TrendViewerWorkerFormula)m_tv, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
    }

    //detach values loaded by this page
    public override void FreeDataLoaded() {
      ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;

      // Settings are saved only when both exist, since the storage key comes from the node. A null
      // blob leaves the stored settings unchanged.
      if (m_tv != null && m_MonitFormulaNode != null) {
        byte[] tvPropsBLOB;

        byte[] tvrInfo;
        m_tv.SaveSettings(out tvPropsBLOB, out tvrInfo);

        if (tvPropsBLOB != null)
          CurrentTndvoUserProp = tvPropsBLOB;
      }

      // Cleared only after saving, because CurrentTndvoUserProp reads the node to find its key.
      m_MonitFormulaNode = null;
    }

    public override void BeforeDestroy() {
      if (m_tv != null) {
        m_tv.VDExceptionHandler -=
          new EventHandler<Zenledor.VDEaxTndVO.TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);

        // Setting m_tv to null afterwards makes the next LoadDataFrom build a fresh worker.
        m_tv.DestroyControl();
        m_tv = null;
      }

      base.BeforeDestroy();
    }

    #endregion base overrides

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // DPRegimeParamTrends
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "DPRegimeParamTrends";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #endregion Methods

    #region Fields

    /// <summary>
    /// Resource names for this page's caption text and icon.
    /// </summary>
    public static string CaptionResName = "DPRegimeParamText";

    public static string IconResName = "Parameter";

    private Zenledor.VDEHModel.MonitoringFormulaNode m_MonitFormulaNode;
    private System.ComponentModel.IContainer components = null;
    #endregion Fields
  }
}
