/*
 * Keeps a polling filter that limits the inspection-reading operation of one device to a chosen
 * set of SHAFTCL channel indexes. The filter lives in a device guid, an index list and a change
 * flag, all guarded by m_CLLock. The public methods set or clear the filter and raise the flag.
 * GetOpCollectionWithNewCLFilter then rebuilds every polling operation against the current filter
 * and lowers the flag.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.RT {
    #region Создание фильтров на основе опроса одного прибора
    partial class BusinessLogic {
        //Добавление параметров фильтра опроса на основе базового опроса одного
        //прибора без создания операций
        public void AddShaftCLFilterEDForPoint(Guid deviceGuid, List<ShaftCLChannelIndexes> indexes) {
            // The filter is refused if any registered driver is not a SCADA driver, not only the
            // one for deviceGuid. The error is reported, and the device, indexes and flag stay
            // unchanged. An empty driver list passes the check.
            lock (m_CLLock) {
                foreach (DriverItem otherDriver in m_DriverList) {
                    if ((otherDriver.DeviceType != DataSourceTypes.SCADADriver)) {
                        string errMsg = ResourceLoaderStr.GetString("RTMsg_DeviceTypeForShaftCLFilterIsNotSCADA");
                        VDSrvException ex = CreateVDSrvException(null, errMsg, "", "", m_CurrentClientHandler, typeof(VDSrvException), MessageType.GeneralError, DetailType.Simple);
                        VDException.Report(ex);
                        return;
                    }
                }

                m_CLDeviceGuid = deviceGuid;
                // Indexes are appended, so indexes from an earlier call stay in the list while the
                // device guid is replaced.
                m_CLChannelIndexes.AddRange(indexes);
                m_IsChangeCLFilter = true;
            }
        }


        //Удаление параметров фильтра опроса на основе базового опроса одного
        //прибора без создания операций
        public void ClearShaftCLFilterED() {
            // The device is reset and the indexes are cleared, and the flag is raised so the next
            // rebuild creates unfiltered operations for all devices.
            lock (m_CLLock) {
                m_CLDeviceGuid = Guid.Empty;
                m_CLChannelIndexes.Clear();
                m_IsChangeCLFilter = true;
            }
        }


        //Пересоздание операций с учетом фильтра последнего параметра CL
        private SortedDictionary<Guid, ShortOperationItem> GetOpCollectionWithNewCLFilter(SortedDictionary<Guid, ShortOperationItem> opList, SortedDictionary<DataSourceTypes, IAstdDevConverter> cnvList) {
            // The whole rebuild holds m_CLLock, so the filter cannot change halfway through. Each
            // device gets a fresh operation, filtered by the index list only for the filter device
            // and with null indexes for every other device. Each old operation is released after
            // its replacement is made. cnvList must hold a converter for each driver's device
            // type.
            var result = new SortedDictionary<Guid, ShortOperationItem>();

            lock (m_CLLock) {
                foreach (var kvp in opList) {
                    DriverItem di = GetDeviceDriver(kvp.Key, "", false);

                    if (m_CLDeviceGuid == kvp.Key) {
                        result.Add(kvp.Key, CreateFilteredOperationED(di, cnvList[di.DeviceType], m_CLChannelIndexes));
                    } else {
                        result.Add(kvp.Key, CreateFilteredOperationED(di, cnvList[di.DeviceType], null));
                    }

                    ReleaseOperationED(kvp.Value);
                }

                m_IsChangeCLFilter = false;
            }

            return result;
        }


        //Освобождение операции опроса прибора
        private void ReleaseOperationED(ShortOperationItem soi) {
            // Items without an operation are skipped. Otherwise the operation is finalized before
            // its object is released.
            if (soi.Operation != null) {
                soi.Operation.Finalize();
                _ReleaseObject(soi.Operation);
            }
        }
    }
    #endregion

    #region Создание фильтров на основе данных оператором статуса и параметров SHAFTCL
    partial class BusinessLogic {
        /// <summary>
        /// The driver is asked for a ReadInsp operation, which is then initialized with the
        /// converter and the channel index list; callers pass null for devices outside the filter.
        /// The context value set by Initialize is kept in the returned item next to the driver's
        /// logical number and name.
        /// </summary>
        private ShortOperationItem CreateFilteredOperationED(DriverItem di, IAstdDevConverter cnvED, List<ShaftCLChannelIndexes> clChannelIndexesCollection) {
            IAstdDevOperation AstdDevOp = null;

            // Создание операции опроса
            di.Driver.GetOperation(Convert.ToUInt32(E_ASTDDEV_OPERATION_IDS.AstdDevOperation_ReadInsp), out AstdDevOp);
            uint operationContext = 0;
            AstdDevOp.Initialize(cnvED, clChannelIndexesCollection, out operationContext);

            return new ShortOperationItem(di.LogicalNumber, di.DeviceName, AstdDevOp, operationContext);
        }
    }
    #endregion
}
