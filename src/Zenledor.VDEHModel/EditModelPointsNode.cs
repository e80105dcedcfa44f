/*
 * Editable model point list for element model structures in editing mode. It creates, loads,
 * deletes and renames points while keeping the inherited identifier-to-node map and
 * name-to-identifier map in step. LoadModelPoints fetches stored points from the controller and
 * passes each one to the data-object overload of AddModelPoint, which registers it in both maps.
 * DeleteModelPoint removes a point from the store and from both maps, then closes the gap in point
 * order numbers. ContainsName and RenamePoint work only on the name map, which the point node
 * updates when it is renamed.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class EditModelPointsNode : ModelPointsNode
    {
        internal EditModelPointsNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct, args)
        { }



        /// <summary>
        /// Builds a node around a new data object that holds a clone of the given properties. Only
        /// the name map gets an entry here, and Dictionary.Add throws if the name is already
        /// registered.
        /// </summary>
        public override ModelPointNode AddModelPoint(ModelPointProperties pointproperties)
        {
            ModelPointDO pointDO =
                new ModelPointDO();

            // Only the clone is changed, not the caller's properties object. The new point
            // carries an empty identifier until the store assigns one.
            pointDO.Properties = (ModelPointProperties)pointproperties.Clone();
            pointDO.Properties.Identifier = Guid.Empty;
            ModelPointNode.NodeFactoryArgs args =
                new ModelPointNode.NodeFactoryArgs();
            args.ParentList = this;
            args.PointDO = pointDO;
            args.StructureController = m_Controller;
            args.ElementModel = m_elementModel;

            // The key is the caller's name, but the value is the clone's identifier, which was
            // reset just above.
            m_NamesArray.Add(pointproperties.Name, pointDO.Properties.Identifier);

            ModelPointNode newPointNode =
                ModelPointNode.NodeFactory(m_FStruct, args);
            return newPointNode;
        }



        public override ModelPointNode AddModelPoint(ModelPointDO pointProperties, Guid elementModelID)
        {
            // Refreshes the cached controller from the factory structure before handing it to the
            // new node.
            m_Controller = m_FStruct.Controller;
            ModelPointNode.NodeFactoryArgs args = new ModelPointNode.NodeFactoryArgs();
            args.ParentList = this;
            args.StructureController = m_Controller;
            args.ElementModelID = elementModelID;
            args.ElementModel = m_elementModel;
            args.PointDO = pointProperties;
            // Both maps use Dictionary.Add, so a repeated identifier or name throws
            // ArgumentException.
            m_NodesArray.Add(pointProperties.Properties.Identifier,
                ModelPointNode.NodeFactory(m_FStruct, args));
            m_NamesArray.Add(pointProperties.Properties.Name, pointProperties.Properties.Identifier);
            return m_NodesArray[pointProperties.Properties.Identifier];
        }

        public override ModelPointNode[] LoadModelPoints(Guid[] pointsID)
        {
            // Slots are filled in the dictionary's enumeration order, not in pointsID order. If
            // the controller returns fewer points than requested, the trailing slots stay null.
            var newModelPoints = new ModelPointNode[pointsID.Length];
            var idList = new List<Guid>(pointsID);

            Dictionary<Guid, Zenledor.VDEConnectivity.ExtendedModelPointDO> pointDoDictionary =
                m_FStruct.Controller.GetElementModelPoint(idList);

            int i = 0;
            foreach (ExtendedModelPointDO extendedPointDo in pointDoDictionary.Values)
            {
                newModelPoints[i] = AddModelPoint(extendedPointDo.PointDO, m_elementModel.ElementModelPropertes.Identifier);
                // Bearings and gearings come from the extended record and are set on the node
                // after it has been created and registered.
                newModelPoints[i].SlideBearing = extendedPointDo.SlideBearing;
                newModelPoints[i].RollingBearings = extendedPointDo.RollingBearings;
                newModelPoints[i].Gearings = extendedPointDo.Gearings;
                i++;
            }
            return newModelPoints;
        }



        public override void DeleteModelPoint(Guid pointid)
        {
            // An unknown identifier is ignored and nothing is sent to the controller.
            if (!m_NodesArray.ContainsKey(pointid))
                return;
            // The order number is read before removal so later points can be shifted down;
            // deleting order 2 from points 1, 2, 3, 4 leaves 1, 2, 3.
            int pointrowNumber = m_NodesArray[pointid].MPointProperties.PointOrderNumber;
            m_Controller.DeleteElementModelPoint(pointid);
            m_NamesArray.Remove(m_NodesArray[pointid].MPointProperties.Name);
            m_NodesArray.Remove(pointid);
            ModelPointProperties pointProperties;
            foreach (ModelPointNode pointNode in m_NodesArray.Values)
            {
                if (pointNode.MPointProperties.PointOrderNumber > pointrowNumber)
                {
                    // MPointProperties returns a clone, so the decremented copy must be assigned
                    // back for the change to reach the data object.
                    pointProperties = pointNode.MPointProperties;
                    pointProperties.PointOrderNumber--;
                    pointNode.MPointProperties = pointProperties;
                }
            }
        }

        public override bool ContainsName(string Name, Guid Id)
        {
            // True only when the name belongs to a different point, so a point keeping its own
            // name is not reported as a duplicate.
            return (m_NamesArray.ContainsKey(Name) &&
                m_NamesArray[Name] != Id);
        }

        internal void RenamePoint(string oldName, string newName)
        {
            // An unknown old name is ignored. The old key is removed before the add, so renaming
            // to the same name works, but a new name already held by another point makes Add
            // throw.
            if (m_NamesArray.ContainsKey(oldName))
            {
                Guid id = m_NamesArray[oldName];
                m_NamesArray.Remove(oldName);
                m_NamesArray.Add(newName, id);
            }
        }
    }
}
