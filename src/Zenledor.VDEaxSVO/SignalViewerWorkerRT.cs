/*
 * Loads single channel waves from orbit data into the first point of the view, and removes them
 * again by id. LoadChannelSignal and UnloadChannelSignal each walk machine, element and point,
 * taking the first of each, inside one beginUpdate/Commit pair. Each skips its work when a level
 * is empty and releases every COM object it took in finally. The id returned by LoadChannelSignal
 * is the handle for UnloadChannelSignal and SetActiveSignal. Orbit dictionaries are read with
 * index + 1, so channel index 0 reads key 1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDEaxSVO
{
    public class SignalViewerWorkerRT : SignalViewerWorkerBase
    {
        #region SignalViewerWorkerBase Methods

        /// <summary>
        /// Unlike the other workers, this one calls neither SetupLanguage nor SetupMode; it selects
        /// the wave type directly and then calls LoadViewProp last.
        /// </summary>
        public void SetupGUI()
        {
            uint showPanelFlags = 7;
            m_ViewObject.showViewPanels(showPanelFlags);
            m_ViewObject.setSignalListDefaultHeight(100);
            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewWaveType);
            m_ViewObject.setSignalSortType(1, false, false);

            LoadViewProp();
        }

        #endregion

        #region New Public Methods

        /// <summary>
        /// Returns the new signal's id, or -1 when the view has no machine, element or point and
        /// nothing was added.
        /// </summary>
        public int LoadChannelSignal(ChannelNode channelNode, ushort channelNdx, Dictionary<ushort, PointNode> tachoPoints,
                                     VDEConnectivity.OrbitDO signal)
        {
            int signalId = -1;
            ASTD_SVO.ISvo_Update viewUpdate = null;
            ASTD_SVO.ISvo_MachineArray svoMachines = null;
            ASTD_SVO.ISvo_Machine svoMachine = null;
            ASTD_SVO.ISvo_Element svoElement = null;
            ASTD_SVO.ISvo_Point svoPoint = null;
            ASTD_SVO.ISvo_SignalArray svoSignals = null;
            ASTD_SVO.ISvo_Signal svoSignal = null;
            try
            {
                viewUpdate = m_ViewObject.beginUpdate();
                svoMachines = m_ViewObject.getData();
                if (svoMachines.Count() > 0)
                {
                    svoMachine = svoMachines.GetAt(0);
                    if (svoMachine.Elements.Count() > 0)
                    {
                        svoElement = svoMachine.Elements.GetAt(0);
                        if (svoElement.Points.Count() > 0)
                        {
                            svoPoint = svoElement.Points.GetAt(0);
                            svoSignals = svoPoint.get_Signals(0);

                            // Add new signal
                            svoSignals.Add(1, out svoSignal);

                            InitSvoPointDirection(svoPoint, channelNode.ChProperties.Direction);
                            InitSvoSignal(svoSignal, channelNode);
                            // LoadSvoSignalData draws the id and fills the data, run speeds and
                            // synchro waves.
                            signalId = LoadSvoSignalData(svoSignal, tachoPoints, channelNdx, signal);
                        }
                    }
                }
                // Commit runs even when no point was found and nothing changed.
                viewUpdate.Commit();
            }
            finally
            {
                // Every object is released in reverse order of acquisition, each with a null check
                // because the walk may have stopped early.
                if (svoSignal != null)
                    Marshal.ReleaseComObject(svoSignal);
                if (svoSignals != null)
                    Marshal.ReleaseComObject(svoSignals);
                if (svoPoint != null)
                    Marshal.ReleaseComObject(svoPoint);
                if (svoElement != null)
                    Marshal.ReleaseComObject(svoElement);
                if (svoMachine != null)
                    Marshal.ReleaseComObject(svoMachine);
                if (svoMachines != null)
                    Marshal.ReleaseComObject(svoMachines);
                if (viewUpdate != null)
                    Marshal.ReleaseComObject(viewUpdate);
            }
            return signalId;
        }

        /// <summary>
        /// Searches the first point's signals in order, deletes the first one whose DataId matches
        /// and stops. An unknown id deletes nothing, but the update is still committed.
        /// </summary>
        public void UnloadChannelSignal(int signalId)
        {
            ASTD_SVO.ISvo_Update viewUpdate = null;
            ASTD_SVO.ISvo_MachineArray svoMachines = null;
            ASTD_SVO.ISvo_Machine svoMachine = null;
            ASTD_SVO.ISvo_Element svoElement = null;
            ASTD_SVO.ISvo_Point svoPoint = null;
            ASTD_SVO.ISvo_SignalArray svoSignals = null;
            ASTD_SVO.ISvo_Signal svoSignal = null;
            try
            {
                viewUpdate = m_ViewObject.beginUpdate();
                svoMachines = m_ViewObject.getData();
                if (svoMachines.Count() > 0)
                {
                    svoMachine = svoMachines.GetAt(0);
                    if (svoMachine.Elements.Count() > 0)
                    {
                        svoElement = svoMachine.Elements.GetAt(0);
                        if (svoElement.Points.Count() > 0)
                        {
                            svoPoint = svoElement.Points.GetAt(0);
                            svoSignals = svoPoint.get_Signals(0);
                            // Count() is re-read on each pass, and the loop breaks right after
                            // DeleteAt, so the deletion never shifts an index still to be visited.
                            for (uint i = 0; i < svoSignals.Count(); ++i)
                            {
                                svoSignal = svoSignals.GetAt(i);
                                if (svoSignal.Attributes.DataId == signalId)
                                {
                                    svoSignals.DeleteAt(i);
                                    break;
                                }
                            }
                        }
                    }
                }
                viewUpdate.Commit();
            }
            finally
            {
                if (svoSignal != null)
                    Marshal.ReleaseComObject(svoSignal);
                if (svoSignals != null)
                    Marshal.ReleaseComObject(svoSignals);
                if (svoPoint != null)
                    Marshal.ReleaseComObject(svoPoint);
                if (svoElement != null)
                    Marshal.ReleaseComObject(svoElement);
                if (svoMachine != null)
                    Marshal.ReleaseComObject(svoMachine);
                if (svoMachines != null)
                    Marshal.ReleaseComObject(svoMachines);
                if (viewUpdate != null)
                    Marshal.ReleaseComObject(viewUpdate);
            }
        }

        /// <summary>
        /// Selects the signal whose id was returned by LoadChannelSignal.
        /// </summary>
        public void SetActiveSignal(int signalId)
        {
            ((ASTD_SVO.IAstd_SignalViewObject)m_ViewObject).setActiveSignal(signalId);
        }

        #endregion

        #region Local Helper Methods

        /// <summary>
        /// Always draws a fresh id. The wave comes from key channelNdx + 1, so channel index 2
        /// reads key 3.
        /// </summary>
        private int LoadSvoSignalData(ASTD_SVO.ISvo_Signal svoSignal, Dictionary<ushort, PointNode> tachoPoints,
                                      ushort channelNdx, VDEConnectivity.OrbitDO orbit)
        {
            int signalId = GetNewSignalId();

            svoSignal.Attributes.DataId = signalId;
            svoSignal.SignalSettings.Description.Ident = svoSignal.Attributes.DataId;
            svoSignal.Attributes.DataTime = orbit.DateTime;

            // Load wave data
            float[] data = orbit.Wave[(ushort)(channelNdx + 1)];
            ASTD_SVO.ISvo_Wave svoWave = svoSignal as ASTD_SVO.ISvo_Wave;
            LoadFloatArray(data, svoWave.Data);

            ASTD_SVO.ISvo_RunSpeed runSpeed = null;
            VDEConnectivity.SyncWaveData syncData = null;
            ASTD_SVO.IAstdDict_SynhroWave_Data syncWave = null;
            uint[] uintData = null;
            float rSpeed;
            // For each tacho point, a run speed is added only if RotationFrequencies has key + 1,
            // and a synchro wave only if SyncWave has key + 1. Either one can be present without
            // the other.
            foreach (KeyValuePair<ushort, PointNode> pair in tachoPoints)
            {
                if (orbit.RotationFrequencies.TryGetValue((ushort)(pair.Key + 1), out rSpeed))
                {
                    Zenledor.DomainObjects.UnitTypes unitType;
                    // A speed whose tacho unit type is RevolutionsMin is divided by 60, so 1500
                    // becomes 25. A tacho with no entry in TachoChannelUnitTypes keeps its value.
                    if (orbit.TachoChannelUnitTypes.TryGetValue((ushort)(pair.Key + 1), out unitType)
                        && unitType == Zenledor.DomainObjects.UnitTypes.RevolutionsMin)
                        rSpeed /= 60;

                    try
                    {
                        svoWave.RunSpeeds.Add(out runSpeed);
                        // The run speed ident is the tacho point's Number, not the dictionary key.
                        runSpeed.Ident = pair.Value.Properties.Number;
                        runSpeed.RunSpeed = rSpeed;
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
                if (orbit.SyncWave.TryGetValue((ushort)(pair.Key + 1), out syncData))
                {
                    try
                    {
                        svoWave.Synchro.Add(out syncWave);
                        syncWave.TachoNum = pair.Value.Properties.Number;
                        syncWave.Resolution = ((int)syncData.Resolution);
                        uintData = syncData.Data;
                        LoadUIntArray(uintData, syncWave.Val);
                    }
                    finally
                    {
                        // Each synchro object is released and reset to null, so a failing Add in
                        // the next pass does not release it twice.
                        if (syncWave != null)
                        {
                            Marshal.ReleaseComObject(syncWave);
                            syncWave = null;
                        }
                    }
                }
            }
            return signalId;
        }

        #endregion
    }
}
