/*
 * Event data holding a time range as two readonly DateTime fields; it is COM-visible under a fixed
 * GUID, but only this assembly can construct it because the constructor is internal.
 */
#region namespace Zenledor.ApfTrendView
namespace Zenledor.ApfTrendView
#endregion
{
#region Using Directives

using System;
using System.Runtime.InteropServices;

#endregion

    [ComVisible(true)]
    [Guid("1C087D81-754F-435c-93CD-9B7C2AFBB1AD")]
    public class ApftvoCurrentTimeRangeChangedEventArgs : EventArgs
    {
        public readonly DateTime Begin;
        public readonly DateTime End;
        internal ApftvoCurrentTimeRangeChangedEventArgs(DateTime begin, DateTime end)
        {
            Begin = begin;
            End = end;
        }
    }
}
