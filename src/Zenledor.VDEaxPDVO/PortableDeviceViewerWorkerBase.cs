/*
 * Hosts a portable-device route viewer (an ActiveX control) and feeds it device and route data
 * built from the plant structure. Callers run CreateActiveX first, then Initialize, which sends
 * the COM object the devices without routes and registers a callback object. Each time the
 * callback raises BeforeLoadRoutes, routes are fetched from the structure controller and grouped
 * by device type in m_dicRoutesList and m_dicIDRoutes. The devices are then rebuilt with their
 * routes and sent back to the COM object. Devices whose serial number does not parse as UInt32 are
 * left out of every device list and reported once, after initialisation. DestroyActiveX clears the
 * object and disposes the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

using Zenledor.Astd3DataFiles;

namespace Zenledor.VDEaxPDVO
{
  /// <summary>
  /// Класс обеспечивает функциональность перехода по маршрутам портативного прибора
  /// </summary>
  public class PortableDeviceViewerWorkerBase
  {
    /// <summary>
    /// Goes between per-device fragments in the warning text, so two bad devices produce "A, B"
    /// with no trailing delimiter.
    /// </summary>
    private const string DEVICE_DELIMETER = ", ";
    /// <summary>
    /// Shown instead of a type short name when the device type lookup returns null.
    /// </summary>
    private const string UNDEFINED_DEVICE_TYPE = "?";

    /// <summary>
    /// Событие наступает перед инициализацией данного класса 
    /// </summary>
    public event EventHandler OnInitializing_ActiveX;			//Handler(System.Object,System.EventArgs)

    /// <summary>
    /// Событие наступает перед загрузкой маршрутов для устройства
    /// </summary>
    public event EventHandler BeforeLoadRoutes;						//Handler(System.Object,System.EventArgs)

    //Данные
    protected System.Windows.Forms.AxHost m_ActiveX; //Интерфейс 
    /// <summary>
    /// Stored by Initialize; the same delegate is also handed to the callback object.
    /// </summary>
    private UpdateExternalData m_ChangesInformator;    
    private readonly Zenledor.Astd3DataFiles.Astd3RouteFile m_RouteFile;
    /// <summary>
    /// The empty initializer is overwritten by the constructor with the temp directory. That path
    /// goes to both the callback object and the COM Initialize call.
    /// </summary>
    private readonly string m_RouteFilePath = "";

    /// <summary>
    /// Created anew on every Initialize; its BeforeLoadRoutes event drives all route loading in
    /// this class.
    /// </summary>
    private VELDELIX_PortDev_XCallback m_XCallback;
    protected VELDELIX_PortDev_XLib.IVDST_PortDev_XMgr m_ViewObject;
    private VDEHModel.VDEStructureConfigController m_structCfgController;
    private Zenledor.VDEHModel.StructNode m_StructNodeLoaded;
    /// <summary>
    /// Filled by PrepareRoutesData, which clears it first. When identifiers repeat, only the first
    /// route with a given identifier is kept.
    /// </summary>
    protected Dictionary<Guid, VDEHModel.RouteNode> m_dicIDRoutes; //Словарь по идентификатору маршрута
    /// <summary>
    /// Stays null until PrepareRoutesData runs. LoadDevicesInfoDataWithoutRoutes never reads it, so
    /// Initialize can run before any routes exist.
    /// </summary>
    private Dictionary<Zenledor.DomainObjects.DataSourceTypes, List<PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteData>> m_dicRoutesList; 
    /// <summary>
    /// Set without routes in Initialize and replaced with a route-filled array on every
    /// BeforeLoadRoutes.
    /// </summary>
    private PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList[] m_DeviceConfigInfo; //Конфигурация всех портативных приборов.
    private Zenledor.VDEAppControllers.VDEConnectionController m_ConectionController;



    /// <summary>
    /// Инициализирует новый экземпляр класса PortableDeviceViewerWorkerBase.
    /// </summary>
    public PortableDeviceViewerWorkerBase()
    {
      // This instance is only cleared later, never replaced, so the object passed to the callback
      // and exposed through DicIDRoutes is the one this class keeps filling.
      m_dicIDRoutes = new Dictionary<Guid, VDEHModel.RouteNode>();
      m_RouteFile = new Zenledor.Astd3DataFiles.Astd3RouteFile();
      m_RouteFilePath = System.IO.Path.GetTempPath();
      m_ChangesInformator = null;
    }


    /// <summary>
    /// COM - объект
    /// </summary>
    public System.Windows.Forms.AxHost ActiveX
    {
      get { return m_ActiveX; }
    }


    /// <summary>
    /// Интерфейс COM - объекта
    /// </summary>
    public VELDELIX_PortDev_XLib.IVDST_PortDev_XMgr ViewObject
    {
      get { return m_ViewObject; }
    }


    /// <summary>
    /// Словарь маршрутов по идентификатору
    /// </summary>
    public Dictionary<Guid, VDEHModel.RouteNode> DicIDRoutes
    {
      get { return m_dicIDRoutes; }
    }

    
    /// <summary>
    /// Создает COM - объект
    /// </summary>
    /// <param name="parentControl">Родительский контрол для COM - объекта</param>
    public void CreateActiveX(Control parentControl)
    {
      // Both fields are reset first, so they remain null if creating the control throws.
      m_ActiveX = null;
      m_ViewObject = null;
      // Layout is suspended while the docked control is added, so the parent lays out once at
      // ResumeLayout.
      parentControl.SuspendLayout();
      m_ActiveX = new AxVELDELIX_PortDev_XLib.AxVELDELIX_PortDev_X();

      ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).BeginInit();
      // 
      // axVELDELIX_PortDev_X1
      // 
      m_ActiveX.Dock             = DockStyle.Fill;
      m_ActiveX.TabIndex         = 0;
      m_ActiveX.Name             = "AxVELDELIX_PortDexcv_X";
      parentControl.Controls.Add(m_ActiveX);
      ((System.ComponentModel.ISupportInitialize)(m_ActiveX)).EndInit();
      parentControl.ResumeLayout(true);

      // GetOcx is called only after the control is initialised and parented. Initialize and
      // _BeforeLoadRoutes both use m_ViewObject, so CreateActiveX must come first.
      m_ViewObject = (VELDELIX_PortDev_XLib.IVDST_PortDev_XMgr)m_ActiveX.GetOcx();
    }


    /// <summary>
    /// Инициализация COM - объекта
    /// </summary>
    /// <param name="connController">VDE контроллер</param>
    /// <param name="currentNode">Текущий узел</param>
    /// <param name="changesInformator">Делегат обновления данных</param>
    public void Initialize(Zenledor.VDEAppControllers.VDEConnectionController connController, Zenledor.VDEHModel.StructNode currentNode, UpdateExternalData changesInformator)
    {
      m_StructNodeLoaded  = currentNode;
      m_ConectionController = connController;
      // The structure controller must exist before the device queries below, which all go through
      // it.
      m_structCfgController = new VDEHModel.VDEStructureConfigController(m_ConectionController, Zenledor.VDEHModel.ClientMode.EditingMode, Zenledor.VDEHModel.CurrentStructure.PlantStructure);
      // The invalid list is computed once here and used twice: to size the device array and for
      // the warning shown at the end.
      var invalidDeviceNodes = GetInvalidDeviceConfigurations();
      m_DeviceConfigInfo = LoadDevicesInfoDataWithoutRoutes(invalidDeviceNodes);

      // The handler is copied to a local so the null check and the call see the same delegate.
      var handler = OnInitializing_ActiveX;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }

      m_ChangesInformator  = changesInformator;
      m_XCallback = new VELDELIX_PortDev_XCallback(connController, m_DeviceConfigInfo, m_StructNodeLoaded, m_structCfgController, m_dicIDRoutes, m_RouteFilePath, changesInformator);
      // Removing before adding keeps exactly one subscription. On the freshly created callback the
      // removal finds nothing.
      m_XCallback.BeforeLoadRoutes -= _BeforeLoadRoutes;
      m_XCallback.BeforeLoadRoutes += _BeforeLoadRoutes;
      // The callback is registered before the COM Initialize call.
      m_ViewObject.SetCallback((VELDELIX_PortDev_XLib.VELDELIX_PortDev_XCallback)m_XCallback);
      
      //Note: this string used to ignore warning CA1720:IdentifiersShouldNotContainTypeNames
      object[] DeviceConfigInfo = m_DeviceConfigInfo;
      // The assignment above relies on array covariance, so the COM call receives the device array
      // viewed as object[]. The running language is passed as uint.
      m_ViewObject.Initialize(m_RouteFilePath, DeviceConfigInfo, (uint) Zenledor.VDECommon.CommonLocaleInfo.GetVdeRunningLanguage());
      //Показываем сообщение только после инициализации COM объекта т.к. иначе сообщение перехватит CWnd
      ShowInvalidDeviceConfigurationsMessage(invalidDeviceNodes);
    }


    /// <summary>
    /// Деинициализация COM - объекта
    /// </summary>
    public void DestroyActiveX()
    {
      // The interface reference is dropped first. A second call then stops at the null check, so
      // the method can be called repeatedly.
      m_ViewObject = null;
      if (m_ActiveX == null)
        return;
      // The control is detached from its container before Dispose.
      m_ActiveX.ContainingControl.Controls.Remove(m_ActiveX);
      m_ActiveX.Dispose();
      m_ActiveX = null;
    }


    /// <summary>
    /// Получить некорректные PortableDeviceNode
    /// </summary>
    private List<VDEHModel.PortableDeviceNode> GetInvalidDeviceConfigurations()
    {
      var deviceNodes = m_structCfgController.GetPortableDeviceList();
      // Capacity equals the total device count, the most that can be invalid.
      var invalidDeviceNodes = new List<VDEHModel.PortableDeviceNode>(deviceNodes.Count); //На крайний случай
      foreach (KeyValuePair<Guid, VDEHModel.PortableDeviceNode> nodePair in deviceNodes)
      {
        var deviceNode = nodePair.Value;
        uint deviceNumber;
        // A serial is valid only if it parses as UInt32. For example "12345" passes, while "12A",
        // "-1", "4294967296" (overflow), empty and null all fail.
        if (!UInt32.TryParse(deviceNode.DeviceProperties.SerialNumber, out deviceNumber))
          invalidDeviceNodes.Add(deviceNode);
      }
      return invalidDeviceNodes;
    }


    /// <summary>
    /// Показать сообщение об приборах с некорректным серийным номером
    /// </summary>
    /// <param name="invalidDeviceNodes">Узлы с некоррестным серийным номером</param>
    private void ShowInvalidDeviceConfigurationsMessage(List<VDEHModel.PortableDeviceNode> invalidDeviceNodes)
    {
      // With an empty list no message box is shown.
      if (invalidDeviceNodes.Count > 0)
      {
        string formattedDeviceItems = String.Empty;
        
        // This format receives the type short name as argument 0 and the serial number as argument
        // 1.
        var deviceItemFormat = ResourceLoaderStr.GetString("CheckConfigurationError_InvalidSerialNumberDeviceFmt");
        //Флаг: у первого элемента списка приборов нет разделителя.
        bool needAddDelimeter = false;
        
        foreach (VDEHModel.PortableDeviceNode badDeviceNode in invalidDeviceNodes)
        {
          if (needAddDelimeter)
          {
            formattedDeviceItems += DEVICE_DELIMETER;
          }
          var deviceType = m_structCfgController.RefTbl.DeviceTypes.GetDeviceType(badDeviceNode.DeviceProperties.DeviceType);
          var deviceTypeName = UNDEFINED_DEVICE_TYPE;
          if (deviceType != null)
            deviceTypeName = deviceType.DeviceTypeShortName;
          // Each fragment is appended by string concatenation; the flag set below adds the
          // delimiter before every item after the first.
          formattedDeviceItems += String.Format(deviceItemFormat, deviceTypeName, badDeviceNode.DeviceProperties.SerialNumber);
          needAddDelimeter = true;
        }
        //Выводим сообщение об ошибке
        var captionText = ResourceLoaderStr.GetString("CheckConfigurationError_Caption");
        // The whole joined list becomes argument 0 of the message format.
        var messageText = String.Format(ResourceLoaderStr.GetString("CheckConfigurationError_InvalidSerialNumbersFmt"), formattedDeviceItems);
        // The ActiveX control is passed as the message box owner.
        VDECommonGUI.VdeMessageBox.Show(m_ActiveX, messageText, captionText, MessageBoxIcon.Warning);
      }
    }


    /// <summary>
    /// Событие наступает непосредственно перед загрузкой маршрутов для устройства
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void _BeforeLoadRoutes(object sender, VELDELIX_PortDev_XCallback.RoutesArgs e)
    {
      var handler = BeforeLoadRoutes;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
      // The last known program version for the requested device type is written into the args for
      // the callback.
      e.LastKnownProgramVersion = this.m_StructNodeLoaded.FStruct.Controller.GetLastProgramVersionFor(e.DeviceType);
      // This must run before LoadDevicesInfoData and GetAllDeviceTypesRouteList, because both read
      // the m_dicRoutesList it rebuilds.
      PrepareRoutesData(e);
      
      //Устройства
      m_DeviceConfigInfo = LoadDevicesInfoData();
      // The refreshed array, now carrying routes, is handed back through the args.
      e.SetDeviceConfigInfo(m_DeviceConfigInfo);
      // Loads one route list per device type that has routes.
      m_ViewObject.LoadRoutes(GetAllDeviceTypesRouteList());
    }


    /// <summary>
    /// Загрузка данных об устройствах
    /// </summary>
    /// <param name="invalidDeviceNodes"></param>
    /// <returns></returns>
    private PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList[] LoadDevicesInfoDataWithoutRoutes(List<VDEHModel.PortableDeviceNode> invalidDeviceNodes)
    {
      var deviceNodes = m_structCfgController.GetPortableDeviceList();
      // The size is all devices minus invalid ones; for example, 5 devices with 2 bad serials give
      // 3 slots. The loop skips exactly the same nodes by the same parse test, so i ends at the
      // array length.
      var result = new PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList[deviceNodes.Count - invalidDeviceNodes.Count];
      int i = 0;
      foreach (KeyValuePair<Guid, VDEHModel.PortableDeviceNode> nodePair in deviceNodes)
      {
        var deviceNode = nodePair.Value;
        uint deviceNumber;
        if (!UInt32.TryParse(deviceNode.DeviceProperties.SerialNumber, out deviceNumber))
          continue; 
        var dsType = deviceNode.DeviceProperties.DeviceType;
        result[i] = new PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList();
        // The domain device type is converted to the COM type before being set.
        result[i].SetType(DevicesTypes.ConvertDeviceType(dsType));
        result[i].SetDeviceNumber(deviceNumber);
        i++;
      }
      return result;
    }


    /// <summary>
    /// Загрузка данных об устройствах
    /// </summary>
    /// <returns></returns>
    private PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList[] LoadDevicesInfoData()
    {
      // The invalid nodes are recomputed on every call, so serial edits made since Initialize are
      // reflected in the array size.
      var invalidDeviceNodes = GetInvalidDeviceConfigurations();
      var deviceNodes = m_structCfgController.GetPortableDeviceList();
      var result = new PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList[deviceNodes.Count - invalidDeviceNodes.Count];
      int i = 0;
      foreach (KeyValuePair<Guid, VDEHModel.PortableDeviceNode> nodePair in deviceNodes)
      {
        var deviceNode = nodePair.Value;

        uint deviceNumber;
        if (!UInt32.TryParse(deviceNode.DeviceProperties.SerialNumber, out deviceNumber))
          continue;

        var dsType = deviceNode.DeviceProperties.DeviceType;
        result[i] = new PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList();
        result[i].SetType(DevicesTypes.ConvertDeviceType(dsType));
        result[i].SetDeviceNumber(deviceNumber);
        // Every route of the device's type is attached, so two devices of the same type receive
        // the same route data items.
        LoadRoutesDataForDevice(dsType, (PDObjects_DeviceInterfacesLib.IAstdCommon_ObjectRefArray)result[i]);
        i++;
      }
      return result;
    }


    //Загружает в VDE_DLL все маршруты всех устройств по порядку
    private PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList[] GetAllDeviceTypesRouteList()
    {
      // There is one entry per device type with at least one route; types without routes are
      // absent. Order follows dictionary enumeration.
      var result = new PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList[m_dicRoutesList.Count];
      int index = 0;
      foreach (var pair in m_dicRoutesList)
      {
        var dsType = pair.Key;
        PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList routeList = new PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteList();
        result[index++] = routeList;
        // Unlike the per-device lists, these per-type lists get no device number.
        routeList.SetType(DevicesTypes.ConvertDeviceType(dsType));
        LoadRoutesDataForDevice(dsType, (PDObjects_DeviceInterfacesLib.IAstdCommon_ObjectRefArray)routeList);
      }
      return result;
    }


    /// <summary>
    /// Подготавливает маршруты в удобный для использования вид
    /// </summary>
    /// <param name="args"></param>
    private void PrepareRoutesData(VELDELIX_PortDev_XCallback.RoutesArgs args)
    {
      // The dictionary is cleared rather than replaced, keeping the instance shared with the
      // callback and DicIDRoutes. m_dicRoutesList, by contrast, is rebuilt as a new object.
      m_dicIDRoutes.Clear();
      m_dicRoutesList = new Dictionary<Zenledor.DomainObjects.DataSourceTypes, List<PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteData>>();
      var routesNode = CreateValidRoutesNode(args);
      // RoutesNode is indexed from 1 to Count inclusive.
      for (int i = 1; i <= routesNode.Count; i++)
      {
        var route   = routesNode[i];
        var dsType  = route.RProperties.DeviceTypeID;
        PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteData AstdRouteConvItem = new PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteData();
        AstdRouteConvItem.SetRouteName(route.RProperties.Name);
        AstdRouteConvItem.SetID(route.RProperties.Identifier);
        // Each boolean flag is passed to COM as a byte, 1 for true and 0 for false.
        AstdRouteConvItem.SetCustomRegimeParameters((route.RProperties.IsRegimeInput ? (byte)1 : (byte)0));
        AstdRouteConvItem.SetCustomRotationFrequency((route.RProperties.IsRotationsInput ? (byte)1 : (byte)0));
        AstdRouteConvItem.SetAutoSendRouteFile((route.RProperties.IsAutoSendRouteFile ? (byte)1 : (byte)0));
        AstdRouteConvItem.SetSoftwareVersion(route.RouteDO.GetDeviceProgramVersion());
        
        // A duplicate identifier is not indexed again, yet its converted item is still added to
        // the type list below.
        if (!m_dicIDRoutes.ContainsKey(route.RProperties.Identifier))
          m_dicIDRoutes.Add(route.RProperties.Identifier, route);
        
        //По типу устройства и по перечню переданных для него маршрутов
        List<PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteData> list;
        // Routes are grouped by DeviceTypeID, and a list is created the first time a type is seen.
        if (!m_dicRoutesList.TryGetValue(dsType, out list))
        {
          list = new List<PDObjects_DeviceInterfacesLib.AstdDict_PortableDeviceRouteData>();
          m_dicRoutesList.Add(dsType, list);
        }
        list.Add(AstdRouteConvItem);
      }
    }


    /// <summary>
    /// Загружает в VDE_DLL информацию о маршрутах для устройства определённого типа
    /// </summary>
    /// <param name="dsType">Тип устройства</param>
    /// <param name="Routes">Данные по маршруту</param>
    private void LoadRoutesDataForDevice(Zenledor.DomainObjects.DataSourceTypes dsType, PDObjects_DeviceInterfacesLib.IAstdCommon_ObjectRefArray Routes)
    {
      // A device type with no routes adds nothing, leaving the array empty.
      if (m_dicRoutesList.ContainsKey(dsType))
      {
        var list = m_dicRoutesList[dsType];
        foreach (var l in list)
        {
          Routes.add(l);
        }
      }
    }


    /// <summary>
    /// Создает список маршрутов с учетом активной конфигурации
    /// </summary>
    /// <param name="args">Данные конфигурации</param>
    /// <returns>Список маршрутов</returns>
    private VDEHModel.RoutesNode CreateValidRoutesNode(VELDELIX_PortDev_XCallback.RoutesArgs args)
    {
      // Exactly one of the three ids is set from the loaded node; the other two stay Guid.Empty.
      // Any other node type throws.
      var operOrgId  = Guid.Empty;
      var operPlantId = Guid.Empty;
      var operWrkshpId = Guid.Empty;
      if (this.m_StructNodeLoaded is VDEHModel.WorkShopNode)
      {
        operWrkshpId = ((VDEHModel.WorkShopNode)m_StructNodeLoaded).Identifier;
      }
      else if (this.m_StructNodeLoaded is VDEHModel.PlantNode)
      {
        operPlantId = ((VDEHModel.PlantNode)m_StructNodeLoaded).Identifier;
      }
      else if (this.m_StructNodeLoaded is VDEHModel.OrganizationNode)
      {
        operOrgId = ((VDEHModel.OrganizationNode)m_StructNodeLoaded).Identifier;
      }
      else
      {
        throw new System.NotImplementedException(
          "PortableDeviceViewerWorkerBase: отсутствует алгоритм формирования списка маршрутов для данного значения узла.");
      }

      var refDataObj = new Zenledor.VDEFacade.RefTableDataObject("Zenledor.VDESrv.GetRoutesOperation+DeviceConnectionParameters");
      refDataObj.Text = "Данные для валидации маршрутов";
      // Each row pairs a property name with its value; the device type is sent as int, and
      // UseRoutesForAllDevices is always true.
      refDataObj.AddValuesByPropertyNames(new object[,] {
        {"DeviceType", (int)args.DeviceType},
        {"ProgramVersion", args.ProgramVersion},
        {"SerialNumber", args.SerialNumber},
        {"UseRoutesForAllDevices", true}});


      var refDataObjs = new Zenledor.VDEFacade.RefTableDataObjects();
      refDataObjs.AddDataObject(refDataObj);
      // The three scope ids plus the validation parameters select the routes returned by the
      // structure controller.
      var dos = this.m_StructNodeLoaded.FStruct.Controller.GetRoutes(operOrgId, operPlantId, operWrkshpId, refDataObjs);
      var factoryArgs = new VDEHModel.RoutesNode.NodeFactoryArgs();
      // ParentWorkshop is set only when the loaded node is a workshop and is null for plant or
      // organisation scope.
      factoryArgs.ParentWorkshop = m_StructNodeLoaded is VDEHModel.WorkShopNode ? (VDEHModel.WorkShopNode) m_StructNodeLoaded : null;
      factoryArgs.RouteDOs = dos;
      return VDEHModel.RoutesNode.NodeFactory(this.m_StructNodeLoaded.FStruct, factoryArgs);      
    }
    
  }
}
