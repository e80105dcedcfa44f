namespace Zenledor.VDECompare {
	using System;
	using System.Collections.Generic;

	
	/// <summary>
	/// Summary description for EditableSignalDescriptorSet.
	/// </summary>
	class EditableSignalDescriptorSet : EditableDescriptorSetBase, ICollection<SignalDescriptor> {
		/// <summary>
		/// Wrapped set; every mutation below goes through it so Changed() can mark the edit state.
		/// </summary>
		private DescriptorSet<SignalDescriptor> m_sdSet;

		/// <summary>
		/// Name of the set
		/// </summary>
		public override string Name {
			get { return m_sdSet.Name; }
		}

		/// <summary>
		/// Creates new <see cref="EditableSignalDescriptorSet"/>
		/// </summary>
		/// <param name="Name">name for set</param>
		public EditableSignalDescriptorSet(string Name) {
			m_sdSet = new DescriptorSet<SignalDescriptor>(Name);
			// A set built from a name alone counts as not yet stored.
			m_fSaved = false;
			ResetChanged();
		}	
		/// <summary>
		/// Creates new <see cref="EditableSignalDescriptorSet"/>, filled from <see cref="DescriptorSet{SignalDescriptor}"/>.
		/// </summary>
		/// <param name="sdSet"></param>
		public EditableSignalDescriptorSet(DescriptorSet<SignalDescriptor> sdSet) {
			m_sdSet = sdSet;
			// A set built from an existing DescriptorSet counts as already stored, and shares that
			// instance rather than copying it.
			m_fSaved = true;
			ResetChanged();
		}
		/// <summary>
		/// Filters <see cref="DescriptorSet{SignalDescriptor}"/> by datasource.
		/// <para>If collection of signal sets is not filtered then returns whole set.</para>
		/// </summary>
		/// <param name="sigColl"></param>
		/// <returns></returns>
		public DescriptorSet<SignalDescriptor> GetFilteredSet(ICollectionOfSignalSetsFilteredByDataSource sigColl) {
			// Filtering is delegated entirely to the collection; this set is not modified.
			return sigColl.FilterByDataSource(m_sdSet);
		}
		protected override void setName(string name) {
			m_sdSet.Name = name;
		}

		/// <summary>
		/// Adds sequence of <see cref="SignalTransferDO"/> to set
		/// </summary>
		/// <param name="sdoList"></param>
		public void Add(IEnumerable<SignalTransferDO> sdoList) {
			// Count is compared before and after so duplicates already present raise no change
			// notification.
			int oldCount=m_sdSet.Count;
			try {
				foreach (SignalTransferDO sdo in sdoList) {
					m_sdSet.Add(sdo.SignalDescriptor);
				}
			} finally {
				// Runs even if enumeration or Add throws, so descriptors added before the failure
				// still mark the set changed.
				if (m_sdSet.Count!=oldCount) Changed();
			}
		}

		/// <summary>
		/// Removes sequence of <see cref="SignalDescriptor"/> from set
		/// </summary>
		/// <param name="sdList"></param>
		public void Remove(IEnumerable<SignalDescriptor> sdList) {
			int oldCount=m_sdSet.Count;
			try {
				foreach (SignalDescriptor sd in sdList) {
					m_sdSet.Remove(sd);
				}
			} finally {
				// Same as in Add: a partial removal before an exception still raises Changed().
				if (m_sdSet.Count!=oldCount) Changed();
			}
		}

		#region ICollection<SignalDescriptor> Members

		/// <summary>
		/// Adds <see cref="SignalDescriptor"/> to set
		/// </summary>
		/// <param name="item"></param>
		public void Add(SignalDescriptor item) {
			// Duplicates are ignored, and Changed() fires only when an item is actually added.
			if (!m_sdSet.Contains(item)) {
				m_sdSet.Add(item);
				Changed();
			}			
		}

		/// <summary>
		/// Removes all <see cref="SignalDescriptor"/> from set
		/// </summary>
		public void Clear()
		{
			m_sdSet.Clear();
			// Raises Changed() even when the set was already empty.
			Changed();
		}

		/// <summary>
		/// Determines whether an element is in the Zenledor.VDECompare.DescriptorSet`1.
		/// </summary>
		public bool Contains(SignalDescriptor item)
		{
			return m_sdSet.Contains(item);
		}

		/// <summary>
		/// Copies the elements of the <see cref="DescriptorSet{SignalDescriptor}"/> to an <see cref="Array" />, starting at a particular <see cref="Array" /> index.
		/// </summary>
		public void CopyTo(SignalDescriptor[] array, int arrayIndex) {
			m_sdSet.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Gets the number of elements contained in the <see cref="DescriptorSet{SignalDescriptor}"/>. 
		/// </summary>
		public override int Count {
			get { return m_sdSet.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the set is read-only; always false
		/// </summary>
		public bool IsReadOnly {
			get { return false; }
		}

		
		/// <summary>
		/// Removes the first occurrence of a specific object from <see cref="DescriptorSet{SignalDescriptor}"/>
		/// </summary>
		/// <param name="item">The object to remove from the Zenledor.VDECompare.DescriptorSet`1.</param>
		/// <returns>true if object was removed; otherwise false</returns>
		public bool Remove(SignalDescriptor item) {
			// Changed() fires only when the descriptor was present; a missing item leaves the edit
			// state untouched.
			if (m_sdSet.Remove(item)) {
				Changed();
				return true;
			}
			return false;
		}

		#endregion

		#region IEnumerable<SignalDescriptor> Members

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		public IEnumerator<SignalDescriptor> GetEnumerator() {
			return m_sdSet.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_sdSet.GetEnumerator();
		}

		#endregion
	}
}
