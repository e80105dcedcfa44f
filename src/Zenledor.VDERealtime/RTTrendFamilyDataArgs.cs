/*
 * Wraps one DeviceTrendFamilyDO in a serializable TrendFamilyDataItem and passes that item to
 * event handlers inside RTTrendFamilyDataArgs. Both classes keep their value in a readonly field
 * that only the constructor sets and expose it through a getter, so handlers get the same item
 * reference the sender passed in.
 */
namespace Zenledor.VDERealtime
{
    using System;
    using VDEConnectivity;

    [Serializable]
    public class TrendFamilyDataItem
    {
        // Members
        private readonly DeviceTrendFamilyDO m_TrendFamilyData;

        // C-Tor
        public TrendFamilyDataItem(DeviceTrendFamilyDO trendFamilyData)
        {
            m_TrendFamilyData = trendFamilyData;
        }

        // Properties
        public DeviceTrendFamilyDO TrendFamilyData
        {
            get { return m_TrendFamilyData; }
        }
    }

    public sealed class RTTrendFamilyDataArgs : EventArgs
    {
        // Members
        private readonly TrendFamilyDataItem m_DataItem;

        // C-Tor
        public RTTrendFamilyDataArgs(TrendFamilyDataItem dataItem)
        {
            m_DataItem = dataItem;
        }

        // Properties
        public TrendFamilyDataItem TrendFamily
        {
            get { return m_DataItem; }
        }
    }
}
