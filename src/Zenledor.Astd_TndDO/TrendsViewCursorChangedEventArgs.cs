/*
 * Event data for CursorChanged that holds the cursor's new argument as an untyped object, set once
 * in the constructor.
 */
using System;

namespace Zenledor.Astd_TndDO
{
    public class TrendsViewCursorChangedEventArgs : EventArgs
    {
        private object m_Argument;

        public TrendsViewCursorChangedEventArgs(object argument)
        {
            m_Argument = argument;
        }
         
        public object Argument
        {
            get { return m_Argument; }
        }
    }
}
