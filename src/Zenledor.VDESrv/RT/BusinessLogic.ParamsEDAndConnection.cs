/*
 * Manages the device session of the real-time service. A client captures or releases ownership;
 * Connect builds port dispatchers, device drivers and device configurations, then starts a
 * background thread that periodically reads ParamsED data from each working device. Disconnect
 * tears all of that down in reverse order. The polling thread is steered by an exit flag and three
 * events (stop, stopped, resume). A foreground device operation, such as the trend read here,
 * suspends the thread first and resumes it in a finally block, so the poll loop is paused while it
 * runs. Public entry points bracket their work with Lock and Unlock for the calling client, while
 * ownership itself is kept in m_CurrentClientHandler under m_Lock.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.VDFObjects;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.OnlineDevices;
using Zenledor.DeviceDataConverters;
using Zenledor.VDEConnectivity;
using Zenledor.RBDatabaseProcessor;
using Astd3DataFileLib;
using Zenledor.VDESrv.RT.SCADADrivers;
using Zenledor.VDEScripting;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Самая верхняя логическая компонента в составе сервиса реального времени.
    /// Отвечает за загрузку конфигурации, запуск/остановку рабочих потоков и т.д.
    /// Часть методов осуществляет выполнение действий в отдельных потоках (TimeSync,
    /// SetComState, StartComTest и т.д.), чтобы иметь возможность отменить операцию.
    /// </summary>
    internal sealed partial class BusinessLogic
    {
		/// <summary>
		/// Метод осуществляет получение данных нативных трендов с устройства
		/// </summary>
		/// <param name="deviceGuid">Идентификаторы устройств</param>
		/// <param name="trendConverterCfg">Настройки преобразователя трендов</param> 
		/// <param name="dataObject">Данные нативных трендов</param> 
		/// <param name="fCancelled">Признак отмены операции</param> 
        private void GetTrendDataFromDevice(IEnumerable<Guid> deviceGuid, IDictionary<Guid, ITrendConverterCfg> trendConverterCfg, out Dictionary<Guid, DeviceTrendFamilyDO> dataObject, out bool fCancelled)
        {
            // Both out parameters are set first so every exit path has a value; dataObject stays
            // null if a lookup error escapes before the result dictionary is created below.
            dataObject = null;
            fCancelled = false;
            //.............................................................................
            Dictionary<Guid, DriverItem> driverList = new Dictionary<Guid, DriverItem>();
            // Each requested ID is resolved against m_DriverList. An unknown ID goes to
            // _ThrowError with the GUID in uppercase D format, and found drivers are collected by
            // ID. Dictionary.Add throws ArgumentException if the same ID appears twice in
            // deviceGuid.
            foreach (Guid deviceID in deviceGuid)
            {
                int index = m_DriverList.FindIndex(driverItem => driverItem.DeviceGuid == deviceID);
                if (index == -1)
                {
                    string actionErrorDesc = ResourceLoaderStr.GetString("RTMsg_CannotGetTrendData");
                    string errDescription = string.Format(ResourceLoaderStr.GetString("RTMsg_DeviceWithGivenIDNotFound"), deviceID.ToString("D").ToUpper());
                    _ThrowError(actionErrorDesc, errDescription, "", m_CurrentClientHandler, typeof(VDSrvException), MessageType.Error, DetailType.Unknown);
                }
                else
                    driverList.Add(deviceID, m_DriverList[index]);
            }
            //.............................................................................
            SuspendParamsEDThread();
            //.............................................................................
            Dictionary<Guid, IAstdDevOperation> opCollection = new Dictionary<Guid, IAstdDevOperation>();
            // The ParamsED poll loop has been suspended just above; that call blocks until the
            // loop reports stopped. From here, operations and converters are created per requested
            // device and keyed by device ID.
            Dictionary<Guid, IAstdDevConverter> convCollection = new Dictionary<Guid, IAstdDevConverter>();
            // okCollection records, per device, whether its failure has already been subtracted
            // from cnt, so a device that throws on several passes is counted out only once.
            Dictionary<Guid, bool> okCollection = new Dictionary<Guid, bool>(driverList.Count);
            foreach (KeyValuePair<Guid, DriverItem> keyValuePair in driverList)
            {
                okCollection.Add(keyValuePair.Key, false);
            }
            foreach (Guid deviceID in deviceGuid)
            {
                // The converter is chosen by device type: CLSID-created COM converters for the
                // Astd2 family and for Astd3, managed classes for SCADA and 1410. For any other
                // type no entry is added, and the convCollection lookup on the next line throws
                // KeyNotFoundException.
                switch (driverList[deviceID].DeviceType)
                {
                    case DataSourceTypes.Astd2:
                    case DataSourceTypes.Astd2Asia:
                        {
                            Type t = Type.GetTypeFromCLSID(new Guid("{0858fae0-e936-44e0-ab4e-0fbe59f7bd2a}"));
                            object astd2Converter = Activator.CreateInstance(t);
                            convCollection[deviceID] = (IAstdDevConverter)astd2Converter;
                            break;
                        }
                    case DataSourceTypes.Astd3:
                        {
                            Type t = Type.GetTypeFromCLSID(new Guid("{ce8ad3b5-5127-42c3-b10f-1071790bf3dc}"));
                            object astd2Converter = Activator.CreateInstance(t);
                            convCollection[deviceID] = (IAstdDevConverter)astd2Converter;
                            break;
                        }
                    case DataSourceTypes.SCADA:
                        convCollection[deviceID] = new SCADADrivers.ConverterTrends();
                        break;
                    case DataSourceTypes.Astd1410:
                        convCollection[deviceID] = new DeviceDataConverters1410.ConverterTrends();
                        break;
                }
                // Each converter gets the device's trend configuration and a fresh
                // DeviceTrendFamilyCOM_DO, and the driver's OP_GET_TRENDDATA operation is then
                // initialized with that converter. trendConverterCfg must hold an entry for every
                // requested ID, or the indexer throws.
                InitializeTrendConverter(convCollection[deviceID], driverList[deviceID], trendConverterCfg[deviceID], new DeviceTrendFamilyCOM_DO());
                IAstdDevOperation operation;
                driverList[deviceID].Driver.GetOperation((uint)E_ASTDDEV_OPERATION_IDS.OP_GET_TRENDDATA, out operation);
                opCollection[deviceID] = operation;
                uint cmdCount;
                opCollection[deviceID].Initialize(convCollection[deviceID], null, out cmdCount);
            }

            Dictionary<Guid, uint> currentErrCodeCollection;
            // cnt counts devices still outstanding. It drops once when a device delivers its trend
            // object and once on its first COM or SCADA failure. The polling loop runs until cnt
            // reaches zero, or until cancellation or m_fStop ends it.
            int cnt = driverList.Count;
            // Every operation gets CMD_STEP_TYPE_INIT on the first pass and CMD_STEP_TYPE_FINAL on
            // every later pass. With two devices, both receive INIT in pass one and FINAL from
            // pass two onward.
            E_ASTDDEV_CMD_STEP_TYPE stepType = E_ASTDDEV_CMD_STEP_TYPE.CMD_STEP_TYPE_INIT;
            uint errCodeValue = 0x80004005u;
            dataObject = new Dictionary<Guid, DeviceTrendFamilyDO>();
            try
            {
                currentErrCodeCollection = new Dictionary<Guid, uint>(opCollection.Count);
                foreach (KeyValuePair<Guid, IAstdDevOperation> keyValuePair in opCollection)
                {
                    // Each device's stored code starts as 0x80004005, the COM E_FAIL HRESULT,
                    // until its first request returns a code.
                    currentErrCodeCollection.Add(keyValuePair.Key, 0x80004005u);
                }
                //..............................
                while (cnt > 0)
                {
                    foreach (KeyValuePair<Guid, IAstdDevOperation> keyValuePair in opCollection)
                    {
                        DriverItem driverItem = new DriverItem();
                        Guid deviceID = Guid.Empty;
                        try
                        {
                            deviceID = keyValuePair.Key;
                            // A device whose trend object is already stored is skipped on later
                            // passes while the others keep polling.
                            if (dataObject.ContainsKey(deviceID))
                                continue;
                            IAstdDevOperation op = keyValuePair.Value;

                            driverItem = driverList[deviceID];
                            errCodeValue = currentErrCodeCollection[keyValuePair.Key];
                            // The code returned by RepeatedRequestData is kept per device and is
                            // also left in errCodeValue; the sleep check after the loop reads that
                            // variable.
                            errCodeValue = RepeatedRequestData(op, stepType, m_LongDataGrantCmd, out errCodeValue);
                            currentErrCodeCollection[keyValuePair.Key] = errCodeValue;
                            object dataValue;
                            // GetData yields one of three results. A finished
                            // DeviceTrendFamilyCOM_DO ends work for this device. An
                            // IAstdDevPercent passes its Value to bb and keeps the device
                            // outstanding. Anything else is reported as corrupted data.
                            op.GetData(out dataValue);
                            DeviceTrendFamilyCOM_DO _do = dataValue as DeviceTrendFamilyCOM_DO;
                            IAstdDevPercent converterPercent = dataValue as IAstdDevPercent;
                            if (_do != null)
                            {
                                // CalcTrendValueCounts runs on each finished object before it is
                                // stored and before cnt is lowered.
                                _do.CalcTrendValueCounts();
                                dataObject.Add(deviceID, _do);
                                --cnt;
                                continue;
                            }
                            else if (converterPercent != null)
                            {
                                bb(converterPercent.Value);
                            }
                            else
                            {
                                // The report names the current action and the device GUID and uses
                                // DetailType.Corrupted.
                                string actionErrorDesc = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(m_CurrentActionType));
                                string errDescription = string.Format(ResourceLoaderStr.GetString("RTMsg_NoDriverDataObject"), driverItem.DeviceGuid.ToString());
                                string errDetails = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                                _ThrowError(actionErrorDesc, errDescription, errDetails, m_CurrentClientHandler,
                                    typeof(VDSrvException), MessageType.Error, DetailType.Corrupted);

                            }
                            //............................................
                            bc(out fCancelled);
                            // A cancellation reported by bc, or m_fStop set by _Release, ends the
                            // current pass early; the same two checks after the pass then end the
                            // whole loop.
                            if (fCancelled)
                                break;
                            //............................................
                            if (m_fStop)
                                break;
                        }
                        catch (COMException exc)
                        {
                            // COM and SCADA driver errors are reported for the failing device
                            // only, and the other devices keep being polled. okCollection lets cnt
                            // drop just on the device's first failure.
                            ProcessErrorCode(driverItem.LogicalNumber, driverItem.DeviceName, exc, m_CurrentActionType);
                            if (!okCollection[deviceID])
                            {
                                okCollection[deviceID] = true;
                                --cnt;
                            }
                        }
                        catch (SCADADriverException exc)
                        {
                            ProcessErrorCode(driverItem.LogicalNumber, driverItem.DeviceName, exc, m_CurrentActionType);
                            if (!okCollection[deviceID])
                            {
                                okCollection[deviceID] = true;
                                --cnt;
                            }
                        }
                    }
                    stepType = E_ASTDDEV_CMD_STEP_TYPE.CMD_STEP_TYPE_FINAL;
                    //....................................................................
                    bc(out fCancelled);
                    if (fCancelled)
                        break;
                    //....................................................................
                    if (m_fStop)
                        break;
                }

                // Only the code of the last device handled is checked here; when it is zero, the
                // method waits m_LongDataReadTimeout milliseconds before cleanup.
                if (errCodeValue == 0)
                    Thread.Sleep((int)m_LongDataReadTimeout);
            }
            finally
            {
                // Cleanup runs on every exit, including exceptions raised through _ThrowError.
                // Operations are finalized and released first, then converters through
                // ITrendsConverterInit. Only after that is the ParamsED loop resumed, which pairs
                // with the suspension made before the try.
                foreach (KeyValuePair<Guid, IAstdDevOperation> keyValuePair in opCollection)
                {
                    if (keyValuePair.Value != null)
                    {
                        keyValuePair.Value.Finalize();
                        _ReleaseObject(keyValuePair.Value);
                    }
                }
                foreach (KeyValuePair<Guid, IAstdDevConverter> keyValuePair in convCollection)
                {
                    if (keyValuePair.Value != null)
                    {
                        ((ITrendsConverterInit)keyValuePair.Value).Finalize();
                        _ReleaseObject(keyValuePair.Value);
                    }
                }
                ResumeParamsEDThread();
            }
        }

        /// <summary>
        /// Метод потока чтения контрольных данных
        /// </summary>
        private void ParamsEDThreadProc()
        {
            //............................................................
            // Создаем драйверы, инициализируем конвертеры для потока контроля контрольных данных
            SortedDictionary<DataSourceTypes, IAstdDevConverter> convCollection = new SortedDictionary<DataSourceTypes, IAstdDevConverter>();
            // One converter is kept per device type and shared by all devices of that type. Each
            // device gets its own operation entry and its own failure counter, both keyed by
            // device GUID.
            SortedDictionary<Guid, ShortOperationItem> opCollection = new SortedDictionary<Guid, ShortOperationItem>();
            SortedDictionary<Guid, uint> opCollectionTriesCount = new SortedDictionary<Guid, uint>();
            //............................................................
            try
            {
                // The thread culture is set before any converter is created; its LCID later
                // becomes the primary language passed to 1410 converters.
                Thread.CurrentThread.CurrentCulture = CryptingServerChannelSinkProvider.Ci;
                //............................................................
                uint cmdCount;
                foreach (DriverItem driverItem in m_DriverList)
                {
                    // Only drivers with IsWorking set get an operation; the others are not polled
                    // for the life of this thread.
                    if (driverItem.IsWorking)
                    {
                        cmdCount = 0;
                        IAstdDevOperation op = null;
                        IAstdDevConverter conv = null;
                        // A converter is created the first time a device type is met. It uses
                        // different CLSIDs and classes from the trend read. A device type outside
                        // the four cases stores a null converter for that type.
                        if (!convCollection.ContainsKey(driverItem.DeviceType))
                        {
                            Type t = null;
                            object astd2Converter = null;
                            IAstdDevConverter astdConverter = null;
                            switch (driverItem.DeviceType)
                            {
                                case DataSourceTypes.Astd2:
                                case DataSourceTypes.Astd2Asia:
                                    t = Type.GetTypeFromCLSID(new Guid("{29811CD7-ED96-4847-8328-FD938782DE22}"));
                                    astd2Converter = Activator.CreateInstance(t);
                                    astdConverter = (IAstdDevConverter)astd2Converter;
                                    break;
                                case DataSourceTypes.Astd3:
                                    t = Type.GetTypeFromCLSID(new Guid("{4CA0FC4B-ED48-43A6-B004-41F1A8B7B306}"));
                                    astd2Converter = Activator.CreateInstance(t);
                                    astdConverter = (IAstdDevConverter)astd2Converter;
                                    break;
                                case DataSourceTypes.Astd1410:
                                    astdConverter = new DeviceDataConverters1410.Converter1410ParamsED();
                                    break;
                                case DataSourceTypes.SCADA:
                                    astdConverter = new Zenledor.VDESrv.RT.SCADADrivers.ConverterParamsED();
                                    break;
                            }
                            convCollection.Add(driverItem.DeviceType, astdConverter);
                        }
                        conv = convCollection[driverItem.DeviceType];
                        ParamsED_DO paramsED = new ParamsED_DO();
                        // m_Cfg must already hold a DeviceConfiguration_DO for every working
                        // device, so Connect assigns it before starting this thread. The
                        // DeviceConfigurationData string is handed to the converter.
                        DeviceConfiguration_DO cfg = m_Cfg[driverItem.DeviceGuid] as DeviceConfiguration_DO;
                        string paramsString = cfg.DeviceConfigurationData;
                        IParamsEDConverterInit converterInit = (IParamsEDConverterInit)conv;
                        // A 1410 converter receives a ParamsED_Config_DO wrapping paramsED, the
                        // culture LCID and the per-device configuration from
                        // m_GetTrendConverterCfgExec. Every other converter, and a 1410 converter
                        // when that source is null, receives paramsED directly.
                        if (converterInit is DeviceDataConverters1410.Converter1410ParamsED && m_GetTrendConverterCfgExec != null)
                        {
                            DeviceDataConverters1410.ParamsED_Config_DO conv_cfg = new DeviceDataConverters1410.ParamsED_Config_DO();
                            conv_cfg.ParamsED = paramsED;
                            conv_cfg.PrimaryLang = Convert.ToUInt16(Thread.CurrentThread.CurrentCulture.LCID);
                            conv_cfg.ParamsEDConverterCfg = m_GetTrendConverterCfgExec.GetConfigFor(driverItem.DeviceGuid);
                            converterInit.Initialize(conv_cfg, paramsString);
                        }
                        else
                            converterInit.Initialize(paramsED, paramsString);

                        // The cmdCount returned by op.Initialize is stored with the operation and
                        // reused as the third argument of RepeatedRequestData on every poll.
                        driverItem.Driver.GetOperation((uint)E_ASTDDEV_OPERATION_IDS.OP_GET_PARAMSED, out op);
                        op.Initialize(conv, null, out cmdCount);
                        opCollection.Add(driverItem.DeviceGuid, new ShortOperationItem(driverItem.LogicalNumber, driverItem.DeviceName, op, cmdCount));
                        opCollectionTriesCount.Add(driverItem.DeviceGuid, 0); //обнулили счетчик номера попытки
                    }
                }
                //.........Готовы начать поток контроля контрольных данных.............
                uint errCodeValue;
                object dataValue;
                ParamsED_DO _do;
                string actionErrorDesc;
                VDSrvException _exc;
                {
                    // okCollection is set to true for a device on each successful read and to
                    // false once its failures exceed the limit. A device that has neither
                    // succeeded nor run out of tries has no entry yet.
                    Dictionary<Guid, bool> okCollection = new Dictionary<Guid, bool>(opCollection.Count);
                    while (!m_fExitParamsEDThread)
                    {
                        // A delay of 0 makes the first wait a non-blocking check, so a pass runs
                        // at once after start or resume. Later passes wait m_ParamsEDTimeInterval
                        // milliseconds, unless the stop event arrives sooner.
                        int delay = 0;
                        // The stopped event is cleared at the start of each active phase, so
                        // SuspendParamsEDThread blocks until this phase ends.
                        m_ParamsEDStoppedEvent.Reset();
                        while (!m_ParamsEDStopEvent.WaitOne(delay, true))
                        {
                            delay = (int)m_ParamsEDTimeInterval;
                            //Если был установлен флаг m_IsChangeCLFilter, то пересоздать m_CLFilter
                            if (m_IsChangeCLFilter)
                                opCollection = GetOpCollectionWithNewCLFilter(opCollection, convCollection);
                            ///////////////////////////////////////////////////////////////////////
                            foreach (KeyValuePair<Guid, ShortOperationItem> keyValuePair in opCollection)
                            {
                                IAstdDevOperation op = keyValuePair.Value.Operation;
                                // This is the per-device cmdCount from initialization, not the
                                // failure counter.
                                uint opCollectionTriesValue = keyValuePair.Value.CmdCount;
                                errCodeValue = 0;
                                dataValue = null;
                                _do = null;
                                try
                                {
                                    RepeatedRequestData(op, E_ASTDDEV_CMD_STEP_TYPE.CMD_STEP_TYPE_INIT, opCollectionTriesValue, out errCodeValue);
                                    op.GetData(out dataValue);
                                    _do = dataValue as ParamsED_DO;
                                    // A result that is not a ParamsED_DO goes through _ThrowError
                                    // as a warning; the VDSrvException handler below then treats
                                    // it like any other failed try.
                                    if (_do == null)
                                    {
                                        _ThrowError(ResourceLoaderStr.GetString("RTMsg_ParamsEDDataIsIncorrect"), "", "", m_CurrentClientHandler, typeof(VDSrvException), MessageType.Warning, DetailType.Corrupted);
                                    }

                                    // On the first success after one or more failures, a warning
                                    // that the device works normally is reported once; the counter
                                    // then returns to zero.
                                    if (opCollectionTriesCount[keyValuePair.Key] > 0)
                                    {
                                        actionErrorDesc = string.Format(ResourceLoaderStr.GetString("RTMsg_DeviceIsFunctioningNormally"), keyValuePair.Value.DeviceName);
                                        _exc = CreateVDSrvException(null, actionErrorDesc, "", "", m_CurrentClientHandler, typeof(VDSrvException), MessageType.Warning, DetailType.Corrupted);
                                        VDException.Report(_exc);
                                    }
                                    opCollectionTriesCount[keyValuePair.Key] = 0; //обнулили счетчик номера попытки
                                    okCollection[keyValuePair.Key] = true;
                                }
                                catch (VDSrvException exc)
                                {
                                    // Неудача, увеличиваем счетчик номера попытки
                                    if (opCollectionTriesCount[keyValuePair.Key] == 0)
                                        VDException.Report(exc);
                                    // Across all handlers, only the first failure in a run is
                                    // reported and later ones are counted silently. The counter
                                    // grows only while it is at most m_ParamsEDMaxTryCount, so it
                                    // stops at that limit plus one. With a limit of 3 it runs 1,
                                    // 2, 3, 4 and stays at 4.
                                    if (opCollectionTriesCount[keyValuePair.Key] <= m_ParamsEDMaxTryCount)
                                        opCollectionTriesCount[keyValuePair.Key]++;
                                }
                                catch (COMException exc)
                                {
                                    // Неудача, увеличиваем счетчик номера попытки
                                    if (opCollectionTriesCount[keyValuePair.Key] == 0)
                                        ProcessErrorCode(keyValuePair.Value.DevNumber, keyValuePair.Value.DeviceName, exc, BLActionType.ParamsED);
                                    if (opCollectionTriesCount[keyValuePair.Key] <= m_ParamsEDMaxTryCount)
                                        opCollectionTriesCount[keyValuePair.Key]++;
                                }
                                catch (ArgumentException exc)
                                {
                                    // Неудача, увеличиваем счетчик номера попытки
                                    if (opCollectionTriesCount[keyValuePair.Key] == 0)
                                        ProcessErrorCode(keyValuePair.Value.DevNumber, keyValuePair.Value.DeviceName, exc);
                                    if (opCollectionTriesCount[keyValuePair.Key] <= m_ParamsEDMaxTryCount)
                                        opCollectionTriesCount[keyValuePair.Key]++;
                                }
                                catch (SCADADriverException exc)
                                {
                                    // Неудача, увеличиваем счетчик номера попытки
                                    if (opCollectionTriesCount[keyValuePair.Key] == 0)
                                        ProcessErrorCode(keyValuePair.Value.DevNumber, keyValuePair.Value.DeviceName, exc, BLActionType.ParamsED);
                                    if (opCollectionTriesCount[keyValuePair.Key] <= m_ParamsEDMaxTryCount)
                                        opCollectionTriesCount[keyValuePair.Key]++;
                                }
                                catch (InvalidOperationException exc)
                                {
                                    // Неудача, увеличиваем счетчик номера попытки
                                    if (opCollectionTriesCount[keyValuePair.Key] == 0)
                                        ProcessErrorCode(keyValuePair.Value.DevNumber, keyValuePair.Value.DeviceName, null, exc, BLActionType.ParamsED);
                                    if (opCollectionTriesCount[keyValuePair.Key] <= m_ParamsEDMaxTryCount)
                                        opCollectionTriesCount[keyValuePair.Key]++;
                                }
                                catch (IndexOutOfRangeException exc)
                                {
                                    // Неудача, увеличиваем счетчик номера попытки
                                    if (opCollectionTriesCount[keyValuePair.Key] == 0)
                                        ProcessErrorCode(keyValuePair.Value.DevNumber, keyValuePair.Value.DeviceName, null, exc, BLActionType.ParamsED);
                                    if (opCollectionTriesCount[keyValuePair.Key] <= m_ParamsEDMaxTryCount)
                                        opCollectionTriesCount[keyValuePair.Key]++;
                                }
                                // A good read is handed to bd in ParamsEDEventArgs carrying
                                // _do.Clone() rather than _do itself. A failed read under the
                                // limit raises nothing for this device on this pass.
                                if (_do != null)
                                {
                                    bd(this, new ParamsEDEventArgs(keyValuePair.Key, _do.Clone() as ParamsED_DO));
                                }
                                else if (opCollectionTriesCount[keyValuePair.Key] > m_ParamsEDMaxTryCount)
                                {
                                    //Произошла ошибка при опросе устройства и количество неудачных итераций превысило 
                                    //допустимое значение. Если Есть ошибка, то потока по чтению ПР не работает
                                    bd(this, new ParamsEDEventArgs(keyValuePair.Key, null));
                                    // Once a device's counter stays above the limit, every failing
                                    // pass raises bd with null data and marks the device as not
                                    // ok.
                                    okCollection[keyValuePair.Key] = false;
                                    // The loop is stopped only when no device in okCollection is
                                    // true. If device A reads fine and device B is exhausted,
                                    // polling continues; once A is exhausted too, the stopped,
                                    // stop and resume events are all set.
                                    bool fStopParamsEDThread = true;
                                    foreach (KeyValuePair<Guid, bool> keyValuePair1 in okCollection)
                                        if (keyValuePair1.Value)
                                        {
                                            fStopParamsEDThread = false;
                                            break;
                                        }
                                    if (fStopParamsEDThread)
                                    {
                                        m_ParamsEDStoppedEvent.Set();
                                        m_ParamsEDStopEvent.Set();
                                        m_ParamsEDResumeEvent.Set();
                                    }
                                }
                                // The stop event is checked after every device, so a suspend or
                                // finish request interrupts a pass without waiting for the
                                // remaining devices.
                                if (m_ParamsEDStopEvent.WaitOne(0, true))
                                    break;
                            }
                        }
                        // After the active phase, the stopped event releases SuspendParamsEDThread
                        // and the thread blocks on resume. FinishParamsEDThread sets resume
                        // together with the exit flag, so the outer loop then ends.
                        m_ParamsEDStoppedEvent.Set();
                        m_ParamsEDResumeEvent.WaitOne();
                    }// while
                }//okCollection
            }// try
            catch (ThreadAbortException)
            { }
            // Once the loops have ended, stopped is signalled again so nobody stays blocked on it.
            // Operations are then finalized and released before the converters they were
            // initialized with, and converters go through IParamsEDConverterInit.
            m_ParamsEDStoppedEvent.Set();
            //............................................................
            // Уничтожаем драйверы, уничтожаем конвертеры для потока контроля контрольных данных
            foreach (ShortOperationItem item in opCollection.Values)
            {
                if (item.Operation != null)
                {
                    item.Operation.Finalize();
                    _ReleaseObject(item.Operation);
                }
            }
            opCollection.Clear();
            foreach (IAstdDevConverter item in convCollection.Values)
            {
                if (item != null)
                {
                    ((IParamsEDConverterInit)item).Finalize();
                    _ReleaseObject(item);
                }
            }
            convCollection.Clear();
            //............................................................
        }
        /// <summary>
        /// Метод запуска потока контроля контрольных данных.
        /// </summary>
        private void StartParamsEDThread()
        {
            // All three events and the exit flag are reset before the thread starts, so the new
            // loop begins in its active phase rather than stopping at once.
            m_ParamsEDResumeEvent.Reset();
            m_ParamsEDStoppedEvent.Reset();
            m_ParamsEDStopEvent.Reset();
            m_fExitParamsEDThread = false;
            m_ParamsEDThread = new Thread(ParamsEDThreadProc);
            m_ParamsEDThread.Name = "ParamsEDThreadProc";
            m_ParamsEDThread.Start();
        }
        /// <summary>
        /// Метод остановки потока контроля контрольных данных.
        /// </summary>
        private void FinishParamsEDThread()
        {
            // The exit flag is set before the events so the thread, whether waiting on the
            // interval or paused on resume, wakes and then leaves the outer loop. The join waits
            // twice the poll interval: an interval of 5000 gives 10000 ms before Abort. Clearing
            // the reference makes a later call only set the flag and events.
            m_fExitParamsEDThread = true;
            m_ParamsEDResumeEvent.Set();
            m_ParamsEDStopEvent.Set();
            if (m_ParamsEDThread != null)
            {
                //Ожидание с таймаутом, иначе при медленном опросе устройства поток может зависнуть
                if (!m_ParamsEDThread.Join((int)m_ParamsEDTimeInterval * 2))
                    m_ParamsEDThread.Abort();
                m_ParamsEDThread = null;
            }
        }
        /// <summary>
        /// Метод останова потока контроля контрольных данных.
        /// </summary>
        private void SuspendParamsEDThread()
        {
            // Resume is reset before stop is set, so the loop blocks on resume once it reports
            // stopped. The WaitOne returns only after the pass in progress finishes the device it
            // is reading. Every call must be paired with ResumeParamsEDThread.
            m_PeriodicOperationsWorkController.InterrupOperationsConveyor();

            m_ParamsEDResumeEvent.Reset();
            m_ParamsEDStopEvent.Set();
            m_ParamsEDStoppedEvent.WaitOne();
        }
        /// <summary>
        /// Метод возобновления работы потока контроля контрольных данных.
        /// </summary>
        private void ResumeParamsEDThread()
        {
            // Stop is reset before resume is set; otherwise the restarted loop would find the stop
            // event still set and halt straight away.
            m_PeriodicOperationsWorkController.ResumeOperationsConveyor();

            m_ParamsEDStopEvent.Reset();
            m_ParamsEDResumeEvent.Set();
        }

        /// <summary>
        /// 1. Создаем диспетчеры последовательных портов.
        /// 2. Создаем объекты доступа к устройствам.
        /// 3. Получаем конфигурации устройств.
        /// </summary>
        private void ConnectToDevices(DeviceTopology topology, out SortedDictionary<Guid, object> dataObject, out bool fCancelled)
        {
            dataObject = null;
            // Only the first topology item's type is validated. An empty topology skips the check
            // and goes on to create dispatchers, drivers and configurations.
            if (topology.DeviceTopologyItems.Count > 0)
            {
                switch (topology.DeviceTopologyItems[0].DeviceType)
                {
                    case DataSourceTypes.Astd2:
                    case DataSourceTypes.Astd2Asia:
                    case DataSourceTypes.Astd3:
                    case DataSourceTypes.SCADA:
                    case DataSourceTypes.Astd1410:
                        break;
                    default:
                        {
                            string actionErrorDesc = string.Format(ResourceLoaderStr.GetString("RTActionErrorDescription_Connect"), topology.DeviceTopologyItems[0].DeviceName, topology.DeviceTopologyItems[0].LogicalNumber);
                            string errDescription = string.Format(ResourceLoaderStr.GetString("RTMsg_DeviceTypeNotSupported"), topology.DeviceTopologyItems[0].DeviceTypeName);
                            _ThrowError(actionErrorDesc, errDescription, "", m_CurrentClientHandler, typeof(VDSrvException), MessageType.Error, DetailType.Unknown);
                        }
                        break;
                }
            }

            // Port dispatchers are created before the drivers, and the drivers before the
            // configuration list is read through them; fCancelled comes only from that last step.
            CreatePortDispatchers(topology);
            CreateDeviceDrivers(topology);
            CreateDeviceConfigurationList(out dataObject, out fCancelled);
        }
        /// <summary>
        /// 1. Deletes device drivers.
        /// 2. Deletes port dispatchers.
        /// </summary>
        private void DisconnectFromDevices(bool fSendProgress)
        {
            // Drivers are removed before the port dispatchers. When fSendProgress is true, bb
            // receives 50 after the drivers and 100 after the dispatchers.
            DeleteDeviceDrivers();
            if (fSendProgress)
                bb(50);
            DeletePortDispatchers();
            if (fSendProgress)
                bb(100);
        }
        /// <summary>
        /// Осуществляет отключение от устройств, независимо от того,
        /// captured или released обслуживание устройств.
        /// </summary>
        private void _Disconnect(bool fSendProgress)
        {
            m_DBName = "";
            // The poll thread is finished before the drivers are deleted, because its operations
            // were obtained from those drivers. Configuration, machine ID and the trend
            // configuration source are cleared afterwards, whatever the capture state.
            FinishParamsEDThread();
            DisconnectFromDevices(fSendProgress);
            m_GetTrendConverterCfgExec = null;
            m_Cfg = null;
            m_MachineID = Guid.Empty;
            m_State = BLWorkState.Disconnected;
        }
        /// <summary>
        /// 1. Выполняется отключение от устройств.
        /// 2. Обслуживание устройств переходит к состоянию released.
        /// </summary>
        private void _Release()
        {
            try
            {
                // m_fStop makes a running trend read break at its next check; the method then
                // waits for m_BusyEvent. The finally clears the flag and sets the event again even
                // if disconnecting fails.
                m_fStop = true;
                m_BusyEvent.WaitOne();
                _Disconnect(false);
                // The owner is cleared under m_Lock, the same lock Capture and Release take.
                lock (m_Lock)
                {
                    m_CurrentClientHandler = null;
                }
            }
            finally
            {
                m_fStop = false;
                m_BusyEvent.Set();
            }
        }
        /// <summary>
        /// Выполняет операцию Capture обслуживания устройств.
        /// </summary>
        /// <param name="currentClientHandler">Текущий клиент.</param>
        public void Capture(ClientHandler currentClientHandler)
        {
            lock (m_Lock)
            {
                // The first caller becomes the owner, and a repeat call with the same ClientId
                // leaves it unchanged. Any other client gets an error naming the current owner.
                if (m_CurrentClientHandler == null)
                    m_CurrentClientHandler = currentClientHandler;
                else if (m_CurrentClientHandler.ClientId != currentClientHandler.ClientId)
                {
                    string actionErrorDesc = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(BLActionType.Connect));
                    string errDescription = string.Format(ResourceLoaderStr.GetString("RTMsg_WorkSessionAlreadyOpened"), m_CurrentClientHandler.ClientName);
                    string errDetails = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");
                    _ThrowError(actionErrorDesc, errDescription, errDetails, currentClientHandler, typeof(VDSrvException), MessageType.Error, DetailType.Corrupted);
                }
            }
        }
        /// <summary>
        /// Выполняет операцию Release обслуживания устройств.
        /// </summary>
        public void Release(ClientHandler currentClientHandler)
        {
            lock (m_Lock)
            {
                // Without an owner nothing happens, and a non-owner gets an error. _Release runs
                // outside m_Lock because it takes that lock itself after waiting on m_BusyEvent.
                if (m_CurrentClientHandler == null)
                    return;
                if (m_CurrentClientHandler.ClientId != currentClientHandler.ClientId)
                {
                    string actionErrorDesc = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(BLActionType.Disconnect));
                    string errDescription = string.Format(ResourceLoaderStr.GetString("RTMsg_WorkSessionAlreadyOpened"), m_CurrentClientHandler.ClientName);
                    string errDetails = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");
                    _ThrowError(actionErrorDesc, errDescription, errDetails, currentClientHandler, typeof(VDSrvException), MessageType.Error, DetailType.Corrupted);
                }
            }
            _Release();
        }
        /// <summary>
        /// Метод для вызова из метода OpClient.UnInitialize.
        /// </summary>
        public void ForceRelease()
        {
            // Ownership is not checked here, so the session is released for whichever client holds
            // it.
            _Release();
        }

        /// <summary>
        /// Метод для получения ID узла по текущему подключению.
        /// </summary>
        public Guid GetCurrentMachineID(ClientHandler currentClientHandler)
        {
            // This stays Guid.Empty when not connected, since _Disconnect resets m_MachineID; the
            // read happens between Lock and Unlock.
            Guid machineID = Guid.Empty;
            Lock(currentClientHandler, BLActionType.GettingMachineID);
            try
            {
                machineID = m_MachineID;
            }
            finally
            {
                Unlock();
            }
            return machineID;
        }
        /// <summary>
        /// 1. Читает настройки.
        /// 2. Создает диспетчеры последовательных портов.
        /// 3. Создает объекты доступа к устройствам.
        /// 4. Получает конфигурации устройств.
        /// 5. Запускает поток контроля контрольных данных.
        /// </summary>
        /// <param name="currentClientHandler">Текущий клиент.</param>
        /// <param name="dbName">Идентификатор базы данных.</param>
        /// <param name="machineID">ID используемого ПК.</param>
        /// <param name="topology">Топология устройств выбранного (machineID) ПК.</param>
        /// <param name="dataObject">Конфигурации устройств.</param>
        /// <param name="fCancelled">If cancelled, <b>fCancelled</b> is <b>true</b>; otherwise, <b>fCancelled</b> is <b>false</b>.</param>
        public void Connect(ClientHandler currentClientHandler, string dbName, Guid machineID, DeviceTopology topology, out SortedDictionary<Guid, object> dataObject, out bool fCancelled)
        {
            dataObject = null;
            fCancelled = false;
            Lock(currentClientHandler, BLActionType.Connect);
            try
            {
                // CheckFailedState runs first. Connection proceeds only when m_State differs from
                // the default BLWorkState value.
                CheckFailedState();
                if (m_State != default(BLWorkState))
                {
                    // m_DBName is assigned before ReadCfg and before devices are contacted.
                    m_DBName = dbName;
                    ReadCfg();

                    ConnectToDevices(topology, out dataObject, out fCancelled);
                    if (!fCancelled)
                    {
                        // On cancellation, m_Cfg, m_MachineID and m_State stay unchanged and no
                        // poll thread starts, though dataObject is still returned. m_Cfg must be
                        // set before StartParamsEDThread because the thread reads device
                        // configurations from it.
                        m_Cfg = dataObject;
                        m_MachineID = machineID;
                        m_State = BLWorkState.Connected;
                        StartParamsEDThread();
                    }
                }
            }
            finally
            {
                Unlock();
            }
        }
        /// <summary>
        /// 1. Завершает поток контроля контрольных данных.
        /// 2. Удаляет объекты доступа к устройствам.
        /// 3. Удаляет диспетчеры последовательных портов.
        /// 4. Сбрасывает имя БД и конфигурацию.
        /// 5. Меняет состояние на Disconnected.
        /// </summary>
        public void Disconnect(ClientHandler currentClientHandler, bool fSendProgress)
        {
            Lock(currentClientHandler, BLActionType.Disconnect);
            try
            {
                // Unlike TimeSync and GetInspectionData, this path calls no state check, so it
                // runs whatever the current state.
                _Disconnect(fSendProgress);
            }
            finally
            {
                Unlock();
            }
        }
        /// <summary>
        /// Синхронизация времени контроллеров и ПК.
        /// </summary>
        /// <param name="currentClientHandler">Текущий клиент.</param>
        /// <param name="dataObject">Список исключений.</param>
        /// <param name="fCancelled">If cancelled, <b>fCancelled</b> is <b>true</b>; otherwise, <b>fCancelled</b> is <b>false</b>.</param>
        public void TimeSync(ClientHandler currentClientHandler, 
            out SortedDictionary<Guid, VDSrvException> dataObject, out bool fCancelled)
        {
            Lock(currentClientHandler, BLActionType.TimeSync);
            try
            {
                // CheckState runs before the controllers are touched; the per-device exceptions
                // come back in dataObject rather than being thrown.
                CheckState();
                TimeSyncWithServer(out dataObject, out fCancelled);
            }
            finally
            {
                Unlock();
            }
        }
        /// <summary>
        /// Метод для получения данных призонда, необходимых для АД.
        /// </summary>
        public void GetInspectionData(ClientHandler currentClientHandler, uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID,
            out string fileName, out bool errorExists, out bool fCancelled)
        {
            fileName = null;
            errorExists = false;
            Lock(currentClientHandler, BLActionType.Inspection);
            try
            {
                CheckState();

                // Input file names keyed by GUID are built first, then passed on with the code
                // page and system ID to the device read.
                SortedDictionary<Guid, string> sourceFileName = CreateInspectionInputData();

                GetInspectionDataFromDevice(sourceFileName, fileCodePage, fileSystemID,
                    out fileName, out errorExists, out fCancelled);
            }
            finally
            {
                Unlock();
            }
        }
    }
}
