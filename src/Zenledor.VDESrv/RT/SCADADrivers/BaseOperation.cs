/*
 * Base class for SCADA device operations: it implements IAstdDevOperation explicitly and forwards
 * Initialize, Finalize, RequestData and GetData to abstract hooks that subclasses fill in. Command
 * counts are always reported as zero and statistics as null. ProcessException turns any exception
 * into SCADADriverException, and Finalize swallows that type, so errors raised while finalizing do
 * not escape.
 */
using System;
using System.Resources;
using System.Net.Sockets;
using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT.SCADADrivers
{
  abstract class BaseOperation : IAstdDevOperation
  {
    /// <summary>
    /// Longest total wait, in milliseconds, that subclasses spend polling for a cancelled facade
    /// operation to stop; with the 100 ms pause below, that is at most 600 polls.
    /// </summary>
    protected const Int32 WAIT_FOR_CANCEL_INTERVAL = 60000;
    protected const Int32 PAUSE_FOR_CANCEL_INTERVAL = 100;

    protected string m_DBName = "";
    protected ClientHandler m_ClientHandler;
    protected string m_DeviceName = "";
    protected UInt32 m_DeviceIndex;
    protected string m_SCADAOperationName = "";

    public BaseOperation(string dbName, ClientHandler clientHandler, string deviceName, UInt32 deviceIndex)
    {
      m_DBName = dbName;
      m_ClientHandler = clientHandler;
      m_DeviceName = deviceName;
      m_DeviceIndex = deviceIndex;
    }

    #region IAstdDevOperation Members
    
    void IAstdDevOperation.Initialize(IAstdDevConverter pIAstdDevConverter, object varParams, out UInt32 pdwCmdCount)
    {
      // No commands are requested from the caller; only the hook does work.
      pdwCmdCount = 0;
      OnInitialize(pIAstdDevConverter, varParams);
    }

    void IAstdDevOperation.Finalize()
    {
      try
      {
        OnFinalize();
      }
      catch (SCADADriverException)
      {
        // Errors that OnFinalize routes through ProcessException end finalization silently.
        return;
      }
    }

    void IAstdDevOperation.RequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep, UInt32 dwGrantCmd, out UInt32 pdwUsedCmd)
    {
      pdwUsedCmd = 0;
      // dwGrantCmd is ignored, and zero commands are reported as used.
      OnRequestData(eCmdStep);
    }

    void IAstdDevOperation.GetData(out object ppUnk)
    {
      ppUnk = null;
      OnGetData(out ppUnk);
    }

    void IAstdDevOperation.GetStatistics(out IAstdDevStatistics pIAstdDevStatistics)
    {
      pIAstdDevStatistics = null;
    }

    #endregion

    #region Protected member functions

    protected abstract void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams);
    protected abstract void OnFinalize();
    protected abstract void OnRequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep);
    protected abstract void OnGetData(out object ppUnk);

    /// <summary>
    /// Never returns normally: it always throws SCADADriverException with ex as the inner
    /// exception, so code after a catch that calls it does not run. A SocketException gets a reason
    /// carrying its message and error code, plus a connect recommendation only for code 10061; any
    /// other exception uses its own message and an empty recommendation.
    /// </summary>
    protected void ProcessException(Exception ex)
    {
      if (ex is SocketException)
      {
        SocketException sockEx = ex as SocketException;
        string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_WinError"), ex.Message, sockEx.ErrorCode);
        string recommendation = (sockEx.ErrorCode == 10061 /*WSAECONNREFUSED*/) ? ResourceLoaderStr.GetString("RTMsg_AstdConnectError_Recom") : "";
        throw new SCADADriverException(ex, reason, recommendation);
      }
      string reason2 = ex.Message;
      string recommendation2 = "";
      throw new SCADADriverException(ex, reason2, recommendation2);
    }


    #endregion
  }
}
