/*
 * Passive converter that only carries the DeviceConfiguration_DO passed to
 * ICfgConverterInit.Initialize. Its conversion methods do nothing, report 0 percent and yield
 * null, and OperationCfg reads DataObject to get the object it fills.
 */
using System;
using Zenledor.Astd3DataFiles;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class ConverterCfg : IAstdDevConverter, ICfgConverterInit {

    DeviceConfiguration_DO m_DataObject;
    public DeviceConfiguration_DO DataObject { get { return m_DataObject; } }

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

    void ICfgConverterInit.Initialize(object dataObject)
    {
      // An object of any other type leaves DataObject null.
      m_DataObject = dataObject as DeviceConfiguration_DO;
    }

    void ICfgConverterInit.Finalize()
    {
    }

    #endregion
  }
}
