/*
 * User settings: labels, which extra lines show, a fixed cursor, the track frequency unit, and
 * ascending or descending track sorting.
 */
namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_UserProp : IDtvo_Update
    {
        IDtvo_LabelsProp LabelsProp { get; }
        IDtvo_AdditionalLinesShowing AdditionalLinesShowing { get; }

        void SetFixedCursor(bool fixedCursor);
        void SetTrackFrequencyUnit(DtvoFrequencyUnits unit);
        void SetTrackSortType(bool ascending);
    }
}
