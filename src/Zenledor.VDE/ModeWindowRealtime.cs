/*
 * Drives the real-time mode of the WinForms client: a window with a structure tree of machines,
 * devices and points, and a toolbar of commands that connect to a machine, manage seances, write
 * inspections and trends, sync time and refresh data. Selection and work events from the structure
 * page arrive in handlers that store the current machine node, device node and selected node, and
 * recompute cached flags, chiefly m_CanUpdateData and m_SeanceSupported, both filled by
 * IsDataUpdatable. Each Command is built with an action handler and a second handler that sets
 * Enabled and Visible from those cached fields; the action handlers call node methods and report
 * VDException through MainForm. Machine node events may arrive off the UI thread and are
 * marshalled back with Invoke. A static slot holding the latest window lets external buttons bind
 * to commands by Commandtypes, and nested selector item classes describe point and orbit data
 * sources.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
using Zenledor.VDERealtime;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;
using Zenledor.VDECommonGUI;
using System.Linq;

namespace Zenledor.VDE
{
    /// <summary>
    /// Almost all state is touched on the UI thread: node events are marshalled through Invoke
    /// before they reach any field or control, and only IsDataUpdatable takes a lock.
    /// </summary>
    internal sealed class ModeWindowRealtime : ModeWindow1DB
    {
        /// <summary>
        /// Values name commands that external buttons can be bound to through AddControlToCommand.
        /// Undefined has no registered "RealTime.Undefined" command, so a button passed with it is
        /// styled but never bound.
        /// </summary>
        public enum Commandtypes
        {
            Undefined,
            ShowConfig,
            SyncTime,
            SeanceStart,
            SeanceStop
        }

        /// <summary>
        /// Minimum gap, in milliseconds, between restamps of m_LastQueryTime in
        /// OnUpdateCmdUpdateData. The comparison is strict, so a gap of exactly 500 ms does not
        /// restamp.
        /// </summary>
        private const Int32 QUERY_PERIOD = 500;

        /// <summary>
        /// Prefix of command names and of external button image keys; it must equal the "RealTime."
        /// prefix used in CreateInitializeModeCommands, or AddControlToCommand finds no command to
        /// bind.
        /// </summary>
        private const String REAL_TIME_TEXT = "RealTime";
        /// <summary>
        /// Prefix of resource keys for external button text, with "Hint" appended for the tooltip
        /// key.
        /// </summary>
        private const String TBB_REAL_TIME_TEXT = "tbbRealtime";

        private System.ComponentModel.IContainer components;
        private TabPage tpgRtMachines;
        private ToolStrip tbrModeToolbar;
        /// <summary>
        /// Structure page placed on tpgRtMachines by InitializeComponent. The window does not work
        /// through this field: m_MainStructPage is taken from
        /// tabStructPages.SelectedTab.Controls[0] instead.
        /// </summary>
        private StructPageRtMain uscStructPage;
        private Label lblChooseMachine;

        /// <summary>
        /// Machine the window is working with. Set in OnBeginWorkWithMachine and re-read from the
        /// page on device, point and element selection; cleared in EndWorkWithMachine. Nearly every
        /// command update handler tests it for null before reading its connection or regime state.
        /// </summary>
        private RTMachineNode m_RTMachineNode;
        /// <summary>
        /// Non-null only after a device selection, since machine, point and element selections all
        /// clear it. ShowConfig prefers this device over the point's device, and
        /// OnUpdateSelectDataSource enables only while it is null.
        /// </summary>
        private RTOnlineDeviceNode m_RTOnlineDeviceNode;

        /// <summary>
        /// Cached IsDataUpdatable result. Recomputed on machine and point selection and after
        /// connecting; forced to false on device or element selection, on a teardown in Disconect
        /// and in EndWorkWithMachine. OnUpdateCmdUpdateData reads it on every pass instead of
        /// re-evaluating.
        /// </summary>
        private Boolean m_CanUpdateData;
        /// <summary>
        /// Taken only inside IsDataUpdatable; no other member locks on it.
        /// </summary>
        private readonly Object m_lockState = new Object();

        /// <summary>
        /// Last node passed by any AfterSelect event. OnUpdateCmdUpdateData checks its runtime type
        /// to decide whether to restamp m_LastQueryTime.
        /// </summary>
        private Object m_SelectedNode;

        /// <summary>
        /// Written only by UpdateCanSaveTrends, from a database query for stored trends, and
        /// cleared in EndWorkWithMachine. It is the sole input for enabling the write-trend
        /// command.
        /// </summary>
        private Boolean m_CanSaveTrends;
        /// <summary>
        /// Latch set by OnPollParamsEDErrorOccured on a lost-connection error and cleared once
        /// m_RTMachineNode.Connect returns without throwing. While it is set, further VDExceptions
        /// from polling are dropped without a report.
        /// </summary>
        private Boolean m_ConnectionLost;

        /// <summary>
        /// Starts at the window's creation time. Afterwards it is written and read only in
        /// OnUpdateCmdUpdateData.
        /// </summary>
        private DateTime m_LastQueryTime = DateTime.Now;

        /// <summary>
        /// Set in the constructor, so it always refers to the most recently constructed window. The
        /// static AddControlToCommand and RemoveControlFromCommand read its command controller and
        /// image list through it.
        /// </summary>
        private static ModeWindowRealtime s_CurrentModeWindowRealtime;

        /// <summary>
        /// Structure page that supplies CurrentMachine, CurrentPoint, CurrentDevice,
        /// CurrentDataSource, the data page queries and auto-refresh switching. Assigned once in
        /// InitializeMainStructPage, which also wires its six work and selection events.
        /// </summary>
        private StructPageRtMain m_MainStructPage;

        /// <summary>
        /// Cached seance capability of the current machine's first online device type. Written by
        /// IsDataUpdatable and reset to false by Disconect whenever its try block runs to the end.
        /// Gates seance stop, the seance list, seance load and delete, the extra write-inspection
        /// rule and the update-data rules.
        /// </summary>
        private Boolean m_SeanceSupported;

        #region Events

        /// <summary>
        /// Signature used to re-enter OnMachineRegimeChanged through Control.Invoke; the
        /// state-change and poll-error handlers follow the same pattern with their own delegates.
        /// </summary>
        private delegate void OnMachineRegimeChangedDelegate(Object sender, RTMachineRegimeArgs e);

        /// <summary>
        /// Raised by the machine node, possibly off the UI thread; marshals itself back through
        /// Invoke before touching the indicator control.
        /// </summary>
        private void OnMachineRegimeChanged(Object sender, RTMachineRegimeArgs e)
        {
            // Control.Invoke runs the delegate on the UI thread and blocks the raising thread
            // until it returns. The re-entered call then finds InvokeRequired false and reaches
            // UpdateMachineRegime.
            if (!this.InvokeRequired) {
                UpdateMachineRegime(e.MachineRegime);
            }
            else {
                var asyncDelegate = new OnMachineRegimeChangedDelegate(OnMachineRegimeChanged);
                Invoke(asyncDelegate, new Object[] { sender, e });
            }
        }

        private delegate void OnMachineStateChangedDelegate(Object sender, RTMachineStateArgs e);

        /// <summary>
        /// Same marshalling as OnMachineRegimeChanged, for machine state. Because Invoke is
        /// synchronous, an exception thrown by the indicator setter on the UI thread comes back out
        /// of Invoke on the raising thread.
        /// </summary>
        private void OnMachineStateChanged(Object sender, RTMachineStateArgs e)
        {
            if (!this.InvokeRequired) {
                UpdateMachineState(e.MachineState);
            }
            else {
                var asyncDelegate = new OnMachineStateChangedDelegate(OnMachineStateChanged);
                Invoke(asyncDelegate, new Object[] { sender, e });
            }
        }

        /// <summary>
        /// Writes straight into the indicator control, so callers must already be on the UI thread.
        /// OnBeginWorkWithMachine calls it directly from the structure page event; node events
        /// reach it only through the marshalling handlers.
        /// </summary>
        private void UpdateMachineRegime(MachineRegimeTypes MachineRegime)
        {
            m_indMachineState.MachineRegime = MachineRegime;
        }

        private void UpdateMachineState(MachineStateTypes MachineState)
        {
            m_indMachineState.MachineState = MachineState;
        }

        /// <summary>
        /// Decides whether the update-data command may be enabled for the current selection. The
        /// checks run in this order: no open database gives false; a current machine with no online
        /// devices gives false; a seance-capable machine outside the Seance regime gives false; a
        /// bare machine selection with devices gives true; otherwise the current point's flags
        /// decide. A side effect is the refresh of m_SeanceSupported.
        /// </summary>
        private Boolean IsDataUpdatable()
        {
            // Guards the whole evaluation so concurrent callers see a consistent m_SeanceSupported
            // and a consistent result.
            lock (m_lockState)
            {
                // With no database open there is nothing to read from, so data is never updatable.
                if (String.IsNullOrEmpty(MainForm.CurConnectController.OpenedDbName))
                {
                    return false;
                }

                // A point counts only when it exists, is flagged Updatable and can request data
                // right now. This value stands unless the bare-machine branch below replaces it.
                var canRequestData = m_MainStructPage.CurrentPoint != null && m_MainStructPage.CurrentPoint.Updatable && m_MainStructPage.CurrentPoint.CanRequestData;

                // Starts as an out-of-range enum value, so if no machine is selected the
                // capability lookup below is never reached and the compatibility check receives
                // this placeholder type.
                var deviceType = DataSourceTypes.Unknown;

                // With no current machine this block is skipped entirely, so m_SeanceSupported
                // keeps its previous value and the point flags alone decide.
                if (m_MainStructPage.CurrentMachine != null) {
                    // No online devices leaves nothing to request from, so the method returns here
                    // without touching m_SeanceSupported.
                    if (m_MainStructPage.CurrentMachine.MachineNode.OnlineDevices.Count < 1) {
                        return false;
                    }

                    // Only the first online device's type is read; the loop breaks after one
                    // entry, so mixed device types on one machine are judged by whichever device
                    // the dictionary yields first.
                    foreach (KeyValuePair<Guid, OnlineDeviceNode> elemPair in m_MainStructPage.CurrentMachine.MachineNode.OnlineDevices)
                    {
                        var onlineDeviceNode = elemPair.Value;
                        deviceType = onlineDeviceNode.ModelDevice.DevModelProperties.DeviceType;
                        break;
                    }

                    // Capabilities are looked up by device type; a null result counts as no seance
                    // support.
                    var devCap = DevicesCapabilitiesAll.Get(deviceType);
                    // Side effect: this caches seance support for the current machine, and several
                    // command update handlers read m_SeanceSupported rather than querying the
                    // device again.
                    m_SeanceSupported = devCap != null && devCap.SeanceSupported;

                    // When the first online device's type supports seances, data can be requested
                    // only while the machine is in the Seance regime; outside a seance the update
                    // command stays disabled.
                    if (m_SeanceSupported && (!RTMachineRegimeStates.Seance.Equals(m_RTMachineNode.RTRegimeState)))
                    {
                        return false;
                    }
                }

                // A machine selected with no point or device under it is treated as requestable
                // whenever it has at least one online device, regardless of the point flags
                // computed above.
                if (m_MainStructPage.CurrentMachine != null && m_MainStructPage.CurrentPoint == null && m_MainStructPage.CurrentDevice == null)
                {
                    // The count is checked here through the RT machine's OnlineDeviceCount rather
                    // than the MachineNode.OnlineDevices dictionary tested earlier.
                    if (m_MainStructPage.CurrentMachine.OnlineDeviceCount == 0)
                    {
                        return false;
                    }

                    canRequestData = true;
                    // Walks every point of the machine. With no points the body never runs and the
                    // result stays true.
                    foreach (var pointNode in m_MainStructPage.CurrentMachine.MachinePoints.Values)
                    {
                        DataSourceTypes sourceType = pointNode.PointNode.ParentMachineElement.Model.ElementModelPropertes.DeviceType;
                        // The result of the compatibility check is discarded; only an exception
                        // thrown from it would change the outcome here.
                        RTOnlineDeviceNode.CheckDeviceTypesCompatibility(sourceType, deviceType, RefTable.DeviceTypes);
                    }
                }
                // Example: database open, a current machine with one device whose type has no
                // seance support, and a current point that is Updatable and can request data gives
                // true. The same selection with CanRequestData false gives false.
                return canRequestData;
            }
        }

        /// <summary>
        /// Delegate matching the poll-error event, used for the Invoke re-entry below.
        /// </summary>
        private delegate void OnPollParamsEDErrorOccuredDelegate(Object sender, RealTimeDataController.ParamsEDErrorArgs e);

        /// <summary>
        /// Non-VDException errors are rethrown on the UI thread. For a VDException, the first one
        /// disconnects without asking and reports; later ones are ignored while m_ConnectionLost
        /// stays set, so a burst of poll failures produces a single report.
        /// </summary>
        private void OnPollParamsEDErrorOccured(Object sender, RealTimeDataController.ParamsEDErrorArgs e)
        {
            if (!this.InvokeRequired) {
                // Anything that is not a VDException is rethrown on the UI thread inside the
                // Invoke call. Invoke then carries it back to the thread that raised the event.
                if (!(e.Error is VDException))
                {
                    throw e.Error;
                }
                else
                {
                    if (!m_ConnectionLost)
                    {
                        // Only a lost-connection error latches the flag; other VDExceptions are
                        // reported each time they arrive.
                        if (e.Error is VDELostConnectionException)
                        {
                            m_ConnectionLost = true;
                        }
                        // Passing true skips the confirmation prompt. Teardown happens only if the
                        // node is Online, StartWork or Working, and m_SeanceSupported is cleared
                        // either way.
                        Disconect(true);
                        // The report comes after the teardown steps, including the node state and
                        // tooltip refresh, have run.
                        MainForm.TreatVDException(e.Error as VDException);
                    }
                }
            }
            else {
                var asyncDelegate = new OnPollParamsEDErrorOccuredDelegate(OnPollParamsEDErrorOccured);
                Invoke(asyncDelegate, new Object[] { sender, e });
            }
        }
        #endregion

        #region Structure Page Implementation

        /// <summary>
        /// Subscribes to the node's events and copies its current regime and state into the
        /// indicator right away, since the events only fire on later changes.
        /// </summary>
        private void OnBeginWorkWithMachine(Object sender, StructPageRtMain.RTStructPageEventArgs e)
        {
            // The event node must be an RTMachineNode, because the following lines dereference the
            // result of the cast.
            m_RTMachineNode = e.Node as RTMachineNode;
            // Orbit data is loaded before any event subscription; EndWorkWithMachine saves it back
            // before dropping the node.
            m_RTMachineNode.LoadOrbitData();
            m_RTMachineNode.MachineRegimeChanged += OnMachineRegimeChanged;
            UpdateMachineRegime(m_RTMachineNode.MachineRegime);
            m_RTMachineNode.MachineStateChanged += OnMachineStateChanged;
            UpdateMachineState(m_RTMachineNode.MachineState);
            // Poll failures go to OnPollParamsEDErrorOccured, which can disconnect this machine
            // and report the error.
            m_RTMachineNode.PollParamsEDErrorOccured += OnPollParamsEDErrorOccured;
            // The indicator stays enabled only between begin and end of work with a machine;
            // EndWorkWithMachine disables it again.
            m_indMachineState.Enabled = true;
            // Queries the database for stored trends of this machine and sets m_CanSaveTrends. A
            // VDException from it is not caught here and leaves this handler.
            UpdateCanSaveTrends();
        }

        /// <summary>
        /// Disconect(false) prompts only when the machine is in a connected state. With no machine,
        /// or an Offline one, it returns true without asking, so ending work always goes ahead in
        /// that case.
        /// </summary>
        private void OnEndWorkWithMachine(Object sender, StructPageRtMain.RTStructPageCancelEventArgs e)
        {
            // The user may decline the disconnect prompt; cancelling keeps the current machine
            // selected and its subscriptions intact.
            if (!Disconect(false))
            {
                e.Cancel = true;
            }
            else
            {
                // Reached only after a confirmed disconnect or one that was not needed.
                EndWorkWithMachine();
            }
        }

        /// <summary>
        /// Must mirror OnBeginWorkWithMachine: unsubscribes the same three events before the node
        /// reference is dropped, so a stale node cannot call back into this window. Safe to call
        /// with no machine.
        /// </summary>
        private void EndWorkWithMachine()
        {
            if (m_RTMachineNode == null)
            {
                return;
            }
            m_RTMachineNode.MachineRegimeChanged -= OnMachineRegimeChanged;
            m_RTMachineNode.MachineStateChanged -= OnMachineStateChanged;
            m_RTMachineNode.PollParamsEDErrorOccured -= OnPollParamsEDErrorOccured;
            m_indMachineState.Enabled = false;
            // Orbit data is saved before the reference is cleared, pairing with LoadOrbitData at
            // begin.
            m_RTMachineNode.SaveOrbitData();
            m_RTMachineNode = null;
            m_RTOnlineDeviceNode = null;
            // Both cached flags are reset, so the write-trend and update commands stay disabled
            // until work with a new machine begins and a selection re-evaluates them.
            m_CanSaveTrends = false;
            m_CanUpdateData = false;
        }

        /// <summary>
        /// The machine node itself is not reassigned here; m_RTMachineNode keeps whatever
        /// OnBeginWorkWithMachine or an earlier selection stored.
        /// </summary>
        private void OnAfterSelectMachine(Object sender, StructPageRtMain.RTStructPageEventArgs e)
        {
            m_RTOnlineDeviceNode = null;
            // IsDataUpdatable reads the page's current selection, not e.Node, and refreshes
            // m_SeanceSupported as it goes.
            m_CanUpdateData = IsDataUpdatable();
            m_SelectedNode = e.Node;
        }

        private void OnAfterSelectDevice(Object sender, StructPageRtMain.RTStructPageEventArgs e)
        {
            // The as-cast leaves the field null for a node of another type, which ShowConfig and
            // OnUpdateSelectDataSource treat the same as no device selected.
            m_RTOnlineDeviceNode = e.Node as RTOnlineDeviceNode;
            // The machine is re-read from the page's CurrentMachine rather than taken from the
            // event.
            m_RTMachineNode = m_MainStructPage.CurrentMachine;
            // Selecting a device or an element never enables the update command; only machine and
            // point selections re-evaluate it.
            m_CanUpdateData = false;
            m_SelectedNode = e.Node;
        }

        private void OnAfterSelectPoint(Object sender, StructPageRtMain.RTStructPageEventArgs e)
        {
            // The machine is set before the flag is recomputed, because IsDataUpdatable reads
            // m_RTMachineNode's regime state on the seance path.
            m_RTMachineNode = m_MainStructPage.CurrentMachine;
            m_RTOnlineDeviceNode = null;
            m_CanUpdateData = IsDataUpdatable();
            m_SelectedNode = e.Node;
        }

        /// <summary>
        /// Behaves like device selection for the update flag, but also clears the device, so
        /// ShowConfig falls back to the current point's device or the machine's first online
        /// device.
        /// </summary>
        private void AfterSelectElement(Object sender, StructPageRtMain.RTStructPageEventArgs e)
        {
            m_RTMachineNode = m_MainStructPage.CurrentMachine;
            m_RTOnlineDeviceNode = null;
            m_CanUpdateData = false;
            m_SelectedNode = e.Node;
        }
        #endregion

        #region Command Handlers

        /// <summary>
        /// Connect reports its own VDExceptions. The update flag is recomputed either way, so the
        /// update command matches whatever state the machine ended in.
        /// </summary>
        private void OnMachineConnect(Command cmd)
        {
            Connect();

            m_CanUpdateData = IsDataUpdatable();
        }

        private void OnUpdateCmdMachineConnect(Command cmd)
        {
            // Connect requires an offline machine, permission from the structure page, at least
            // one online device, and at least one device whose connection configuration is valid.
            Boolean enable = (m_RTMachineNode != null) &&
                             (m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Offline) &&
                             (m_MainStructPage.AllowConnect) &&
                             (m_RTMachineNode.OnlineDeviceCount != 0);
            if (enable)
            {
                // Becomes true at the first device whose ConnectionConfigurationIsOK holds, and
                // the loop stops there. The machine node itself is enumerated as Guid-to-device
                // pairs.
                Boolean only1DBDeviceIsOk = false;

                foreach (KeyValuePair<Guid, RTOnlineDeviceNode> OnlineDevice in m_RTMachineNode)
                {
                    if (OnlineDevice.Value.ConnectionConfigurationIsOK)
                    {
                        only1DBDeviceIsOk = true;
                        break;
                    }

                }

                enable = only1DBDeviceIsOk;

            }

            // Example: an Offline machine with two devices, neither of them correctly configured,
            // passes the first group of tests but ends disabled.
            cmd.Enabled = enable;

            // The first hint is used when no machine is selected or it has devices; the second
            // only when the selected machine has no online devices.
            if ((m_RTMachineNode == null) || (m_RTMachineNode.OnlineDeviceCount != 0))
            {
                m_tsbConnect.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeConnectHint1");
            }
            else
            {
                m_tsbConnect.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeConnectHint2");
            }

        }

        /// <summary>
        /// A disconnect from the toolbar skips the confirmation dialog, and its return value is not
        /// used.
        /// </summary>
        private void OnMachineDisconnect(Command cmd)
        {
            Disconect(true);
        }

        private void OnUpdateCmdMachineDisconnect(Command cmd)
        {
            // Enabled in every connection state other than Offline, including StartWork and
            // Working.
            cmd.Enabled = (m_RTMachineNode != null) && (m_RTMachineNode.ConnectionState != RTMachineConnectionStates.Offline);
        }

        private void OnSeanceStart(Command cmd)
        {
            StartSeance();
        }

        private void OnUpdateCmdSeanceStart(Command cmd)
        {
            // Needs Online, a Stopped regime and the node's own ExecutingSeanceSupported. Unlike
            // the stop, list, load and delete commands, it does not read m_SeanceSupported.
            cmd.Enabled = (m_RTMachineNode != null) &&
                          (m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Online) &&
                          (m_RTMachineNode.RTRegimeState == RTMachineRegimeStates.Stopped) &&
                          (m_RTMachineNode.ExecutingSeanceSupported);
        }

        private void OnSeanceStop(Command cmd)
        {
            StopSeance();
        }

        private void OnUpdateCmdSeanceStop(Command cmd)
        {
            // Relies on the cached m_SeanceSupported, so after Disconect resets the cache the
            // command stays disabled until IsDataUpdatable runs again.
            cmd.Enabled = (m_RTMachineNode != null) &&
                          (m_SeanceSupported ? (RTMachineRegimeStates.Seance.Equals(m_RTMachineNode.RTRegimeState)) : false);
        }

        private void OnMachineSeanceList(Command cmd)
        {
            ShowSeanceList();
        }

        private void OnUpdateCmdMachineSeanceList(Command cmd)
        {
            // Online only; the Working state does not enable the seance list.
            cmd.Enabled = (m_RTMachineNode != null) &&
                          (RTMachineConnectionStates.Online.Equals(m_RTMachineNode.ConnectionState)) &&
                          m_SeanceSupported;
        }

        private void OnSyncTime(Command cmd)
        {
            SyncTime();
        }

        private void OnUpdateCmdSyncTime(Command cmd)
        {
            // Online or Working enables time synchronisation; StartWork and Offline do not.
            cmd.Enabled = (((m_RTMachineNode != null) &&
                            (m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Online || m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Working)));
            // With no extra item and visibilityForSeances false, the command is hidden on the
            // seances page and shown on every other page.
            SetVisibilityForDataPage<DPRtSeances>(cmd, null, false);
        }

        private void OnWriteInspection(Command cmd)
        {
            WriteInspection();
        }

        private void OnUpdateCmdWriteInspection(Command cmd)
        {
            Boolean curEnabled = false;
            Boolean haveWriteAccessRight = false;

            if (MainForm.TheForm.UserRights != null)
                haveWriteAccessRight = MainForm.TheForm.UserRights.Contains("W");

            // Enabled only for an online machine with linked channels and a user whose rights
            // string contains "W".
            curEnabled = (m_RTMachineNode == null
                || m_RTMachineNode.ConnectionState != RTMachineConnectionStates.Online || !m_RTMachineNode.HasLinkedChannels
                ? false : haveWriteAccessRight);

            // Seance-capable devices additionally need a running seance that the node can execute.
            if (m_SeanceSupported)
            {
                // Example: a seance-capable machine that is Online, has linked channels and a user
                // with write rights, but is in the Stopped regime, ends disabled.
                if (curEnabled)
                {
                    curEnabled = (RTMachineRegimeStates.Seance.Equals(m_RTMachineNode.RTRegimeState)) && (m_RTMachineNode.ExecutingSeanceSupported);
                }
            }

            cmd.Enabled = curEnabled;
            // The write separator follows the button's visibility; the current-data check runs
            // only when the seances page is not current.
            if (!SetVisibilityForDataPage<DPRtSeances>(cmd, m_tssWrite)) SetVisibilityForDataPage<DPRtCurrentData>(cmd, m_tssWrite);
        }

        /// <summary>
        /// Relies on the update handler, which never enables this command while m_RTMachineNode is
        /// null.
        /// </summary>
        private void OnSelectInspection(Command cmd)
        {
            m_RTMachineNode.SaveSelectedInspections();
        }

        private void OnUpdateCmdSelectInspection(Command cmd)
        {
            Boolean haveWriteAccessRight = false;

            if (MainForm.TheForm.UserRights != null)
                haveWriteAccessRight = MainForm.TheForm.UserRights.Contains("W");

            // First enable rule: there are unsaved inspections and the user has write rights. When
            // that holds, the PPM scan below is skipped.
            cmd.Enabled = (m_RTMachineNode == null || !m_RTMachineNode.ContainsNotSavedInspections() ? false : haveWriteAccessRight);

            // With no machine or no point map, the command keeps the result of the first rule and
            // its visibility is left unchanged.
            if (m_RTMachineNode == null || m_RTMachineNode.MachinePoints == null) return;

            // The first rule already enabled the command, so only visibility is set and the scan
            // is skipped.
            if (cmd.Enabled.Equals(true))
            {
                if (!SetVisibilityForDataPage<DPRtSeances>(cmd)) SetVisibilityForDataPage<DPRtCurrentData>(cmd);
                return;
            }

            Boolean curEnabled = false;

            // Otherwise, scan PPM points for a checked stored orbit whose date does not match any
            // saved inspection date; one such orbit enables the command.
            foreach (RTPointNode point in m_RTMachineNode.MachinePoints.Values)
            {
                // Only points whose device belongs to the PPM device group are scanned.
                if ((point.Device != null) && (point.Device.DeviceNode.DeviceGroup.Equals(DeviceGroups.PPM)))
                {
                    // A point whose device holds no stored orbits ends the whole handler, with the
                    // command still disabled and its visibility unchanged.
                    if ((point.Device.OrbitsFromDeviceStorage == null) || (point.Device.OrbitsFromDeviceStorage.Datas.Count < 0)) return;

                    // Saved inspection dates are fetched for each PPM point as Guid-keyed lists of
                    // dates.
                    Dictionary<Guid, List<DateTime>> savedInspections = m_RTMachineNode.GetSavedInspections();

                    foreach (DateTime orbitDate in point.Device.OrbitsFromDeviceStorage.Datas.Keys)
                    {
                        // An orbit date counts only if it has a check entry and that entry is
                        // true.
                        if (point.Device.OrbitsFromDeviceStorage.DataChecks.ContainsKey(orbitDate) && point.Device.OrbitsFromDeviceStorage.DataChecks[orbitDate])
                        {
                            OrbitDO orbit = point.Device.OrbitsFromDeviceStorage.Datas[orbitDate];
                            if (orbit != null)
                            {
                                // When nothing has been saved yet, any checked orbit is enough.
                                if (savedInspections.Keys.Count == 0)
                                {
                                    curEnabled = true;
                                    break;
                                }

                                // Example: saved dates {A: [d1, d2]} with orbit date d2 sets the
                                // flag true at d1 and then false at d2, so this orbit does not
                                // qualify. Orbit date d3 leaves it true.
                                foreach (Guid deviceId in savedInspections.Keys)
                                {
                                    foreach (DateTime savedDate in savedInspections[deviceId])
                                    {
                                        // The result is decided by the last saved date compared. A
                                        // match stops only the inner loop over that key's dates,
                                        // so a later key can set the flag back to true.
                                        if (!orbitDate.Equals(savedDate))
                                        {
                                            curEnabled = true;
                                        }
                                        else
                                        {
                                            curEnabled = false;
                                            break;
                                        }

                                    }
                                }
                            }

                            // Stops scanning this point's orbits once one qualifies; the outer
                            // loop goes on to the remaining points.
                            if (curEnabled) break;
                        }
                    }
                }
            }

            // Result of the scan. Visibility follows the same seances and current-data rule as in
            // the first branch.
            cmd.Enabled = curEnabled;

            if (!SetVisibilityForDataPage<DPRtSeances>(cmd)) SetVisibilityForDataPage<DPRtCurrentData>(cmd);
        }

        private void OnWriteTrend(Command cmd)
        {
            // Declared outside the try, so the finally block can dispose it.
            RealTimeDataController realTimeController = null;
            try
            {
                // The full MinValue..MaxValue range asks for every stored trend of the machine.
                DateTime fromTime = DateTime.MinValue;
                DateTime toTime = DateTime.MaxValue;
                // Requires a current machine node. The command is enabled from m_CanSaveTrends,
                // which is cleared whenever the node is dropped.
                Guid machineId = m_RTMachineNode.MachineNode.Identifier;

                realTimeController = new RealTimeDataController(MainForm.CurConnectController);
                // Full-trend availability only decides whether the user is asked; after a Yes,
                // saving proceeds with the same controller.
                Boolean existsFullTrends = realTimeController.GetExistsFullTrendsForMachine(machineId);

                // Without full trends the user must confirm saving partial data; any answer other
                // than Yes aborts.
                if (!existsFullTrends)
                {
                    if (MessageBox.Show(this,
                                       ResourceLoaderStr.GetString("dlgNotExistsFullTrendsForMachineText"),
                                       ResourceLoaderStr.GetString("dlgNotExistsFullTrendsForMachineCaption"),
                                       MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                // The machine id is passed twice, as both source and target identifiers.
                realTimeController.SaveTrendToFile(machineId, machineId, fromTime, toTime);
                MessageBox.Show(this,
                               ResourceLoaderStr.GetString("dlgSaveTrendsCacheDataToFilesMessage"),
                               ResourceLoaderStr.GetString("dlgSaveTrendsCacheDataToFilesCaption"),
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Information);

            }
            catch (VDException respEx)
            {
                // VDExceptions are reported through the main form. Any other exception type leaves
                // this handler after the finally block has run.
                MainForm.TreatVDException(respEx);
            }
            finally
            {
                // The controller is disposed on every path, including the early return and the
                // exception path.
                if (realTimeController != null) realTimeController.Dispose();
            }
        }

        private void OnUpdateCmdWriteTrend(Command cmd)
        {
            // Enabled from the cached database check alone; the machine's connection state is not
            // consulted.
            cmd.Enabled = m_CanSaveTrends;
            if (!SetVisibilityForDataPage<DPRtSeances>(cmd)) SetVisibilityForDataPage<DPRtCurrentData>(cmd);
        }

        private static void OnWriteStopWay(Command cmd)
        {
        }

        private void OnUpdateCmdWriteStopWay(Command cmd)
        {
            cmd.Enabled = false;
            if (!SetVisibilityForDataPage<DPRtSeances>(cmd)) SetVisibilityForDataPage<DPRtCurrentData>(cmd);
        }

        private void OnShowConfig(Command cmd)
        {
            ShowConfig();
        }

        private void OnUpdateCmdShowConfig(Command cmd)
        {
            // Skipped when nothing is bound, since this command has no toolbar button of its own;
            // controls are attached later through AddControlToCommand.
            if (cmd.CommandInstances.Count.Equals(0)) return;
            // Same enabling rule as SyncTime: Online or Working.
            cmd.Enabled = (m_RTMachineNode != null) && (((m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Online) || (m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Working)));
            // Hidden on the seances page together with the config/time separator, and shown on
            // every other page.
            SetVisibilityForDataPage<DPRtSeances>(cmd, m_tssConfigTime, false);
        }

        private void OnSelectDataSource(Command cmd)
        {

        }

        private void OnUpdateSelectDataSource(Command cmd)
        {
            // Enabled for a machine while no device node is selected.
            cmd.Enabled = (m_RTMachineNode != null) && (m_RTOnlineDeviceNode == null);
        }

        private void OnUpdateData(Command cmd)
        {
            UpdateData();
        }

        private void OnUpdateCmdUpdateData(Command cmd)
        {
            if (m_SeanceSupported)
            {
                // Throttles to QUERY_PERIOD (500 ms). For example, polls at 0.3 s and 0.6 s after
                // the last stamp update it only at 0.6 s, and only when a point or machine is
                // selected.
                TimeSpan caunterQuery = DateTime.Now - m_LastQueryTime;

                if (caunterQuery.TotalMilliseconds > QUERY_PERIOD)
                {
                    // Three selection types allow a restamp: RTPointNode, the page's
                    // RTPointTreeNode and RTMachineNode. Device and element selections never
                    // restamp.
                    if ((m_SelectedNode is RTPointNode) || (m_SelectedNode is StructPageRtMain.RTPointTreeNode) || (m_SelectedNode is RTMachineNode))
                    {
                        m_LastQueryTime = DateTime.Now;
                    }
                }
            }

            if (m_RTMachineNode == null) {
                // With no machine node, only the cached flags decide; seance support is required.
                cmd.Enabled = m_SeanceSupported && m_CanUpdateData && m_MainStructPage.CanBeUpdatedByShaftCLDataPage();
            }
            else {
                // Seance-capable machines need an executable seance; others need the machine to be
                // Online.
                cmd.Enabled = (m_SeanceSupported ? m_RTMachineNode.ExecutingSeanceSupported : RTMachineConnectionStates.Online.Equals(m_RTMachineNode.ConnectionState)) &&
                            m_CanUpdateData && m_MainStructPage.CanBeUpdatedByShaftCLDataPage();
            }

            // The tooltip is refreshed on every update pass, because it depends on the shaft page
            // state, which can change without any command running.
            SetUpdateTooltip();

            // Shown only on the current-data page, together with its separator.
            SetVisibilityForDataPage<DPRtCurrentData>(cmd, m_tssUpdateRefresh);
        }

        /// <summary>
        /// On the shaft current-data page the hint follows the shaft state: NotConnected, or any
        /// other state whose page can be updated, gets the shaft hint; NotConfiguredPoint gets its
        /// own hint; any other state that cannot be updated gets the no-reference-graph hint. On
        /// every other page the page's own tooltip wins when it is not empty.
        /// </summary>
        private void SetUpdateTooltip()
        {
            if (m_MainStructPage.IsShaftCLCurrentDataPage())
            {
                if (m_MainStructPage.GetShowShaftCLState() == StructPageRtMain.ShowShaftCLState.NotConnected)
                {
                    m_tsbUpdateData.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeUpdateDataHintForShaftCL");
                }
                else if (m_MainStructPage.GetShowShaftCLState() == StructPageRtMain.ShowShaftCLState.NotConfiguredPoint)
                {
                    m_tsbUpdateData.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeUpdateHintNotConfiguredPoint");
                }
                else
                {
                    if (m_MainStructPage.CanBeUpdatedByShaftCLDataPage())
                    {
                        m_tsbUpdateData.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeUpdateDataHintForShaftCL");
                    }
                    else
                    {
                        m_tsbUpdateData.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeUpdateDataHintNoShowRefGraphForShaftCL");
                    }
                }
            }
            else
            {
                // An empty page tooltip falls back to the resource hint. A null tooltip does not
                // equal String.Empty, so it is assigned as it is.
                if (m_MainStructPage.ToolStripButtonTooltip == String.Empty)
                {
                    m_tsbUpdateData.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeUpdateDataHint");
                }
                else
                {
                    m_tsbUpdateData.ToolTipText = m_MainStructPage.ToolStripButtonTooltip;
                }
            }
        }

        private void OnAutoRefresh(Command cmd)
        {
            // Toggles: the checked state is inverted only after the page has switched refresh on
            // or off.
            if (cmd.Checked)
            {
                m_MainStructPage.AutoRefreshOff();
                cmd.Checked = false;
            }
            else
            {
                m_MainStructPage.AutoRefreshOn();
                cmd.Checked = true;
            }
        }

        private void OnUpdateCmdAutoRefresh(Command cmd)
        {
            var state = m_MainStructPage.GetShowShaftCLState();
            // Only the Ok state enables auto-refresh; every other shaft state disables it.
            cmd.Enabled = (state == StructPageRtMain.ShowShaftCLState.Ok);

            // Auto-refresh is unchecked automatically when the connection drops, so it does not
            // stay on while disconnected.
            if (state == StructPageRtMain.ShowShaftCLState.NotConnected && cmd.Checked)
            {
                cmd.Checked = false;
            }

            // The tooltip follows the same state through SetAutoRefreshTooltip.
            SetAutoRefreshTooltip(state);

            if (!SetVisibilityForDataPage<DPRtSeances>(cmd)) SetVisibilityForDataPage<DPRtCurrentData>(cmd);
        }

        private void OnLoadSeance(Command cmd)
        {
            LoadSelectedSeance();
        }

        private void OnUpdateCmdLoadSeance(Command cmd)
        {
            cmd.Enabled = (m_RTMachineNode != null) &&
                          (m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Online) &&
                          ((m_RTMachineNode.RTRegimeState == RTMachineRegimeStates.Stopped) ||
                           (m_RTMachineNode.RTRegimeState == RTMachineRegimeStates.Seance)) && (m_SeanceSupported);

            // The seance selection is inspected only while the seances page is current. On other
            // pages the connection, regime and seance-support rules alone decide, and the command
            // is hidden there anyway.
            if (m_MainStructPage.IsCurrentDataPage<DPRtSeances>())
            {
                // The selected tab's Tag is cast; if it is not a seances page the command is
                // disabled.
                DPRtSeances seancesPage = tabPropPages.SelectedTab.Tag as DPRtSeances;
                if (seancesPage == null)
                {
                    cmd.Enabled = false;
                }

                // Skipped when the command is already disabled, so GetSelectedSeance is never
                // called on a null page.
                if (cmd.Enabled)
                {
                    SeanceDescriptionDO seance = seancesPage.GetSelectedSeance();
                    if (seance == null)
                    {
                        cmd.Enabled = false;
                    }
                    else
                    {
                        // A selected seance can be loaded only when its device seance id matches.
                        cmd.Enabled = seance.Device_SeanceID_IsMatched;
                    }
                }
            }

            // Load and delete are shown only while the seances page is current, the opposite of
            // the other write commands.
            SetVisibilityForDataPage<DPRtSeances>(cmd, null, true);
        }

        private void OnDeleteSeance(Command cmd)
        {
            DeleteSelectedSeance();
        }

        private void OnUpdateCmdDeleteSeance(Command cmd)
        {
            cmd.Enabled = (m_RTMachineNode != null) &&
                          (m_RTMachineNode.ConnectionState == RTMachineConnectionStates.Online) &&
                          (m_RTMachineNode.RTRegimeState == RTMachineRegimeStates.Stopped) && (m_SeanceSupported);

            // Deletion additionally requires a selection on the seances page and a Stopped regime;
            // loading also allows the Seance regime.
            if (m_MainStructPage.IsCurrentDataPage<DPRtSeances>())
            {
                DPRtSeances seancesPage = tabPropPages.SelectedTab.Tag as DPRtSeances;

                if (seancesPage == null)
                {
                    cmd.Enabled = false;
                }

                if (cmd.Enabled)
                {
                    // Any selected seance qualifies; unlike loading, the device seance id match is
                    // not checked.
                    cmd.Enabled = (seancesPage.GetSelectedSeance() != null);
                }
            }

            SetVisibilityForDataPage<DPRtSeances>(cmd, null, true);
        }

        #endregion

        #region Command logic

        /// <summary>
        /// Ok and NotConnected share the plain hint. A state not listed here leaves the previous
        /// tooltip in place.
        /// </summary>
        private void SetAutoRefreshTooltip(StructPageRtMain.ShowShaftCLState state)
        {
            switch (state)
            {
                case StructPageRtMain.ShowShaftCLState.Ok:
                    m_tsbAutoRefresh.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHint");
                    break;
                case StructPageRtMain.ShowShaftCLState.NotConfiguredPoint:
                    m_tsbAutoRefresh.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHintNotConfiguredPoint");
                    break;
                case StructPageRtMain.ShowShaftCLState.NotConnected:
                    m_tsbAutoRefresh.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHint");
                    break;
                case StructPageRtMain.ShowShaftCLState.NotCurrentTab:
                    m_tsbAutoRefresh.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHintNotCurrentTab");
                    break;
                case StructPageRtMain.ShowShaftCLState.NotSupported:
                    m_tsbAutoRefresh.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHintNotSupported");
                    break;
                case StructPageRtMain.ShowShaftCLState.NotValidShaftCLData:
                    m_tsbAutoRefresh.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHintNotValidShaftCLData");
                    break;
            }
        }

        /// <summary>
        /// Does nothing unless a machine is Offline. The refresh steps run only after the node's
        /// Connect returns, so a VDException skips them and leaves m_ConnectionLost as it was.
        /// </summary>
        private void Connect()
        {
            try
            {
                if (m_RTMachineNode == null)
                {
                    return;
                }

                RTMachineConnectionStates connectionState = m_RTMachineNode.ConnectionState;
                if (connectionState != RTMachineConnectionStates.Offline)
                {
                    return;
                }

                m_RTMachineNode.Connect();
                // Clears the poll-error latch, so a later lost connection is reported again.
                m_ConnectionLost = false;
                m_MainStructPage.UpdateNodesStates();
                SetTooltipsForButtons();
                MainForm.UpdateEventLogIcon();
                // Data pages are refreshed last, after node states, tooltips and the event log
                // icon.
                m_MainStructPage.UpdateDataPagesAfterConnect();
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        /// <summary>
        /// Returns false only when the user declines the prompt; any other outcome returns true,
        /// even when a VDException was reported.
        /// </summary>
        private Boolean Disconect(Boolean dontAsk)
        {
            try
            {
                if (m_RTMachineNode == null)
                {
                    // No machine means there is nothing to disconnect; m_SeanceSupported is left
                    // as it is on this path.
                    return true;
                }

                RTMachineConnectionStates connectionState = m_RTMachineNode.ConnectionState;

                // Offline and other states skip the teardown, but seance support is still reset
                // below.
                switch (connectionState)
                {
                    case RTMachineConnectionStates.Online:
                    case RTMachineConnectionStates.StartWork:
                    case RTMachineConnectionStates.Working:
                        {
                            if (!dontAsk)
                            {
                                // Any answer other than No, such as Cancel, continues with the
                                // disconnect.
                                DialogResult result = VdeDisconnectBox.Show(this, ResourceLoaderStr.GetString("VdeDisconnectBoxTitle"));
                                if (result.Equals(DialogResult.No)) return false;
                            }
                            // Data pages are told before the node disconnects, and auto-refresh is
                            // switched off during a seance, so pages do not poll a closing
                            // connection.
                            m_MainStructPage.UpdateDataPagesBeforeDisconnect();
                            if (RTMachineRegimeStates.Seance.Equals(m_RTMachineNode.RTRegimeState))
                            {
                                m_MainStructPage.AutoRefreshOff();
                            }
                            m_RTMachineNode.Disconnect();
                            m_MainStructPage.UpdateNodesStates();
                            SetTooltipsForButtons();
                            MainForm.UpdateEventLogIcon();
                            m_MainStructPage.UpdateDataPagesAfterDisconnect();
                            // The cached update flag is cleared so the update command disables on
                            // its next update pass.
                            m_CanUpdateData = false;
                        }
                        break;
                }

                // Cleared on every call; the next IsDataUpdatable re-evaluates it from the device
                // capabilities.
                m_SeanceSupported = false;
            }
            catch (VDException vdEx)
            {
                // If the exception came before the reset line, m_SeanceSupported keeps its
                // previous value.
                MainForm.TreatVDException(vdEx);
            }

            return true;
        }

        /// <summary>
        /// Data pages are refreshed only after the node has started the seance without a
        /// VDException.
        /// </summary>
        private void StartSeance()
        {
            try
            {
                if (m_RTMachineNode == null)
                {
                    return;
                }

                m_RTMachineNode.StartSeance();
                m_MainStructPage.UpdateDataPagesAfterStartSeance();
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        private void StopSeance()
        {
            try
            {
                if (m_RTMachineNode == null)
                {
                    return;
                }

                String caption = ResourceLoaderStr.GetString("AskStopObjectCaption");
                String text = ResourceLoaderStr.GetString("AskStopObjectMessageFmt");
                // The format gets an empty argument so the text is phrased without a name.
                text = String.Format(text, "");
                // Button2 makes No the default, so pressing Enter does not stop the seance.
                if (MessageBox.Show(this,
                                    text,
                                    caption,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return;
                }

                m_RTMachineNode.StopSeance();
                m_MainStructPage.UpdateDataPagesAfterStopSeance();
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        private void ShowSeanceList()
        {
            String caption = ResourceLoaderStr.GetString("txtGetSeanceListTitle");
            try
            {
                // Filled by the node and read only after a true return.
                SeanceDescriptionDO[] seanceList;
                // A false return from GetSeanceList shows nothing; a true return with a null list
                // shows the failure message, and an empty list shows an information box.
                if (m_RTMachineNode != null && m_RTMachineNode.GetSeanceList(out seanceList))
                {
                    if (seanceList != null)
                    {
                        if (seanceList.Length > 0)
                        {
                            // Modal dialog owned by this window; it receives the node and the
                            // fetched list.
                            RtSeanceControlForm FormControl = new RtSeanceControlForm(m_RTMachineNode, seanceList);
                            FormControl.ShowDialog(this);
                        }
                        else
                        {
                            MessageBox.Show(ResourceLoaderStr.GetString("txtSeanceListEmpty"), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        VdeMessageBox.Show(this, ResourceLoaderStr.GetString("txtGetSeanceListFail"), caption, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        private void DeleteSelectedSeance()
        {
            // No selected tab, or a tab without a Tag, ends the method without any message.
            if (tabPropPages.SelectedTab == null || tabPropPages.SelectedTab.Tag == null) return;

            DPRtSeances seancesPage = tabPropPages.SelectedTab.Tag as DPRtSeances;
            if (seancesPage != null)
            {
                SeanceDescriptionDO seanceDesc = seancesPage.GetSelectedSeance();
                if (seanceDesc == null)
                {
                    return;
                }

                String caption = ResourceLoaderStr.GetString("AskDeleteSeanceObjectCaption");
                String text = ResourceLoaderStr.GetString("AskDeleteSeanceObjectMessageFmt");
                // The confirmation names the seance by its start time.
                text = String.Format(text, seanceDesc.SeanceStartTime);
                if (MessageBox.Show(this,
                                    text,
                                    caption,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return;
                }

                // Set only when the node call succeeds but reports no removal from the database.
                Boolean hasFailes = false;
                try
                {
                    Boolean removeFromDb;

                    // A false return means nothing further is shown; success with removeFromDb
                    // false is reported as a failure after the try block.
                    if (m_RTMachineNode.DeleteSeance(seanceDesc.SeanceKey, out removeFromDb))
                    {
                        if (removeFromDb)
                        {
                            // The row is removed from the list only after the node reports that
                            // the seance was removed from the database.
                            seancesPage.RemoveSelectedSeanceFromList();

                            VdeMessageBox.Show(this,
                                                     ResourceLoaderStr.GetString(
                                                         "txtDeleteSeanceSuccess"),
                                                     ResourceLoaderStr.GetString(
                                                         "txtDeleteSeanceTitle"), MessageBoxIcon.Information);
                        }
                        else
                        {
                            hasFailes = true;
                        }
                    }
                }
                catch (VDException vdEx)
                {
                    MainForm.TreatVDException(vdEx);
                }

                // Shown after the try only for a reported non-removal; the VDException path shows
                // only the exception report.
                if (hasFailes)
                {
                    VdeMessageBox.Show(this,
                                             ResourceLoaderStr.GetString("txtDeleteSeanceFail"),
                                             ResourceLoaderStr.GetString("txtDeleteSeanceTitle"),
                                             MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Follows DeleteSelectedSeance without a confirmation step, with the page lookup placed
        /// inside the try so a VDException from it is reported.
        /// </summary>
        private void LoadSelectedSeance()
        {
            if (tabPropPages.SelectedTab == null || tabPropPages.SelectedTab.Tag == null) return;

            Boolean hasFailes = false;
            try
            {
                DPRtSeances seancesPage = tabPropPages.SelectedTab.Tag as DPRtSeances;
                if (seancesPage != null)
                {
                    SeanceDescriptionDO seanceDesc = seancesPage.GetSelectedSeance();
                    if (seanceDesc == null)
                    {
                        return;
                    }

                    Boolean loaded;
                    String seanceKey = seanceDesc.SeanceKey;
                    // Same pattern as delete: a false return shows nothing, true but not loaded
                    // shows the failure box.
                    if (m_RTMachineNode.LoadSeanceData(seanceKey, out loaded))
                    {
                        if (loaded)
                        {
                            VdeMessageBox.Show(this,
                                                     ResourceLoaderStr.GetString(
                                                         "txtLoadSeanceSuccess"),
                                                     ResourceLoaderStr.GetString(
                                                         "txtLoadSeanceTitle"), MessageBoxIcon.Information);
                        }
                        else
                        {
                            hasFailes = true;
                        }
                    }
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }

            if (hasFailes)
            {
                VdeMessageBox.Show(this,
                                         ResourceLoaderStr.GetString("txtLoadSeanceFail"),
                                         ResourceLoaderStr.GetString("txtLoadSeanceTitle"),
                                         MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Called after connect and disconnect. A non-empty page tooltip overrides all five write
        /// and update hints at once; otherwise each gets its own resource hint. The connect,
        /// disconnect, load and delete hints are not touched.
        /// </summary>
        private void SetTooltipsForButtons()
        {
            if (m_MainStructPage.ToolStripButtonTooltip == String.Empty)
            {
                m_tsbWriteInspection.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeWriteInspectionHint");
                m_tsbWriteTrend.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeWriteTrendHint");
                m_tsbWriteStopWay.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeWriteStopWayHint");
                m_tsbUpdateData.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeUpdateDataHint");
                m_tsbAutoRefresh.ToolTipText = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHint");
            }
            else
            {
                m_tsbWriteInspection.ToolTipText = m_MainStructPage.ToolStripButtonTooltip;
                m_tsbWriteTrend.ToolTipText = m_MainStructPage.ToolStripButtonTooltip;
                m_tsbWriteStopWay.ToolTipText = m_MainStructPage.ToolStripButtonTooltip;
                m_tsbUpdateData.ToolTipText = m_MainStructPage.ToolStripButtonTooltip;
                m_tsbAutoRefresh.ToolTipText = m_MainStructPage.ToolStripButtonTooltip;
            }
        }

        private void ShowConfig()
        {
            try
            {
                if (m_RTMachineNode != null)
                {
                    Guid deviceId = Guid.Empty;

                    // Device to show: the selected device, otherwise the current point's device,
                    // otherwise the machine's first online device. If none exists the id stays
                    // empty.
                    if (m_RTOnlineDeviceNode != null)
                    {
                        deviceId = m_RTOnlineDeviceNode.DeviceNode.DeviceProperties.Identifier;
                    }
                    else if (m_MainStructPage.CurrentPoint != null && m_MainStructPage.CurrentPoint.Device != null)
                    {
                        deviceId = m_MainStructPage.CurrentPoint.Device.DeviceNode.DeviceProperties.Identifier;
                    }
                    else
                    {
                        foreach (KeyValuePair<Guid, OnlineDeviceNode> elemPair in m_RTMachineNode.MachineNode.OnlineDevices)
                        {
                            deviceId = elemPair.Value.DeviceProperties.Identifier;
                            break;
                        }
                    }

                    RtConfigComparisonForm configComparFrm = new RtConfigComparisonForm(RefTable,
                                                                                   m_RTMachineNode, deviceId);
                    // Modal, owned by this window; a VDException thrown while constructing or
                    // showing the form is reported.
                    configComparFrm.ShowDialog(this);
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        private void SyncTime()
        {
            try
            {
                if (m_RTMachineNode != null)
                {
                    // Only Online and Working synchronise; other states fall through without any
                    // message.
                    switch (m_RTMachineNode.ConnectionState)
                    {
                        case RTMachineConnectionStates.Online:
                        case RTMachineConnectionStates.Working:
                            // Keyed by device Guid, holding the server exception for each device
                            // that reported one.
                            SortedDictionary<Guid, VDSrvException> syncInfo;
                            // A false return shows nothing; true shows a summary built from the
                            // per-device error map.
                            if (m_RTMachineNode.SyncTime(out syncInfo))
                            {
                                MessageBoxIcon icon;
                                VdeMessageBox.Show(this,
                                                         ComposeSyncTimeMessage(syncInfo, out icon),
                                                         ResourceLoaderStr.GetString("txtSyncTimeTitle"),
                                                         icon);
                            }
                            break;
                    }
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        /// <summary>
        /// The icon starts as Warning and switches to Information only on full success.
        /// </summary>
        private String ComposeSyncTimeMessage(SortedDictionary<Guid, VDSrvException> syncInfo, out MessageBoxIcon icon)
        {
            icon = MessageBoxIcon.Warning;
            String str;
            // An empty or null error map means every device synchronized.
            if (syncInfo == null || syncInfo.Count == 0)
            {
                icon = MessageBoxIcon.Information;
                str = ResourceLoaderStr.GetString("txtSyncTimeSuccess");
            }
            else
            {
                str = ResourceLoaderStr.GetString("txtSyncTimeFail");
                String fmtAddrLoc = ResourceLoaderStr.GetString("txtSyncTimeFailDeviceAdress");
                // Only devices of this machine with an entry in the map are listed, each on its
                // own line as name (address label, address) - error.
                foreach (KeyValuePair<Guid, RTOnlineDeviceNode> pair in m_RTMachineNode)
                {
                    VDSrvException vdEx;
                    if (syncInfo.TryGetValue(pair.Key, out vdEx))
                    {
                        OnlineDevice device = pair.Value.DeviceNode.DeviceProperties;
                        // Lines follow the machine node's enumeration order, not the sorted key
                        // order of the map.
                        str += String.Format("\n{0} ({1} {2}) - {3}",
                                             device.Name,
                                             fmtAddrLoc,
                                             device.Address,
                                             vdEx.Message);
                    }
                }
            }

            return str;
        }

        private void WriteInspection()
        {
            try
            {
                if (m_RTMachineNode != null)
                {
                    Boolean writingIsOk;

                    RTMachineConnectionStates connectionState = m_RTMachineNode.ConnectionState;

                    // Checked with && so GetInspection runs only when the machine is Online.
                    if ((connectionState == RTMachineConnectionStates.Online && m_RTMachineNode.GetInspection(out writingIsOk)))
                    {
                        // writingIsOk picks the success or the failure message; a false return
                        // from GetInspection shows neither.
                        if (writingIsOk)
                        {
                            VdeMessageBox.Show(this,
                                ResourceLoaderStr.GetString("dlgRealtimeInspectionResultSuccess"),
                                ResourceLoaderStr.GetString("dlgRealtimeInspectionResultTitle"),
                                MessageBoxIcon.Information);
                        }
                        else
                        {
                            VdeMessageBox.Show(this,
                                ResourceLoaderStr.GetString("dlgRealtimeInspectionResultFail"),
                                ResourceLoaderStr.GetString("dlgRealtimeInspectionResultTitle"),
                                MessageBoxIcon.Warning);
                        }
                    }
                }
                // Runs even when no inspection was taken, so the event log icon reflects any
                // entries logged meanwhile.
                MainForm.UpdateEventLogIcon();
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        /// <summary>
        /// Dispatches on the type of the selected properties tab's Tag: signals and orbits pages
        /// refresh the current point's orbit data; trend pages update either the current data
        /// source or the whole machine; the shaft page reloads its trend graph. A tab of any other
        /// type does nothing.
        /// </summary>
        private void UpdateData()
        {
            if (tabPropPages.SelectedTab == null || tabPropPages.SelectedTab.Tag == null) return;

            try
            {
                // Both orbit-related pages update through the current point's UpdateOrbitData.
                if (tabPropPages.SelectedTab.Tag is DPRtSignals)
                {
                    m_MainStructPage.CurrentPoint.UpdateOrbitData();
                }
                else if (tabPropPages.SelectedTab.Tag is DPRtOrbits)
                {
                    m_MainStructPage.CurrentPoint.UpdateOrbitData();
                }
                else if ((tabPropPages.SelectedTab.Tag is DPRtTrends | (tabPropPages.SelectedTab.Tag is DPRtMachineTrends)))
                {
                    // Trend updates need a machine that is Online or Working; otherwise only the
                    // event log icon is refreshed.
                    if (m_RTMachineNode != null)
                    {
                        RTMachineConnectionStates connectionState = m_RTMachineNode.ConnectionState;

                        if (connectionState == RTMachineConnectionStates.Online || connectionState == RTMachineConnectionStates.Working)
                        {
                            // Current data source selector item of the page; its Machine and
                            // Device drive the hidden-point check below.
                            DataSourceSelectorItem curDataSource = m_MainStructPage.CurrentDataSource;
                            // The per-source path needs a data source, a current point and more
                            // than one online device; otherwise the whole machine is updated.
                            if (curDataSource != null && m_MainStructPage.CurrentPoint != null && m_RTMachineNode.OnlineDeviceCount > 1)
                            {
                                Boolean foundHiddenItems = false;
                                foreach (RTPointNode point in curDataSource.Machine.MachinePoints.Values)
                                {
                                    // A point counts as hidden when it belongs to the same device
                                    // as the source but is not Updatable.
                                    if ((point.Device != null) && (!point.Updatable) && (point.Device.DeviceNode.Identifier.Equals(curDataSource.Device.DeviceNode.Identifier)))
                                    {
                                        foundHiddenItems = true;
                                        break;
                                    }
                                }
                                // Warns first if the source's device also feeds points that cannot
                                // be updated right now.
                                if (foundHiddenItems)
                                {
                                    DialogResult answerUpdateAll = VdeUpdateTrendsOnElementWarningBox.Show(this);
                                    // Any answer other than Yes cancels the whole update, skipping
                                    // the trend-save refresh and the event log icon as well.
                                    if (answerUpdateAll != DialogResult.Yes) return;
                                }
                                {
                                    // Device ids are de-duplicated through Contains, so several
                                    // points on one device count once.
                                    List<Guid> devices = new List<Guid>();
                                    var point = m_MainStructPage.CurrentPoint;
                                    {
                                        MachineModelElementNode parentElement = point.PointNode.ParentMachineElement;
                                        {
                                            // Collects the distinct devices behind the points of
                                            // the current point's parent element; more than one
                                            // device needs confirmation.
                                            foreach (var elemModPoint in parentElement.Points.PointNodes)
                                            {
                                                // Each element point is matched to a machine point
                                                // by identifier; the inner loop stops at the first
                                                // match.
                                                foreach (var machPoint in point.ParentMachine.MachinePoints.Values)
                                                {
                                                    if (machPoint.PointNode.Identifier.Equals(elemModPoint.Identifier))
                                                    {
                                                        if ((machPoint.Device != null) && (!devices.Contains(machPoint.Device.DeviceNode.Identifier)))
                                                            devices.Add(machPoint.Device.DeviceNode.Identifier);
                                                        break;
                                                    }
                                                }
                                            }
                                            // Example: an element with three points, two on device
                                            // A and one on device B, collects [A, B], so the user
                                            // is asked before updating.
                                            if (devices.Count > 1)
                                            {
                                                var answerUpdateAll = VdeUpdateMachineTrendsBox.Show(this);
                                                if (answerUpdateAll != DialogResult.Yes) return;
                                            }

                                            // Updates only through the selected data source, after
                                            // any confirmations have been accepted.
                                            curDataSource.UpdateData();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Example: a machine with two online devices asks once before
                                // updating; with one device it updates straight away.
                                if (m_RTMachineNode.OnlineDeviceCount > 1)
                                {
                                    DialogResult answerUpdateAll = VdeUpdateMachineTrendsBox.Show(this);
                                    if (answerUpdateAll != DialogResult.Yes) return;
                                }

                                // The machine-wide update receives the reference table of device
                                // types.
                                m_RTMachineNode.UpdateData(RefTable.DeviceTypes);
                            }
                            // Refreshed after each update, since new data may make trends
                            // saveable.
                            UpdateCanSaveTrends();
                        }
                    }

                    MainForm.UpdateEventLogIcon();
                }
                else if (tabPropPages.SelectedTab.Tag is DPRtShaftCL)
                {
                    // The shaft page reloads its graph without the connection check that the trend
                    // pages apply.
                    m_MainStructPage.LoadCurrentTrendsGraph(RefTable.DeviceTypes);
                }
            }
            catch (VDException vdEx)
            {
                MainForm.TreatVDException(vdEx);
            }
        }

        /// <summary>
        /// Toolbar items live as long as the window. InitializeToolStrip adds them,
        /// CreateInitializeModeCommands binds most of them to commands, and the update handlers
        /// enable and show them.
        /// </summary>
        private readonly ToolStripButton m_tsbConnect = new ToolStripButton();
        private readonly ToolStripButton m_tsbDisconnect = new ToolStripButton();
        /// <summary>
        /// State indicator, enabled between begin and end of work with a machine and fed by regime
        /// and state events.
        /// </summary>
        private readonly RtMachineStateIndication m_indMachineState = new RtMachineStateIndication();
        private readonly ToolStripButton m_tsbWriteInspection = new ToolStripButton();
        private readonly ToolStripButton m_tsbSelectInspection = new ToolStripButton();
        private readonly ToolStripButton m_tsbWriteTrend = new ToolStripButton();
        private readonly ToolStripButton m_tsbWriteStopWay = new ToolStripButton();
        private readonly ToolStripButton m_tsbUpdateData = new ToolStripButton();
        private readonly ToolStripButton m_tsbAutoRefresh = new ToolStripButton();
        /// <summary>
        /// Separators shown and hidden along with their commands through SetVisibilityForDataPage:
        /// m_tssUpdateRefresh follows the update command, m_tssWrite the write-inspection command
        /// and m_tssConfigTime the show-config command.
        /// </summary>
        private readonly ToolStripSeparator m_tssUpdateRefresh = new ToolStripSeparator();
        private readonly ToolStripSeparator m_tssWrite = new ToolStripSeparator();
        private readonly ToolStripSeparator m_tssConfigTime = new ToolStripSeparator();
        private readonly ToolStripSeparator m_tssLoadDelete = new ToolStripSeparator();
        private readonly ToolStripButton m_tsbDeleteSeance = new ToolStripButton();
        private readonly ToolStripButton m_tsbLoadSeance = new ToolStripButton();

        /// <summary>
        /// Opens its own controller per call and disposes it; exceptions reach the caller.
        /// </summary>
        private void UpdateCanSaveTrends()
        {
            RealTimeDataController realTimeController = null;
            try
            {
                realTimeController = new RealTimeDataController(MainForm.CurConnectController);
                // Requires m_RTMachineNode to be set; both callers run with a machine in place.
                m_CanSaveTrends = realTimeController.GetExistsTrendsForMachine(m_RTMachineNode.MachineNode.Identifier);
            }
            finally
            {
                if (realTimeController != null) realTimeController.Dispose();
            }
        }

        /// <summary>
        /// Shows the command on pages of type T when visibilityForSeances is true, and otherwise on
        /// every page except T. The return value tells whether T is current, so callers can chain a
        /// second check.
        /// </summary>
        private Boolean SetVisibilityForDataPage<T>(Command cmd, ToolStripItem extraItem = null, Boolean visibilityForSeances = false) where T : class
        {
            Boolean curIsShich = m_MainStructPage.IsCurrentDataPage<T>();
            // Example: with T as DPRtSeances and the default false, a current-data page gives
            // curIsShich false and the item becomes visible; the seances page hides it.
            Boolean visibilityValue = curIsShich ? visibilityForSeances : !visibilityForSeances;
            cmd.Visible = visibilityValue;
            if (extraItem != null) extraItem.Visible = visibilityValue;

            return curIsShich;
        }

        #endregion

        #region creation and initialization

        /// <summary>
        /// Order matters here: the designer controls must exist before the toolbar is filled and
        /// before the structure page is looked up in tabStructPages.
        /// </summary>
        public ModeWindowRealtime()
        {
            InitializeComponent();

            tabPropPages.Visible = false;

            InitializeToolStrip();
            InitializeMainStructPage();

            // Static slot read by AddControlToCommand and RemoveControlFromCommand; the latest
            // constructed window wins.
            s_CurrentModeWindowRealtime = this;
        }

        ~ModeWindowRealtime()
        {
            // Clears the static slot only if it still points to this instance, so a newer window
            // is not unregistered.
            if (Object.ReferenceEquals(this, s_CurrentModeWindowRealtime))
            {
                s_CurrentModeWindowRealtime = null;
            }
        }

        public override ToolStrip MainToolbar
        {
            get
            {
                // The icon set is created lazily on first access and cached in Tag.
                if (tbrModeToolbar.Tag == null)
                {
                    // Built from both image lists; later reads return the same toolbar with the
                    // cached Tag.
                    tbrModeToolbar.Tag = new ToolBarIcons(img16x16, img24x24);
                }

                return tbrModeToolbar;
            }
        }

        /// <summary>
        /// Strings first, then both image lists, then the 16-pixel list is attached with image
        /// keys, which must exist in the list loaded just before.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            LoadStrings();
            LoadToolStripImages();
            UpdateToolStripImages(img16x16);
        }

        /// <summary>
        /// Item order here is the order on the toolbar. The first AddToolStripItem call reads
        /// MainToolbar, which creates the icon Tag.
        /// </summary>
        private void InitializeToolStrip()
        {
            AddToolStripItem(new ToolStripSeparator());
            AddToolStripItem(m_tsbConnect);
            AddToolStripItem(m_tsbDisconnect);
            AddToolStripItem(m_tssWrite);
            AddToolStripItem(m_tsbWriteInspection);
            AddToolStripItem(m_tsbSelectInspection);
            AddToolStripItem(m_tsbWriteTrend);
            AddToolStripItem(m_tsbWriteStopWay);
            AddToolStripItem(m_tssUpdateRefresh);
            AddToolStripItem(m_tsbUpdateData);
            AddToolStripItem(m_tsbAutoRefresh);
            AddToolStripItem(m_tssLoadDelete);
            AddToolStripItem(m_tsbLoadSeance);
            AddToolStripItem(m_tsbDeleteSeance);
        }

        private void InitializeMainStructPage()
        {
            // Expects the selected structure tab's first control to be the main structure page;
            // the cast yields null otherwise.
            m_MainStructPage = tabStructPages.SelectedTab.Controls[0] as StructPageRtMain;

            // These six events are how selection and work changes on the structure page reach this
            // window.
            m_MainStructPage.BeginWorkWithMachine += OnBeginWorkWithMachine;
            m_MainStructPage.EndWorkWithMachine += OnEndWorkWithMachine;
            m_MainStructPage.AfterSelectMachine += OnAfterSelectMachine;
            m_MainStructPage.AfterSelectDevice += OnAfterSelectDevice;
            m_MainStructPage.AfterSelectPoint += OnAfterSelectPoint;
            m_MainStructPage.AfterSelectElement += AfterSelectElement;
        }

        private void AddToolStripItem(ToolStripItem item)
        {
            // Items start disabled; the command update handlers enable them.
            item.Enabled                = false;
            item.ImageAlign             = ContentAlignment.TopCenter;
            item.ImageScaling           = ToolStripItemImageScaling.None;
            item.ImageTransparentColor  = Color.Magenta;
            // Image sits above the text, while external buttons styled by AddControlToCommand put
            // the image before the text.
            item.TextImageRelation      = TextImageRelation.ImageAboveText;
            MainToolbar.Items.Add(item);
        }

        /// <summary>
        /// m_tsbConnect gets no tooltip here; OnUpdateCmdMachineConnect sets it on every update
        /// pass.
        /// </summary>
        private void LoadStrings()
        {
            tpgRtMachines.Text = ResourceLoaderStr.GetString("titleRealtimePlantsPage");
            m_sModeTextName = ResourceLoaderStr.GetString("tmnuModeRealtimeText");

            m_tsbConnect.Text           = ResourceLoaderStr.GetString("tbbRealtimeConnect");
            m_tsbDisconnect.Text        = ResourceLoaderStr.GetString("tbbRealtimeDisconnect");
            m_tsbWriteInspection.Text   = ResourceLoaderStr.GetString("tbbRealtimeWriteInspection");
            m_tsbSelectInspection.Text  = ResourceLoaderStr.GetString("tbbRealtimeSelectInspection");
            m_tsbWriteTrend.Text        = ResourceLoaderStr.GetString("tbbRealtimeWriteTrend");
            m_tsbWriteStopWay.Text      = ResourceLoaderStr.GetString("tbbRealtimeWriteStopWay");
            m_tsbUpdateData.Text        = ResourceLoaderStr.GetString("tbbRealtimeUpdateData");
            m_tsbAutoRefresh.Text       = ResourceLoaderStr.GetString("tbbRealtimeAutoRefresh");

            m_tsbDeleteSeance.Text      = ResourceLoaderStr.GetString("tbbRealtimeDeleteSeance");
            m_tsbLoadSeance.Text        = ResourceLoaderStr.GetString("tbbRealtimeLoadSeance");

            m_tsbDeleteSeance.ToolTipText               = ResourceLoaderStr.GetString("tbbRealtimeDeleteSeanceHint");
            m_tsbLoadSeance.ToolTipText                 = ResourceLoaderStr.GetString("tbbRealtimeLoadSeanceHint");

            m_tsbDisconnect.ToolTipText                 = ResourceLoaderStr.GetString("tbbRealtimeDisconnectHint");
            m_tsbWriteInspection.ToolTipText            = ResourceLoaderStr.GetString("tbbRealtimeWriteInspectionHint");
            m_tsbSelectInspection.ToolTipText           = ResourceLoaderStr.GetString("tbbRealtimeSelectInspectionHint");
            m_tsbWriteTrend.ToolTipText                 = ResourceLoaderStr.GetString("tbbRealtimeWriteTrendHint");
            m_tsbWriteStopWay.ToolTipText               = ResourceLoaderStr.GetString("tbbRealtimeWriteStopWayHint");
            m_tsbUpdateData.ToolTipText                 = ResourceLoaderStr.GetString("tbbRealtimeUpdateDataHint");
            m_tsbAutoRefresh.ToolTipText                = ResourceLoaderStr.GetString("tbbRealtimeAutoRefreshHint");

            lblChooseMachine.Text                       = ResourceLoaderStr.GetString("lblRealtimeChooseMachine");
        }

        /// <summary>
        /// Both lists are cleared before being refilled, so a second call replaces the images
        /// rather than adding duplicate keys. Some keys, such as those for show-config and
        /// sync-time, are not given to any toolbar item in UpdateToolStripImages but stay in
        /// img16x16, which AddControlToCommand assigns to external buttons.
        /// </summary>
        private void LoadToolStripImages()
        {
            img16x16.Images.Clear();
            img16x16.Images.Add("Mode-Realtime", ResourceLoaderGra.GetBitmap("Mode-Realtime"));
            img16x16.Images.Add("Realtime_Connect", ResourceLoaderGra.GetBitmap("Realtime_Connect_16x16"));
            img16x16.Images.Add("Realtime_Disconnect", ResourceLoaderGra.GetBitmap("Realtime_Disconnect_16x16"));
            img16x16.Images.Add("Realtime_ShowConfig", ResourceLoaderGra.GetBitmap("Realtime_ShowConfig_16x16"));
            img16x16.Images.Add("Realtime_SyncTime", ResourceLoaderGra.GetBitmap("Realtime_SyncTime_16x16"));
            img16x16.Images.Add("Realtime_WriteInspection", ResourceLoaderGra.GetBitmap("Realtime_WriteInspection_16x16"));
            img16x16.Images.Add("Realtime_WriteTrend", ResourceLoaderGra.GetBitmap("Realtime_WriteTrend_16x16"));
            img16x16.Images.Add("Realtime_WriteStopWay", ResourceLoaderGra.GetBitmap("Realtime_WriteStopWay_16x16"));
            img16x16.Images.Add("Realtime_UpdateData", ResourceLoaderGra.GetBitmap("Realtime_UpdateData_16x16"));
            img16x16.Images.Add("Realtime_AutoRefresh", ResourceLoaderGra.GetBitmap("Realtime_AutoRefresh_16x16"));
            img16x16.Images.Add("Realtime_SeanceStart", ResourceLoaderGra.GetBitmap("Realtime_SeanceStart_16x16"));
            img16x16.Images.Add("Realtime_SeanceStop", ResourceLoaderGra.GetBitmap("Realtime_SeanceStop_16x16"));
            img16x16.Images.Add("Realtime_ShowSeanceList", ResourceLoaderGra.GetBitmap("Realtime_ShowSeanceList_16x16"));
            img16x16.Images.Add("Realtime_SaveSelectedInspections", ResourceLoaderGra.GetBitmap("Realtime_SaveSelectedInspections_16x16"));
            img16x16.Images.Add("Realtime_DeleteSeance", ResourceLoaderGra.GetBitmap("Realtime_DeleteSeance_16x16"));
            img16x16.Images.Add("Realtime_LoadSeance", ResourceLoaderGra.GetBitmap("Realtime_LoadSeance_16x16"));

            img24x24.Images.Clear();
            img24x24.Images.Add("Mode-Realtime", ResourceLoaderGra.GetBitmap("Mode-Realtime"));
            img24x24.Images.Add("Realtime_Connect", ResourceLoaderGra.GetBitmap("Realtime_Connect_24x24"));
            img24x24.Images.Add("Realtime_Disconnect", ResourceLoaderGra.GetBitmap("Realtime_Disconnect_24x24"));
            img24x24.Images.Add("Realtime_ShowConfig", ResourceLoaderGra.GetBitmap("Realtime_ShowConfig_24x24"));
            img24x24.Images.Add("Realtime_SyncTime", ResourceLoaderGra.GetBitmap("Realtime_SyncTime_24x24"));
            img24x24.Images.Add("Realtime_WriteInspection", ResourceLoaderGra.GetBitmap("Realtime_WriteInspection_24x24"));
            img24x24.Images.Add("Realtime_WriteTrend", ResourceLoaderGra.GetBitmap("Realtime_WriteTrend_24x24"));
            img24x24.Images.Add("Realtime_WriteStopWay", ResourceLoaderGra.GetBitmap("Realtime_WriteStopWay_24x24"));
            img24x24.Images.Add("Realtime_UpdateData", ResourceLoaderGra.GetBitmap("Realtime_UpdateData_24x24"));
            img24x24.Images.Add("Realtime_AutoRefresh", ResourceLoaderGra.GetBitmap("Realtime_AutoRefresh_24x24"));
            img24x24.Images.Add("Realtime_SeanceStart", ResourceLoaderGra.GetBitmap("Realtime_SeanceStart_24x24"));
            img24x24.Images.Add("Realtime_SeanceStop", ResourceLoaderGra.GetBitmap("Realtime_SeanceStop_24x24"));
            img24x24.Images.Add("Realtime_ShowSeanceList", ResourceLoaderGra.GetBitmap("Realtime_ShowSeanceList_24x24"));
            img24x24.Images.Add("Realtime_SaveSelectedInspections", ResourceLoaderGra.GetBitmap("Realtime_SaveSelectedInspections_24x24"));
            img24x24.Images.Add("Realtime_DeleteSeance", ResourceLoaderGra.GetBitmap("Realtime_DeleteSeance_24x24"));
            img24x24.Images.Add("Realtime_LoadSeance", ResourceLoaderGra.GetBitmap("Realtime_LoadSeance_24x24"));
        }

        /// <summary>
        /// Only the list passed in is attached; img24x24 reaches the toolbar only through the
        /// ToolBarIcons object in its Tag.
        /// </summary>
        private void UpdateToolStripImages(ImageList imageList)
        {
            MainToolbar.ImageList       = imageList;
            m_tsbConnect.ImageKey       = "Realtime_Connect";
            m_tsbDisconnect.ImageKey    = "Realtime_Disconnect";
            m_tsbWriteInspection.ImageKey   = "Realtime_WriteInspection";
            m_tsbSelectInspection.ImageKey  = "Realtime_SaveSelectedInspections";
            m_tsbWriteTrend.ImageKey    = "Realtime_WriteTrend";
            m_tsbWriteStopWay.ImageKey  = "Realtime_WriteStopWay";
            m_tsbUpdateData.ImageKey    = "Realtime_UpdateData";
            m_tsbAutoRefresh.ImageKey   = "Realtime_AutoRefresh";
            m_tsbLoadSeance.ImageKey    = "Realtime_LoadSeance";
            m_tsbDeleteSeance.ImageKey  = "Realtime_DeleteSeance";
        }

        /// <summary>
        /// Base work runs first; then the indicator receives the machine state and regime reference
        /// tables, which TryEndWorkWithCurrentDB replaces with nulls.
        /// </summary>
        protected override void BeginWorkWithCurrentDB()
        {
            base.BeginWorkWithCurrentDB();

            m_indMachineState.SetRefTables(RefTable.MachineStates, RefTable.MachineRegimes);
        }

        protected override Boolean TryEndWorkWithCurrentDB(Boolean dbDetached)
        {
            // When the database is detached the prompt is skipped; otherwise a declined disconnect
            // vetoes closing the database.
            if ((!dbDetached) && (!Disconect(false)))
            {
                return false;
            }

            // The base veto is checked after the disconnect, so a base refusal leaves the machine
            // disconnected but still the current machine.
            if (!base.TryEndWorkWithCurrentDB(dbDetached))
            {
                return false;
            }

            // Machine subscriptions and orbit data are released only after both checks pass.
            EndWorkWithMachine();

            m_indMachineState.SetRefTables(null, null);

            // Cache disposal errors are swallowed so closing the database still succeeds.
            try
            {
                MainForm.CurConnectController.DisposeRtCache();
            }
            catch (VDException)
            {
            }

            return true;
        }

        /// <summary>
        /// Command names follow "RealTime.&lt;name&gt;"; AddControlToCommand builds the same names
        /// from Commandtypes, so the two must stay in step.
        /// </summary>
        protected override void CreateInitializeModeCommands()
        {
            //Construct all commands and bind it with handlers
            m_ModeCmdController.Commands.Add(new Command("RealTime.Connect", OnMachineConnect, OnUpdateCmdMachineConnect));
            // Each command is looked up by name right after it is added, to attach its toolbar
            // button; the names must match exactly.
            m_ModeCmdController.Commands["RealTime.Connect"].CommandInstances.Add(m_tsbConnect);

            m_ModeCmdController.Commands.Add(new Command("RealTime.Disconnect", OnMachineDisconnect, OnUpdateCmdMachineDisconnect));
            m_ModeCmdController.Commands["RealTime.Disconnect"].CommandInstances.Add(m_tsbDisconnect);

            // The seance start and stop, show-config and sync-time commands get no toolbar button
            // here; AddControlToCommand can bind buttons to them later.
            m_ModeCmdController.Commands.Add(new Command("RealTime.SeanceStart", OnSeanceStart, OnUpdateCmdSeanceStart));
            m_ModeCmdController.Commands.Add(new Command("RealTime.SeanceStop", OnSeanceStop, OnUpdateCmdSeanceStop));

            m_ModeCmdController.Commands.Add(new Command("RealTime.ShowConfig", OnShowConfig, OnUpdateCmdShowConfig));
            m_ModeCmdController.Commands.Add(new Command("RealTime.SyncTime", OnSyncTime, OnUpdateCmdSyncTime));
            m_ModeCmdController.Commands.Add(new Command("RealTime.WriteInspection", OnWriteInspection, OnUpdateCmdWriteInspection));
            m_ModeCmdController.Commands["RealTime.WriteInspection"].CommandInstances.Add(m_tsbWriteInspection);

            m_ModeCmdController.Commands.Add(new Command("RealTime.SelectInspection", OnSelectInspection, OnUpdateCmdSelectInspection));
            m_ModeCmdController.Commands["RealTime.SelectInspection"].CommandInstances.Add(m_tsbSelectInspection);

            m_ModeCmdController.Commands.Add(new Command("RealTime.WriteTrend", OnWriteTrend, OnUpdateCmdWriteTrend));
            m_ModeCmdController.Commands["RealTime.WriteTrend"].CommandInstances.Add(m_tsbWriteTrend);

            m_ModeCmdController.Commands.Add(new Command("RealTime.WriteStopWay", OnWriteStopWay, OnUpdateCmdWriteStopWay));
            m_ModeCmdController.Commands["RealTime.WriteStopWay"].CommandInstances.Add(m_tsbWriteStopWay);

            m_ModeCmdController.Commands.Add(new Command("RealTime.DataSourceSelector", OnSelectDataSource, OnUpdateSelectDataSource));

            m_ModeCmdController.Commands.Add(new Command("RealTime.UpdateData", OnUpdateData, OnUpdateCmdUpdateData));
            m_ModeCmdController.Commands["RealTime.UpdateData"].CommandInstances.Add(m_tsbUpdateData);

            m_ModeCmdController.Commands.Add(new Command("RealTime.AutoRefresh", OnAutoRefresh, OnUpdateCmdAutoRefresh));
            m_ModeCmdController.Commands["RealTime.AutoRefresh"].CommandInstances.Add(m_tsbAutoRefresh);

            m_ModeCmdController.Commands.Add(new Command("RealTime.LoadSeance", OnLoadSeance, OnUpdateCmdLoadSeance));
            m_ModeCmdController.Commands["RealTime.LoadSeance"].CommandInstances.Add(m_tsbLoadSeance);

            m_ModeCmdController.Commands.Add(new Command("RealTime.DeleteSeance", OnDeleteSeance, OnUpdateCmdDeleteSeance));
            m_ModeCmdController.Commands["RealTime.DeleteSeance"].CommandInstances.Add(m_tsbDeleteSeance);
        }

        /// <summary>
        /// Binds an external button to a named command. The image key "RealTime_&lt;type&gt;" must
        /// match the keys loaded into img16x16. Requires a window to have been constructed, since
        /// the static instance is used.
        /// </summary>
        public static void AddControlToCommand(Commandtypes commandType, Object control, ToolTip toolTip)
        {
            // Only Button controls are accepted; anything else returns before any change.
            var button = control as Button;
            if (button == null) return;

            // Example: SeanceStart gives the command name "RealTime.SeanceStart", the text key
            // "tbbRealtimeSeanceStart" and the hint key "tbbRealtimeSeanceStartHint".
            String cmdName = String.Format("{0}.{1}", REAL_TIME_TEXT, commandType);
            String strItemTitle = String.Format("{0}{1}", TBB_REAL_TIME_TEXT, commandType);

            button.Text = ResourceLoaderStr.GetString(strItemTitle);
            button.ImageList = s_CurrentModeWindowRealtime.img16x16;
            button.ImageKey = String.Format("{0}_{1}", REAL_TIME_TEXT, commandType);
            button.ImageAlign = ContentAlignment.TopCenter;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;

            if (toolTip != null)
                toolTip.SetToolTip(button, ResourceLoaderStr.GetString(String.Format("{0}{1}Hint", TBB_REAL_TIME_TEXT, commandType)));

            // The button is styled even when no such command exists; it just is not bound.
            if (!s_CurrentModeWindowRealtime.m_ModeCmdController.Commands.Contains(cmdName)) return;

             // The control object itself is added, the same instance that RemoveControlFromCommand
             // later removes.
             s_CurrentModeWindowRealtime.m_ModeCmdController.Commands[cmdName].CommandInstances.Add(control);
        }

        /// <summary>
        /// Only unbinds the control; the text, image and tooltip set by AddControlToCommand stay on
        /// the button. Unknown command names are ignored.
        /// </summary>
        public static void RemoveControlFromCommand(Commandtypes commandType, Object control)
        {
            String cmdName = String.Format("{0}.{1}", REAL_TIME_TEXT, commandType);

            if (!s_CurrentModeWindowRealtime.m_ModeCmdController.Commands.Contains(cmdName))
                return;

             s_CurrentModeWindowRealtime.m_ModeCmdController.Commands[cmdName].CommandInstances.Remove(control);
        }


        #endregion

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the designer controls: the machines tab holding the structure page goes into
        /// tabStructPages, the hint label into the properties panel and the mode toolbar into the
        /// window, with child order adjusted through SetChildIndex while layout is suspended.
        /// </summary>
        private void InitializeComponent() {
            this.tpgRtMachines = new System.Windows.Forms.TabPage();
            this.uscStructPage = new Zenledor.VDE.StructPageRtMain();
            this.tbrModeToolbar = new System.Windows.Forms.ToolStrip();
            this.lblChooseMachine = new System.Windows.Forms.Label();
            this.panStructures.SuspendLayout();
            this.tabStructPages.SuspendLayout();
            this.panProperties.SuspendLayout();
            this.tpgRtMachines.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabStructPages
            // 
            this.tabStructPages.Controls.Add(this.tpgRtMachines);
            // 
            // panProperties
            // 
            this.panProperties.Controls.Add(this.lblChooseMachine);
            this.panProperties.Controls.SetChildIndex(this.lblChooseMachine, 0);
            this.panProperties.Controls.SetChildIndex(this.tabPropPages, 0);
            // 
            // tabPropPages
            // 
            this.tabPropPages.ItemSize = new System.Drawing.Size(60, 18);
            // 
            // tpgRtMachines
            // 
            this.tpgRtMachines.Controls.Add(this.uscStructPage);
            this.tpgRtMachines.Location = new System.Drawing.Point(4, 22);
            this.tpgRtMachines.Name = "tpgRtMachines";
            this.tpgRtMachines.Padding = new System.Windows.Forms.Padding(3);
            this.tpgRtMachines.Size = new System.Drawing.Size(219, 341);
            this.tpgRtMachines.TabIndex = 0;
            this.tpgRtMachines.Text = "Агрегаты";
            this.tpgRtMachines.UseVisualStyleBackColor = true;
            // 
            // uscStructPage
            // 
            this.uscStructPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uscStructPage.Location = new System.Drawing.Point(3, 3);
            this.uscStructPage.Name = "uscStructPage";
            this.uscStructPage.Size = new System.Drawing.Size(213, 335);
            this.uscStructPage.TabIndex = 0;
            // 
            // tbrModeToolbar
            // 
            this.tbrModeToolbar.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tbrModeToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrModeToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrModeToolbar.Location = new System.Drawing.Point(227, 352);
            this.tbrModeToolbar.Name = "tbrModeToolbar";
            this.tbrModeToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tbrModeToolbar.ShowItemToolTips = false;
            this.tbrModeToolbar.Size = new System.Drawing.Size(34, 25);
            this.tbrModeToolbar.TabIndex = 4;
            // 
            // lblChooseMachine
            // 
            this.lblChooseMachine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblChooseMachine.Location = new System.Drawing.Point(0, 0);
            this.lblChooseMachine.Name = "lblChooseMachine";
            this.lblChooseMachine.Padding = new System.Windows.Forms.Padding(20);
            this.lblChooseMachine.Size = new System.Drawing.Size(380, 367);
            this.lblChooseMachine.TabIndex = 6;
            this.lblChooseMachine.Text = "Выберите агрегат.";
            // 
            // ModeWindowRealtime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.tbrModeToolbar);
            this.Name = "ModeWindowRealtime";
            this.Controls.SetChildIndex(this.tbrModeToolbar, 0);
            this.Controls.SetChildIndex(this.panStructures, 0);
            this.Controls.SetChildIndex(this.splStructToProp, 0);
            this.Controls.SetChildIndex(this.panProperties, 0);
            this.panStructures.ResumeLayout(false);
            this.tabStructPages.ResumeLayout(false);
            this.panProperties.ResumeLayout(false);
            this.tpgRtMachines.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region interface IMachineDataSource

        /// <summary>
        /// Shape shared by data-source selector items: the owning machine, the device behind the
        /// data, the node object itself and a settable measurement time.
        /// </summary>
        internal interface IMachineDataSource
        {
            RTMachineNode Machine { get; }
            RTOnlineDeviceNode Device { get; }
            Object DataSource { get; }
            DateTime? MeasurementTime { get; set; }
        }

        #endregion

        #region class DataSourceSelectorItem

        /// <summary>
        /// Base for data-source choices: subclasses report whether they are configured, updatable
        /// or in a warning state, supply a hint, react when the selection moves between items, and
        /// update their own data. The window's UpdateData calls UpdateData on the page's
        /// CurrentDataSource.
        /// </summary>
        internal abstract class DataSourceSelectorItem : IMachineDataSource
        {
            #region Data

            /// <summary>
            /// The only state held by the base; the measurement time is stored as given, not
            /// computed.
            /// </summary>
            private DateTime? m_MeasurementTime;

            #endregion

            #region Virtual ToolBar Methods

            /// <summary>
            /// Activate receives the item being left and Deactivate the item being entered, so
            /// subclasses can skip work when both share a device.
            /// </summary>
            public abstract void Activate(DataSourceSelectorItem deactivatedItem);
            public abstract void Deactivate(DataSourceSelectorItem activatedItem);

            /// <summary>
            /// The default icon is loaded by name on every read.
            /// </summary>
            public virtual Icon Icon { get { return ResourceLoaderGra.GetIcon("Empty"); } }

            public abstract Boolean Configured { get; }

            public abstract Boolean Updatable { get; }

            public abstract Boolean WarningState { get; }

            public abstract String Hint { get; }

            #endregion

            #region Properties

            public DateTime? MeasurementTime { get { return m_MeasurementTime; } set { m_MeasurementTime = value; } }

            #endregion

            #region Virtual Methods

            public abstract void UpdateData();

            #endregion

            #region IMachineDataSource Members

            public abstract RTMachineNode Machine { get; }
            public abstract RTOnlineDeviceNode Device { get; }
            public abstract Object DataSource { get; }

            #endregion
        }

        #endregion

        #region class PointSelectorItem

        /// <summary>
        /// Wraps one RTPointNode. The parent machine is captured once at construction and used for
        /// the connection checks in Configured and Hint.
        /// </summary>
        internal abstract class PointSelectorItem : DataSourceSelectorItem
        {
            #region Data

            protected readonly RTPointNode m_Point;
            private readonly RTMachineNode m_MachineNode;

            #endregion

            #region Constructor

            protected PointSelectorItem(RTPointNode point)
            {
                m_Point = point;
                // The point must be non-null, since its ParentMachine is read right away.
                m_MachineNode = m_Point.ParentMachine;
            }

            #endregion

            #region Virtual ToolBar Methods

            public override Boolean Configured
            {
                get
                {
                    // While offline every point counts as configured, so no link warning is shown
                    // before connecting.
                    if (m_MachineNode.ConnectionState == RTMachineConnectionStates.Offline)
                    {
                        return true;
                    }
                    else
                    {
                        return m_Point.Configured;
                    }
                }
            }

            /// <summary>
            /// Requires both CanRequestData and Updatable on the point, the same pair that
            /// IsDataUpdatable checks.
            /// </summary>
            public override Boolean Updatable { get { return m_Point.CanRequestData && m_Point.Updatable; } }

            public override Boolean WarningState { get { return m_Point.WarningState; } }

            /// <summary>
            /// Read from the point on each access, not from the captured m_MachineNode.
            /// </summary>
            public override RTMachineNode Machine { get { return m_Point.ParentMachine; } }

            public override RTOnlineDeviceNode Device { get { return m_Point.Device; } }

            public override Object DataSource { get { return m_Point; } }

            /// <summary>
            /// Priority: the StartWork connection error, then the not-linked and wrong-config
            /// messages, then not-connected when not updatable, else an empty string. Example: a
            /// connected point that is not configured and in a warning state gives the not-linked
            /// text, a newline, then the wrong-config text.
            /// </summary>
            public override String Hint
            {
                get
                {
                    String sMessage = "";
                    DataSourceSelectorItem dsiItem = this;
                    // During StartWork a configured point reports a connection error naming its
                    // device.
                    if (m_MachineNode.ConnectionState == RTMachineConnectionStates.StartWork && Configured)
                    {
                        // Needs a device on the point, since its node name is formatted into the
                        // message.
                        sMessage = String.Format(ResourceLoaderStr.GetString("tbbRealtimeSelectorErrorConnectToMonior"), m_Point.Device.DeviceNode.NodeName);
                    }
                    else
                    {
                        if (!dsiItem.Configured)
                        {
                            sMessage = ResourceLoaderStr.GetString("tbbRealtimeSelectorNotLinked");
                        }
                        if (dsiItem.WarningState)
                        {
                            // Link and configuration warnings are combined, separated by a
                            // newline.
                            sMessage += (sMessage != "" ? "\n" : "") + ResourceLoaderStr.GetString("tbbRealtimeSelectorWrongConfig");
                        }
                    }
                    if (sMessage != "")
                    {
                        return (sMessage);
                    }
                    else if (!dsiItem.Updatable)
                    {
                        return (ResourceLoaderStr.GetString("tbbRealtimeSelectorNotConnected"));
                    }
                    return ("");
                }
            }

            #endregion

            #region Virtual dataSource Methods

            public override String ToString()
            {
                // Display text comes from the wrapped point.
                return m_Point.ToString();
            }

            #endregion
        }

        #endregion

        #region class SignalsPointSelectorItem

        /// <summary>
        /// Signals source: activation needs no loading, and updating refreshes the point's orbit
        /// data, the same call the window makes for the signals page.
        /// </summary>
        internal class SignalsPointSelectorItem : PointSelectorItem
        {
            public SignalsPointSelectorItem(RTPointNode point) : base(point) { }

            public override void Activate(DataSourceSelectorItem deactivatedItem) { }
            public override void Deactivate(DataSourceSelectorItem activatedItem) { }

            public override void UpdateData()
            {
                m_Point.UpdateOrbitData();
            }
        }

        #endregion

        #region class TrendsPointSelectorItem

        /// <summary>
        /// Trends source: loads and saves trend data on the device as the selection crosses device
        /// boundaries, and updates the point's trend data.
        /// </summary>
        internal class TrendsPointSelectorItem : PointSelectorItem
        {
            public TrendsPointSelectorItem(RTPointNode point) : base(point) { }

            /// <summary>
            /// Loads trends only when the device actually changes; moving between points of the
            /// same device keeps the loaded data.
            /// </summary>
            public override void Activate(DataSourceSelectorItem deactivatedItem)
            {
                // Unmapped points neither load nor save.
                if (!m_Point.Mapped) return;

                OnlineDeviceNode device = null;
                if (Device != null)
                {
                    device = Device.DeviceNode;
                }

                if (device == null)
                {
                    return;
                }

                OnlineDeviceNode deactivatedDevice = null;
                if (deactivatedItem != null && deactivatedItem.Device != null)
                {
                    deactivatedDevice = deactivatedItem.Device.DeviceNode;
                }

                // Example: moving from a point on device A to another point on device A returns
                // here; arriving from device B loads A's trends.
                if (deactivatedDevice != null && deactivatedDevice.Identifier.Equals(device.Identifier))
                {
                    return;
                }

                // Loads through the RT device node, while the comparison above used its inner
                // DeviceNode.
                Device.LoadTrendData();
            }

            /// <summary>
            /// Saves trends only when leaving for a different device, matching Activate.
            /// </summary>
            public override void Deactivate(DataSourceSelectorItem activatedItem)
            {
                if (!m_Point.Mapped) return;

                OnlineDeviceNode device = null;
                if (Device != null)
                {
                    device = Device.DeviceNode;
                }

                if (device == null)
                {
                    return;
                }

                OnlineDeviceNode activatedDevice = null;
                if (activatedItem != null && activatedItem.Device != null)
                {
                    activatedDevice = activatedItem.Device.DeviceNode;
                }

                // Example: leaving device A for a point on device B saves A's trends; leaving for
                // a null item saves them as well.
                if (activatedDevice != null && device.Identifier.Equals(activatedDevice.Identifier))
                {
                    return;
                }

                Device.SaveTrendData();
            }

            public override void UpdateData()
            {
                m_Point.UpdateTrendData();
            }
        }

        #endregion

        #region class PointSelectorItemFabric

        /// <summary>
        /// Maps a selector type to a new item for the given point. The item is returned as Object
        /// and the caller must cast it.
        /// </summary>
        internal class PointSelectorItemFabric
        {
            /// <summary>
            /// Returns null for any type other than the two point selector items.
            /// </summary>
            public static Object CreateInstance(Type type, RTPointNode point)
            {
                // Exact type equality, so a subclass of either item type is not matched.
                if (type.Equals(typeof(SignalsPointSelectorItem)))
                {
                    return new SignalsPointSelectorItem(point);
                }
                if (type.Equals(typeof(TrendsPointSelectorItem)))
                {
                    return new TrendsPointSelectorItem(point);
                }
                return null;
            }
        }

        #endregion

        #region class OrbitSelectorItem

        /// <summary>
        /// Wraps one RTOrbitNode. Its point and machine are derived once in the constructor, and
        /// DataSource exposes the orbit itself.
        /// </summary>
        internal class OrbitSelectorItem : DataSourceSelectorItem
        {
            #region Data

            protected readonly RTPointNode m_Point;
            private readonly RTOrbitNode m_Orbit;
            private readonly RTMachineNode m_MachineNode;

            #endregion

            #region Constructor

            public OrbitSelectorItem(RTOrbitNode orbit)
            {
                m_Orbit = orbit;
                m_Point = m_Orbit.ParentPoint;
                m_MachineNode = m_Point.ParentMachine;
            }

            #endregion

            #region Virtual ToolBar Methods

            public override void Activate(DataSourceSelectorItem deactivatedItem) { }
            public override void Deactivate(DataSourceSelectorItem activatedItem) { }

            public override Boolean Configured
            {
                get
                {
                    // Offline counts as configured, like point items; once connected it equals
                    // Updatable.
                    if (m_MachineNode.ConnectionState == RTMachineConnectionStates.Offline)
                    {
                        return true;
                    }
                    else
                    {
                        return Updatable;
                    }
                }
            }

            /// <summary>
            /// Example: a mapped orbit with correct config on a point that can request data gives
            /// true; wrong config makes it false, and WarningState then true.
            /// </summary>
            public override Boolean Updatable { get { return (m_Point.CanRequestData && m_Orbit.Mapped && !m_Orbit.WrongConfig); } }

            /// <summary>
            /// An unmapped orbit never warns, whatever its config flag says.
            /// </summary>
            public override Boolean WarningState { get { return ((!m_Orbit.Mapped) ? false : m_Orbit.WrongConfig); } }

            public override RTMachineNode Machine { get { return m_Point.ParentMachine; } }

            public override RTOnlineDeviceNode Device { get { return m_Point.Device; } }

            public override Object DataSource
            {
                get { return m_Orbit; }
            }

            /// <summary>
            /// Only the first matching message is returned, unlike point items, which combine two.
            /// Once connected, Configured equals Updatable, so a mapped orbit with wrong config
            /// reports not linked before the wrong-config check is reached.
            /// </summary>
            public override String Hint
            {
                get
                {
                    DataSourceSelectorItem dcsiItem = this;
                    if (!dcsiItem.Configured)
                    {
                        return (ResourceLoaderStr.GetString("tbbRealtimeSelectorNotLinked"));
                    }
                    if (dcsiItem.WarningState)
                    {
                        return (ResourceLoaderStr.GetString("tbbRealtimeSelectorWrongConfig"));
                    }
                    if (!dcsiItem.Updatable)
                    {
                        return (ResourceLoaderStr.GetString("tbbRealtimeSelectorNotConnected"));
                    }
                    return ("");
                }
            }

            #endregion

            #region Virtual dataSource Methods

            public override void UpdateData()
            {
                // Refreshes through the parent point's UpdateOrbitData, the same call that signals
                // items make.
                m_Orbit.ParentPoint.UpdateOrbitData();
            }

            public override String ToString()
            {
                return m_Orbit.ToString();
            }

            #endregion
        }

        #endregion
    }
}
