/*
 * Shows trend charts for a monitoring-formulas node over the time interval held in the current
 * user settings. LoadDataFrom subscribes to interval changes, creates the trend worker once, and
 * calls ShowContent. ShowContent loads data for the interval and prepares the chart with saved
 * settings looked up by the parent machine model's identifier. FreeDataLoaded unsubscribes and
 * stores the worker's current settings back under that identifier. BeforeDestroy detaches the
 * worker's error handler and destroys its control.
 */
using System;
using System.ComponentModel;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEaxTndVO;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    /// <summary>
    /// Holds the node being shown; it is null before loading, after FreeDataLoaded, or when the
    /// loaded object was not a formulas node.
    /// </summary>
    internal class DPFormulasTrends : DPCompareTrendSource
    {
        MonitoringFormulasNode m_MonFormulasNode;

        public static string CaptionResName = "DPTrendsText";
        public static string IconResName = "Trends";

        public DPFormulasTrends()
        {
            InitializeComponent();
            CreateAdditionalTrendCommands();
            MergeToolBarWithChild(null);
        }

        /// <summary>
        /// Reads and writes the stored chart settings bytes in the current user settings, keyed by
        /// the parent machine model's identifier, so pages for the same model share them.
        /// </summary>
        private byte[] CurrentTndvoUserProp
        {
            get
            {
                return ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_MonFormulasNode.ParentMachineModel.Identifier];
            }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.TndVOUserProps[m_MonFormulasNode.ParentMachineModel.Identifier] = value;
            }
        }

        private byte[] CurrentTndvoCheckboxes
        {
            get
            {
                return ModeWindow1DB.CurrentDBUserSettings.TndVOCheckboxesFormulas[m_MonFormulasNode.ParentMachineModel.Identifier];
            }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.TndVOCheckboxesFormulas[m_MonFormulasNode.ParentMachineModel.Identifier] = value;
            }
        }

        /// <summary>
        /// Returns false when data setup fails or an exception is caught. A VDETndVOException
        /// message goes into the page's message label, and other VDExceptions go to MainForm.
        /// Removing the handler before adding it keeps repeated calls from subscribing twice.
        /// </summary>
        private bool ShowContent(TrendViewerWorkerFormulas tv, DateTime dtMin, DateTime dtMax)
        {
            DataPage.ShowHideMessageLabel(this, "");
            try
            {
                if (!tv.InitDataForFamilyForming(m_MonFormulasNode, dtMin, dtMax))
                {
                    return false;
                }

                m_tv.PrepareControl(this, CurrentTndvoUserProp, CurrentTndvoCheckboxes);
                m_tv.VDExceptionHandler -= VDExceptionEventHandler;
                m_tv.VDExceptionHandler += VDExceptionEventHandler;
                return true;
            }
            catch (VDETndVOException ex)
            {
                DataPage.ShowHideMessageLabel(this, ex.Message);
                return false;
            }
            catch (Zenledor.VDEFacade.VDException ex)
            {
                MainForm.TreatVDException(ex);
                return false;
            }
        }

        /// <summary>
        /// Reloads the chart for the new interval, but only while both a worker and a node are
        /// present.
        /// </summary>
        private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
        {
            if (m_tv == null || m_MonFormulasNode == null)
            {
                return;
            }
            ShowContent(m_tv as TrendViewerWorkerFormulas, 
                ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
        }

        private void VDExceptionEventHandler(object sender, TrendViewerWorkerBase.VDExceptionEventArgs e)
        {
            MainForm.TreatVDException(e.Exception);
        }

        protected override MachineNode GetCurrentMachine()
        {
            return m_MonFormulasNode.ParentMachineModel.ParentMachine;
        }

        /// <summary>
        /// The interval handler is attached before the type check. With a non-formulas object it
        /// still fires but returns early, because the node is null.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
            StructNode machineNode = dataObject as StructNode;
            m_MonFormulasNode = machineNode as MonitoringFormulasNode;
            if (m_MonFormulasNode == null)
            {
                return;
            }

            if (m_tv == null)
            {
                m_tv = new TrendViewerWorkerFormulas(MainForm.CurConnectController);
            }

            ShowContent(m_tv as TrendViewerWorkerFormulas, 
                ModeWindow1DB.CurrentDBUserSettings.TimeInterval.Begin, ModeWindow1DB.CurrentDBUserSettings.TimeInterval.End);
        }

        /// <summary>
        /// Only non-null settings replace the stored ones, so a worker that returns nothing keeps
        /// the previous saved values. Clearing the node afterwards makes later interval handlers
        /// and saves do nothing.
        /// </summary>
        public override void FreeDataLoaded()
        {
            ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged -= TimeIntervalChangedEventHandler;
            if (m_tv != null && m_MonFormulasNode != null)
            {
                byte[] prop, check;
                m_tv.SaveSettings(out prop, out check);
                // save the properties if they are not null
                if (prop != null)
                {
                    CurrentTndvoUserProp = prop;
                }
                if (check != null)
                {
                    CurrentTndvoCheckboxes = check;
                }
            }
            m_MonFormulasNode = null;
        }

        /// <summary>
        /// The error handler is detached before the control is destroyed. The worker is dropped, so
        /// a later load would create a new one.
        /// </summary>
        public override void BeforeDestroy()
        {
            if (m_tv != null)
            {
                m_tv.VDExceptionHandler -= VDExceptionEventHandler;
                m_tv.DestroyControl();
                m_tv = null;
            }
            base.BeforeDestroy();
        }

        private IContainer components = null;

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
    }
}
