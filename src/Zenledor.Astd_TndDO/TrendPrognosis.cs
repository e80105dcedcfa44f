/*
 * Holds the short-term and long-term prognosis values for one trend as ten independent doubles,
 * with one field behind each ITrendPrognosis property. Nothing is computed or checked: each getter
 * returns the last value set, or 0.0 on a fresh instance. Instances are reached through
 * ITrendData.Prognosis.
 */
namespace Zenledor.Astd_TndDO
{
    public class TrendPrognosis : ITrendPrognosis
    {
        /// <summary>
        /// The fields come in two mirrored groups of five, short-term first and then long-term, and
        /// setting a short-term value leaves its long-term counterpart untouched.
        /// </summary>
        private double m_ShortApproximBegin;

        private double m_ShortApproximEnd;

        private double m_ShortPrognosisValidTo;

        private double m_ShortPrognosisA;

        private double m_ShortPrognosisB;

        private double m_LongApproximBegin;

        private double m_LongApproximEnd;

        private double m_LongPrognosisValidTo;

        private double m_LongPrognosisA;

        private double m_LongPrognosisB;

        public double ShortApproximBegin
        {
            get { return m_ShortApproximBegin; }
            set { m_ShortApproximBegin = value; }
        }

        public double ShortApproximEnd
        {
            get { return m_ShortApproximEnd; }
            set { m_ShortApproximEnd = value; }
        }

        public double ShortPrognosisValidTo
        {
            get { return m_ShortPrognosisValidTo; }
            set { m_ShortPrognosisValidTo = value; }
        }

        public double ShortPrognosisA
        {
            get { return m_ShortPrognosisA; }
            set { m_ShortPrognosisA = value; }
        }

        public double ShortPrognosisB
        {
            get { return m_ShortPrognosisB; }
            set { m_ShortPrognosisB = value; }
        }

        public double LongApproximBegin
        {
            get { return m_LongApproximBegin; }
            set { m_LongApproximBegin = value; }
        }

        public double LongApproximEnd
        {
            get { return m_LongApproximEnd; }
            set { m_LongApproximEnd = value; }
        }

        public double LongPrognosisValidTo
        {
            get { return m_LongPrognosisValidTo; }
            set { m_LongPrognosisValidTo = value; }
        }

        public double LongPrognosisA
        {
            get { return m_LongPrognosisA; }
            set { m_LongPrognosisA = value; }
        }

        public double LongPrognosisB
        {
            get { return m_LongPrognosisB; }
            set { m_LongPrognosisB = value; }
        }
    }
}
