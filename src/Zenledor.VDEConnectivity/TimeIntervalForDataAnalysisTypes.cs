/*
 * Five distinct interval choices, numbered 0 through 4, each with longer alias names.
 */
namespace Zenledor.VDEConnectivity
{
    public enum TimeIntervalForDataAnalysisTypes
    {
        AllData = 0,
        Interval = 1,
        Recent = 2,
        CurBegin = 3,
        PrevFull = 4,
        /// <summary>
        /// Ten names alias AllData, value 0, among them Undefined and eNone. A default-initialized
        /// field therefore reads as AllData, not as a separate unset state.
        /// </summary>
        All = AllData,
        AllMachineLifetime = AllData,
        WholeDB = AllData,
        History = AllData,
        Infinite = AllData,
        NoLimit = AllData,
        NoTimeInterval = AllData,
        NoAnalysis = AllData,
        Undefined = AllData,
        eNone = AllData,
        SpecifiedInterval = Interval,
        CurrentAndRecent = Recent,
        CurrentAndFromCurrentBegin = CurBegin,
        CurrentAndPrevious = PrevFull,
    }
}
