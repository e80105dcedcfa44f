/*
 * Stores one trend's data as an element of the array returned by ITrendsViewDAO.GetTrendsData.
 * Each property is a bare field, so values stay exactly as the loader set them, and anything never
 * set is null.
 */
using System;

namespace Zenledor.Astd_TndDO
{
    public class TrendData : ITrendData
    {
        /// <summary>
        /// This is typed as Object like the four value sets, so readers must cast it to the runtime
        /// type the loader stored.
        /// </summary>
        private Object m_Arguments;

        public Object Arguments
        {
            set { m_Arguments = value; }
            get { return m_Arguments; }
        }

        private uint[] m_ValueStyles;

        public uint[] ValueStyles
        {
            set { m_ValueStyles = value; }
            get { return m_ValueStyles; }
        }

        private object m_FirstValues;

        public object FirstValues
        {
            set { m_FirstValues = value; }
            get { return m_FirstValues; }
        }

        private object m_LastValues;

        public object LastValues
        {
            set { m_LastValues = value; }
            get { return m_LastValues; }
        }

        private object m_MinValues;

        public object MinValues
        {
            set { m_MinValues = value; }
            get { return m_MinValues; }
        }

        private object m_MaxValues;

        public object MaxValues
        {
            set { m_MaxValues = value; }
            get { return m_MaxValues; }
        }

        private ITrendPrognosis m_Prognosis;

        public ITrendPrognosis Prognosis
        {
            set { m_Prognosis = value; }
            get { return m_Prognosis; }
        }
    }
}
