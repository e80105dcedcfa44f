/*
 * Describes a progress range by start, finish and width; a nested range can be sized as a
 * percentage of its parent's width.
 */
namespace Zenledor.VDEDatabaseStructXml
{
    internal struct ProgressInterval
    {
        public readonly int Start;
        public readonly int Finish;
        public readonly int Interval;

        public ProgressInterval(int startValue, int finishValue)
        {
            Start = startValue;
            Finish = finishValue;
            Interval = finishValue - startValue;
        }

        public ProgressInterval(int startValue, int delta, ProgressInterval parentInterval)
        {
            Start = startValue;
            // Integer division truncates: delta 25 with a parent width of 30 gives 750 / 100 = 7,
            // so Finish is start + 7.
            Interval = (delta * parentInterval.Interval) / 100;
            Finish = startValue + Interval;
        }
    }
}
