/*
 * Groups the layout, list box and cursor settings, and loads or saves them together through an
 * IStorage.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendsViewUserProp
    {
        ITrendsViewLayout Layout { get; }

        ITrendsViewListBoxProp ListBox { get; }

        ITrendsViewCursorProp Cursor { get; }

        void LoadFromStorage(IStorage storage);

        void SaveToStorage(IStorage storage);
    }
}
