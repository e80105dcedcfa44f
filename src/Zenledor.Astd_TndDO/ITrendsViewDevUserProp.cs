/*
 * Per-device user settings with a cap on Y-axis count, persisted through IStorage.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendsViewDevUserProp
    {
        int MaxCountAxeY { get; set; }

        void LoadFromStorage(IStorage storage);

        void SaveToStorage(IStorage storage);
    }
}
