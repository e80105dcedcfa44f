/*
 * Forwards unit tables, discrete reference tables and threshold labels to the ITrendsViewRefTables
 * given in Initialize, adding no logic of its own.
 */
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    internal sealed class TrendsViewRefTables : IApftvo_TrendsViewRefTables
    {
        private ITrendsViewRefTables m_TrendsViewRefTables;

        /// <summary>
        /// Always returns true. It must run before any Load call because the reference starts null,
        /// and _Finalize leaves the reference in place.
        /// </summary>
        public bool Initialize(ITrendsViewRefTables trendsViewRefTables)
        {
            m_TrendsViewRefTables = trendsViewRefTables;
            return true;
        }

        public void _Finalize()
        {
        }

        void IApftvo_TrendsViewRefTables.LoadUnits(TrendsViewRefTableItem[] items)
        {
            m_TrendsViewRefTables.LoadUnits(items);
        }

        void IApftvo_TrendsViewRefTables.LoadDiscreteRefTable(int id, TrendsViewRefTableItem[] items)
        {
            m_TrendsViewRefTables.LoadDiscreteRefTable(id, items);
        }

        void IApftvo_TrendsViewRefTables.LoadThresholdLabels(string highWarningLevel, string lowWarningLevel, string highAlarmLevel, string lowAlarmLevel)
        {
            m_TrendsViewRefTables.LoadThresholdLabels(highWarningLevel, lowWarningLevel, highAlarmLevel, lowAlarmLevel);
        }
    }
}
