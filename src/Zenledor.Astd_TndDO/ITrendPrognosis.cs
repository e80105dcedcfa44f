/*
 * Holds short-term and long-term prognosis parameters. Each set has an approximation interval, a
 * valid-to limit and two values, A and B, and the two sets are independent.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendPrognosis
    {
        double ShortApproximBegin { get; set; }

        double ShortApproximEnd { get; set; }

        double ShortPrognosisValidTo { get; set; }

        double ShortPrognosisA { get; set; }

        double ShortPrognosisB { get; set; }

        double LongApproximBegin { get; set; }

        double LongApproximEnd { get; set; }

        double LongPrognosisValidTo { get; set; }

        double LongPrognosisA { get; set; }

        double LongPrognosisB { get; set; }
    }
}
