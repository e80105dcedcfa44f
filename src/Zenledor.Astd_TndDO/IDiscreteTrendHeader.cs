/*
 * Describes the header of a discrete trend: an integer value range and a reference table ID.
 */
namespace Zenledor.Astd_TndDO
{
    public interface IDiscreteTrendHeader : ITrendHeader
    {
        int DiscreteRefTableID { set; get; }

        int MinValue { set; get; }

        int MaxValue { set; get; }
    }
}
