/*
 * Signature of handlers told of a new active time range, passing only the arguments.
 */
namespace Zenledor.DeviceTrendView
{
    public delegate void DtvoCurrentTimeRangeChangedDelegate(DtvoCurrentTimeRangeChangedEventArgs e);
}
