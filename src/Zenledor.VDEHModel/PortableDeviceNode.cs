/*
 * Tree node for one portable measuring device, showing its name and an icon chosen from its device
 * type. It caches the integer serial numbers of the other devices of the same type, rebuilt by
 * ReinitializeSerialNumbers from the parent collection. That cache is used to check or find a free
 * serial number. Assigning DeviceProperties saves through the controller and, when the serial
 * number changed, asks the parent to rebuild the caches.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    public class PortableDeviceNode : StructNode
    {
        internal static PortableDeviceNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new PortableDeviceNode(fstruct, args);
        }



        public class NodeFactoryArgs
        {
            public PortableDevice PortableDevProperties;
            public PortableDevicesNode ParentNode;
        }



        #region Private Fields
        private readonly string m_IconName;

        /// <summary>
        /// Integer serial numbers of other devices of this type. The list is empty until
        /// ReinitializeSerialNumbers runs, so every number counts as free before that.
        /// </summary>
        private readonly List<Int32> m_AllSameTypeCodes =
            new List<Int32>();

        private PortableDevice m_DeviceProperties;
        private readonly PortableDevicesNode m_PortableDevicesNode;
        private readonly VDEStructureConfigController m_AppController;
        #endregion



        #region Constructors
        internal PortableDeviceNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_AppController = m_FStruct.Controller;
            m_DeviceProperties = args.PortableDevProperties;
            m_PortableDevicesNode = args.ParentNode;
            switch (m_DeviceProperties.DeviceType)
            {
                case DataSourceTypes.STD3300:
                    m_IconName = "STD3300";
                    break;
                case DataSourceTypes.STD3300_OneChannel:
                    m_IconName = "STD3300SingleChannel";
                    break;
                case DataSourceTypes.STD500:
                    m_IconName = "STD500";
                    break;
                case DataSourceTypes.STD510:
                    m_IconName = "STD510";
                    break;
                case DataSourceTypes.STD510Ver2:
                    m_IconName = "STD510Ver2";
                    break;
                case DataSourceTypes.SK1100:
                    m_IconName = "SK1100";
                    break;
                default:
                    m_IconName = "<none>";
                    break;
            }
        }
        #endregion



        #region Public properties
        public override Guid Identifier
        {
            get { return m_DeviceProperties.Identifier; }
        }

        public override String NodeName
        {
            get { return m_DeviceProperties.Name; }
        }

        public override Object NodeIcon
        {
            get { return ResourceLoaderGra.GetGraphics(m_IconName); }
        }
        public override string IconName
        {
            get { return m_IconName; }
        }
        public override StructNode ParentNode
        {
            get { return m_PortableDevicesNode; }
        }

        public PortableDevice DeviceProperties
        {
            get
            {
                // Callers get a copy, so edits take effect only through the setter.
                if (m_DeviceProperties != null)
                {
                    return (PortableDevice)m_DeviceProperties.Clone();
                }
                return null;
            }
            set
            {
                // The controller is updated first. The serial comparison must read the old
                // properties before they are replaced, so properties must already be set.
                m_AppController.SetPortableDeviceInfo(value);
                var needChange = m_DeviceProperties.SerialNumber != value.SerialNumber;
                m_DeviceProperties = value;
                if (needChange)
                    ((PortableDevicesNode)ParentNode).ReinitializeSerialNumbers();
            }
        }
        #endregion



        public bool CanHaveSerialNumber(Int32 serialNumbers)
        {
            // True when no other device of the same type holds this number.
            return !m_AllSameTypeCodes.Contains(serialNumbers);
        }

        public Int32 GetFreeSerialNumber(Int32 minValue, Int32 maxValue)
        {
            Int32 newSerialNumber = minValue;
            // Example with range 1 to 3 and taken numbers 1 and 2: 1 and 2 are skipped and 3 is
            // returned. If 3 is also taken, the post-increment compares 3 with the maximum and
            // throws InvalidOperationException.
            while (m_AllSameTypeCodes.Contains(newSerialNumber))
            {
                if (newSerialNumber++ == maxValue)
                    throw new InvalidOperationException();
            }
            return newSerialNumber;
        }

        internal void ReinitializeSerialNumbers(PortableDevicesNode devices)
        {
            m_AllSameTypeCodes.Clear();
            int intSerial;
            foreach (KeyValuePair<Guid, PortableDeviceNode> pair in devices)
            {
                // The device itself is excluded by identifier, so keeping its own serial is not a
                // conflict. Serials that do not parse as integers are ignored.
                if ((pair.Value.DeviceProperties.DeviceType == m_DeviceProperties.DeviceType) && (pair.Value.DeviceProperties.Identifier != m_DeviceProperties.Identifier))
                {
                    if (int.TryParse(pair.Value.DeviceProperties.SerialNumber, out intSerial))
                        m_AllSameTypeCodes.Add(intSerial);
                }
            }
        }
    }
}
