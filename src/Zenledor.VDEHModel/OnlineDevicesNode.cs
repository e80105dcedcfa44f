namespace Zenledor.VDEHModel {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Zenledor.VDEFacade;
	using Zenledor.DomainObjects;
	using Zenledor.VDEConnectivity;
	using Zenledor.VDECommon;

	/// <summary>
	/// Thisclass contains all OnlineDevicesNode's members
	/// </summary>
	public class OnlineDevicesNode : StructNode, ICollection {

		/// <summary>
		/// Icon's name
		/// </summary>
		private const string m_IconName = "OnlineDevices";


		/// <summary>
		/// Parent machine
		/// </summary>
		readonly private MachineNode m_ParentMachine; 
		/// <summary>
		/// Structure with online devices
		/// </summary>
		readonly private Dictionary<Guid, OnlineDeviceNode> m_NodesArray = new Dictionary<Guid, OnlineDeviceNode>();
		/// <summary>
		/// Online devices by order number
		/// </summary>
		readonly private Dictionary<int, OnlineDeviceNode> m_OrderedNodesArray = new Dictionary<int, OnlineDeviceNode>();

		/// <summary>
		/// Constructs the array.
		/// </summary>
		/// <param name="fstruct">Static application structure</param>
		/// <param name="args">Arguments of constructor</param>
		internal OnlineDevicesNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct) {
			// The parent machine is taken before the loop because every child node is built with
			// it as its parent.
			m_ParentMachine = args.ParentMachine;

			// One argument object is reused for every device; each pass overwrites the per-device
			// fields before the factory call.
			OnlineDeviceNode.NodeFactoryArgs ofArgs = new OnlineDeviceNode.NodeFactoryArgs();
			ofArgs.ParentMachine = m_ParentMachine;

			for (int cnt = 0; cnt < args.OnlDevDOs.Length; cnt++) {
				ofArgs.OnlDevDO = args.OnlDevDOs[cnt];
				// Each online device is matched to its template by model id; the indexer returns
				// null for an unknown id, so the child then gets no template.
				ofArgs.ModelDevice = args.ModelDevices[args.OnlDevDOs[cnt].OnLineDeviceModelId];
				OnlineDeviceNode node = OnlineDeviceNode.NodeFactory(fstruct, ofArgs);
				// Dictionary.Add throws on a repeated identifier, so two devices with the same id
				// stop construction.
				m_NodesArray.Add(args.OnlDevDOs[cnt].Properties.Identifier, node);
				// Order numbers must also be unique; a repeated order number throws here after the
				// node was already added by identifier.
				m_OrderedNodesArray.Add(args.OnlDevDOs[cnt].Properties.OrderNumer, node);
			}
		}

		static internal OnlineDevicesNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args) {
			return new OnlineDevicesNode(fstruct, args);
		}

		#region Arguments

		/// <summary>
		/// Arguments to be passed to the factory
		/// </summary>
		public class NodeFactoryArgs {
			/// <summary>
			/// Parent machine
			/// </summary>
			public MachineNode ParentMachine;

			public ModelOnlineDevicesNode ModelDevices;
			
			/// <summary>
			/// Online dev DO's
			/// </summary>
			public OnLineDeviceDO[] OnlDevDOs;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Gets parent node.
		/// </summary>
		/// <value>The parent node.</value>
		public override StructNode ParentNode {
			get {
				return this.m_ParentMachine;
			}
		}

		/// <summary>
		/// Gets identifier node.
		/// </summary>
		/// <value>The identifier.</value>
		public override Guid Identifier {
			get {
				// A fixed identifier, so this node is the same for every machine and does not come
				// from stored data.
				return new Guid("27E13CCF-3C7B-4bfb-A5F9-8E1A60FF1359");
			}
		}
		/// <summary>
		/// Gets the node name.
		/// </summary>
		/// <value>The node name.</value>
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
				return ResourceLoaderGra.GetGraphics(OnlineDevicesNode.m_IconName);
			}
		}
		/// <summary>
		/// Gets the name of the icon.
		/// </summary>
		/// <value>The name of the icon.</value>
		public override string IconName {
			get {
				return OnlineDevicesNode.m_IconName;
			}
		}

		/// <summary>
		/// Gets full path.
		/// </summary>
		/// <value>The full path.</value>
		public override string FullPath {
			get {
				// The path is built from the parent machine's path plus the localized node name,
				// so it changes with the UI language.
				return m_ParentMachine.FullPath + "\\" + this.NodeName;
			}
		}
		#endregion

		#region Eccentuals

		/// <summary>
		/// Gets parent machine.
		/// </summary>
		/// <value>The parent machine.</value>
		public MachineNode ParentMachine {
			get {
				return this.m_ParentMachine;
			}
		}

		/// <summary>
		/// Gets online device with identifier.
		/// </summary>
		/// <value></value>
		public OnlineDeviceNode this[Guid identifier] {
			get {
				// Returns null rather than throwing when no device has this identifier.
				if (m_NodesArray.ContainsKey(identifier))
					return m_NodesArray[identifier];
				else
					return null;
			}
		}

		/// <summary>
		/// Gets online device with order number.
		/// </summary>
		/// <value></value>
		public OnlineDeviceNode this[int orderNo] {
			get {
				// Returns null for an unknown order number, including any number outside the range
				// in use.
				if (m_OrderedNodesArray.ContainsKey(orderNo))
					return m_OrderedNodesArray[orderNo];
				else
					return null;
			}
		}
		#endregion

		#region ICollection Members

		/// <summary>
		/// Reads array size
		/// </summary>
		/// <value></value>
		public int Count {
			get { return m_NodesArray.Count; }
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
			// No synchronization object is given, so callers cannot lock on this collection.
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
			// Enumerates KeyValuePair entries keyed by identifier, not the nodes themselves, in
			// dictionary order rather than order number.
			return this.m_NodesArray.GetEnumerator();
		}

		#endregion
	}
}
