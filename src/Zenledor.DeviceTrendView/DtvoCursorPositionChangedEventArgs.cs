using System;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The cursor's new position: an index into the family's time array.
    /// </summary>
    public class DtvoCursorPositionChangedEventArgs : EventArgs
    {
        public readonly int Index;

        internal DtvoCursorPositionChangedEventArgs(int index)
        {
            Index = index;
        }
    }
}
