/*
 * Holds histogram data as BeginArg, DeltaArg and one float per bar.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendHistogram
    {
        float BeginArg { set; get; }

        float DeltaArg { set; get; }

        float[] Bars { set; get; }
    }
}
