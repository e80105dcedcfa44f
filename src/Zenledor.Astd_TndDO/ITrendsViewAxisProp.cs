using System.Drawing;

namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Colours and text size used for drawing the chart axes.
    /// </summary>
    public interface ITrendsViewAxisProp
    {
        // This property defines axis color
        Color AxisColor { get; set; }

        // This property defines axis text color
        Color TextColor { get; set; }

        // This property defines axis' text height
        int TextHeight { get; set; }

        // This property defines axis scaling color
        Color ScalingColor { set; get; }
    }
}
