/*
 * Fonts for data values and names, trend units and the time labels.
 */
using System.Drawing;

namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_Fonts
    {
        Font DataValueFont { get; set; }
        Font DataNameFont { get; set; }
        Font TrendUnitFont { get; set; }
        Font TrendArgZoneFont { get; set; }
    }
}
