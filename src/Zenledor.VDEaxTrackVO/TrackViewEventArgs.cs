/*
 * Event data carrying one value of type T, fixed at construction.
 */
using System;

namespace Zenledor.VDEaxTrackVO
{
    public sealed class TrackViewEventArgs<T> : EventArgs
    {
        internal TrackViewEventArgs(T val) { m_Value = val; }
        public T Value { get { return m_Value; } }

        private readonly T m_Value;
    }
}
