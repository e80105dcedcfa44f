/*
 * Event data for opening a view: trend IDs, a begin date and an end date, and an IApftvo_Data
 * object, all set once in the constructor and exposed read-only.
 */
using System;

namespace Zenledor.ApfTrendView
{
    public class TrendsViewOpenViewEventArgs : EventArgs
    {
        private uint[] m_TrendIDs;
        private IApftvo_Data m_Data;

        /// <summary>
        /// These initializers never survive, since the only constructor assigns both dates. No
        /// ordering of BeginDate and EndDate is checked.
        /// </summary>
        private DateTime m_BeginDate = DateTime.MaxValue;
        private DateTime m_EndDate = DateTime.MinValue;


        public TrendsViewOpenViewEventArgs(uint[] trendIDs, DateTime beginDate, DateTime endDate, IApftvo_Data data)
        {
            m_TrendIDs = trendIDs;
            m_BeginDate = beginDate;
            m_EndDate = endDate;
            m_Data = data;
        }
        public uint[] TrendIDs
        {
            get
            {
                return m_TrendIDs;
            }
        }


        public DateTime BeginDate
        {
            get
            {
                return m_BeginDate;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return m_EndDate;
            }
        }

        public IApftvo_Data Data
        {
            get
            {
                return m_Data;
            }
        }
    }
}
