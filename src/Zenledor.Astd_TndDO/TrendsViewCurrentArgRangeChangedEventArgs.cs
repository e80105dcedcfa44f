/*
 * Event data for CurrentArgRangeChanged that carries the new displayed range's Begin and End,
 * fixed at construction because both properties are read-only.
 */
using System;

namespace Zenledor.Astd_TndDO
{
    public class TrendsViewCurrentArgRangeChangedEventArgs : EventArgs
    {
        private double m_Begin;

        private double m_End;

        public TrendsViewCurrentArgRangeChangedEventArgs(double begin, double end)
        {
            m_Begin = begin;
            m_End = end;
        }

        public double Begin
        {
            get { return m_Begin; }
        }

        public double End
        {
            get { return m_End; }
        }
    }
}
