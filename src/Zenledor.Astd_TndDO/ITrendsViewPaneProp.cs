using System.Drawing;

namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Pane grid, background and frame settings.
    /// </summary>
    public interface ITrendsViewPaneProp
    {
        // This property defines whether a grid should be visible (true) or is not (false) for pane
        bool VisibleGrid { get; set; }

        // This property defines color of the pane
        Color BackColor { get; set; }

        // This property defines color of the pane's frame
        Color FrameColor { get; set; }
    }
}
