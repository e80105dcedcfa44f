using System;
namespace Zenledor.RouteEditor
{

    /// <summary>
    /// Handler to execute Undo
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Meaningless</param>
    public delegate void REUndoHandler(object sender, EventArgs e);

    /// <summary>
    /// Handler to execute Redo
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Meaningless</param>
    public delegate void RERedoHandler(object sender, EventArgs e);

    /// <summary>
    /// Interface to support undo/redo functionality within RouteEditor
    /// </summary>
    public interface IREUndoRedo
    {
        /// <summary>
        /// Assignable property within which it is possible to specify
        /// undo handler.
        /// </summary>
        REUndoHandler UndoEvent { get; set; }
        /// <summary>
        /// Assignable property within which it is possible to specify
        /// redo handler.
        /// </summary>
        RERedoHandler RedoEvent { get; set; }
    }
}
