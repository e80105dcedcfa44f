/*
 * Event data carrying one readonly Int32 index; it is COM-visible under a fixed GUID, yet only
 * this assembly can create instances because the constructor is internal.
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
    [Guid("9DAC7B89-B516-434f-A4CF-D4F6FB5014C0")]
    public class ApftvoCursorPositionChangedEventArgs : EventArgs
    {
        public readonly Int32 Index;
        internal ApftvoCursorPositionChangedEventArgs(Int32 index)
        {
            Index = index;
        }
    }
}
