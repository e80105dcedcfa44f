using System.Drawing;

namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Shared by hand-placed and automatic labels, each with its own instance.
    /// </summary>
    public interface ITrendsViewLabelProp
    {
        // This property defines color of text in the label
        Color TextColor { get; set; }

        // This property defines background's color for the label
        Color BackColor { get; set; }

        // This property defines transparency for the label
        bool Transparent { get; set; }

        // This property defines text height value for the label
        int TextHeight { get; set; }
    }
}
