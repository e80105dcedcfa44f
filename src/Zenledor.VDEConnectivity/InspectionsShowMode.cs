/*
 * Defines inspection show modes as three single-bit flags, 1, 2 and 4, plus aliases that reuse
 * those values, so an alias equals its base member and combines just like it.
 */
namespace Zenledor.VDEConnectivity
{
    using System;

    /// <summary>
    /// Flags, so modes can be combined bitwise, for example 2 | 4 gives 6.
    /// </summary>
    [Flags]
    public enum InspectionsShowMode
    {
        InspectionsShowModeShowAll = 1,
        InspectionsShowModeShowRunning = 2,
        InspectionsShowModeShowStopped = 4,
        /// <summary>
        /// ALL is the value 1, the same as ShowAll, not the union 7 of all three bits, so ALL |
        /// Running gives 3.
        /// </summary>
        ALL = InspectionsShowModeShowAll,
        SUPERVISOR = InspectionsShowModeShowStopped,
        NORMAL_USER = InspectionsShowModeShowRunning,
        imAll = InspectionsShowModeShowAll,
        AllRecords = InspectionsShowModeShowAll,
        InspectionsAndPoints = InspectionsShowModeShowAll,
        imRun = InspectionsShowModeShowRunning,
        Running = InspectionsShowModeShowRunning,
        imStop = InspectionsShowModeShowStopped,
        Stopped = InspectionsShowModeShowStopped,
    }
}
