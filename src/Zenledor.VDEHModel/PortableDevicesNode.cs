namespace Zenledor.VDEHModel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;

	using Zenledor.DomainObjects;
	using Zenledor.VDEFacade;
	using Zenledor.VDEConnectivity;

	/// <summary>
	/// Node of portable devices.
	/// </summary>
	public class PortableDevicesNode : StructNode, ICollection
	{
		#region Fields
        /// <summary>
        /// Node array.
        /// </summary>
		private readonly Dictionary<Guid, PortableDeviceNode> m_NodesArray = new Dictionary<Guid, PortableDeviceNode>();
		private readonly VDEStructureConfigController m_Controller;
		#endregion

		#region Initialization
        /// <summary>
        /// Factory method.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
        /// <param name="args">Factory method arguments.</param>
        /// <returns>New portable devices node.</returns>
        internal static PortableDevicesNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new PortableDevicesNode(fstruct, args);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
        /// <param name="args">Factory method arguments.</param>
		internal PortableDevicesNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
		{
			m_Controller = m_FStruct.Controller;

			PortableDevice[] portdevsarr = args.PortableDeviceProps;
			PortableDeviceNode.NodeFactoryArgs chargs = new PortableDeviceNode.NodeFactoryArgs();

			// A null PortableDeviceProps array makes this loop throw; an empty array gives a node
			// with no devices.
			foreach (PortableDevice ptdprops in portdevsarr)
			{
				// One args object is reused for every child; this is sound only if the child
				// factory reads its fields during the call and keeps no reference to the args
				// object itself.
				chargs.PortableDevProperties = ptdprops;
				chargs.ParentNode = this;
				PortableDeviceNode pdn = PortableDeviceNode.NodeFactory(m_FStruct, chargs);
				// Dictionary.Add throws on a duplicate identifier, so the supplied device array
				// must not repeat an identifier.
				m_NodesArray.Add(ptdprops.Identifier, pdn);
			}

            // Serial numbers are reinitialized only after every child exists, since each child is
            // handed this whole collection.
            ReinitializeSerialNumbers();
		}
		#endregion

		#region Properties
        /// <summary>
        /// Portable device node by identifier.
        /// </summary>
		/// <param name="identifier">Device identifier.</param>
		/// <returns>Portable device node.</returns>
		public PortableDeviceNode this[Guid identifier]
		{
			get
			{
				if (m_NodesArray.ContainsKey(identifier))
				{
					return m_NodesArray[identifier];
				}

				return null;
			}
		}

        /// <summary>
        /// Node identifier.
        /// </summary>
        public override Guid Identifier
		{
			get
			{
				// Fixed identifier, so every instance of this node reports the same Guid.
				return new Guid("DEB5B3CF-A87C-4a7e-93F8-150F159EDD70");
			}
		}

        /// <summary>
        /// Node name.
        /// </summary>
        public override string NodeName
		{
			get
			{
				return ResourceLoaderStr.GetString("PortableDevicesNodeName");
			}
		}

        /// <summary>
        /// Node icon.
        /// </summary>
		public override object NodeIcon
		{
			get
			{
				return null;
			}
		}
		#endregion


		#region Portable device commands
		/// <summary>
		/// Add new portable device into portable devices node.
		/// </summary>
		/// <param name="deviceType">Device type.</param>
		/// <returns>Guid of created portable device node, or Guid.Empty if failed to create portable device node.</returns>
		public Guid AddDevice(DataSourceTypes deviceType)
		{
			PortableDevice newDevice = new PortableDevice();

            // Free serial search: the smallest positive integer not yet used by a device of the
            // same type. Serials that are not integers are ignored. Example: existing serials "1",
            // "2", "4" and "A" give 3.
            List<int> serials = new List<int>(m_NodesArray.Count);
            foreach (PortableDeviceNode device in m_NodesArray.Values)
            {
                int serial = 0;
                if (device.DeviceProperties.DeviceType == deviceType && int.TryParse(device.DeviceProperties.SerialNumber, out serial))
                {
                    serials.Add(serial);
                }
            }
            int newSerial = 1;
            while (serials.Contains(newSerial))
            {
                newSerial++;
            }

			newDevice.DeviceType = deviceType;
			newDevice.Version = 1;
			newDevice.SoftVersionMajor = 1;
            newDevice.SerialNumber = newSerial.ToString();

			// Create the default transducer
			Transducer defaultTrn = new Transducer();
			defaultTrn.Sensitivity = 1f;
			defaultTrn.Offset = 0f;
			defaultTrn.SerialNumber = "1";

            defaultTrn.Model = new TransducerModel();
            defaultTrn.Model.TransducerType = TransducerTypes.ttAccelerometric;

            // Easylog and the mobile emulator default to an acceleration-sensor unit, every other
            // type to a velocity-sensor unit. The first unit of the current notation is taken, so
            // that list must not be empty.
            RefTableUnit[] units;
            switch (deviceType)
            {
                case DataSourceTypes.dstEasylog:
                    units = m_Controller.RefTbl.UnitsTables.GetUnits(m_Controller.RefTbl.UnitsTables.GetCurrentNotation(), UnitGroups.ugAccelerationSensor);
                    defaultTrn.Model.SensorUnitType = units[0].UnitID;
                    break;
                case DataSourceTypes.dstMobileEmulator:
                    units = m_Controller.RefTbl.UnitsTables.GetUnits(m_Controller.RefTbl.UnitsTables.GetCurrentNotation(), UnitGroups.ugAccelerationSensor);
                    defaultTrn.Model.SensorUnitType = units[0].UnitID;
                    break;
                default:
                    units = m_Controller.RefTbl.UnitsTables.GetUnits(m_Controller.RefTbl.UnitsTables.GetCurrentNotation(), UnitGroups.ugVelocitySensor);
                    defaultTrn.Model.SensorUnitType = units[0].UnitID;
                    break;
            }

            // Model
            defaultTrn.Model.SensitivityUnitType = UnitTypes.utSensitivity;
			defaultTrn.Model.SensitivityDef = 1f;
			defaultTrn.Model.OffsetDef = 0f;
			defaultTrn.Model.IsPlugAndPlay = false;
			
			switch(deviceType)
			{
				case DataSourceTypes.dstLightrunner:
					newDevice.RegularTransducers = new Transducer[1];
					newDevice.RegularTransducers[0] = defaultTrn;
					break;
				case DataSourceTypes.dstLightweigther:
					newDevice.RegularTransducers = new Transducer[1];
					newDevice.RegularTransducers[0] = defaultTrn;
					break;
                case DataSourceTypes.dstMobileEmulator:
                    newDevice.RegularTransducers = new Transducer[1];
                    newDevice.RegularTransducers[0] = defaultTrn;
                    break;
				case DataSourceTypes.dstLightstar:
					// Lightstar and Dominator defaults are plug-and-play. Lightstar gets two
					// transducers, the second a clone that is made after this flag is set, so both
					// carry it.
					defaultTrn.Model.IsPlugAndPlay = true;
					newDevice.RegularTransducers = new Transducer[2];

					newDevice.RegularTransducers[0] = defaultTrn;
					newDevice.RegularTransducers[1] = (Transducer)defaultTrn.Clone();
					break;
				case DataSourceTypes.dstDominator:
					defaultTrn.Model.IsPlugAndPlay = true;
					newDevice.RegularTransducers = new Transducer[1];
					newDevice.RegularTransducers[0] = defaultTrn;

					break;
				case DataSourceTypes.dstEasylog:
					newDevice.RegularTransducers = new Transducer[1];
					newDevice.RegularTransducers[0] = defaultTrn;
					break;
				default:
					// An unlisted device type returns Guid.Empty before the controller is called,
					// so nothing is persisted.
					return Guid.Empty;
			}

			// The node is built from the object the controller returns, not from newDevice, so its
			// identifier comes from the controller.
			PortableDevice curNewDevice = m_Controller.CreatePortableDevice(newDevice);

			PortableDeviceNode.NodeFactoryArgs chargs = new PortableDeviceNode.NodeFactoryArgs();
			chargs.PortableDevProperties = curNewDevice;
			chargs.ParentNode = this;
			PortableDeviceNode pdn = PortableDeviceNode.NodeFactory(m_FStruct, chargs);

			m_NodesArray.Add(curNewDevice.Identifier, pdn);
            ReinitializeSerialNumbers();

			return curNewDevice.Identifier;
		}

        /// <summary>
        /// Delete portable device from portable devioces node.
        /// </summary>
        /// <param name="deviceId">Device identifier.</param>
		public void DeleteDevice(Guid deviceId)
		{
			// An unknown identifier is ignored, and the controller is not called.
			if (!m_NodesArray.ContainsKey(deviceId))
			{
				return;
			}

			// The device is deleted through the controller before it is removed locally, so if the
			// controller throws the node keeps the device.
			m_Controller.DeletePortableDevice(deviceId);
			m_NodesArray.Remove(deviceId);

            ReinitializeSerialNumbers();
		}

		/// <summary>
		/// Device lookup by id; not supported by this node.
		/// </summary>
		/// <param name="deviceid">Device id.</param>
		/// <returns>Always null.</returns>
		public PortableDeviceNode FindDevice(Guid deviceid)
		{
			return null;
		}
		#endregion

		#region ICollection members
        /// <summary>
        /// Number of devices.
        /// </summary>
        public int Count
        {
            get
            {
                return m_NodesArray.Count;
            }
        }

        /// <summary>
        /// Is object contained in collection syncronized.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Object syncronized root.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional Array, 
        /// starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">Index.</param>
        public void CopyTo(Array array, int index)
        {
        }
        #endregion

        /// <summary>
        /// Get all devices enumerator.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            // Enumeration yields KeyValuePair entries keyed by device identifier, not
            // PortableDeviceNode objects.
            return (IDictionaryEnumerator)m_NodesArray.GetEnumerator();
        }

        #region Internal calss
        /// <summary>
        /// Node factory arguments.
        /// </summary>
		public class NodeFactoryArgs
		{
			public PortableDevice[] PortableDeviceProps;
		}
        #endregion

        /// <summary>
        /// Lets every device recompute its serial numbers against the current set of sibling
        /// devices; it runs after every add and delete.
        /// </summary>
        internal void ReinitializeSerialNumbers()
        {
            foreach (PortableDeviceNode device in m_NodesArray.Values)
            {
                device.ReinitializeSerialNumbers(this);
            }
        }
	}
}
