using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenledor.VDECompare
{
    /// <summary>
    /// Named, ordered list of descriptors plus an opaque settings blob. Clone expects every
    /// descriptor to implement ICloneable, and the cast fails at run time for any descriptor that
    /// does not.
    /// </summary>
    public class DescriptorSet<DescriptorType> : ICloneable, ICollection<DescriptorType>
    {
        private String          m_Name;                 // Name of the descriptor set
        private List<DescriptorType>    m_Descriptors;  // List of descriptors in descriptor set

        /// <summary>
        /// Name property
        /// </summary>
        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Count property
        /// </summary>
        public int Count
        {
            get { return m_Descriptors.Count; }
        }

        /// <summary>
        /// Compare settings following the comparison process
        /// </summary>
        private byte[] m_UserSettings;

        /// <summary>
        /// UserSettings property
        /// </summary>
        public byte[] UserSettings
        {
            get { return m_UserSettings; }
            set { m_UserSettings = value; }
        }

        /// <summary>
        /// DescriptorSet constructor
        /// </summary>
        public DescriptorSet()
        {
            m_Name = "";
            m_Descriptors = new List<DescriptorType>();
        }

        /// <summary>
        /// DescriptorSet constructor
        /// </summary>
        /// <param name="name">Name of the descriptor set</param>
        public DescriptorSet(String name)
        {
            m_Name = name;
            m_Descriptors = new List<DescriptorType>();
        }

        /// <summary>
        /// DescriptorSet constructor
        /// </summary>
        /// <param name="capacity">Initial capacity of the descriptor set</param>
        public DescriptorSet(int capacity)
        {
            m_Name = "";
            m_Descriptors = new List<DescriptorType>(capacity);
        }

        /// <summary>
        /// DescriptorSet constructor
        /// </summary>
        /// <param name="name">Name of the descriptor set</param>
        /// <param name="capacity">Initial capacity of the descriptor set</param>
        public DescriptorSet(String name, int capacity)
        {
            m_Name = name;
            m_Descriptors = new List<DescriptorType>(capacity);
        }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <returns>A clone of the descriptor set</returns>
        public object Clone()
        {
            // Copies the name and takes the source count as the initial capacity. Each descriptor
            // is cloned one by one, so the new set shares no descriptor instances with this one.
            DescriptorSet<DescriptorType> newset = new DescriptorSet<DescriptorType>(m_Name, m_Descriptors.Count);
            foreach (DescriptorType d in m_Descriptors)
                newset.Add((DescriptorType)(((ICloneable)d).Clone()));
            // The settings array is copied as well, so editing the clone's bytes leaves the source
            // unchanged. A null array stays null.
            newset.UserSettings = (m_UserSettings != null) ? (byte[])(m_UserSettings.Clone()) : null;
            return newset;
        }

        #region ICollection<DescriptorType> Members

        public void Add(DescriptorType item)
        {
            m_Descriptors.Add(item);
        }

        public void Clear()
        {
            m_Descriptors.Clear();
        }

        public bool Contains(DescriptorType item)
        {
            return m_Descriptors.Contains(item);
        }

        public void CopyTo(DescriptorType[] array, int arrayIndex)
        {
            m_Descriptors.CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(DescriptorType item)
        {
            return m_Descriptors.Remove(item);
        }

        #endregion

        #region IEnumerable<DescriptorType> Members

        public System.Collections.Generic.IEnumerator<DescriptorType> GetEnumerator()
        {
            return m_Descriptors.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_Descriptors.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="a">The descriptor set on the left of the operator</param>
        /// <param name="b">The descriptor set on the right of the operator</param>
        /// <returns>True if the names and all the descriptors are equal, false otherwise</returns>
        public static bool operator== (DescriptorSet<DescriptorType> a, DescriptorSet<DescriptorType> b)
        {
            // This also covers both operands being null, so comparing null with null yields true.
            if (Object.ReferenceEquals(a, b))
                return true;

            // The casts to object stop this line from calling the overloaded operator again, which
            // would recurse endlessly.
            if (((object)a == null) || ((object)b == null))
                return false;

            // A set of a derived type never equals a base set, even when the name and items match.
            if (a.GetType() != b.GetType())
                return false;

            if (a.Name != b.Name)
                return false;

            int count = a.Count;
            if (count != b.Count)
                return false;

            // Order matters, so two sets holding the same descriptors in a different order are
            // unequal. Each pair is compared with the descriptor's own Equals, and a null entry on
            // the left throws.
            for (int i = 0; i < count; i++)
                if (!a.m_Descriptors[i].Equals(b.m_Descriptors[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// Non equality operator
        /// </summary>
        /// <param name="a">The descriptor set on the left of the operator</param>
        /// <param name="b">The descriptor set on the right of the operator</param>
        /// <returns>True if the sets are not equal, false otherwise</returns>
        public static bool operator!= (DescriptorSet<DescriptorType> a, DescriptorSet<DescriptorType> b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Equals method
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>True if equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            // This applies the same rules as operator==. UserSettings takes no part in equality in
            // either one.
            if (obj == null)
                return false;

            if (GetType() != obj.GetType())
                return false;

            DescriptorSet<DescriptorType> ds = (DescriptorSet<DescriptorType>) obj;

            if (m_Name != ds.Name)
                return false;

            int count = m_Descriptors.Count;
            if (count != ds.Count)
                return false;

            for (int i = 0; i < count; i++)
                if (!m_Descriptors[i].Equals(ds.m_Descriptors[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// GetHashCode method
        /// </summary>
        /// <returns>The hash code of the descriptor set</returns>
        public override int GetHashCode()
        {
            // This is reference-based while Equals is value-based, so two equal sets can return
            // different hash codes. Do not use them as dictionary or hash set keys on the strength
            // of equality.
            return base.GetHashCode();
        }

    } // class DescriptorSet
}
