/*
 * Declares the operations a structure-configuration service offers for its stored configuration.
 * These cover portable devices, element models with their points, rotations and bearings, and
 * machine models with elements and online devices. They also cover the organization, plant,
 * division, workshop and machine tree, plus routes, transducer models, recommendations, database
 * properties and formula checks. Several reads return Facade data objects while several writes
 * take DomainObjects types, so callers convert between the two. Many reads hand their result back
 * through an out parameter rather than a return value.
 */
namespace Zenledor.VDEConnectivity
{
    using System;
    using System.Collections.Generic;
    using DomainObjects = Zenledor.DomainObjects;
    using Facade = Zenledor.VDEFacade;

    public interface IVDEStructureConfig
    {
        DomainObjects.PortableDevice[] GetPortableDevicesList();

        /// <summary>
        /// Returns a PortableDevice object, not a Guid as AddElementModel and AddMachineModel do.
        /// </summary>
        DomainObjects.PortableDevice CreatePortableDevice(DomainObjects.PortableDevice devInfo);

        void DeletePortableDevice(Guid guidDevice);

        void SetPortableDeviceInfo(DomainObjects.PortableDevice devInfo);

        /// <summary>
        /// Takes one ID yet returns an array, so a caller must handle zero or several entries.
        /// </summary>
        Facade.ElementModelDO[] GetElementModelsList(Guid elementModelID);

        /// <summary>
        /// Despite the parameter name, takes a single ElementModel and returns one Guid.
        /// </summary>
        Guid AddElementModel(DomainObjects.ElementModel arrElementModels);

        void DeleteElementModel(Guid arrElementModelsIDs);

        void UpdateElementModel(DomainObjects.ElementModel ElementModel);

        void GetElementModelsPoints(Guid ElementModelId, out Facade.ModelPointsDO arrModelPoints);

        void GetFullElementModelPoints(Guid EntityId, out Facade.ModelPointsDO pointsdo);

        void GetFullMachineElementModelPoints(Guid EntityId, bool bIsMachine, out MachinePointsDO machinePointsDO);

        /// <summary>
        /// Takes a list of IDs and yields a dictionary keyed by Guid, so results are looked up by
        /// key rather than by list position.
        /// </summary>
        void GetElementModelPoint(List<Guid> pointSettingID, out Dictionary<Guid, ExtendedModelPointDO> modelPoint);

        /// <summary>
        /// Takes no point data; the point comes back only through the out parameter.
        /// </summary>
        void AddElementModelPoint(Guid ElementModelId, out Facade.ModelPointDO modelPoint);

        void DeleteElementModelPoint(Guid pointID);

        void SetPointSignals(Guid elementModelID, Facade.ModelPointDO modelPoint);

        void GetElementModelPointControlParameters(Guid ElementModelId, Guid ModelPointID, out Facade.ModelPointControlParametersDO arrControlParameters);

        void SetPointControlParameters(Guid elementModelID, Facade.ModelPointControlParametersDO controlParameters);

        /// <summary>
        /// Returns nothing and takes an allCreateNew flag; the machine-model points and formulas
        /// setters below follow the same shape.
        /// </summary>
        void BeginSetElementModelPoints(Guid ElementModelId, Facade.ModelPointsDO arrModelPoints, bool allCreateNew);

        void GetORTPoints(Guid MachineId, out Facade.PointDO[] arrPoints);

        void SetORTPoints(Facade.PointDO orPointProperties);

        void DeleteORTPoint(Guid MachineId, Guid PointId);

        void GetLSPoints(Guid MachineId, out Facade.PointDO[] arrPoints);

        void DeleteLSPoint(Guid MachineId, Guid PointId);

        RotationDO[] GetRotationList(Guid ElementModelId);

        void SetRotationList(Guid ElementModelId, RotationDO[] rotationDOs);

        bool GetRotationDependencies(Guid RotationId);

        Guid AddMachineModel(DomainObjects.MachineModel machineModel);

        /// <summary>
        /// Links an element model into a machine model under the given properties and returns the
        /// linking element as a Facade object.
        /// </summary>
        Facade.MachineModelElementDO AddMachineModelElement(Guid machineModelId, Guid elementModelId, DomainObjects.MachineModelElement properties);

        Guid AddOnLineDeviceModel(Guid machineModelId, OnLineDeviceModelDO deviceModel);

        void DeleteMachineModel(Guid machineId);

        void DeleteMachineElementModel(Guid elementId);

        void DeleteOnLineDeviceModel(Guid deviceId);

        Facade.MachineModelDO[] GetMachineModelList();

        Facade.MachineModelDO GetMachineModel(Guid machineModelID);

        OnLineDeviceModelDO[] GetOnLineDeviceModelsList(Guid machineModelId);

