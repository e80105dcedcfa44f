namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Where the toolbar buttons show their text: nowhere, right of or below the icon.
    /// </summary>
    public enum DtvoButtonTextStyle : int
    {
        None = 0,
        Right = 1,
        Bottom = 2
    }
}
