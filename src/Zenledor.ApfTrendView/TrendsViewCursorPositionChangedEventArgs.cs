/*
 * Event data holding the cursor's date and time. The only constructor always overwrites the
 * MaxValue initializer, and the value is read-only afterwards.
 */
using System;

namespace Zenledor.ApfTrendView
{
    public class TrendsViewCursorPositionChangedEventArgs : EventArgs
    {
        private DateTime m_CursorDateTime = DateTime.MaxValue;

        public TrendsViewCursorPositionChangedEventArgs(DateTime cursorDateTime)
        {
            m_CursorDateTime = cursorDateTime;
        }

        public DateTime CursorDateTime
        {
            get
            {
                return m_CursorDateTime;
            }
        }
    }
}
