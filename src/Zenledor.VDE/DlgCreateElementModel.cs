/*
 * Lets the user choose a device type for a new element model and two sharing options, then exposes
 * the choices through read-only properties for the caller to read after the dialog closes. The
 * constructor replaces the designer captions with resource strings and fills the combo box from
 * DeviceCapabilitiesSupport in three groups: online devices, temporary devices minus two excluded
 * type ids, then demo devices. OrderedDevices rebuilds the same group order as an array without
 * needing a dialog instance. Choosing certain device types forces the same-measures box on and
 * disables it, keeping the user's previous choice in its Tag until another type is chosen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    /// <summary>
    /// Диалоговое окно для ввода новой модели элемента
    /// </summary>
    internal partial class DlgCreateElementModel : Form
    {        
        /// <summary>
        /// Pairs a device type with its localized name; the combo box binds to these properties by
        /// the strings "TypeName" and "TypeId", so renaming them breaks the binding.
        /// </summary>
        private class DeviceTypeEntry
        {
            private DataSourceTypes m_TypeId;
            private String m_TypeName;

            public DeviceTypeEntry(DataSourceTypes typeId, String typeName)
            {
                m_TypeId = typeId;
                m_TypeName = typeName;
            }

            public DataSourceTypes TypeId
            {
                get
                {
                    return m_TypeId;
                }
            }

            public string TypeName
            {
                get
                {
                    return m_TypeName;
                }
            }
        }


        public DlgCreateElementModel(RefTableDeviceTypes devTypesTable)
        {
            InitializeComponent();
            this.Text = ResourceLoaderStr.GetString("DlgCreateElementModelCaption");
            lblSelectDevice.Text = ResourceLoaderStr.GetString("lblSelectDeviceText");
            chkSameMeasures.Text = ResourceLoaderStr.GetString("chkSameMeasuresText");
            tipHint.SetToolTip(chkSameMeasures, ResourceLoaderStr.GetString("chkSameMeasuresHint"));
            chkSameBands.Text = ResourceLoaderStr.GetString("chkSameBandsText");
            tipHint.SetToolTip(chkSameBands, ResourceLoaderStr.GetString("chkSameBandsHint"));
            butOk.Text = ResourceLoaderStr.GetString("butOKText");
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");

            // The entries keep group order (online, temporary, demo) and, within each group, the
            // order GetSortedParametersWhere returns them in.
            ArrayList deviceTypesList = new ArrayList();

            //Групповая сортировка типов данных
            //Встраиваемые приборы
            DataSourceTypes deviceType;
            foreach (IToolStripMenuForDevicesCompatible deviceEntry in DeviceCapabilitiesSupport.GetSortedParametersWhere(x => x.DeviceGroupId.Equals((int)DeviceGroups.ONLINEDEV)))
            {
                deviceType = (DataSourceTypes)deviceEntry.DeviceTypeId;
                deviceTypesList.Add(new DeviceTypeEntry(deviceType, deviceEntry.LocalizedDeviceName));
            }

            //Временные приборы
            
            foreach (IToolStripMenuForDevicesCompatible deviceEntry in DeviceCapabilitiesSupport.GetSortedParametersWhere(x => (x.DeviceGroupId.Equals((int)DeviceGroups.TEMPORARYDEV)) && (!x.DeviceTypeId.Equals(13) && !x.DeviceTypeId.Equals(16))))
            {
                deviceType = (DataSourceTypes)deviceEntry.DeviceTypeId;
                deviceTypesList.Add(new DeviceTypeEntry(deviceType, deviceEntry.LocalizedDeviceName));
            }

            //Демо.приборы
            foreach (IToolStripMenuForDevicesCompatible deviceEntry in DeviceCapabilitiesSupport.GetSortedParametersWhere(x => x.DeviceGroupId.Equals((int)DeviceGroups.DEMODEV)))
            {
                deviceType = (DataSourceTypes)deviceEntry.DeviceTypeId;
                deviceTypesList.Add(new DeviceTypeEntry(deviceType, deviceEntry.LocalizedDeviceName));
            }

            // Binding selects the first entry, so DeviceType has a value even if the user never
            // touches the list; SelectionChangeCommitted fires only on user changes, so this
            // initial selection does not run the checkbox logic.
            cboDeviceTypes.DataSource = deviceTypesList;
            cboDeviceTypes.DisplayMember = "TypeName";
            cboDeviceTypes.ValueMember = "TypeId";
        }


        /// <summary>
        /// Shared by all reads of OrderedDevices and cleared at the start of each one, so results
        /// never accumulate across calls.
        /// </summary>
        private static List<DataSourceTypes> m_OrderedOnlineDevices = new List<DataSourceTypes>();
        public static DataSourceTypes[] OrderedDevices
        {
            get
            {
                m_OrderedOnlineDevices.Clear();

                //Групповая сортировка типов данных
                //Встраиваемые приборы
                foreach (IToolStripMenuForDevicesCompatible deviceEntry in DeviceCapabilitiesSupport.GetSortedParametersWhere(x => x.DeviceGroupId.Equals((int)DeviceGroups.ONLINEDEV)))
                    m_OrderedOnlineDevices.Add((DataSourceTypes)deviceEntry.DeviceTypeId);

                //Временные приборы
                foreach (IToolStripMenuForDevicesCompatible deviceEntry in DeviceCapabilitiesSupport.GetSortedParametersWhere(x => (x.DeviceGroupId.Equals((int)DeviceGroups.TEMPORARYDEV)) && ((!x.DeviceTypeId.Equals(13)) && (!x.DeviceTypeId.Equals(16)))))
                    m_OrderedOnlineDevices.Add((DataSourceTypes)deviceEntry.DeviceTypeId);

                //Демо.приборы
                foreach (IToolStripMenuForDevicesCompatible deviceEntry in DeviceCapabilitiesSupport.GetSortedParametersWhere(x => x.DeviceGroupId.Equals((int)DeviceGroups.DEMODEV)))
                    m_OrderedOnlineDevices.Add((DataSourceTypes)deviceEntry.DeviceTypeId);

                // The list is copied into a new array, so the caller's result is unaffected by the
                // next rebuild; e.g. 3 online, 2 temporary and 1 demo type give a 6-element array
                // with online types at indexes 0–2.
                DataSourceTypes[] shortOrderedDevices = new DataSourceTypes[m_OrderedOnlineDevices.Count];
                int k = 0;
                foreach (DataSourceTypes devType in m_OrderedOnlineDevices)
                {
                    shortOrderedDevices[k] = devType;
                    k++;
                }

                return shortOrderedDevices;
            }
        }

        public DataSourceTypes DeviceType
        {
            get
            {
                // SelectedValue is the TypeId of the chosen entry because ValueMember is set to
                // "TypeId".
                return (DataSourceTypes)cboDeviceTypes.SelectedValue;
            }
        }

        public bool IsSameMeasures
        {
            get
            {
                return chkSameMeasures.Checked;
            }
        }

        public bool IsSameBands
        {
            get
            {
                return chkSameBands.Checked;
            }
        }


        /// <summary>
        /// For the three listed types, identical measurement properties are enforced by locking the
        /// checkbox on; for any other type the box is enabled again.
        /// </summary>
        private void cboDeviceTypesSelectionChangeCommittedEventHandler(object sender, EventArgs e)
        {
            if ((DeviceType == DataSourceTypes.diOffRouteMeasurement) ||
                (DeviceType == DataSourceTypes.diMachineDynamicBalancing) ||
                (DeviceType == DataSourceTypes.diRouteCreator))
            {
                chkSameMeasures.Enabled = false;
                // Stores the user's choice before overwriting it, so it can be put back when a
                // non-forced type is chosen.
                chkSameMeasures.Tag = chkSameMeasures.Checked;
                chkSameMeasures.Checked = true;
            }
            else
            {
                chkSameMeasures.Enabled = true;
                // Tag holds a bool only after a forced type was selected; clearing it keeps later
                // switches between ordinary types from resetting the user's setting.
                if (chkSameMeasures.Tag is bool)
                {
                    chkSameMeasures.Checked = (bool)chkSameMeasures.Tag;
                    chkSameMeasures.Tag = null;
                }
            }
        }
    }
}
