namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Progress object an operation hands back while its data object is not ready yet.
    /// </summary>
    public interface IAstdDevPercent
    {
        byte Value { get; }
    }
}
