/*
 * Orbit variant of SignalViewerWorkerA that restricts the view to the FScope type. Each added
 * signal merges the wave data of the two channels of one orbit data object into a single signal.
 * The lower-angle channel goes first and is validated and set up by the base method. The other
 * channel's samples are then appended to the same data array.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEHModel;

namespace Zenledor.VDEaxSVO
{
    public class SignalViewerWorkerFS : SignalViewerWorkerA
    {
       #region SignalViewerWorkerA Methods

        /// <summary>
        /// Every enum value is disabled first, and only FScope is enabled again, so no other type
        /// remains selectable.
        /// </summary>
        protected override void SetupMode()
        {
            // Hide all not FScope signal types
            foreach (int viewSignalTypeIndex in Enum.GetValues(typeof(ASTD_SVO._VIEW_SIGNAL_TYPE)))
            {
                m_ViewObject.useSignalType(viewSignalTypeIndex, false);
            }

            //Show necessary signal types
            m_ViewObject.useSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewFScopeType, true);

            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewFScopeType);
            m_ViewObject.setExtraLinesParams(false, false, false,false,false);
        }
        /// <summary>
        /// OrbitData is expected to hold exactly two channels. More than two makes CopyTo throw,
        /// because the destination array has room for only two keys.
        /// </summary>
        protected override void AddSignalDataNoCommit(ASTD_SVO.ISvo_SignalArray svoSignals, Zenledor.VDEHModel.ChannelNode channelNode, object aSignalDO, ref int signalId)
        {
            VDEConnectivity.OrbitPointDataDO fsDO = aSignalDO as VDEConnectivity.OrbitPointDataDO;
            ChannelsNode channelNodes = channelNode.ParentModelPoint.ParentPoint.ModelPoint.Channels;
            Guid[] keys = new Guid[2];
            fsDO.OrbitData.Keys.CopyTo(keys, 0);

            Guid swapChannel;
            // The keys are swapped so the channel with the smaller angle comes first. For example,
            // angles 90 and 0 are reordered to 0 then 90; equal angles keep the dictionary order.
            if (channelNodes[keys[0]].ChProperties.Angle > channelNodes[keys[1]].ChProperties.Angle)
            {
                swapChannel = keys[0];
                keys[0] = keys[1];
                keys[1] = swapChannel;
            }

            // The base call checks the first channel's sample count, assigns the id, and creates
            // and fills the signal.
            base.AddSignalDataNoCommit(svoSignals, channelNodes[keys[0]], fsDO.OrbitData[keys[0]], ref signalId);

            // The signal just added is taken to be the last one in the array. The second channel's
            // samples are appended after the first, so 1024 + 1024 samples give one array of 2048.
            ASTD_SVO.IOLEFloatArray svoWave0 = svoSignals.GetAt(svoSignals.Count() - 1).Data;
            float[] fsChannel1Data = fsDO.OrbitData[keys[1]].WaveData;
            foreach (float d in fsChannel1Data)
            {
                svoWave0.OLE_Add(d);
            }
        }

        #endregion
    }
}
