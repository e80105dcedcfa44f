using System;
using Zenledor.VDERealtime;
using IMachineDataSource = Zenledor.VDE.ModeWindowRealtime.IMachineDataSource;

namespace Zenledor.VDE
{
    /// <summary>
    /// Realtime trends of the selected point: takes the point's trends data source
    /// (RTPointTreeNode.DataSourceTrends) as DPRtSignals takes the signals source.
    /// </summary>
    internal class DPRtTrends : DataPage
    {
        public static string CaptionResName = "titleTrendsViewPage";
        public static string IconResName = "Trends";

        private IMachineDataSource m_DataSource;
        private RTPointNode m_PointNode;

        public DPRtTrends() : base()
        {
        }

        public override void LoadDataFrom(object dataObject)
        {
            IsChanged = false;
            m_DataSource = dataObject as IMachineDataSource;
            if (m_DataSource == null) return;

            m_PointNode = m_DataSource.DataSource as RTPointNode;
        }

        public override void FreeDataLoaded()
        {
            m_DataSource = null;
            m_PointNode = null;
        }
    }
}
