/*
 * Exposes a sorted set of VdfEnvelope objects to COM, reachable by position in key order or by
 * point number and channel direction. Initialize must run first. It keeps the given SortedList
 * itself rather than a copy, so later changes to that list show through. Before Initialize runs,
 * every member throws on the null list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zenledor.VDFObjects
{
    [Guid("54E31B44-1813-4E68-B708-8BCAB8E46DC2")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class VdfEnvelopes : IVdfObjectCollection
    {
        #region Atributy

        private SortedList<long, VdfEnvelope> m_Envelopes;

        #endregion

        #region Metody

        #region Prace s kolekci

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_Envelopes.Values.GetEnumerator();
        }

        public object this[object vIndex]
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get
            {
                VdfEnvelope envelope = null;

                // Positions follow ascending key order. Convert.ToInt32 lets COM callers pass any
                // numeric variant, and an index outside 0..Count-1 returns null instead of
                // throwing.
                int index = Convert.ToInt32(vIndex);
                if (index >= 0 && index < m_Envelopes.Count)
                {
                    envelope = m_Envelopes.Values[index];
                }

                return envelope;
            }
        }

        public int Count
        {
            get
            {
                return m_Envelopes.Count;
            }
        }

        #endregion

        #region Pracujici s envelopes

        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetEnvelope(int pointNum, int channelDirection)
        {
            VdfEnvelope envelope = null;

            // The pair must be combined by VdfUtils.MakeInt64Key the same way the list's keys were
            // built, or the lookup misses; TryGetValue then leaves envelope null, and null is
            // returned.
            long key = VdfUtils.MakeInt64Key(pointNum, channelDirection);
            m_Envelopes.TryGetValue(key, out envelope);

            return envelope;
        }

        [ComVisible(false)]
        public bool Initialize(SortedList<long, VdfEnvelope> envelopes)
        {
            m_Envelopes = envelopes;

            return true;
        }

        #endregion

        #endregion
    }
}
