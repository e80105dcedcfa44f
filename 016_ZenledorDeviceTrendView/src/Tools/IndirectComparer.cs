using System;
using System.Collections.Generic;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// Compares indexes by the array items they point to, so an index array can be sorted while
    /// the data stays in place.
    /// </summary>
    internal class IndirectComparer<T> : IComparer<int> where T : IComparable<T>
    {
        private readonly T[] m_Array;

        public IndirectComparer(T[] array)
        {
            m_Array = array;
        }

        public int Compare(int x, int y)
        {
            return m_Array[x].CompareTo(m_Array[y]);
        }
    }
}
