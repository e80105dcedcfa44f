/*
 * Device driver that binds a facade and a device index, then creates a fresh operation object for
 * each requested operation ID. Initialize must run before GetOperation, because it takes the
 * facade from the port access object and parses the device index from the address XML. Every
 * operation built afterwards shares that facade and index with the database name, client handler
 * and device name, and unknown operation IDs raise SCADADriverException.
 */
using System;
using System.Xml;
using System.Resources;
using Zenledor.VDEConnectivity;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class Driver : IAstdDevDriver {
    const String DEVICE_INDEX = "Index";

    string m_DBName;
    ClientHandler m_ClientHandler;
    string m_DeviceName;
    UInt32 m_DeviceIndex;
    VD_SCADA_Facade.VDScadaFacade m_Facade;

    /// <summary>
    /// Parses initString as XML and reads the root element's Index attribute as an unsigned number;
    /// for example, &lt;Device Index="3"/&gt; gives 3. Malformed XML, a missing attribute, or a
    /// non-numeric or negative value throws instead of returning.
    /// </summary>
    UInt32 ExtractDeviceIndex(string initString)
    {
      XmlDocument xmlDoc = new XmlDocument();
      xmlDoc.LoadXml(initString);
      return UInt32.Parse(xmlDoc.DocumentElement.Attributes[DEVICE_INDEX].Value);
    }

    public Driver(string dbName, ClientHandler clientHandler, string deviceName)
    {
      m_DBName = dbName;
      m_ClientHandler = clientHandler;
      m_DeviceName = deviceName;
    }

    #region IAstdDevDriver Members

    void IAstdDevDriver.Initialize(object pPortAccessObject, string bstrAddress, UInt32 dwLangID)
    {
      // A port access object that is not a VDScadaFacade leaves m_Facade null, and the operations
      // then receive null.
      m_Facade = pPortAccessObject as VD_SCADA_Facade.VDScadaFacade;
      m_DeviceIndex = ExtractDeviceIndex(bstrAddress);
    }

    void IAstdDevDriver.Finalize()
    {
    }

    void IAstdDevDriver.GetOperation(UInt32 dwOperationID, out IAstdDevOperation pIAstdDevOperation)
    {
      pIAstdDevOperation = null;
      // Each call returns a new operation, so no two requests share progress or result state.
      E_ASTDDEV_OPERATION_IDS ope_type = (E_ASTDDEV_OPERATION_IDS)dwOperationID;
      switch (ope_type)
      {
        case E_ASTDDEV_OPERATION_IDS.ASTD_ASTDDEV_OPERATION_ID_INIT:
          {
            pIAstdDevOperation = new OperationInit(m_DBName, m_ClientHandler, m_DeviceName, m_Facade, m_DeviceIndex);
          }
          break;
        case E_ASTDDEV_OPERATION_IDS.ASTD_ASTDDEV_OPERATION_ID_GET_PARAMS:
          {
            pIAstdDevOperation = new OperationParamsED(m_DBName, m_ClientHandler, m_DeviceName, m_Facade, m_DeviceIndex);
          }
          break;
        case E_ASTDDEV_OPERATION_IDS.ASTD_ASTDDEV_OPERATION_ID_GET_CFG:
          {
            pIAstdDevOperation = new OperationCfg(m_DBName, m_ClientHandler, m_DeviceName, m_Facade, m_DeviceIndex);
          }
          break;
        case E_ASTDDEV_OPERATION_IDS.ASTD_ASTDDEV_OPERATION_ID_GET_ORBITS:
          {
            pIAstdDevOperation = new OperationOrbit(m_DBName, m_ClientHandler, m_DeviceName, m_Facade, m_DeviceIndex);
          }
          break;
        case E_ASTDDEV_OPERATION_IDS.ASTD_ASTDDEV_OPERATION_ID_GET_INSPECTION:
          {
            pIAstdDevOperation = new OperationInspection(m_DBName, m_ClientHandler, m_DeviceName, m_Facade, m_DeviceIndex);
          }
          break;
        case E_ASTDDEV_OPERATION_IDS.ASTD_ASTDDEV_OPERATION_ID_GET_TRENDS:
          {
            pIAstdDevOperation = new OperationTrends(m_DBName, m_ClientHandler, m_DeviceName, m_Facade, m_DeviceIndex);
          }
          break;
        default:
          {
            // No inner exception is attached, because the only failure is that the ID has no
            // matching operation class.
            string reason = ResourceLoaderStr.GetString("RTMsg_OperationNotSupportedForSpecifiedDeviceType");
            string recom = "";
            throw new SCADADriverException(null, reason, recom);
          }
      }
    }

    void IAstdDevDriver.GetStatistics(out IAstdDevStatistics pIAstdDevStatistics)
    {
      pIAstdDevStatistics = null;
    }

    #endregion

  }
}
