namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Graph properties, set apart for the screen and the printer.
    /// </summary>
    public interface IDtvo_ViewProp : IDtvo_Update
    {
        IDtvo_GraphProp Screen { get; }
        IDtvo_GraphProp Printer { get; }
    }
}
