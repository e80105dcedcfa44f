/*
 * Wraps an online device description and tracks its device group. The PostWEDs group gets the
 * extended description class, and every other group gets the plain one. The group is taken from
 * the wrapped object's type both at construction and whenever Properties is replaced. Changes in
 * the wrapped description also count as changes of this object.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class OnLineDeviceDO : BaseDO
    {
        private OnlineDevice m_Properties;
        public OnLineDeviceDO(DeviceGroups DeviceGroup)
        {
            this.m_OnLineDeviceModelId = Guid.Empty;
            // Any group other than PostWEDs is stored as ADC384 with a plain OnlineDevice, so the
            // stored group can differ from the argument.
            switch (DeviceGroup)
            {
                case DeviceGroups.PostWEDs:
                    m_Properties = new ExtendedOnlineDevice();
                    m_DeviceGroup = DeviceGroups.PostWEDs;
                    break;
                default:
                    m_Properties = new OnlineDevice();
                    m_DeviceGroup = DeviceGroups.ADC384;
                    break;
            }
        }

        /// <summary>
        /// The parameterless form uses the ADC384 group.
        /// </summary>
        public OnLineDeviceDO()
            : this(DeviceGroups.ADC384)
        {
        }

        public override bool IsChanged
        {
            // Casts the device to Description to read its change flag; the object counts as
            // changed if that flag or its own flag is set.
            get { return ((Description)m_Properties).IsChanged || m_IsChanged; }
        }

        public override bool IsGlobalChanged
        {
            get { return ((Description)m_Properties).IsChanged || m_IsGlobalChanged; }
        }

        public OnlineDevice Properties
        {
            get { return m_Properties; }
            set
            {
                m_Properties = value;
                // ExtendedOnlineDevice is tested first because it is also an OnlineDevice; any
                // other non-null value maps to ADC384.
                if (value is ExtendedOnlineDevice)
                {
                    m_DeviceGroup = DeviceGroups.PostWEDs;
                }
                else if (value != null)
                {
                    m_DeviceGroup = DeviceGroups.ADC384;
                }
                else
                {
                    // A null value throws ArgumentException, and the group keeps its previous
                    // value.
                    throw new ArgumentException("OnLineDeviceDO: Не определен тип присваиваемого значения.");
                }
            }
        }

        private Guid m_OnLineDeviceModelId;
        public Guid OnLineDeviceModelId
        {
            get { return m_OnLineDeviceModelId; }
            set
            {
                // Unlike Properties, setting the model ID marks both the local and the global
                // change flags, even when the value does not change.
                m_OnLineDeviceModelId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        /// <summary>
        /// Has no public setter; it changes only in the constructor and the Properties setter.
        /// </summary>
        private DeviceGroups m_DeviceGroup;
        public DeviceGroups DeviceGroup
        {
            get { return m_DeviceGroup; }
        }
    }
}
