/*
 * Runs device-level requests across the driver list: it loads each device's configuration, sets
 * the device clocks from the server clock, fetches orbit data from one device, and builds
 * channel-selection XML from cached configurations. Every device command follows one pattern: get
 * an operation from the driver, call Initialize, send it through RepeatedRequestData, poll GetData
 * in a long-data loop where needed, then call Finalize and release it.
 * CreateDeviceConfigurationList sets IsWorking on devices that answered, and TimeSyncWithServer
 * skips every device without it. The orbit and inspection helpers read configuration XML from
 * m_Cfg by device GUID and treat each value as either a DeviceConfiguration_DO or a
 * VDSrvException. The batch methods turn per-device failures into VDSrvException entries so later
 * devices still run, while the orbit fetch rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.Threading;
using System.Runtime.Remoting.Messaging;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.DeviceDataConverters;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.OnlineDevices;
using Zenledor.VDESrv.RT.SCADADrivers;
using System.Linq;

namespace Zenledor.VDESrv.RT
{
    sealed internal partial class BusinessLogic
    {

        #region Device Configuration

        // Get configuration lists from device
        private void CreateDeviceConfigurationList(out SortedDictionary<Guid, Object> dataObject, out bool fCancelled)
        {
            // Result is keyed by DeviceGuid and holds either the device's DeviceConfiguration_DO
            // or the VDSrvException that stopped it; devices not reached before cancellation or
            // stop get no entry.
            dataObject = new SortedDictionary<Guid, Object>();

            // Dictionary for created converter objects
            SortedDictionary<DataSourceTypes, IAstdDevConverter> astdDevConvList = new SortedDictionary<DataSourceTypes, IAstdDevConverter>();

            fCancelled = false;
            // i counts devices already handled and only feeds the percentage passed to bb; k
            // indexes the list so the updated item can be written back.
            int i = 0;
            for (int k = 0; k < this.m_DriverList.Count; k++)
            {
                DriverItem item = this.m_DriverList[k];

                bool fCfgLoaded = false;
                uint iTimeout;
                uint t_CommandID;
                IAstdDevOperation objDevGetCfgDataList = null;
                IAstdDevOperation objDevGetCfgData = null;
                IAstdDevConverter objAstdDevConv = null;

                // Create converter object if not yet
                if (!astdDevConvList.ContainsKey(item.DeviceType))
                {
                    // A converter is built once per device type and cached, so all drivers of the
                    // same type share one instance; an unlisted type stores null under its key,
                    // which also keeps the cache check from retrying it.
                    Type cType = null;
                    object cObject = null;
                    IAstdDevConverter cAstdDevConv = null;

                    // Create cfgConverter object
                    switch (item.DeviceType)
                    {
                        case DataSourceTypes.OLD_MODEL_XA20:
                        case DataSourceTypes.OLD_MODEL_XA30:
                            {
                                // Both old XA models use the same COM class, created by CLSID
                                // through Activator; the SCU model uses a different class, and the
                                // two remaining types use managed converters.
                                cType = Type.GetTypeFromCLSID(new Guid("{08AA6100-5C2F-4A82-9BD6-E3E8B2591F60}"));
                                cObject = Activator.CreateInstance(cType);
                                cAstdDevConv = (IAstdDevConverter)cObject;
                                break;
                            }

                        case DataSourceTypes.OLD_MODEL_SCU:
                            {
                                cType = Type.GetTypeFromCLSID(new Guid("{0FF2155F-B042-474E-AEF7-706136EA8B1F}"));
                                cObject = Activator.CreateInstance(cType);
                                cAstdDevConv = (IAstdDevConverter)cObject;
                                break;
                            }

                        case DataSourceTypes.SKF_1410:
                            {
                                cAstdDevConv = new Zenledor.DeviceDataConverters1410.Converter1410Cfg();
                                break;
                            }

                        case DataSourceTypes.SCADA_1410: // SCADA file (SCADA as device)
                            {
                                cAstdDevConv = new ConverterCfg();
                                break;
                            }

                        default:
                            break;
                    }

                    // Add device converter to dictionary
                    astdDevConvList.Add(item.DeviceType, cAstdDevConv);
                }

                // Get cfgConverter object from dictionary
                objAstdDevConv = astdDevConvList[item.DeviceType];

                // Request data
                try
                {
                    E_ASTDDEV_CMD_STEP_TYPE eStepType = E_ASTDDEV_CMD_STEP_TYPE.FIRST_CMD;

                    // Phase one: the multi-block transfer initiate operation is sent with the
                    // timeout that Initialize returns; only its success sets fCfgLoaded, so a
                    // device that fails here records one error and skips phase two, which keeps
                    // each DeviceGuid added to dataObject at most once.
                    item.Driver.GetOperation((uint)E_ASTDDEV_OPERATION_IDS.OPER_MULTY_BLOCK_TRANSFER_INITIATE, out objDevGetCfgDataList);
                    objDevGetCfgDataList.Initialize(null, 0, out iTimeout);
                    this.RepeatedRequestData(objDevGetCfgDataList, eStepType, iTimeout, out t_CommandID);

                    fCfgLoaded = true;
                }
                catch (COMException e)
                {
                    VDSrvException error = this.ProcessErrorCode(item.LogicalNumber, item.DeviceName, e, this.m_CurrentActionType);
                    dataObject.Add(item.DeviceGuid, error);
                }
                catch (SCADADriverException e)
                {
                    VDSrvException error = this.ProcessErrorCode(item.LogicalNumber, item.DeviceName, e, this.m_CurrentActionType);
                    dataObject.Add(item.DeviceGuid, error);
                } // catch

                // destriy
                if (objDevGetCfgDataList != null)
                {
                    // The operation is finalized and released whether the request succeeded or
                    // threw, before the next operation is requested from the same driver.
                    objDevGetCfgDataList.Finalize();
                    this._ReleaseObject(objDevGetCfgDataList);
                }

                // Get device configuration

                if (fCfgLoaded == true)
                {
                    try
                    {
                        ((ICfgConverterInit)objAstdDevConv).Initialize(new DeviceConfiguration_DO());
                        // The shared converter is reset with a fresh DeviceConfiguration_DO for
                        // this device before it is handed to the get-configuration operation.
                        item.Driver.GetOperation((uint)E_ASTDDEV_OPERATION_IDS.OPER_GET_DEVICE_CFG_DATA, out objDevGetCfgData);
                        objDevGetCfgData.Initialize(objAstdDevConv, null, out iTimeout);

                        E_ASTDDEV_CMD_STEP_TYPE eStepType = E_ASTDDEV_CMD_STEP_TYPE.FIRST_CMD;
                        // Any nonzero start value makes the first pass send a request;
                        // RepeatedRequestData's result then decides whether later passes send
                        // again.
                        uint bPerformingLongData = 0x80004005u;

                        while (true) // Cyclic loop for LDR processing
                        {

                            // Trace: pass one sends FIRST_CMD; while the result stays nonzero each
                            // further pass sends NEXT_CMD; once it returns 0 no more commands are
                            // sent and the loop only polls GetData, sleeping m_LongDataReadTimeout
                            // between polls.
                            if (bPerformingLongData != 0u)
                            {
                                bPerformingLongData = this.RepeatedRequestData(objDevGetCfgData, eStepType, m_LongDataGrantCmd, out t_CommandID);
                            } // if

                            Object objData = null;
                            objDevGetCfgData.GetData(out objData);
                            DeviceConfiguration_DO deviceConfigurationDO = objData as DeviceConfiguration_DO;
                            IAstdDevPercent iLongDataRdPercent = objData as IAstdDevPercent;

                            // GetData returns either the finished configuration or a percent
                            // object while the long read is still running; the finished object
                            // ends the loop for this device.
                            if (deviceConfigurationDO != null)
                            {
                                dataObject.Add(item.DeviceGuid, deviceConfigurationDO);
                                // IsWorking set here is what TimeSyncWithServer checks before
                                // contacting a device; writing the item back at index k keeps the
                                // change in the list even if DriverItem is a value type.
                                item.IsWorking = true;

                                // Update driver item in the list
                                this.m_DriverList[k] = item;
                                break;
                            }
                            else if (iLongDataRdPercent == null)
                            {
                                // Neither a configuration nor a progress object came back, so the
                                // warning is built from three resource strings naming the current
                                // action and the device GUID.
                                string s1 = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), this._GetActionName(this.m_CurrentActionType));
                                string s2 = string.Format(ResourceLoaderStr.GetString("RTMsg_NoDriverDataObject"), item.DeviceGuid.ToString());
                                string s3 = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                                this._ThrowError(s1, s2, s3, this.m_CurrentClientHandler, typeof(VDSrvException), MessageType.Warning, DetailType.Detailed);
                            }

                            // Cancellation and the stop flag are checked on every pass, so a long
                            // read can be abandoned without a result for this device.
                            this.bc(out fCancelled);
                            if (fCancelled == true || this.m_fStop == true)
                            {
                                break;
                            }

                            eStepType = E_ASTDDEV_CMD_STEP_TYPE.NEXT_CMD;

                            if (bPerformingLongData == 0u)
                            {
                                // Sleeping only once commands stop keeps the polling phase from
                                // spinning while the device finishes the transfer.
                                Thread.Sleep((int)m_LongDataReadTimeout);
                            } //if

                        } // while(...)

                    }
                    catch (COMException e)
                    {
                        VDSrvException error = this.ProcessErrorCode(item.LogicalNumber, item.DeviceName, e, this.m_CurrentActionType);
                        dataObject.Add(item.DeviceGuid, error);
                    }
                    catch (SCADADriverException e)
                    {
                        VDSrvException error = this.ProcessErrorCode(item.LogicalNumber, item.DeviceName, e, this.m_CurrentActionType);
                        dataObject.Add(item.DeviceGuid, error);
                    }// catch

                    // destriy
                    if (objDevGetCfgData != null)
                    {
                        objDevGetCfgData.Finalize();
                        this._ReleaseObject(objDevGetCfgData);
                    }
                    // The converter gets Finalize per device but is not released here, because it
                    // is shared by type and released once after the loop.
                    if (objAstdDevConv != null)
                    {
                        ((ICfgConverterInit)objAstdDevConv).Finalize();
                    }

                } // if

                ++i;
                // The percentage counts devices, not bytes; with 3 drivers it goes 33, 66, 100 as
                // (int)(i / 3.0 * 100.0) truncates.
                this.bb((int)((double)i / (double)this.m_DriverList.Count * 100.0));

                if (fCancelled == true || this.m_fStop == true)
                {
                    break;
                }

            } // for

            //  Cleaning up
            foreach (IAstdDevConverter j in astdDevConvList.Values)
            {
                // Null entries come from device types that had no converter case.
                if (j != null)
                {
                    this._ReleaseObject(j);
                }
            } // foreach
            astdDevConvList.Clear();
        }

        // Synchronize time and date with server
        private void TimeSyncWithServer(out SortedDictionary<Guid, VDSrvException> dataObject, out bool fCancelled)
        {
            // Unlike the configuration list, only devices whose time write failed get an entry; an
            // empty result means every working device was set or the loop was cancelled.
            dataObject = new SortedDictionary<Guid, VDSrvException>();

            fCancelled = false;
            int i = 0;

            // Prevent ED syncronization with device to be performed during time sync write
            this.SuspendParamsEDThread();

            for (int k = 0; k < this.m_DriverList.Count; k++)
            {
                DriverItem item = this.m_DriverList[k];
                // Devices that did not answer the configuration request are skipped, but i still
                // advances so the percentage reaches 100 when the loop ends.
                if (item.IsWorking == false)
                {
                    ++i;
                    this.bb((int)((double)i / (double)this.m_DriverList.Count * 100.0));
                    continue;
                } // if

                uint iTimeout;
                uint t_CommandID;

                IAstdDevOperation objDevSetTime = null;

                // Set time
                try
                {
                    E_ASTDDEV_CMD_STEP_TYPE eStepType = E_ASTDDEV_CMD_STEP_TYPE.FIRST_CMD;

                    // The local wall-clock time is relabelled as UTC before conversion, so the
                    // FILETIME value carries local time without an offset; local 14:30 is sent as
                    // the FILETIME for 14:30 UTC.
                    DateTime t_Now = DateTime.Now.ToLocalTime();
                    Int64 liNow = DateTime.SpecifyKind(t_Now, DateTimeKind.Utc).ToFileTimeUtc();

                    item.Driver.GetOperation((uint)E_ASTDDEV_OPERATION_IDS.OPER_SET_TIME, out objDevSetTime);
                    objDevSetTime.Initialize(null, liNow, out iTimeout);
                    // Setting the time is a single command with no data to poll, so the returned
                    // status and command ID are not used further.
                    this.RepeatedRequestData(objDevSetTime, eStepType, iTimeout, out t_CommandID);
                }
                catch (COMException e)
                {
                    VDSrvException error = this.ProcessErrorCode(item.LogicalNumber, item.DeviceName, e, this.m_CurrentActionType);
                    dataObject.Add(item.DeviceGuid, error);
                }
                catch (SCADADriverException e)
                {
                    VDSrvException error = this.ProcessErrorCode(item.LogicalNumber, item.DeviceName, e, this.m_CurrentActionType);
                    dataObject.Add(item.DeviceGuid, error);
                } // catch

                // destroy
                if (objDevSetTime != null)
                {
                    objDevSetTime.Finalize();
                    this._ReleaseObject(objDevSetTime);
                }

                ++i;
                this.bb((int)((double)i / (double)this.m_DriverList.Count * 100.0));

                // Cancellation is checked after each device, so a cancelled sync leaves later
                // devices untouched while earlier ones keep their new time.
                this.bc(out fCancelled);
                if (fCancelled == true || this.m_fStop == true)
                {
                    break;
                }

            } // for

            // Restore ED synchronization in parameters
            this.ResumeParamsEDThread();
        }

        #endregion  //Device Configuration

        #region Orbit Data

        /// <summary>
        /// Passes the converter the orbit result object, the channel count, and the outer XML of
        /// this device's cached configuration; the configuration must already be a
        /// DeviceConfiguration_DO in m_Cfg.
        /// </summary>
        private void InitializeOrbitConverter(object cnv, DriverItem di, OrbitCOM_DO orbitDataObject, UInt16 channelCount)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml((this.m_Cfg[di.DeviceGuid] as DeviceConfiguration_DO).DeviceConfigurationData);
            ((IOrbitConverterInit)cnv).Initialize(orbitDataObject, xmlDoc.DocumentElement.OuterXml, channelCount);
        }

        /// <summary>
        /// Checks that the device has a loaded configuration and that every requested vibration
        /// channel is configured, then returns a Data XML string with the requested vibration
        /// channels and all tacho channels.
        /// </summary>
        private string ValidateOrbitInputData(Guid deviceGuid, List<UInt16> vibroChannels)
        {
            //check if device found
            if (!this.m_Cfg.ContainsKey(deviceGuid))
            {
                string s1 = ResourceLoaderStr.GetString("RTMsg_CannotGetOrbitData");
                string s2 = string.Format(ResourceLoaderStr.GetString("RTMsg_DeviceWithGivenIDNotFound"), deviceGuid.ToString("D").ToUpper());

                this._ThrowError(s1, s2, "", this.m_CurrentClientHandler, typeof(VDSrvException), MessageType.Warning, DetailType.Simple);
            }

            //check if configuration available
            VDSrvException ex = this.m_Cfg[deviceGuid] as VDSrvException;
            // A stored VDSrvException means the configuration request failed earlier; its message
            // becomes the detail of the orbit warning.
            if (ex != null)
            {
                string s1 = ResourceLoaderStr.GetString("RTMsg_CannotGetOrbitData");
                string s2 = ex.Message;

                this._ThrowError(s1, s2, "", this.m_CurrentClientHandler, typeof(VDSrvException), MessageType.Warning, DetailType.Simple);
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, parsing the configuration fetches no external
            // resources such as DTDs.
            xmlDoc.XmlResolver = null;
            XmlNodeList vibroChannelNodes = null;
            XmlNodeList tachoChannelNodes = null;

            xmlDoc.LoadXml((this.m_Cfg[deviceGuid] as DeviceConfiguration_DO).DeviceConfigurationData);
            // Only the first VibroChannels and TachoChannels elements under the root are read; any
            // other elements with those names are ignored.
            vibroChannelNodes = xmlDoc.DocumentElement.SelectNodes("VibroChannels").Item(0).SelectNodes("VibroChannel");
            tachoChannelNodes = xmlDoc.DocumentElement.SelectNodes("TachoChannels").Item(0).SelectNodes("TachoChannel");

            List<UInt16> configuredVibroChannels = new List<ushort>();
            String vibroChannelsNotConfigured = "";

            foreach (XmlNode item in vibroChannelNodes)
            {
                // Each number attribute is parsed as UInt16, so a non-numeric value or one above
                // 65535 throws here.
                UInt16 vibroChannel = UInt16.Parse(item.Attributes.GetNamedItem("number").Value);
                configuredVibroChannels.Add(vibroChannel);
            }

            //check if selected channels are configured
            foreach (UInt16 channelNumber in vibroChannels)
            {   
                // Each requested channel is searched for in the configured list; duplicates in the
                // request are checked, and reported, once per occurrence.
                Predicate<UInt16> pred = delegate(UInt16 n) { return n == channelNumber; };
                if (configuredVibroChannels.FindIndex(pred) == -1)
                {
                    vibroChannelsNotConfigured += channelNumber + ",";
                }
            }

            if (vibroChannelsNotConfigured != "")
            {
                string s1 = ResourceLoaderStr.GetString("RTMsg_CannotGetOrbitData");
                // The trailing comma is cut off, so requested channels 5 and 9 missing from the
                // configuration give the detail text "5,9".
                string s2 = string.Format(ResourceLoaderStr.GetString("RTMsg_NotConfiguredChannelsExist"), vibroChannelsNotConfigured.Substring(0, vibroChannelsNotConfigured.Length - 1));

                this._ThrowError(s1, s2, "", this.m_CurrentClientHandler, typeof(VDSrvException), MessageType.Warning, DetailType.Simple);
            }

            // Output follows configuration order, not request order: configured 1,2,3 with request
            // 3,1 gives <Data><VibroChannels><VibroChannel number="1" /><VibroChannel number="3"
            // /></VibroChannels><TachoChannels>…</TachoChannels></Data>.
            StringBuilder sb = new StringBuilder();
            sb.Append("<Data>");
            sb.Append("<VibroChannels>");
            foreach (XmlNode node in vibroChannelNodes)
            {
                string channelNumber = node.Attributes.GetNamedItem("number").Value;
                UInt16 num = UInt16.Parse(channelNumber);
                
                Predicate<UInt16> pred = delegate(UInt16 n) { return n == num; };
                if (vibroChannels.FindIndex(pred) != -1)
                {
                    // The attribute text is copied as read from the configuration rather than the
                    // parsed number, so its formatting is kept.
                    sb.Append("<VibroChannel number=\"" + channelNumber + "\" />");
                }
            }

            sb.Append("</VibroChannels>");
            sb.Append("<TachoChannels>");
            // Tacho channels are not filtered by the request; every configured tacho channel is
            // included.
            foreach (XmlNode node in tachoChannelNodes)
            {
                string channelNumber = node.Attributes.GetNamedItem("number").Value;
                sb.Append("<TachoChannel number=\"" + channelNumber + "\" />");
            }
            sb.Append("</TachoChannels>");
            sb.Append("</Data>");

            return sb.ToString();
        }

        // Get orbit data from device
        private void GetOrbitDataFromDevice(Guid deviceGuid, string channels, UInt16 channelCount, out OrbitDO dataObject, out bool fCancelled)
        {
            // dataObject stays null if the loop is left by cancellation or stop before an OrbitDO
            // arrives.
            dataObject = null;
            fCancelled = false;

            // Get driver item
            DriverItem di = this.GetDeviceDriver(deviceGuid, "RTMsg_CannotGetOrbitData", true);

            IAstdDevOperation objDevGetData = null;
            IAstdDevConverter objAstdDevConv = null;

            try
            {
                // Suspending inside the try lets the finally block resume the thread on every exit
                // path, including errors and cancellation.
                this.SuspendParamsEDThread();

                uint iTimeout;
                uint t_CommandID;

                // Create converter object
                Type cType = null;
                Object cObject = null;
                // cnvType tells the OrbitCOM_DO which conversion to use; the two old models and
                // SCADA share one type, and SKF_1410 has its own.
                OrbitDO.ConversionTypes cnvType = OrbitDO.ConversionTypes.Unknown;

                switch (di.DeviceType)
                {
                    case DataSourceTypes.OLD_MODEL_XA20:
                    case DataSourceTypes.OLD_MODEL_XA30:
                        {
                            cType = Type.GetTypeFromCLSID(new Guid("{23268738-E3FF-44C7-A96C-E32F2280A286}"));
                            cObject = Activator.CreateInstance(cType);
                            objAstdDevConv = (IAstdDevConverter)cObject;
                            cnvType = OrbitDO.ConversionTypes.OA20OrSCU;
                            break;
                        }

                    case DataSourceTypes.OLD_MODEL_SCU:
                        {
                            cType = Type.GetTypeFromCLSID(new Guid("{7C1F8CDF-C470-43A6-BB52-A4A4E41B7ECA}"));
                            cObject = Activator.CreateInstance(cType);
                            objAstdDevConv = (IAstdDevConverter)cObject;
                            cnvType = OrbitDO.ConversionTypes.OA20OrSCU;
                            break;
                        }

                    case DataSourceTypes.SCADA_1410:   // SCADA file (SCADA as device)
                        {
                            objAstdDevConv = new ConverterOrbit();
                            cnvType = OrbitDO.ConversionTypes.OA20OrSCU;
                            break;
                        }

                    case DataSourceTypes.SKF_1410:
                        {
                            // This converter receives the logical number and channel string when
                            // it is constructed; the other types get the channels only through the
                            // operation's Initialize below.
                            objAstdDevConv = new Zenledor.DeviceDataConverters1410.Converter1410Orbit(di.LogicalNumber, channels);
                            cnvType = OrbitDO.ConversionTypes.SKF1410;
                            break;
                        }

                    default:
                        break;
                }

                // The converter must be initialized with the result object and device
                // configuration before the operation uses it.
                OrbitCOM_DO orbitDataObject = new OrbitCOM_DO(cnvType);
                this.InitializeOrbitConverter(objAstdDevConv, di, orbitDataObject, channelCount);
              
                di.Driver.GetOperation((uint)E_ASTDDEV_OPERATION_IDS.OPER_GET_ORBIT_DATA, out objDevGetData);
                objDevGetData.Initialize(objAstdDevConv, channels, out iTimeout);

                E_ASTDDEV_CMD_STEP_TYPE eStepType = E_ASTDDEV_CMD_STEP_TYPE.FIRST_CMD;
                uint bPerformingLongData = 0x80004005u;

                while (true) // Cyclic loop for LDR processing
                {

                    if (bPerformingLongData != 0u)
                    {
                        // Same long-data protocol as the configuration loop: FIRST_CMD, then
                        // NEXT_CMD while the status is nonzero, then polling only.
                        bPerformingLongData = this.RepeatedRequestData(objDevGetData, eStepType, m_LongDataGrantCmd, out t_CommandID);
                    }//if

                    Object objData = null;
                    objDevGetData.GetData(out objData);
                    OrbitDO orbitDataObj = objData as OrbitDO;
                    IAstdDevPercent iLongDataRdPercent = objData as IAstdDevPercent;

                    if (orbitDataObj != null)
                    {
                        dataObject = orbitDataObj;
                        break;
                    }
                    else if (iLongDataRdPercent != null)
                    {
                        // Here the device's own read percentage is passed to bb on every pass that
                        // returns progress.
                        this.bb(iLongDataRdPercent.Value);
                    }
                    else
                    {
                        string s1 = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), this._GetActionName(this.m_CurrentActionType));
                        string s2 = string.Format(ResourceLoaderStr.GetString("RTMsg_NoDriverDataObject"), di.DeviceGuid.ToString());
                        string s3 = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

                        this._ThrowError(s1, s2, s3, this.m_CurrentClientHandler, typeof(VDSrvException), MessageType.Warning, DetailType.Detailed);
                    }

                    this.bc(out fCancelled);
                    if (fCancelled == true || this.m_fStop == true)
                    {
                        break;
                    }
                                       
                    eStepType = E_ASTDDEV_CMD_STEP_TYPE.NEXT_CMD;

                    if (bPerformingLongData == 0u)
                    {
                        Thread.Sleep((int)m_LongDataReadTimeout);
                    }//if

                } // while(...)
            }
            catch (COMException e)
            {

                // A single device is involved, so its driver error is converted and rethrown to
                // the caller instead of being collected.
                VDSrvException error = this.ProcessErrorCode(di.LogicalNumber, di.DeviceName, e, this.m_CurrentActionType);
                throw error;
            }
            catch (SCADADriverException e)
            {
                VDSrvException error = this.ProcessErrorCode(di.LogicalNumber, di.DeviceName, e, this.m_CurrentActionType);
                throw error;
            }
            finally
            {

                // Cleanup runs on success, failure and cancellation alike; the operation is
                // finalized before it is released.
                if (objDevGetData != null)
                {
                    objDevGetData.Finalize();
                    this._ReleaseObject(objDevGetData);
                }

                if (objAstdDevConv != null)
                {
                    ((IOrbitConverterInit)objAstdDevConv).Finalize();
                    // The converter is created for this call only, so it is both finalized and
                    // released here.
                    this._ReleaseObject(objAstdDevConv);
                }

                this.ResumeParamsEDThread();
            }
        }


        #endregion  //Orbit Data

        #region Inspection Mode Data

        /// <summary>
        /// Same setup as the orbit converter, but passes raw device data and the measurement time
        /// together with the device's configuration XML.
        /// </summary>
        private void InitializeInspectionConverter(object cnv, DriverItem di, object deviceData, DateTime measurementTime)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml((this.m_Cfg[di.DeviceGuid] as DeviceConfiguration_DO).DeviceConfigurationData);
            ((IInspectionConverterInit)cnv).Initialize(deviceData, xmlDoc.DocumentElement.OuterXml, measurementTime);
        }

        /// <summary>
        /// Builds per-device Data XML listing every configured vibration and tacho channel, with no
        /// filtering, for each device whose configuration loaded.
        /// </summary>
        private SortedDictionary<Guid, string> CreateInspectionInputData()
        {
            SortedDictionary<Guid, string> inputData = new SortedDictionary<Guid, string>();

            foreach (KeyValuePair<Guid, object> kvp in this.m_Cfg)
            {
                // Devices whose configuration request failed are left out, so the result can hold
                // fewer entries than m_Cfg.
                VDSrvException sve = kvp.Value as VDSrvException;
                if (sve != null)
                {
                    continue;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlNodeList vibroChannelNodes = null;
                XmlNodeList tachoChannelNodes = null;

                xmlDoc.LoadXml((kvp.Value as DeviceConfiguration_DO).DeviceConfigurationData);
                vibroChannelNodes = xmlDoc.DocumentElement.SelectNodes("VibroChannels").Item(0).SelectNodes("VibroChannel");
                tachoChannelNodes = xmlDoc.DocumentElement.SelectNodes("TachoChannels").Item(0).SelectNodes("TachoChannel");

                StringBuilder sb = new StringBuilder();
                sb.Append("<Data>");
                sb.Append("<VibroChannels>");
                foreach (XmlNode node in vibroChannelNodes)
                {
                    string channelNumber = node.Attributes.GetNamedItem("number").Value;
                    sb.Append("<VibroChannel number=\"" + channelNumber + "\" />");
                }
                
                sb.Append("</VibroChannels>");
                sb.Append("<TachoChannels>");
                foreach (XmlNode node in tachoChannelNodes)
                {
                    string channelNumber = node.Attributes.GetNamedItem("number").Value;
                    sb.Append("<TachoChannel number=\"" + channelNumber + "\" />");
                }
                sb.Append("</TachoChannels>");
                sb.Append("</Data>");

                // Keys come from m_Cfg, which is itself a dictionary, so Add never meets a
                // duplicate GUID here.
                inputData.Add(kvp.Key, sb.ToString());
            }
            return inputData;
        }

        #endregion  //Inspection Mode Data
    }
}
