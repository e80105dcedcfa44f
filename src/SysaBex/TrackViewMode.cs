namespace SysaBex
{
    /// <summary>
    /// Work mode of the track view, passed to ITrackVO_Init.setMode. The native type library's
    /// value is not in the tree; this one is distinct from the _WORK_MODE values.
    /// </summary>
    public enum TrackViewMode
    {
        TrackVOas_Workbench_View = 2,
    }
}
