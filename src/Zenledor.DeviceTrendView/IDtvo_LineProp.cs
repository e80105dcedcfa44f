/*
 * Sets the pens of the view: width and style of the trend approximation, prognosis and level lines
 * (plus the level line's color), widths of active and inactive trends, colors and styles for each
 * trend, and the active and inactive track colors.
 */
using System.Drawing;

namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_LineProp
    {
        void SetTrendApprLineWidth(int width);
        void SetTrendApprLineStyle(DtvoPenStyle style);
        void SetTrendPrognosLineWidth(int width);
        void SetTrendPrognosLineStyle(DtvoPenStyle style);
        void SetTrendLevelLineColor(Color color);
        void SetTrendLevelLineWidth(int width);
        void SetTrendLevelLineStyle(DtvoPenStyle style);
        void SetTrendActiveWidth(int width);
        void SetTrendNonActiveWidth(int width);
        /// <summary>
        /// One color and one style per trend.
        /// </summary>
        void SetTrendColors(Color[] colors);
        void SetTrendStyles(DtvoPenStyle[] styles);
        void SetTrackNonActiveColor(Color color);
        void SetTrackActiveColor(Color color);
    }
}
