namespace SysaBex
{
    using System.Runtime.InteropServices;


    /// <summary>
    /// Axis properties of one output device, reached through ITVO_DeviceViewProp.AxisProp. The
    /// type library's declaration (IID, dispatch ids) is not among the sources, so it stands here
    /// by name with the members the callers set, without ComImport.
    /// </summary>
    public interface ITVO_AxisProp
    {
        int TextHeight { get; set; }
        [ComAliasName("stdole.OLE_COLOR")]
        uint TextColor { get; set; }
        [ComAliasName("stdole.OLE_COLOR")]
        uint Color { get; set; }
    }
}
