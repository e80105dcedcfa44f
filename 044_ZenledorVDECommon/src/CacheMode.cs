namespace Zenledor.VDECommon
{
    /// <summary>
    /// Client is zero, so it is the default value of this enum.
    /// </summary>
    public enum CacheMode
    {
        Client = 0,
        Server
    }
}
