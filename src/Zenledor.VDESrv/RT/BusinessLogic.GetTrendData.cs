/*
 * Reads trend data for several devices while holding the business-logic lock for a Trend action,
 * handing the per-device converter settings to the device read. Unlock is in finally, so the lock
 * is released even if CheckState or the read throws.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.DeviceDataConverters;
using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT {
    partial class BusinessLogic {
        public void GetTrendData(ClientHandler currentClientHandler, List<Guid> deviceGuid, Dictionary<Guid, ITrendConverterCfg> trendConverterCfg, out Dictionary<Guid, DeviceTrendFamilyDO> dataObject, out bool fCancelled) {
            dataObject = null;

            Lock(currentClientHandler, BLActionType.Trend);
            try {
                CheckState();

                GetTrendDataFromDevice(deviceGuid, trendConverterCfg, out dataObject, out fCancelled);
            } finally {
                Unlock();
            }
        }
    }
}
