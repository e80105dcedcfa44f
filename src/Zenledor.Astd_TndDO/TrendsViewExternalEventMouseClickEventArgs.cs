/*
 * Event data for ExternalEventMouseClick. The clicked TrendsViewExternalEvent is a struct, so it
 * is copied in, but its EventArg object is still shared with the caller.
 */
using System;

namespace Zenledor.Astd_TndDO
{
    public class TrendsViewExternalEventMouseClickEventArgs : EventArgs
    {
        private TrendsViewExternalEvent m_Event;

        public TrendsViewExternalEventMouseClickEventArgs(TrendsViewExternalEvent ev)
        {
            m_Event = ev;
        }

        public TrendsViewExternalEvent Event
        {
            get { return m_Event; }
        }
    }
}
