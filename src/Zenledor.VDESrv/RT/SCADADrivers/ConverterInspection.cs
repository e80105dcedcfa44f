/*
 * Passive converter that stores the device data, device configuration string and measurement time
 * given to IInspectionConverterInit.Initialize and exposes them as read-only properties. Reset,
 * Convert and FinalConvert do nothing, report 0 percent and yield null, and OperationInspection
 * copies the three values in its OnInitialize.
 */
using System;
using Zenledor.Astd3DataFiles;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class ConverterInspection : IAstdDevConverter, IInspectionConverterInit {

    IDeviceData m_DeviceData;
    public IDeviceData DeviceData { get { return m_DeviceData; } }

    string m_DeviceCfg;
    public string DeviceCfg { get { return m_DeviceCfg; } }

    DateTime m_MesurementTime;
    public DateTime MesurementTime { get { return m_MesurementTime; } }

    #region IAstdDevConverter Members

    void IAstdDevConverter.Reset()
    {
    }

    void IAstdDevConverter.Convert(UInt32 dwNumBlocks, ref tagAstdDev_DataBlock pDataBlocks, out Byte pbPercent)
    {
      pbPercent = 0;
    }

    void IAstdDevConverter.FinalConvert(UInt32 dwNumBlocks, ref tagAstdDev_DataBlock pDataBlocks, out object ppvObject)
    {
      ppvObject = null;
    }

    #endregion

    #region init

    void IInspectionConverterInit.Initialize(object deviceDataObject, string bstrDeviceCfg, DateTime mesurementTime)
    {
      // An object that does not implement IDeviceData leaves DeviceData null, while the other two
      // values are still stored.
      m_DeviceData = deviceDataObject as IDeviceData;
      m_DeviceCfg = bstrDeviceCfg;
      m_MesurementTime = mesurementTime;
    }

    void IInspectionConverterInit.Finalize()
    {
    }

    #endregion
  }





}
