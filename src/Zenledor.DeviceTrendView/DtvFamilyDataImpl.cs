/*
 * Gathers one family's data: a family descriptor, a time axis, unit descriptors and trends keyed
 * by uint id, and a positional list of track parameter sets. Every member is an explicit
 * IDtvFamilyData implementation that forwards straight to a Dictionary or List, so the rules for
 * duplicates, missing keys and indexes are those of the collections. Clone builds a deep copy. It
 * clones the descriptor and time array, then passes each collection through MakeFullCopy, which
 * clones every element that implements ICloneable and shares the rest.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [ComVisible(true)]
    [Guid("B7B3B15E-C73D-4219-B082-F30CEE95E739")]
    public sealed class DtvFamilyDataImpl : IDtvFamilyData, ICloneable
    {
        IDtvFamilyDescriptor m_FamilyDescriptor;
        
        IDtvFamilyDescriptor IDtvFamilyData.FamilyDescriptor
        {
            get { return m_FamilyDescriptor; }
            set { m_FamilyDescriptor = value; }
        }

        DateTime[] m_TimeArray;

        DateTime[] IDtvFamilyData.TimeArray
        {
            get { return m_TimeArray; }
            set { m_TimeArray = value; }
        }

        /// <summary>
        /// Keyed by the id passed to AddUnitDescriptor. That id is not checked against the
        /// descriptor's own Id property, so the two can differ.
        /// </summary>
        Dictionary<uint, IDtvUnitDescriptor> m_UnitDescriptors =
                new Dictionary<uint, IDtvUnitDescriptor>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the id is already present, so replacing an
        /// entry needs RemoveUnitDescriptor first.
        /// </summary>
        void IDtvFamilyData.AddUnitDescriptor(uint id, IDtvUnitDescriptor descriptor)
        {
            m_UnitDescriptors.Add(id, descriptor);
        }

        IDtvUnitDescriptor IDtvFamilyData.GetUnitDescriptor(uint id)
        {
            // The indexer throws KeyNotFoundException for an unknown id; test with
            // ContainsUnitDescriptor first when the id may be absent.
            return m_UnitDescriptors[id];
        }

        void IDtvFamilyData.RemoveUnitDescriptor(uint id)
        {
            // Removing an id that is not present does nothing and does not throw.
            m_UnitDescriptors.Remove(id);
        }

        void IDtvFamilyData.RemoveAllUnitDescriptors()
        {
            m_UnitDescriptors.Clear();
        }

        uint[] IDtvFamilyData.UnitDescriptorIds
        {
            get
            {
                // Returns a fresh array, so callers may modify it without touching the dictionary.
                // The order is whatever the dictionary enumerates, not sorted by id.
                uint[] returnedArray = new uint[m_UnitDescriptors.Count];
                m_UnitDescriptors.Keys.CopyTo(returnedArray, 0);
                return returnedArray;
            }
        }

        int IDtvFamilyData.UnitDescriptorsCount
        {
            get { return m_UnitDescriptors.Count; }
        }

        bool IDtvFamilyData.ContainsUnitDescriptor(uint id)
        {
            return m_UnitDescriptors.ContainsKey(id);
        }

        /// <summary>
        /// Trends follow the same keyed rules as unit descriptors: a duplicate id throws on add, an
        /// unknown id throws on get, and removing a missing id is a no-op.
        /// </summary>
        Dictionary<uint, IDtvTrend> m_Trends =
                new Dictionary<uint, IDtvTrend>();

        void IDtvFamilyData.AddTrend(uint id, IDtvTrend trend)
        {
            m_Trends.Add(id, trend);
        }

        IDtvTrend IDtvFamilyData.GetTrend(uint id)
        {
            return m_Trends[id];
        }

        void IDtvFamilyData.RemoveTrend(uint id)
        {
            m_Trends.Remove(id);
        }

        void IDtvFamilyData.RemoveAllTrends()
        {
            m_Trends.Clear();
        }

        uint[] IDtvFamilyData.TrendsIds
        {
            get
            {
                uint[] returnedArray = new uint[m_Trends.Count];
                m_Trends.Keys.CopyTo(returnedArray, 0);
                return returnedArray;
            }
        }

        int IDtvFamilyData.TrendsCount
        {
            get { return m_Trends.Count; }
        }

        bool IDtvFamilyData.ContainsTrend(uint id)
        {
            return m_Trends.ContainsKey(id);
        }

        /// <summary>
        /// Addressed by position. RemoveTrackParameters shifts every later entry down by one, so an
        /// index held across a removal may then name a different item.
        /// </summary>
        List<IDtvTrackParameters> m_TrackParameters =
                new List<IDtvTrackParameters>();

        void IDtvFamilyData.AddTrackParameters(IDtvTrackParameters parameters)
        {
            m_TrackParameters.Add(parameters);
        }

        IDtvTrackParameters IDtvFamilyData.GetTrackParameters(int index)
        {
            // Throws ArgumentOutOfRangeException when the index is negative or not below
            // TrackParametersCount.
            return m_TrackParameters[index];
        }

        void IDtvFamilyData.RemoveTrackParameters(int index)
        {
            m_TrackParameters.RemoveAt(index);
        }

        void IDtvFamilyData.RemoveAllTrackParameters()
        {
            m_TrackParameters.Clear();
        }

        int IDtvFamilyData.TrackParametersCount
        {
            get { return m_TrackParameters.Count; }
        }

        object ICloneable.Clone()
        {
            DtvFamilyDataImpl data = new DtvFamilyDataImpl();
            // The cast to ICloneable throws InvalidCastException if the descriptor's type does not
            // implement it; a null descriptor stays null in the copy.
            if (m_FamilyDescriptor != null)
                data.m_FamilyDescriptor = ((ICloneable)this.m_FamilyDescriptor).Clone() as IDtvFamilyDescriptor;
            if (m_TimeArray != null)
                data.m_TimeArray = (DateTime[])this.m_TimeArray.Clone();

            if (m_UnitDescriptors != null)
                data.m_UnitDescriptors = MakeFullCopy(m_UnitDescriptors);
            if (m_TrackParameters != null)
                data.m_TrackParameters = MakeFullCopy(m_TrackParameters);
            if (m_Trends != null)
                data.m_Trends = MakeFullCopy(m_Trends);

            return data;
        }

        /// <summary>
        /// Keeps every key and replaces each value with CloneItem's result, preallocating capacity
        /// to the source count.
        /// </summary>
        static Dictionary<uint, T> MakeFullCopy<T>(Dictionary<uint, T> source) where T : class
        {
            Dictionary<uint, T> copy = new Dictionary<uint, T>(source.Count);
            foreach (KeyValuePair<uint, T> pair in source)
                copy.Add(pair.Key, CloneItem(pair.Value));
            return copy;
        }

        static List<T> MakeFullCopy<T>(List<T> source) where T : class
        {
            List<T> copy = new List<T>(source.Count);
            foreach (T item in source)
                copy.Add(CloneItem(item));
            return copy;
        }

        /// <summary>
        /// Items that do not implement ICloneable are shared by reference, not copied. If Clone
        /// returns an object that is not a T, the as cast yields null.
        /// </summary>
        static T CloneItem<T>(T item) where T : class
        {
            ICloneable cloneable = item as ICloneable;
            return cloneable != null ? cloneable.Clone() as T : item;
        }
    }
}
