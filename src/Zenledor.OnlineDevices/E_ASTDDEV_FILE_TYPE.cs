namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Type of a seance file on the device, passed to the device as the file type of its
    /// lists. The names are also passed as text (ToString) to the data file operation.
    /// </summary>
    public enum E_ASTDDEV_FILE_TYPE
    {
        E_ASTDDEV_FILE_TYPE_FULLTREND,
        E_ASTDDEV_FILE_TYPE_INSPECTION,
        E_ASTDDEV_FILE_TYPE_SLOWTREND,
        E_ASTDDEV_FILE_TYPE_TREND = E_ASTDDEV_FILE_TYPE_FULLTREND
    }
}
