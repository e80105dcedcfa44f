/*
 * Holds the route points of one route, indexed both by node LocalGuid and by route point number.
 * The factory picks the editing subclass in editing mode and this base class in analysis and
 * real-time modes. The constructor groups the point records by machine, asks the controller for
 * point info once per machine, and builds a RoutePointNode for each record whose point was found.
 * The editing operations are virtual and throw NotImplementedException here, so only
 * EditRoutePointsNode supports them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Class for Route hierarchy level
    /// </summary>
    public class RoutePointsNode : StructNode, ICollection
    {
        protected RouteNode m_ParentRoute;
        protected List<RoutePointDO> m_RoutePointDOs;

        /// <summary>
        /// Returns null for any other client mode.
        /// </summary>
        internal static RoutePointsNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch (fstruct.CMode)
            {
                case ClientMode.EditingMode:
                    return new EditRoutePointsNode(fstruct, args);
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                    return new RoutePointsNode(fstruct, args);
            }
            return null;
        }

        /// <summary>
        /// Keyed by each node's LocalGuid.
        /// </summary>
        protected Dictionary<Guid, RoutePointNode> m_NodesArray = new Dictionary<Guid, RoutePointNode>();
        /// <summary>
        /// Keyed by RoutePointNumber; Dictionary.Add throws if two records share a number.
        /// </summary>
        protected Dictionary<int, RoutePointNode> m_OrderedNodesArray = new Dictionary<int, RoutePointNode>();

        internal class NodeFactoryArgs
        {
            public List<RoutePointDO> RoutePointDOs;
            public RouteNode ParentRoute;
        }

        internal RoutePointsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_ParentRoute = args.ParentRoute;
            m_RoutePointDOs = args.RoutePointDOs;
            RoutePointNode.NodeFactoryArgs rpArgs = new RoutePointNode.NodeFactoryArgs();
            rpArgs.ParentRoute = m_ParentRoute;
            Dictionary<Guid, List<Guid>> allPointDefArray = new Dictionary<Guid, List<Guid>>();
            Dictionary<Guid, List<RoutePointDO>> allRouteDefArray = new Dictionary<Guid, List<RoutePointDO>>();
            // Per machine, the id list gathers each point id plus the synchro point id of every
            // channel, including Guid.Empty for channels without one, so a single controller call
            // covers both.
            foreach (RoutePointDO rPDO in args.RoutePointDOs)
            {
                if (!allPointDefArray.ContainsKey(rPDO.MachineId))
                {
                    allPointDefArray.Add(rPDO.MachineId, new List<Guid>());
                    allRouteDefArray.Add(rPDO.MachineId, new List<RoutePointDO>());
                }
                List<Guid> currList = allPointDefArray[rPDO.MachineId];
                currList.Add(rPDO.PointId);
                allRouteDefArray[rPDO.MachineId].Add(rPDO);
                foreach (RouteChannelDO rCDO in rPDO.Channels)
                {
                    currList.Add(rCDO.SyncPointId);
                }
            }
            foreach (KeyValuePair<Guid, List<Guid>> vals in allPointDefArray)
            {
                List<RoutePointDO> currRPointDOs = allRouteDefArray[vals.Key];
                PointInfoDO[] allPointInfos;
                allPointInfos = m_FStruct.Controller.GetPointInfo(vals.Key, vals.Value.ToArray());
                Dictionary<Guid, PointInfoDO> pInfos = new Dictionary<Guid, PointInfoDO>();
                // For duplicate ids in the answer, the first entry is kept.
                for (int i = 0; i < allPointInfos.Length; i++)
                {
                    if (!pInfos.ContainsKey(allPointInfos[i].PointID))
                        pInfos.Add(allPointInfos[i].PointID, allPointInfos[i]);
                }
                foreach (RoutePointDO rPDO in currRPointDOs)
                {
                    // Records whose point info was not returned are skipped without error, so
                    // Count can be lower than the number of records.
                    if (pInfos.ContainsKey(rPDO.PointId))
                    {
                        rpArgs.RPointDO = rPDO;
                        rpArgs.MachineElementID = pInfos[rPDO.PointId].MachineElementID;
                        // The same map is handed down so channel nodes can locate their synchro
                        // points.
                        rpArgs.Pinfo = pInfos;
                        RoutePointNode newNode = RoutePointNode.NodeFactory(fstruct, rpArgs);
                        m_NodesArray.Add(newNode.LocalGuid, newNode);
                        m_OrderedNodesArray.Add(rPDO.RoutePointNumber, newNode);
                    }
                }
            }
        }

        /// <summary>
        /// Gets route point node by its identifier
        /// </summary>
        public RoutePointNode this[Guid identifier]
        {
            // A missing key returns null instead of throwing.
            get
            {
                if (!m_NodesArray.ContainsKey(identifier))
                    return null;
                return m_NodesArray[identifier];
            }
        }

        /// <summary>
        /// Gets route point node by its order number
        /// </summary>
        public RoutePointNode this[int orderNumber]
        {
            get
            {
                if (!m_OrderedNodesArray.ContainsKey(orderNumber))
                    return null;
                return m_OrderedNodesArray[orderNumber];
            }
        }
        /// <summary>
        /// The base versions of the editing operations throw; EditRoutePointsNode overrides them.
        /// </summary>
        public virtual RoutePointNode[] ConvertPoint(PointNode point)
        {
            throw new NotImplementedException();
        }
        public virtual RoutePointNode AddPoint(PointNode point, Guid channelId)
        {
            throw new NotImplementedException();
        }
        public virtual void Clear()
        {
            throw new NotImplementedException();
        }
        #region ICollection Members

        public int Count
        {
            get { return m_NodesArray.Count; }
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

        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Enumerates the dictionary, so items are boxed KeyValuePair&lt;Guid, RoutePointNode&gt;
        /// entries in dictionary order, not in route point order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)m_NodesArray).GetEnumerator();
        }

        #endregion
    }
}
