using System;
using System.Collections.Generic;

namespace Zenledor.VDECompare
{
    /// <summary>
    /// Base class encapsulating the set of descriptors
    /// </summary>
    public abstract class EditableDescriptorSetBase
    {
        #region Fields

        /// <summary>
        /// true if changed, false otherwise
        /// </summary>
        protected bool m_fChanged = false;

        /// <summary>
        /// true if the set has been saved once, false otherwise
        /// </summary>
        protected bool m_fSaved = false;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the set of descriptors
        /// </summary>
        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Gets the number of descriptors in the set
        /// </summary>
        public abstract int Count
        {
            get;
        }

        /// <summary>
        /// Sets the name of the set
        /// </summary>
        /// <param name="name">New name of the set</param>
        protected abstract void setName(string name);

        /// <summary>
        /// Gets if the set is marked as changed
        /// </summary>
        public bool IsChanged
        {
            // A set that was never saved and is now empty does not count as changed. For example,
            // adding one descriptor and removing it again leaves m_fChanged true but IsChanged
            // false.
            get { return m_fChanged && (m_fSaved || (Count > 0)); }
        }

        /// <summary>
        /// Gets if the set has been saved at least once
        /// </summary>
        public bool IsSaved
        {
            get { return m_fSaved; }
        }

        /// <summary>
        /// Gets if the set is new (and has not been saved yet).
        /// </summary>
        public bool IsNew
        {
            get { return !m_fSaved; }
        }

        #endregion

        #region OnChanged Delegate and Event

        public delegate void OnChangedDelegate(EditableDescriptorSetBase sender);

		public event OnChangedDelegate OnChanged;

        #endregion

        #region OnChangedSet Delegate and Event
        
        public delegate void OnChangedSetDelegate();

        public event OnChangedSetDelegate OnChangedSet;

        #endregion

        #region OnChangedReset Delegate and Event
        
        public delegate void OnChangedResetDelegate();

        public event OnChangedResetDelegate OnChangedReset;

        #endregion

        #region Exposed methods

        /// <summary>
        /// Raises the event signaling that the set has been changed
        /// </summary>
        protected void Changed()
        {
            // OnChangedSet fires only on the first change since the last reset, while OnChanged
            // fires on every change.
            if (!m_fChanged && OnChangedSet != null)
                OnChangedSet();
            m_fChanged = true;
			if (OnChanged != null)
				OnChanged(this);
        }

        /// <summary>
        /// Raises the event signaling that the set has not been changed
        /// </summary>
        protected void ResetChanged()
        {
            // OnChangedReset fires only if the set was actually marked changed, so repeated resets
            // stay silent.
            if (m_fChanged && OnChangedReset != null)
                OnChangedReset();
            m_fChanged = false;
        }

        /// <summary>
        /// Called when the set is saved, to update the name of the list.
        /// </summary>
        /// <param name="name">The new name of the list</param>
        public void OnSaving(string name)
        {
            // The rename must come before the reset, and m_fSaved must be set before it too, so
            // listeners reacting to the reset see the new name and the saved state.
            setName(name);
            m_fSaved = true;
            ResetChanged();
        }
        #endregion
    }

    /// <summary>
    /// Editable descriptor set of orbits
    /// </summary>
    class EditableOrbitDescriptorSet : EditableDescriptorSetBase, ICollection<OrbitDescriptor>
    {
        /// <summary>
        /// Underlying set of orbit descriptors
        /// </summary>
        private DescriptorSet<OrbitDescriptor> m_odSet;

        /// <summary>
        /// Gets the name of the set
        /// </summary>
        public override string Name
        {
            get { return m_odSet.Name; }
        }

       
        /// <summary>
        /// Creates a new empty set
        /// </summary>
        /// <param name="Name">Name of the new set</param>
        public EditableOrbitDescriptorSet(string Name)
        {
            m_odSet = new DescriptorSet<OrbitDescriptor>(Name);
            m_fSaved = false;
            ResetChanged();
        }

        /// <summary>
        /// Creates an already saved list
        /// </summary>
        /// <param name="odSet">Saved descriptor set</param>
        public EditableOrbitDescriptorSet(DescriptorSet<OrbitDescriptor> odSet)
        {
            // The given set is wrapped, not copied, so edits made here change the caller's
            // instance directly.
            m_odSet = odSet;
            m_fSaved = true;
            // When called from a constructor, no handler can be attached yet, so this only clears
            // the flag.
            ResetChanged();
        }

        /// <summary>
        /// Gets a set of descriptors filtered by available data sources
        /// </summary>
        /// <param name="sigColl">Collection of orbit sets</param>
        /// <returns>The filtered set</returns>
        public DescriptorSet<OrbitDescriptor> GetFilteredSet(ICollectionOfOrbitSetsFilteredByDataSource sigColl)
        {
            // The result comes from the filtering collection and is not tracked, so edits to it
            // raise no change events here.
            return sigColl.FilterByDataSource(m_odSet);
        }

        /// <summary>
        /// Renames the set
        /// </summary>
        /// <param name="name">New name of the set</param>
        protected override void setName(string name)
        {
            this.m_odSet.Name = name;
        }

        /// <summary>
        /// Adds a list of OrbitTransferDO
        /// </summary>
        /// <param name="odoList">List of OrbitTransferDO</param>
        public void Add(IEnumerable<OrbitTransferDO> odoList)
        {
            // Change is detected by comparing counts before and after, not per item. Unlike
            // Add(OrbitDescriptor), this overload appends duplicates.
            int count = m_odSet.Count;
            try
            {
                foreach (OrbitTransferDO otdo in odoList)
                    m_odSet.Add(otdo.OrbitDescriptor);
            }
            finally
            {
                // This runs in finally so that listeners still hear about any items added before
                // an exception from the source enumeration.
                if (m_odSet.Count != count)
                    Changed();
            }
        }

        /// <summary>
        /// Removes a list of descriptors
        /// </summary>
        /// <param name="odList">List of descriptors to remove</param>
        public void Remove(IEnumerable<OrbitDescriptor> odList)
        {
            int count = m_odSet.Count;
            try
            {
                foreach (OrbitDescriptor od in odList)
                    m_odSet.Remove(od);
            }
            finally
            {
                // Descriptors that are not in the set leave the count unchanged and raise no
                // event. If a partial removal happens before an exception, the event is still
                // raised.
                if (m_odSet.Count != count)
                    Changed();
            }
        }

        #region ICollection<OrbitDescriptor> Members

        public void Add(OrbitDescriptor item)
        {
            // Single-item adds skip descriptors that are already present, so this path never
            // creates duplicates.
            if (!m_odSet.Contains(item))
            {
                m_odSet.Add(item);
                Changed();
            }
        }

        public void Clear()
        {
            m_odSet.Clear();
            // A change is raised even when the set was already empty.
            Changed();
        }

        public bool Contains(OrbitDescriptor item)
        {
            return m_odSet.Contains(item);
        }

        public void CopyTo(OrbitDescriptor[] array, int arrayIndex)
        {
            m_odSet.CopyTo(array, arrayIndex);
        }

        public override int Count
        {
            get { return m_odSet.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(OrbitDescriptor item)
        {
            if (m_odSet.Remove(item))
            {
                Changed();
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<OrbitDescriptor> Members

        public IEnumerator<OrbitDescriptor> GetEnumerator()
        {
            return m_odSet.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_odSet.GetEnumerator();
        }

        #endregion
    }
}
