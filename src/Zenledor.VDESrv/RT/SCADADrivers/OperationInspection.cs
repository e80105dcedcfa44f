/*
 * Downloads a device's inspection data as a ZIP archive through the facade's asynchronous
 * inspection calls and unpacks it into a file in the cache. RequestData with the ALL step discards
 * any earlier archive, creates a new temporary archive file and starts the download. GetData is
 * then polled: it pulls blocks into that file, unpacks it once hasMore signals the end, and
 * returns progress until the facade reports Done, when it returns the result file name. Finalize
 * cancels a download that is still executing, waits for it to stop and deletes the archive.
 */
using System;
using System.IO;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.VDECommon;
using Zenledor.Astd3DataFiles;
using Zenledor.VDEConnectivity;
using ICSharpCode.SharpZipLib.Zip;
using Zenledor.VD_SCADA_Facade;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  class OperationInspection : BaseOperation {
    
    /// <summary>
    /// The facade, used through its inspection interface.
    /// </summary>
    IInspection m_FacadeInspection;

    IDeviceData m_DeviceData;
    string m_DeviceCfg;
    DateTime m_MesurementTime;
    FileStream m_ZipFile;
    /// <summary>
    /// Passed to GetInspectionData; it is true only for the first block request after each
    /// RequestData.
    /// </summary>
    bool m_FirstBlock;
    string m_ResultFileName;
    /// <summary>
    /// Set once the archive has been unpacked, so later polls neither download nor unpack again.
    /// </summary>
    bool m_ResultFileCreated;
    bool m_HasFinished;

    /// <summary>
    /// Closes and deletes the temporary archive; it does nothing before the first RequestData,
    /// while m_ZipFile is still null.
    /// </summary>
    void DeleteZipFile()
    {
      if (m_ZipFile != null)
      {
        m_ZipFile.Close();
        if (File.Exists(m_ZipFile.Name))
        {
          File.Delete(m_ZipFile.Name);
        }
      }
    }

    /// <summary>
    /// Largest block, in bytes, requested from the facade per call, and also the size of the buffer
    /// used when unpacking.
    /// </summary>
    uint MAX_BUF_SIZE = 65536;

    public OperationInspection(string dbName, ClientHandler clientHandler, string deviceName, VD_SCADA_Facade.VDScadaFacade facade, UInt32 deviceIndex)
      : base(dbName, clientHandler, deviceName, deviceIndex)
    {
      m_FacadeInspection = facade;
      m_DeviceData = null;
      m_DeviceCfg = null;
      m_MesurementTime = DateTime.MinValue;
      m_ZipFile = null;
      m_FirstBlock = true;
      m_ResultFileName = "";
      m_ResultFileCreated = false;
      m_HasFinished = false;
      m_SCADAOperationName = ResourceLoaderStr.GetString("RTName_SCADAOperation_Inspection");
    }

    protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
    {
      // Requires a ConverterInspection; any other converter type makes these lines throw.
      m_DeviceData = (pIAstdDevConverter as ConverterInspection).DeviceData;
      m_DeviceCfg = (pIAstdDevConverter as ConverterInspection).DeviceCfg;
      m_MesurementTime = (pIAstdDevConverter as ConverterInspection).MesurementTime;
    }

    protected override void OnFinalize()
    {
      OperationState opState = new OperationState();
      try
      {
        opState = m_FacadeInspection.GetInspectionOperationState();
      }
      catch (Exception ex)
      {
        ProcessException(ex);
      }
      if (opState.ExecutionState == ExecutionState.Executing)
      {
        try
        {
          m_FacadeInspection.CancelInspectionAsync();
        }
        catch (Exception ex)
        {
          ProcessException(ex);
        }
      }
      Int32 dwWaited = 0;
      do
      {
        try
        {
          opState = m_FacadeInspection.GetInspectionOperationState();
        }
        catch (Exception ex)
        {
          ProcessException(ex);
        }
        if (opState.ExecutionState != ExecutionState.Executing)
        {
          break;
        }
        System.Threading.Thread.Sleep(PAUSE_FOR_CANCEL_INTERVAL);
        dwWaited += PAUSE_FOR_CANCEL_INTERVAL;
      } while (dwWaited < WAIT_FOR_CANCEL_INTERVAL);
      // The archive is deleted even when no cancel was needed; a facade error above throws first
      // and skips this step.
      DeleteZipFile();
    }

    protected override void OnRequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep)
    {
      if (eCmdStep == E_ASTDDEV_CMD_STEP_TYPE.ASTD_CMD_STEP_TYPE_ALL)
      {
        // Removes the archive from an earlier request before a new one is created, so each
        // operation keeps only one temporary archive.
        DeleteZipFile();
        FileCache fileCache = new FileCache(CacheMode.NotUniqueCache);
        string zipFileName = fileCache.GetTempFileNameInCache;
        m_ZipFile = new FileStream(zipFileName, FileMode.Create);
        m_ResultFileName = "";
        m_ResultFileCreated = false;
        m_FirstBlock = true;
        m_HasFinished = false;
        try
        {
          m_FacadeInspection.GetInspectionAsync(m_DeviceIndex);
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

      if (m_HasFinished) //previous state was completed, return from function
        return;

      OperationState opState = new OperationState();
      try
      {
        opState = m_FacadeInspection.GetInspectionOperationState();
      }
      catch (Exception ex)
      {
        ProcessException(ex);
      }

      if (!m_ResultFileCreated)
      { //do data object
        if (opState.ExecutionState == ExecutionState.Executing || opState.ExecutionState == ExecutionState.Done)
        {
          Byte[] data = null;
          bool hasMore = false;
          bool zipObtained = false;
          // Keeps reading while each call returns a block and hasMore is false. A call that
          // returns no block leaves the loop without unpacking, and the next poll resumes with
          // m_FirstBlock already false.
          do
          {
            try
            {
              zipObtained = m_FacadeInspection.GetInspectionData(m_FirstBlock, out data, MAX_BUF_SIZE, out hasMore);
            }
            catch (Exception ex)
            {
              ProcessException(ex);
            }
            m_FirstBlock = false;
            if (zipObtained)
            {
              m_ZipFile.Write(data, 0, data.Length);
            }
          } while (zipObtained && !hasMore);

          // hasMore coming back true ends the transfer, so the archive is closed for writing and
          // reopened for reading.
          if (hasMore)
          { //received all data, create result file
            m_ZipFile.Close();
            FileStream fsZipFile = File.OpenRead(m_ZipFile.Name);
            ZipInputStream zipInputStream = new ZipInputStream(fsZipFile);

            FileCache fileCache = new FileCache(CacheMode.NotUniqueCache);
            m_ResultFileName = fileCache.GetTempFileNameInCache;
            try
            {
              // Entries are copied in chunks of up to MAX_BUF_SIZE bytes into the file named by
              // m_ResultFileName.
              while (zipInputStream.GetNextEntry() != null)
              {
                using (FileStream fsOut2 = File.Create(m_ResultFileName))
                {
                  int size;
                  byte[] data2 = new byte[MAX_BUF_SIZE];
                  while ((size = zipInputStream.Read(data2, 0, data2.Length)) > 0)
                  {
                    fsOut2.Write(data2, 0, size);
                  }
                }
              }
            }
            finally
            {
              // Both streams are closed even if unpacking throws, and in that case
              // m_ResultFileCreated stays false.
              fsZipFile.Close();
              zipInputStream.Close();
            }
            m_ResultFileCreated = true;
          }
        }
      }
      //set output param
      m_HasFinished = (opState.ExecutionState == ExecutionState.Done);
      if (m_HasFinished)
      {
        // Once Done, the caller receives the path of the unpacked file rather than a data object.
        ppUnk = m_ResultFileName;
      }
      else
      {
        ppUnk = new Percent(opState.ProgressValue);
      }
    }
  }
}
