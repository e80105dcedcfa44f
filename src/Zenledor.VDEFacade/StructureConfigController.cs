using System;
using System.Text;
using System.Runtime.Remoting;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Контроллер выборки файлов структуры конфигурации
    /// </summary>
    public class StructureConfigController
    {
        private readonly ConnectionController m_ConnectionController;
        private readonly IFacadeStructureConfig m_FacadeConfig;

        public StructureConfigController(ConnectionController ccontroller)
        {
            m_ConnectionController = ccontroller;
            // The remote facade is taken once here. If it is null, most getters return their empty
            // default without calling the server.
            m_FacadeConfig = ccontroller.RemoteType;
        }

        /// <summary>
        /// Получить лист всех департаментов
        /// </summary>
        /// <returns>Массив департаментов, если объект не ноль и 0 - в противном случае</returns>
        public OrganizationDO[] GetOrganisations()
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetOrganisations"));
            // An empty array is returned when the call fails and CheckException does not throw.
            // This method, unlike the others, does not check m_FacadeConfig for null.
            OrganizationDO[] result = new OrganizationDO[0];
            try
            {
                    result = m_FacadeConfig.GetOrganizations();
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetOrganisations"));
            }
            return result;
        }

        /// <summary>
        /// Получить лист всех офисов
        /// </summary>
        /// <returns>Массив офисов, если объект не ноль и 0 - в противном случае</returns>
        public PlantDO[] GetPlants(Guid orgID)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetPlants"));
            PlantDO[] result = new PlantDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    result = m_FacadeConfig.GetPlants(orgID);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetPlants"));
            }
            return result;
        }

        /// <summary>
        /// Получить лист всех подразделений
        /// </summary>
        /// <returns>Массив подразделений, если объект не ноль и 0 - в противном случае</returns>
        public DivisionDO[] GetDivisions(Guid plantId, Guid divisionID)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetDivisions"));
            DivisionDO[] result = new DivisionDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    result = m_FacadeConfig.GetDivisions(plantId, divisionID);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetDivisions"));
            }
            return result;
        }

        /// <summary>
        /// Получить лист всех цехов
        /// </summary>
        /// <returns>Массив цехов, если объект не ноль и 0 - в противном случае</returns>
        public WorkShopDO[] GetWorkShops(Guid plantID, Guid divisionID)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetWorkShops"));
            WorkShopDO[] result = new WorkShopDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    result = m_FacadeConfig.GetWorkshops(plantID, divisionID);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetWorkShops"));
            }
            return result;
        }
        
        /// <summary>
        /// Получить лист всех машин
        /// </summary>
        /// <returns>Массив машин, если объект не ноль и 0 - в противном случае</returns>
        public MachineDO[] GetMachines(Guid wshopID)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachines"));
            MachineDO[] result = new MachineDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    result = m_FacadeConfig.GetMachines(wshopID);
                
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetMachines"));
            }
            return result;
        }

        /// <summary>
        /// Получить список моделей машин (списки не должны совпадать с теми, что был в мастере ASTD, иначе ссылется на неправильные вещи (баг BugZero [0000254])
        /// </summary>
        /// <returns></returns>
        public MachineModelDO[] GetMachineModelsListDO()
        {
            // Unlike the other getters, this returns null rather than an empty array on failure.
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineModelsList"));
            MachineModelDO[] mmListDO = null;
            try
            {
                // No null check on m_FacadeConfig here; a null facade ends up in CheckException.
                mmListDO = m_FacadeConfig.GetMachineModelList();
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetMachineModelsList"));
            }
            return mmListDO;
        }
        
        /// <summary>
        /// Получить лист всех элементов машин
        /// </summary>
        /// <returns>Массив элементов машин, если объект не ноль и 0 - в противном случае</returns>
        public ElementDO[] GetMachineElements(Guid mashId)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineElements"));
            ElementDO[] result = new ElementDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    result = m_FacadeConfig.GetMachineElements(mashId);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetMachineElements"));
            }
            return result;
        }

        /// <summary>
        /// Получить лист моделей элемента машин
        /// </summary>
        /// <returns>Модель элемента машины</returns>
        public ElementModelDO GetElementModel(Guid elementModelID)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetElementModelList"));
            ElementModelDO result = null;
            try
            {
                // Returns null when there is no facade. When the server returns an empty list,
                // indexing [0] throws and the failure goes to CheckException.
                if (m_FacadeConfig == null) return null;

                ElementModelDO[] resultElementModelsList = m_FacadeConfig.GetElementModelsList(elementModelID);
                result = resultElementModelsList[0];

                return result;
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetElementModelList"));
            }
            return result;
        }

        /// <summary>
        /// Получить все точки для модели машины
        /// </summary>
        /// <param name="pointsConfigList"></param>
        public void GetElementModelPoints(Guid ElementModelID, out ModelPointsDO pointsdo)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
            // A default ModelPointsDO is assigned first because an out parameter must be set
            // before the method returns, even when the call fails.
            pointsdo = new ModelPointsDO();
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetElementModelsPoints(ElementModelID, out pointsdo);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
            }
        }
        /// <summary>
        /// Получить Контрольных параметров
        /// </summary>
        /// <param name="pointsConfigList"></param>
        public void GetElementModelPointControlParameters(Guid ElementModelId, Guid ModelPointID, out ModelPointControlParametersDO сontrolParameters)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetElementModelPointControlParameters"));
            сontrolParameters = new ModelPointControlParametersDO();
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetElementModelPointControlParameters(ElementModelId, ModelPointID, out сontrolParameters);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetElementModelPointControlParameters"));
            }
        }
        
        /// <summary>
        /// Получить справочные точки для ORT
        /// </summary>
        /// <param name="mmId"></param>
        /// <returns></returns>
        public PointDO[] GetRegimePoints(Guid mmId)
        {
            // An empty PointsDO is the fallback, so the Points property is read even when the call
            // is skipped or fails.
            PointsDO result = new PointsDO();
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetRegimePoints"));
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetMachineModelPoints(mmId, out result, SignalTypes.REGIME);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetRegimePoints"));
            }

            return result.Points;
        }

        /// <summary>
        /// Получить список формул мониторинга для модели машины
        /// </summary>
        /// <param name="machineModelID">Ид. модели машины</param>
        /// <returns>Массив формул мониторинга</returns>
        public MonitoringFormulaDO[] GetMonitoringFormulas(Guid mmId)
        {
            MonitoringFormulaDO[] result = new MonitoringFormulaDO[0];
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineFormulasConfig"));
            try
            {
                if (m_FacadeConfig != null)
                    result = m_FacadeConfig.GetMachineModelMonitoringFormulas(mmId);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetMachineFormulasConfig"));
            }
            return result;
        }

        /// <summary>
        /// Получить точки тахометра
        /// </summary>
        /// <param name="mmId"></param>
        /// <returns></returns>
        public PointDO[] GetTachoPoints(Guid mmId)
        {
            PointsDO result = new PointsDO();
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetTachoPoints"));
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetMachineModelPoints(mmId, out result, SignalTypes.TACHO);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetTachoPoints"));
            }
            return result.Points;
        }

        /// <summary>
        /// Получить все ORT&TRF точки для машины
        /// </summary>
        /// <param name="pointsDO"></param>
        public void GetORTPoints(Guid machineID, out PointDO[] pointsDO)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetORTPointsConfig"));
            // An empty array is assigned first so the caller never gets an unassigned out value
            // when the facade is null.
            pointsDO = new PointDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetORTPoints(machineID, out pointsDO);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetORTPointsConfig"));
            }
        }

        /// <summary>
        /// Получить все Лин. Спектры точки для машины
        /// </summary>
        /// <param name="pointsDO"></param>
        public void GetLSPoints(Guid machineID, out PointDO[] pointsDO)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetLSPointsConfig"));
            pointsDO = new PointDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetLSPoints(machineID, out pointsDO);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetLSPointsConfig"));
            }
        }
        /// <summary>
        /// для ХES 
        /// </summary>
        public void GetDeviceAPFPoints(Guid machineID, out PointDO[] pointsDO)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetDeviceAPFPoints"));
            pointsDO = new PointDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetDeviceAPFPoints(machineID, out pointsDO);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("OpGetDeviceAPFPoints"));
            }
        }
        /// <summary>
        /// Получить Bump Test точки для машины
        /// </summary>
        /// <param name="pointsDO"></param>
        public void GetBumpTestPoints(Guid machineID, out PointDO[] pointsDO)
        {
            // проверка связи с сервером
            m_ConnectionController.CheckConnectionException(ResourceLoaderStr.GetString("GetBumpTestPoints"));
            pointsDO = new PointDO[0];
            try
            {
                if (m_FacadeConfig != null)
                    m_FacadeConfig.GetBumpTestPoints(machineID, out pointsDO);
            }
            catch (Exception e)
            {
                m_ConnectionController.CheckException(e, ResourceLoaderStr.GetString("GetBumpTestPoints"));
            }
        }
    }
}
