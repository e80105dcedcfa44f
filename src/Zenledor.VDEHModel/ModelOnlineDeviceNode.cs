/*
 * Represents one online device inside a machine model and keeps its channel assignments as three
 * slot arrays: vibro, tacho and SAU (regime). The arrays are sized from the device type's
 * reference-table entry and indexed by channel number minus one. RefreshChannels fills the slots
 * by resolving each configured point against the parent machine model. Commit writes the slots
 * back into the data object and sends it to the controller, while UnCommit and the dispatcher's
 * PointsChanged event reload the data object and refresh the slots. The names dictionary handed in
 * by the creator enforces unique device names and is updated on rename.
 */
namespace Zenledor.VDEHModel {
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Zenledor.VDEFacade;
	using Zenledor.DomainObjects;
	using Zenledor.VDEConnectivity;

	/// <summary>
	/// Classto handle OnlineDevice node
	/// </summary>
	public class ModelOnlineDeviceNode : StructNode {
		#region Fields

		/// <summary>
		/// Taken from the factory structure; supplies point info lookups and persists device
		/// properties and channels.
		/// </summary>
		readonly VDEStructureConfigController m_Controller;

		/// <summary>
		/// Reference-table entry for the device type; its channel counts fix the lengths of the
		/// slot arrays.
		/// </summary>
		readonly private  RefTableOnlineDeviceType		m_RefDevice;

		/// <summary>
		/// Icon's name
		/// </summary>
		readonly private string m_IconName = "";

		/// <summary>
		/// Parent MachineModel of node
		/// </summary>
		readonly private  MachineModelNode m_ParentMachineModel;

		/// <summary>
		/// Model OnlineDevice Properties
		/// </summary>
		private OnLineDeviceModelDO  m_ModelPropertiesDO;

		/// <summary>
		/// Slot arrays indexed by ChannelNumber - 1, where null means unassigned; vibro slots can
		/// also hold regime channel nodes.
		/// </summary>
		readonly  ChannelNode[] m_VibroChannels;
		readonly TachoChannelNode[] m_TachoChannels;
		readonly RegimeChannelNode[] m_SauChannels;

		/// <summary>
		/// SAU maximums
		/// </summary>
		readonly float[] m_SauChMaxs;
		/// <summary>
		/// SAU minimums, parallel to m_SauChannels and indexed the same way.
		/// </summary>
		readonly float[] m_SauChMins;

		/// <summary>
		/// Name-to-identifier map supplied through the factory arguments; the DevModelProperties
		/// setter checks it for duplicates and rewrites the entry on rename.
		/// </summary>
		readonly Dictionary<string, Guid> m_NamesArray;




