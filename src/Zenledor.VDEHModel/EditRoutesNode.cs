/*
 * Editing-mode route collection for a workshop. AddRoute and DeleteRoute change the node tables
 * and the per-route RouteDO records locally, keeping order numbers contiguous from 1. Commit sends
 * the changed records to the controller and reloads, while UnCommit reloads without sending,
 * discarding local edits.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class EditRoutesNode : RoutesNode
    {
        internal EditRoutesNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct, args) {}
        public override RouteNode AddRoute(Zenledor.DomainObjects.Route route)
        {
            // The route is cloned so the caller's object is not shared. Its identifier is cleared
            // to Guid.Empty, which DeleteRoute reads as a route not yet stored by the controller.
            RouteDO rDO = new RouteDO();
            rDO.Properties = route.Clone() as Zenledor.DomainObjects.Route;
            rDO.Properties.Identifier = Guid.Empty;
            RouteNode.NodeFactoryArgs args = new RouteNode.NodeFactoryArgs();
            args.ParentWorkShop = m_ParentWorkShop;
            args.RouteDO = rDO;
            // New routes are numbered after the current ones: with four routes, the new one gets
            // 5.
            rDO.Properties.OrderNumer = m_NodesArray.Count + 1;
            RouteNode newNode = RouteNode.NodeFactory(m_FStruct, args);
            m_NodesArray.Add(newNode.LocalGuid, newNode);
            m_DOArray.Add(newNode.LocalGuid, rDO);
            m_OrderedNodesArray.Add(newNode);
            return newNode;
        }

        /// <summary>
        /// Unknown keys are ignored. Stored routes stay in m_DOArray flagged IsToDelete so Commit
        /// can still see them; unstored ones are simply dropped.
        /// </summary>
        public override void DeleteRoute(Guid routeID)
        {
            if (!m_NodesArray.ContainsKey(routeID))
                return;
            int index = m_NodesArray[routeID].RProperties.OrderNumer;
            if (m_DOArray[routeID].Properties.Identifier != Guid.Empty)
            {
                m_DOArray[routeID].IsToDelete = true;
            }
            else
            {
                m_DOArray.Remove(routeID);
            }
            // Order numbers are 1-based list positions. Example: deleting number 2 of four removes
            // position 1 and renumbers the two after it to 2 and 3. RProperties hands out a clone,
            // so the edited copy must be assigned back.
            m_OrderedNodesArray.RemoveAt(index - 1);
            for (int i = index - 1; i < m_OrderedNodesArray.Count; i++)
            {
                Zenledor.DomainObjects.Route route = m_OrderedNodesArray[i].RProperties;
                route.OrderNumer = i + 1;
                m_OrderedNodesArray[i].RProperties = route;
            }
            m_NodesArray.Remove(routeID);
        }
        /// <summary>
        /// Only records with IsGlobalChanged are sent. The full route list is then reloaded so node
        /// state matches the controller.
        /// </summary>
        public override void Commit()
        {
            List<RouteDO> lstToCommit = new List<RouteDO>();
            foreach (RouteDO rDO in m_DOArray.Values)
            {
                if (rDO.IsGlobalChanged)
                {
                    lstToCommit.Add(rDO);
                }
            }
            m_FStruct.Controller.SetRoutes(m_ParentWorkShop.WorkShopProperties.Identifier, lstToCommit.ToArray());

            RouteDO[] allNewDOs = m_FStruct.Controller.GetRoutes(m_ParentWorkShop.WorkShopProperties.Identifier);
            RefreshNodes(allNewDOs);
        }
        public override void UnCommit()
        {
            RouteDO[] allNewDOs = m_FStruct.Controller.GetRoutes(m_ParentWorkShop.WorkShopProperties.Identifier);
            RefreshNodes(allNewDOs);
        }
    }
}
