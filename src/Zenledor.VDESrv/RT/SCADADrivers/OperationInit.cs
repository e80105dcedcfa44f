/*
 * Defines a SCADA init operation that does no device work: it only loads its display name from the
 * string resources, leaves the initialize, finalize and request hooks empty, and gives no data.
 */
using System;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.VDECommon;
using Zenledor.Astd3DataFiles;
using Zenledor.VDEConnectivity;
using ICSharpCode.SharpZipLib.Zip;
using Zenledor.VD_SCADA_Facade;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  /// <summary>
  /// Init operation with no device work; every hook is empty and GetData returns null.
  /// </summary>
  class OperationInit : BaseOperation {
    public OperationInit(string dbName, ClientHandler clientHandler, string deviceName, VD_SCADA_Facade.VDScadaFacade facade, UInt32 deviceIndex)
      : base(dbName, clientHandler, deviceName, deviceIndex)
    {
      // If the string resources cannot be found, the name becomes the key wrapped in "##".
      m_SCADAOperationName = ResourceLoaderStr.GetString("RTName_SCADAOperation_Init");
    }

    protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
    {
    }

    protected override void OnFinalize()
    {
    }

    protected override void OnRequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep)
    {
    }

    protected override void OnGetData(out object ppUnk)
    {
      // C# requires an out parameter to be assigned before returning, even when there is no data.
      ppUnk = null;
    }
  }
}
