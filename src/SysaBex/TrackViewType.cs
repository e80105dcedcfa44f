namespace SysaBex
{
    /// <summary>
    /// View types of the track view, single bits combined with OR for
    /// ITrackVO_Config.EnableViewTypes. The native type library's values are not in the tree.
    /// </summary>
    public enum TrackViewType
    {
        TrackVOas_ParamTrendLine = 0x0001,
        TrackVOas_ParamStatLine = 0x0002,
    }
}
