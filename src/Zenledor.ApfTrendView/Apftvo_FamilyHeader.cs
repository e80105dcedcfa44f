/*
 * Bundles a trend family's argument unit type, descriptor and trend headers into one value for
 * SetTrendsFamily.
 */
using TrendHeader = Zenledor.Astd_TndDO.ITrendHeader;

namespace Zenledor.ApfTrendView
{
    public struct Apftvo_FamilyHeader
    {
        public int ArgUnitType
        { get; set; }

        public IApftvFamilyDescriptor FamilyDescriptor
        { get; set; }

        public TrendHeader[] TrendHeaders
        { get; set; }
    }
}
