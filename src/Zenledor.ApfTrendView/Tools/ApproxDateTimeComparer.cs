/*
 * Finds a position in a sorted array for a value that may fall between elements.
 * BinaryApproxSearch binary-searches a range with an IApproxComparer and returns the index on an
 * exact hit. Otherwise it narrows the search to the two neighbours around the value and lets the
 * comparer's MakeChoice pick one or reject both. ApproxDateTimeComparer supplies that policy for
 * DateTime, fixed at construction to lower, upper or nearest. IndirectComparer orders indices by
 * the array values they point at, and SearchMaxValueNdx finds the last position of the maximum.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Zenledor.ApfTrendView.Tools
{
    [Serializable()]
    internal class ApproxDateTimeComparer : IApproxComparer<DateTime>, IComparer<DateTime>
    {
        /// <summary>
        /// A positive value picks the upper neighbour, a negative one the lower, and zero the
        /// nearer one.
        /// </summary>
        private int m_choice;

        public ApproxDateTimeComparer(int choice)
        {
            m_choice = choice;
        }

        public int Compare(DateTime x, DateTime y)
        {
            return DateTime.Compare(x, y);
        }

        /// <summary>
        /// Returns 0 when value lies outside [lowerX, upperX]. For example, with zero choice, lower
        /// 10:00, upper 10:10 and value 10:03 differ by 3 and 7 minutes, so -1 picks the lower; an
        /// exact midpoint tie returns 1.
        /// </summary>
        public int MakeChoice(DateTime lowerX, DateTime upperX, DateTime value)
        {
            if (lowerX > value)
            {
                return 0;
            }
            if (upperX < value)
            {
                return 0;
            }
            if (m_choice > 0)
            {
                return 1;
            }
            if (m_choice < 0)
            {
                return -1;
            }
            else
            {
                TimeSpan lowerDiff = value - lowerX;
                TimeSpan upperDiff = upperX - value;

                return (lowerDiff < upperDiff) ? -1 : 1;
            }
        }
    }

    internal class IndirectComparer<T> : IComparer<int>
    {
        private T[] m_Array;

        public IndirectComparer(T[] array)
        {
            m_Array = array;
        }

        #region IComparer<int> Members

        public int Compare(int x, int y)
        {
            // T must implement IComparable<T>. The class declares no such constraint, so any other
            // T fails here with InvalidCastException.
            IComparable<T> xx = (IComparable<T>)m_Array[x];
            return xx.CompareTo(m_Array[y]);
        }
        #endregion
    }

    internal static class SearchUtils<T> where T : IComparable<T>
    {
        #region Methods

        /// <summary>
        /// Expects array[index..index+length-1] sorted ascending under comparer. For example, with
        /// values 10, 20, 30, 40, value 25 and zero choice, the loop ends with lo 2 and hi 1.
        /// MakeChoice then sees 20 and 30, finds a tie and returns index 2.
        /// </summary>
        internal static int BinaryApproxSearch(T[] array, int index, int length, T value, IApproxComparer<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            int lo = index;
            int hi = index + length - 1;
            // Beyond lo <= hi, the loop also stops once lo reaches the range's last index or hi
            // reaches 0, leaving those edge positions to the checks after it.
            while (lo <= hi && lo < index + length - 1 && hi > 0)
            {
                int compareResult;
                // Halving hi - lo keeps the midpoint from overflowing the way lo + hi could.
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
                {
                    return i;
                }

                if (compareResult < 0) 
                {
                    lo = i + 1;
                }
                else 
                {
                    hi = i - 1;
                }
          }

          if (lo >= 0 && hi >= 0)
          {
              // Stopping with lo equal to hi leaves that element uncompared, so it is tested for
              // an exact match and the bounds then step past it.
              if (lo == hi)
              {
                  int edgeResult = comparer.Compare(array[lo], value);
                  if (edgeResult == 0)
                  {
                      return lo;
                  }
                  if (edgeResult < 0)
                  {
                      lo++;
                  }
                  else
                  {
                      hi--;
                  }
                  if (hi < index || lo > index + length - 1)
                  {
                      return -1;
                  }
              }

              int minIndex, maxIndex;

              // Orders the two bounds so that MakeChoice receives the lower element first.
              if (lo < hi)
              {
                  minIndex = lo;
                  maxIndex = hi;
              }
              else
              {
                  minIndex = hi;
                  maxIndex = lo;
              }

              // When both candidates lie before the range start, this is skipped and -1 is
              // returned.
              if (maxIndex >= index)
              {
                  int choice = comparer.MakeChoice(array[minIndex], array[maxIndex], value);
                  if (choice < 0)
                  {
                      return minIndex;
                  }
                  if (choice > 0)
                  {
                      return maxIndex;
                  }
              }
          }

          return -1;
        }

        /// <summary>
        /// Find a max value index; 
        /// if non exist, the latest max value index
        /// </summary>
        internal static int SearchMaxValueNdx(T[] array)
        {
            if (array.Length == 0)
            {
                return -1;
            }

            T maxVal = array[0];
            int maxValNdx = -1;
            for (int i = 0; i < array.Length; i++)
            {
                // Using <= lets an equal later value replace the earlier one, so [3, 7, 7, 2]
                // gives 2.
                if (maxVal.CompareTo(array[i]) <= 0)
                {
                    maxVal = array[i];
                    maxValNdx = i;
                }
            }
            return maxValNdx;
        }
        #endregion
    }
}
