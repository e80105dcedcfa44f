/*
 * Reads a device's configuration through the facade's asynchronous configuration calls.
 * RequestData with the ALL step clears the converter's data object and starts the read. GetData is
 * then polled: it copies the configuration string into the data object once the facade supplies it
 * and returns progress until the facade reports Done, when it returns the filled object. Finalize
 * cancels a read that is still executing and waits for it to stop.
 */
using System;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.Astd3DataFiles;
using Zenledor.VDEConnectivity;
using Zenledor.VD_SCADA_Facade;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class OperationCfg : BaseOperation {

    /// <summary>
    /// The facade, used through its configuration interface.
    /// </summary>
    IConfiguration m_FacadeCfg;

    DeviceConfiguration_DO m_DataObject;
    /// <summary>
    /// Set once the configuration string has been copied into m_DataObject, so later polls do not
    /// fetch it again.
    /// </summary>
    bool m_DataObjectCreated;
    /// <summary>
    /// Set when a poll sees Done; every later GetData returns null until the next RequestData.
    /// </summary>
    bool m_HasFinished;

    public OperationCfg(string dbName, ClientHandler clientHandler, string deviceName, VD_SCADA_Facade.VDScadaFacade facade, UInt32 deviceIndex)
      : base(dbName, clientHandler, deviceName, deviceIndex)
    {
      m_FacadeCfg = facade;
      m_DataObject = null;
      m_DataObjectCreated = false;
      m_HasFinished = false;
      m_SCADAOperationName = ResourceLoaderStr.GetString("RTName_SCADAOperation_Cfg");
    }

    protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
    {
      // Requires a ConverterCfg; any other converter type makes this line throw.
      m_DataObject = (pIAstdDevConverter as ConverterCfg).DataObject;
    }

    protected override void OnFinalize()
    {
      OperationState opState = new OperationState();
      try
      {
        opState = m_FacadeCfg.GetConfigurationOperationState();
      }
      catch (Exception ex)
      {
        ProcessException(ex);
      }
      // Cancellation is requested only while the facade still reports the read as executing.
      if (opState.ExecutionState == ExecutionState.Executing)
      {
        try
        {
          m_FacadeCfg.CancelConfigurationAsync();
        }
        catch (Exception ex)
        {
          ProcessException(ex);
        }
      }
      // Polls every PAUSE_FOR_CANCEL_INTERVAL ms and gives up after WAIT_FOR_CANCEL_INTERVAL ms in
      // total, i.e. at most 600 polls of 100 ms; the state is always queried at least once.
      Int32 dwWaited = 0;
      do
      {
        try
        {
          opState = m_FacadeCfg.GetConfigurationOperationState();
        }
        catch (Exception ex)
        {
          ProcessException(ex);
        }
        if (opState.ExecutionState != ExecutionState.Executing)
        {
          break;
        }
        System.Threading.Thread.Sleep(PAUSE_FOR_CANCEL_INTERVAL); dwWaited += PAUSE_FOR_CANCEL_INTERVAL;
      } while (dwWaited < WAIT_FOR_CANCEL_INTERVAL);
    }

    protected override void OnRequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep)
    {
      // Only the ALL step starts a read; other step types leave the state unchanged.
      if (eCmdStep == E_ASTDDEV_CMD_STEP_TYPE.ASTD_CMD_STEP_TYPE_ALL)
      {
        ((IAstdDevConfiguration_DO)m_DataObject).Clear();
        m_DataObjectCreated = false;
        m_HasFinished = false;
        try
        {
          m_FacadeCfg.GetConfigurationAsync(m_DeviceIndex);
        }
        catch (Exception ex)
        {
          ProcessException(ex);
        }
      }      
    }

    protected override void OnGetData(out object ppUnk)
    {
      ppUnk = null;

      if (m_HasFinished)                            //previous state was completed, return from function
        return;

      OperationState opState = new OperationState();
      try
      {
        opState = m_FacadeCfg.GetConfigurationOperationState();
      }
      catch (Exception ex)
      {
        ProcessException(ex);
      }


      if (!m_DataObjectCreated)
      { //do data object
        // The string is fetched once the read is executing or done; if the facade has nothing yet,
        // the next poll tries again.
        if (opState.ExecutionState == ExecutionState.Executing || opState.ExecutionState == ExecutionState.Done)
        {
          string data = null;
          bool dataObtained = false;

          try
          {
            dataObtained = m_FacadeCfg.GetConfigurationDO(out data);
          }
          catch (Exception ex)
          {
            ProcessException(ex);
          }
          if (dataObtained)
          {
            ((IAstdDevConfiguration_DO)m_DataObject).setData(data);
            m_DataObjectCreated = true;
          }
        }
      }
      //set output param
      m_HasFinished = (opState.ExecutionState == ExecutionState.Done);
      if (m_HasFinished)
      {
        ppUnk = m_DataObject;
      }
      else
      {
        // While the read is still running, the caller gets the current progress value instead of
        // data.
        ppUnk = new Percent(opState.ProgressValue);
      }
    }



  }
}
