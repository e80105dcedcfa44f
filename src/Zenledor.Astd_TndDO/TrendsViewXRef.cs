using System;
using System.Drawing;

namespace Zenledor.Astd_TndDO
{
    // This enumeration describes the types of the user interface's actions
    public enum TrendsViewUserAction
    {
        /// <summary>
        /// The order of members fixes their integer values; inserting one in the middle renumbers
        /// every later action.
        /// </summary>
        Undo,                           // Undo last change
        Redo,                           // Rodo last Undo
        ZoomAutoXY,                     // Set automatic zoom for X and Y
        ZoomAutoX,                      // Set automatic zoom for X
        ZoomAutoY,                      // Set automatic zoom for Y
        ZoomInX,                        // Zoom in for X
        ZoomInY,                        // Zoom in for Y
        ZoomOutX,                       // Zoom out for X
        ZoomOutY,                       // Zoom out for Y
        ZoomShowOptionsX,               // Show dialog "Zoom options for X"
        ZoomShowOptionsY,               // Show dialog "Zoom options for Y"
        CursorSetShow,                  // Show/hide cursor
        CursorSetShowLabels,            // Show/Hide cursor labels
        CursorSetFixed,                 // Set fixed cursor
        CursorSetNonFixed,              // Set non-fixed cursor
        CursorSetCommon,                // Set common cursors
        CursorSetDiff,                  // Set different cursors for all parameters
        CursorSearch,                   // Set the Drag Cursor Mode for Search Cursor function
        LabelAdd,                       // Set the Drag Cursor Mode for Add label
        LabelDelete,                    // Set the Drag Cursor Mode for delete label
        LabelDeleteAll,                 // Delete all labels
        LabelShowExtremums,             // Show maximum and minimum values of continuous parameters
        LabelViewVertical,              // Notate labels vertically
        LabelViewHorizontal,            // Notate labels horizontally
        LabelViewShowValue,             // Show value in labels
        LabelViewShowArgument,          // Show argument in labels
        LabelViewShowComments,          // Show comments in labels
        LabelComments,                  // Show drop-down list with label comments
        ShowLongApproximation,          // Show long-term approximation curve
        ShowShortApproximation,         // Show approximation curve
        ShowLongPrognosis,              // Show long-term prognosis
        ShowShortPrognosis,             // Show short-term prognosis
        ShowPrognosisDialog,            // Show dialog to enter prognosis parameters
        ShowThresholds,                 // Show thresholds
        ViewShowExternalEvents,         // Show external events
        /// <summary>
        /// ViewPanelsLayout is separate from the numbered layouts 1 to 4 and carries no layout
        /// number of its own.
        /// </summary>
        ViewPanelsLayout,               // Set panels layout type
        ViewPanelsLayout1,              // Set #1 panels layout type
        ViewPanelsLayout2,              // Set #2 panels layout type
        ViewPanelsLayout3,              // Set #3 panels layout type
        ViewPanelsLayout4,              // Set #4 panels layout type
        ViewShowDiscreteTrends,         // Show discrete trends
        ViewShowHistogram,              // Show histogram
        ViewScrOptionsShowDialog,       // Show dialog "View (Screen) options"
        ViewPrnOptionsShowDialog,       // Show dialog "View (Printer) options"
        PrintPageSetupShowDialog,       // Show dialog "Page setup"
        PrintPreviewShowDialog,         // Show dialog "Print preview"
        PrintShowDialog,                // Show dialog "Print"
        SaveToBmp,                      // Save as bitmap
        SaveToExcel,                    // Save as Excel file
        SaveToCsv,                      // Save as CSV file
        PlayStart,                      // Start by timer
        PlayStop,                       // Stop by timer
        PlayOptionsShowDialog           // Show dialog for setting the options
    }

    // This enumeration describes available panel's layouts for Trends View
    public enum TrendsViewPanelsLayout
    {
        /// <summary>
        /// LayoutLeftLists is the first member, so it is value 0 and the default for an unset
        /// field.
        /// </summary>
        LayoutLeftLists,                // all lists on left side (default)
        LayoutBottomList,               // all trend lists on bottom, trends family list on left
        LayoutBottomLists,              // each trend list has it's own list, trends family list on left
        LayoutNoLists                   // lists are absent
    }

    // This enumeration describes types of the adjustable images on buttons and menu items
    public enum TrendsViewImage
    {
        /// <summary>
        /// Shares member names with TrendsViewUserAction but not their integer values, so the two
        /// enums must not be cast into each other.
        /// </summary>
        ZoomAutoXY,                     // Zoom Auto X&Y
        ZoomAutoX,                      // Zoom Auto X
        ZoomAutoY,                      // Zoom Auto Y
        ZoomInX,                        // Zoom In X
        ZoomInY,                        // Zoom In Y
        ZoomOutX,                       // Zoom Out X
        ZoomOutY,                       // Zoom Out Y
        ZoomShowOptions,                // Zoom show options dialog
        CursorOptions,                  // Cursor options
        LabelsOptions,                  // Labels options
        ViewOptions,                    // View options
        ScrOptions,                     // View (screen) options
        PrnOptions,                     // View (printer) options
        Print,                          // Print
        Save,                           // Save
        Undo,                           // Undo
        Redo                            // Redo
    }

    // This structure contains the properties of a given value style
    public struct TrendsViewValueStyle
    {
        /// <summary>
        /// Matched against the entries of TrendData.ValueStyles to colour discrete cells.
        /// </summary>
        public int ID;                  // ID of value style
        public Color BackgroundColor;   // Background of discrete trend cells (sec. 4.2.8.4.2 of ISO/IEEE 11073)
        public Color ForegroundColor;   // Foreground of discrete trend cells (sec. 4.2.8.4.2 of ISO/IEEE 11073)
    }

    // This structure contains the properties of a given item in refTable
    public struct TrendsViewRefTableItem
    {
        /// <summary>
        /// The same item type serves the units table and every discrete reference table, so the ID
        /// is only unique within one table.
        /// </summary>
        public int ID;                  // ID of refTable item
        public string Name;             // Display Name of refTable item
    }

    // This structure describes the selected range
    public struct TrendsViewArgRange
    {
        /// <summary>
        /// Nothing orders Begin against End; a caller may pass them reversed.
        /// </summary>
        public double Begin;
        public double End;
        /// <summary>
        /// Passed by ref to the DAO, so the storage side may change it, as it may Begin and End.
        /// </summary>
        public int PointCount;          // total number of discrete points to be displayed (meaningful only for display)
    }

    // This structure describes an external event
    public struct TrendsViewExternalEvent
    {
        /// <summary>
        /// EventArg is typed object because it holds either an absolute time or a relative one;
        /// readers must check its type.
        /// </summary>
        public int EventId;             // Id of Event Type (Refers to the Type Partition)
        public object EventArg;         // Argument of event; time or relative time
        public string EventText;        // Event name; it can consist of the Archetype, Primary Diagnosis and Final Diagnosis 
    }
}
