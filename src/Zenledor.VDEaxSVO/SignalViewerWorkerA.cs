/*
 * Keeps the signals of one view point in step with a dictionary of signal data objects. The point
 * used is the first point of the first element of the first machine in the control. SetupGUI
 * configures panels, sorting and, last, the view mode. RefreshSignals then deletes view signals
 * whose DataId is not a dictionary value and adds the missing ones through the virtual
 * AddSignalDataNoCommit, all inside one beginUpdate/Commit pair. Subclasses change the signal kind
 * and mode by overriding AddSignal, AddSynchroWave, SetupMode or AddSignalDataNoCommit. COM
 * objects taken from the control are released in finally blocks.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;

using Zenledor.VDEFacade;
using Zenledor.VDEHModel;



namespace Zenledor.VDEaxSVO
{
    /// <summary>
    /// Base worker for time-wave signals; its protected virtual steps are the extension points used
    /// by the envelope, orbit and long-signal variants.
    /// </summary>
    public class SignalViewerWorkerA : SignalViewerWorkerBase
    {
        #region SignalViewerWorkerBase Methods

        /// <summary>
        /// SetupMode is called last, so the view type it selects is the one left in place after the
        /// generic panel and sort settings.
        /// </summary>
        public void SetupGUI()
        {
            SetupLanguage();
            uint showPanelFlags = 7;
            m_ViewObject.showViewPanels(showPanelFlags);
            m_ViewObject.setSignalListDefaultHeight(100);
            m_ViewObject.setSignalSortType(1, false, false);
            SetupMode();
        }

        /// <summary>
        /// On return, signalDOs holds only the entries that were newly added, with their assigned
        /// ids. For example, with {a:5, b:0} and view signals 5 and 9: 9 is deleted, 5 is kept, and
        /// b is added with a fresh id such as 12. The caller's dictionary is then {b:12}.
        /// </summary>
        public void RefreshSignals<T>(ChannelNode channelNode, ref Dictionary<T, int> signalDOs)
        {
            // If the view has no machine, element or point, the method returns before starting an
            // update and leaves signalDOs unchanged.
            if (m_ViewObject.getData().Count() < 1)
            {
                return;
            }
            if (m_ViewObject.getData().GetAt(0).Elements.Count() < 1)
            {
                return;
            }
            if (m_ViewObject.getData().GetAt(0).Elements.GetAt(0).Points.Count() < 1)
            {
                return;
            }


            ASTD_SVO.ISvo_Update viewUpdate = null;
            ASTD_SVO.ISvo_Point svoPoint = null;
            ASTD_SVO.ISvo_SignalArray svoSignals = null;
            try
            {
                // Commit is reached only when every step succeeds; an exception skips it and goes
                // straight to the releases in finally.
                viewUpdate = m_ViewObject.beginUpdate();

                svoPoint
                    = m_ViewObject.getData().GetAt(0).Elements.GetAt(0).Points.GetAt(0);
                // The point direction is taken from the channel before any signal is removed or
                // added.
                InitSvoPointDirection(svoPoint, channelNode.ChProperties.Direction);

                svoSignals = svoPoint.get_Signals(0);


                #region remove signals from the visible if they do not exist in the signalDOs collection

                // The capacity is the current view count, the most ids this list can receive.
                List<int> viewSignalIds = new List<int>((int)svoSignals.Count());

                int cSignalId = -1;
                // The loop walks backwards so DeleteAt(i - 1) never shifts signals not yet
                // visited. The unsigned index tests i > 0 instead of i >= 0 to avoid wrapping, so
                // an empty array skips the loop.
                for (uint i = svoSignals.Count(); i > 0; --i)
                {
                    cSignalId = svoSignals.GetAt(i - 1).Attributes.DataId;
                    // ContainsValue scans the whole dictionary, so each view signal costs one pass
                    // over signalDOs.
                    if (signalDOs.ContainsValue(cSignalId))
                        viewSignalIds.Add(cSignalId);
                    else
                        svoSignals.DeleteAt(i - 1);
                }
                #endregion

                // Add new signals
                Dictionary<T, int> newSignalDOs=new Dictionary<T,int>();
                // New entries go into a separate dictionary because signalDOs is being enumerated
                // and must not change during the loop.
                foreach (KeyValuePair<T, int> pair in signalDOs)
                {
                    cSignalId = pair.Value;
                    if (!viewSignalIds.Contains(cSignalId))
                    {
                        // cSignalId is passed by ref because an id of 0 is replaced by a newly
                        // drawn id, which is then stored in newSignalDOs.
                        AddSignalDataNoCommit(svoSignals, channelNode, pair.Key,ref cSignalId);
                        newSignalDOs.Add (pair.Key,cSignalId);
                    }
                }
                // Reassigning the ref parameter replaces the caller's dictionary, so already
                // visible entries are no longer tracked by the caller.
                signalDOs = newSignalDOs;
                viewUpdate.Commit();
            }
            finally
            {
                // The objects are released in reverse order of acquisition, and each is checked
                // for null because an exception may have stopped the try block early.
                if (svoSignals != null)
                    Marshal.ReleaseComObject(svoSignals);
                if (svoPoint != null)
                    Marshal.ReleaseComObject(svoPoint);
                if (viewUpdate != null)
                    Marshal.ReleaseComObject(viewUpdate);
            }
        }

        #endregion

        #region New Public Methods
        /// <summary>
        /// The envelope variant overrides this method to select the envelope spectrum instead.
        /// </summary>
        public virtual void SwichToSpectrum()
        {
            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewSpectrum);
        }

        #endregion

        #region SignalViewerWorkerA Methods

        /// <summary>
        /// Expects a SignalChannelDataDO and a channel whose Signal is a WaveNode or an
        /// EnvelopeNode; any other signal node makes envelopeNode null and throws. The sample count
        /// is checked before anything is created. For example, 2048 configured samples against 1024
        /// data samples throws VDClientException and leaves svoSignals untouched.
        /// </summary>
        protected virtual void AddSignalDataNoCommit(ASTD_SVO.ISvo_SignalArray svoSignals, ChannelNode channelNode,object aSignalDO,ref int signalId)
        {
            VDEConnectivity.SignalChannelDataDO signalDO = aSignalDO as VDEConnectivity.SignalChannelDataDO;
            WaveNode waveNode = channelNode.Signal as WaveNode;
            EnvelopeNode envelopeNode = channelNode.Signal as EnvelopeNode;

            int waveSamples = waveNode != null ? waveNode.WProperties.Samples
                : envelopeNode.EnvelopeProperties.Samples;
            if (waveSamples != signalDO.WaveData.Length)
            {
                string msg = ResourceLoaderStr.GetString("txtWaveLengthError");
                throw new VDClientException(new Exception
                    (string.Format(msg + "Wave config: {0} samples\n"
                                           + "Wave data: {1} samples",
                                   waveSamples,
                                   signalDO.WaveData.Length)));
            }
            
            ASTD_SVO.ISvo_Signal svoSignal = null;
            try
            {
                // An id of 0 means no id has been assigned yet; the new id is written back through
                // the ref parameter so the caller can record it.
                if (signalId == 0)
                    signalId = GetNewSignalId();
                
                // The virtual AddSignal decides which signal kind the control creates.
                AddSignal(svoSignals, out svoSignal);

                InitSvoSignal(svoSignal, channelNode);

                svoSignal.Attributes.DataId = signalId;
                svoSignal.Attributes.DataTime = signalDO.InspectionHandler.InspectionTime;
                // The description ident mirrors DataId, so both carry the same number.
                svoSignal.SignalSettings.Description.Ident = svoSignal.Attributes.DataId;

                LoadFloatArray(signalDO.WaveData, svoSignal.Data);

                // Each run-speed object is released in its own finally and reset to null, so a
                // failing Add in the next pass does not release the previous object a second time.
                ASTD_SVO.ISvo_RunSpeed runSpeed = null;
                foreach (VDEConnectivity.SignalRotationDataDO rotationDO in signalDO.RotationDatas)
                {
                    try
                    {
                        svoSignal.RunSpeeds.Add(out runSpeed);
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
                foreach (VDEConnectivity.SynchroWaveDO synchroWaveDO in signalDO.SynchroWaves)
                {
                    try
                    {
                        AddSynchroWave(svoSignal,out syncWave);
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
                // Only this method's reference is released; the signal itself stays in svoSignals.
                if (svoSignal != null)
                {
                    Marshal.ReleaseComObject(svoSignal);
                }
            }
        }

        /// <summary>
        /// The base worker creates signals with kind code 1; the envelope variant passes 8.
        /// </summary>
        protected virtual void AddSignal(ASTD_SVO.ISvo_SignalArray svoSignals, out ASTD_SVO.ISvo_Signal svoSignal)
        {
            svoSignals.Add(1, out svoSignal);
        }

        /// <summary>
        /// The signal must expose ISvo_Wave; otherwise the as cast yields null and the call throws
        /// NullReferenceException.
        /// </summary>
        protected virtual void AddSynchroWave(ASTD_SVO.ISvo_Signal svoSignal, out ASTD_SVO.IAstdDict_SynhroWave_Data syncWave)
        {
            (svoSignal as ASTD_SVO.ISvo_Wave).Synchro.Add(out syncWave);
        }

        protected virtual void SetupMode()
        {
            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewWaveType);
        }
        #endregion
    }
}
