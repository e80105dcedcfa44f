/*
 * Wraps a named set of trend descriptors as an editable collection that records whether its
 * contents have changed. A mutating call invokes Changed() only when the contents actually move,
 * and both constructors call ResetChanged() to start clean. A newly named set starts as unsaved,
 * while an existing set passed in starts as saved. Reads are passed straight to the underlying
 * set.
 */
using Zenledor.VDEFacade;
using System.Collections;
using System.Collections.Generic;

namespace Zenledor.VDECompare {
    internal class EditableTrendDescriptorSet : EditableDescriptorSetBase, ICollection<TrendDescriptor> {
        /// <summary>
        /// Underlying set; every member reads or writes through it.
        /// </summary>
        private DescriptorSet<TrendDescriptor>  m_tdSet;

        public override string Name {
            get { return m_tdSet.Name; }
        }

        public EditableTrendDescriptorSet(string Name) {
            m_tdSet  = new DescriptorSet<TrendDescriptor>(Name);
            m_fSaved = false;
            ResetChanged();
        }

        public EditableTrendDescriptorSet(DescriptorSet<TrendDescriptor> tdSet) {
            m_tdSet  = tdSet;
            m_fSaved = true;
            ResetChanged();
        }

        public DescriptorSet<TrendDescriptor> GetFilteredSet(ICollectionOfTrendSetsFilteredByDataSource sigColl) {
            return sigColl.FilterByDataSource(m_tdSet);
        }

        protected override void setName(string name) {
            m_tdSet.Name = name;
        }

        /// <summary>
        /// Count is taken before the loop and compared in finally, so a change is still marked if
        /// enumeration throws part way after adding items. If no add alters Count, nothing is
        /// marked.
        /// </summary>
        public void Add(IEnumerable<TrendTransferDO> tdoList) {
            int tdNum = m_tdSet.Count;
            try {
                foreach (TrendTransferDO tdo in tdoList) {
                    m_tdSet.Add(tdo.TrendDescriptor);
                }
            }
            finally {
                if (m_tdSet.Count != tdNum) {
                    Changed();
                }
            }
        }

        /// <summary>
        /// Same count-before-and-after scheme as the bulk Add, so a partial removal that ends in an
        /// exception still marks a change.
        /// </summary>
        public void Remove(IEnumerable<TrendDescriptor> tdList) {
            int tdNum = m_tdSet.Count;
            try {
                foreach (TrendDescriptor td in tdList) {
                    m_tdSet.Remove(td);
                }
            }
            finally {
                if (m_tdSet.Count != tdNum) {
                    Changed();
                }
            }
        }

        /// <summary>
        /// Unlike the bulk Add, this checks Contains first, so adding an item already present
        /// neither touches the set nor marks a change.
        /// </summary>
        public void Add(TrendDescriptor item) {
            if (!m_tdSet.Contains(item)) {
                m_tdSet.Add(item);
                Changed();
            }
        }

        /// <summary>
        /// Marks a change even when the set was already empty.
        /// </summary>
        public void Clear() {
            m_tdSet.Clear();
            Changed();
        }

        public bool Contains(TrendDescriptor item) {
            return m_tdSet.Contains(item);
        }

        public void CopyTo(TrendDescriptor[] array, int arrayIndex) {
            m_tdSet.CopyTo(array, arrayIndex);
        }

        public override int Count {
            get { return m_tdSet.Count; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        /// <summary>
        /// A change is marked only when the underlying Remove reports that it removed the item.
        /// </summary>
        public bool Remove(TrendDescriptor item) {
            if (m_tdSet.Remove(item)) {
                Changed();
                return true;
            }
            return false;
        }

        public IEnumerator<TrendDescriptor> GetEnumerator() {
            return m_tdSet.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return m_tdSet.GetEnumerator();
        }
    }
}
