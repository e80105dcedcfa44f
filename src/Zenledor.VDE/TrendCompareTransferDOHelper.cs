/*
 * Copies a trend's context into transfer objects: identifier GUIDs to and from a TrendDescriptor,
 * the machine and its organisational path from the hierarchy nodes, and the parameter's name, unit
 * and regions from the trend handler.
 */
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDEConnectivity;
using Zenledor.VDECompare;

namespace Zenledor.VDE
{
    /// <summary>
    /// Class that provides saving for Trend's object's compare context
    /// </summary>
    static class TrendCompareTransferDOHelper
    {
        /// <summary>
        /// Guid1 to Guid4 hold the machine, point, channel and parameter IDs in that order;
        /// TrendDescriptorToDataIdentifierDO reads them back in the same order, so both methods
        /// must change together.
        /// </summary>
        public static void InitDescriptorGuids(TrendDescriptor trendDescriptor, TrendHandlerDO tndHandler)
        {
            trendDescriptor.Guid1 = tndHandler.DIdentifier.MachineId;
            trendDescriptor.Guid2 = tndHandler.DIdentifier.PointId;
            trendDescriptor.Guid3 = tndHandler.DIdentifier.ChannelId;
            trendDescriptor.Guid4 = tndHandler.DIdentifier.ParameterId;
        }
        public static void InitMachine(TrendTransferDO.MachineParameterInfo machineParamInfo, MachineNode machineNode)
        {
            // machine
            machineParamInfo.Machine = machineNode.MachineProperties;
            machineParamInfo.MachineModel = machineNode.ModelMachine.MMProperties;

            // path    
            TrendTransferDO.MachinePath pathInfo = machineParamInfo.MachinePath;
            WorkShopNode workShop = machineNode.ParentWorkShop;
            pathInfo.WorkShopName = workShop.WorkShopProperties.Name;
            // Workshop, plant and organisation codes are stored as uint alongside their names.
            pathInfo.WorkShopNumber = (uint)workShop.WorkShopProperties.Code;

            PlantNode plant = workShop.ParentPlant;
            DivisionNode division = workShop.ParentDivision;
            // A workshop may sit under nested divisions, so this climbs until a division has a
            // parent plant; e.g. a workshop in D2, inside D1 under plant P, tests D2 on the first
            // pass and finds P on the second. The chain must reach a plant.
            while (plant == null)
            {
                plant = division.ParentPlant;
                division = division.ParentDivision;
            }
            pathInfo.PlantName = plant.PlantProperties.Name;
            pathInfo.PlantNumber = (uint)plant.PlantProperties.Code;

            OrganizationNode org = plant.ParentOrganization;
            pathInfo.OrganizationName = org.OrganizationProperties.Name;
            pathInfo.OrganizationNumber = (uint)org.OrganizationProperties.Code;
        }

        public static void InitParameter(TrendTransferDO.ParameterInfo paramInfo, TrendHandlerDO tndHandler)
        {
            // parameter
            ParameterProperties parameter = tndHandler.Parameter;
            paramInfo.Name = parameter.Name;
            // The unit abbreviation is looked up in the shared reference table by the parameter's
            // unit type, and both the abbreviation and the type are stored.
            RefTableUnit unit = ModeWindow1DB.RefTable.UnitsTables.GetUnit(parameter.UnitType);
            paramInfo.UnitName = unit.UnitNameAbbrev;
            paramInfo.UnitType = parameter.UnitType;
            paramInfo.ParamRegions = tndHandler.ParamRegion;
        }

        public static DataIdentifierDO TrendDescriptorToDataIdentifierDO(TrendDescriptor trendDescriptor)
        {
            DataIdentifierDO dataIdentificatorDo = new DataIdentifierDO();

            dataIdentificatorDo.MachineId = trendDescriptor.Guid1;
            dataIdentificatorDo.PointId = trendDescriptor.Guid2;
            dataIdentificatorDo.ChannelId = trendDescriptor.Guid3;
            dataIdentificatorDo.ParameterId = trendDescriptor.Guid4;

            return dataIdentificatorDo;
        }
    }
}