		/// <summary>
		/// Rebuilds the slot arrays from the configuration lists; slots are nulled first so
		/// channels dropped from the configuration do not linger.
		/// </summary>
		void RefreshChannels(OnLineDeviceModelDO onlDeviceModelDO) {
			//Reset collections before refreshing
			for (int cnt = 0; cnt < m_VibroChannels.Length; cnt++)
				m_VibroChannels[cnt] = null;
			for (int cnt = 0; cnt < m_TachoChannels.Length; cnt++)
				m_TachoChannels[cnt] = null;
			for (int cnt = 0; cnt < m_SauChannels.Length; cnt++)
				m_SauChannels[cnt] = null;

			// Channels are resolved only when a parent machine model exists; the speed and mode
			// loops below check it as well.
			if (m_ParentMachineModel != null) {
				// Collects distinct point IDs so the bulk request asks for each point once, e.g.
				// vibro configs on points A, A, B request [A, B].
				List<Guid> lst = new List<Guid>();
				foreach (ChannelConfigDO cfgDO in onlDeviceModelDO.Vibro) {
					if (!lst.Contains(cfgDO.PointId))
						lst.Add(cfgDO.PointId);
				}
				//Bulk receieving PointInfo
				PointInfoDO[] infoArr = m_Controller.GetPointInfo(Guid.Empty, lst.ToArray());

				PointInfoDO poitInfo = null;
				PointNode modelPointNode;
				ChannelNode chNode;
				foreach (ChannelConfigDO cfgDO in onlDeviceModelDO.Vibro) {
					poitInfo = null;
					// Linear scan over the bulk result; if several entries match, the last one
					// wins, and a point with no info leaves its slot empty.
					foreach (PointInfoDO info in infoArr)
						if (info.PointID == cfgDO.PointId)
							poitInfo = info;
					if (poitInfo != null) {
						// A point with an element ID is found under that machine element;
						// otherwise it is looked up among regime points, whose single channel sits
						// under key -1.
						if (poitInfo.ElementID != Guid.Empty) {
							modelPointNode = m_ParentMachineModel.Elements[poitInfo.ElementID].Points[poitInfo.PointID];
							if ((chNode = modelPointNode.ModelPoint.Channels[cfgDO.PointChannelId]) != null) {
								chNode.ASTD2PointNumber = cfgDO.ASTD2PointNumber;
								// ChannelNumber is 1-based, so channel 1 fills slot 0; the "as"
								// cast stores null if the channel is not a vibro channel.
								m_VibroChannels[cfgDO.ChannelNumber - 1] = chNode as VibroChannelNode;
							}
						}
						else {
							modelPointNode = m_ParentMachineModel.RegimePoints[cfgDO.PointId];
							if (modelPointNode != null) {
								chNode = modelPointNode.ModelPoint.Channels[-1];
								chNode.ASTD2PointNumber = cfgDO.ASTD2PointNumber;
								m_VibroChannels[cfgDO.ChannelNumber - 1] = chNode as RegimeChannelNode;
							}
						}
					}
				}

			}

			// Tacho points are resolved through the model's TachoPoints; the loop runs only with a
			// parent machine model.
			for (int cnt = 0; m_ParentMachineModel != null && cnt < onlDeviceModelDO.Tacho.Count; cnt++) {
				ChannelConfigDO cfgDO = onlDeviceModelDO.Tacho[cnt];
				PointNode modelPointNode = m_ParentMachineModel.TachoPoints[cfgDO.PointId];
				if (modelPointNode != null) {
					ChannelNode chNode = modelPointNode.ModelPoint.Channels[cfgDO.PointChannelId];
					if (chNode != null) {
						chNode.ASTD2PointNumber = cfgDO.ASTD2PointNumber;
						m_TachoChannels[cfgDO.ChannelNumber - 1] = chNode as TachoChannelNode;
					}
				}
			}

			for (int cnt = 0; m_ParentMachineModel != null && cnt < onlDeviceModelDO.Sau.Count; cnt++) {
				SauChannelConfigDO cfgDO = onlDeviceModelDO.Sau[cnt];
				PointNode modelPointNode = m_ParentMachineModel.RegimePoints[cfgDO.PointId];
				if (modelPointNode != null) {
					ChannelNode chNode = modelPointNode.ModelPoint.Channels[cfgDO.PointChannelId];
					if (chNode != null) {
						chNode.ASTD2PointNumber = cfgDO.ASTD2PointNumber;
						m_SauChannels[cfgDO.ChannelNumber - 1] = chNode as RegimeChannelNode;
						// Limits are copied only when the regime channel resolves, so unresolved
						// SAU slots keep whatever limits they already held.
						m_SauChMaxs[cfgDO.ChannelNumber - 1] = cfgDO.Max;
						m_SauChMins[cfgDO.ChannelNumber - 1] = cfgDO.Min;
					}
				}
			}
		}
		#endregion

		internal static ModelOnlineDeviceNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args) {
			return new ModelOnlineDeviceNode(fstruct, args);
		}

		#region NodeFactoryArgs class
		/// <summary>
		/// Class that incapsulate's OnlineDevice Factories arguments
		/// </summary>
		public class NodeFactoryArgs {

			/// <summary>
			/// Parent MachineModel node
			/// </summary>
			public MachineModelNode ParentMachineModel;

			public Dictionary<String, Guid> NamesArray;

			/// <summary>
			/// Data object of ModelOnlinedevice properties
			/// </summary>
			public OnLineDeviceModelDO OnldevmDO;
		}
		#endregion



