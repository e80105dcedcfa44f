namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Storage side of the view; viewRange is passed by ref so the storage can adjust the range or
    /// point count it actually returns.
    /// </summary>
    public interface ITrendsViewDAO
    {
        // Get Trend's data from storage.
        ITrendData[] GetTrendsData(uint[] trendIDs, ref TrendsViewArgRange viewRange, 
                                    ITrendHistogramMask[] histogramMasks, 
                                    double shortPrognosisDepth, double longPrognosisDepth);

        // Get Trend histograms from storage
        ITrendHistogram[] GetHistograms(uint[] trendIDs, ref TrendsViewArgRange viewRange);
    }
}
