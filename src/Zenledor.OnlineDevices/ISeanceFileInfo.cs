namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// One file of a seance on the device: its type, its path (file name) and its size.
    /// </summary>
    public interface ISeanceFileInfo
    {
        E_ASTDDEV_FILE_TYPE Type { get; }

        string Path { get; }

        long Size { get; }
    }
}