        OnLineDeviceModelDO GetOnLineDeviceModel(Guid onlineDevModelId);

        void UpdateMachineModel(Facade.MachineModelDO machineModel);

        Guid DuplicateMachineModel(Guid machineModelID);

        /// <summary>
        /// Returns an array of Guids for the numberOfPoints requested, where the other duplicate
        /// methods return a single Guid.
        /// </summary>
        Guid[] DuplicatePointModel(Guid modelPointID, int numberOfPoints);

        Guid DuplicateElementModel(Guid elementModelID);

        /// <summary>
        /// Each key maps to a pair of SlideBearingDO values, while GetElementSlideBearings maps
        /// each key to one value.
        /// </summary>
        Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>> GetMachineSlideBearings(Guid machineID, Guid machineElementID);

        /// <summary>
        /// Sets bearings for one pointSettingID at a time within a machine element.
        /// </summary>
        void SetMachineSlideBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, DomainObjects.SlideBearingProperties slideBearingProperties);

        Dictionary<Guid, SlideBearingDO> GetElementSlideBearings(Guid elelemtID);

        void UpdateMachineModelElement(DomainObjects.MachineModelElement machineModelElement);

        void UpdateOnLineDeviceModel(DomainObjects.OnlineDeviceProperties deviceModel);

        /// <summary>
        /// The three channel lists are passed separately, and the third uses its own
        /// SauChannelConfigDO type.
        /// </summary>
        void SetOnLineDeviceModelChannels(Guid deviceId, List<ChannelConfigDO> arrVibro, List<ChannelConfigDO> arrTacho, List<SauChannelConfigDO> arrSau);

        bool IsOnlineDeviceLogicalNumberAvailable(Guid machineID, Guid deviceID, int number);

        /// <summary>
        /// The signal type filter follows the out parameter in this signature.
        /// </summary>
        void GetMachineModelPoints(Guid machineModelId, out Facade.PointsDO arrPoints, DomainObjects.SignalTypes signalType);

        void BeginSetMachineModelPoints(Guid machineModelId, Facade.PointsDO arrPoints, bool allCreateNew);

        Facade.MonitoringFormulaDO[] GetMachineModelMonitoringFormulas(Guid MachineModelId);

        void BeginSetMachineModelMonitoringFormulas(Guid MachineModelId, Facade.MonitoringFormulaDO[] formulasDO, bool allCreateNew);

        RotationFreqDO[] GetMachineModelRotations(Guid MachineModelElementId);

        /// <summary>
        /// The deleteMeasurements flag travels with the rotation array in the same call.
        /// </summary>
        void SetMachineModelRotation(Guid MachineModelElementId, RotationFreqDO[] rotationsDO, bool deleteMeasurements);

        FamilyDO[] GetMachineModelFamilies(Guid MachineModelId);

        void SetMachineModelFamilies(Guid MachineModelId, FamilyDO[] familiesDO);

        Facade.DBPropertiesDO GetDBProperties();

        /// <summary>
        /// The read side returns Facade.DBPropertiesDO while this setter takes
        /// DomainObjects.Database.
        /// </summary>
        void SetDBProperties(DomainObjects.Database dbProps);

        Guid AddOrganization(Facade.OrganizationDO organization);

        Facade.OrganizationDO DuplicateOrganization(Guid fromOrganization);

        Facade.PlantDO DuplicatePlant(Guid fromPlant, Guid toOrganization);

        /// <summary>
        /// Duplicate calls take the source ID followed by the target parent IDs, and return the
        /// copied node as a Facade object.
        /// </summary>
        Facade.DivisionDO DuplicateDivision(Guid fromDivision, Guid toPlant, Guid toDivision);

        Facade.WorkShopDO DuplicateWorkShop(Guid fromWorkShop, Guid toPlant, Guid toDivision);

        Facade.MachineDO DuplicateMachine(Guid fromMachine, Guid toWorkShop);

        Facade.OrganizationDO[] GetOrganizations();

        void DeleteOrganization(Guid organizationId);

        void UpdateOrganization(Facade.OrganizationDO organization);

        /// <summary>
        /// Recommendations are keyed by int, unlike the Guid-keyed entities elsewhere.
        /// UpdateRecomendation takes the current code alongside the object.
        /// </summary>
        int AddRecomendation(RecomendationDO recomendation);

        void DeleteRecomendation(int recomendationId);

        void UpdateRecomendation(int curCode, RecomendationDO recomendation);

        RecomendationDO[] GetRecomendations();

        Guid AddPlant(Guid organizationId, Facade.PlantDO plant);

        Facade.PlantDO[] GetPlants(Guid organizationId);

        void DeletePlant(Guid plantId);

