/*
 * Holds one group's index and Guid together with its own list of machine data, and also acts as a
 * growable list of groups. Unlike the value list, the root group is itself entry 0 of its array,
 * so Entrys starts at 1. Resizing and indexing lock the instance being used rather than a shared
 * static object. While that lock is held, Assign goes on to take the machine lock and then the
 * value lock as it copies the nested lists. Groups are found by Guid or by index through a linear
 * search.
 */
using System.Runtime.CompilerServices;

using System;
using Zenledor.VDEConnectivity.Misc;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public sealed class HMDataGroupDO : IHMDataGroupDO
    {
        /// <summary>
        /// Builds the root group, which puts itself in its own array as entry 0.
        /// </summary>
        internal HMDataGroupDO()
        {
            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOnlyOneInstanceIsSupported");

            m_ArrayOfThis = new HMDataGroupDO[] { this };
        }

        /// <summary>
        /// Builds a default group entry that stores the given array; the resize paths pass the
        /// newly allocated array.
        /// </summary>
        private HMDataGroupDO(HMDataGroupDO[] arrayOfThis)
        {
            if (arrayOfThis == null)
                throw new NullReferenceException("arrayOfThis");

            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOneOnlyInstanceIsSupported");

            m_ArrayOfThis = arrayOfThis;
        }

        /// <summary>
        /// Builds an appended group and copies assignment into it; a null assignment is rejected
        /// before the array is checked.
        /// </summary>
        private HMDataGroupDO(HMDataGroupDO[] arrayOfThis, IHMDataGroupDO assignment)
        {
            if (assignment == null)
                throw new NullReferenceException("assignment");

            if (arrayOfThis == null)
                throw new NullReferenceException("arrayOfThis");

            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOneOnlyInstanceIsSupported");

            m_ArrayOfThis = arrayOfThis;
            Assign(assignment);
        }

        /// <summary>
        /// Copies index and Guid, then makes the machine list match: Entrys is set to the source
        /// count, and each machine is written through the indexer, which copies into the existing
        /// machine entries. For example, a source with 3 machines and a target with 1 leaves the
        /// target with 3, each holding the matching source machine's values and data.
        /// </summary>
        internal void Assign(IHMDataGroupDO assignment)
        {
            m_GroupIndex = assignment.GroupIndex;
            m_GroupId = assignment.GroupId;

            IHMMachineDataDO thisMachineData = m_MachineData;
            if (thisMachineData != null)
            {
                thisMachineData.Entrys = assignment.MachineData.Entrys;
                for (int index = 0; index < thisMachineData.Entrys; index++)
                    thisMachineData[index] = assignment.MachineData[index];
            }
        }

        private int m_GroupIndex;
        int IHMDataGroupDO.GroupIndex
        {
            get
            {
                return m_GroupIndex;
            }
            set
            {
                m_GroupIndex = value;
            }
        }

        private Guid m_GroupId = Guid.Empty;
        Guid IHMDataGroupDO.GroupId
        {
            get
            {
                return m_GroupId;
            }
            set
            {
                m_GroupId = value;
            }
        }

        /// <summary>
        /// Created with the group, so each group has its own machine list, whose root machine is
        /// its first entry.
        /// </summary>
        private HMMachineDataDO m_MachineData = new HMMachineDataDO();
        IHMMachineDataDO IHMDataGroupDO.MachineData
        {
            get
            {
                return m_MachineData;
            }
        }


        private HMDataGroupDO[] m_ArrayOfThis;
        int IHMDataGroupDO.Entrys
        {
            get
            {
                return m_ArrayOfThis.Length;
            }

            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");

                // Locks this instance with the 10-second TimedLock timeout, so other group
                // instances are not blocked by it.
                using (TimedLock.Lock(this))
                {
                    // Uses the same resize rule as the value list: the prefix is kept, and new
                    // slots get default groups built with the new array.
                    if (m_ArrayOfThis.Length != value)
                    {
                        HMDataGroupDO[] newArray = new HMDataGroupDO[value];
                        int minSize = Math.Min(m_ArrayOfThis.Length, newArray.Length);
                        Array.Copy(m_ArrayOfThis, 0, newArray, 0, minSize);
                        m_ArrayOfThis = newArray;

                        for (int index = 0; index < m_ArrayOfThis.Length; index++)
                            if (m_ArrayOfThis[index] == null)
                                m_ArrayOfThis[index] = new HMDataGroupDO(m_ArrayOfThis);
                    }
                }
            }
        }

        IHMDataGroupDO IHMDataGroupDO.this[int index]
        {
            get
            {
                IHMDataGroupDO data = null;

                using (TimedLock.Lock(this))
                {
                    if ((index < 0) || (index > m_ArrayOfThis.Length))
                        throw new IndexOutOfRangeException("ErrorOnly(N+1)IndexAllowedWhenAdd");

                    // Reading at index Length appends a default group and returns it.
                    if (index == m_ArrayOfThis.Length)
                    {
                        HMDataGroupDO[] newArray = new HMDataGroupDO[m_ArrayOfThis.Length + 1];
                        Array.Copy(m_ArrayOfThis, 0, newArray, 0, m_ArrayOfThis.Length);
                        m_ArrayOfThis = newArray;
                        m_ArrayOfThis[index] = new HMDataGroupDO(m_ArrayOfThis);
                    }

                    data = m_ArrayOfThis[index];
                }

                return data;

            }

            set
            {
                using (TimedLock.Lock(this))
                {
                    if ((index < 0) || (index > m_ArrayOfThis.Length))
                        throw new IndexOutOfRangeException("ErrorOnly(N+1)IndexAllowedWhenAdd");

                    // Writing at Length appends a copy of value, or does nothing when value is
                    // null.
                    if (index == m_ArrayOfThis.Length)
                    {
                        if (value != null)
                        {
                            HMDataGroupDO[] newArray = new HMDataGroupDO[m_ArrayOfThis.Length + 1];
                            Array.Copy(m_ArrayOfThis, 0, newArray, 0, m_ArrayOfThis.Length);
                            m_ArrayOfThis = newArray;
                            m_ArrayOfThis[index] = new HMDataGroupDO(m_ArrayOfThis, value);
                        }
                        return;
                    }

                    // A non-null value at an existing index is copied into that group, including
                    // its machine list.
                    if (value != null)
                    {
                        m_ArrayOfThis[index].Assign(value);
                        return;
                    }

                    // A null value removes the group at index and moves later groups down one
                    // slot; removing index 0 drops the root group from its own array.
                    int shift = 0;
                    HMDataGroupDO[] newArray0 = new HMDataGroupDO[m_ArrayOfThis.Length - 1];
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
        /// Returns the first group with this Guid, or null; the search takes no lock.
        /// </summary>
        IHMDataGroupDO IHMDataGroupDO.Locate(Guid GroupId)
        {
            Predicate<HMDataGroupDO> match = delegate(HMDataGroupDO dataGroup)
            {
                return (dataGroup.m_GroupId.Equals(GroupId));
            };

            return Array.Find(m_ArrayOfThis, match);
        }

        /// <summary>
        /// Returns the first group with this index, or null; the root is in the array, so it can
        /// match too.
        /// </summary>
        IHMDataGroupDO IHMDataGroupDO.Locate(int GroupIndex)
        {
            Predicate<HMDataGroupDO> match = delegate(HMDataGroupDO dataGroup)
            {
                return (dataGroup.m_GroupIndex.Equals(GroupIndex));
            };

            return Array.Find(m_ArrayOfThis, match);
        }
    }
}
