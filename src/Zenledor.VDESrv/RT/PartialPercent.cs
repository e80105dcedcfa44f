/*
 * Maps the progress of one sub-step onto an overall percentage: the finished share plus a weight
 * times the current sub-step percent, rounded to an integer.
 */
using System;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv.RT
{
    # region class PartialPercent

    internal class PartialPercent
    {
        public PartialPercent(double finishedPercent, double currentPercentK)
        {
            m_FinishedPercent = finishedPercent;
            m_CurrentPercentK = currentPercentK;
        }

        public void SetCurrentPercent(int percent)
        {
            m_CurrentPercent = percent;
        }

        /// <summary>
        /// Convert.ToInt32 rounds halves to even. Example: finished 40, weight 0.5 and current 25
        /// give 52.5, which becomes 52.
        /// </summary>
        public int Percent
        {
            get { return Convert.ToInt32(m_FinishedPercent + m_CurrentPercentK * m_CurrentPercent); }
        }

        double m_FinishedPercent ;
        int m_CurrentPercent ;
        double m_CurrentPercentK = 1.0;
    }

    #endregion class PartialPercent

}
