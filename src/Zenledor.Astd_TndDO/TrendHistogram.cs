/*
 * Holds one histogram's BeginArg, DeltaArg and bar values, as returned in the array from
 * ITrendsViewDAO.GetHistograms.
 */
namespace Zenledor.Astd_TndDO
{
    public class TrendHistogram : ITrendHistogram
    {
        /// <summary>
        /// The constructor sets nothing, so BeginArg and DeltaArg start at 0 and Bars stays null
        /// until it is assigned.
        /// </summary>
        public TrendHistogram()
            : base()
        {
        }
        private float m_BeginArg;

        public float BeginArg
        {
            set { m_BeginArg = value; }
            get { return m_BeginArg; }
        }

        private float m_DeltaArg;

        public float DeltaArg
        {
            set { m_DeltaArg = value; }
            get { return m_DeltaArg; }
        }

        private float[] m_Bars;

        public float[] Bars
        {
            set { m_Bars = value; }
            get { return m_Bars; }
        }
    }
}
