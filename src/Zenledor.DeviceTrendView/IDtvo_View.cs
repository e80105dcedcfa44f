using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// A view whose user and view properties are saved to and loaded from a storage.
    /// </summary>
    internal interface IDtvo_View
    {
        DtvoView ViewType { get; }

        void SaveUserProp(UnsafeNativeMethods.IStorage storage);
        void LoadUserProp(UnsafeNativeMethods.IStorage storage);
        void SaveViewProp(UnsafeNativeMethods.IStorage storage);
        void LoadViewProp(UnsafeNativeMethods.IStorage storage);
    }
}
