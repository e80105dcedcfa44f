using System;

namespace Zenledor.RouteEditor
{
    /// <summary>
    /// Handler of the unhandled exception
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Exception</param>
    public delegate void REExceptionHandler(object sender, Exception e);

    /// <summary>
    /// Handles changes made to the data within grid views
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Meaningless</param>
    public delegate void REDataChangedHandler(object sender, EventArgs e);

    /// <summary>
    /// Handles changes made to the state of the transducers
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Meaningless</param>
    public delegate void RESameTransduserStateChangedHandler(object sender, EventArgs e);

    /// <summary>
    /// Interface to support RouteEditor's events
    /// </summary>
    public interface IREEvents
    {
        /// <summary>
        /// Assignable property within which it is possible to specify
        /// exception event handler.
        /// </summary>
        REExceptionHandler UnhandledExceptionEvent { set; get; }

        /// <summary>
        /// Assignable property within which it is possible to specify
        /// measurment data changed event handler.
        /// </summary>
        REDataChangedHandler DataChangedEvent { set; get; }

        /// <summary>
        /// Assignable property within which it is possible to specify
        /// measurment state changed event handler.
        /// </summary>
        RESameTransduserStateChangedHandler SameTransduserStateChangedEvent { set; get; }
    }
}
