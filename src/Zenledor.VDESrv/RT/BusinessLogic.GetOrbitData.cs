/*
 * Reads orbit data for a device's vibro channels while holding the business-logic lock for an
 * Orbit action. The state check, channel validation and device read all sit inside try, so Unlock
 * runs even when one of them throws. The channel count passed on is that of the caller's original
 * list.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDEConnectivity;


namespace Zenledor.VDESrv.RT {
    partial class BusinessLogic {
        public void GetOrbitData(ClientHandler currentClientHandler, Guid deviceGuid, List<ushort> vibroChannels, out OrbitDO dataObject, out bool fCancelled) {
            dataObject = null;

            Lock(currentClientHandler, BLActionType.Orbit);

            try {
                CheckState();
                string correctVibroChannels = ValidateOrbitInputData(deviceGuid, vibroChannels);

                GetOrbitDataFromDevice(deviceGuid, correctVibroChannels, Convert.ToUInt16(vibroChannels.Count), out dataObject, out fCancelled);
            } finally {
                Unlock();
            }
        }
    }
}
