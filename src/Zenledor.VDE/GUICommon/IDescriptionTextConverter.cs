namespace Zenledor.VDE.GUICommon
{
    /// <summary>
    /// Turns a value of the progress bar into the text shown to the user.
    /// </summary>
    public interface IDescriptionTextConverter
    {
        string Convert(long value);
    }
}
