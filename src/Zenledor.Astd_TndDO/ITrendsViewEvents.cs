using System;

namespace Zenledor.Astd_TndDO
{
    /* This delegate handler function is used with the CurrentArgRangeChanged event.
     * The handler function type is defined using a TrendsViewCurrentArgRangeChangedDelegate 
     * delegate type. This is the signature of the handler function. 
     * e.Begin and e.End should call back with the new begin and end positions
     * of the view range.
     */
    public delegate void TrendsViewCurrentArgRangeChangedDelegate(object sender, TrendsViewCurrentArgRangeChangedEventArgs e);

    /* This delegate handler function is used with the CursorChanged event.
     * The handler function type is defined using a TrendsViewCursorChangedDelegate 
     * delegate type. This is the signature of the handler function. 
     */
    public delegate void TrendsViewCursorChangedDelegate(object sender, TrendsViewCursorChangedEventArgs e);

    /* This delegate handler function is used with the SaveToBmp event.
     * The handler function type is defined using a TrendsViewSaveToBmpDelegate 
     * delegate type. This is the signature of the handler function. 
     * The method of bitmaps storing depend on an Application.
     */
    public delegate void TrendsViewSaveToBmpDelegate(object sender, TrendsViewSaveToBmpEventArgs e);

    /* This delegate handler function is used with the SaveToExcel event.
     * The handler function type is defined using a TrendsViewSaveToExcelDelegate 
     * delegate type. This is the signature of the handler function.
     * The method of Excel file storing depend on an Application.
     */
    public delegate void TrendsViewSaveToExcelDelegate(object sender, EventArgs e);

    /* This delegate handler function is used with the SaveToCsv event.
     * The handler function type is defined using a TrendsViewSaveToCsvDelegate 
     * delegate type. This is the signature of the handler function.
     * The method of CSV file storing depend on an Application.
     */
    public delegate void TrendsViewSaveToCsvDelegate(object sender, EventArgs e);

    /* This delegate handler function is used with the PlayStateChanged event.
     * The handler function type is defined using a TrendsViewPlayStateChangedDelegate 
     * delegate type. This is the signature of the handler function.
     * The event type is event's stop or start after set of flag ViewState.Play in property SelectedViewer.
     */
    public delegate void TrendsViewPlayStateChangedDelegate(object sender, TrendsViewPlayStateChangedEventArgs e);

    /// <summary>
    /// Raised when the user clicks an external event marker on the chart.
    /// </summary>
    public delegate void TrendsViewExternalEventMouseClickDelegate(object sender, TrendsViewExternalEventMouseClickEventArgs e);

    /// <summary>
    /// Events are exposed as delegate properties, not C# events, so assigning one replaces every
    /// handler already attached; combine with += to keep them.
    /// </summary>
    public interface ITrendsViewEvents
    {
        // This event will be raised when the current date/time range is changed
        TrendsViewCurrentArgRangeChangedDelegate CurrentArgRangeChanged { get; set; }

        // This event will be raised when a cursor changed its' date/time
        TrendsViewCursorChangedDelegate CursorChanged { get; set; }

        /// <summary>
        /// Receives the clicked event as a copy of the TrendsViewExternalEvent struct.
        /// </summary>
        TrendsViewExternalEventMouseClickDelegate ExternalEventMouseClick { get; set; }

        // This event will be raised when the user has chosen to save diagram as Bmp.
        TrendsViewSaveToBmpDelegate SaveToBmp { get; set; }

        // This event will be raised when the user has chosen to save diagram as an Excel file.
        TrendsViewSaveToExcelDelegate SaveToExcel { get; set; }

        // This event will be raised when the user has chosen to save diagram as the CSV file.
        TrendsViewSaveToCsvDelegate SaveToCsv { get; set; }

        // This event will be raised when the user has chosen to start/stop by timer.
        TrendsViewPlayStateChangedDelegate PlayStateChanged { get; set; }
    }
}
