/*
 * Signature of handlers told of a new cursor index, passing no sender.
 */
namespace Zenledor.DeviceTrendView
{
    public delegate void DtvoCursorPositionChangedDelegate(DtvoCursorPositionChangedEventArgs e);
}
