/*
 * Editing-mode route point collection. ConvertPoint splits a measurement point's channels into
 * route point records, first by vibration versus other signal types and then by synchronisation.
 * It orders those records and builds nodes for them, but does not store the nodes here. AddPoint
 * builds one route point for a chosen channel and records it in the backing list and in both
 * lookup tables inherited from RoutePointsNode. Clear empties those three collections together.
 * Both builders ask the controller for point info to learn which machine element holds the point
 * before calling the RoutePointNode factory.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    public class EditRoutePointsNode : RoutePointsNode
    {
        internal EditRoutePointsNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct, args) {}
        /// <summary>
        /// Channels are read through a 1-based integer indexer, so loop index i maps to channel i +
        /// 1. Within each signal group, entry 0 collects every synchronized channel, while each
        /// non-synchronized channel gets a route point of its own. Example: if vibro channels 1 and
        /// 2 are synchronized and channel 3 is not, the result is two vibro route points, [1,2] and
        /// [3].
        /// </summary>
        public override RoutePointNode[] ConvertPoint(PointNode point)
        {
            List<RoutePointDO> resultPoints;
            List<RoutePointDO> vibroRoutePoints = new List<RoutePointDO>();
            List<RoutePointDO> tachoRoutePoints = new List<RoutePointDO>();

            for (int chIndex = 0; chIndex < point.ModelPoint.Channels.Count; chIndex++)
            {
                // Any signal type other than VIBRO goes into the tacho group.
                List<RoutePointDO> targUsPoints = (point.ModelPoint.Channels[chIndex + 1].Signal.SignalType == SignalTypes.VIBRO) ?
                    vibroRoutePoints : tachoRoutePoints;
                // Entry 0 of the group is seeded with machine and point ids the first time the
                // group is used, so later channels can copy these ids from it.
                if (targUsPoints.Count == 0)
                {
                    targUsPoints.Add(new RoutePointDO());
                    targUsPoints[0].MachineId = point.ParentMachineElement.ParentMachineModel.ParentMachine.MachineProperties.Identifier;
                    targUsPoints[0].PointId = point.Properties.Identifier;
                }
                RouteChannelDO rcDO = new RouteChannelDO();
                rcDO.ChannelId = point.ModelPoint.Channels[chIndex + 1].ChProperties.Identifier;
                // A SyncroId of -1 marks a channel that is not synchronized.
                if (point.ModelPoint.Channels[chIndex + 1].ChProperties.SyncroId != -1)
                {
                    targUsPoints[0].Channels.Add(rcDO);
                }
                else
                {
                    RoutePointDO newRPDO = new RoutePointDO();
                    newRPDO.MachineId = targUsPoints[0].MachineId;
                    newRPDO.PointId = targUsPoints[0].PointId;
                    newRPDO.Channels.Add(rcDO);
                    targUsPoints.Add(newRPDO);
                }
            }
            // If every channel in a group was non-synchronized, the seed stays empty and is
            // dropped here, so no route point is left with zero channels.
            if (vibroRoutePoints.Count != 0 && vibroRoutePoints[0].Channels.Count == 0)
                vibroRoutePoints.RemoveAt(0);
            if (tachoRoutePoints.Count != 0 && tachoRoutePoints[0].Channels.Count == 0)
                tachoRoutePoints.RemoveAt(0);
            // Tacho route points follow the vibro ones in a single list.
            vibroRoutePoints.AddRange(tachoRoutePoints);
            // Sorting happens only when both groups are non-empty, because after AddRange the list
            // is longer than the tacho group only if vibro points exist. Each point is keyed by
            // its first channel: the distance of its Direction from Rotation times 1000, plus its
            // signal type, lowest first. For the same signal type, a channel whose Direction
            // equals Rotation keys 1000 lower than one whose Direction differs by one. List.Sort
            // is not stable, so points with equal keys may change order.
            if (tachoRoutePoints.Count > 0 && vibroRoutePoints.Count > tachoRoutePoints.Count)
                vibroRoutePoints.Sort(delegate(RoutePointDO x, RoutePointDO y)
                {
                    ChannelNode thChan1 = point.ModelPoint.Channels[x.Channels[0].ChannelId];
                    ChannelNode thChan2 = point.ModelPoint.Channels[y.Channels[0].ChannelId];

                        double d1 = Math.Abs((int)thChan1.ChProperties.Direction - (int)HPointDirections.Rotation) * 1000 + (int)thChan1.Signal.SignalType;
                        double d2 = Math.Abs((int)thChan2.ChProperties.Direction - (int)HPointDirections.Rotation) * 1000 + (int)thChan2.Signal.SignalType;

                        return (int)d1 - (int)d2;
                });
            resultPoints = vibroRoutePoints;
            RoutePointNode.NodeFactoryArgs rpArgs = new RoutePointNode.NodeFactoryArgs();
            rpArgs.ParentRoute = m_ParentRoute;

            // All result points carry the same point id, so the controller is asked once for the
            // machine, and duplicate PointID entries in its answer are ignored after the first.
            Guid[] pointIds = new Guid[resultPoints.Count];
            for (int i = 0; i < resultPoints.Count; i++)
            {
                pointIds[i] = resultPoints[i].PointId;
            }
            PointInfoDO[] allPoinInfos = m_FStruct.Controller.GetPointInfo(point.ParentMachine.MachineProperties.Identifier, pointIds);
            Dictionary<Guid, PointInfoDO> pInfos = new Dictionary<Guid, PointInfoDO>();
            for (int i = 0; i < allPoinInfos.Length; i++)
            {
                if (!pInfos.ContainsKey(allPoinInfos[i].PointID))
                    pInfos.Add(allPoinInfos[i].PointID, allPoinInfos[i]);
            }

            // rpArgs is reused for every node, and each factory call reads its current values. Its
            // Pinfo keeps the empty default, so the created channel nodes resolve no synchro
            // point. The lookup throws KeyNotFoundException if the controller returned no info for
            // the point. The nodes are only returned, not added to this collection.
            List<RoutePointNode> newNodes = new List<RoutePointNode>();

            foreach (RoutePointDO rpDO in resultPoints)
            {
                rpArgs.RPointDO = rpDO;
                rpArgs.MachineElementID = pInfos[rpDO.PointId].MachineElementID;
                newNodes.Add(RoutePointNode.NodeFactory(m_FStruct, rpArgs));
            }
            return newNodes.ToArray();
        }

        /// <summary>
        /// For a synchronized chosen channel, the route point takes the run of synchronized
        /// channels counting from channel 1 and stops before the first non-synchronized one,
        /// whichever synchronized channel was chosen; otherwise it holds only the chosen channel.
        /// Example: with channels 1 and 2 synchronized and 3 not, choosing 2 yields channels [1,2].
        /// </summary>
        public override RoutePointNode AddPoint(PointNode point, Guid channelId)
        {
            RoutePointDO rPDO = new RoutePointDO();
            rPDO.MachineId = point.ParentMachine.MachineProperties.Identifier;
            rPDO.PointId = point.Properties.Identifier;
            if (point.ModelPoint.Channels[channelId].ChProperties.SyncroId != -1)
            {
                for (int i = 0; i < point.ModelPoint.Channels.Count; i++)
                {
                    RouteChannelDO rCDO = new RouteChannelDO();
                    rCDO.ChannelId = point.ModelPoint.Channels[i + 1].ChProperties.Identifier;
                    if (point.ModelPoint.Channels[i + 1].ChProperties.SyncroId == -1)
                        break;
                    rPDO.Channels.Add(rCDO);
                }
            }
            else
            {
                RouteChannelDO rCDO = new RouteChannelDO();
                rCDO.ChannelId = point.ModelPoint.Channels[channelId].ChProperties.Identifier;
                rPDO.Channels.Add(rCDO);
            }

            // pInfo[0] requires the controller to return at least one entry for the point.
            PointInfoDO[] pInfo = m_FStruct.Controller.GetPointInfo(rPDO.MachineId, new Guid[1]{point.Properties.Identifier});

            RoutePointNode.NodeFactoryArgs rpArgs = new RoutePointNode.NodeFactoryArgs();
            rpArgs.ParentRoute = m_ParentRoute;
            rpArgs.RPointDO = rPDO;
            rpArgs.MachineElementID = pInfo[0].MachineElementID;
            RoutePointNode newNode = RoutePointNode.NodeFactory(m_FStruct, rpArgs);

            // The number is the list count after the add, so with three existing records the new
            // one becomes number 4. Dictionary.Add throws if that number is already a key in
            // m_OrderedNodesArray.
            m_RoutePointDOs.Add(rPDO);
            m_NodesArray.Add(newNode.LocalGuid, newNode);
            rPDO.RoutePointNumber = m_RoutePointDOs.Count;
            m_OrderedNodesArray.Add(rPDO.RoutePointNumber, newNode);
            return newNode;
        }

        /// <summary>
        /// Empties the record list together with both lookup tables, so counts and numbering start
        /// again from zero. The record list is the one supplied through the factory args, which
        /// RouteNode takes from its RouteDO.Points.
        /// </summary>
        public override void Clear()
        {
            m_RoutePointDOs.Clear();
            m_NodesArray.Clear();
            m_OrderedNodesArray.Clear();
        }
    }
}
