/*
 * Holds one machine's number, name and Guids together with its own list of parameter values, and
 * also acts as a growable list of machines. The root machine is entry 0 of its own array, and each
 * machine owns an HMDataDO container for its values. Resizing and indexing take a static lock
 * shared by all machine instances. Assign runs under that lock and copies the nested value list,
 * taking the shared value lock in turn. Machines are found by Guid or by machine number through a
 * linear search.
 */
using System;
using Zenledor.VDEConnectivity.Misc;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    internal sealed class HMMachineDataDO : IHMMachineDataDO
    {
        /// <summary>
        /// Builds the root machine, which is entry 0 of its own array, so Entrys starts at 1.
        /// </summary>
        internal HMMachineDataDO()
        {
            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOnlyOneInstanceIsSupported");

            m_ArrayOfThis = new HMMachineDataDO[] { this };
        }

        /// <summary>
        /// Builds a default machine entry that stores the given array; the resize paths pass the
        /// newly allocated array.
        /// </summary>
        private HMMachineDataDO(HMMachineDataDO[] arrayOfThis)
        {
            if (arrayOfThis == null)
                throw new NullReferenceException("arrayOfThis");

            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOneOnlyInstanceIsSupported");

            m_ArrayOfThis = arrayOfThis;
        }

        /// <summary>
        /// Builds an appended machine and copies assignment into it; the indexer only passes a
        /// non-null assignment.
        /// </summary>
        private HMMachineDataDO(HMMachineDataDO[] arrayOfThis, IHMMachineDataDO assignment)
        {
            if (arrayOfThis == null)
                throw new NullReferenceException("arrayOfThis");

            if (m_ArrayOfThis != null)
                throw new NotSupportedException("ErrorOneOnlyInstanceIsSupported");

            m_ArrayOfThis = arrayOfThis;
            Assign(assignment);
        }

        /// <summary>
        /// Copies number, name and Guid, leaving ShortMachineId as it was. It then resizes the
        /// value list to the source count and copies each value into the entry at the same index.
        /// For example, copying a source with 2 values into a target with 5 trims the target to its
        /// first 2 entries and then overwrites them.
        /// </summary>
        internal void Assign(IHMMachineDataDO assignment)
        {
            m_MachineNumber = assignment.MachineNumber;
            m_MachineName = assignment.MachineName;
            m_MachineId = assignment.MachineId;

            IHMDataDO thisData = m_Data;
            if (thisData != null)
            {
                thisData.Entrys = assignment.Data.Entrys;
                for (int index = 0; index < thisData.Entrys; index++)
                    thisData[index] = assignment.Data[index];
            }
        }

        /// <summary>
        /// Starts at -1; Locate(int) compares against this field.
        /// </summary>
        private int m_MachineNumber = -1;
        int IHMMachineDataDO.MachineNumber
        {
            get
            {
                return m_MachineNumber;
            }
            set
            {
                m_MachineNumber = value;
            }
        }

        private String m_MachineName = String.Empty;
        String IHMMachineDataDO.MachineName
        {
            get
            {
                return m_MachineName;
            }
            set
            {
                m_MachineName = value;
            }
        }

        
        private Guid m_MachineId = Guid.Empty;
        Guid IHMMachineDataDO.MachineId
        {
            get
            {
                return m_MachineId;

            }
            set
            {
                m_MachineId = value;
            }
        }

        private int m_ShortMachineId = -1;
        int IHMMachineDataDO.ShortMachineId
        {
            get
            {
                return m_ShortMachineId;
            }
            set
            {
                m_ShortMachineId = value;
            }
        }

        /// <summary>
        /// Each machine gets its own value container, whose root is not an entry, so a new machine
        /// has 0 values.
        /// </summary>
        private HMDataDO m_Data = new HMDataDO();
        IHMDataDO IHMMachineDataDO.Data
        {
            get
            {
                return m_Data;
            }
        }


        /// <summary>
        /// Static, so all machine lists share one lock; a thread that already holds it can take it
        /// again, since Monitor is reentrant.
        /// </summary>
        private static readonly object s_ArrayLock = new object();

        private HMMachineDataDO[] m_ArrayOfThis;
        int IHMMachineDataDO.Entrys
        {
            get
            {
                return m_ArrayOfThis.Length;
            }

            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");

                // Waits up to 10 seconds and throws LockTimeoutException if the lock is still held
                // elsewhere.
                using (TimedLock.Lock(s_ArrayLock))
                {
                    // Keeps the first min(old, new) machines and fills new slots with default
                    // machines built on the new array.
                    if (m_ArrayOfThis.Length != value)
                    {
                        HMMachineDataDO[] newArray = new HMMachineDataDO[value];
                        int minSize = Math.Min(m_ArrayOfThis.Length, newArray.Length);
                        Array.Copy(m_ArrayOfThis, 0, newArray, 0, minSize);
                        m_ArrayOfThis = newArray;

                        for (int index = 0; index < m_ArrayOfThis.Length; index++)
                            if (m_ArrayOfThis[index] == null)
                                m_ArrayOfThis[index] = new HMMachineDataDO(m_ArrayOfThis);
                    }
                }
            }
        }

        IHMMachineDataDO IHMMachineDataDO.this[int index]
        {
            get
            {
                IHMMachineDataDO data = null;

                using (TimedLock.Lock(s_ArrayLock))
                {
                    if ((index < 0) || (index > m_ArrayOfThis.Length))
                        throw new IndexOutOfRangeException("ErrorOnly(N+1)IndexAllowedWhenAdd");

                    // Reading at index Length appends a default machine and returns it.
                    if (index == m_ArrayOfThis.Length)
                    {
                        HMMachineDataDO[] newArray = new HMMachineDataDO[m_ArrayOfThis.Length + 1];
                        Array.Copy(m_ArrayOfThis, 0, newArray, 0, m_ArrayOfThis.Length);
                        m_ArrayOfThis = newArray;
                        m_ArrayOfThis[index] = new HMMachineDataDO(m_ArrayOfThis);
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

                    // Writing at Length appends a copy of value, or does nothing when value is
                    // null.
                    if (index == m_ArrayOfThis.Length)
                    {
                        if (value != null)
                        {
                            HMMachineDataDO[] newArray = new HMMachineDataDO[m_ArrayOfThis.Length + 1];
                            Array.Copy(m_ArrayOfThis, 0, newArray, 0, m_ArrayOfThis.Length);
                            m_ArrayOfThis = newArray;
                            m_ArrayOfThis[index] = new HMMachineDataDO(m_ArrayOfThis, value);
                        }
                        return;
                    }

                    // A non-null value at an existing index is copied into that machine, including
                    // its values.
                    if (value != null)
                    {
                        m_ArrayOfThis[index].Assign(value);
                        return;
                    }

                    // A null value removes the machine at index and moves later machines down one
                    // slot, so the index of each later machine drops by one.
                    int shift = 0;
                    HMMachineDataDO[] newArray0 = new HMMachineDataDO[m_ArrayOfThis.Length - 1];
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
        /// Returns the first machine with this Guid, or null; no lock is taken.
        /// </summary>
        IHMMachineDataDO IHMMachineDataDO.Locate(Guid MachineId)
        {
            Predicate<HMMachineDataDO> match = delegate(HMMachineDataDO machineData)
            {
                return (machineData.m_MachineId.Equals(MachineId));
            };

            return Array.Find(m_ArrayOfThis, match);
        }
        /// <summary>
        /// Returns the first machine with this number, or null.
        /// </summary>
        IHMMachineDataDO IHMMachineDataDO.Locate(int MachineNumber)
        {
            Predicate<HMMachineDataDO> match = delegate(HMMachineDataDO machineData)
            {
                return (machineData.m_MachineNumber.Equals(MachineNumber));
            };

            return Array.Find(m_ArrayOfThis, match);
        }
    }
}
