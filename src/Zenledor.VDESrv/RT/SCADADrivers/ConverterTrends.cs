/*
 * Passive converter that stores the trend family data object, device configuration string and
 * trend converter settings given to ITrendsConverterInit.Initialize and exposes them read-only.
 * Reset, Convert and FinalConvert do nothing, report 0 percent and yield null.
 */
using System;
using Zenledor.Astd3DataFiles;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class ConverterTrends : IAstdDevConverter, ITrendsConverterInit {

    DeviceTrendFamilyCOM_DO m_DataObject;
    public DeviceTrendFamilyCOM_DO DataObject { get { return m_DataObject; } }

    string m_DeviceCfg;
    public string DeviceCfg { get { return m_DeviceCfg; } }

    ITrendConverterCfg m_TrendConverterCfg;
    public ITrendConverterCfg TrendConverterCfg { get { return m_TrendConverterCfg; } }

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

    /// <summary>
    /// Both objects are cast with as, so an object of the wrong type leaves that property null;
    /// primaryLang is accepted but not stored.
    /// </summary>
    void ITrendsConverterInit.Initialize(object dataObject, string bstrDeviceCfg, object trendConverterCfg, UInt16 primaryLang)
    {
      m_DataObject = dataObject as DeviceTrendFamilyCOM_DO;
      m_DeviceCfg = bstrDeviceCfg;
      m_TrendConverterCfg = trendConverterCfg as ITrendConverterCfg;
    }

    void ITrendsConverterInit.Finalize()
    {
    }

    #endregion
  }
}
