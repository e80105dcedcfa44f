/*
 * Keeps one menu item per device either in a root item's drop-down or, when no root item is given,
 * in a ToolStrip's own items, driven by a sorted list of devices keyed by integer. CreateMenuItems
 * first removes items left from earlier runs, matching them by name and by group-id tag. It then
 * builds items in ascending key order, asking OnLocalizeMenuItem for text and image and raising
 * ToolStripMenuItemCreated for each item it adds. Each added item is recorded against its device
 * key, and the lookup methods and CreatedMenuItemCollection read only that record, so they reflect
 * the most recent CreateMenuItems call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    public class ToolStripMenuForDevicesCorrector
    {
        /// <summary>
        /// Snapshot of one created item and the identifiers of its device, taken from the device
        /// list at construction.
        /// </summary>
        public class ToolStripMenuItemEventArgs : EventArgs
        {
            // * ---------------------------------------------------
            public readonly ToolStripMenuItem MenuItem;
            public readonly Int32 DeviceTypeId;
            public readonly Int32 DeviceGroupId;
            public readonly string UniqueName;
            public readonly string DeviceName;

            // * ---------------------------------------------------
            public ToolStripMenuItemEventArgs(
                    ToolStripMenuItem menuItem,
                    Int32 keyOf_ITSMFDC_Object,
                    SortedList<Int32, IToolStripMenuForDevicesCompatible> devicesForMenu)
            {
                MenuItem = menuItem;
                // These sentinel values remain when the device list is null or has no entry for
                // the key.
                DeviceGroupId = Int32.MinValue; // * DeviceGroups.
                DeviceTypeId = Int32.MinValue;
                UniqueName = "";
                DeviceName = "";

                if ((devicesForMenu != null) &&
                    (devicesForMenu.ContainsKey(keyOf_ITSMFDC_Object)))
                {
                    DeviceGroupId = devicesForMenu[keyOf_ITSMFDC_Object].DeviceGroupId;
                    UniqueName = devicesForMenu[keyOf_ITSMFDC_Object].UniqueName;
                    DeviceTypeId = devicesForMenu[keyOf_ITSMFDC_Object].DeviceTypeId;
                    DeviceName = devicesForMenu[keyOf_ITSMFDC_Object].DeviceName;
                }
            }
        }

        // * -------------------------------------------------------------------
        public class LocalizationEventArgs : EventArgs
        {
            // * -------------------------------------------------------------------
            public readonly string ResourceID;
            public readonly string UniqueName;
            public readonly Int32 DeviceTypeId;
            /// <summary>
            /// Not set by the constructor, so it starts null; CreateMenuItems copies it into the
            /// item's Text whether or not a handler filled it.
            /// </summary>
            public string LocalizedText;
            public readonly string LocalizedDeviceName;
            public readonly string LocalizedDeviceShortName;
            /// <summary>
            /// When a handler sets it, it replaces the device icon on the item.
            /// </summary>
            public Image Image;
            /// <summary>
            /// Set to true to have CreateMenuItems skip the device: no item is added, recorded or
            /// announced.
            /// </summary>
            public bool Cancel;

            // * -------------------------------------------------------------------
            public LocalizationEventArgs(
                        string resourceID,  
                        string uniqueName,  // * UVS2STD
                        int deviceTypeId,   // * DataSourceTypes.cDataSourceUVS2STD
                        string localizedDeviceName,
                        string localizedDeviceShortName)
            {
                ResourceID = resourceID;
                DeviceTypeId = deviceTypeId;
                UniqueName = uniqueName;
                Image = null;
                LocalizedDeviceName = localizedDeviceName;
                LocalizedDeviceShortName = localizedDeviceShortName;
                Cancel = false;
            }
        }

        // * -------------------------------------------------------------------
        private readonly SortedList<Int32, IToolStripMenuForDevicesCompatible> m_DevicesForMenu;
        /// <summary>
        /// Maps each created item to its device key, ordered by item Name through
        /// ToolStripMenuItemComparer; item names come from prefix plus UniqueName, so device
        /// UniqueNames must differ or SortedList.Add throws on the equal key.
        /// </summary>
        private readonly SortedList<ToolStripMenuItem, Int32> m_MenuItemsForDevices;
        private readonly ToolStrip m_CurrentMenu;
        private readonly ToolStripMenuItem m_RootItem;
        /// <summary>
        /// Prepended to each device UniqueName to form item names; resource ids are that name
        /// followed by "Text".
        /// </summary>
        private readonly String m_MenuItemPrefix;

        // * -------------------------------------------------------------------
        public ToolStripMenuForDevicesCorrector(
            SortedList<Int32, IToolStripMenuForDevicesCompatible> devicesForMenu,
            ToolStrip currentMenu,
            ToolStripMenuItem rootItem,
            String menuItemPrefix) //
        {
            m_DevicesForMenu = devicesForMenu;
            m_CurrentMenu = currentMenu;
            m_RootItem = rootItem;
            m_MenuItemPrefix = menuItemPrefix;

            if (m_DevicesForMenu == null)
            {
                m_MenuItemsForDevices = new SortedList<ToolStripMenuItem, Int32>(new ToolStripMenuItemComparer());
            }
            else
            {
                // Capacity is preset to the device count, the most items one run can record.
                m_MenuItemsForDevices = new SortedList<ToolStripMenuItem, Int32>(m_DevicesForMenu.Count, new ToolStripMenuItemComparer());
            }
        }

        // * -------------------------------------------------------------------
        private class ToolStripMenuItemComparer : IComparer<ToolStripMenuItem>
        {
            public Int32 Compare(ToolStripMenuItem x, ToolStripMenuItem y)
            {
                return String.Compare(x.Name, y.Name);
            }
        }

        // * -------------------------------------------------------------------
        private void ClearMenuItemsFrom(
                ToolStripItemCollection menuItems,
                IToolStripMenuForDevicesCompatible iTSMFDC) // * iToolStripMenuForDevicesCompatible
        {
            // Removes an item whose Name equals this key, which is the name CreateMenuItems gives
            // the device's item.
            String itemName = (m_MenuItemPrefix + iTSMFDC.UniqueName);

            if (menuItems.ContainsKey(itemName))
            {
                menuItems.RemoveByKey(itemName);
            }
        }

        // * -------------------------------------------------------------------
        private void ClearMenuItemsByTagFrom(
                ToolStripItemCollection menuItems,
                List<Int32> TagKeys)
        {
            Int32 theIntTag;
            List<ToolStripItem> itemsForRemoving = new List<ToolStripItem>(menuItems.Count);
            foreach (ToolStripItem theTSI in menuItems)
            {
                // Tags are matched through ToString and Int32.TryParse, so an int 3 or a string
                // "3" both match group 3; null or non-numeric tags are kept, but any item whose
                // tag parses to a listed group id is removed, whoever created it.
                if ((theTSI.Tag != null) &&
                    (Int32.TryParse(theTSI.Tag.ToString(), out theIntTag)) &&
                    (TagKeys.Contains(theIntTag)))
                {
                    itemsForRemoving.Add(theTSI);
                }
            }

            // Removal happens in a second pass so the collection is not changed while it is being
            // enumerated.
            foreach (ToolStripItem theTSI in itemsForRemoving)
            {
                menuItems.Remove(theTSI);
            }
        }

        // * -------------------------------------------------------------------
        public void CreateMenuItems(
                Int32 firstItemIndex) // * -1 == make next in END of items
        {
            String resID = "";
            // Next insertion index: with firstItemIndex 2 and three added items, they go to
            // positions 2, 3 and 4, keeping key order.
            Int32 itemsCreatted = firstItemIndex;
            // The record is cleared before the early returns, so a call with no devices or no
            // target menu leaves nothing for the lookups.
            m_MenuItemsForDevices.Clear();

            if (m_DevicesForMenu == null)
            {
                return;
            }

            if ((m_CurrentMenu == null) && (m_RootItem == null))
            {
                return;
            }

            // * Remove MenuItems if any present, info available from m_DevicesForMenu only
            List<Int32> tagKeys = new List<Int32>(); // * значения DeviceGroupId
            Int32[] listOfKeys = new Int32[m_DevicesForMenu.Keys.Count];

            Int32 ii = 0;
            foreach (KeyValuePair<Int32, IToolStripMenuForDevicesCompatible> KVP in m_DevicesForMenu)
            {
                // * remove old data MenuItems
                if (m_RootItem != null)
                {
                    ClearMenuItemsFrom(m_RootItem.DropDownItems, KVP.Value);
                }
                else
                {
                    ClearMenuItemsFrom(m_CurrentMenu.Items, KVP.Value);
                }

                // Each group id is collected once; these become the tags swept by
                // ClearMenuItemsByTagFrom.
                if (!tagKeys.Contains(KVP.Value.DeviceGroupId))
                {
                    tagKeys.Add(KVP.Value.DeviceGroupId);
                }

                listOfKeys[ii] = KVP.Key;
                ii ++;
            }

            // * cleaning of null-removed devices Menu items
            if (m_RootItem != null)
            {
                ClearMenuItemsByTagFrom(m_RootItem.DropDownItems, tagKeys);
            }
            else
            {
                ClearMenuItemsByTagFrom(m_CurrentMenu.Items, tagKeys);
            }

            // * ------------------------------------------------------------------
            // * info available from m_DevicesForMenu only
            Array.Sort(listOfKeys);

            // Keys are visited in ascending order, so items are added in device-key order.
            for (Int32 i = 0; i < listOfKeys.Length; i ++)
            {
                // * add new data to MenuItems
                ToolStripMenuItem tsmi;
                tsmi = new ToolStripMenuItem();
                tsmi.Name = (m_MenuItemPrefix + m_DevicesForMenu[listOfKeys[i]].UniqueName);
                if (m_DevicesForMenu[listOfKeys[i]].MenuItemIcon != null)
                {
                    tsmi.Image = m_DevicesForMenu[listOfKeys[i]].MenuItemIcon.ToBitmap();
                }

                // * Important: Restore MenuItem Tag from keys of tagKeys !!
                tsmi.Tag = m_DevicesForMenu[listOfKeys[i]].DeviceGroupId;

                // This default text survives only when no OnLocalizeMenuItem handler is
                // subscribed.
                tsmi.Text = "Unknown Device";
                tsmi.TextAlign = ContentAlignment.MiddleCenter;
                tsmi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                tsmi.TextImageRelation = TextImageRelation.ImageBeforeText;

                // For a prefix "mi" and UniqueName "X", the item is named "miX" and the resource
                // id is "miXText".
                resID = (tsmi.Name + "Text");
                if (OnLocalizeMenuItem != null)
                {
                    LocalizationEventArgs theEventArgs =
                        new LocalizationEventArgs(
                                    resID, // * resourceID
                                    m_DevicesForMenu[listOfKeys[i]].UniqueName, // * UVS2STD
                                    m_DevicesForMenu[listOfKeys[i]].DeviceTypeId, // * DataSourceTypes.cDataSourceUVS2STD
                                    m_DevicesForMenu[listOfKeys[i]].LocalizedDeviceName,
                                    m_DevicesForMenu[listOfKeys[i]].LocalizedDeviceShortName);

                    OnLocalizeMenuItem(this, theEventArgs);
                    // A cancelled device is skipped before its item is added, so it has no entry
                    // in the record and no created event.
                    if (theEventArgs.Cancel) continue;

                    tsmi.Text = theEventArgs.LocalizedText;
                    if (theEventArgs.Image != null)
                        tsmi.Image = theEventArgs.Image;
                }

                // Items whose text is exactly the resource id wrapped in "##", for example
                // "##miXText##", are dropped the same way as cancelled ones.
                if (!("##" + resID + "##").Equals(tsmi.Text))
                {
                    // A negative firstItemIndex appends; otherwise items are inserted from that
                    // index onward, which must not exceed the target collection's count.
                    if (firstItemIndex < 0)
                    {
                        if (m_RootItem != null)
                        {
                            m_RootItem.DropDownItems.Add(tsmi);
                        }
                        else
                        {
                            m_CurrentMenu.Items.Add(tsmi);
                        }
                    }
                    else
                    {
                        if (m_RootItem != null)
                        {
                            m_RootItem.DropDownItems.Insert(itemsCreatted, tsmi);
                        }
                        else
                        {
                            m_CurrentMenu.Items.Insert(itemsCreatted, tsmi);
                        }
                        itemsCreatted ++;
                    }

                    // Each device key is recorded at most once per run.
                    if (!m_MenuItemsForDevices.ContainsValue(listOfKeys[i]))
                    {
                        m_MenuItemsForDevices.Add(tsmi, listOfKeys[i]);
                    }

                    // After the handlers run, Tag is set back to the device group id, because the
                    // next run's ClearMenuItemsByTagFrom finds old items by that tag.
                    if (ToolStripMenuItemCreated != null)
                    {
                        if (m_RootItem != null)
                        {
                            // The sender is the root item when one was given, otherwise the
                            // ToolStrip.
                            ToolStripMenuItemCreated(m_RootItem, new ToolStripMenuItemEventArgs(tsmi, listOfKeys[i], m_DevicesForMenu));
                        }
                        else
                        {
                            ToolStripMenuItemCreated(m_CurrentMenu, new ToolStripMenuItemEventArgs(tsmi, listOfKeys[i], m_DevicesForMenu));
                        }

                        // * Important: Restore MenuItem Tag from keys of tagKeys because of ToolStripMenuItemCreated(tsmi, args)
                        tsmi.Tag = m_DevicesForMenu[listOfKeys[i]].DeviceGroupId;
                    }
                }
            }
        }

        // * -------------------------------------------------------------------
        public ToolStripMenuItem GetMenuItemBy(Predicate<IToolStripMenuForDevicesCompatible> Test)
        {
            // A null predicate or null device list yields null rather than an exception.
            if (Test == null) return null;

            if (m_DevicesForMenu == null) return null;

            // Devices are tested in key order; a matching device without a recorded item, such as
            // a cancelled one, is passed over and the search continues.
            foreach (KeyValuePair<Int32, IToolStripMenuForDevicesCompatible> KVP in m_DevicesForMenu)
            {
                if (Test(KVP.Value))
                {
                    foreach (KeyValuePair<ToolStripMenuItem, Int32> KVP_ in m_MenuItemsForDevices)
                    {
                        if (KVP_.Value.Equals(KVP.Key))
                        {
                            return KVP_.Key;
                        }
                    }
                }
            }

            return null;
        }

        // * -------------------------------------------------------------------
        public ToolStripMenuItem GetMenuItemByUniqueName(string uniqueName)
        {
            // Uses string.Equals, so the match is exact and case-sensitive.
            return GetMenuItemBy(x => x.UniqueName.Equals(uniqueName));
        }
        

        // * -------------------------------------------------------------------
        public IEnumerable<ToolStripMenuItemEventArgs> CreatedMenuItemCollection
        {
            get
            {
                foreach(KeyValuePair<ToolStripMenuItem, Int32> KVP  in m_MenuItemsForDevices)
                {
                    // Items are yielded lazily in item-Name order, not device-key order, each with
                    // a new event-args snapshot of its device.
                    yield return new ToolStripMenuItemEventArgs(KVP.Key, KVP.Value, m_DevicesForMenu);
                }
            }
        }

        // * -------------------------------------------------------------------
        public event EventHandler<LocalizationEventArgs> OnLocalizeMenuItem;
        /// <summary>
        /// Raised once per added item, after it is inserted and recorded.
        /// </summary>
        public event EventHandler<ToolStripMenuItemEventArgs> ToolStripMenuItemCreated;
    }
}
