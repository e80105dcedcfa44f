/*
 * Passive converter that stores the ParamsED_DO data object and device configuration string given
 * to IParamsEDConverterInit.Initialize and exposes them read-only. Its conversion methods do
 * nothing, report 0 percent and yield null.
 */
using System;
using Zenledor.Astd3DataFiles;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.VDEConnectivity;
using Zenledor.VDEScripting;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class ConverterParamsED : IAstdDevConverter, IParamsEDConverterInit {

    ParamsED_DO m_DataObject;
    public ParamsED_DO DataObject { get { return m_DataObject; } }

    string m_DeviceCfg;
    public string DeviceCfg { get { return m_DeviceCfg; } }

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

    void IParamsEDConverterInit.Initialize(object dataObject, string bstrDeviceCfg)
    {
      // An object of another type leaves DataObject null; the configuration string is stored
      // regardless.
      m_DataObject = dataObject as ParamsED_DO;
      m_DeviceCfg = bstrDeviceCfg;
    }

    void IParamsEDConverterInit.Finalize()
    {
    }

    #endregion
  }
}
