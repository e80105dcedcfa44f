/*
 * Cache fill statuses: -1 undefined, then 0 empty, 1 fragmentary, 2 total.
 */
namespace Zenledor.VDEConnectivity
{
    public enum RealTimeDataCacheStatuses
    {
        Undefined = -1,
        Empty = 0,
        FragmentaryFilled = 1,
        TotallyFilled = 2,
    }
}
