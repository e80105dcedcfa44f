/*
 * Callback signature for handlers notified when a trend tag's activity changes.
 */
namespace ObbeRa
{
    public delegate void TrendActivityChangedDelegate(TrendActivityChangedEventArgs eventArgs);
}
