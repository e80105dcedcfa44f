/*
 * Turns each kind of extra drawing on or off: the trends' level, approximation and prognosis
 * lines, and the tracks' vectors, dispersion circle and labels.
 */
namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_AdditionalLinesShowing
    {
        void SetLevelLinesVisible(bool visible);
        void SetTrendApproximationLineVisible(bool visible);
        void SetTrendPrognosisLineVisible(bool visible);
        void SetTrackBaseVectorVisible(bool visible);
        void SetTrackDispersionCircleVisible(bool visible);
        void SetTrackDifferentialVectorVisible(bool visible);
        void SetTrackAutoLabelsVisible(bool visible);
    }
}
