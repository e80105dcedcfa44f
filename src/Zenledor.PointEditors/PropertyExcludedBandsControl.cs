/*
 * Shows bands in a checked list where an unchecked item means the band is excluded. Dictionary
 * fills the items, Values reads and writes the excluded band IDs, and Changed reports whether any
 * check was toggled since the last fill or Values assignment. Set Dictionary before Values,
 * because Values only touches items that are already in the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenledor.PointEditors
{
    internal partial class PropertyExcludedBandsControl : UserControl
    {
        public PropertyExcludedBandsControl()
        {
            InitializeComponent();
        }

        public bool Changed
        {
            get { return m_Changed; }
        }

        public List<PPEPropertyExcludedBands.BandInfo> Dictionary
        {
            set
            {
                // Clearing the items also drops earlier checks. New items start unchecked, so
                // until Values is set every band reads as excluded.
                checkedListBox.Items.Clear();
                if (value != null)
                {
                    foreach (PPEPropertyExcludedBands.BandInfo band in value)
                    {
                        checkedListBox.Items.Add(band);
                    }
                }
                // Reset here so that filling the list does not count as a user edit.
                m_Changed = false;
            }
        }

        public List<Int32> Values
        {
            // Collects the IDs of unchecked BandInfo items in list order. For example, items with
            // IDs 1, 2 and 3 where only 2 is unchecked give [2].
            get
            {
                List<Int32> values = new List<Int32>();
                for (Int32 i = 0; i < checkedListBox.Items.Count; i++)
                {
                    if (!checkedListBox.GetItemChecked(i))
                    {
                        PPEPropertyExcludedBands.BandInfo band = checkedListBox.Items[i] as PPEPropertyExcludedBands.BandInfo;
                        if (band != null)
                        {
                            values.Add(band.ID);
                        }
                    }
                }
                return values;
            }
            set
            {
                // Unchecks items whose ID is in the list and checks every other item; a null list
                // checks all of them.
                for (Int32 i = 0; i < checkedListBox.Items.Count; i++)
                {
                    PPEPropertyExcludedBands.BandInfo band = checkedListBox.Items[i] as PPEPropertyExcludedBands.BandInfo;
                    if (value != null && band != null && value.Contains(band.ID))
                    {
                        checkedListBox.SetItemChecked(i, false);
                    }
                    else
                    {
                        checkedListBox.SetItemChecked(i, true);
                    }
                }
                // SetItemChecked raises ItemCheck, which sets the flag, so it is cleared after the
                // loop.
                m_Changed = false;
            }
        }

        /// <summary>
        /// Fires for both user clicks and programmatic checks; the setters above clear the flag
        /// after their own changes.
        /// </summary>
        private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            m_Changed = true;
        }
    }
}
