/*
 * Shows a trend chart of a measurement point's regime parameter over the time interval held in the
 * current user settings. The chart is redrawn whenever that interval changes. LoadDataFrom
 * subscribes to interval changes, creates the trend viewer worker once, and draws the chart
 * through ShowContent. FreeDataLoaded unsubscribes and writes the viewer's trend-line settings
 * back to a store keyed by the point's parent machine model. BeforeDestroy detaches the viewer's
 * exception handler and destroys its control. Errors go either to the page's message label or to
 * MainForm.TreatVDException.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Zenledor.VDEaxTndVO;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    [DataPageInfo("DPRegimeParamText", DataPagesConstants.TEND_PAGE_VIEW_COM, ShowInToolbox=false, IconResName="Parameter")]
    class DPRegimeParamTrend : DPCompareTrendSource
    {
        private PointNode m_PointNode = null;
        private System.ComponentModel.IContainer components;

        public DPRegimeParamTrend()
        {
            InitializeComponent();
            CreateAdditionalTrendCommands();
            MergeToolBarWithChild(null);
        }

        /// <summary>
        /// The settings store is keyed by the parent machine model's identifier, so all points of
        /// one model share one stored value. It needs m_PointNode to be set.
        /// </summary>
        private byte[] CurrentTndvoUserProp
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_PointNode.ParentMachineModelNode.Identifier]; }
            set { ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_PointNode.ParentMachineModelNode.Identifier] = value; }
        }

        private bool ShowContent(TrendViewerWorkerRegimeParam tv, DateTime dtMin, DateTime dtMax)
        {
            // Clears any earlier message before a new attempt.
            DataPage.ShowHideMessageLabel(this, "");
            try
            {
                // A false result leaves the control unprepared and skips the handler wiring.
                if (!tv.InitDataForFamilyForming(m_PointNode, dtMin, dtMax))
                    return false;
                m_tv.PrepareControl(this, CurrentTndvoUserProp, null);
                // Removing the handler before adding it keeps exactly one subscription, however
                // many times the content is reshown.
                m_tv.VDExceptionHandler -= new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
                m_tv.VDExceptionHandler += new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
                return true;
            }
            catch (VDETndVOException exception)
            {
                // Viewer errors are shown in the page's label instead of going to the main error
                // handler.
                ShowHideMessageLabel(this, exception.Message);
                return false;
            }
            catch (VDException vdException)
            {
                MainForm.TreatVDException(vdException);
                return false;
            }
        }

        private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            try
            {
                ShowContent(m_tv as TrendViewerWorkerRegimeParam, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
            }
            catch (Exception exception)
            {
                // Any exception is wrapped, so the event never throws back into the settings
                // object.
                MainForm.TreatVDException(new VDException(exception));
            }
        }

        private void VDExceptionEventHandler(object sender, TrendViewerWorkerBase.VDExceptionEventArgs e)
        {
            MainForm.TreatVDException(e.Exception);
        }

        protected override MachineNode GetCurrentMachine()
        {
            return m_PointNode.ParentMachineModelNode.ParentMachine;
        }

        public override void LoadDataFrom(object dataObject)
        {
            // This subscribes before the null check, so an unmatched object is still subscribed.
            // FreeDataLoaded removes the subscription.
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);
            m_PointNode = dataObject as PointNode;
            if (m_PointNode == null)
                return;

            // The worker is created once and reused on later loads.
            if (m_tv == null)
                m_tv = new TrendViewerWorkerRegimeParam(MainForm.CurConnectController);
            ShowContent(m_tv as TrendViewerWorkerRegimeParam, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
        }

        public override void FreeDataLoaded()
        {
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= new EventHandler<EventArgs>(TimeIntervalChangedEventHandler);
            if (m_tv != null && m_PointNode != null)
            {
                byte[] bTrendLines, bScales;
                // Only the trend-line settings are kept. The scale settings are discarded, and a
                // null result leaves the stored value unchanged.
                m_tv.SaveSettings(out bTrendLines, out bScales);
                if (bTrendLines != null)
                    CurrentTndvoUserProp = bTrendLines;
            }
            // Cleared last, because CurrentTndvoUserProp above needs the point to find its key.
            m_PointNode = null;
        }

        public override void BeforeDestroy()
        {
            if (m_tv != null)
            {
                // The handler is detached before the control is destroyed.
                m_tv.VDExceptionHandler -= new EventHandler<TrendViewerWorkerBase.VDExceptionEventArgs>(VDExceptionEventHandler);
                m_tv.DestroyControl();
                m_tv = null;
            }
            base.BeforeDestroy();
        }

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
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // DPRegimeParamTrend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DPRegimeParamTrends";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Alise

        public static string CaptionResName = "DPRegimeParamText";
        public static string IconResName = "Parameter";

        #endregion
    }
}
