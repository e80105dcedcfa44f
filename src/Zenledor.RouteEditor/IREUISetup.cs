using System.Drawing;

namespace Zenledor.RouteEditor
{
    /// <summary>
    /// Editor's columns that can be shown/hidden/resized
    /// </summary>
    public enum REColumns
    {
        /// <summary>Point number column</summary>
        PointNumber,
        /// <summary>Machine column</summary>
        MachineName,
        /// <summary>Point name column</summary>
        PointName,
        /// <summary>Point type column</summary>
        PointType,
        /// <summary>Direction column</summary>
        Direction,
        /// <summary>Unit column</summary>
        UnitType,
        /// <summary>Measument samples column</summary>
        MeasSamples,
        /// <summary>Measument low frequency column</summary>
        MeasLowFreq,
        /// <summary>Measument high frequency column</summary>
        MeasHighFreq,
        /// <summary>Measument synchronization column</summary>
        MeasSyncType,
        /// <summary>Measument count column</summary>
        MeasAdd,
        /// <summary>Model of the transducer column</summary>
        TrnModel,
        /// <summary>Transducer sensitivity column</summary>
        TrnSensitivity,
        /// <summary>Transducer offset column</summary>
        TrnOffset,
        /// <summary>Transducer serial number column</summary>
        TrnSN,
        /// <summary>Rotation column</summary>
        Rotation
    }

    /// <summary>
    /// Editor's pages that can be shown/hidden
    /// <remarks> Pages are ordered within Editor as measurement, transducers, rotations</remarks>
    /// </summary>
    public enum REPages
    {
        /// <summary>Measurement data page</summary>
        Measurments,
        /// <summary>Transducers data page</summary>
        Transducers,
        /// <summary>Rotation data page</summary>
        Rotations
    }

    /// <summary>
    /// Actions that can be performed through standard menu items/tool buttons
    /// </summary>
    public enum REUserAction
    {
        /// <summary>Break sync</summary>
        BreakSync,
        /// <summary>Edit copy</summary>
        EditCopy,
        /// <summary>Edit paste</summary>
        EditPaste,
        /// <summary>Edit delete</summary>
        EditDelete,
        /// <summary>Edit undo</summary>
        EditUndo,
        /// <summary>Edit redo</summary>
        EditRedo,
        /// <summary>Edit move up</summary>
        EditMoveUp,
        /// <summary>Edit move down</summary>
        EditMoveDown,
    }

    /// <summary>
    /// Images identifiers used within LoadImage method
    /// </summary>
    public enum REImage
    {
        /// <summary>One channel point</summary>
        Point1C,
        /// <summary>Tw channel point</summary>
        Point2C,
        /// <summary>Wave</summary>
        Wave,
        /// <summary>Envelope</summary>
        Envelope,
        /// <summary>Transducer</summary>
        Transducer,
        /// <summary>Rotation</summary>
        Rotation,

        /// <summary>Break Sync</summary>
        BreakSync,
        /// <summary>Edit copy</summary>
        EditCopy,
        /// <summary>Edit paste</summary>
        EditPaste,
        /// <summary>Edit delete</summary>
        EditDelete,
        /// <summary>Edit undo</summary>
        EditUndo,
        /// <summary>Edit redo</summary>
        EditRedo,
        /// <summary>Edit move up</summary>
        EditMoveUp,
        /// <summary>Edit move down</summary>
        EditMoveDown
    }
    /// <summary>
    /// Interface for the user interface setup
    /// </summary>
    public interface IREUISetup
    {
        /// <summary>
        /// Enables/Disables editing within the grid views
        /// </summary>
        /// <param name="enable">Enables/Disables editing</param>
        void EnableEditing(bool enable);

        /// <summary>
        /// Enables/Disables sync making within the RouteEditor
        /// </summary>
        /// <param name="enable">Enables/Disables making sync</param>
        void EnableSyncMaking(bool enable);

        /// <summary>
        /// Sets width of the columns within grid views
        /// </summary>
        /// <param name="columns">Columns which width will be changed</param>
        /// <param name="width">Wanted width for the column</param>
        void SetColumnsWidh(REColumns columns, int width);

        /// <summary>
        /// Hides/Shows columns within grid views
        /// </summary>
        /// <param name="columns">Columns which visibility will be set</param>
        /// <param name="show">Show/Hide</param>
        void ShowHideColumns(REColumns columns, bool show);

        /// <summary>
        /// Hides/Shows pages within tabControl
        /// </summary>
        /// <param name="pages">Pages which visibility will be set</param>
        /// <param name="show">Show/Hide</param>
        void ShowHidePages(REPages pages, bool show);

        /// <summary>
        /// Binds toolbar/menu button with user action
        /// </summary>
        /// <param name="ActionID">Action identifier</param>
        /// <param name="button">Toolbar/Mane item button</param>
        void BindToAction(REUserAction ActionID, object button);

        /// <summary>
        /// Unbinds toolbar/menu button from the user action
        /// </summary>
        /// <param name="ActionID">Action identifier</param>
        void UnbindFromAction(REUserAction ActionID);

        /// <summary>
        /// Loads image from the external source
        /// </summary>
        /// <param name="imageID">Image identifier</param>
        /// <param name="img">Image</param>
        void LoadImage(REImage imageID, Image img);

        /// <summary>
        /// Performs setup of the standard menu
        /// </summary>
        /// <param name="showImages">Will standard menu display images</param>
        /// <param name="showHotkeys">Will standard menu display hotkeys</param>
        void SetupMenu(bool showImages, bool showHotkeys);
    }
}
