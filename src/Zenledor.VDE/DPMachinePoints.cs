/*
 * Shows the measurement-point reports for a machine model in a set of report tabs. LoadDataFrom
 * accepts either a model node or a machine node; for a machine node it uses that machine's model.
 * GetDataFromServer then removes any current channel and parameter reports, fetches the model's
 * points and passes them to PointReportsCommon to fill the tabs. Each report's configuration is
 * saved before the report is disposed, so reloading, renaming and BeforeDestroy all keep the
 * current layout.
 */
namespace Zenledor.VDE
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Zenledor.DomainObjects;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEHModel;

    /// <summary>
    /// Data Page Machine points of model.
    /// </summary>
    internal class DPMachinePoints : DataPage
    {
        /// <summary>
        /// Model whose points are shown; while null, GetDataFromServer does nothing.
        /// </summary>
        private MachineModelNode machineModelNode;            //current machine model
        /// <summary>
        /// Set only when the page is loaded with a machine node and passed to the report loader;
        /// loading a model node sets it back to null, so no earlier machine stays attached.
        /// </summary>
        private MachineNode machineNode = null;                 //current machine

        private System.ComponentModel.IContainer components;

        // caption and icon from resources
        public static string CaptionResName = "DPElementModelPointsCaption";
        public static string IconResName = "PointWave";

        private PointReportTabs pointReportTabs;

        public DPMachinePoints()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because pointReportTabs is created there.
            PointReportsCommon.InitElementModelReportTabs(pointReportTabs.GetTabControl());
        }

        public override void LoadDataFrom(object dataObject)
        {
            machineModelNode = dataObject as MachineModelNode;
            // exception for analysis tab of Condition Assessment
            machineNode = dataObject as MachineNode;
            // When a machine node is passed, its model replaces whatever the first cast produced.
            if (machineNode != null) machineModelNode = machineNode.ModelMachine;

            GetDataFromServer();
        }

        // load data from server
        private void GetDataFromServer()
        {
            if (machineModelNode == null) return;

            // Old reports are saved and disposed before the fetch, so a null result leaves the
            // page with no reports rather than stale ones.
            DestroyPointsReport();

            // get from server
            MachinePointsDO MachineElementModelPoints = machineModelNode.GetFullMachineElementModelPoints();
            if (MachineElementModelPoints == null) return;

            PointReportsCommon.LoadMachineReport(pointReportTabs, machineModelNode, machineNode, MachineElementModelPoints);
        }


        private void DestroyPointsReport()
        {
            // save channels report configuration
            if (pointReportTabs.pointChannelReport != null)
            {
                // The configuration must be saved before Dispose; the field is then set to null so
                // a later call, such as BeforeDestroy after a reload, skips this block.
                PointReportsCommon.SaveChannelsReportConfig(pointReportTabs.pointChannelReport, PointReportsCommon.m_CfgMachineChannels);
                pointReportTabs.pointChannelReport.Dispose();
                pointReportTabs.pointChannelReport = null;
            }

            // save parameters report configuration
            if (pointReportTabs.pointParameterReport != null)
            {
                PointReportsCommon.SaveParametersReportConfig(pointReportTabs.pointParameterReport, PointReportsCommon.m_CfgMachineParameters);
                pointReportTabs.pointParameterReport.Dispose();
                pointReportTabs.pointParameterReport = null;
            }
        }

        public override void BeforeDestroy()
        {
            // Runs before the base call, while the reports still exist to have their configuration
            // saved.
            DestroyPointsReport();
            base.BeforeDestroy();
        }

        // rename element model
        // because element model is entity and always different classes
        public override void ObjectRenamed(string newName)
        {
            // A rename reloads everything from the server instead of patching captions.
            GetDataFromServer();
        }


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>		
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // DPMachinePoints
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DPMachinePoints";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

            pointReportTabs = new PointReportTabs();
            pointReportTabs.AutoSize = true;
            pointReportTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            pointReportTabs.Location = new System.Drawing.Point(0, 0);
            pointReportTabs.Name = "pointReportTabs";
            pointReportTabs.Size = new System.Drawing.Size(842, 437);
            pointReportTabs.TabIndex = 0;
            pointReportTabs.Parent = this;
        }
        #endregion
        #endregion
    }
}
