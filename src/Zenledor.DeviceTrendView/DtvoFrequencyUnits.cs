namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Unit of the frequency axis of the tracks.
    /// </summary>
    public enum DtvoFrequencyUnits : int
    {
        Hz = 0,
        rpm = 1
    }
}
