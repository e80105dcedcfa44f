namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The views of the device trend view: the trends against time (the main view) and the three
    /// dialogs.
    /// </summary>
    internal enum DtvoView
    {
        ParameterDependenceFromTimeView,
        ParameterDependenceFromFreqView,
        StationaryTrackView,
        DynamicTrackView
    }
}
