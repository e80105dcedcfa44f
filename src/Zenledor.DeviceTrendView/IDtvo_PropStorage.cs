using System.IO;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Saves the user and the view properties of the views to a stream, and loads them back from
    /// what Save wrote.
    /// </summary>
    public interface IDtvo_PropStorage
    {
        void SaveUserProp(Stream stream);
        void LoadUserProp(Stream stream);
        void SaveViewProp(Stream stream);
        void LoadViewProp(Stream stream);
    }
}
