/*
 * Builds the machine-structure tree nodes for measuring points and for the machine's "additional
 * data" point groups. PointNode.NodeFactory picks the node class: in analyse mode the OutOfRoute,
 * LongSignal, DeviceAPF or BumpTest flags select a subclass that hangs directly under the machine.
 * Outside analyse mode, or with no flag set, a plain PointNode is built under a machine model or
 * machine element. A point node registers its data object with the current dispatcher and wraps it
 * in a ModelPointNode. It adds that model point's channels to a channel map shared with its points
 * container. Data changes go through the VDEStructureConfigController, while the dispatcher's load
 * and unload events refresh or drop the node's data object.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDECommon;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{
	/// <summary>
	/// Container node for a machine's bump-test points, placed directly under the machine node.
	/// </summary>
	public class BumpTestPointsNode : PointsNode
	{
		private readonly MachineNode m_ParentMachine;
		internal BumpTestPointsNode(FactoryStruct fstruct, PointsNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
			m_ParentMachine = args.ParentMachine;
		}

		/// <summary>
		/// Does nothing for an unknown id. Otherwise it marks the point deleted, asks the
		/// controller to delete it, and removes it from the id, number and sorted maps. It also
		/// removes its channels from the shared channel map and then closes the gap in the order
		/// numbers.
		/// </summary>
		public override void DeletePoint(Guid pointid)
        {
			if (!m_NodesArray.ContainsKey(pointid))
				return;

			PointNode pnode = this.m_NodesArray[pointid];

            // Setting IsDeleted writes IsToDelete on the point's data object before the node is
            // dropped from the collections.
            pnode.IsDeleted = true;

			m_Controller.DeleteBumpTestPoint(m_ParentMachine.Identifier, pointid);
			m_NodesArray.Remove(pointid);
			m_NodesArrayByNumbers.Remove(pnode.Properties.Number);
			m_SortedByNumberNodesArray.Remove(pnode.Properties.Number);

			ChannelsNode chNodes = pnode.ModelPoint.Channels;
			foreach (KeyValuePair<Guid, ChannelNode> item in chNodes)
			{
				if (m_ChannelsArray.ContainsKey(item.Key))
					m_ChannelsArray.Remove(item.Key);
			}

			//Перенумеровка
			int numOrder = pnode.Properties.OrderNumer;
			// Recomputed as the smallest number among the remaining points, and stays -1 when no
			// point remains.
			m_FirstPointNumber = -1;
			foreach (KeyValuePair<int, PointNode> item in m_NodesArrayByNumbers)
			{
				if (m_FirstPointNumber == -1 || m_FirstPointNumber > item.Key)
					m_FirstPointNumber = item.Key;
				// Points at or after the removed order number shift down by one: with orders 1, 2,
				// 3, deleting order 2 turns 3 into 2.
				if (item.Value.Properties.OrderNumer >= numOrder)
				{
					// Properties returns a clone, so the decremented copy must be assigned back
					// through the setter to take effect.
					MachinePoint mp = item.Value.Properties;
					mp.OrderNumer--;
					item.Value.Properties = mp;
				}
			}
		}

		/// <summary>
		/// Renames through the data object held by the current dispatcher, which must be a
		/// MachinePointsDispatcher for the cast to succeed. An unknown point id leaves everything
		/// unchanged.
		/// </summary>
		public void RenamePoint(Guid pointid, String newName)
		{
			PointDO pDO = ((MachinePointsDispatcher)m_FStruct.CurrentNodeDispatcher).GetPoint(pointid);
			if (pDO == null)
				return;

			// The properties are read, changed and assigned back as a whole, then the full point
			// is sent to the controller with SetORTPoint.
			ModelPointProperties mProps = pDO.ModelPoint.Properties;
			mProps.Name = newName;
			pDO.ModelPoint.Properties = mProps;

			m_Controller.SetORTPoint(pDO);
		}

		public override Guid Identifier
		{
			// Fixed identifier shared by every instance of this node type.
			get { return new Guid("93EE9354-4AF4-47e1-832E-DF9ACF235E4F"); }
		}

		public override StructNode ParentNode
		{
			get { return m_ParentMachine; }
		}

		public override string NodeName
		{
			get { return ResourceLoaderStr.GetString("BumpTestPointsNode"); }
		}

		public override object NodeIcon
		{
			get { return ResourceLoaderGra.GetGraphics(this.IconName); }
		}

		public override string IconName
		{
			get { return "BumpTestPoints"; }
		}

		public override string FullPath
		{
			// Path is the machine's path plus this node's localized name, separated by a
			// backslash.
			get { return String.Format("{0}\\{1}", this.ParentMachine.FullPath, this.NodeName); }
		}

		public MachineNode ParentMachine
		{
			get { return m_ParentMachine; }
		}
	}


	/// <summary>
	/// Grouping node under a machine whose point-collection properties all forward to the parent
	/// machine's own collections, so it owns no points itself.
	/// </summary>
	public class AdditionalDataNode : StructNode
	{
		private readonly MachineNode m_ParentMachine;

		public class NodeFactoryArgs
		{
			public MachineNode ParentMachine;
		}

		internal AdditionalDataNode(FactoryStruct fstruct, AdditionalDataNode.NodeFactoryArgs args)
			: base(fstruct)
		{
			m_ParentMachine = args.ParentMachine;
		}

		public override Guid Identifier
		{
			get { return new Guid("8CC1D765-088E-4216-BE10-E97D859EA9CB"); }
		}

		public override StructNode ParentNode
		{
			get { return m_ParentMachine; }
		}

		public override string NodeName
		{
			get { return ResourceLoaderStr.GetString("AdditionalDataNodeName"); }
		}

		public override object NodeIcon
		{
			get { return ResourceLoaderGra.GetGraphics(this.IconName); }
		}

		public override string IconName
		{
			get { return "Additional"; }
		}

		public override string FullPath
		{
			get { return String.Format("{0}\\{1}", this.ParentMachine.FullPath, this.NodeName); }
		}

		public MachineNode ParentMachine
		{
			get { return m_ParentMachine; }
		}

		public OutRoutePointsNode OrtPoints
		{
			get { return m_ParentMachine.ORTPoints; }
		}

		public LongSignalPointsNode LongSignalPoints
		{
			get { return m_ParentMachine.LongSignalPoints; }
		}

		public DeviceAPFPointsNode DeviceAPFPoints
		{
			get { return m_ParentMachine.DeviceAPFPoints; }
		}

		public BumpTestPointsNode BumpTestPoints
		{
			get { return m_ParentMachine.BumpTestPoints; }
		}


		internal static AdditionalDataNode NodeFactory(FactoryStruct fstruct, AdditionalDataNode.NodeFactoryArgs args)
		{
			return new AdditionalDataNode(fstruct, args);
		}
	}



	/// <summary>
	/// Tree node for one measuring point. It wraps the dispatcher's point data object and its model
	/// point, and keeps per-machine overrides of the bearing and gearing data taken from the
	/// element.
	/// </summary>
	public class PointNode : StructNode
	{
		private readonly MachineModelElementNode m_ParentMachineElement;
		private readonly MachineModelNode m_ParentMachineModelNode;
		private Zenledor.VDEFacade.PointDOBase m_PointDOBase;
		private Guid m_DOIdentifier;
		private ModelPointNode m_ModelPoint;
		/// <summary>
		/// Channel map shared with the owning container, keyed by channel identifier; this node
		/// adds and removes its model point's channels in it.
		/// </summary>
		private readonly Dictionary<Guid, ChannelNode> m_ChannelsArray;
		public class NodeFactoryArgs
		{
			public Dictionary<Guid, ChannelNode> ChannelsArray;

			public Guid ParentGuid;
			public ElementModelNode ParentModel;
			public PointDOBase PointDO;
			public ChannelTypes MainChannelType;
			public MachineModelElementNode ParentMachineElement;
			public MachineModelNode ParentMachineModelNode;
			public MachineNode ParentMachine;
			public bool OutOfRoute;
			public bool LongSignal;
			public bool DeviceAPF;
			public bool BumpTest;
			public bool HaveDeviceAPFData;

			public SlideBearingDO ElementPointSlideBearing;
			public List<RollingBearingDO> ElementPointRollingBearings;
			public List<GearingDO> ElementPointGearings;

			public SlideBearingDO MachinePointSlideBearing;
			public List<RollingBearingDO> MachinePointRollingBearings;
			public List<GearingDO> MachinePointGearings;

			public TachoChannelNode SlideBearingLinkedTachoChannel;
		}

		private readonly ElementModelNode m_ParentModel;
		protected VDEStructureConfigController m_Controller;
		private readonly ChannelTypes m_MainChannelType;

		private readonly SlideBearingDO m_ElementPointSlideBearing;
		private readonly List<RollingBearingDO> m_ElementPointRollingBearings;
		private readonly List<GearingDO> m_ElementPointGearings;

		private SlideBearingDO m_MachinePointSlideBearing;
		private List<RollingBearingDO> m_MachinePointRollingBearings;
		private List<GearingDO> m_MachinePointGearings;

		private readonly TachoChannelNode m_SlideBearingLinkedTachoChannel;

		/// <summary>
		/// Frequency and Parameter points map to fixed icons, and Vector points use the two-channel
		/// icon when the channels form an orbit. Any other type gives an empty name.
		/// </summary>
		private String GetIconName()
		{
			switch (m_MainChannelType)
			{
				case ChannelTypes.Frequency:
					return "PointFreq";
				case ChannelTypes.Parameter:
					return "PointParam";
				case ChannelTypes.Vector:
				{
					if (!ModelPoint.Channels.HasOrbit)
						return "1ChannelPointWave";
                    
					return "2ChannelPointWave";
				}
			}

			return "";
		}

		/// <summary>
		/// Checks run in a fixed order, so a point with several flags set gets the first matching
		/// class: OutOfRoute, then LongSignal, then DeviceAPF, then BumpTest.
		/// </summary>
		internal static PointNode NodeFactory(FactoryStruct fstruct, PointNode.NodeFactoryArgs args)
		{
			if (fstruct.CMode == ClientMode.AnalyseMode && args.OutOfRoute)
				return new OutRoutePointNode(fstruct, args);

			if (fstruct.CMode == ClientMode.AnalyseMode && args.LongSignal)
				return new LongSignalPointNode(fstruct, args);

			if (fstruct.CMode == ClientMode.AnalyseMode && args.DeviceAPF)
				return new DeviceAPFPointNode(fstruct, args);

			if (fstruct.CMode == ClientMode.AnalyseMode && args.BumpTest)
				return new BumpTestPointNode(fstruct, args);

			return new PointNode(fstruct, args);
		}
		protected String m_PointCode = "";
		internal PointNode(FactoryStruct fstruct, PointNode.NodeFactoryArgs args)
			: base(fstruct)
		{
			m_ChannelsArray = args.ChannelsArray;
			m_ParentMachineElement = args.ParentMachineElement;
			m_ParentMachineModelNode = args.ParentMachineModelNode;
			m_Controller = fstruct.Controller;
			m_ParentModel = args.ParentModel;
			m_MainChannelType = args.MainChannelType;

			m_MachinePointSlideBearing = args.MachinePointSlideBearing;
			m_MachinePointRollingBearings = args.MachinePointRollingBearings;
			m_MachinePointGearings = args.MachinePointGearings;

			m_ElementPointSlideBearing = args.ElementPointSlideBearing;
			m_ElementPointRollingBearings = args.ElementPointRollingBearings;
			m_ElementPointGearings = args.ElementPointGearings;

			m_SlideBearingLinkedTachoChannel = args.SlideBearingLinkedTachoChannel;
			// Получаем данные о точке
			if (m_FStruct.CurrentNodeDispatcher is MachineModelDispatcher)
			{
				MachineModelDispatcher d = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
				m_PointDOBase = d.SetPoint(m_MainChannelType, args.PointDO.DOIdentifier, args.PointDO);

			}
			else if (m_FStruct.CurrentNodeDispatcher is MachinePointsDispatcher)
			{
				MachinePointsDispatcher d = m_FStruct.CurrentNodeDispatcher as MachinePointsDispatcher;
				m_PointDOBase = d.SetPoint(m_MainChannelType, args.PointDO.DOIdentifier, args.PointDO);
			}

			m_DOIdentifier = m_PointDOBase.DOIdentifier;
			// Only a full PointDO builds its model point right away. A PointDOWeak is resolved
			// later, on first access to ModelPoint.
			if (m_PointDOBase is PointDO)
			{
				PointDO tmp = m_PointDOBase as PointDO;
				ModelPointNode.NodeFactoryArgs _nfa = new ModelPointNode.NodeFactoryArgs();
				_nfa.PointDO = tmp.ModelPoint;
				m_ModelPoint = ModelPointNode.NodeFactory(m_FStruct, _nfa);
				m_ModelPoint.AttachToParentPoint(this);

				// Channels already in the shared map by identifier are kept, so a second point
				// referencing the same channel adds nothing.
				foreach (KeyValuePair<Guid, ChannelNode> item in m_ModelPoint.Channels)
				{
					if (!m_ChannelsArray.ContainsKey(item.Value.ChProperties.Identifier))
						m_ChannelsArray.Add(item.Value.ChProperties.Identifier, item.Value);
				}
			}

			// Runs last because the code needs the model point and its channels set up above.
			this.MakePointCode();
		}

		public bool IsDeleted
		{
			get
			{
                // Each accessor calls LoadData before touching m_PointDOBase, because
                // NodeDataUnloaded sets that reference to null.
                this.LoadData();
				return m_PointDOBase.IsToDelete;
			}
			set
			{
                this.LoadData();
				m_PointDOBase.IsToDelete = value;
			}
		}

		public override bool IsChanged
		{
			get
			{
                this.LoadData();
				return m_PointDOBase.IsGlobalChanged;
			}
		}

		public ChannelTypes ChannelType
		{
			get { return m_MainChannelType; }
		}

		public ModelPointNode ModelPoint
		{
			get
			{
				this.LoadData();

				// A weak point looks up its model point in the parent model by the referenced id
				// and attaches it on the first access only. On that access it adds the parent
				// model's point channels to the shared map.
				if (m_PointDOBase is PointDOWeak && m_ModelPoint == null)
				{
					PointDOWeak tmp = m_PointDOBase as PointDOWeak;
					m_ModelPoint = m_ParentModel.Points[tmp.ModelPoint];
                    m_ModelPoint.AttachToParentPoint(this);


					foreach (KeyValuePair<Guid, ModelPointNode> item in m_ParentModel.Points)
					{
						foreach (KeyValuePair<Guid, ChannelNode> kvp in item.Value.Channels)
						{
							if (m_ChannelsArray.ContainsKey(kvp.Value.ChProperties.Identifier))
								break;
							m_ChannelsArray.Add(kvp.Value.ChProperties.Identifier, kvp.Value);
						}
					}
				}

				return m_ModelPoint;
			}
		}

		public MachinePoint Properties
		{
			get
			{
                this.LoadData();
                // Returns a clone, so changing the returned object does not change the point until
                // it is assigned back through the setter.
                return m_PointDOBase.Properties.Clone() as MachinePoint;
			}

			set
			{
                this.LoadData();
				m_PointDOBase.Properties = value;
			}
		}

		public override Guid Identifier
		{
			// Each read goes through Properties and therefore makes a fresh clone.
			get { return Properties.Identifier; }
		}

		public override StructNode ParentNode
		{
			get
			{
				// Frequency and Parameter points sit under the machine model, Vector points under
				// a machine element; any other channel type throws.
				switch (m_MainChannelType)
				{
					case ChannelTypes.Frequency:
					case ChannelTypes.Parameter:
						return m_ParentMachineModelNode;
					case ChannelTypes.Vector:
						return m_ParentMachineElement;
				    default:
				        throw new NotImplementedException();
				}
			}
		}


		public override string NodeName
		{
			get { return ModelPoint.MPointProperties.Name; }
		}

		public override object NodeIcon
		{
			get
			{
				LoadData();
				return ResourceLoaderGra.GetGraphics(GetIconName());
			}
		}

		public override string IconName
		{
			get { return GetIconName(); }
		}

		public override string FullPath
		{
			get
			{
				String path = "";
				// Element points take their path from the element's parent element, and model
				// points take it from the machine. The path is empty when that ancestor is null.
				if (m_ParentMachineElement != null)
				{
					if (m_ParentMachineElement.ParentMachineElement != null)
						path = String.Format("{0}\\{1}", m_ParentMachineElement.ParentMachineElement.FullPath, this.NodeName);
				}
				else
				{
					if (m_ParentMachineModelNode.ParentMachine != null)
						path = String.Format("{0}\\{1}", m_ParentMachineModelNode.ParentMachine.FullPath, this.NodeName);
				}
				return path;
			}
		}


		public override string GetNodeName(NamesPointsShowModes smName)
		{
			return CommonRoutines.MakePointNotation(NodeName, ModelPoint.MPointProperties.Suffix, smName);
		}


		public MachineModelElementNode ParentMachineElement
		{
			get { return m_ParentMachineElement; }
		}

		public MachineModelNode ParentMachineModelNode
		{
			get { return m_ParentMachineModelNode; }
		}

		public virtual MachineNode ParentMachine
		{
			get { return ParentMachineModelNode.ParentMachine; }
		}

		public SlideBearingDO ElementPointSlideBearing
		{
			get { return m_ElementPointSlideBearing; }
		}

		public List<RollingBearingDO> ElementPointRollingBearings
		{
			get { return m_ElementPointRollingBearings; }
		}

		public List<GearingDO> ElementPointGearings
		{
			get { return m_ElementPointGearings; }
		}


		public SlideBearingDO MachinePointSlideBearing
		{
			get { return m_MachinePointSlideBearing; }
		}

		public List<RollingBearingDO> MachinePointRollingBearings
		{
			get { return m_MachinePointRollingBearings; }
		}

		public List<GearingDO> MachinePointGearings
		{
			get { return m_MachinePointGearings; }
		}


		public PointExistingAdditionalDataTypes ExistingAdditionalData
		{
			get
			{
				this.LoadData();
				// Asks the controller which additional data exist for this point, using the parent
				// machine's id and the point's own id.
				return m_Controller.GetPointExistingAdditionalData(m_ParentMachineModelNode.ParentMachine.Identifier,
					m_PointDOBase.Properties.Identifier);
			}
		}


		public TachoChannelNode SlideBearingLinkedTachoChannel
		{
			get { return m_SlideBearingLinkedTachoChannel; }
		}

		public virtual String PointCode
		{
			get { return m_PointCode; }
		}

		/// <summary>
		/// Stores machine-level slide bearing data only when they differ from the element's. It
		/// returns early when the element has no slide bearing or the machine node has no parent
		/// machine.
		/// </summary>
		public void SetBearingProperties(SlideBearingProperties slideBearingProps)
		{
			if (m_ElementPointSlideBearing == null)
				return;

			if (m_ParentMachineModelNode.ParentMachine == null)
				return;

			SlideBearingProperties srcprops = m_ElementPointSlideBearing.Properties;

			// Clearance and both transducer reference values are compared with AccuracyEquals, and
			// the shaft-distance flag is compared exactly; any mismatch counts as a change.
			bool haveParameterChanges = !slideBearingProps.Clearance.AccuracyEquals(srcprops.Clearance) ||
										!slideBearingProps.TrnsRefValue1.AccuracyEquals(srcprops.TrnsRefValue1) ||
										!slideBearingProps.TrnsRefValue2.AccuracyEquals(srcprops.TrnsRefValue2) ||
										slideBearingProps.TheNearerShaftTheGreaterTrnsValue !=
											srcprops.TheNearerShaftTheGreaterTrnsValue;

			Guid machineId = m_ParentMachineModelNode.ParentMachine.Identifier;
			Guid elementId = m_ParentMachineElement.Identifier;
			Guid pointId = m_ModelPoint.Identifier;

			// The controller gets the new properties on a change and null otherwise.
			m_Controller.SetMachineSlideBearings(machineId, elementId, pointId, haveParameterChanges ? slideBearingProps : null);
			

			if (!haveParameterChanges)
			{
				m_MachinePointSlideBearing = null;
				return;
			}

			// A machine-level slide bearing object is created on the first change and reused on
			// later ones.
			if (m_MachinePointSlideBearing == null)
				m_MachinePointSlideBearing = new SlideBearingDO();

			m_MachinePointSlideBearing.Properties = slideBearingProps;
		}


		/// <summary>
		/// Lists are equal when counts match and each source bearing has a target bearing with the
		/// same name, manufacturer and Source; other properties are not compared.
		/// </summary>
		private bool IsEqualBearings(List<RollingBearingDO> rbSrcBearings, List<RollingBearingDO> rbDstBearings)
		{
			bool result = true;


			if (rbSrcBearings.Count != rbDstBearings.Count)
				result = false;
			else
			{
				bool isFind;
				foreach (RollingBearingDO item in rbSrcBearings)
				{
					isFind = false;
					foreach (RollingBearingDO inner_item in rbDstBearings)
					{
						if (item.Properties.Name == inner_item.Properties.Name &&
							item.Properties.BearingManufacturer == inner_item.Properties.BearingManufacturer &&
							item.Source == inner_item.Source)
						{
							isFind = true;
							break;
						}
					}
					if (!isFind)
					{
						result = false;
						break;
					}
				}
			}
			return result;

		}

		/// <summary>
		/// Same pattern as SetBearingProperties: an equal list sends null to the controller and
		/// clears the machine-level list, while a different list is sent and kept.
		/// </summary>
		public void SetRollingBearingProperties(List<RollingBearingDO> rollingBearings)
		{
			if (m_ElementPointRollingBearings == null)
				return;

			if (m_ParentMachineModelNode.ParentMachine == null)
				return;

			Guid machineId = m_ParentMachineModelNode.ParentMachine.Identifier;
			Guid elementId = m_ParentMachineElement.Identifier;
			Guid pointId = m_ModelPoint.Identifier;

			bool changeExistingBearingData = true;
			if (IsEqualBearings(rollingBearings, m_ElementPointRollingBearings))
			{
				changeExistingBearingData = false;
				m_Controller.SetMachineRollingBearings(machineId, elementId, pointId, null);
			}
			else
			{
				m_Controller.SetMachineRollingBearings(machineId, elementId, pointId, rollingBearings);
			}

			if (!changeExistingBearingData)
			{
				m_MachinePointRollingBearings = null;
				return;
			}


			m_MachinePointRollingBearings = rollingBearings;
		}

		/// <summary>
		/// Returns without any call when the element has no gearings or the machine node has no
		/// parent machine.
		/// </summary>
		public void SetGearingProperties(List<GearingDO> gearings)
		{
			if (m_ElementPointGearings == null)
				return;

			if (m_ParentMachineModelNode.ParentMachine == null)
				return;

			Guid machineId = m_ParentMachineModelNode.ParentMachine.Identifier;
			Guid elementId = m_ParentMachineElement.Identifier;
			Guid pointId = m_ModelPoint.Identifier;

			bool changeExistingBearingData = false;

			m_Controller.SetMachineGearings(machineId, elementId, pointId, gearings);

			if (!changeExistingBearingData)
			{
				m_MachinePointGearings = null;
				return;
			}


			m_MachinePointGearings = gearings;
		}


		/// <summary>
		/// Writes the number straight into the data object's properties, not into the clone that
		/// Properties returns.
		/// </summary>
		internal void SetNum(int number)
		{
			this.LoadData();
			m_PointDOBase.Properties.Number = number;
		}

		/// <summary>
		/// Re-registers the new data object with the dispatcher, which must be a
		/// MachineModelDispatcher here.
		/// </summary>
		internal override void Reinitialize(Guid ParentDOIdentifier, object dataObject)
		{
			PointDO pDO = dataObject as PointDO;
			MachineModelDispatcher d = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
			m_PointDOBase = d.SetPoint(m_MainChannelType, pDO.DOIdentifier, pDO);
			m_DOIdentifier = m_PointDOBase.DOIdentifier;

			// Old channels must be removed from the shared map before the model point is
			// reinitialized, because afterwards Channels lists only the new ones.
			foreach (KeyValuePair<Guid, ChannelNode> item in m_ModelPoint.Channels)
			{
				m_ChannelsArray.Remove(item.Value.ChProperties.Identifier);
			}

			m_ModelPoint.Reinitialize(Guid.Empty, (m_PointDOBase as PointDO).ModelPoint);

			foreach (KeyValuePair<Guid, ChannelNode> item in m_ModelPoint.Channels)
			{
				if (!m_ChannelsArray.ContainsKey(item.Value.ChProperties.Identifier))
					m_ChannelsArray.Add(item.Value.ChProperties.Identifier, item.Value);
			}

			MakePointCode();
		}


		/// <summary>
		/// The code is built from the number, the channel direction symbols joined by hyphens, and
		/// the suffix. For example, number 3 with direction symbols X and Y and suffix S gives "3
		/// X-Y S".
		/// </summary>
		internal virtual void MakePointCode()
		{
			// Uses the attached point's Number when the model point has a parent point, and the
			// model's PointOrderNumber otherwise.
			int pointNumber = ModelPoint.ParentPoint != null ? ModelPoint.ParentPoint.Properties.Number : ModelPoint.MPointProperties.PointOrderNumber;
			String channelNumber = "";

			RefTableDirection e;
			foreach (KeyValuePair<Guid, ChannelNode> item in ModelPoint.Channels)
			{
				e = m_FStruct.Controller.RefTbl.DirectionTypes.GetDirection(item.Value.ChProperties.Direction);

				if (!String.IsNullOrEmpty(channelNumber))
					channelNumber += "-";
				channelNumber += e.NameSymbol;
			}

			m_PointCode = String.Format("{0} {1} {2}", pointNumber, channelNumber, this.ModelPoint.MPointProperties.Suffix);
		}

		/// <summary>
		/// After a reload the data object is fetched again by channel type and id, and the node
		/// disposes itself when the dispatcher no longer has it.
		/// </summary>
		internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
		{
			MachineModelDispatcher d = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
			m_PointDOBase = d.GetPoint(m_MainChannelType, m_DOIdentifier);

			if (m_PointDOBase == null)
			{
				Dispose();
			}
		}

		internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
		{
			m_PointDOBase = null;
		}

		/// <summary>
		/// The model point is disposed together with this node.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			if (m_ModelPoint != null)
				m_ModelPoint.Dispose();
		}
	}




	//=============================================================================
	public class OutRoutePointNode : PointNode
	{
		/// <summary>
		/// Parent machine taken from the factory arguments, so this point hangs directly under the
		/// machine and its path is empty without one.
		/// </summary>
		private readonly MachineNode m_ParentMachine;
		internal OutRoutePointNode(FactoryStruct fstruct, PointNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
			m_ParentMachine = args.ParentMachine;
		}

		public override MachineNode ParentMachine
		{
			get { return m_ParentMachine; }
		}

		public override StructNode ParentNode
		{
			get { return m_ParentMachine; }
		}

		public override string FullPath
		{
			get
			{
				String path = "";
				if (m_ParentMachine != null)
				{
					path = String.Format("{0}\\{1}", m_ParentMachine.FullPath, this.NodeName);
				}
				return path;
			}
		}


		/// <summary>
		/// Returns the signal type of the first channel in the model point, or Undef when the point
		/// has no channels.
		/// </summary>
		public SignalTypes SignalType
		{
			get
			{
				foreach (KeyValuePair<Guid, ChannelNode> item in this.ModelPoint.Channels)
				{
					return item.Value.Signal.SignalType;
				}

				return SignalTypes.Undef;
			}
		}
	}

	//=============================================================================
	public class BumpTestPointNode : PointNode
	{
		/// <summary>
		/// Bump-test point placed directly under the machine, with its parent and path resolved
		/// from the machine passed to the factory.
		/// </summary>
		private readonly MachineNode m_ParentMachine;
		internal BumpTestPointNode(FactoryStruct fstruct, PointNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
			m_ParentMachine = args.ParentMachine;
		}

		public override MachineNode ParentMachine
		{
			get { return m_ParentMachine; }
		}

		public override StructNode ParentNode
		{
			get { return m_ParentMachine; }
		}

		public override string FullPath
		{
			get
			{
				String path = "";
				if (m_ParentMachine != null)
				{
					path = String.Format("{0}\\{1}", m_ParentMachine.FullPath, this.NodeName);
				}
				return path;
			}
		}
	}

	//=============================================================================
	public class LongSignalPointNode : PointNode
	{
		/// <summary>
		/// Long-signal point placed directly under the machine, with its parent and path resolved
		/// from the machine passed to the factory.
		/// </summary>
		private readonly MachineNode m_ParentMachine;
		internal LongSignalPointNode(FactoryStruct fstruct, PointNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
			m_ParentMachine = args.ParentMachine;
		}

		public override MachineNode ParentMachine
		{
			get { return m_ParentMachine; }
		}

		public override StructNode ParentNode
		{
			get { return m_ParentMachine; }
		}

		public override string FullPath
		{
			get
			{
				String path = "";
				if (m_ParentMachine != null)
				{
					path = String.Format("{0}\\{1}", m_ParentMachine.FullPath, this.NodeName);
				}
				return path;
			}
		}
	}

	//=============================================================================
	public class DeviceAPFPointNode : PointNode
	{
		/// <summary>
		/// Device APF point placed directly under the machine, with its parent and path resolved
		/// from the machine passed to the factory.
		/// </summary>
		private readonly MachineNode m_ParentMachine;
		internal DeviceAPFPointNode(FactoryStruct fstruct, PointNode.NodeFactoryArgs args)
			: base(fstruct, args)
		{
			m_ParentMachine = args.ParentMachine;
		}

		public override MachineNode ParentMachine
		{
			get { return m_ParentMachine; }
		}

		public override StructNode ParentNode
		{
			get { return m_ParentMachine; }
		}

		public override string FullPath
		{
			get
			{
				String path = "";
				if (m_ParentMachine != null)
				{
					path = String.Format("{0}\\{1}", m_ParentMachine.FullPath, this.NodeName);
				}
				return path;
			}
		}
	}
}
