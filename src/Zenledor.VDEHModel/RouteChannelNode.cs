/*
 * Binds one channel of a route point to its model channel and, optionally, to a synchro point and
 * channel on the same machine. The constructor resolves these from the RouteChannelDO ids, using
 * the point info map passed down by RoutePointNode to find the machine element that holds the
 * synchro point. The SynchroPoint and SynchroChannel setters keep the node references and the ids
 * in the RouteChannelDO in step, so the record reflects edits made through this node.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{
    public class RouteChannelNode : StructNode
    {
        private readonly ChannelNode m_Channel;
        private PointNode m_SynchroPoint;
        private ChannelNode m_SyncroChannel;
        private readonly RouteChannelDO m_RouteChannel;
        private readonly RoutePointNode m_ParentRoutePoint;
        private readonly MachineNode m_CurrentMachine;

        /// <summary>
        /// Pinfo maps point ids to point info; only the entry for the synchro point is read here.
        /// </summary>
        internal class NodeFactoryArgs
        {
            public RouteChannelDO RouteChannel;
            public RoutePointNode ParentRoutePoint;
            public Guid MachineId = Guid.Empty;
            public Guid MachineElementID = Guid.Empty;
            public Dictionary<Guid, PointInfoDO> Pinfo = new Dictionary<Guid,PointInfoDO>();
        }

        internal static RouteChannelNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new RouteChannelNode(fstruct, args);
        }

        private readonly Guid m_MachineId = Guid.Empty;

        internal RouteChannelNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
        {
            m_RouteChannel = args.RouteChannel;
            m_MachineId = args.MachineId;
            m_ParentRoutePoint = args.ParentRoutePoint;
            // The machine and channel lookups run through the parent route point, so
            // ParentRoutePoint must be set and its Point already resolved before this constructor
            // runs.
            m_CurrentMachine = m_ParentRoutePoint.ParentRoute.ParentWorkShop.Machines[m_MachineId];
            m_Channel = m_ParentRoutePoint.Point.ModelPoint.Channels[m_RouteChannel.ChannelId];
            PointInfoDO synchPoint;
            // A synchro point is resolved only when its id is set and present in Pinfo. If its
            // channel cannot be found, the point reference is dropped too, while the ids in the
            // record stay as they are.
            if (m_RouteChannel.SyncPointId != Guid.Empty && args.Pinfo.TryGetValue(m_RouteChannel.SyncPointId, out synchPoint))
            {
                m_SynchroPoint = m_CurrentMachine.MachineElements[synchPoint.MachineElementID].ModelElement.Points[m_RouteChannel.SyncPointId];
                if (m_SynchroPoint != null)
                {
                    m_SyncroChannel = m_SynchroPoint.ModelPoint.Channels[m_RouteChannel.SyncChannelId];
                    if (m_SyncroChannel == null)
                    {
                        m_SynchroPoint = null;
                    }
                }
            }
        }
        /// <summary>
        /// Gets channel, that associated with this node.
        /// </summary>
        public ChannelNode Channel
        {
            get { return m_Channel; }
        }
        public PointNode SynchroPoint
        {
            get { return m_SynchroPoint; }
            // Choosing a different point clears the synchro channel and its id; assigning the same
            // point keeps them. Null clears both references and both ids.
            set 
            {
                if (value != null)
                {
                    if (value != m_SynchroPoint)
                    {
                        m_SyncroChannel = null;
                        m_RouteChannel.SyncChannelId = Guid.Empty;
                    }
                    m_RouteChannel.SyncPointId = value.Identifier;
                    m_SynchroPoint = value;
                }
                else
                {
                    m_SynchroPoint = null;
                    m_SyncroChannel = null;
                    m_RouteChannel.SyncPointId = Guid.Empty;
                    m_RouteChannel.SyncChannelId = Guid.Empty;
                }
            }
        }
        public ChannelNode SynchroChannel
        {
            get { return m_SyncroChannel; }
            // The channel is looked up again by id among the synchro point's own channels; if that
            // lookup yields null, the channel id and the point reference are cleared. With a null
            // value or no synchro point set, both references and SyncChannelId are cleared, but
            // SyncPointId is kept.
            set 
            {
                if (value != null && m_SynchroPoint != null)
                {
                    m_RouteChannel.SyncChannelId = value.ChProperties.Identifier;
                    m_SyncroChannel = m_SynchroPoint.ModelPoint.Channels[m_RouteChannel.SyncChannelId];
                    if (m_SyncroChannel == null)
                    {
                        m_RouteChannel.SyncChannelId = Guid.Empty;
                        m_SynchroPoint = null;
                    }
                    
                }
                else
                {
                    m_SyncroChannel = null;
                    m_SynchroPoint = null;
                    m_RouteChannel.SyncChannelId = Guid.Empty;
                }
            }
        }
        /// <summary>
        /// Both the getter and the setter clone, so a transducer obtained or passed here can be
        /// changed without touching the stored one.
        /// </summary>
        public Transducer ChannelTransducer
        {
            get
            {
                if(m_RouteChannel.ChannelTransducer == null)
                    return null;
                return m_RouteChannel.ChannelTransducer.Clone() as Transducer;
            }
            set
            {
                m_RouteChannel.ChannelTransducer = value == null ? null : m_RouteChannel.ChannelTransducer = value.Clone() as Transducer;
            }
        }
        /// <summary>
        /// Channels that are not a VibroChannelNode report NoSignal.
        /// </summary>
        public SignalTypes SignalType
        {
            get
            {
                VibroChannelNode vCh = m_Channel as VibroChannelNode;
                if(vCh == null)
                    return SignalTypes.NoSignal;
                return vCh.Signal.SignalType;
            }
        }
    }
}
