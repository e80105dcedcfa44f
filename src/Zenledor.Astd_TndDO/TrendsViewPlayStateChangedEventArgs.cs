/*
 * Event data for PlayStateChanged that carries the new play state as a single read-only bool set
 * at construction.
 */
using System;

namespace Zenledor.Astd_TndDO
{
    public class TrendsViewPlayStateChangedEventArgs : EventArgs
    {
        private bool m_State;

        public TrendsViewPlayStateChangedEventArgs(bool state)
        {
            m_State = state;
        }

        public bool State
        {
            get { return m_State; }
        }
    }
}
