using System;
using Zenledor.VDERealtime;

namespace Zenledor.VDE
{
    /// <summary>
    /// Current data of a seance-capable online device; shown beside DPRtSeances and, like it,
    /// loaded from the RTOnlineDeviceNode.
    /// </summary>
    internal class DPRtCurrentData : DataPage
    {
        public static string CaptionResName = "titleCurrentDataViewPage";
        public static string IconResName = "DeviceConnection";

        private RTOnlineDeviceNode m_DeviceNode;

        public DPRtCurrentData() : base()
        {
        }

        public override void LoadDataFrom(Object dataObject)
        {
            IsChanged = false;
            m_DeviceNode = dataObject as RTOnlineDeviceNode;
        }

        public override void FreeDataLoaded()
        {
            m_DeviceNode = null;
        }
    }
}
