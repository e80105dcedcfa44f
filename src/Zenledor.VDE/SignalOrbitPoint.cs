/*
 * Wraps a point node, records its machine and sorts the node into one of four specialised node
 * kinds or a plain element point. Exactly one of the As fields is set per instance: the first type
 * test that matches wins and returns, and AsElementPoint is set only when none match.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    class SignalOrbitPoint
    {
        public readonly PointNode CommonPoint;
        public readonly PointNode AsElementPoint;
        public readonly OutRoutePointNode AsOutRoutePoint;
        public readonly LongSignalPointNode AsLongSignalPoint;
        public readonly DeviceAPFPointNode AsDeviceAPFPoint;
        public readonly BumpTestPointNode AsBumpTestPoint;

        public readonly MachineNode ParentMachine;
        public readonly Guid UserPropNodeId;

        /// <summary>
        /// pointNode must be non-null, since its ParentMachine is read first. Specialised points
        /// take the parent machine's Identifier as their user-property key, while element points
        /// use their machine element's model Identifier. Every specialised point on one machine
        /// therefore shares a key.
        /// </summary>
        public SignalOrbitPoint(PointNode pointNode)
        {
            this.CommonPoint = pointNode;
            ParentMachine = CommonPoint.ParentMachine;

            if (pointNode is OutRoutePointNode)
            {
                AsOutRoutePoint = pointNode as OutRoutePointNode;
                UserPropNodeId = ParentMachine.Identifier;
                return;
            }

            if (pointNode is LongSignalPointNode)
            {
                AsLongSignalPoint = (LongSignalPointNode)pointNode;
                UserPropNodeId = ParentMachine.Identifier;
                return;
            }

            if (pointNode is DeviceAPFPointNode)
            {
                AsDeviceAPFPoint = (DeviceAPFPointNode)pointNode;
                UserPropNodeId = ParentMachine.Identifier;
                return;
            }

            if (pointNode is BumpTestPointNode)
            {
                AsBumpTestPoint = (BumpTestPointNode)pointNode;
                UserPropNodeId = ParentMachine.Identifier;
                return;
            }

            AsElementPoint = pointNode;
            UserPropNodeId = pointNode.ParentMachineElement.Model.Identifier;
        }
    }
}
