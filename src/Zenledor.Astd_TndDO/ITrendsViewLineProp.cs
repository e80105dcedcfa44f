using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// GraphColor and GraphStyle are arrays; entries are meant to be paired by index, one per graph
    /// line.
    /// </summary>
    public interface ITrendsViewLineProp
    {
        // This property defines graph line's color
        Color[] GraphColor { get; set; }

        // This property defines graph line's style
        DashStyle[] GraphStyle { get; set; }

        // This property defines cursor line's color
        Color CursorColor { get; set; }

        // This property defines graph line's width
        int GraphLineWidth { get; set; }

        // This property defines active graph line's width.
        int ActiveGraphLineWidth { get; set; }
    }
}
