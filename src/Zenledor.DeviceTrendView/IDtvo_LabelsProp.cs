/*
 * Label settings: vertical or horizontal direction, and whether values and arguments show.
 */
namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_LabelsProp
    {
        void SetDirection(bool vertical);
        void SetValueVisible(bool visible);
        void SetArgumentVisible(bool visible);
    }
}
