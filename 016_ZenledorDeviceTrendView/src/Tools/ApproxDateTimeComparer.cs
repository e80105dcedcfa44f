using System;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// Compares date-times exactly; for a value between two stored dates a positive choice takes
    /// the upper one, a negative choice the lower one, and 0 the nearer one (a tie goes upper).
    /// </summary>
    internal class ApproxDateTimeComparer : IApproxComparer<DateTime>
    {
        private readonly int m_Choice;

        public ApproxDateTimeComparer(int choice)
        {
            m_Choice = choice;
        }

        public int Compare(DateTime x, DateTime y)
        {
            return DateTime.Compare(x, y);
        }

        public int MakeChoice(DateTime lowerX, DateTime upperX, DateTime value)
        {
            if (lowerX > value || upperX < value)
                return 0;

            if (m_Choice > 0)
                return 1;
            if (m_Choice < 0)
                return -1;

            return (value - lowerX < upperX - value) ? -1 : 1;
        }
    }
}
