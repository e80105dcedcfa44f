/*
 * Says whether unchecked continuous and discrete trends still appear in the list boxes.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendsViewListBoxProp
    {
        bool ShowUncheckedContinueTrends { set; get; }

        bool ShowUncheckedDiscreteTrends { set; get; }
    }
}
