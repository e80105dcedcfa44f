namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Which trends are hidden (unchId lists their ids) and which parameter is active (by name).
    /// </summary>
    public interface IDtvo_TrendsParameterState
    {
        void InitTrendsParameterState(int[] unchId);
        void GetTrendsParameterState(out int[] unchId);
        void GetActiveParameterName(out char[] activeParam);
        void SetActiveParameter(char[] activeParam, bool bNameOnly);
    }
}
