namespace SysaBex
{
    /// <summary>
    /// View properties of one output device (ITrackVO_ViewProp.Screen or Printer). The type
    /// library's declaration (IID, dispatch ids) is not among the sources, so it stands here by
    /// name with the members the callers read, without ComImport.
    /// </summary>
    public interface ITVO_DeviceViewProp
    {
        ITVO_AxisProp AxisProp { get; }
        ITVO_LineProp LineProp { get; }
        ITVO_PaneProp PaneProp { get; }
    }
}
