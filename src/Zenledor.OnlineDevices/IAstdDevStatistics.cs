namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Statistics of a driver or an operation. The drivers hand back none (null).
    /// </summary>
    public interface IAstdDevStatistics
    {
    }
}
