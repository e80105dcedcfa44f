using System;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The active time range and the cursor position (an index into the family's time array).
    /// </summary>
    public interface IDtvo_DataState
    {
        event DtvoCurrentTimeRangeChangedDelegate CurrentTimeRangeChanged;
        void GetCurrentTimeRange(out DateTime begin, out DateTime end);
        void SetCurrentTimeRange(DateTime begin, DateTime end);
        event DtvoCursorPositionChangedDelegate CursorPositionChanged;
        void GetCursorPosition(out int index);
    }
}