		/// <summary>
		/// Constructs the ModelOnlineDeviceNode
		/// </summary>
		/// <param name="args">ModelOnlineDeviceNode.NodeFactoryArgs</param>
		private ModelOnlineDeviceNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct) {
			// Parent MachineModel of node
			this.m_ParentMachineModel = args.ParentMachineModel;

			// Model OnlineDevice's Properties
			this.m_ModelPropertiesDO = args.OnldevmDO;
			m_NamesArray = args.NamesArray;

			// m_FStruct is set by the base constructor, so it can be read here.
			m_Controller = m_FStruct.Controller;

			
			// The subscription makes point changes reload this device's channels, and Dispose
			// removes it; the current dispatcher must be a MachineModelDispatcher or this line
			// throws.
			MachineModelDispatcher currDisp =  fstruct.CurrentNodeDispatcher as MachineModelDispatcher;
			currDisp.PointsChanged+=new MachineModelDispatcher.PointsChangedEventHandler(PointsChanged);

			// Assign IconName
			switch (this.m_ModelPropertiesDO.Properties.DeviceType) {
				case DataSourceTypes.dstCtdMp:
					this.m_IconName = "CTD2060";
					break;
				case DataSourceTypes.dstCtdMc:
					this.m_IconName = "CTD2160";
					break;
				case DataSourceTypes.dstCtdMcp:
					this.m_IconName = "CTD3168";
					break;
				case DataSourceTypes.dstMultiVibro:
					this.m_IconName = "MV03M";
					break;
				case DataSourceTypes.dstStatDevice:
					this.m_IconName = "STATDEVICE";
					break;
				default:
					this.m_IconName = "<none>";
					break;
			}

			// The entry must be an online device type, because the following lines read its
			// channel counts.
			RefTableDeviceTypeBase refDev = this.m_FStruct.Controller.RefTbl.DeviceTypes.GetDeviceType(this.m_ModelPropertiesDO.Properties.DeviceType);
			this.m_RefDevice = refDev as RefTableOnlineDeviceType;

			m_VibroChannels = new ChannelNode[m_RefDevice.VibroChannelsNumber];
			m_TachoChannels = new TachoChannelNode[m_RefDevice.TachoChannelsNumber];
			m_SauChannels = new RegimeChannelNode[m_RefDevice.RegimeChannelsNumber];
			m_SauChMaxs = new float[m_RefDevice.RegimeChannelsNumber];
			m_SauChMins = new float[m_RefDevice.RegimeChannelsNumber];
			// Must run after the slot arrays are allocated, because RefreshChannels writes into
			// them.
			RefreshChannels(m_ModelPropertiesDO);
		}

		#region Overrides

		/// <summary>
		/// Gets the node icon.
		/// </summary>
		/// <value>The node icon.</value>
		public override Object NodeIcon {
			get {
				return ResourceLoaderGra.GetGraphics(this.m_IconName);
			}
		}
		/// <summary>
		/// Gets the name of the icon.
		/// </summary>
		/// <value>The name of the icon.</value>
		public override string IconName {
			get {
				return this.m_IconName;
			}
		}
		#endregion

		#region Factories

		#endregion

		#region Accessors
		/// <summary>
		/// Model OnlineDevice parent MachineModel
		/// </summary>
		public MachineModelNode ParentMachineModel {
			get {
				return this.m_ParentMachineModel;
			}
		}

		/// <summary>
		/// Model OnlineDevice properties
		/// </summary>
		public OnlineDeviceProperties DevModelProperties {
			get {
				// Returns a clone, so edits by the caller take effect only through the setter.
				return (OnlineDeviceProperties)this.m_ModelPropertiesDO.Properties.Clone();
			}
			set {
				// The identifier is forced to the current one, so assigning properties cannot move
				// this node to another device.
				value.Identifier = this.m_ModelPropertiesDO.Properties.Identifier;
				// A name is rejected only when another identifier already holds it, so
				// resubmitting the device's own name passes.
				if (m_NamesArray.ContainsKey(value.Name) && m_NamesArray[value.Name] != m_ModelPropertiesDO.Properties.Identifier)
					throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));

				String oldName = m_ModelPropertiesDO.Properties.Name;

				// The controller is updated first, so if the call throws, the local properties and
				// the names map keep their old values.
				m_Controller.SetOnlineDeviceInfo(value);

				this.m_ModelPropertiesDO.Properties = value;

				// On rename, the old key is dropped and the new name mapped to this device's
				// identifier.
				if(oldName!=m_ModelPropertiesDO.Properties.Name) {
					m_NamesArray.Remove(oldName);
					m_NamesArray.Add(m_ModelPropertiesDO.Properties.Name, m_ModelPropertiesDO.Properties.Identifier);
				}
			}
		}

		/// <summary>
		/// Returns the live array, so writing elements changes the assignments that Commit will
		/// save.
		/// </summary>
		public  ChannelNode[] VibroChannels {
			get {
				return m_VibroChannels;
			}
		}

		public TachoChannelNode[] TachoChannels {
			get {
				return m_TachoChannels;
			}
		}

		public RegimeChannelNode[] SAUChannels {
			get {
				return m_SauChannels;
			}
		}

		/// <summary>
		/// chNumber here is the zero-based slot index, unlike the 1-based ChannelNumber in
		/// configurations.
		/// </summary>
		public float GetSauMax(int chNumber) {
			return m_SauChMaxs[chNumber];
		}

		public void SetSauMax(int chNumber, float maxValue) {
			m_SauChMaxs[chNumber] = maxValue;
		}

		public float GetSauMin(int chNumber) {
			return m_SauChMins[chNumber];
		}

		public void SetSauMin(int chNumber, float minValue) {
			m_SauChMins[chNumber] = minValue;
		}
		#endregion

		/// <summary>
		/// Commits the changes to the underlying database
		/// </summary>
		public void Commit() {
			
			//Commit device channels
			m_ModelPropertiesDO.Vibro.Clear();
			// Only non-null slots become configuration entries, with slot cnt saved as channel cnt
			// + 1 (slot 2 becomes channel 3).
			for (int cnt = 0; cnt < m_VibroChannels.Length; cnt++) {
				if (m_VibroChannels[cnt] != null) {
					ChannelConfigDO newDO = new ChannelConfigDO();
					newDO.ChannelNumber = cnt + 1;
					newDO.PointId = m_VibroChannels[cnt].ParentModelPoint.ParentPoint.Properties.Identifier;
					newDO.PointChannelId = m_VibroChannels[cnt].ChProperties.Identifier;
					newDO.ASTD2PointNumber = m_VibroChannels[cnt].ASTD2PointNumber;
					m_ModelPropertiesDO.Vibro.Add(newDO);
				}
			}
			m_ModelPropertiesDO.Tacho.Clear();


			for (int cnt = 0; cnt < m_TachoChannels.Length; cnt++) {
				if (m_TachoChannels[cnt] != null) {
					ChannelConfigDO newDO = new ChannelConfigDO();
					newDO.ChannelNumber = cnt + 1;
					newDO.PointId = m_TachoChannels[cnt].ParentModelPoint.ParentPoint.Properties.Identifier;
					newDO.PointChannelId = m_TachoChannels[cnt].ChProperties.Identifier;
					newDO.ASTD2PointNumber = m_TachoChannels[cnt].ASTD2PointNumber;
					m_ModelPropertiesDO.Tacho.Add(newDO);
				}
			}
			m_ModelPropertiesDO.Sau.Clear();
			for (int cnt = 0; cnt < m_SauChannels.Length; cnt++) {
				if (m_SauChannels[cnt] != null) {
					SauChannelConfigDO newDO = new SauChannelConfigDO();
					newDO.ChannelNumber = cnt + 1;
					newDO.PointId = m_SauChannels[cnt].ParentModelPoint.ParentPoint.Properties.Identifier;
					newDO.PointChannelId = m_SauChannels[cnt].ChProperties.Identifier;
					newDO.ASTD2PointNumber = m_SauChannels[cnt].ASTD2PointNumber;
					newDO.Max = m_SauChMaxs[cnt];
					newDO.Min = m_SauChMins[cnt];
					m_ModelPropertiesDO.Sau.Add(newDO);
				}
			}

			// Sends the rebuilt vibro, tacho and SAU lists together with the device identifier.
			m_FStruct.Controller.SetOnlineDeviceChannels(this.m_ModelPropertiesDO.Properties.Identifier, this.m_ModelPropertiesDO);
		}
		/// <summary>
		/// Uncommits changes from the underlying database
		/// </summary>
		public void UnCommit() {
			// Discards local slot edits by reloading the stored model and rebuilding the slots
			// from it.
			Guid Id = this.m_ModelPropertiesDO.Properties.Identifier;
			this.m_ModelPropertiesDO = m_FStruct.Controller.GetOnLineDeviceModel(Id);
			RefreshChannels(this.m_ModelPropertiesDO);
		}

		/// <summary>
		/// Handles points changed event
		/// </summary>
		/// <param name="sender">A sender of event</param>
		/// <param name="e">Points changed event args</param>
		virtual internal void PointsChanged( object sender, MachineModelDispatcher.PointsChangedEventArgs e){
			// Point changes can invalidate resolved channel nodes, so the model is reloaded and
			// the slots resolved again.
			this.m_ModelPropertiesDO = m_FStruct.Controller.GetOnLineDeviceModel(this.m_ModelPropertiesDO.Properties.Identifier);
			RefreshChannels(this.m_ModelPropertiesDO);
		}

		#region IStructNode Members

		/// <summary>
		/// A new delegate with the same target and method equals the one added in the constructor,
		/// so this removes that subscription.
		/// </summary>
		public override void Dispose() {
			MachineModelDispatcher currDisp = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
			currDisp.PointsChanged -= new MachineModelDispatcher.PointsChangedEventHandler(PointsChanged);

			base.Dispose();
		}

		#endregion
	}
}
