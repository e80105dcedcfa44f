using System;

namespace Zenledor.DeviceTrendView.Tools
{
    internal static class SearchUtils<T> where T : IComparable<T>
    {
        /// <summary>
        /// Binary search over a sorted range, as the trend views of this product search their time
        /// arrays: an exact match returns its index; otherwise the search stops on the two
        /// neighbours of value and the comparer's MakeChoice picks the lower or the upper one. When
        /// the search ends on a single index, that index is returned, so a value just beyond either
        /// end of the range can give the end index. -1 means nothing was chosen.
        /// </summary>
        internal static int BinaryApproxSearch(T[] array, int index, int length, T value, IApproxComparer<T> comparer)
        {
            if (comparer == null)
                throw new ArgumentNullException("comparer");

            int lo = index;
            int hi = index + length - 1;
            while (lo <= hi && lo < index + length - 1 && hi > 0)
            {
                int compareResult;
                int i = lo + ((hi - lo) >> 1);
                try
                {
                    compareResult = comparer.Compare(array[i], value);
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException("InvalidOperation_IComparerFailed", e);
                }

                if (compareResult == 0)
                    return i;

                if (compareResult < 0)
                    lo = i + 1;
                else
                    hi = i - 1;
            }

            if (lo >= 0 && hi >= 0)
            {
                if (lo == hi)
                    return lo;

                int minIndex = Math.Min(lo, hi);
                int maxIndex = Math.Max(lo, hi);

                if (maxIndex >= index)
                {
                    int choice = comparer.MakeChoice(array[minIndex], array[maxIndex], value);
                    if (choice < 0)
                        return minIndex;
                    if (choice > 0)
                        return maxIndex;
                }
            }

            return -1;
        }

        /// <summary>
        /// Index of the greatest item; of several equal greatest items, the last one. -1 for an
        /// empty array.
        /// </summary>
        internal static int SearchMaxValueNdx(T[] array)
        {
            if (array.Length == 0)
                return -1;

            int maxValNdx = 0;
            for (int i = 1; i < array.Length; i++)
            {
                if (array[maxValNdx].CompareTo(array[i]) <= 0)
                    maxValNdx = i;
            }
            return maxValNdx;
        }
    }
}
