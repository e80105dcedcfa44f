/*
 * Holds per-bar enable flags, laid out by BeginArg and DeltaArg.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendHistogramMask
    {
        float BeginArg { set; get; }

        float DeltaArg { set; get; }

        bool[] BarEnabled { set; get; }
    }
}
