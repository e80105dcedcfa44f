namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Header of a discrete trend: adds the reference table of its values and the value range to
    /// the base name and ID.
    /// </summary>
    public class DiscreteTrendHeader : TrendHeader, IDiscreteTrendHeader
    {
        private int m_DiscreteRefTableID;

        private int m_MinValue;

        private int m_MaxValue;

        public int DiscreteRefTableID
        {
            get { return m_DiscreteRefTableID; }
            set { m_DiscreteRefTableID = value; }
        }

        public int MinValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; }
        }

        public int MaxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; }
        }
    }
}
