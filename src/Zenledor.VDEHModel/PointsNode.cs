/*
 * Holds a set of PointNode children and lets callers look them up by identifier or by point
 * number. NodeFactory picks the concrete class from the client mode, the current structure and the
 * flags in NodeFactoryArgs. The constructor creates one PointNode per data object in args.PointsDO
 * and attaches bearing, gearing and linked tacho channel data to weak points. It also fills three
 * maps and the smallest point number, which derived classes must keep consistent when they delete
 * or commit. In the base class, adding, deleting and committing throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	// PointsNode class
	public class PointsNode : StructNode, ICollection
	{
		// constructor factory of derived objects
		internal static PointsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
		{
			switch (fstruct.CMode)
			{
				case ClientMode.EditingMode:
					// Only the machine models structure with a main channel other than
					// ETransImpulse gets the editable EditPointsNode; every other editing case
					// gets the base class.
					if (fstruct.CurStructure == CurrentStructure.MachineModelsStructure && args.MainChannelType != ChannelTypes.ETransImpulse)
						return new EditPointsNode(fstruct, args);
					else
						return new PointsNode(fstruct, args);
				case ClientMode.AnalyseMode:
					// The flags are tested in this order and the first true one wins, e.g.
					// LongSignal and DeviceAPF both set give a LongSignalPointsNode.
					if (args.OutOfRoute)
						return new OutRoutePointsNode(fstruct, args);
					else if (args.LongSignal)
						return new LongSignalPointsNode(fstruct, args);
					else if (args.DeviceAPF)
						return new DeviceAPFPointsNode(fstruct, args);
					else if (args.BumpTest)
						return new BumpTestPointsNode(fstruct, args);
					else
						return new PointsNode(fstruct, args);
				case ClientMode.RTMode:
					return new PointsNode(fstruct, args);
				default:
					// Any other mode produces null rather than a node.
					return null;
			}
		}

		/// <summary>
		/// Handed by reference to every PointNode as ChannelsArray, so they and this node use one
		/// channel map, which derived DeletePoint methods prune.
		/// </summary>
		protected Dictionary<Guid, ChannelNode> m_ChannelsArray = new Dictionary<Guid, ChannelNode>();
		protected Dictionary<Guid, PointNode> m_NodesArray = new Dictionary<Guid, PointNode>();
		/// <summary>
		/// Both number maps hold the same nodes keyed by point number; the sorted one gives
		/// PointNodes in ascending order, the plain one serves the int indexer.
		/// </summary>
		protected Dictionary<int, PointNode> m_NodesArrayByNumbers = new Dictionary<int, PointNode>();
		protected SortedDictionary<int, PointNode> m_SortedByNumberNodesArray = new SortedDictionary<int, PointNode>();
		/// <summary>
		/// -1 means no point; otherwise it is the smallest point number present.
		/// </summary>
		protected int m_FirstPointNumber = -1;
		protected MachineModelElementNode m_ParentMachineElement;
		protected MachineModelNode m_ParentMachineModelNode;
		protected ChannelTypes m_MainChannelType;
		protected VDEStructureConfigController m_Controller;
		protected Guid m_ParentGuid;
		protected ElementModelNode m_ParentModel;

		//constructor
		internal PointsNode(FactoryStruct fstruct, NodeFactoryArgs args)
			: base(fstruct)
		{
			m_ParentMachineElement = args.ParentMachineElement;
			m_ParentMachineModelNode = args.ParentMachineModelNode;
			m_MainChannelType = args.MainChannelType;
			m_ParentModel = args.ParentModel;
			m_Controller = fstruct.Controller;
			m_ParentGuid = args.ParentGuid;
			PointNode.NodeFactoryArgs pargs = new PointNode.NodeFactoryArgs();
			pargs.MainChannelType = args.MainChannelType;
			pargs.ParentGuid = args.ParentGuid;
			pargs.ParentModel = args.ParentModel;
			pargs.ChannelsArray = this.m_ChannelsArray;
			pargs.ParentMachineElement = m_ParentMachineElement;
			pargs.ParentMachineModelNode = m_ParentMachineModelNode;
			pargs.OutOfRoute = args.OutOfRoute;
			pargs.ParentMachine = args.ParentMachine;
			pargs.LongSignal = args.LongSignal;
			pargs.DeviceAPF = args.DeviceAPF;
			pargs.BumpTest = args.BumpTest;
			// args.PointsDO must not be null; an empty array gives a node with no points and
			// FirstPointNumber -1.
			PointDOBase[] plDO = args.PointsDO;
			for (int i = 0; i < plDO.Length; i++)
			{
				pargs.PointDO = plDO[i];
				// pargs is reused for every point, so each per-point field is cleared here;
				// otherwise bearing data from one point would carry over to the next.
				pargs.MachinePointSlideBearing = null;
				pargs.MachinePointRollingBearings = null;
				pargs.MachinePointGearings = null;
				pargs.ElementPointSlideBearing = null;
				pargs.ElementPointRollingBearings = null;
				pargs.ElementPointGearings = null;
				pargs.SlideBearingLinkedTachoChannel = null;
				// Bearing and gearing lookups apply only to PointDOWeak items, keyed by their
				// ModelPoint; each of the three dictionaries may be null.
				PointDOWeak plDOWeak = plDO[i] as PointDOWeak;
				if (plDOWeak != null)
				{
					if (args.PointsSlideBearing != null && args.PointsSlideBearing.ContainsKey(plDOWeak.ModelPoint))
					{
						// The pair's Key fills the machine point field and its Value the element
						// point field.
						pargs.MachinePointSlideBearing = args.PointsSlideBearing[plDOWeak.ModelPoint].Key;
						pargs.ElementPointSlideBearing = args.PointsSlideBearing[plDOWeak.ModelPoint].Value;
						if (args.LinkedRotations != null)
						{
							// The rotation is looked up by the element bearing's RotationNumber.
							LinkedRotationNode rot = args.LinkedRotations[pargs.ElementPointSlideBearing.RotationNumber];
							// The tacho channel is reset per point, so a point without a
							// linked rotation has no tacho channel.
							if( rot != null )
								pargs.SlideBearingLinkedTachoChannel = rot.LinkedChannel;
						}
					}
					if (args.PointsRollingBearing != null && args.PointsRollingBearing.ContainsKey(plDOWeak.ModelPoint))
					{
						pargs.MachinePointRollingBearings = args.PointsRollingBearing[plDOWeak.ModelPoint].Key;
						pargs.ElementPointRollingBearings = args.PointsRollingBearing[plDOWeak.ModelPoint].Value;
					}
					if (args.PointsGearing != null && args.PointsGearing.ContainsKey(plDOWeak.ModelPoint))
					{
						pargs.MachinePointGearings = args.PointsGearing[plDOWeak.ModelPoint].Key;
						pargs.ElementPointGearings = args.PointsGearing[plDOWeak.ModelPoint].Value;
					}
				}
				PointNode newNode =  PointNode.NodeFactory(m_FStruct, pargs);
				// Add throws on a repeated identifier, and the number maps on a repeated point
				// number, so both must be unique across PointsDO.
				m_NodesArray.Add(plDO[i].Properties.Identifier, newNode);
				if (m_FirstPointNumber == -1 || m_FirstPointNumber > newNode.Properties.Number)
					m_FirstPointNumber = newNode.Properties.Number;
				m_NodesArrayByNumbers.Add(newNode.Properties.Number, newNode);
				m_SortedByNumberNodesArray.Add(newNode.Properties.Number, newNode);
			}
		}


		#region public methods and properties

		// indexer operator to get point node by guid
		public PointNode this[Guid identifier]
		{
			get
			{
				// A missing id gives null instead of the KeyNotFoundException of the dictionary
				// indexer.
				if (!m_NodesArray.ContainsKey(identifier))
					return null;
				return m_NodesArray[identifier];
			}
		}

		// indexer operator to get point node
		public PointNode this[int pointNumber]
		{
			get
			{
				PointNode pn;
				// TryGetValue leaves pn null for an unknown number, which is then returned.
				m_NodesArrayByNumbers.TryGetValue(pointNumber, out pn);
				return pn;
			}
		}

		// point nodes read-only property
		public IEnumerable<PointNode> PointNodes
		{
			get
			{
				// Exposes the values of the sorted map, ascending by point number.
				return m_SortedByNumberNodesArray.Values;
			}
		}

		// method to add point
		public virtual PointNode AddPoint(MachinePoint pointproperties)
		{
			// The base class does not support edits; EditPointsNode overrides this and the other
			// edit methods, and the analysis point nodes override DeletePoint.
			throw new NotSupportedException();
		}

		// method to delete point
		public virtual void DeletePoint(Guid pointid)
		{
			throw new NotSupportedException();
		}

		// method to commit
		public virtual void Commit()
		{
			throw new NotSupportedException();
		}

		// method to commit as
		public virtual void CommitAs(Guid machineModelId)
		{
			throw new NotSupportedException();
		}

		// first point number
		public int FirstPointNumber { get { return m_FirstPointNumber; } }

		#endregion

		#region Implementation of the ICollection interface.

		public int Count
		{
			get { return this.m_NodesArray.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}
		
		public object SyncRoot
		{
			get { return null; }
		}

		public void CopyTo(Array array, int index)
		{
		}

		public IEnumerator GetEnumerator()
		{
			// Yields KeyValuePair<Guid, PointNode> entries of the id map in dictionary order, not
			// PointNode values sorted by number; PointNodes gives the sorted view.
			return this.m_NodesArray.GetEnumerator();
		}

		#endregion

		// method to dispose node
		public override void Dispose()
		{
			// The base part is disposed first, then each child point node.
			base.Dispose();
			foreach (KeyValuePair<Guid, PointNode> pair in m_NodesArray)
				pair.Value.Dispose();
		}

		#region private classes and methods

		/// <summary>
		/// Input for NodeFactory and the constructor; the constructor copies most fields into a
		/// PointNode.NodeFactoryArgs for each child.
		/// </summary>
		public class NodeFactoryArgs
		{
			public Guid ParentGuid;
			public ElementModelNode ParentModel;
			public PointDOBase[] PointsDO;
			public ChannelTypes MainChannelType;
			public MachineModelElementNode ParentMachineElement;
			public MachineModelNode ParentMachineModelNode;
			// additional params for OutOfRoute points node
			public bool OutOfRoute;
			/// <summary>
			/// The analysis point nodes use it as ParentNode and as the base of FullPath.
			/// </summary>
			public MachineNode ParentMachine;
			// additional params for LongSignal points node
			public bool LongSignal;
			// additional params for DeviceAPF points node
			public bool DeviceAPF;
			// additional params for BumpTest points node
			public bool BumpTest;
			// collections for defined bearings point ids
			public Dictionary<Guid, KeyValuePair<VDEConnectivity.SlideBearingDO, VDEConnectivity.SlideBearingDO>> PointsSlideBearing;
			/// <summary>
			/// Keyed by model point id like the slide bearing map; Key goes to the machine point
			/// field and Value to the element point field of each child.
			/// </summary>
			public Dictionary<Guid, KeyValuePair<List<VDEConnectivity.RollingBearingDO>, List<VDEConnectivity.RollingBearingDO>>> PointsRollingBearing;
			public Dictionary<Guid, KeyValuePair<List<VDEConnectivity.GearingDO>, List<VDEConnectivity.GearingDO>>> PointsGearing;
			/// <summary>
			/// Read by rotation number only for points with slide bearing data; may be null.
			/// </summary>
			public LinkedRotationsNode LinkedRotations;
		}

		#endregion
	} // class
} // namespace
