/*
 * Fills wave and orbit comparison transfer objects from a measurement point's hierarchy: point,
 * element, machine and path identity, integer-valued band parameters with their alarm and warning
 * levels, and the rolling bearings and gearings tied to tacho channels. Bands, bearings and
 * gearings all resolve their rotation by matching a rotation number against the parent machine
 * element's linked rotations and storing the point number of the linked tacho channel's point.
 * InitBearingsAndGearings clears its collections first, while InitBandProps only appends.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDEConnectivity;
using Zenledor.VDECompare;

namespace Zenledor.VDE
{
    /// <summary>
    /// Class that provides saving for Wave's and Orbit's objects' compare context
    /// </summary>
    static class WaveOrbitCompareTransferDOHelper
    {
        public static void InitMachinePointInfo(WaveOrbitTransferBaseDO.MachinePointInfo pointInfo, PointNode pointNode)
        {
            pointInfo.ModelPointProperties = pointNode.ModelPoint.MPointProperties;
            pointInfo.MachinePoint = pointNode.Properties;
            // The comments slot carries the node's full path and the name comes from the model
            // point, overriding those values as taken from pointNode.Properties.
            pointInfo.MachinePoint.Comments = pointNode.FullPath;
            pointInfo.MachinePoint.Name = pointInfo.ModelPointProperties.Name;

            // Out-of-route and long-signal points get order number -1 and the name of the
            // machine's matching group node; any other point takes the order number of its
            // element's parent element but the name of its own element.
            if (pointNode is OutRoutePointNode)
            {
                pointInfo.MachineElement.OrderNumer = -1;
                pointInfo.MachineElement.Name = (pointNode as OutRoutePointNode). ParentMachine.ORTPoints.NodeName;
            }
            else if (pointNode is LongSignalPointNode)
            {
                pointInfo.MachineElement.OrderNumer = -1;
                pointInfo.MachineElement.Name = (pointNode as LongSignalPointNode).ParentMachine.LongSignalPoints.NodeName;
            }
            else
            {
                pointInfo.MachineElement.OrderNumer = pointNode.ParentMachineElement.ParentMachineElement.ElementProperties.OrderNumer;
                pointInfo.MachineElement.Name = pointNode.ParentMachineElement.NodeName;
            }

            MachineNode machine = pointNode.ParentMachine;
            pointInfo.Machine = machine.MachineProperties;

            WorkShopNode workShop = machine.ParentWorkShop;
            // Only the workshop contributes a name here, and it is the full path; the plant and
            // organisation contribute just their codes.
            pointInfo.MachinePath.WorkShopFullName = workShop.FullPath;
            pointInfo.MachinePath.WorkShopNumber = (uint)workShop.WorkShopProperties.Code;

            PlantNode plant = workShop.ParentPlant;
            DivisionNode division = workShop.ParentDivision;
            // Climbs nested divisions until one has a parent plant; the chain must reach a plant.
            while (plant == null)
            {
                plant = division.ParentPlant;
                division = division.ParentDivision;
            }
            pointInfo.MachinePath.PlantNumber = (uint)plant.PlantProperties.Code;

            OrganizationNode org = plant.ParentOrganization;
            pointInfo.MachinePath.OrganizationNumber = (uint)org.OrganizationProperties.Code;
        }

        /// <summary>
        /// Appends one band entry for each integer-valued BandNode among the point's control
        /// parameters, in the collection's enumeration order; other parameters and band types other
        /// than Abs, Rel and Rub are skipped.
        /// </summary>
        public static void InitBandProps(SignalTransferDO signalTransferDO, PointNode pointNode)
        {
            foreach (KeyValuePair<int, ScalarParameterNode> parameterPair in pointNode.ModelPoint.OrderedControlParameters)
            {
                ScalarParameterNode parameter = parameterPair.Value;
                if (parameter.ParamProperties.ParameterValueType != ValueTypes.Integer)
                    continue;
                BandNode bNode = parameter as BandNode;
                if (bNode == null)
                    continue;
                switch (bNode.BProperties.BandType)
                {
                    case BandTypes.Abs:
                        {
                            // Absolute bands need no rotation, so their properties and
                            // active-region levels are copied directly.
                            SignalTransferDO.AbsBandProp bandProp = new SignalTransferDO.AbsBandProp();
                            InitAbsBandProp(bandProp, parameter);
                            InitRegions(bandProp, parameter);
                            signalTransferDO.BandPropCollection.Add(bandProp);
                        }
                        break;
                    case BandTypes.Rel:
                    case BandTypes.Rub:
                        {
                            bool isRubBand = bNode.BProperties.BandType == BandTypes.Rub;
                            RelBandNode relBand = parameter as RelBandNode;
                            // The first linked rotation whose model rotation number equals the
                            // band's RotationNumber decides the outcome: if it has no tacho
                            // channel the band is dropped and later matches are not tried, and
                            // with no match at all nothing is added.
                            foreach (KeyValuePair<Guid, LinkedRotationNode> linkedRotPair in pointNode.ParentMachineElement.LinkedRotations)
                            {
                                if (linkedRotPair.Value.ModelRotation.RtoProperties.Number == relBand.RotationNumber)
                                {
                                    TachoChannelNode tachoChannel = linkedRotPair.Value.LinkedChannel;
                                    if (tachoChannel == null)
                                        break;
                                    var bandProp = new SignalTransferDO.RelBandProp(isRubBand);
                                    // The stored rotation number is the tacho channel's point
                                    // number, not the model rotation number; e.g. rotation 2
                                    // linked to a tacho on point 7 is saved as 7.
                                    InitRelBandProp(bandProp, parameter, tachoChannel.ParentModelPoint.ParentPoint.Properties.Number);
                                    InitRegions(bandProp, parameter);
                                    signalTransferDO.BandPropCollection.Add(bandProp);
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
        }

        public static void InitBearingsAndGearings(SignalTransferDO signalTransferDO, PointNode pointNode)
        {
            // Both collections are cleared first, so a repeated call replaces their contents
            // instead of appending.
            signalTransferDO.BearingPropCollection.Clear();
            List<RollingBearingDO> bearings;
            bearings = pointNode.MachinePointRollingBearings;
            // Element-level bearings are used only when the machine-point list is null; an empty
            // machine-point list takes precedence and yields no bearings.
            if (bearings == null)
                bearings = pointNode.ElementPointRollingBearings;
            // подшипники
            if (bearings != null)
            {
                foreach (RollingBearingDO bearing in bearings)
                {
                    foreach (KeyValuePair<Guid, LinkedRotationNode> linkedRotPair in pointNode.ParentMachineElement.LinkedRotations)
                    {
                        // Unlike bands, a matching rotation without a tacho channel does not end
                        // the search; the first match that has a channel is used, once per
                        // bearing.
                        if (linkedRotPair.Value.ModelRotation.RtoProperties.Number == bearing.RotationNumber)
                        {
                            TachoChannelNode tachoChannel = linkedRotPair.Value.LinkedChannel;
                            if (tachoChannel != null)
                            {
                                SignalTransferDO.RollingBearingProp bearingProp = new SignalTransferDO.RollingBearingProp();
                                bearingProp.RotationNumber = tachoChannel.ParentModelPoint.ParentPoint.Properties.Number;
                                bearingProp.Properties = bearing.Properties;
                                signalTransferDO.BearingPropCollection.Add(bearingProp);
                                break;
                            }
                        }
                    }
                }
            }
            // редуктора
            signalTransferDO.GearingPropCollection.Clear();
            List<GearingDO> gearings;
            gearings = pointNode.MachinePointGearings;
            // Gearings follow the same preference as bearings: the element-level list is used only
            // when the machine-point list is null.
            if (pointNode.MachinePointGearings == null)
                gearings = pointNode.ElementPointGearings;

            if (gearings != null)
            {
                foreach (GearingDO gearing in gearings)
                {
                    foreach (KeyValuePair<Guid, LinkedRotationNode> linkedRotPair in pointNode.ParentMachineElement.LinkedRotations)
                    {
                        // Each gearing is matched like a bearing and records the tacho point's
                        // number.
                        if (linkedRotPair.Value.ModelRotation.RtoProperties.Number == gearing.RotationNumber)
                        {
                            TachoChannelNode tachoChannel = linkedRotPair.Value.LinkedChannel;
                            if (tachoChannel != null)
                            {
                                SignalTransferDO.GearingProp gearingProp = new SignalTransferDO.GearingProp();
                                gearingProp.RotationNumber = tachoChannel.ParentModelPoint.ParentPoint.Properties.Number;
                                gearingProp.Properties = gearing.Properties;
                                signalTransferDO.GearingPropCollection.Add(gearingProp);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The channel's Signal must be a WaveNode; any other signal leaves waveNode null and the
        /// property read fails.
        /// </summary>
        public static void InitChannelInfoProp(WaveOrbitTransferBaseDO.ChannelInfo channelInfo, ChannelNode channelNode)
        {
            channelInfo.Properties = channelNode.ChProperties;
            var waveNode = channelNode.Signal as WaveNode;
            channelInfo.Wave.Properties = waveNode.WProperties;
        }
        #region Support methods

        private static void InitAbsBandProp(SignalTransferDO.AbsBandProp bandProp, ScalarParameterNode parameterNode)
        {
            // InitBandProps calls this only for Abs bands already confirmed as BandNode, so the
            // cast holds.
            BandNode bandNode = parameterNode as BandNode;
            bandProp.Properties = bandNode.BProperties;
        }

        private static void InitRelBandProp(SignalTransferDO.RelBandProp bandProp,
            ScalarParameterNode parameterNode, int rotationNumber)
        {
            RelBandNode bandNode = parameterNode as RelBandNode;
            bandProp.Properties = bandNode.BProperties as RelBandProperties;
            // rotationNumber is the tacho point's number chosen by InitBandProps, not the band's
            // own rotation number.
            bandProp.RotationNumber = rotationNumber;
        }

        /// <summary>
        /// Copies only the active region's high alarm and high warning levels, each only when its
        /// flag is set; an unset flag or a null active region leaves bandProp's existing value
        /// unchanged.
        /// </summary>
        private static void InitRegions(SignalTransferDO.BandPropBase bandProp, ScalarParameterNode parameterNode)
        {
            ParamRegionNode paramRegion = parameterNode.ParamRegions[ParamRegionTypes.ActiveRegion];
            if (paramRegion != null)
            {
                ParamRegionProperties paramRegionProp = paramRegion.PRProperties;
                if (paramRegionProp.HaveHighAlarmLevel)
                    bandProp.AlarmLevel = paramRegionProp.HighAlarmLevel;
                if (paramRegionProp.HaveHighWarningLevel)
                    bandProp.WarningLevel = paramRegionProp.HighWarningLevel;
            }
        }
        #endregion
    }
}
