/*
 * Represents one stop of a route: a point on a machine in the route's workshop, the route channels
 * measured there, and an optional rotation point. The constructor resolves the point through the
 * machine element id and builds one RouteChannelNode per channel record. It passes on the point
 * info map so channels can find their synchro points. The RotationPoint setter writes the chosen
 * point's id back into the RoutePointDO.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{
    public class RoutePointNode : StructNode
    {
        private readonly RouteChannelNode[] m_RouteChannels;
        private readonly PointNode m_Point;
        private readonly RoutePointDO m_RoutePointDO;
        private readonly RouteNode m_ParentRoute;
        private PointNode m_RotationPoint;
        private readonly Machine m_ParentMachineProperties;

        internal class NodeFactoryArgs
        {
            public RoutePointDO RPointDO;
            public RouteNode ParentRoute;
            public Guid MachineElementID = Guid.Empty;
            public Dictionary<Guid, PointInfoDO> Pinfo = new Dictionary<Guid,PointInfoDO>();
        }

        internal static RoutePointNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new RoutePointNode(fstruct, args);
        }

        /// <summary>
        /// The workshop, machine element and point lookups must all succeed. A RotationId of
        /// Guid.Empty means there is no rotation point.
        /// </summary>
        internal RoutePointNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_ParentRoute = args.ParentRoute;
            m_RoutePointDO = args.RPointDO;
            MachineNode currentMachineNode = m_ParentRoute.ParentWorkShop.Machines[m_RoutePointDO.MachineId];
            m_ParentMachineProperties = currentMachineNode.MachineProperties;
            m_Point = currentMachineNode.MachineElements[args.MachineElementID].ModelElement.Points[m_RoutePointDO.PointId];
            if (m_RoutePointDO.RotationId != Guid.Empty)
            {
                m_RotationPoint = m_Point.ParentMachineModelNode.TachoPoints[m_RoutePointDO.RotationId];
            }
            // Synchronized channels are placed by OrderNumer, so OrderNumer 3 lands in slot 2, and
            // OrderNumer must fall within 1 to the channel count. A non-synchronized channel
            // always takes slot 0, and slots no channel claims stay null. chanArgs is shared
            // across iterations and read by each constructor as it runs.
            m_RouteChannels = new RouteChannelNode[m_RoutePointDO.Channels.Count];
            RouteChannelNode.NodeFactoryArgs chanArgs = new RouteChannelNode.NodeFactoryArgs();
            chanArgs.MachineId = m_RoutePointDO.MachineId;
            chanArgs.ParentRoutePoint = this;
            chanArgs.MachineElementID = args.MachineElementID;
            chanArgs.Pinfo = args.Pinfo;
            for (int i = 0; i < m_RoutePointDO.Channels.Count; i++)
            {
                chanArgs.RouteChannel = m_RoutePointDO.Channels[i];
                RouteChannelNode tmpChN = RouteChannelNode.NodeFactory(fstruct, chanArgs);
                if (tmpChN.Channel.ChProperties.SyncroId != -1)
                {
                    m_RouteChannels[tmpChN.Channel.ChProperties.OrderNumer - 1] = tmpChN;
                }
                else
                {
                    m_RouteChannels[0] = tmpChN;
                }
            }
        }

        /// <summary>
        /// Gets parent route, which holds this point
        /// </summary>
        public RouteNode ParentRoute
        {
            get { return m_ParentRoute; }
        }

        /// <summary>
        /// Gets route channels, that point have
        /// </summary>
        public RouteChannelNode[] RouteChannels
        {
            get { return m_RouteChannels; }
        }

        /// <summary>
        /// Gets point associated with this route point node
        /// </summary>
        public PointNode Point
        {
            get { return m_Point; }
        }
        public PointNode RotationPoint
        {
            // The value is ignored unless the channel under key -1 of that point carries a PHASE
            // signal and the point belongs to the same machine as this route point.
            set
            {
                if (value.ModelPoint.Channels[-1].Signal.SignalType != SignalTypes.PHASE ||
                    m_RoutePointDO.MachineId != value.ParentMachineModelNode.ParentMachine.MachineProperties.Identifier)
                    return;
                m_RoutePointDO.RotationId = value.Properties.Identifier;
                m_RotationPoint = value;
            }
            get { return m_RotationPoint;}
        }
        public Machine ParentMachineProperties
        {
            get { return m_ParentMachineProperties; }
        }
        public ModelPointProperties MPointProperties
        {
            get { return m_Point.ModelPoint.MPointProperties; }
        }
        public MachineModelElement ParentMachineElement
        {
            get { return m_Point.ParentMachineElement.MMEProperties; }
        }
    }
}
