/*
 * Names a trend family and holds its argument unit type and trend headers.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendsFamilyHeader
    {
        string Name { set; get; }

        int ArgUnitType { set; get; }

        ITrendHeader[] TrendHeaders { set; get; }
    }
}
