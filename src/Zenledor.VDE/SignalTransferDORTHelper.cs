using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDECompare;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDE
{
    /// <summary>
    /// Fills the compare/copy transfer objects (SignalTransferDO, OrbitTransferDO) from realtime
    /// measurements (OrbitDO), as WaveOrbitCompareTransferDOHelper does from the database.
    /// </summary>
    static class SignalTransferDORTHelper
    {
        /// <summary>
        /// The signal is identified by the measurement id and time of dataAttribs.
        /// </summary>
        public static void InitsignalTransferDO(SignalTransferDO signalTransferDO, ChannelNode channelNode, DataAttributes dataAttribs)
        {
            signalTransferDO.SignalDescriptor.WaveId = dataAttribs.DataId;
            signalTransferDO.DateTime = dataAttribs.DateTime;
        }

        /// <summary>
        /// One rotation per tacho frequency of the measurement; the name is the node name of the
        /// tacho point mapped to that tacho number, when there is one.
        /// </summary>
        public static void LoadRotationInfos(List<WaveOrbitTransferBaseDO.RotationInfo> rotationInfos,
            PointNode pointNode, Dictionary<ushort, PointNode> tachoMapping, OrbitDO measurement)
        {
            if (measurement == null || measurement.RotationFrequencies == null) return;

            foreach (KeyValuePair<ushort, float> rp in measurement.RotationFrequencies)
            {
                WaveOrbitTransferBaseDO.RotationInfo rotationInfo = new WaveOrbitTransferBaseDO.RotationInfo();
                rotationInfo.RotationNumber = rp.Key;
                PointNode tachoPoint;
                if (tachoMapping != null && tachoMapping.TryGetValue(rp.Key, out tachoPoint) && tachoPoint != null)
                    rotationInfo.RotationName = tachoPoint.NodeName;
                rotationInfo.RotationValue = rp.Value;
                rotationInfos.Add(rotationInfo);
            }
        }

        /// <summary>
        /// Channel and wave properties from the configuration, wave samples from the measurement's
        /// channel channelNdx.
        /// </summary>
        public static void AddChannelInfo(WaveOrbitTransferBaseDO.ChannelInfo channelInfo, ChannelNode channelNode,
            int channelNdx, OrbitDO measurement)
        {
            WaveOrbitCompareTransferDOHelper.InitChannelInfoProp(channelInfo, channelNode);

            float[] wave;
            if (measurement != null && measurement.Wave != null &&
                measurement.Wave.TryGetValue((ushort)channelNdx, out wave))
            {
                WaveData waveData = new WaveData();
                waveData.AsFloat = wave;
                channelInfo.Wave.WaveData = waveData;
            }
        }
    }
}
