using System;
using System.Collections.Generic;
using Astd3DataFileLib;
using Zenledor.TagConversionUtilsLib;
using System.Security;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// Custom made array wrapper class. Defines the ranges used for searching through the timevalue array.
    /// </summary>
    public class TimeArrayWithRange
    {
        /// <summary>
        /// Defines the types of arrays the implementation of this class should expect.
        /// </summary>
        public enum ArrayType
        {
            Array,
            List
        }

        /// TRIC BrActive
        /// <summary>
        /// The time values.
        /// </summary>
        private IList<long> m_TimeValues;

        /// TRIC BrActive
        /// <summary>
        /// The time validities.
        /// </summary>
        private IList<sbyte> m_TimeValidities;

        /// TRIC BrActive
        /// <summary>
        /// The begin index for dumps or trends depending on memberfield.
        /// </summary>
        private Int32 m_BeginIndex;

        /// TRIC BrActive
        /// <summary>
        /// The end index for dumps or trends depending on memberfield.
        /// </summary>
        private Int32 m_EndIndex;

        /// TRIC BrActive
        /// <summary>
        /// Delegate field for TimeArray type.
        /// </summary>
        private BinarySearchDelegate m_BSDelegate;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeArrayWithRange" /> class.
        /// </summary>
        /// TRIC BrActive
        /// <param name="times">The time values for either dumps or trends.</param>
        /// <param name="validities">The time validities.</param>
        /// <param name="type">The type.</param>
        public TimeArrayWithRange(IList<Int64> times, IList<sbyte> validities, ArrayType type)
        {
            m_TimeValues = times;
            m_TimeValidities = validities;
            // The value -1 marks that no range has been calculated yet.
            m_BeginIndex = -1;
            m_EndIndex = -1;

            // Any other enum value leaves the delegate null, and CalculateIndexes then throws
            // NullReferenceException.
            switch (type)
            {
                case ArrayType.Array:
                    m_BSDelegate = this.ArrayBinarySearch;
                    break;
                case ArrayType.List:
                    m_BSDelegate = this.ListBinarySearch;
                    break;
            }
        }

        /// <summary>
        /// Calculates the begin and end index of the array according to the times.
        /// </summary>
        /// TRIC BrActive
        /// <param name="trendMinTime">The min time.</param>
        /// <param name="trendMaxTime">The max time.</param>
        public void CalculateIndexes(Int64 trendMinTime, Int64 trendMaxTime)
        {
            // Both searches use the default comparer (null) and assume m_TimeValues is sorted
            // ascending. An empty series gives count 0, so the search returns ~0 and both indexes
            // end up 0.
            m_BeginIndex = m_BSDelegate(0, m_TimeValues.Count, trendMinTime, null);
            if (m_BeginIndex < 0)
            {
                // A negative result is the bitwise complement of the first element larger than the
                // time, so BeginIndex becomes that element. For example, times {10, 20, 30} and a
                // min time of 15 give ~1, which becomes 1.
                m_BeginIndex = ~m_BeginIndex;
            }

            // The end search starts at BeginIndex so that EndIndex is never less than BeginIndex.
            // If the max time lies below the min time, the range is empty and EndIndex equals
            // BeginIndex.
            m_EndIndex = m_BSDelegate(m_BeginIndex, m_TimeValues.Count - m_BeginIndex, trendMaxTime, null);
            if (m_EndIndex < 0)
            {
                // With an exact match EndIndex points at that element, otherwise at the first
                // later one. For times {10, 20, 30}, a max time of 20 gives 1 and a max time of 25
                // gives 2. Which of the two is inclusive is up to the caller.
                m_EndIndex = ~m_EndIndex;
            }
        }

        /// <summary>
        /// Arrays the binary search.
        /// </summary>
        /// TRIC BrActive
        /// <param name="index">The index.</param>
        /// <param name="count">The count.</param>
        /// <param name="item">The item.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>Index as integer.</returns>
        private int ArrayBinarySearch(Int32 index, Int32 count, Int64 item, IComparer<Int64> comparer)
        {
            // The cast only works when the series was given as a long[]. Otherwise it throws
            // InvalidCastException.
            return Array.BinarySearch((long[])m_TimeValues, index, count, item, comparer);
        }

        /// <summary>
        /// Lists the binary search.
        /// </summary>
        /// TRIC BrActive
        /// <param name="index">The index.</param>
        /// <param name="count">The count.</param>
        /// <param name="item">The item.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>Index as integer.</returns>
        private Int32 ListBinarySearch(Int32 index, Int32 count, Int64 item, IComparer<Int64> comparer)
        {
            // The cast only works when the series was given as a List<long>. Otherwise it throws
            // InvalidCastException.
            return ((List<long>)m_TimeValues).BinarySearch(index, count, item, comparer);
        }

        /// <summary>
        /// Delegate to implement binary searching for the trend/dump timearrays.
        /// </summary>
        /// TRIC BrActive
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="item"></param>
        /// <param name="comparer"></param>
        /// <returns>integer</returns>
        private delegate Int32 BinarySearchDelegate(Int32 index, Int32 count, Int64 item, IComparer<Int64> comparer);

        /// <summary>
        /// Gets the time values.
        /// </summary>
        /// <value>The time values.</value>
        public IList<Int64> TimeValues { get { return m_TimeValues; } }

        /// <summary>
        /// Gets the time validities.
        /// </summary>
        /// <value>The time validities.</value>
        public IList<SByte> TimeValidities { get { return m_TimeValidities; } }

        /// <summary>
        /// Gets the begin index.
        /// </summary>
        /// <value>The begin index.</value>
        public Int32 BeginIndex { get { return m_BeginIndex; } }

        /// <summary>
        /// Gets the end index.
        /// </summary>
        /// <value>The end index.</value>
        public Int32 EndIndex { get { return m_EndIndex; } }
    }
}
