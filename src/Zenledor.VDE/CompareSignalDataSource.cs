using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    /// <summary>
    /// Makes the signals of a point's channel into transfer objects for the signal compare window
    /// and the clipboard, in the way CompareOrbitDataSource does for orbits.
    /// </summary>
    class CompareSignalDataSource : CompareDataSourceBase
    {
        public CompareSignalDataSource()
        {
        }

        /// <summary>
        /// One transfer object per vibration signal found for the ids, in the order the controller
        /// returns them. Signals of a point outside the machine elements get an empty data source,
        /// as orbits of such points do.
        /// </summary>
        public SignalTransferDO[] MakeSignalTransferDOs(Guid[] dataIds, SignalOrbitPoint point, Guid channelId)
        {
            SignalChannelDataDO[] channelDatas = point.AsElementPoint != null
                ? m_DatabaseAC.GetSignalChannelDatas(dataIds, SignalTypes.Vibration)
                : m_DatabaseAC.GetSignalORTChannelDatas(dataIds);

            PointNode pointNode = point.CommonPoint;
            ChannelNode chNode = pointNode.ModelPoint.Channels[channelId];

            List<SignalTransferDO> result = new List<SignalTransferDO>(channelDatas.Length);
            foreach (SignalChannelDataDO sigChData in channelDatas)
            {
                SignalTransferDO sdo = new SignalTransferDO();
                sdo.SignalDescriptor.WaveId = sigChData.DataId;
                sdo.SignalDescriptor.DataSource = point.AsElementPoint != null ? m_DatabaseId : Guid.Empty;

                WaveOrbitCompareTransferDOHelper.InitMachinePointInfo(sdo.Point, pointNode);
                WaveOrbitCompareTransferDOHelper.InitChannelInfoProp(sdo.Channel, chNode);
                sdo.Channel.Wave.WaveData = new WaveData();
                sdo.Channel.Wave.WaveData.AsFloat = sigChData.WaveData;

                sdo.DateTime = sigChData.InspectionHandler.InspectionTime;
                foreach (SignalRotationDataDO rotData in sigChData.RotationDatas)
                {
                    WaveOrbitTransferBaseDO.RotationInfo rotationInfo = new WaveOrbitTransferBaseDO.RotationInfo();
                    rotationInfo.RotationNumber = rotData.TachoPointNumber;
                    rotationInfo.RotationValue = rotData.Value;
                    rotationInfo.RotationName = pointNode.ParentMachineModelNode.TachoPoints[rotData.TachoPointNumber].NodeName;
                    foreach (SynchroWaveDO sw in sigChData.SynchroWaves)
                    {
                        if (sw.TachoPointNumber == rotData.TachoPointNumber)
                        {
                            rotationInfo.SynchroWaveData = sw.SynchroWaveData;
                        }
                    }
                    sdo.RotationInfoCollection.Add(rotationInfo);
                }

                WaveOrbitCompareTransferDOHelper.InitBandProps(sdo, pointNode);
                WaveOrbitCompareTransferDOHelper.InitBearingsAndGearings(sdo, pointNode);
                result.Add(sdo);
            }
            return result.ToArray();
        }
    }
}
