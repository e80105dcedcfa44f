namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Line style of the trend view's additional lines and trends.
    /// </summary>
    public enum DtvoPenStyle : int
    {
        Solid = 0,
        Dash = 1,
        DashDot = 3
    }
}
