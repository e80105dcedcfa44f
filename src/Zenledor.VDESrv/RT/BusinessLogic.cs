/*
 * Reads session information, memory status, configuration and file data from online devices
 * through driver operations, and merges slow-trend files into one result object. Each device read
 * follows the same sequence: get an operation from the driver, Initialize it, poll it with
 * GetOperationDataObject until it returns an object of the expected type, then Finalize and
 * release it. Most session readers bracket their work with SuspendParamsEDThread and
 * ResumeParamsEDThread, and the public entry points wrap it in Lock, CheckState and Unlock. Errors
 * from a device go through ProcessErrorCode together with m_CurrentActionType.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDFObjects;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDESrv.RT.SCADADrivers;
using Zenledor.OnlineDevices;
using System.Collections;
using System.Text;
using Zenledor.OnlineDevices.CTD_1410Lib;
using System.Xml;
using System.Xml.Xsl;
using System.Threading;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Zenledor.VDFObjects;
using Zenledor.VDEOldDatabaseImport;
using E_OperationName = Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS;

namespace Zenledor.VDESrv.RT
{
    sealed partial class BusinessLogic
    {
        /// <summary>
        /// Equals uint.MaxValue (0xFFFFFFFF), the largest value a uint can hold.
        /// </summary>
        private const uint GRANT_CMD_INFINITE = 4294967295u;
        private const uint MAX_ERROR_COUNT = 10u;
        private const uint PARAMSED_MAX_TRY_COUNT = 5u;
        private const uint PARAMSED_TIME_INTERVAL = 1000u;
        private const uint LONG_DATA_GRANT_CMD = 50u;
        private const uint INSP_DATA_GRANT_CMD = 10u;
        private const uint LONG_DATA_READ_TIMEOUT = 100u;
        private const uint SCADA_LEASE_TIME = 60000u;
        private const string MAX_ERROR_COUNT_KEY_NAME = "_MaxErrorCount";
        private const string PARAMSED_MAX_TRY_COUNT_KEY_NAME = "_ParamsEDMaxTryCount";
        private const string PARAMSED_TIME_INTERVAL_KEY_NAME = "_ParamsEDTimeInterval";
        private const string LONG_DATA_GRANT_CMD_KEY_NAME = "_LongDataGrantCmd";
        private const string INSP_DATA_GRANT_CMD_KEY_NAME = "_InspDataGrantCmd";
        private const string LONG_DATA_READ_TIMEOUT_KEY_NAME = "_LongDataReadTimeout";
        private const string SCADA_LEASE_TIME_KEY_NAME = "_SCADALeaseTime";
        private const string DRVINITSTR_ROOT_NODE_NAME = "Data";
        private const string DRVINITSTR_PBADDRESS_ATTR_NAME = "PBAddress";
        private const string DRVINITSTR_BAUDRATE_ATTR_NAME = "BaudRate";
        private const string DRVINITSTR_DEVICEINDEX_ATTR_NAME = "Index";
        private const uint BYTES_TO_KILOBYTES = 1024u;

        /// <summary>
        /// Backing field for FileMetaDataReader, whose getter fills it on first read.
        /// </summary>
        private IDeviceFileMetaDataReader m_FileMetaDataReader;
        private uint m_MaxErrorCount;
        private uint m_ParamsEDMaxTryCount;
        private uint m_ParamsEDTimeInterval;
        private uint m_LongDataGrantCmd;
        private uint m_InspDataGrantCmd;
        private uint m_LongDataReadTimeout;
        private uint m_SCADALeaseTime;
        /// <summary>
        /// Passed to _ThrowError when a device operation returns neither the requested data object
        /// nor a progress value.
        /// </summary>
        private ClientHandler m_CurrentClientHandler;
        private SortedDictionary<Guid, object> m_Cfg;
        /// <summary>
        /// Supplies the action name in error messages and is passed to every ProcessErrorCode call
        /// in these readers, so errors are reported against the action that is currently running.
        /// </summary>
        private BLActionType m_CurrentActionType;
        private StringBuilder m_DeviceCfgErrors;
        private AutoResetEvent m_BusyEvent;
        /// <summary>
        /// Checked on each pass of the GetOperationDataObject polling loop; once set, the loop ends
        /// and the caller gets null instead of data.
        /// </summary>
        private bool m_fStop;
        private List<DriverItem> m_DriverList;
        private CommPortAccessObjectDispatcher m_CommPortDispatcher;
        private EthernetPortAccessObjectDispatcher m_EthernetPortDispatcher;
        private AstdPortAccessObjectDispatcher m_AstdPortDispatcher;
        private SortedDictionary<string, object> m_CommPortList;
        private SortedDictionary<string, object> m_EthernetPortList;
        private SortedDictionary<string, object> m_AstdPortList;
        private Thread m_ParamsEDThread;
        private ManualResetEvent m_ParamsEDStopEvent;
        private ManualResetEvent m_ParamsEDStoppedEvent;
        private ManualResetEvent m_ParamsEDResumeEvent;
        private bool m_fExitParamsEDThread;
        private bool m_IsChangeCLFilter;
        private Executor_GetTrendConverterCfgOperation m_GetTrendConverterCfgExec;
        private IDeviceFileMetaDataReader m_DeviceFileMetaDataReader;
        private readonly PeriodicOperationsWorkController m_PeriodicOperationsWorkController;
        private BLProgressChangedEventHandler bb;
        private BLToCancelOperationEventHandler bc;
        private EventHandler<ParamsEDEventArgs> bd;

        public IDeviceFileMetaDataReader FileMetaDataReader
        {
            set
            {
                if (m_FileMetaDataReader != null && value == null)
                {
                    m_FileMetaDataReader.Dispose();
                    m_FileMetaDataReader = value;
                }
            }
            // Lazy creation: the first read builds a DeviceFileMetaDataReader bound to this
            // instance, and later reads return that same object until the field is cleared.
            get
            {
                if (m_FileMetaDataReader == null)
                    m_FileMetaDataReader = new DeviceFileMetaDataReader(this);
                return m_FileMetaDataReader;
            }
        }
        
        public IPeriodicOperationsWorkController PeriodicOperationsController
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return m_PeriodicOperationsWorkController;
            }
        }

        /// <summary>
        /// Polls an already initialized operation until GetData yields an object whose runtime type
        /// is exactly dataObjectType, and returns that object. Every other result must be an
        /// IAstdDevPercent progress value; anything else goes to _ThrowError. The loop also ends,
        /// returning null, when the cancel check sets fCancelled, when m_fStop is set, or on the
        /// idle error described below. Callers own op and must Finalize and release it afterwards.
        /// </summary>
        private object GetOperationDataObject(DriverItem di, IAstdDevOperation op, Type dataObjectType, PartialPercent parPercent, ref bool fCancelled)
        {
            bool firstTime = true;
            object rv = null;
            do
            {
                IAstdDevPercent percent = null;
                // RepeatedRequestData is issued once per call, before the first GetData. Later
                // passes only poll.
                if (firstTime)
                {
                    uint StepsCount = 0;
                    RepeatedRequestData(op, 0, 0, out StepsCount);
                    firstTime = false;
                }
                object result = null;
                try
                {
                    op.GetData(out result);
                    // Type.Equals needs an exact match, so a subclass of dataObjectType does not
                    // count. When dataObjectType is null this test never succeeds, and only the
                    // idle error, cancellation or m_fStop can end the loop.
                    if (result != null && result.GetType().Equals(dataObjectType))
                    {
                        rv = result;
                        break;
                    }
                    percent = result as IAstdDevPercent;
                }
                catch (System.Runtime.InteropServices.COMException ex1)
                {
                    // The idle error ends polling only for callers that passed a null type. In
                    // that case the method returns null with no exception. Every other COM error,
                    // including idle with a concrete type, goes on to the caller.
                    if (dataObjectType == null && (uint)ex1.ErrorCode == (uint)E_ASTDDEV_ERROR_CODE.ASTDDEV_ERROR_PROCESSIDLE)
                        break;
                    throw;
                }

                // Reached when GetData returned null or an object that is neither the target type
                // nor a progress value.
                if (percent == null)
                {
                    // Невозможно выполнить действие
                    string Mes = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(m_CurrentActionType));
                    // На устройстве не удалось получить требуемый объект данных
                    string Det = string.Format(ResourceLoaderStr.GetString("RTMsg_NoDriverDataObject"), di.DeviceGuid.ToString());
                    string Rec = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");
                    _ThrowError(Mes, Det, Rec, m_CurrentClientHandler, typeof(Zenledor.VDEFacade.VDSrvException), Zenledor.VDEFacade.MessageType.Warning, Zenledor.VDEFacade.DetailType.NoInfo);
                }
                // Progress is reported only when the caller supplied a PartialPercent, and only
                // for progress results. The scaled value from parPercent.Percent is passed to bb.
                if (parPercent != null && percent != null)
                {
                    parPercent.SetCurrentPercent(percent.Value);
                    bb(parPercent.Percent);
                }
                // Проверяем, не нужно ли прервать действие
                bc(out fCancelled);
            } while (!fCancelled && !m_fStop);

            // Null unless the exact-type match succeeded, for example after a cancel, a stop or
            // the idle exit.
            return rv;
        }
        // Для сеансов
        // заполняет SD_DO на основе файлов и конфига
        private void GetExecutingSeance(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId, bool needEDStop, out SeanceDescriptionDO dataObject, out bool fCancelled)
        {
            // fCancelled stays false on every path here. dataObject stays null only if
            // GetDeviceDriver or the read throws.
            dataObject = null;
            fCancelled = false;
            // The suspension is paired with the resume in finally, so the parameter thread is
            // resumed even when the driver lookup or the read throws.
            if (needEDStop)
                SuspendParamsEDThread();
            try
            {
                DriverItem di = GetDeviceDriver(deviceGuid, "RTMsg_CannotSeanceWork", false);
                SeanceDescriptionDO SD_DO = new SeanceDescriptionDO(programId);
                // Only a working device of type OnlineDevice_1410 is queried, with a null session
                // name. For any other device the result carries only programId.
                if (di.IsWorking && di.DeviceType.Equals(DataSourceTypes.OnlineDevice_1410))
                    ReadSeanceCustomInfo(di, null, ref SD_DO);
                dataObject = SD_DO;
            }
            finally
            {
                if (needEDStop)
                    ResumeParamsEDThread();
            }
        }

        /// <summary>
        /// Lists the sessions stored on a device. One list operation yields an XML string, and each
        /// Item element in it is then expanded through ReadSeanceCustomInfo, which costs one more
        /// device operation per session. A device that is not working yields an empty array. A COM
        /// error while reading the list is reported and leaves dataObject null.
        /// </summary>
        private void _GetSeanceList(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance programId, bool suspendParamsEDThread, out SeanceDescriptionDO[] dataObject, out bool fCancelled)
        {
            dataObject = null;
            fCancelled = false;
            bool error = false;
            if (suspendParamsEDThread)
                SuspendParamsEDThread();
            DriverItem di = GetDeviceDriver(deviceGuid, "RTMsg_CannotSeanceWork", false);
            if (di.IsWorking)
            {
                IAstdDevOperation op = null;
                try
                {
                    // Errors from getting or initializing the operation are reported and set
                    // error. In that case polling is skipped, but op, if it was obtained, is still
                    // finalized below.
                    di.Driver.GetOperation((int)E_OperationName.OPERATION_GET_SESSIONS_LIST, out op);

                    uint StepsCount;
                    op.Initialize(null, null, out StepsCount);
                }
                catch (System.Runtime.InteropServices.COMException ex1)
                {
                    ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", ex1, m_CurrentActionType);
                    error = true;
                }
                catch (SCADADriverException ex2)
                {
                    ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", ex2, m_CurrentActionType);
                    error = true;
                }

                if (!error)
                {
                    try
                    {
                        float MaxPercent = 100.0f;
                        float ConvertPercent = 10.0f;
                        // The as-cast turns any non-string result into null, and that null, like
                        // an empty string, raises the exception below, which reaches the general
                        // catch.
                        string strGetElement = GetOperationDataObject(di, op, typeof(string), new PartialPercent(ConvertPercent, MaxPercent), ref fCancelled) as string;
                        if (strGetElement == null || strGetElement.Length == 0)
                            throw new Exception("Не удалось прочитать список сеансов из прибора 1410");
                        int stepsSeansCount = 0;
                        List<SeanceDescriptionDO> listSeances = new List<SeanceDescriptionDO>(stepsSeansCount);
                        TextReader tr = new StringReader(strGetElement);
                        XmlReader rdr = XmlReader.Create(tr);
                        while (rdr.Read())
                        {
                            // Each Item element's SessionID attribute names one session. The
                            // returned SeanceDescriptionDO objects keep the order of the XML.
                            if (rdr.Name == "Item")
                            {
                                SeanceDescriptionDO SD_DO = new SeanceDescriptionDO(programId);
                                string SeanceName = rdr["SessionID"];
                                ReadSeanceCustomInfo(di, SeanceName, ref SD_DO);
                                listSeances.Add(SD_DO);
                            }
                        }
                        dataObject = listSeances.ToArray();
                    }
                    catch (System.Runtime.InteropServices.COMException ex234)
                    {
                        ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", ex234, m_CurrentActionType);
                    }
                    catch (System.Exception)
                    {
                        // This path finalizes op and resumes the thread itself before rethrowing.
                        // Because throw leaves the method, the shared cleanup below does not run a
                        // second time.
                        if (op != null)
                        {
                            op.Finalize();
                            _ReleaseObject(op);
                        }
                        ResumeParamsEDThread();
                        throw;
                    }
                }
                // Normal cleanup, also reached after a COM error while reading the list has been
                // reported.
                if (op != null)
                {
                    op.Finalize();
                    _ReleaseObject(op);
                }
            }
            else
                dataObject = new SeanceDescriptionDO[0];
            // Resumes unconditionally, even when suspendParamsEDThread was false, and it is
            // skipped if an exception escapes before the session list is read.
            ResumeParamsEDThread();
        }

        /// <summary>
        /// Builds one slow-trend object for the device's current session. It checks that the
        /// session is still running, lists its "strends" files and orders them by the time stamp in
        /// each file name. It then selects either all files or those later than beginTime, reads
        /// them with the session configuration and merges the results. resultWelnozaTrend stays
        /// null on each early return and when reading or merging fails.
        /// </summary>
        public void GetSlowTrendsFromDevice(Guid deviceGuid, SeanceDescriptionDO.SystemID_ForSeance systemID, DateTime beginTime, out RTWelnozaTrendsDO resultWelnozaTrend)
        {
            SuspendParamsEDThread();
            resultWelnozaTrend = null;
            DriverItem di = GetDeviceDriver(deviceGuid, "RTMsg_CannotSeanceWork", false);
            #region заполнение данных для комментария к Сеансу
            SeanceDescriptionDO SD_DO = new SeanceDescriptionDO(systemID);
            ReadSeanceCustomInfo(di, null, ref SD_DO);

            // IsSeanceProcessed is true only when the device reported Remaining greater than zero,
            // so a finished session returns at once with a null result.
            if (!SD_DO.IsSeanceProcessed)
            {
                ResumeParamsEDThread();
                return;
            }
            #endregion

            #region получение количества и имен файлов WelnozaSlow
            ISeanceFileInfo[] FichList;
            string SessionName = null;
            // SessionName is null, so the file list is requested the same way as the session info
            // above, without a session name.
            if (!ReadSeanceInfo(di, SessionName, "strends",out FichList))
            {
                ResumeParamsEDThread();
                return;
            }
            int count = FichList.Length;
            if (count == 0)
            {
                ResumeParamsEDThread();
                return;
            }
            #endregion
            #region получение конфигурации оборудования для прочтения информации о медленных трендах
            byte[] SeanceCfg = null;
            // The return value is not checked. If no configuration came back, SeanceCfg stays null
            // and Encoding.Default.GetString throws ArgumentNullException inside the try below,
            // which resumes the thread and rethrows.
            ReadSeanceConfig(di, null, ref SeanceCfg);
            string SeanceCfg_str = null;
            // Keyed by the time stamp decoded from each file name, so enumerating the keys gives
            // the files in ascending time order.
            SortedDictionary<DateTime, ISeanceFileInfo> FichSortList = new SortedDictionary<DateTime, ISeanceFileInfo>();
            try
            {
            SeanceCfg_str = Encoding.Default.GetString(SeanceCfg);
            #endregion
            #region Заполняем SortedDictionary: ключ - время, значения - имена файлов

            string[] strfield;
            foreach (ISeanceFileInfo FichListItem in FichList)
            {
                // Each file name is expected to be a two-digit-year date, a dot, then a time, so
                // prefixing "20" turns "yyMMdd" into a four-digit year. Example: a name
                // "240315.123045678" becomes "20240315.123045678", parsed as 2024-03-15
                // 12:30:45.678. A name that does not split into at least two parts or is shorter
                // than these widths throws here, and the exception is passed on to the caller.
                strfield = ("20" + FichListItem.Path).Split(new char[] { '.' });
                int year = Convert.ToInt32(strfield[0].Substring(0, 4));
                int month = Convert.ToInt32(strfield[0].Substring(4, 2));
                int day = Convert.ToInt32(strfield[0].Substring(6, 2));

                int hour = Convert.ToInt32(strfield[1].Substring(0, 2));
                int minute = Convert.ToInt32(strfield[1].Substring(2, 2));
                int second = Convert.ToInt32(strfield[1].Substring(4, 2));
                int millisecond = Convert.ToInt32(strfield[1].Substring(6, 3));

                DateTime DT = new DateTime(year, month, day, hour, minute, second, millisecond);
                // Two files with the same time stamp keep only the first one met in FichList.
                if(!FichSortList.ContainsKey(DT))
                    FichSortList.Add(DT, FichListItem);
            }
            }
            catch
            {
                ResumeParamsEDThread();
                throw;
            }

            #endregion
            #region список файлов для чтения и чтение файлов
            List<ISeanceFileInfo> MyFileList;
            //реакция на кнопку "Все"
            if (beginTime == DateTime.MinValue)
            {
                // beginTime equal to DateTime.MinValue selects every file in the order the device
                // listed them, including any that the sorted map dropped as time-stamp duplicates.
                MyFileList = new List<ISeanceFileInfo>();
                foreach (var item in FichList)
                    MyFileList.Add(item);
            }
            //реакция на кнопки "Увеличить" и "Уменьшить"
            else
            {
                var listKeys = FichSortList.Keys;
                //список времен трендов, более поздних, чем выбранное время начала
                MyFileList = new List<ISeanceFileInfo>();
                foreach (var item in listKeys)
                {
                    // The comparison is strictly later than beginTime. Example: with files at
                    // 10:00, 10:05 and 10:10 and beginTime 10:05, only 10:10 is read. A file
                    // exactly at beginTime is excluded.
                    if (item > beginTime)
                    {
                        // The key comes from the same dictionary, so TryGetValue always finds it
                        // and sfi is never left at its default.
                        FichSortList.TryGetValue(item, out ISeanceFileInfo sfi);
                        MyFileList.Add(sfi);
                    }
                }
            }
            bool fCancelStartTrendsRead = false;
            RTWelnozaTrendsDO[] ResultArray=null;
            // A second session-info read supplies SeanceKey for the file reader. The descriptor
            // read earlier is used only for the IsSeanceProcessed check.
            SeanceDescriptionDO SD_DO1 = new SeanceDescriptionDO(systemID);
            ReadSeanceCustomInfo(di, null, ref SD_DO1);
      
            try
            {
                // fCancelStartTrendsRead starts false and is passed by reference, so a cancel
                // during reading can set it. Its value is not checked afterwards.
                ReadSeanceWelnozaTrendFile(di, SD_DO1.SeanceKey, MyFileList.ToArray(), out ResultArray, 1251, SeanceCfg_str, null, ref fCancelStartTrendsRead);

                // объект DO состоящий из суммы SlowTrends заданных файлов
                resultWelnozaTrend = CreateSumWelnozaTrendObject(ResultArray);
            }
            catch(Exception)
            {
                // Any failure in reading or merging, including a null ResultArray reaching the
                // merge, gives a null result instead of an exception.
                resultWelnozaTrend = null;
            }
            // Every exit from this method resumes the parameter thread, the early returns
            // included. A new early return must do the same. An exception thrown before the config
            // is decoded skips the resume.
            ResumeParamsEDThread();
            #endregion
        }

        /// <summary>
        /// Concatenates the series of several slow-trend objects in input order. Times are appended
        /// as they come. Tacho channels are matched by dictionary key. Vibro parameters are matched
        /// inside a channel by their parameter number, and new channels and parameters are added
        /// the first time they appear. Example: if file A holds parameter 5 of channel 1 with 3
        /// maximum values and file B holds the same parameter with 2, the sum holds 5 maximum
        /// values for that parameter. A null InputObjects makes foreach throw
        /// NullReferenceException.
        /// </summary>
        private RTWelnozaTrendsDO CreateSumWelnozaTrendObject(RTWelnozaTrendsDO[] InputObjects)
        {
            RTWelnozaTrendsDO rtr_do_sum = new RTWelnozaTrendsDO();
            #region суммирование данных
            foreach (var rtrdo in InputObjects)
            { 
                foreach (var item in rtrdo.Times)
                {
                    rtr_do_sum.Times.Add(item);
                }

                foreach (var item in rtrdo.TachoChannels)
                {
                    OnlineDeviceWelnozaTrendParamMeanDO channel = null;
                    // A channel key seen for the first time gets an empty accumulator. Later files
                    // append to that same instance.
                    if (!rtr_do_sum.TachoChannels.TryGetValue(item.Key, out channel))
                    {
                        channel = new OnlineDeviceWelnozaTrendParamMeanDO();
                        rtr_do_sum.TachoChannels.Add(item.Key, channel);
                    }

                    // MaxValues, MinValues and Validities are copied as separate lists, so their
                    // lengths in the sum are each the total of the inputs' lengths, even when one
                    // input has lists of unequal length.
                    int TachoMaxValuesCount = item.Value.MaxValues.Count;
                    for (int m = 0; m < TachoMaxValuesCount; m++)
                    {
                        channel.MaxValues.Add(item.Value.MaxValues[m]);
                    }
                    int TachoMinValuesCount = item.Value.MinValues.Count;
                    for (int m = 0; m < TachoMinValuesCount; m++)
                    {
                        channel.MinValues.Add(item.Value.MinValues[m]);
                    }
                    int TachoValiditiesCount = item.Value.Validities.Count;
                    for (int m = 0; m < TachoValiditiesCount; m++)
                    {
                        channel.Validities.Add(item.Value.Validities[m]);
                    }

                }

                foreach (var item in rtrdo.VibroChannels)
                {
                    OnlineDeviceWelnozaTrendsVibroChannelDO channel = null;
                    if (!rtr_do_sum.VibroChannels.TryGetValue(item.Key, out channel))
                    {
                        channel = new OnlineDeviceWelnozaTrendsVibroChannelDO();
                        rtr_do_sum.VibroChannels.Add(item.Key, channel);
                    }

                    int channelParamsCount = item.Value.Params.Count;
                    for (int paramNum = 0; paramNum < channelParamsCount; paramNum++)
                    {
                        var val = item.Value.Params[paramNum];
                        // Params are paired with ParameterNumbers by index. A channel whose
                        // ParameterNumbers list is empty adds none of its parameters to the sum,
                        // though the channel entry itself is still created.
                        if (item.Value.ParameterNumbers.Count != 0)
                        {
                            ushort paramNumber = item.Value.ParameterNumbers[paramNum];
                            // index points at the merged entry for this parameter number. If the
                            // number is new, the entry is appended to Params and ParameterNumbers
                            // together, keeping the two lists aligned by index.
                            int index = rtr_do_sum.VibroChannels[item.Key].ParameterNumbers.IndexOf(paramNumber);
                            if (index == -1)
                            {
                                // The ParameterProperties key comes from the first file that has
                                // this parameter number. Later files add values only.
                                KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO> KVP = new KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO>(val.Key, new OnlineDeviceWelnozaTrendParamMeanDO());
                                index = rtr_do_sum.VibroChannels[item.Key].Params.Count;
                                rtr_do_sum.VibroChannels[item.Key].Params.Add(KVP);
                                rtr_do_sum.VibroChannels[item.Key].ParameterNumbers.Add(paramNumber);
                            }

                            int paramMaxValuesCount = val.Value.MaxValues.Count;
                            for (int m = 0; m < paramMaxValuesCount; m++)
                            {
                                KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO> ch = rtr_do_sum.VibroChannels[item.Key].Params[index];
                                ch.Value.MaxValues.Add(val.Value.MaxValues[m]);
                            }
                            paramMaxValuesCount = val.Value.MinValues.Count;
                            for (int m = 0; m < paramMaxValuesCount; m++)
                            {
                                KeyValuePair<ParameterProperties, OnlineDeviceWelnozaTrendParamMeanDO> ch = rtr_do_sum.VibroChannels[item.Key].Params[index];
                                ch.Value.MinValues.Add(val.Value.MinValues[m]);
                            }
                            paramMaxValuesCount = val.Value.Validities.Count;
                            for (int m = 0; m < paramMaxValuesCount; m++)
                            {
                                rtr_do_sum.VibroChannels[item.Key].Params[index].Value.Validities.Add(val.Value.Validities[m]);
                            }
                        }
                    }
                }
            }
            #endregion
            return rtr_do_sum;
        }

        #region Получение Info сеанса (из файлов Sess, Trend, Stim, Insp, Back) и заполнение SD_DO
        /// <summary>
        /// Runs the session file info operation for SessionName and copies the attributes of the
        /// returned XML into SD_DO. Session gives the key and the four aggregate codes. Time gives
        /// start, elapsed, configured duration, stop and remaining time. Trend, Inspection and
        /// TrendSlow add counts and sizes. It always returns true and always calls RefreshData,
        /// even after errors, so callers cannot tell a failed read from an empty one.
        /// </summary>
        private bool ReadSeanceCustomInfo(DriverItem di, string SessionName, ref SeanceDescriptionDO SD_DO)
        {
            bool fError = false;
            IAstdDevOperation op = null;
            try
            {
                di.Driver.GetOperation((int)E_OperationName.OPERATION_GET_SESS_FILE_INFO, out op);
                uint StepsCount;
                // SessionName goes to Initialize unchanged. Callers pass null to query without a
                // specific session and a SessionID from the session list otherwise.
                op.Initialize(null, (object)SessionName, out StepsCount);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ProcessErrorCode(di.LogicalNumber, di.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingSeanceFiles"), ex, m_CurrentActionType);
                fError = true;
            }

            string strGetSessFileInfo;
            bool fCancelled = false;

            if (!fError)
            {
                try
                {
                    // A null progress object means no progress is reported. A result that is not a
                    // string becomes null and skips parsing.
                    strGetSessFileInfo = GetOperationDataObject(di, op, typeof(string), null, ref fCancelled) as string;
                    if (strGetSessFileInfo != null)
                    {
                        TextReader xmlStreamReaderIXml = new StringReader(strGetSessFileInfo);
                        XmlReader xmlRdr = XmlReader.Create(xmlStreamReaderIXml);
                        while (xmlRdr.Read())
                        {
                            switch (xmlRdr.Name)
                            {
                                case "Session":
                                    // The Session case fires for both the start and end tags. The
                                    // end tag is skipped because it carries no attributes.
                                    if (xmlRdr.NodeType.Equals(XmlNodeType.EndElement))
                                        break;
                                    // The attributes are converted with Convert.ToUInt32, so a
                                    // missing attribute gives 0 and text that is not a number
                                    // throws, which the general catch below swallows.
                                    SD_DO.SeanceKey = xmlRdr["ID"];
                                    SeanceDescriptionDO.SystemID_ForSeance adS_ID = new SeanceDescriptionDO.SystemID_ForSeance();
                                    adS_ID.OrganizationCode = Convert.ToUInt32(xmlRdr["AggregateID0"]);
                                    adS_ID.PlantCode = Convert.ToUInt32(xmlRdr["AggregateID1"]);
                                    adS_ID.WorkShopCode = Convert.ToUInt32(xmlRdr["AggregateID2"]);
                                    adS_ID.MachineCode = Convert.ToUInt32(xmlRdr["AggregateID3"]);
                                    SD_DO.Device_SeanceID = adS_ID;
                                    break;
                                case "Time":
                                    string TimeStart = xmlRdr["Start"];
                                    // Start has a two-digit year, month and day, one separator
                                    // character at index 6 that is skipped, then hours, minutes,
                                    // seconds and three digits of milliseconds. Example:
                                    // "240315.123045678" becomes 2024-03-15 12:30:45.678.
                                    DateTime DT = new DateTime(2000 + Convert.ToInt32(TimeStart.Substring(0, 2)),
                                                               Convert.ToInt32(TimeStart.Substring(2, 2)),
                                                               Convert.ToInt32(TimeStart.Substring(4, 2)),
                                                               Convert.ToInt32(TimeStart.Substring(7, 2)),
                                                               Convert.ToInt32(TimeStart.Substring(9, 2)),
                                                               Convert.ToInt32(TimeStart.Substring(11, 2)),
                                                               Convert.ToInt32(TimeStart.Substring(13, 3)));
                                    SD_DO.ConverterKey = DT;

                                    string Duration = xmlRdr["Duration"];
                                    int IntDuration = Convert.ToInt32(Duration);
                                    // Duration, FullDuration and Remaining are whole seconds. Stop
                                    // time is start plus elapsed. Example: start 12:00:00 with
                                    // Duration 90 gives a stop at 12:01:30.
                                    SD_DO.SeanceElapsed = TimeSpan.FromSeconds(IntDuration);

                                    string FullDuration = xmlRdr["FullDuration"];
                                    int IntFullDuration = Convert.ToInt32(FullDuration);
                                    SD_DO.SeanceConfigDurationTime = TimeSpan.FromSeconds(IntFullDuration);

                                    DateTime DT_Stop = DT.Add(SD_DO.SeanceElapsed);
                                    SD_DO.SeanceStopTime = DT_Stop;

                                    string Remaining = xmlRdr["Remaining"];
                                    int IntRemaining = Convert.ToInt32(Remaining);
                                    SD_DO.SeanceRemainderTime = TimeSpan.FromSeconds(IntRemaining);
                                    if (IntRemaining > 0)
                                        SD_DO.IsSeanceProcessed = true;
                                    else SD_DO.IsSeanceProcessed = false;
                                    break;
                                case "Trend":
                                    string TrendCount = xmlRdr["Num"];
                                    SD_DO.AddStatisticsFor(SeanceDescriptionDO.InspectionDataTypes.Regular, Convert.ToUInt32(TrendCount));
                                    string TrendSize = xmlRdr["Size"];
                                    // Each size is divided by 1024 with integer truncation before
                                    // it is added, so 1500 adds 1 and 1023 adds 0. Several
                                    // elements of one kind add up per element.
                                    SD_DO.SeanceTrendMemoryInMb += (Convert.ToUInt32(TrendSize) / 1024);
                                    break;
                                case "Inspection":
                                    string InspCount = xmlRdr["Num"];
                                    SD_DO.AddStatisticsFor(SeanceDescriptionDO.InspectionDataTypes.Route, Convert.ToUInt32(InspCount));
                                    string InspSize = xmlRdr["Size"];
                                    SD_DO.SeanceInspectionMemoryInMb += (Convert.ToUInt32(InspSize) / 1024);
                                    break;
                                case "TrendSlow":
                                    string SlowSize = xmlRdr["Size"];
                                    SD_DO.SeanceSlowTrendMemoryInMb += (Convert.ToUInt32(SlowSize) / 1024);
                                    break;
                            }
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    ProcessErrorCode(di.LogicalNumber, di.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingSeanceFiles"), ex, m_CurrentActionType);
                    fError = true;
                }
                catch (System.Exception)
                {
                    // Parse or format failures are dropped, leaving SD_DO with whatever fields
                    // were set before the failure.
                    ;
                }
            }

            if (op != null)
            {
                op.Finalize();
                _ReleaseObject(op);
            }
            SD_DO.RefreshData();
            return true;
        }
        #endregion

        #region Методы для сеансов
        /// <summary>
        /// Public entry point. It takes Lock with the memory-info action type and releases it with
        /// Unlock in finally, so Unlock runs even when CheckState or the read throws.
        /// </summary>
        public void ReadDeviceMemoryInfo(ClientHandler currentClientHandler, Guid deviceGuid, bool IsNeedToStopED, out DeviceMemoryInfoDO dataObject)
        {
            Lock(currentClientHandler, BLActionType.DeviceMemoryInfo);
            try
            {
                CheckState();

                dataObject = null;
                ReadDeviceMemoryInfo(deviceGuid, IsNeedToStopED, out dataObject);
            }
            finally
            {
                Unlock();
            }
        }
        
        // заполняет SD_DO на основе файлов и конфига
        private bool ReadDeviceMemoryInfo(Guid deviceGuid, bool IsNeedToStopED, out DeviceMemoryInfoDO MemInfo_DO)
        {
            // The thread is suspended only when IsNeedToStopED is set, while ResumeParamsEDThread
            // at the end is called in every case. This method always returns true.
            if (IsNeedToStopED) SuspendParamsEDThread();
            bool fError = false;
            IAstdDevOperation op = null;

            DriverItem di = GetDeviceDriver(deviceGuid, "RTMsg_CannotSeanceWork", false);
            // A device that is not working, or a read that fails, leaves this freshly created
            // object with its default values.
            MemInfo_DO = new DeviceMemoryInfoDO();
            if (di.IsWorking)
            {

                try
                {
                    di.Driver.GetOperation((int)E_OperationName.OPERATION_GET_MEMORY_INFO, out op);
                    uint StepsCount;
                    op.Initialize(null, null, out StepsCount);
                }
                catch (System.Runtime.InteropServices.COMException ex1)
                {
                    ProcessErrorCode(di.LogicalNumber, di.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingSeanceFiles"), ex1, m_CurrentActionType);
                    fError = true;
                }

                if (!fError)
                {
                    try
                    {
                        SFsState MemInfo;
                        bool fCancelled = false;
                        MemInfo = (SFsState)GetOperationDataObject(di, op, typeof(SFsState), null, ref fCancelled);
                        // Free, Full and Used are each divided by 1024 with truncation, so for
                        // example 5000 becomes 4.
                        MemInfo_DO.DeviceMemoryFreeInMb = MemInfo.Free / 1024;
                        MemInfo_DO.DeviceMemoryFullInMb = MemInfo.Full / 1024;
                        MemInfo_DO.DeviceMemoryUsedInMb = MemInfo.Used / 1024;
                    }
                    catch (System.Runtime.InteropServices.COMException ex2)
                    {
                        ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", ex2, m_CurrentActionType);
                    }
                    catch (System.Exception ex)
                    {
                        ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", ex, m_CurrentActionType);
                    }
                }
                if (op != null)
                {
                    op.Finalize();
                    _ReleaseObject(op);
                }
            }
            ResumeParamsEDThread();
            return true;
        }

        /// <summary>
        /// Convenience overload that unpacks the path and type from fileInfo and delegates to the
        /// overload below.
        /// </summary>
        private bool ReadDeviceSeanceFileData(DriverItem di, IAstdDevConverter converter, ISeanceFileInfo fileInfo, string SeanceID, out object dataObject, System.Type dataObjectType, PartialPercent parPercent, ref bool fCancelled)
        {
            return ReadDeviceSeanceFileData(di, converter, fileInfo.Path, fileInfo.Type, SeanceID, out dataObject, dataObjectType, parPercent, ref fCancelled);
        }

        /// <summary>
        /// Reads one session file through the file data operation and polls until an object of
        /// dataObjectType arrives. It returns false after a reported COM or driver error. It
        /// returns true with a null dataObject when polling ended by cancellation or stop. op is
        /// finalized and released on every path that does not throw.
        /// </summary>
        private bool ReadDeviceSeanceFileData(DriverItem di, IAstdDevConverter converter, string fileInfoPath, E_ASTDDEV_FILE_TYPE fileInfoType, string SeanceID, out object dataObject, System.Type dataObjectType, PartialPercent parPercent, ref bool fCancelled)
        {
            dataObject = null;
            bool fError = false;
            IAstdDevOperation op = null;
            try
            {
                di.Driver.GetOperation((int)E_OperationName.OPERATION_GET_FILE_DATA, out op);
                uint StepsCount;
                // Initialize receives, in this order, the session ID, the file path and the enum
                // member name of the file type, since Enum.ToString gives the name and not the
                // number.
                string[] arr = new string[] { SeanceID, fileInfoPath, fileInfoType.ToString() };
                op.Initialize(converter, arr, out StepsCount);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ProcessErrorCode(di.LogicalNumber, di.DeviceName, string.Format(ResourceLoaderStr.GetString("RTMsg_ReadingSeanceFileData"), fileInfoPath), ex, m_CurrentActionType);
                fError = true;
            }
            catch (SCADADriverException ex1)
            {
                ProcessErrorCode(di.LogicalNumber, di.DeviceName, string.Format(ResourceLoaderStr.GetString("RTMsg_ReadingSeanceFileData"), fileInfoPath), ex1, m_CurrentActionType);
                fError = true;
            }

            if (!fError)
            {
                try
                {
                    // Errors other than COMException from the poll, such as the one raised by
                    // _ThrowError, pass to the caller without the cleanup below.
                    dataObject = GetOperationDataObject(di, op, dataObjectType, parPercent, ref fCancelled);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    ProcessErrorCode(di.LogicalNumber, di.DeviceName, string.Format(ResourceLoaderStr.GetString("RTMsg_ReadingSeanceFileData"), fileInfoPath), ex, m_CurrentActionType);
                    fError = true;
                }
            }

            if (op != null)
            {
                op.Finalize();
                _ReleaseObject(op);
            }
            return !fError;
        }

        /// <summary>
        /// Reads the session configuration as a byte array through the session config operation.
        /// SeanceCfg is replaced only when polling completes. After a COM error it keeps its
        /// previous value, and a result that is not a byte[] sets it to null.
        /// </summary>
        private bool ReadSeanceConfig(DriverItem di, string seanceID, ref byte[] SeanceCfg)
        {
            bool fError = false;
            IAstdDevOperation op = null;
            try
            {
                di.Driver.GetOperation((int)E_OperationName.OPERAION_GET_SESS_CFG, out op);
                uint StepsCount;
                op.Initialize(null, (object)seanceID, out StepsCount);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ProcessErrorCode(di.LogicalNumber, di.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingSeanceFiles"), ex, m_CurrentActionType);
                fError = true;
            }

            if (!fError)
            {
                bool fCancelled = false;
                try
                {
                    // A cancel or stop during polling also gives null here, yet the method still
                    // returns true.
                    SeanceCfg = GetOperationDataObject(di, op, typeof(byte[]), null, ref fCancelled) as byte[];
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    ProcessErrorCode(di.LogicalNumber, di.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingSeanceFiles"), ex, m_CurrentActionType);
                    fError = true;
                }
            }

            if (op != null)
            {
                op.Finalize();
                _ReleaseObject(op);
            }

            return !fError;
        }

        /// <summary>
        /// Чтение списка файлов сеанса.
        /// </summary>
        /// <param name="currentClientHandler"></param>
        /// <param name="di"></param>
        /// <param name="seanceID"></param>
        /// <param name="fileTypes"></param>
        /// <param name="fileList"></param>
        public void ReadSeanceInfo(ClientHandler currentClientHandler, DriverItem di, string seanceID, IList<string> fileTypes, out IList<ISeanceFileInfo> fileList)
        {
            // Public entry point. It gathers file information for several file types under Lock
            // with the session-info action type, and Unlock in finally releases it on every path.
            Lock(currentClientHandler, BLActionType.SeanceInfo);
            try
            {
                fileList = new List<ISeanceFileInfo>();
                CheckState();
                foreach (string type in fileTypes)
                {
                    ISeanceFileInfo[] lst;
                    // One device query per file type. The entries are appended in the order of
                    // fileTypes, and the bool result of each query is not checked.
                    ReadSeanceInfo(di, seanceID, type, out lst);
                    ((List<ISeanceFileInfo>)fileList).AddRange(lst);
                }
            }
            finally
            {
                Unlock();
            }
        }

        #endregion
    }
}
