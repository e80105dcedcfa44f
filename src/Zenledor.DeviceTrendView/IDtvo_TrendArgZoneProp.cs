using System.Drawing;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The time axis labels of the trends.
    /// </summary>
    public interface IDtvo_TrendArgZoneProp
    {
        bool Visible { get; set; }
        Color TextColor { get; set; }
        Color BackColor { get; set; }
        bool BackColorTransparent { get; set; }
        string DateFormat { get; set; }
        string TimeFormat { get; set; }
        bool MSecVisible { get; set; }
    }
}
