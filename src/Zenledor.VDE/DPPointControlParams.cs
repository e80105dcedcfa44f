/*
 * Shows the control-parameter report of a point node on a data page. The constructor creates the
 * report with this page as its host and loads its layout from the shared parameters config.
 * LoadDataFrom and ObjectRenamed fill the report from the current point node. FreeDataLoaded
 * clears only the node, so one report object serves all later loads, and BeforeDestroy saves the
 * layout back and disposes the report.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.DomainObjects;

using Zenledor.PointReports;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

using Zenledor.VDE.Properties;

namespace Zenledor.VDE
{
	internal class DPPointControlParams: DataPage
	{
        public static string CaptionResName = "DPElementPointControlParams_Title";
        public static string IconResName = "ControlParameters";

        PointParameterReport pointParameterReport = null;
		PointNode			m_PointNode = null;
		private IContainer components = null;

		public DPPointControlParams()
		{
			InitializeComponent();
			InitializePointParametersReport();
		}

        void InitializePointParametersReport()
        {
            PointReportsCommon.CreatePointParameterReport(out pointParameterReport, this);
            PointReportsCommon.LoadParametersReportConfig(pointParameterReport, PointReportsCommon.m_CfgMachinePointParameters);
        }

        void DestroyPointParametersReport()
        {
            // The layout is saved before disposal, while the report still exists, so the next page
            // of this kind starts with it.
            PointReportsCommon.SaveParametersReportConfig(pointParameterReport, PointReportsCommon.m_CfgMachinePointParameters);

			// The IsDisposed check stops a second dispose if the report was already released along
			// with the page.
			if (pointParameterReport != null && !pointParameterReport.IsDisposed)
			{
                pointParameterReport.Dispose();
                pointParameterReport = null;
            }
        }

        public override void LoadDataFrom(object dataObject)
        {
            m_PointNode = dataObject as PointNode;

            if (m_PointNode == null)
                return;
            // A null or non-PointNode argument returns early and leaves the previous report
            // contents shown.
            PointReportsCommon.LoadMachinePointParametersReport(m_PointNode, pointParameterReport);
            //Иначе в первый раз справа появлялся пустой столбец вместо шкалы.
            pointParameterReport.Visible = false;
            pointParameterReport.Visible = true;
        }

        public override void ObjectRenamed(string newName)
        {
            if (m_PointNode == null)
                return;
            // A rename reloads the whole report from the node so that the new name appears in it.
            PointReportsCommon.LoadMachinePointParametersReport(m_PointNode, pointParameterReport);
        }

        public override void FreeDataLoaded()
        {
            // The report is neither cleared nor disposed here, because it stays alive until
            // BeforeDestroy.
            m_PointNode = null;
        }

        public override void BeforeDestroy()
        {
            DestroyPointParametersReport();

            base.BeforeDestroy();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)errorProvider).BeginInit();
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "DPPointControlParams";
            ((ISupportInitialize)errorProvider).EndInit();
            this.ResumeLayout(false);
        }
	}
}
