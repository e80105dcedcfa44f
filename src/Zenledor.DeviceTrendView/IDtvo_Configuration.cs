/*
 * Layout and behaviour settings of the control: toolbars, fonts, time labels, list size and
 * placement, check boxes, limit setting, trend data length and drag and drop.
 */
namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_Configuration : IDtvo_Update
    {
        IDtvo_Toolbars Toolbars { get; }
        IDtvo_Fonts Fonts { get; }
        IDtvo_TrendArgZoneProp TrendArgZoneProp { get; }
        int ListMinHeight { get; set; }
        int ListMinWidth { get; set; }
        bool ListBottom { get; set; }
        bool ShowCheckBoxes { get; set; }
        bool TrendAllowSetLimits { get; set; }
        int TrendDataLength { get; set; }
        bool EnableDragDrop { get; set; }
    }
}
