using System;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The new active time range, stored as given.
    /// </summary>
    public class DtvoCurrentTimeRangeChangedEventArgs : EventArgs
    {
        public readonly DateTime Begin;
        public readonly DateTime End;

        internal DtvoCurrentTimeRangeChangedEventArgs(DateTime begin, DateTime end)
        {
            Begin = begin;
            End = end;
        }
    }
}
