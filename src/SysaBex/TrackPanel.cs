namespace SysaBex
{
    /// <summary>
    /// Panels of the track view, single bits combined with OR for ITrackVO_Config.EnablePanels.
    /// The native type library's values are not in the tree.
    /// </summary>
    public enum TrackPanel
    {
        TrackVOas_GeneralPanel = 0x0001,
        TrackVOas_FilterPanel = 0x0002,
        TrackVOas_GraphLineList = 0x0004,
        TrackVOas_GraphPropPanel = 0x0008,
        TrackVOas_GraphZone = 0x0010,
        TrackVOas_HarmonicsPanel = 0x0020,
        TrackVOas_TimePeriodPanel = 0x0040,
        TrackVOas_PropertiesPanel = 0x0080,
    }
}
