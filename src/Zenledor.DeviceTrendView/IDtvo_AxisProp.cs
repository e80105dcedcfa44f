/*
 * Sets the axis line color and the axis text's color and height.
 */
using System.Drawing;

namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_AxisProp
    {
        void SetColor(Color color);
        void SetTextColor(Color color);
        void SetTextHeight(int height);
    }
}
