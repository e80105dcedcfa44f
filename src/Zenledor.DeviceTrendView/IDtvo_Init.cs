using System.IO;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Start properties: the language, and the streams the user and view property storages are
    /// read from and written back to.
    /// </summary>
    public interface IDtvo_Init : IDtvo_Update
    {
        ushort Language { get; set; }
        Stream UserPropStream { get; set; }
        Stream ViewPropStream { get; set; }
    }
}