        void UpdatePlant(Facade.PlantDO plant);

        /// <summary>
        /// Workshops sit under both a plant and a division ID, and divisions under a plant and a
        /// sub-division ID.
        /// </summary>
        Guid AddWorkshop(Guid plantId, Guid divisionId, Facade.WorkShopDO workshop);

        Facade.WorkShopDO[] GetWorkshops(Guid plantId, Guid divisionId);

        void DeleteWorkshop(Guid workshopId);

        void UpdateWorkshop(Facade.WorkShopDO workshop);

        Guid AddWorkshopServer(Guid workshopID, WorkShopServerDO workshopServer);

        /// <summary>
        /// Returns a single server for a workshop, not an array.
        /// </summary>
        WorkShopServerDO GetWorkshopServer(Guid workshopID);

        void DeleteWorkshopServer(Guid workshopServerId);

        void UpdateWorkshopServer(WorkShopServerDO workshop);

        Guid AddDivision(Guid PlantId, Guid SubDivisionId, Facade.DivisionDO division);

        Facade.DivisionDO[] GetDivisions(Guid plantId, Guid subDivisionId);

        void DeleteDivision(Guid divisionId);

        void UpdateDivision(Facade.DivisionDO division);

        Guid AddMachine(Guid MachineModelId, Guid ShopId, Facade.MachineDO machine);

        Facade.MachineDO[] GetMachines(Guid ShopId);

        void DeleteMachine(Guid machineId);

        void UpdateMachine(Facade.MachineDO machine);

        Facade.ElementDO[] GetMachineElements(Guid MachineId);

        void UpdateMachineElement(Facade.ElementDO element);

        OnLineDeviceDO[] GetOnLineDevices(Guid MachineId);

        void SetOnLineDevice(OnLineDeviceDO onLineDevice);

        RouteDO[] GetRoutes(Guid shopId);

        /// <summary>
        /// Overload that narrows by organisation, plant and shop and also takes device parameters.
        /// </summary>
        RouteDO[] GetRoutes(Guid organisationId, Guid plantId, Guid shopId, Facade.RefTableDataObjects deviceParams);

        uint GetLastProgramVersionFor(DomainObjects.DataSourceTypes deviceType);

        void SetRoutes(Guid shopId, RouteDO[] arrRoutes);

        ModelTransducerDO[] GetModelTransducersList();

        Guid AddModelTransducer(ModelTransducerDO modelTransducer);

        void DeleteModelTransducer(Guid mtrsId);

        void UpdateModelTransducer(ModelTransducerDO modelTransducer);

        PointInfoDO[] GetPointInfo(Guid machineID, Guid[] pointID);

        ChannelInfoDO[] GetChannelInfo(Guid machineModelID, Guid elementInMMID, Guid[] channelID);

        /// <summary>
        /// Takes and returns ParameterInfoDO arrays, so the input carries the IDs to look up.
        /// </summary>
        ParameterInfoDO[] GetMMParameterInfo(ParameterInfoDO[] parameterID);

        void DeleteDeviceAPFPoint(Guid MachineId, Guid PointId);

        void DeleteBumpTestPoint(Guid MachineId, Guid PointId);

        PointExistingAdditionalDataTypes GetPointExistingAdditionalData(Guid machineID, Guid pointID);

        void SetPointProperties(DomainObjects.ModelPointProperties pointProperties, SlideBearingDO slideBearingDo, List<RollingBearingDO> rollingBearings, List<GearingDO> gearings);

        /// <summary>
        /// As with slide bearings, each key maps to a pair of values, here lists, whereas the
        /// element-level readers below map each key to one list.
        /// </summary>
        Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>> GetMachineRollingBearings(Guid machineID, Guid machineElementID);

        Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>> GetMachineGearings(Guid machineID, Guid machineElementID);

        Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings(Guid elelemtID);

        Dictionary<Guid, List<GearingDO>> GetElementGearings(Guid elelemtID);

        void SetMachineRollingBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, List<RollingBearingDO> rollingBearings);

        void SetMachineGearings(Guid machineID, Guid machineElementID, Guid pointSettingID, List<GearingDO> gearings);

        /// <summary>
        /// Returns its check result directly, while the two formula tests below return nothing.
        /// </summary>
        Zenledor.VDECommon.ScriptResultInfo CheckFormulaSynax(string formulaText);

        void BeginCalcMachineFormulaTest(Guid machineModelID, string formulaText);

        void BeginCalcPointFormulaTest(Guid pointSettingsID, DomainObjects.SignalTypes signalType, string formulaText);

        /// <summary>
        /// The editor configuration comes back as raw bytes that the caller must interpret.
        /// </summary>
        byte[] GetFormulaEditorConfiguration();
    }
}
