/*
 * Groups the pane, axis and line settings of one output, either screen or printer.
 */
namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_GraphProp
    {
        IDtvo_PaneProp PaneProp { get; }
        IDtvo_AxisProp AxisProp { get; }
        IDtvo_LineProp LineProp { get; }
    }
}
