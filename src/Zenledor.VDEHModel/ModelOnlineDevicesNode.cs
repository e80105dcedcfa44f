namespace Zenledor.VDEHModel {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Zenledor.VDEFacade;
	using Zenledor.DomainObjects;
	using Zenledor.VDEConnectivity;
	using Zenledor.VDECommon;

	/// <summary>
	/// This class contains all ModelOnlineDevicesNode's members
	/// </summary>
	public class ModelOnlineDevicesNode : StructNode, ICollection {
		#region Fields

		readonly VDEStructureConfigController m_Controller;

		/// <summary>
		/// Icon's name
		/// </summary>
		private const string m_IconName = "OnlineDevices";

		/// <summary>
		/// ID of parent element
		/// </summary>
		readonly private  Guid m_ParentId;

		/// <summary>
		/// Node's parent MachineModel
		/// </summary>
		readonly private  MachineModelNode m_ParentMachineModel;
		/// <summary>
		/// Array of Model OnlineDevice's
		/// </summary>
		readonly private Dictionary<Guid, ModelOnlineDeviceNode> m_NodesArray = new  Dictionary<Guid, ModelOnlineDeviceNode>();
		/// <summary>
		/// Array of Model OnlineDevice's orderwise
		/// </summary>
		readonly private Dictionary<int, ModelOnlineDeviceNode> m_OrderedNodesArray = new  Dictionary<int, ModelOnlineDeviceNode>();
		/// <summary>
		/// Data objects of Model OnlineDevice's
		/// </summary>
		readonly private  Dictionary<Guid, OnLineDeviceModelDO> m_ODArray = new  Dictionary<Guid, OnLineDeviceModelDO>();
		/// <summary>
		/// Identifiers of Model OnlineDevice's by name
		/// </summary>
		readonly private Dictionary<String, Guid> m_NamesArray = new Dictionary<String, Guid>();
		#endregion

		internal static ModelOnlineDevicesNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args) {
			return new ModelOnlineDevicesNode(fstruct, args);
		}

		#region NodeFactoryArgs class
		/// <summary>
		/// Class that incapsulate's ModelOnlineDevices Factories arguments
		/// </summary>
		public class NodeFactoryArgs {
			/// <summary>
			/// Data object of ModelOnlinedevices properties
			/// </summary>
			public OnLineDeviceModelDO[] OnlDevmDO;

			/// <summary>
			/// ID of parent element
			/// </summary>
			public Guid ParentId;

			/// <summary>
			/// Parent MachineModel node
			/// </summary>
			public MachineModelNode ParentMachineModel;
		}
		#endregion

		/// <summary>
		/// Initializes objects.
		/// </summary>
		/// <param name="fstruct">Static application structure</param>
		/// <param name="args">Arguments of constructor</param>
		private ModelOnlineDevicesNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct) {
			// The controller comes from the shared structure set by the base constructor.
			this.m_Controller = m_FStruct.Controller;

			this.m_ParentId = args.ParentId;

			// parent MachineModel of node
			this.m_ParentMachineModel = args.ParentMachineModel;


			// Arguments for ModelOnlineDevice's Factory
			ModelOnlineDeviceNode.NodeFactoryArgs subargs = new ModelOnlineDeviceNode.NodeFactoryArgs();
			// The same name map is handed to every child so renames in a child update this
			// collection's names.
			subargs.NamesArray = m_NamesArray;
			subargs.ParentMachineModel = this.m_ParentMachineModel;

			// Initializing m_NodeArray and model OnlineDevice's array
			OnLineDeviceModelDO[] OnlDev = args.OnlDevmDO;

			for (int i = 0; i < OnlDev.Length; i++) {
				subargs.OnldevmDO = OnlDev[i];
				OnlineDeviceProperties props = (OnlDev[i]).Properties;
				ModelOnlineDeviceNode ModelnewOnlineDevice = ModelOnlineDeviceNode.NodeFactory(m_FStruct, subargs);
				m_NodesArray.Add(props.Identifier, ModelnewOnlineDevice);
				// Order numbers must be unique; a repeat throws after the node was added by
				// identifier.
				m_OrderedNodesArray.Add(props.OrderNumer, ModelnewOnlineDevice);

				m_ODArray.Add(props.Identifier, OnlDev[i]);
				// Names must be unique too; a repeated name throws here.
				m_NamesArray.Add(props.Name, props.Identifier);
			}
		}

		#region Overrides

		/// <summary>
		/// Gets identifier of element.
		/// </summary>
		/// <value>The identifier.</value>
		public override Guid Identifier {
			get {
				// Uses the parent machine model's identifier, so this node has the same identifier
				// as its parent.
				return this.m_ParentMachineModel.Identifier;
			}
		}
		
		/// <summary>
		/// Read data
		/// </summary>
		public override string NodeName {
			get {
				return ResourceLoaderStr.GetString("OnlineDevicesNodeName");
			}
		}

		/// <summary>
		/// Gets the node icon.
		/// </summary>
		/// <value>The node icon.</value>
		public override Object NodeIcon {
			get {
				return ResourceLoaderGra.GetGraphics(m_IconName);
			}
		}
		/// <summary>
		/// Gets the name of the icon.
		/// </summary>
		/// <value>The name of the icon.</value>
		public override string IconName {
			get {
				return m_IconName;
			}
		}
		#endregion

		#region Eccentuals

		/// <summary>
		/// Gets ModelOnlineDevice node with identifier.
		/// </summary>
		/// <value></value>
		public ModelOnlineDeviceNode this[Guid identifier] {
			get {
				if (this.m_NodesArray.ContainsKey(identifier))
					return this.m_NodesArray[identifier];
				else
					return null;
			}
		}

		/// <summary>
		/// Gets ModelOnlineDevice node with ordernumber.
		/// </summary>
		/// <value></value>
		public ModelOnlineDeviceNode this[int orderNumber] {
			get {
				if (this.m_OrderedNodesArray.ContainsKey(orderNumber))
					return this.m_OrderedNodesArray[orderNumber];
				else
					return null;
			}
		}
		
		/// <summary>
		/// Adds new model's OnlineDevice and updates node
		/// </summary>
		/// <param name="dstype">Type of device</param>
		/// <returns>ID of the new OnlineDevice</returns>
		public Guid AddModelOnlineDevice(DataSourceTypes dstype) {
			OnlineDeviceProperties props = new OnlineDeviceProperties();
			
			// The type's display name is the base of the generated name.
			string typeName = m_Controller.RefTbl.DeviceTypes.GetDeviceType(dstype).DeviceTypeName;

			// DeviceType defines set of properties of OnlineDevice
			props.DeviceType = dstype;
			// Create data object
			OnLineDeviceModelDO DOmodel = new OnLineDeviceModelDO();
			DOmodel.Properties = props;
			int cnt = 1;
			string newName = typeName + " " + cnt;

			// Counts up from 1 until the name is free: with "X 1" and "X 2" taken, the new device
			// gets "X 3".
			while (m_NamesArray.ContainsKey(newName)) {
				cnt++;
				newName = typeName + " " + cnt;
			}

			DOmodel.Properties.Name = newName;

			// Appended last; this relies on order numbers running 1 to Count with no gaps.
			DOmodel.Properties.OrderNumer = m_NodesArray.Count + 1;
			// Updating store
			Guid idd = m_Controller.CreateOnlineDevice(this.m_ParentId, DOmodel);
			DOmodel.Properties.Identifier = idd;
			// Updating data structure
			// Arguments values initialization
			ModelOnlineDeviceNode.NodeFactoryArgs subargs = new ModelOnlineDeviceNode.NodeFactoryArgs();
			subargs.NamesArray = m_NamesArray;
			subargs.OnldevmDO = DOmodel;
			subargs.ParentMachineModel = this.m_ParentMachineModel;

			this.m_NodesArray.Add(idd, ModelOnlineDeviceNode.NodeFactory(m_FStruct, subargs));
			this.m_OrderedNodesArray.Add(DOmodel.Properties.OrderNumer, m_NodesArray[idd]);

			m_NamesArray.Add(DOmodel.Properties.Name, idd);
			m_ODArray.Add(idd, DOmodel);

			return idd;
		}

		public void DeleteModelOnlineDevice(Guid onldmId) {
			if (!m_NodesArray.ContainsKey(onldmId))
				return;

			this.m_Controller.DeleteOnlineDevice(onldmId);

			// The node is read for its name and order before it is removed from the map.
			m_NamesArray.Remove(m_NodesArray[onldmId].DevModelProperties.Name);
			m_ODArray.Remove(onldmId);

			int OrderNumber = m_NodesArray[onldmId].DevModelProperties.OrderNumer;
			m_NodesArray.Remove(onldmId);

			// Removes the entry from the ordered map and shifts the numbers after it so the
			// sequence stays without gaps.
			InternalRoutines.RefreshOrderNumbersAfterDelete<ModelOnlineDeviceNode>(m_OrderedNodesArray, "DevModelProperties", OrderNumber);
		}

		/// <summary>
		/// True only when another template, not the one with this id, already has the name.
		/// </summary>
		public bool ContainsOnlineDeviceName(string Name, Guid Id) {
			return m_NamesArray.ContainsKey(Name) && Id != m_NamesArray[Name];
		}

		/// <summary>
		/// Copies every template of this model to the target model, matching channels by element
		/// order, point number and channel order.
		/// </summary>
		public void CommitAs(MachineModelNode dstMachineModel) {
			foreach (KeyValuePair<Guid, ModelOnlineDeviceNode> pair in m_NodesArray) {
				OnlineDeviceProperties props = pair.Value.DevModelProperties.Clone() as OnlineDeviceProperties;
				ModelOnlineDeviceNode node = pair.Value;

				// The target may give the device a new generated name; setting the properties
				// below applies the source name, and throws if the target already has a template
				// with that name.
				Guid id = dstMachineModel.ModelOnlineDevices.AddModelOnlineDevice(props.DeviceType);
				ModelOnlineDeviceNode nodeToSet = dstMachineModel.ModelOnlineDevices[id];
				nodeToSet.DevModelProperties = props;

				for (int cnt = 0; cnt < node.VibroChannels.Length; cnt++) {
					if (node.VibroChannels[cnt] != null) {
						//Obtain the refs
						int chOrderNo = node.VibroChannels[cnt].ChProperties.OrderNumer;
						int pointNo  = node.VibroChannels[cnt].ParentModelPoint.ParentPoint.Properties.Number;
						int elemOrderNo = node.VibroChannels[cnt].ParentModelPoint.ParentPoint.ParentMachineElement.MMEProperties.OrderNumer;

						// Throws when the target model has no element, point or channel at the
						// same numbers.
						nodeToSet.VibroChannels[cnt] = dstMachineModel.Elements[elemOrderNo].Points[pointNo].ModelPoint.Channels[chOrderNo] as VibroChannelNode;
					}
				}

				for (int cnt = 0; cnt < node.TachoChannels.Length; cnt++) {
					if (node.TachoChannels[cnt] != null) {
						//Obtain the refs
						int pointNo = node.TachoChannels[cnt].ParentModelPoint.ParentPoint.Properties.Number;
						
						// Speed and operating-mode points are matched only by point number; their
						// single channel is at index -1.
						nodeToSet.TachoChannels[cnt] = dstMachineModel.TachoPoints[pointNo].ModelPoint.Channels[-1] as TachoChannelNode;
					}
				}

				for (int cnt = 0; cnt < node.SAUChannels.Length; cnt++) {
					if (node.SAUChannels[cnt] != null) {
						//Obtain the refs
						int pointNo = node.SAUChannels[cnt].ParentModelPoint.ParentPoint.Properties.Number;

						nodeToSet.SAUChannels[cnt] = dstMachineModel.RegimePoints[pointNo].ModelPoint.Channels[-1] as RegimeChannelNode;
					}
				}

				// Each copied template is saved as soon as its channels are set.
				nodeToSet.Commit();
			}
		}

		/// <summary>
		/// Moves model's OnlineDevice
		/// </summary>
		/// <param name="onldmId">ID of OnlineDevice to move</param>
		/// <param name="orderDelta">Amount of moving</param>
		public void MoveModelOnlineDevice(Guid onldmId, int orderDelta) {
			if (!this.m_NodesArray.ContainsKey(onldmId))
				return;

			int OrderFrom = m_NodesArray[onldmId].DevModelProperties.OrderNumer;
			int OrderTo = OrderFrom + orderDelta;
			// A move past either end does nothing: moving the first device by -1 finds no order 0
			// and returns.
			if (!m_OrderedNodesArray.ContainsKey(OrderTo))
				return;
			
			// Swaps the order numbers of the two nodes; other devices keep their order.
			InternalRoutines.SwapNodesOrder<ModelOnlineDeviceNode>(m_OrderedNodesArray, "DevModelProperties", OrderFrom, OrderTo);
		}
		#endregion

		#region ICollection Members

		/// <summary>
		/// Reads array size
		/// </summary>
		/// <value></value>
		public int Count {
			get { return this.m_NodesArray.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is synchronized.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is synchronized; otherwise, <c>false</c>.
		/// </value>
		public bool IsSynchronized {
			get { return false; }
		}

		/// <summary>
		/// Get's Syncronization object
		/// </summary>
		/// <value></value>
		public object SyncRoot {
			get { return null; }
		}

		/// <summary>
		/// Copyies the array
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Array array, int index) {
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator() {
			return this.m_NodesArray.GetEnumerator();
		}

		#endregion
	}
}
