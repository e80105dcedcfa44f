namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// With UseStopwaySearch the tracks are built from the run-down only (from the frequency peak
    /// on); without it, from every sample of the active range.
    /// </summary>
    public interface IDtvo_Algorithm
    {
        bool UseStopwaySearch { get; set; }
    }
}
