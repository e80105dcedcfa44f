/*
 * Holds a trend acquisition request, and treats two requests as equal when all four fields match.
 */
namespace Astd_TndVO
{
    using System;
    using Zenledor.Astd_TndDO;

    internal class TrendAcquireRange
    {
        public TrendsViewArgRange ArgRange;
        public double ShortPrognosisDepth;
        public double LongPrognosisDepth;
        public bool AscquireHistogram;

        /// <summary>
        /// The doubles are compared exactly with ==, and ArgRange through its own Equals. A null
        /// obj, or one of another type, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TrendAcquireRange;
            return other != null &&
                   ArgRange.Equals(other.ArgRange) &&
                   ShortPrognosisDepth == other.ShortPrognosisDepth &&
                   LongPrognosisDepth == other.LongPrognosisDepth &&
                   AscquireHistogram == other.AscquireHistogram;
        }
    }
}
