/*
 * Implements the housekeeping half of the RT business logic. It turns operation types into
 * localized names and error texts, and it gates each client request through a lock that checks
 * session ownership, device busyness and session state. COM, argument, driver and port failures
 * are converted into reported VDSrvException objects. Startup reads tuning values from application
 * settings, builds port dispatchers from the device topology, and then builds one driver per
 * topology item, bound to a captured port; teardown frees drivers and their ports before the
 * dispatchers. Device configuration XML is validated against a schema, device state is read
 * through a numbered driver operation, and request methods follow the order Lock, CheckState,
 * work, then Unlock in a finally block.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Configuration;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Security;
using System.ServiceProcess;
using System.Data;



using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.OnlineDevices;
using Zenledor.OnlineDevices.CTD_1410Lib;
using Zenledor.RBDatabaseProcessor;
using Zenledor.VDESrv.RT.SCADADrivers;

using Zenledor.DomainObjects;
namespace Zenledor.VDESrv.RT
{
    internal sealed partial class BusinessLogic
    {
        //-------------------------------------------------------------------
        #region Service methods

        //-----------------------------------------------
        /// <summary>
        /// returns name of the type of operation, performing by business logic.
        /// </summary>
        /// <param name="actionType">type of operation the bysiness logic does.</param>
        private string _GetActionName(BLActionType actionType)
        {
            // Stays empty for any type without a case here, such as Unknown or ParamsED, so
            // messages built from it then show a blank operation name.
            string actionName = "";

            // Each case maps one BLActionType to a localized operation name from the string
            // resources; the result is inserted into the RTMsg_CannotPerformOperationEx text by
            // Lock, CheckState, CheckFailedState, CreatePortDispatchers and CreateDeviceDrivers.
            switch (actionType)
            {
                case BLActionType.GettingMachineID:
                    actionName = ResourceLoaderStr.GetString("RTBLActionName_GettingMachineID");
                    break;
                case BLActionType.Connect:
                    actionName = ResourceLoaderStr.GetString("RTOpName_Connect");
                    break;

                case BLActionType.Disconnect:
                    actionName = ResourceLoaderStr.GetString("RTOpName_Disconnect");
                    break;

                case BLActionType.SeanceList:
                    actionName = ResourceLoaderStr.GetString("RTOpName_GetSeanceList");
                    break;

                case BLActionType.SeanceData:
                    actionName = ResourceLoaderStr.GetString("RTOpName_ReadSeanceData");
                    break;

                case BLActionType.SeanceDelete:
                    actionName = ResourceLoaderStr.GetString("RTOpName_DeleteSeance");
                    break;

                case BLActionType.TimeSync:
                    actionName = ResourceLoaderStr.GetString("RTOpName_TimeSync");
                    break;

                case BLActionType.Inspection:
                    actionName = ResourceLoaderStr.GetString("RTOpName_ReadInspectionData");
                    break;

                case BLActionType.Orbit:
                    actionName = ResourceLoaderStr.GetString("RTOpName_GetOrbitData");
                    break;

                case BLActionType.Trend:
                    actionName = ResourceLoaderStr.GetString("RTOpName_GetTrendData");
                    break;

                case BLActionType.StartSeance:
                    actionName = ResourceLoaderStr.GetString("RTOpName_StartSeance");
                    break;

                case BLActionType.StopSeance:
                    actionName = ResourceLoaderStr.GetString("RTOpName_StopSeance");
                    break;

                case BLActionType.SaveSelectedOrbits:
                    actionName = ResourceLoaderStr.GetString("RTOpName_SaveSelectedOrbits");
                    break;

			    case BLActionType.ExecutingSeance:
					actionName = ResourceLoaderStr.GetString("RTOpName_GetExecutingSeanceDescription");
					break;
                
                case BLActionType.DeviceMemoryInfo:
                    actionName = ResourceLoaderStr.GetString("RTOpName_GetDeviceMemoryState");
                    break;

                case BLActionType.DeviceState:
                    actionName = ResourceLoaderStr.GetString("RTOpName_GetDeviceState");
                    break;
            }

            return actionName;
        }

        //-----------------------------------------------
        private string _GetActionErrorDescription(BLActionType actionType)
        {
            // The returned text is used by the ProcessErrorCode overloads as a format string,
            // filled with the device name as the first argument and the device number as the
            // second.
            string errorDescription = "";
            // Unlike _GetActionName this also covers ParamsED, and any type without a case,
            // including Unknown, falls to the default device-not-working text, so every type gets
            // some resource lookup.
            switch (actionType)
            {
                case BLActionType.ParamsED:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_ParamsED");
                    break;
                
                case BLActionType.Connect:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_Connect");
                    break;

                case BLActionType.Disconnect:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_Disconnect");
                    break;

                case BLActionType.SeanceList:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_GetSeanceList");
                    break;

                case BLActionType.SeanceData:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_ReadSeanceData");
                    break;

                case BLActionType.SeanceDelete:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_DeleteSeance");
                    break;

                case BLActionType.TimeSync:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_TimeSync");
                    break;
                
                case BLActionType.Inspection:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_GetInspectionData");
                    break;

                case BLActionType.Orbit:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_GetOrbitData");
                    break;

                case BLActionType.Trend:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_GetTrendData");
                    break;

                case BLActionType.StartSeance:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_StartSeance");
                    break;

                case BLActionType.StopSeance:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_StopSeance");
                    break;

                case BLActionType.SaveSelectedOrbits:
                    errorDescription = ResourceLoaderStr.GetString("RTActionErrorDescription_SaveSelectedOrbits");
                    break;

			    case BLActionType.ExecutingSeance:
					errorDescription = ResourceLoaderStr.GetString("RTOpName_GetExecutingSeanceDescription");
					break;

                case BLActionType.DeviceMemoryInfo:
                    errorDescription = ResourceLoaderStr.GetString("RTOpName_GetDeviceMemoryState");
                    break;

                case BLActionType.DeviceState:
                    errorDescription = ResourceLoaderStr.GetString("RTOpName_GetDeviceState");
                    break;

                default:
                    errorDescription = ResourceLoaderStr.GetString("RTMsg_DeviceIsNotWorking");
                    break;
            }

            return errorDescription;
        }

        //-----------------------------------------------
        private void Lock(ClientHandler currentClientHandler, BLActionType actionType)
        {
            // All checks and the recording of the current action run under m_Lock, so two clients
            // cannot pass the ownership and busy tests at the same time; Unlock takes the same
            // lock.
            lock (m_Lock)
            {
                // The operation name is resolved up front so every rejection below shares the same
                // error context.
                string actionName = _GetActionName(actionType);
                string errorContext = string.Format(
                    ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), actionName);

                // With no open work session only SaveSelectedOrbits may proceed; every other
                // action is rejected with the session-not-opened message.
                if (m_CurrentClientHandler == null)
                {
                    if (!actionType.Equals(BLActionType.SaveSelectedOrbits))
                    {
                        string reason = ResourceLoaderStr.GetString("RTMsg_WorkSessionNotOpened");
                        string recommendation = ResourceLoaderStr.GetString("RTMsg_OpenWorkSession");

                        this._ThrowError(errorContext, reason, recommendation, currentClientHandler,
                            typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                    }
                }
                else if (m_CurrentClientHandler.ClientId != currentClientHandler.ClientId)
                {
                    // Another client owns the session, and the rejection names that owner through
                    // its ClientName.
                    string reason = string.Format(
                        ResourceLoaderStr.GetString("RTMsg_WorkSessionAlreadyOpened"), m_CurrentClientHandler.ClientName);
                    string recommendation = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                    this._ThrowError(errorContext, reason, recommendation, currentClientHandler,
                        typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                }

                // A zero timeout makes this a test rather than a wait: if m_BusyEvent is not
                // signaled, another operation is running and the request is rejected at once
                // instead of blocking. The event is signaled again by Unlock, and callers invoke
                // Lock outside their try block, so a rejected request does not reach the finally
                // that calls Unlock.
                if (!m_BusyEvent.WaitOne(0, true))
                {
                    string reason = ResourceLoaderStr.GetString("RTMsg_DeviceIsBusy");
                    string recommendation = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                    this._ThrowError(errorContext, reason, recommendation, currentClientHandler,
                        typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                }

                // Recorded only after all checks pass; CheckState, CheckFailedState,
                // CreatePortDispatchers, CreateDeviceDrivers and GetState read this field to name
                // the operation or pick its error text.
                m_CurrentActionType = actionType;
            }
        }

        //-----------------------------------------
        private void Unlock()
        {
            // GetState calls this in a finally block after a successful Lock.
            lock (m_Lock)
            {
                // Resetting to Unknown before signaling means a later request never sees the
                // previous operation's type.
                m_CurrentActionType = BLActionType.Unknown;
                // Signaling the event is what lets the next Lock pass its zero-timeout busy test.
                m_BusyEvent.Set();
            }
        }

        //-----------------------------------------
        private void CheckState()
        {
            // Reads m_CurrentActionType, so it must run after Lock has recorded the operation;
            // after Unlock the field is Unknown, which has no name.
            string actionName = _GetActionName(m_CurrentActionType);
            string errorContext = string.Format(
                ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), actionName);

            // A failed session blocks every operation, including SaveSelectedOrbits, and raises
            // VDESRTSessionFailedException rather than VDSrvException.
            if (m_State == BLWorkState.Failed)
            {
                string reason = ResourceLoaderStr.GetString("RTMsg_WorkSessionFailed");
                string recommendation = ResourceLoaderStr.GetString("RTMsg_Reconnect");

                this._ThrowError(errorContext, reason, recommendation, m_CurrentClientHandler,
                    typeof(VDESRTSessionFailedException), MessageType.Error, DetailType.Brief);
            }
            else if (m_State == BLWorkState.Disconnected)
            {
                // A lost device connection blocks every action except SaveSelectedOrbits, matching
                // the exemption Lock grants it when no session is open.
                if (!m_CurrentActionType.Equals(BLActionType.SaveSelectedOrbits))
                {
                    string reason = ResourceLoaderStr.GetString("RTMsg_NoDeviceConnection");
                    string recommendation = ResourceLoaderStr.GetString("RTMsg_Reconnect");

                    this._ThrowError(errorContext, reason, recommendation, m_CurrentClientHandler,
                        typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                }
            }
        }

        //-----------------------------------------
        private void CheckFailedState()
        {
            // Checks only the Failed state, unlike CheckState, which also rejects Disconnected;
            // message strings are built only when the session has actually failed.
            if (m_State == BLWorkState.Failed)
            {
                string actionName = _GetActionName(m_CurrentActionType);
                string errorContext = string.Format(
                    ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), actionName);

                string reason = ResourceLoaderStr.GetString("RTMsg_WorkSessionFailed");
                string recommendation = ResourceLoaderStr.GetString("RTMsg_Reconnect");

                this._ThrowError(errorContext, reason, recommendation, m_CurrentClientHandler,
                    typeof(VDESRTSessionFailedException), MessageType.Error, DetailType.Brief);
            }
        }
        
        //-----------------------------------------------
        private void ProcessDisconnectError(Exception ex, string ResourceID)
        {
            // The resource named by ResourceID is looked up and inserted into the
            // operation-execution-error text, so a key for a disconnect step becomes that step's
            // localized name inside the message.
            string context = string.Format(
                ResourceLoaderStr.GetString("RTMsg_OperationExecutionError"),
                ResourceLoaderStr.GetString(ResourceID));

            // Passed to _ReportError rather than _ThrowError, with the exception message as the
            // reason, an empty recommendation and no detail level.
            this._ReportError(ex, context, ex.Message, "",
                m_CurrentClientHandler, typeof(VDSrvException), MessageType.Error, DetailType.None);
        }

        //-----------------------------------------------
        private VDSrvException ProcessErrorCode(uint deviceNumber, string deviceName, 
            COMException ex, BLActionType actionType)
        {
            // Builds, reports and returns a VDSrvException for a COM failure; throwing it is left
            // to the caller.
            VDSrvException vdSrvException = null;
            string errorContext = "";
            string reason = "";
            // These two specific HRESULT values get the no-reply message, filled with the device
            // name and number, and keep the raw COM message as the reason. Any other code uses the
            // action-specific description and a reason that carries both the message and the
            // numeric ErrorCode.
            if (ex.ErrorCode == -301334524 || 
                ex.ErrorCode == -301400063)
            {
                errorContext = string.Format(
                    ResourceLoaderStr.GetString("RTMsg_NoReplyFromDevice"),
                    deviceName, deviceNumber.ToString());
                reason = ex.Message;
            }
            else
            {
                errorContext = string.Format(
                    _GetActionErrorDescription(actionType),
                    deviceName, deviceNumber.ToString());
                reason = string.Format(ResourceLoaderStr.GetString("RTMsg_WinError"),
                    ex.Message, ex.ErrorCode);
            }
            // The original COMException is kept as the inner exception, and the recommendation is
            // empty.
            vdSrvException = CreateVDSrvException(ex,
                errorContext, reason, "", m_CurrentClientHandler,
                typeof(VDSrvException), MessageType.Error, DetailType.Brief);

            // Every overload reports here, so callers that only need the report, such as GetState,
            // can ignore the return value.
            VDException.Report(vdSrvException);
            return vdSrvException;
        }

        //-----------------------------------------------
        private VDSrvException ProcessErrorCode(uint deviceNumber, string deviceName, 
            string context, Exception ex, BLActionType actionType)
        {
            // This generic overload also receives COMException instances from GetState, because
            // those calls pass a context string and so match this five-argument signature rather
            // than the COM-specific one.
            VDSrvException vdSrvException = null;
            string errorContext = "";
            string reason = "";
            errorContext = string.Format(
                _GetActionErrorDescription(actionType),
                deviceName, deviceNumber.ToString());
            // With context "Reading state." and message "Timeout" the reason becomes "Reading
            // state. Timeout"; a null or empty context leaves just the message.
            if (String.IsNullOrEmpty(context))
            {
                reason = ex.Message;                
            }
            else
            {
                reason = string.Format("{0} {1}", context, ex.Message);
            }
            vdSrvException = CreateVDSrvException(ex,
                errorContext, reason, "", m_CurrentClientHandler,
                typeof(VDSrvException), MessageType.Error, DetailType.Brief);
            VDException.Report(vdSrvException);
            return vdSrvException;
        }

        //-----------------------------------------------
        private VDSrvException ProcessErrorCode(uint deviceNumber, string deviceName, ArgumentException ex)
        {
            // Used for invalid data coming from a device; the context is the invalid-data message
            // with the device name and number.
            string errorContext = string.Format(
                ResourceLoaderStr.GetString("RTMsg_InvalidEDDataFromDevice"), deviceName, deviceNumber.ToString());
            string reason = ex.Message;
            // The ArgumentException's own InnerException, not the ArgumentException itself, is
            // attached as the inner exception; its message survives only as the reason text.
            VDSrvException vdSrvException = CreateVDSrvException(
                ex.InnerException, errorContext, reason, "", m_CurrentClientHandler, 
                typeof(VDSrvException), MessageType.Error, DetailType.Brief);

            VDException.Report(vdSrvException);
            return vdSrvException;
        }

        //-----------------------------------------------
        private VDSrvException ProcessErrorCode(uint deviceNumber, string deviceName,
            SCADADriverException ex, BLActionType actionType)
        {
            // Driver exceptions already carry their own reason and recommendation, so only the
            // context is built here from the action-specific description.
            string errorContext = string.Format(
                _GetActionErrorDescription(actionType),
                deviceName, deviceNumber.ToString());
            string reason = ex.Reason;
            string recommendation = ex.Recommendation;
            VDSrvException vdSrvException = CreateVDSrvException(
                ex.InnerException, errorContext, reason, recommendation, 
                m_CurrentClientHandler, typeof(VDSrvException), MessageType.Error, DetailType.Brief);

            VDException.Report(vdSrvException);
            return vdSrvException;
        }

        //-----------------------------------------------
        private VDSrvException ProcessErrorCode(RTPortAccessException ex)
        {
            // Port access failures carry a complete message, reason and recommendation, so no
            // device or action details are added; CreatePortDispatchers throws the result.
            string errorContext = ex.Message;
            string reason = ex.Reason;
            string recommendation = ex.Recommendation;
            VDSrvException vdSrvException = CreateVDSrvException(
                ex.InnerException, errorContext, reason, recommendation, m_CurrentClientHandler,
                typeof(VDSrvException), MessageType.Error, DetailType.Brief);

            VDException.Report(vdSrvException);
            return vdSrvException;
        }

        //-----------------------------------------------
        /// <summary>
        /// reads business logic configuration from the framework configuration file. if the file does not
        /// contain any of logic configuration parameter, the logic supposes the default value.
        /// </summary>
        private void ReadCfg()
        {
            // Each setting key is the full type name followed by a key-name constant, so the
            // settings for this class are prefixed by its type.
            string keyNamePrefix = GetType().FullName;
            string keyName = "";
            string keyValue = "";

            /////////////////////////////////////////////////
            // reading the maximum error count

            try
            {
                // A missing key yields null from AppSettings, and uint.Parse then throws, as it
                // does for text, negative numbers or values above uint.MaxValue. Each setting has
                // its own try, so one bad value only resets that setting to its constant default.
                keyName = keyNamePrefix + MAX_ERROR_COUNT_KEY_NAME;
                keyValue = ConfigurationManager.AppSettings[keyName];
                // Math.Max lifts an explicit 0 to 1, so "0" becomes 1 while "abc" falls back to
                // MAX_ERROR_COUNT.
                m_MaxErrorCount = Math.Max(uint.Parse(keyValue), 1);
            }
            catch (Exception)
            {
                m_MaxErrorCount = MAX_ERROR_COUNT;
            }

            /////////////////////////////////////////////////
            // reading maximum number of performing the ParamsED operation.

            try
            {
                keyName = keyNamePrefix + PARAMSED_MAX_TRY_COUNT_KEY_NAME;
                keyValue = ConfigurationManager.AppSettings[keyName];
                // Same floor of 1 as the error count, so a configured 0 still permits one ParamsED
                // attempt.
                m_ParamsEDMaxTryCount = Math.Max(uint.Parse(keyValue), 1);
            }
            catch (Exception)
            {
                m_ParamsEDMaxTryCount = PARAMSED_MAX_TRY_COUNT;
            }

            {  // the PARAMS_DATA operation execution time interval
                try
                {
                    keyName = keyNamePrefix + PARAMSED_TIME_INTERVAL_KEY_NAME;
                    keyValue = ConfigurationManager.AppSettings[keyName];
                    // No floor here, so an interval of 0 is accepted as configured.
                    m_ParamsEDTimeInterval = uint.Parse(keyValue);
                }
                catch (Exception)
                {
                    m_ParamsEDTimeInterval = PARAMSED_TIME_INTERVAL;
                }
            }

            /////////////////////////////////////////////////
            // reading the device loop command value that grants retranslation data

            try
            {
                keyName = keyNamePrefix + LONG_DATA_GRANT_CMD_KEY_NAME;
                keyValue = ConfigurationManager.AppSettings[keyName];
                // The grant command values are taken as plain unsigned numbers with no range check
                // beyond what uint.Parse enforces.
                m_LongDataGrantCmd = uint.Parse(keyValue);
            }
            catch (Exception)
            {
                m_LongDataGrantCmd = LONG_DATA_GRANT_CMD;
            }

            /////////////////////////////////////////////////
            // reading the device loop command value that grants inspection data retranslation

            try
            {
                keyName = keyNamePrefix + INSP_DATA_GRANT_CMD_KEY_NAME;
                keyValue = ConfigurationManager.AppSettings[keyName];
                m_InspDataGrantCmd = uint.Parse(keyValue);
            }
            catch (Exception)
            {
                m_InspDataGrantCmd = INSP_DATA_GRANT_CMD;
            }

            /////////////////////////////////////////////////
            // reading the device loop communication data timeout

            try
            {
                keyName = keyNamePrefix + LONG_DATA_READ_TIMEOUT_KEY_NAME;
                keyValue = ConfigurationManager.AppSettings[keyName];
                // The read timeout likewise has no lower bound and falls back to
                // LONG_DATA_READ_TIMEOUT.
                m_LongDataReadTimeout = uint.Parse(keyValue);
            }
            catch (Exception)
            {
                m_LongDataReadTimeout = LONG_DATA_READ_TIMEOUT;
            }
            //////////////////////////////////////////////////
            //reading SCADALeaseTime 
            try
            {
                keyName = keyNamePrefix + SCADA_LEASE_TIME_KEY_NAME;
                keyValue = ConfigurationManager.AppSettings[keyName];
                // The lease time is handed to the ASTD port dispatcher when CreatePortDispatchers
                // builds it, so ReadCfg has to run before that.
                m_SCADALeaseTime = uint.Parse(keyValue);
            }
            catch (Exception)
            {
                m_SCADALeaseTime = SCADA_LEASE_TIME;
            }
        }

        //-----------------------------------------------
        /// <summary>
        /// creates ports dispatcher objects for server communication ports.
        /// </summary>
        /// <param name="topology">device topology description.</param>
        private void CreatePortDispatchers(DeviceTopology topology)
        {
            // Topology items are split by transport into three lists: serial-port CTD devices,
            // Ethernet CTD devices, and ASTD devices reached through the workshop server. Each
            // list feeds one dispatcher.
            List<DeviceTopologyItem> commPortDeviceTopologyItems 
                = new List<DeviceTopologyItem>();
            List<DeviceTopologyItem> ethernetPortDeviceTopologyItems
                = new List<DeviceTopologyItem>();
            List<DeviceTopologyItem> astdIpPortDeviceTopologyItems
                = new List<DeviceTopologyItem>();

            // parsing topology DB structures to get port identifiers list
            foreach (DeviceTopologyItem dti in topology.DeviceTopologyItems)
            {
                DataSourceTypes deviceType = dti.DeviceType;
                // CTD devices choose their list by HasIpAddress: without an address they go to the
                // serial list identified by PortIdentifier, and with one to the Ethernet list,
                // where DNS_Name identifies the endpoint.
                if (deviceType == DataSourceTypes.CTD_1410 ||
                    deviceType == DataSourceTypes.CTD_4001 ||
                    deviceType == DataSourceTypes.CTD_4002 ||
                    deviceType == DataSourceTypes.CTD_4010)
                {
                    if (dti.HasIpAddress == false)
                    {
                        foreach (DeviceTopologyItem portDti in commPortDeviceTopologyItems)
                        {
                            if (dti.PortIdentifier == portDti.PortIdentifier)
                            {
                                break;
                            }
                        }
                        commPortDeviceTopologyItems.Add(dti);
                    }
                    else
                    {
                        foreach (DeviceTopologyItem portDti in ethernetPortDeviceTopologyItems)
                        {
                            if (dti.DNS_Name == portDti.DNS_Name)
                            {
                                break;
                            }
                        }
                        ethernetPortDeviceTopologyItems.Add(dti);
                    }
                }
                else if (deviceType == DataSourceTypes.ASTD)
                {
                    // An ASTD device cannot be reached without a workshop server address, so an
                    // empty or whitespace-only address aborts dispatcher creation with a
                    // configuration error.
                    if (topology.WorkShopServerAddress.Trim().Length == 0)
                    {
                        string errorContext = string.Format(
                            ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(m_CurrentActionType));
                        string reason = ResourceLoaderStr.GetString("RTMsg_AstdPortNotConfigured_Reason");
                        string recommendation =  ResourceLoaderStr.GetString("RTMsg_AstdPortNotConfigured_Recom");
                        this._ThrowError(errorContext, reason, recommendation, m_CurrentClientHandler,
                            typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                    }
                    foreach (DeviceTopologyItem portDti in astdIpPortDeviceTopologyItems)
                    {
                        if (dti.PortIdentifier == portDti.PortIdentifier)
                        {
                            break;
                        }
                    }
                    // ASTD devices are not added as themselves; for each one a new item whose
                    // PortIdentifier is the workshop server address is added, so the ASTD
                    // dispatcher sees the server endpoint rather than the device's own port.
                    DeviceTopologyItem astdDti = new DeviceTopologyItem();
                    astdDti.PortIdentifier = topology.WorkShopServerAddress;
                    astdIpPortDeviceTopologyItems.Add(astdDti);
                }
            }

            // creating port dispatcher objects
            m_CommPortDispatcher = new CommPortAccessObjectDispatcher(commPortDeviceTopologyItems);
            // The dispatchers are stored in their fields before any port is opened, so if
            // CreatePorts fails the fields still hold them and DeletePortDispatchers can release
            // them.
            m_EthernetPortDispatcher = new EthernetPortAccessObjectDispatcher(ethernetPortDeviceTopologyItems);
            // The lease time read by ReadCfg is passed only to the ASTD dispatcher.
            m_AstdPortDispatcher = new AstdPortAccessObjectDispatcher(astdIpPortDeviceTopologyItems, m_SCADALeaseTime);
            try
            {
                // Ports are opened in the order serial, Ethernet, ASTD, and a failure stops the
                // remaining ones from being created.
                m_CommPortDispatcher.CreatePorts();
                m_EthernetPortDispatcher.CreatePorts();
                m_AstdPortDispatcher.CreatePorts();
            }
            catch (RTPortAccessException pe)
            {
                // Port failures are converted into a reported VDSrvException that carries the port
                // exception's own message, reason and recommendation.
                throw ProcessErrorCode(pe);
            }
        }

        //-----------------------------------------------
        /// <summary>
        /// destroys ports dispatcher object.
        /// </summary>
        private void DeletePortDispatchers()
        {
            // Each dispatcher is released and nulled independently, so calling this again, or
            // after a partial CreatePortDispatchers, skips whatever is already gone.
            if (m_CommPortDispatcher != null)
            { 
                m_CommPortDispatcher.ReleasePorts();
                m_CommPortDispatcher = null;
            }
            if (m_EthernetPortDispatcher != null)
            {
                m_EthernetPortDispatcher.ReleasePorts();
                m_EthernetPortDispatcher = null;
            }
            if (m_AstdPortDispatcher != null)
            {
                m_AstdPortDispatcher.ReleasePorts();
                m_AstdPortDispatcher = null;
            }
        }

        //-----------------------------------------------
        /// <summary>
        /// creates driver initialization strings based on passed device topology item.
        /// </summary>
        /// <param name="dti">item of device topology.</param>
        /// <returns>driver initialization string.</returns>
        private string CreateDriverInitializationString(DeviceTopologyItem dti)
        {
            // Builds a one-element XML string whose element and attribute names come from the
            // DRVINITSTR constants.
            string driverInitStr = null;

            if (dti.DeviceType == DataSourceTypes.CTD_1410 ||
                dti.DeviceType == DataSourceTypes.CTD_4001 ||
                dti.DeviceType == DataSourceTypes.CTD_4002)
            {
                // Serial-bus CTD types get the bus address and baud rate: with Address 5 and
                // BaudRate 9600 the result is the root element with the address attribute set to
                // "5" and the baud-rate attribute set to "9600".
                driverInitStr = string.Format("<{0} {1}=\"{2}\" {3}=\"{4}\"/>",
                    DRVINITSTR_ROOT_NODE_NAME,
                    DRVINITSTR_PBADDRESS_ATTR_NAME, dti.Address,
                    DRVINITSTR_BAUDRATE_ATTR_NAME, dti.BaudRate);
            }
            else if (dti.DeviceType == DataSourceTypes.ASTD)
            {
                // ASTD devices are identified by a device index taken from LogicalNumber instead
                // of a bus address.
                driverInitStr = string.Format("<{0} {1}=\"{2}\" />",
                    DRVINITSTR_ROOT_NODE_NAME,
                    DRVINITSTR_DEVICEINDEX_ATTR_NAME, dti.LogicalNumber);
            }
            // CTD_4010 and any other type have no case and get null, which CreateDeviceDrivers
            // passes on unchanged to the driver's Initialize.
            return driverInitStr;
        }

        //-----------------------------------------------
        /// <summary>
        /// creates devices drivers based on passed device topology.
        /// </summary>
        /// <param name="topology">topology configurations.</param>
        private void CreateDeviceDrivers(DeviceTopology topology)
        {
            // The driver list and the three port dictionaries are replaced with empty instances;
            // the dictionaries record which port keys have been captured, so DeleteDeviceDrivers
            // frees exactly those.
            m_DriverList = new List<DriverItem>();
            m_CommPortList = new SortedDictionary<string, object>();
            m_EthernetPortList = new SortedDictionary<string, object>();
            m_AstdPortList = new SortedDictionary<string, object>();

            // Built once from the current action so every rejection in the loop shares it; the
            // dispatchers used below must already exist from CreatePortDispatchers.
            string errorContext = string.Format(
                ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), _GetActionName(m_CurrentActionType));

            foreach (DeviceTopologyItem dti in topology.DeviceTopologyItems)
            {
                IAstdDevDriver device = null;
                object portDispatcher = null;

                DataSourceTypes deviceType = dti.DeviceType;
                if (deviceType == DataSourceTypes.CTD_1410 ||
                    deviceType == DataSourceTypes.CTD_4001 ||
                    deviceType == DataSourceTypes.CTD_4002 ||
                    deviceType == DataSourceTypes.CTD_4010)
                {
                    Type serverType = null;
                    // Defaults to the serial dispatcher and dictionary, keyed by PortIdentifier;
                    // an IP address switches all three values to the Ethernet set, keyed by
                    // DNS_Name.
                    PortAccessObjectDispatcher dispatcherToUse = m_CommPortDispatcher;
                    SortedDictionary<string, object> portDictToUse = m_CommPortList;
                    string ip_dev_name = dti.PortIdentifier;
                    if (dti.HasIpAddress)
                    {
                        dispatcherToUse = m_EthernetPortDispatcher;
                        portDictToUse = m_EthernetPortList;
                        ip_dev_name = dti.DNS_Name;
                    }
                    // A port is captured from the dispatcher only the first time its key appears;
                    // later devices on the same port or host reuse the cached port object, so one
                    // capture serves several drivers.
                    if (portDictToUse.ContainsKey(ip_dev_name) == false)
                    {
                        portDispatcher = dispatcherToUse.CapturePort(ip_dev_name);
                        // A null capture means the dispatcher did not hand over the port, and
                        // device setup is rejected with that port key in the reason.
                        if (portDispatcher == null)
                        {
                            string reason = string.Format(
                                ResourceLoaderStr.GetString("RTMsg_CommPortAccessObjectCaptured"),
                                ip_dev_name);
                            string recommendation = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                            this._ThrowError(errorContext, reason, recommendation, m_CurrentClientHandler,
                                typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                        }
                        portDictToUse.Add(ip_dev_name, portDispatcher);
                    }
                    else
                    {
                        portDispatcher = portDictToUse[ip_dev_name];
                    }

                    // Each CTD type maps to a fixed COM class identifier, and the COM object
                    // created from it is used through the IAstdDevDriver interface.
                    switch (dti.DeviceType)
                    {
                        case DataSourceTypes.CTD_1410: // CTD_1410
                            serverType = Type.GetTypeFromCLSID(new Guid("{8ECB8A30-23F1-43B3-B7DD-420229905B5B}"));
                            break;
                        case DataSourceTypes.CTD_4001: // CTD_4001
                            serverType = Type.GetTypeFromCLSID(new Guid("{2D5169DC-2E01-47A2-AA67-DAB867CB6501}"));
                            break;
                        case DataSourceTypes.CTD_4002: // CTD_4002
                            serverType = Type.GetTypeFromCLSID(new Guid("{A1A8DE26-2C5D-4227-BAC1-3F4522A4BD4F}"));
                            break;
                        case DataSourceTypes.CTD_4010: // CTD_4010
                            serverType = Type.GetTypeFromCLSID(new Guid("{7174090B-A6B1-4f8e-B3EB-EC767C483A0F}"));
                            break;
                    }

                    object OBJECT = Activator.CreateInstance(serverType);
                    device = (IAstdDevDriver)OBJECT;
                }
                else if (deviceType == DataSourceTypes.ASTD)
                {
                    // All ASTD devices share one port keyed by the workshop server address,
                    // matching the items CreatePortDispatchers gave the ASTD dispatcher.
                    string portIdentifier = topology.WorkShopServerAddress;
                    if (m_AstdPortList.ContainsKey(portIdentifier) == false)
                    {
                        portDispatcher = m_AstdPortDispatcher.CapturePort(portIdentifier);
                        if (portDispatcher != null)
                        {
                            // Only a successful capture is cached; a null capture falls to the
                            // error below.
                            m_AstdPortList.Add(portIdentifier, portDispatcher);
                        }
                        else
                        {
                            string reason = string.Format(
                                ResourceLoaderStr.GetString("RTMsg_AstdPortAccessObjectCaptured"), portIdentifier);
                            string recommendation = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                            this._ThrowError(errorContext, reason, recommendation, m_CurrentClientHandler,
                                typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                        }
                    }
                    else
                    {
                        portDispatcher = m_AstdPortList[portIdentifier];
                    }
                    // ASTD devices use the Driver class rather than a COM server, built with the
                    // database name, the current client and the device name.
                    device = new Driver(m_DBName, m_CurrentClientHandler, dti.DeviceName);
                }
                else
                {
                    // Any other device type ends setup with an unknown-port-type error naming the
                    // item's PortIdentifier.
                    string reason = string.Format(
                                ResourceLoaderStr.GetString("RTMsg_UnknownPortType"), dti.PortIdentifier);
                    string recommendation = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                    this._ThrowError(errorContext, reason, recommendation, m_CurrentClientHandler,
                            typeof(VDSrvException), MessageType.Error, DetailType.Brief);
                }
                // Every driver is initialized with its port object, its XML init string and the
                // locale identifier from CryptingServerChannelSinkProvider.Ci. It is then listed
                // under its device GUID for GetDeviceDriver.
                device.Initialize(portDispatcher, CreateDriverInitializationString(dti), (uint)CryptingServerChannelSinkProvider.Ci.LCID);
                m_DriverList.Add(new DriverItem(dti.DeviceGuid, dti.DeviceName, dti.DeviceType,
                    dti.LogicalNumber, device));
            }
        }

        //-----------------------------------------------
        public DriverItem GetDeviceDriver(Guid deviceGuid, string errorIDS, bool needsException)
        {
            // Returned when no driver matches and needsException is false, so callers receive a
            // default DriverItem instead of null.
            DriverItem diStub = new DriverItem();

            // The predicate captures deviceGuid; FindIndex returns the index of the first driver
            // with that GUID, or -1.
            Predicate<DriverItem> SearchDriverSigns
                = delegate(DriverItem driverItem)
            {
                return driverItem.DeviceGuid == deviceGuid;
            };
            int index = m_DriverList.FindIndex(SearchDriverSigns);
            if (index != -1)
            {
                return m_DriverList[index];
            }

            // When an error is wanted, errorIDS names the resource used as the context, and the
            // GUID appears in the reason in upper-case D format, as hyphen-separated groups of hex
            // digits.
            if (needsException == true)
            {
                string context = ResourceLoaderStr.GetString(errorIDS);
                string reason = string.Format(
                    ResourceLoaderStr.GetString("RTMsg_DeviceWithGivenIDNotFound"),
                    deviceGuid.ToString("D").ToUpper());
                this._ThrowError(context, reason, "",
                    m_CurrentClientHandler, typeof(VDSrvException), MessageType.Error, DetailType.None);
            }
            return diStub;
        }

        //-----------------------------------------------
        private void DeleteDeviceDrivers()
        {
            // Drivers are finalized and released before any port is freed, because they were
            // initialized with those port objects.
            if (m_DriverList != null)
            {
                // releasing device objects
                foreach (DriverItem di in m_DriverList)
                {
                    // Finalize here is the driver interface's own shutdown call, invoked
                    // explicitly before the object is passed to _ReleaseObject.
                    di.Driver.Finalize();
                    _ReleaseObject(di.Driver);
                }
                m_DriverList.Clear();
            }

            if (m_CommPortList != null)
            {
                // Only ports recorded by CreateDeviceDrivers are freed, by key, through the
                // dispatcher that captured them; the dispatchers must therefore still exist, so
                // this runs before DeletePortDispatchers.
                foreach (KeyValuePair<string, object> kvp in m_CommPortList)
                {
                    m_CommPortDispatcher.FreePort(kvp.Key);
                }
                m_CommPortList.Clear();
            }
            if (m_EthernetPortList != null)
            {
                foreach (KeyValuePair<string, object> kvp in m_EthernetPortList)
                {
                    m_EthernetPortDispatcher.FreePort(kvp.Key);
                }
                m_EthernetPortList.Clear();
            }
            if (m_AstdPortList != null)
            {
                foreach (KeyValuePair<string, object> kvp in m_AstdPortList)
                {
                    m_AstdPortDispatcher.FreePort(kvp.Key);
                }
                m_AstdPortList.Clear();
            }
        }
        #endregion Service methods
        //----------------------------------------------------
        #region Check device configuration data methods

        //-----------------------------------------------
        /// <summary>
        /// callback method for the events when an invalid configuration data complies.
        /// </summary>
        private void OnValidateDeviceConfigurationData(object sender, ValidationEventArgs e)
        {
            // Each validation problem adds its message plus a newline to m_DeviceCfgErrors;
            // CheckCfgData treats any text there as failure.
            m_DeviceCfgErrors.Append(string.Format("{0}\n", e.Message));
        }

        //-----------------------------------------------
        /// <summary>
        /// checks out the device configuration data validity.
        /// </summary>
        /// <param name="deviceCfgData">device configuration data under the testing.</param>
        /// <param name="deviceCfgSchema">sample of the correct configuration data.</param>
        /// <returns>true if the device configuration data is valid.</returns>
        private bool CheckCfgData(string deviceCfgData, XmlSchema deviceCfgSchema)
        {
            // A fresh builder per call keeps errors from an earlier check from failing this one.
            m_DeviceCfgErrors = new StringBuilder();

            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the document are not fetched while loading.
            doc.XmlResolver = null;
            doc.Schemas.Add(deviceCfgSchema);
            ValidationEventHandler eventHandler = new ValidationEventHandler(
                OnValidateDeviceConfigurationData);

            // LoadXml throws on XML that is not well-formed, and that exception is not caught
            // here; schema violations are instead collected through the handler.
            doc.LoadXml(deviceCfgData);
            // Validate reports each schema violation to the handler rather than throwing, so all
            // problems are gathered in one pass.
            doc.Validate(eventHandler);

            // True only when the handler recorded nothing.
            return (m_DeviceCfgErrors.Length == 0);
        }

        #endregion Check device configuration data methods

        //-----------------------------------------------------------------------
        #region Authentication and metrology methods

        //-----------------------------------------------
        /// <summary>
        /// gets current state of device.
        /// </summary>
        /// <param name="currentClientHandler">owner of the performed operation.</param>
        /// <param name="deviceGuid">unique device identifier.</param>
        /// <param name="dataObject">device state info.</param>
        public void GetState(ClientHandler currentClientHandler, Guid deviceGuid,
            out DeviceStateDO dataObject)
        {
            // Lock runs before the try, so a rejected request does not call Unlock and release an
            // operation owned by another request.
            Lock(currentClientHandler, BLActionType.DeviceState);
            try
            {
                // Rejects failed and disconnected sessions before any device is touched.
                CheckState();
                dataObject = null;
                // The inner overload does the work and assigns a new DeviceStateDO; its bool
                // result is discarded here.
                GetState(deviceGuid, out dataObject);
            }
            finally
            {
                Unlock();
            }
        }

        //-----------------------------------------
        /// <summary>
        /// gets current state of device.
        /// </summary>
        /// <param name="deviceGuid">unique device identifier.</param>
        /// <param name="stateDev_DO">device state info.</param>
        public bool GetState(Guid deviceGuid, out DeviceStateDO stateDev_DO)
        {
            // The ParamsED thread is suspended for the whole read and resumed at the end.
            SuspendParamsEDThread();
            bool mode_sended = false;
            IAstdDevOperation op_mode = null;
            // needsException is false, so an unknown GUID yields the stub DriverItem rather than
            // an error.
            DriverItem diItem = GetDeviceDriver(deviceGuid, "RTMsg_ConnotGetDeviceState", false);
            // Created before any device access, so the caller gets a default state object when the
            // device is not working or the read fails.
            stateDev_DO = new DeviceStateDO();
            if (diItem.IsWorking)
            {
                try
                {
                    // Asks the driver for operation number 22 and initializes it with no input;
                    // the output length is not used afterwards.
                    diItem.Driver.GetOperation(22, out op_mode);
                    uint resLen;
                    op_mode.Initialize(null, null, out resLen);
                }

                catch (COMException ex)
                {
                    // Errors are reported but not thrown, and mode_sended then marks that the
                    // operation could not be started, so the read below is skipped.
                    ProcessErrorCode(diItem.LogicalNumber, diItem.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingDeviceState"),
                        ex, m_CurrentActionType);
                    mode_sended = true;
                }
                catch (Exception ex)
                {
                    ProcessErrorCode(diItem.LogicalNumber, diItem.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingDeviceState"),
                        ex, m_CurrentActionType);
                    mode_sended = true;
                }
                
                // The operation's result is deserialized into a DeviceState only when
                // initialization succeeded.
                if (mode_sended == false)
                {
                    try
                    {
                        // deserializing data
                        bool deviceOutOfRead = false;
                        // GetOperationDataObject turns the operation's output into a DeviceState;
                        // deviceOutOfRead is required by its signature and is not inspected here.
                        DeviceState deviceState = (DeviceState)GetOperationDataObject(
                            diItem, op_mode, typeof(DeviceState), null, ref deviceOutOfRead);

                        // Only the device mode is copied into the data object, converted from the
                        // online-device mode enumeration to the domain one.
                        stateDev_DO.DeviceMode = ConverterTypes.ConvertOnlineDeviceModeToDeviceModes(deviceState.Mode);
                    }
                    catch (COMException ex)
                    {
                        // A failure while reading is reported the same way and leaves DeviceMode
                        // at its default.
                        ProcessErrorCode(diItem.LogicalNumber, diItem.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingDeviceState"),
                            ex, m_CurrentActionType);
                    }
                    catch (Exception ex)
                    {
                        ProcessErrorCode(diItem.LogicalNumber, diItem.DeviceName, ResourceLoaderStr.GetString("RTMsg_GettingDeviceState"),
                               ex, m_CurrentActionType);
                    }
                }
            }
            // Reached after reported errors as well, since the catches above do not rethrow.
            ResumeParamsEDThread();
            // Returns true whether or not the state was read; the outcome shows only through the
            // reported errors and the contents of the data object.
            return true;
        }
        #endregion Authentication and metrology methods
    }
}
