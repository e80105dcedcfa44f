/*
 * Shows the channel report of a point node on a data page. The constructor creates the report with
 * this page as its host and loads its layout from the shared channels config. LoadDataFrom and
 * ObjectRenamed fill the report from the current point node. FreeDataLoaded clears only the node,
 * so the report object is reused by the next load, and BeforeDestroy saves the layout back and
 * disposes the report.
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
	internal class DPPointChannels : DataPage
	{
		public static string CaptionResName = "DPElementPointChannels_Caption";
		public static string IconResName = "WaveChannel";

        PointChannelReport pointChannelReport = null;
		PointNode			m_PointNode = null;
		private IContainer components = null;

		public DPPointChannels()
		{
			InitializeComponent();
			InitializePointChannelReport();
		}

        void InitializePointChannelReport()
        {
            PointReportsCommon.CreatePointChannelReport(out pointChannelReport, this);
            PointReportsCommon.LoadChannelsReportConfig(pointChannelReport, PointReportsCommon.m_CfgMachinePointChannels);
        }

        void DestroyPointChannelReport()
        {
            // The layout is saved before disposal, while the report still exists.
            PointReportsCommon.SaveChannelsReportConfig(pointChannelReport, PointReportsCommon.m_CfgMachinePointChannels);

			// The IsDisposed check stops a second dispose if the report was already released with
			// the page.
			if (pointChannelReport != null && !pointChannelReport.IsDisposed)
			{
                pointChannelReport.Dispose();
                pointChannelReport = null;
            }
        }

        public override void LoadDataFrom(object dataObject)
        {
            m_PointNode = dataObject as PointNode;

            if (m_PointNode == null)
                return;
            // A non-PointNode argument leaves the previous report contents in place.
            PointReportsCommon.LoadMachinePointChannelReport(m_PointNode, pointChannelReport);
            //Иначе в первый раз справа появлялся пустой столбец вместо шкалы.
            pointChannelReport.Visible = false;
            pointChannelReport.Visible = true;
        }

        public override void ObjectRenamed(string newName)
        {
            if (m_PointNode == null)
                return;
            // A rename reloads the whole report from the node so that the new name is shown.
            PointReportsCommon.LoadMachinePointChannelReport(m_PointNode, pointChannelReport);
        }

        public override void FreeDataLoaded()
        {
            // The report is neither cleared nor disposed here, because it lives until
            // BeforeDestroy.
            m_PointNode = null;
        }

        public override void BeforeDestroy()
        {
            DestroyPointChannelReport();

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
            this.Name = "DPPointChannels";
            ((ISupportInitialize)errorProvider).EndInit();
            this.ResumeLayout(false);
        }
	}
}
