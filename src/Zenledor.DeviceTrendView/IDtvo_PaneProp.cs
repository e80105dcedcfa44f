/*
 * Plot area settings: grid on or off, plus the background and frame colors.
 */
using System.Drawing;

namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_PaneProp
    {
        void SetGridVisible(bool visible);
        void SetBackColor(Color color);
        void SetFrameColor(Color color);
    }
}
