namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Which model raised an update, so one handler can serve every model.
    /// </summary>
    internal enum DtvoModelType
    {
        Unknown = 0,
        InitProp,
        Configuration,
        UserProp,
        ViewProp,
        Data
    }
}
