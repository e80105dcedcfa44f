/*
 * Long-signal variant of SignalViewerWorkerA that hosts a different ActiveX wrapper. It builds
 * each wave signal from the data object's own LSProperties instead of the channel configuration.
 * Ids, attributes, wave data, run speeds and synchro waves are loaded the same way as in the base
 * worker.
 */
using System;
using ASTD_SVO;
using System.Runtime.InteropServices;

namespace Zenledor.VDEaxSVO
{
    public class SignalViewerWorkerLong : SignalViewerWorkerA
    {
        #region User Interface

        /// <summary>
        /// The control created for this worker is the long-signal wrapper, not the one the base
        /// worker uses.
        /// </summary>
        protected override System.Windows.Forms.AxHost CreateMyActiveX() {
            return new AxASTD_SVO.AxASTD_LSVOWrapper();
        }

        #endregion

        #region SignalViewerWorkerA Methods

        /// <summary>
        /// channelNode is not read here; unit type, band and sample count all come from
        /// signalDO.LSProperties.
        /// </summary>
        protected override void AddSignalDataNoCommit(ASTD_SVO.ISvo_SignalArray svoSignals, Zenledor.VDEHModel.ChannelNode channelNode,object aSignalDO,ref int signalId)
        {
            VDEConnectivity.LongSignalChannelDataDO signalDO = aSignalDO as VDEConnectivity.LongSignalChannelDataDO;

            ASTD_SVO.ISvo_Signal svoSignal = null;
            ASTD_SVO.ISvo_Wave svoWave = null;
            try
            {
                // An id of 0 is replaced by a new one and written back through the ref parameter.
                if (signalId == 0)
                    signalId = GetNewSignalId();
                
                // Add new LS signal and initialize it
                svoSignals.Add(1, out svoSignal);
                svoWave = svoSignal as ASTD_SVO.ISvo_Wave;
                svoWave.settings.UnitType.OLE_SetValue((uint)signalDO.LSProperties.UnitType);
                svoWave.settings.LowFrequency = signalDO.LSProperties.LowFrequency;
                svoWave.settings.HighFrequency = signalDO.LSProperties.HighFrequency;
                svoWave.settings.Samples = signalDO.LSProperties.Samples;
                // Unlike the base worker, the length check runs after the signal is created and
                // its settings are written. The settings value read back is compared with the wave
                // data length.
                if (signalDO.WaveData.Length != svoWave.settings.Samples)
                    throw new ArgumentException("signalDO.WaveData.Length != svoWave.settings.Samples");

                svoSignal.Attributes.DataId = signalId;
                svoSignal.Attributes.DataTime = signalDO.InspectionHandler.InspectionTime;
                svoSignal.SignalSettings.Description.Ident = svoSignal.Attributes.DataId;

                // Load wave data
                LoadFloatArray(signalDO.WaveData, svoWave.Data);

                // Each run-speed object is released in its own finally and reset to null, so a
                // failing Add does not release the previous one again.
                ASTD_SVO.ISvo_RunSpeed runSpeed = null;
                foreach (Zenledor.VDEConnectivity.SignalRotationDataDO rotationDO in signalDO.RotationDatas)
                {
                    try
                    {
                        svoWave.RunSpeeds.Add(out runSpeed);
                        runSpeed.Ident = rotationDO.TachoPointNumber;
                        runSpeed.RunSpeed = rotationDO.Value;
                    }
                    finally
                    {
                        if (runSpeed != null)
                        {
                            Marshal.ReleaseComObject(runSpeed);
                            runSpeed = null;
                        }
                    }
                }

                // The synchro entries use the same per-item release and reset pattern as the run
                // speeds.
                ASTD_SVO.IAstdDict_SynhroWave_Data syncWave = null;
                foreach (Zenledor.VDEConnectivity.SynchroWaveDO synchroWaveDO in signalDO.SynchroWaves)
                {
                    try
                    {
                        svoWave.Synchro.Add(out syncWave);
                        syncWave.TachoNum = synchroWaveDO.TachoPointNumber;
                        syncWave.Resolution = (int)synchroWaveDO.SynchroWaveData.Resolution;
                        LoadUIntArray(synchroWaveDO.SynchroWaveData.Values, syncWave.Val);
                    }
                    finally
                    {
                        if (syncWave != null)
                        {
                            Marshal.ReleaseComObject(syncWave);
                            syncWave = null;
                        }
                    }
                }
            }
            finally
            {
                // svoWave is the same runtime wrapper as svoSignal viewed through another
                // interface, so it is only cleared here and the single release below covers both.
                svoWave = null;
                if (svoSignal != null)
                {
                    Marshal.ReleaseComObject(svoSignal);
                }
            }
        }
        #endregion
    }
}
