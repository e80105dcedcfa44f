namespace Zenledor.VDEHModel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using Zenledor.DomainObjects;
    using Zenledor.VDEConnectivity;

	/// <summary>
	/// Workshop route node.
	/// </summary>
	public class RoutesNode : StructNode, ICollection
	{
		#region Fields
        /// <summary>
        /// Node array.
        /// </summary>
		protected Dictionary<Guid, RouteNode> m_NodesArray = new Dictionary<Guid, RouteNode>();
		protected Dictionary<Guid, RouteDO> m_DOArray = new Dictionary<Guid, RouteDO>();
		protected List<RouteNode> m_OrderedNodesArray = new List<RouteNode>();
        protected WorkShopNode m_ParentWorkShop;
		#endregion

		#region Initialization
        /// <summary>
        /// Refresh Nodes.
        /// </summary>
        /// <param name="routeDOs">Route DO`s.</param> 
		protected void RefreshNodes(RouteDO[] routeDOs)
		{
			m_NodesArray.Clear();
			m_DOArray.Clear();
			m_OrderedNodesArray.Clear();

			SortedList<int, RouteNode> sorted = new SortedList<int, RouteNode>();

            RouteNode.NodeFactoryArgs args = new RouteNode.NodeFactoryArgs();
            args.ParentWorkShop = m_ParentWorkShop;
			for (int i = 0; i < routeDOs.Length; i++)
			{
                args.RouteDO = routeDOs[i];
				RouteNode rn = RouteNode.NodeFactory(m_FStruct, args);
				// Nodes are keyed by LocalGuid, not by any identifier stored on the route.
				m_NodesArray.Add(rn.LocalGuid, rn);
				m_DOArray.Add(rn.LocalGuid, routeDOs[i]);
				// The order number is 1-based and used as a unique sort key. Duplicate order
				// numbers make SortedList throw, and gaps leave no hole in the ordered list.
				sorted.Add(rn.RProperties.OrderNumer - 1, rn);
			}

			foreach (KeyValuePair<int, RouteNode> pair in sorted)
			{
				m_OrderedNodesArray.Add(pair.Value);
			}
		}

        /// <summary>
        /// Factory method.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
		/// <param name="args">Factory method arguments.</param>
		/// <returns>Routes node.</returns>
		public static RoutesNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
		{
			switch(fstruct.CMode)
			{
				case ClientMode.EditingMode:
					return new EditRoutesNode(fstruct, args);

				case ClientMode.AnalyseMode:
					return new RoutesNode(fstruct, args);

				case ClientMode.RTMode:
					return new RoutesNode(fstruct, args);

				default:
					return null;
			}
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fstruct">Factory struct.</param>
		/// <param name="args">Factory method arguments.</param>
		public RoutesNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
		{
			m_ParentWorkShop = args.ParentWorkshop;

			RefreshNodes(args.RouteDOs);
		}
		#endregion

		#region Properties
        /// <summary>
        /// Route node by identifier.
        /// </summary>
		/// <param name="identifier">Route node identifier.</param>
		/// <returns>Route node if found, else null.</returns>
		public RouteNode this[Guid identifier]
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
        /// Route node by order number.
        /// </summary>
		/// <param name="orderNumber">Route node order number.</param>
		/// <returns>Route node if found, else null.</returns>
		public RouteNode this[int orderNumber]
		{
			get
			{
				// Order numbers are 1-based; 0 or a value above Count throws
				// ArgumentOutOfRangeException.
				return m_OrderedNodesArray[orderNumber - 1];
			}
		}
		#endregion

		#region Route commands
		/// <summary>
		/// Add new route into routes node.
		/// </summary>
		/// <param name="route">Route.</param>
		/// <returns>New route node, or null if route not created.</returns>
		public virtual RouteNode AddRoute(Route route)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Delete route from routes node.
		/// </summary>
		/// <param name="routeID">Route ID.</param>
		public virtual void DeleteRoute(Guid routeID)
		{
            throw new NotSupportedException();
		}

		/// <summary>
		/// UCommit routes node and all childs.
		/// </summary>
		public virtual void Commit()
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Edit route commands
        /// <summary>
        /// UCommit routes node and all childs.
        /// </summary>
		/// <param name="dstMachineModel">Machine model node.</param>
		public virtual void CommitAs(MachineModelNode dstMachineModel)
		{
            throw new NotSupportedException();
		}

        /// <summary>
        /// UCommit routes node and all childs.
        /// </summary>
		public virtual void UnCommit()
		{
			// In the base node, UnCommit does nothing.
			return;
		}
		#endregion

		#region ICollection members
        /// <summary>
		/// Check whether a route name is already used.
		/// </summary>
		/// <param name="Name">Name of new route.</param>
		/// <param name="Id">Route id. If this paramer is empty - it is new route.
		/// If this parameter is not empty - it is current editing route id.</param>
		/// <returns>TRUE if Name is already used by another route.</returns>
		public virtual bool ContainsRouteName(string Name, Guid Id)
		{
			if (string.IsNullOrEmpty(Name))
			{
				// A null or empty name throws instead of returning false.
				throw new ArgumentNullException("RoutesNode: Name is empty");
			}

			// An empty Id means a new route, so every existing route counts as a clash. Otherwise
			// the route with that key is skipped. Names are compared by ordinal, case-sensitive
			// equality.
			if (Id.Equals(Guid.Empty))
			{
				//Проверяемое имя - это имя нового маршрута.
				return m_OrderedNodesArray.Exists(delegate(RouteNode x) { return x.RProperties.Name.Equals(Name); });
			}
			else
			{
				//Проверяемое имя - это имя редактируемого маршрута.
				foreach (KeyValuePair<Guid, RouteNode> pair in m_NodesArray)
				{
					if (!pair.Key.Equals(Id) && pair.Value.RProperties.Name.Equals(Name))
					{
						return true;
					}
				}

				return false;
			}
		}

        /// <summary>
        /// Number of routes.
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
        /// Get all routes enumerator.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return (IDictionaryEnumerator)m_NodesArray.GetEnumerator();
        }

        #region Internal class
        /// <summary>
        /// Node factory arguments.
        /// </summary>
		public class NodeFactoryArgs
		{
            public RouteDO[] RouteDOs;
			public WorkShopNode ParentWorkshop;
		}
        #endregion
	}
}
