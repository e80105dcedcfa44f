/*
 * Passive converter that stores the OrbitCOM_DO data object, device configuration string and
 * channel count given to IOrbitConverterInit.Initialize and exposes them read-only. Reset, Convert
 * and FinalConvert do nothing, report 0 percent and yield null.
 */
using System;
using Zenledor.Astd3DataFiles;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class ConverterOrbit : IAstdDevConverter, IOrbitConverterInit {

    OrbitCOM_DO m_DataObject;
    public OrbitCOM_DO DataObject { get { return m_DataObject; } }

    string m_DeviceCfg;
    public string DeviceCfg { get { return m_DeviceCfg; } }

    ushort m_ChannelCount;
    public ushort ChannelCount { get { return m_ChannelCount; } }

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

    void IOrbitConverterInit.Initialize(object dataObject, string bstrDeviceCfg, ushort channelCount)
    {
      // An object of another type leaves DataObject null, while the configuration string and
      // channel count are still stored.
      m_DataObject = dataObject as OrbitCOM_DO;
      m_DeviceCfg = bstrDeviceCfg;
      m_ChannelCount = channelCount;
    }

    void IOrbitConverterInit.Finalize()
    {
    }

    #endregion

  }
}
