/*
 * Hosts two report controls behind a tab strip, with the active report docked into panViewer.
 * Selecting the first tab shows pointChannelReport, selecting the second shows
 * pointParameterReport, and the choice is stored in PointReportsCommon.ChoosenReportType. Leaving
 * a tab detaches its report. The owner must set both report fields before tabs change; until then,
 * or when the page count isn't two, tab events do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.PointReports;

namespace Zenledor.VDE
{
	internal sealed partial class PointReportTabs : UserControl
	{
		public PointChannelReport pointChannelReport;
		public PointParameterReport pointParameterReport;

		public PointReportTabs()
		{
			InitializeComponent();
		}

		#region Control events

        private void PointReportTabs_Load(object sender, EventArgs e)
		{
            // An item width of 0 lets each tab size itself, and the control is shrunk to the
            // header height plus 3 so only the tab strip shows above panViewer.
            tabControl.ItemSize = new Size(0, tabControl.ItemSize.Height + 3);
            tabControl.Height = tabControl.ItemSize.Height + 3;
		}

		private void tabChannels_Selected(object sender, TabControlEventArgs e)
		{
			if (tabControl.TabPages.Count != 2 || pointChannelReport == null || pointParameterReport == null) return;
			if (tabControl.SelectedTab == tabControl.TabPages[0])
			{
				PointReportsCommon.ChoosenReportType = PointReportsCommon.PointReportType.ChannelsReport;
				pointChannelReport.Parent = panViewer;
				pointChannelReport.Dock = DockStyle.Fill;
				pointChannelReport.Visible = true;
			}

			if (tabControl.SelectedTab == tabControl.TabPages[1])
			{
				PointReportsCommon.ChoosenReportType = PointReportsCommon.PointReportType.ParametersReport;
				pointParameterReport.Parent = panViewer;
				pointParameterReport.Dock = DockStyle.Fill;
				pointParameterReport.Visible = true;
			}
		}

		/// <summary>
		/// Deselecting fires before the selection changes, so SelectedTab is still the outgoing tab
		/// and its report is the one detached from panViewer.
		/// </summary>
		private void tabChannels_Deselecting(object sender, TabControlCancelEventArgs e)
		{
			if (tabControl.TabPages.Count != 2 || pointChannelReport == null || pointParameterReport == null) return;
			if (tabControl.SelectedTab == tabControl.TabPages[0])
			{
				pointChannelReport.Parent = null;
				pointChannelReport.Visible = false;
			}

			if (tabControl.SelectedTab == tabControl.TabPages[1])
			{
				pointParameterReport.Parent = null;
				pointParameterReport.Visible = false;
			}
		}

		private void tabChannels_MouseDown(object sender, MouseEventArgs e)
		{
		}

		#endregion

		#region Public methods

		public TabControl GetTabControl()
		{
			return tabControl;
		}

		public Panel GetPanViewer()
		{
			return panViewer;
		}

		#endregion
	}
}
