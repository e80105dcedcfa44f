/*
 * Holds one measured value keyed by point, channel and parameter Guids, and also acts as a
 * growable list of such values. The root instance built by the internal constructor starts with an
 * empty array and is not itself an entry. Each entry is a separate HMDataDO that stores the array
 * it was built with. The Entrys setter and the indexer resize that array under one lock shared by
 * all HMDataDO instances. Entries are added by reading the index one past the end, or by writing a
 * non-null value there, and are removed by writing null. Assign copies values between entries, so
 * a whole list can be copied by setting Entrys and then writing each index.
 */
using System;
using Zenledor.VDEConnectivity.Misc;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    internal sealed class HMDataDO : IHMDataDO
    {
        /// <summary>
        /// Builds the root container; its array starts empty, so Entrys reads 0 until entries are
        /// added.
        /// </summary>
        internal HMDataDO()
        {
            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOnlyOneInstanceIsSupported");

            m_ArrayOfThis = new HMDataDO[0];
        }

        /// <summary>
        /// Builds a default entry that stores the given array as its own; the resize paths pass the
        /// array they have just allocated.
        /// </summary>
        private HMDataDO(HMDataDO[] arrayOfThis)
        {
            if (arrayOfThis == null)
                throw new NullReferenceException("arrayOfThis");

            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOneOnlyInstanceIsSupported");

            m_ArrayOfThis = arrayOfThis;
        }

        /// <summary>
        /// Builds an appended entry and copies the values of assignment into it; the indexer only
        /// calls this with a non-null assignment, since Assign dereferences it.
        /// </summary>
        private HMDataDO(HMDataDO[] arrayOfThis, IHMDataDO assignment)
        {
            if (arrayOfThis == null)
                throw new NullReferenceException("arrayOfThis");

            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOneOnlyInstanceIsSupported");

            m_ArrayOfThis = arrayOfThis;
            Assign(assignment);
        }

        /// <summary>
        /// Copies the value fields from assignment into this entry, keeping this entry's identity
        /// and array; ShortPointId is not copied and keeps its own value. A null assignment throws
        /// NullReferenceException on the first read.
        /// </summary>
        internal void Assign(IHMDataDO assignment)
        {
            m_IsHaveData = assignment.IsHaveData;
            m_ParameterName = assignment.ParameterName;
            m_PointId = assignment.PointId;
            m_ChannelId = assignment.ChannelId;
            m_ParameterId = assignment.ParameterId;
            m_Value = assignment.Value;
            m_MeasuredUnits = assignment.MeasuredUnits;
        }

        private bool m_IsHaveData;
        bool IHMDataDO.IsHaveData
        {
            get
            {
                return m_IsHaveData;
            }
            set
            {
                m_IsHaveData = value;
            }
        }

        private string m_ParameterName = String.Empty;
        string IHMDataDO.ParameterName
        {
            get
            {
                return m_ParameterName;
            }
            set
            {
                m_ParameterName = value;
            }
        }


        private Guid m_PointId = Guid.Empty;
        Guid IHMDataDO.PointId
        {
            get
            {
                return m_PointId;
            }
            set
            {
                m_PointId = value;
            }
        }

        private int m_ShortPointId = -1;
        int IHMDataDO.ShortPointId
        {
            get
            {
                return m_ShortPointId;
            }
            set
            {
                m_ShortPointId = value;
            }
        }


        private Guid m_ChannelId = Guid.Empty;
        Guid IHMDataDO.ChannelId
        {
            get
            {
                return m_ChannelId;
            }
            set
            {
                m_ChannelId = value;
            }
        }

        private Guid m_ParameterId = Guid.Empty;
        Guid IHMDataDO.ParameterId
        {
            get
            {
                return m_ParameterId;
            }
            set
            {
                m_ParameterId = value;
            }
        }

        private float m_Value;
        float IHMDataDO.Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        private int m_MeasuredUnits = -1;
        int IHMDataDO.MeasuredUnits
        {
            get
            {
                return m_MeasuredUnits;
            }
            set
            {
                m_MeasuredUnits = value;
            }
        }

        /// <summary>
        /// The array of entries that this instance indexes into; the root's array starts empty, and
        /// each entry holds the array it was built with.
        /// </summary>
        private HMDataDO[] m_ArrayOfThis;
        /// <summary>
        /// Static, so every HMDataDO, in any container, waits on this same lock when resizing or
        /// indexing.
        /// </summary>
        private static readonly object s_ArrayLock = new object();
        /// <summary>
        /// The getter reads the array length without taking the lock.
        /// </summary>
        int IHMDataDO.Entrys
        {
            get
            {
                return m_ArrayOfThis.Length;
            }

            set
            {
                // Negative sizes are rejected before any lock is taken.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");

                using (TimedLock.Lock(s_ArrayLock))
                {
                    // Resizes only when the count changes, keeping the first min(old, new) entries
                    // in order. For example, going from 2 to 4 keeps entries 0 and 1 and creates
                    // two new ones, while going from 3 to 1 keeps only entry 0.
                    if (m_ArrayOfThis.Length != value)
                    {
                        HMDataDO[] newArray = new HMDataDO[value];
                        int minSize = Math.Min(m_ArrayOfThis.Length, newArray.Length);
                        Array.Copy(m_ArrayOfThis, 0, newArray, 0, minSize);
                        m_ArrayOfThis = newArray;

                        // Each empty slot gets a fresh entry built with the new array, so after a
                        // resize the array holds no null slots.
                        for (int index = 0; index < m_ArrayOfThis.Length; index++)
                            if (m_ArrayOfThis[index] == null)
                                m_ArrayOfThis[index] = new HMDataDO(m_ArrayOfThis);
                    }
                }
            }
        }

        IHMDataDO IHMDataDO.this[int index]
        {
            get
            {
                IHMDataDO data = null;

                using (TimedLock.Lock(s_ArrayLock))
                {
                    // Valid indexes run from 0 to Length inclusive; Length itself means append.
                    if ((index < 0) || (index > m_ArrayOfThis.Length))
                        throw new IndexOutOfRangeException("ErrorOnly(N+1)IndexAllowedWhenAdd");

                    // Reading at index Length appends one default entry and returns it: with 3
                    // entries, this[3] leaves 4 entries and returns the new one.
                    if (index == m_ArrayOfThis.Length)
                    {
                        HMDataDO[] newArray = new HMDataDO[m_ArrayOfThis.Length + 1];
                        Array.Copy(m_ArrayOfThis, 0, newArray, 0, m_ArrayOfThis.Length);
                        m_ArrayOfThis = newArray;
                        m_ArrayOfThis[index] = new HMDataDO(m_ArrayOfThis);
                    }

                    data = m_ArrayOfThis[index];
                }

                return data;
            }

            set
            {
                using (TimedLock.Lock(s_ArrayLock))
                {
                    if ((index < 0) || (index > m_ArrayOfThis.Length))
                        throw new IndexOutOfRangeException("ErrorOnly(N+1)IndexAllowedWhenAdd");

                    // Writing at index Length appends a new entry copied from value; writing null
                    // there changes nothing.
                    if (index == m_ArrayOfThis.Length)
                    {
                        if (value != null)
                        {
                            HMDataDO[] newArray = new HMDataDO[m_ArrayOfThis.Length + 1];
                            Array.Copy(m_ArrayOfThis, 0, newArray, 0, m_ArrayOfThis.Length);
                            m_ArrayOfThis = newArray;
                            m_ArrayOfThis[index] = new HMDataDO(m_ArrayOfThis, value);
                        }
                        return;
                    }

                    // At an existing index, a non-null value is copied into the existing entry
                    // with Assign, so references already handed out see the new values.
                    if (value != null)
                    {
                        m_ArrayOfThis[index].Assign(value);
                        return;
                    }

                    // A null value removes the entry at index: shift becomes 1 once index is
                    // passed, so later entries move down one slot. For [a, b, c] with index 1, a
                    // goes to slot 0, b is skipped and c goes to slot 1, giving [a, c].
                    int shift = 0;
                    HMDataDO[] newArray0 = new HMDataDO[m_ArrayOfThis.Length - 1];
                    for (int count = 0; count < m_ArrayOfThis.Length; count++)
                    {
                        if (count != index)
                            newArray0[count - shift] = m_ArrayOfThis[count];
                        else
                            shift = 1;
                    }
                    m_ArrayOfThis = newArray0;
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose point, channel and parameter Guids all equal the
        /// arguments, or null when none match; the search runs without the lock.
        /// </summary>
        IHMDataDO IHMDataDO.Locate(Guid PointId, Guid ChannelId, Guid ParameterId)
        {
            Predicate<HMDataDO> match = delegate(HMDataDO hmData)
            {
                return (hmData.m_PointId.Equals(PointId) && hmData.m_ChannelId.Equals(ChannelId) && hmData.m_ParameterId.Equals(ParameterId));
            };

            return Array.Find(m_ArrayOfThis, match);
        }
    }
}
