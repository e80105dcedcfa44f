/*
 * Wraps one RouteDO as a node and builds its route point collection from the record's Points list;
 * the collection's concrete type depends on the client mode.
 */
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    public class RouteNode : StructNode
    {
        private readonly RouteDO m_RouteDO;
        private readonly WorkShopNode m_ParentWorkshop;
        private readonly RoutePointsNode m_RoutePoints;

        internal class NodeFactoryArgs
        {
            public RouteDO RouteDO;
            public WorkShopNode ParentWorkShop;
        }

        internal static RouteNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new RouteNode(fstruct, args);
        }

        /// <summary>
        /// m_ParentWorkshop must be assigned before the route points are built, because route point
        /// nodes reach the workshop's machines through ParentRoute during their own construction.
        /// The factory returns null for an unhandled client mode, which leaves RoutePoints null.
        /// </summary>
        internal RouteNode(FactoryStruct fstruct, NodeFactoryArgs args)
            :base(fstruct)
        {
            m_RouteDO = args.RouteDO;
            m_ParentWorkshop = args.ParentWorkShop;
            RoutePointsNode.NodeFactoryArgs rpArgs = new RoutePointsNode.NodeFactoryArgs();
            rpArgs.ParentRoute = this;
            rpArgs.RoutePointDOs = m_RouteDO.Points;
            m_RoutePoints = RoutePointsNode.NodeFactory(fstruct, rpArgs);
        }
        
        /// <summary>
        /// Gets and sets properties, defining route
        /// </summary>
        public Route RProperties
        {
            // Returns a copy, so changes to it take effect only after it is assigned back; the
            // setter also stores a copy.
            get { return m_RouteDO.Properties.Clone() as Route; }
            set { m_RouteDO.Properties = value.Clone() as Route; }
        }

        /// <summary>
        /// Gets ParentWorkShop, which holds this route.
        /// </summary>
        public WorkShopNode ParentWorkShop
        {
            get { return m_ParentWorkshop; }
        }

        /// <summary>
        /// Gets collection of points, that route have.
        /// </summary>
        public RoutePointsNode RoutePoints
        {
            get { return m_RoutePoints; }
        }
        /// <summary>
        /// Exposes the live record, unlike RProperties.
        /// </summary>
        public RouteDO RouteDO
        {
            get { return m_RouteDO; }
        }
    }
}
