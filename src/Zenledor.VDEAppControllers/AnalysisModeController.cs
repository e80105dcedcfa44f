/*
 * Client-side wrapper around a remote analysis service object obtained from a
 * VDEConnectionController. Most public methods are synchronous pass-throughs: they check the
 * connection, call the remote object, and route any exception to the connection controller under a
 * localized operation name. Longer operations run on a worker thread while the calling thread
 * blocks in a modal progress dialog. Each worker waits for the dialog's Shown event, does the
 * remote work, marks the dialogs CanClose and leaves any error in m_LastException. The caller then
 * Joins the worker and passes that error on through CheckLastException. Results, errors, the
 * operation name and the shown event live in fields, so one instance carries the state of only one
 * background operation at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEAppControllers
{
	/// <summary>
	/// Dialog-backed calls on one instance share m_LastException, m_Result, m_ActivityName and
	/// m_ProgressShownEvent, so they must not overlap. Many synchronous methods touch none of these
	/// fields or only rewrite m_ActivityName.
	/// </summary>
	public class AnalysisModeController
    {
        #region Fields
		/// <summary>
		/// This remote object serves most direct calls. It is also cast to ICommonAsyncOperation to
		/// cancel a running operation, and to IAnalysisMode2 when the server reports that it
		/// supports that interface.
		/// </summary>
		private readonly IAnalysisMode m_AnalysisMode;
        /// <summary>
        /// This converter wraps m_AnalysisMode. Arc trend data, raw data, presence, slices and the
        /// family-structure getters (GetPointParameters, GetParameter and similar) go through it
        /// rather than straight to the remote object.
        /// </summary>
        private IAnalysisModeArcTrends m_AnalysisModeTrends;
        /// <summary>
        /// This is the same remote object as m_AnalysisMode, cast to the fast-trends interface.
        /// Only GetFastTrendsFamily and GetFastTrendsChannel use it.
        /// </summary>
        private IAnalysisModeFastTrends m_AnalysisModeFastTrends;
        private readonly VDEConnectionController m_ConnController;
		
        /// <summary>
        /// Holds the error from the current background operation. A worker thread writes it in its
        /// catch, and OperationStateChanged writes it when the server reports the operation
        /// finalised. The calling thread reads it in CheckLastException, after Join.
        /// </summary>
        private Exception m_LastException;
        /// <summary>
        /// Locked only in OperationStateChanged, so each state report updates the dialog text and
        /// the recorded error as one step.
        /// </summary>
        readonly object m_SyncThis = new object();

        /// <summary>
        /// This dialog shows a percentage and can offer a cancel button. Calculation, rotation-data
        /// and machine-parameter operations use it.
        /// </summary>
        readonly ProgressForm m_ProgressForm;
        /// <summary>
        /// This dialog shows no percentage. Deletions and the database-alarm fetch use it.
        /// </summary>
        readonly ProgressFormMarquee m_ProgressFormMarquee;
        /// <summary>
        /// Workers wait on this manual-reset event before starting remote work. It is reset by the
        /// public method before each dialog-backed worker starts, and set again when either dialog
        /// raises Shown.
        /// </summary>
        readonly EventWaitHandle m_ProgressShownEvent;

        /// <summary>
        /// Carries a worker's return value back to the caller as an untyped object. Callers clear
        /// it before starting the worker, then read it after Join and check its type with is/as.
        /// </summary>
        private object m_Result;
        /// <summary>
        /// Holds the localized name of the current operation. It serves as the dialog caption and
        /// as the operation name reported with errors.
        /// </summary>
        string m_ActivityName = "";
        /// <summary>
        /// This one-entry list is passed to CheckImplementationInterfaces. Element 0 of the
        /// returned array answers for this entry, so the two APF methods read index 0.
        /// </summary>
        static readonly string[] s_AnalysisMode2 = new string[] { @"Zenledor.VDEConnectivity.IAnalysisMode2" };
		#endregion

		#region Constructors
		/// <summary>
		/// The casts to IAnalysisMode and IAnalysisModeFastTrends throw InvalidCastException if the
		/// remote object lacks either interface. Both dialogs are created once here and reused by
		/// every later operation, which is why ShowProgressForm resets their text and progress each
		/// time.
		/// </summary>
		public AnalysisModeController(VDEConnectionController ccontroller)
		{
			m_ConnController = ccontroller;
			m_AnalysisMode = (IAnalysisMode)m_ConnController.RemoteType;
			m_AnalysisModeFastTrends = (IAnalysisModeFastTrends)m_ConnController.RemoteType;
			m_AnalysisModeTrends = new AnalysisModeArcTrendConverter(m_AnalysisMode);

            m_ConnController.Disconnected += new VDEConnectionController.DisconnectedEventHandler(ServerDisconnected);
            m_ConnController.Connected += new VDEConnectionController.ConnectedEventHandler(ServerConnected);

            // Created signaled, so a WaitOne reached without an earlier Reset returns at once.
            m_ProgressShownEvent = new EventWaitHandle(true, EventResetMode.ManualReset);

            m_ProgressForm = new ProgressForm(false);
            // Both dialogs use the same Shown handler, so whichever dialog the caller shows
            // releases the waiting worker.
            m_ProgressForm.Shown += new EventHandler(ProgressFormShownHandler);
            m_ProgressFormMarquee = new ProgressFormMarquee(false);
            m_ProgressFormMarquee.Shown += new EventHandler(ProgressFormShownHandler);
        }
		#endregion

        static void ServerConnected(object sender, EventArgs e)
        {
        }

        static void ServerDisconnected(object sender, EventArgs e)
        {
        }

        #region Private methods
        /// <summary>
        /// Copies each state report from the remote operation into the progress dialog. The
        /// activity text is built as operation name, newline, then activity name in parentheses: an
        /// operation "Calc" with activity "Load" shows "Calc" above "(Load)".
        /// </summary>
        private void OperationStateChanged(object sender, ServerStateArgs e)
        {
            lock (m_SyncThis)
            {
                if (m_ProgressForm != null)
                {
                    m_ProgressForm.Progress = e.OperationSt.ProgressPercentage;
                    m_ProgressForm.Activity = e.OperationSt.OperationName + "\n(" + e.OperationSt.ActivityName + ")";
                }
                if (e.OperationSt.IsFinalised)
                {
                    // Only the final report sets the error, copying the server-side Error even
                    // when it is null. No exception is thrown for a server-side failure, so this
                    // is the only place such an error reaches m_LastException; the caller raises
                    // it after Join.
                    m_LastException = e.OperationSt.Error;

                    if (!e.OperationSt.IsTimeExpired)
                    {
                        if (!e.OperationSt.IsCanceled)
                        {

                        }
                    }
                }
                if (e.OperationSt.IsTimeExpired)
                {
                }
                if (e.OperationSt.IsCanceled)
                {
                }
            }
        }

        /// <summary>
        /// Releases any worker blocked in WaitOne. Because the event is manual-reset, it stays
        /// signaled until the next operation calls Reset.
        /// </summary>
        private void ProgressFormShownHandler(object sender, EventArgs e)
        {
            m_ProgressShownEvent.Set();
        }

        /// <summary>
        /// Asks the remote object to stop its current operation through ICommonAsyncOperation. This
        /// handler is attached only while CalculateFastTrendData's dialog is up.
        /// </summary>
        void ProgressFormOperationCanceledHandler(object sender, EventArgs e)
        {
            ((ICommonAsyncOperation)m_AnalysisMode).CancelOperation();
        }

        /// <summary>
        /// Argument bag for the inspection worker. ErrorsExist is writable so the worker can report
        /// its outcome through the same object the caller still holds and reads after Join.
        /// </summary>
        private sealed class CalculateInspectionArgs
        {
            public readonly List<Guid> MachineIDs;
            public bool ErrorsExist;

            public CalculateInspectionArgs(List<Guid> machineIDs, bool errorsExist)
            {
                MachineIDs = machineIDs;
                ErrorsExist = errorsExist;
            }
        }

        /// <summary>
        /// Worker for CalculateInspectionData. It starts the server-side calculation, then follows
        /// it with an AOCCalcInspection whose state reports feed the dialog until WaitOperation
        /// returns. The outcome is stored as ErrorsExist = !aoc.Result, so a false result means
        /// errors exist.
        /// </summary>
        void ThreadCalculateInspectionData(object args)
        {
            // The ArgumentException is thrown on the worker thread, outside the try. It is
            // therefore neither stored in m_LastException nor followed by HideProgressForm.
            if (!(args is CalculateInspectionArgs))
                throw new ArgumentException();

            // Blocks until the dialog has been shown, so progress updates and the CanClose signal
            // reach a dialog that is already on screen.
            if (m_ProgressForm != null)
                m_ProgressShownEvent.WaitOne();

            // Cleared after the wait and before the remote call, so only errors from this run are
            // reported.
            m_LastException = null;

            var machineIDs = (args as CalculateInspectionArgs).MachineIDs;
            try
            {
                // The server operation is started first; the controller created next then waits
                // for it and relays its state.
                m_AnalysisMode.BeginCalculateInspectionData(machineIDs);

                using (AOCCalcInspection aoc = new AOCCalcInspection(m_ConnController))
                {
                    AsyncOperationController.StateChangedEventHandler handler =
                        new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                    // The handler is kept in a local so the same delegate instance is removed
                    // after WaitOperation. Progress therefore reaches the dialog only while this
                    // operation is being waited on.
                    aoc.StateChanged += handler;

                    aoc.WaitOperation();

                    aoc.StateChanged -= handler;

                    (args as CalculateInspectionArgs).ErrorsExist = !aoc.Result;
                }

                // HideProgressForm runs on both the success path and the catch path, so the
                // caller's ShowDialog can return either way.
                if (m_ProgressForm != null)
                    HideProgressForm();
            }
            catch (Exception e)
            {
                // The exception is stored rather than rethrown, because an exception escaping a
                // worker thread would not reach the caller; the caller raises it after Join.
                m_LastException = e;

                if (m_ProgressForm != null)
                    HideProgressForm();
            }
        }

        /// <summary>
        /// Argument bag for the fast-trend worker. The two identifiers are fixed at construction,
        /// and only ErrorsExist is written back.
        /// </summary>
        private sealed class CalculateFastTrendArgs
        {
            public readonly Guid MachineID;
            public readonly Guid SliceID;
            public bool ErrorsExist;

            public CalculateFastTrendArgs(Guid machineID, Guid sliceID, bool errorsExist)
            {
                MachineID = machineID;
                SliceID = sliceID;
                ErrorsExist = errorsExist;
            }
        }

        /// <summary>
        /// Worker for CalculateFastTrendData. It follows the same pattern as the inspection worker
        /// but uses AOCCalcFastTrend, and it does its cleanup in a finally block.
        /// </summary>
        void ThreadCalculateFastTrendData(object args)
        {
            if (!(args is CalculateFastTrendArgs))
                throw new ArgumentException();

            if (m_ProgressForm != null)
                m_ProgressShownEvent.WaitOne();

            m_LastException = null;

            var calcArgs = args as CalculateFastTrendArgs;
            Guid machineID = calcArgs.MachineID;
            Guid sliceID = calcArgs.SliceID;
            try
            {
                m_AnalysisMode.BeginCalculateFastTrendData(machineID, sliceID);

                using (AOCCalcFastTrend aoc = new AOCCalcFastTrend(m_ConnController))
                {
                    AsyncOperationController.StateChangedEventHandler handler =
                        new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                    aoc.StateChanged += handler;

                    aoc.WaitOperation();

                    aoc.StateChanged -= handler;

                    calcArgs.ErrorsExist = !aoc.Result;
                }
            }
            catch (Exception e)
            {
                m_LastException = e;
            }
            finally
            {
                // Runs on success and failure alike. It turns off the cancel button and detaches
                // the handler CalculateFastTrendData attached, so the shared dialog is not left
                // cancelable for a later operation. Removing a freshly created delegate works
                // because delegates with the same target and method compare equal.
                if (m_ProgressForm != null)
                {
                    m_ProgressForm.CancelationEnabled = false;
                    m_ProgressForm.OperationCanceled -= new EventHandler(ProgressFormOperationCanceledHandler);
                    HideProgressForm();
                }
            }
        }

        /// <summary>
        /// Worker for SetRotationData. The remote setter is called directly, and a plain
        /// AsyncOperationController then waits on the resulting server operation, relaying state to
        /// the dialog. The argument type is checked only after the wait and the clear.
        /// </summary>
        void ThreadSetRotationData(object args)
        {
            if (m_ProgressForm != null)
                m_ProgressShownEvent.WaitOne();

            m_LastException = null;

            if (!(args is SetRotationDataArgs))
                return;
            var rad = args as SetRotationDataArgs;

            try
            {
                // The six values are passed in the order the remote method expects: machine, point
                // number, event, value, vibro point, channel.
                m_AnalysisMode.SetRotationData(
                    rad.MachineID, rad.PointNumber, rad.EventID, rad.Value, rad.VibroPointID, rad.ChannelID);

                using (AsyncOperationController aoc = new AsyncOperationController(m_ConnController))
                {
                    // The later -= uses a new delegate instance, which still removes this one
                    // because delegate equality is by target and method.
                    aoc.StateChanged +=
					new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);

                    aoc.WaitOperation();

                    aoc.StateChanged -=
                        new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                }

                if (m_ProgressForm != null)
                    HideProgressForm();
            }
            catch (Exception e)
            {
                m_LastException = e;

                if (m_ProgressForm != null)
                    HideProgressForm();
            }
        }

        /// <summary>
        /// Worker for SetMachineParamValues. The argument is cast inside the try, so a wrong type
        /// throws InvalidCastException, which is stored and still releases the dialog.
        /// </summary>
        void ThreadSetMachineParamValues(object args)
        {
            if (m_ProgressForm != null)
                m_ProgressShownEvent.WaitOne();

            m_LastException = null;

            try
            {
                m_AnalysisMode.SetMachineParamValues(
                    (Dictionary<Guid, MachineEventParametersValuesDO>)args);

                // The remote setter returns first, and this controller then waits for the
                // server-side operation it started, relaying progress.
                using (AsyncOperationController aoc = new AsyncOperationController(m_ConnController))
                {
                    aoc.StateChanged +=
					new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);

                    aoc.WaitOperation();

                    aoc.StateChanged -=
                        new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
                }

                if (m_ProgressForm != null)
                    HideProgressForm();
            }
            catch (Exception e)
            {
                m_LastException = e;

                if (m_ProgressForm != null)
                    HideProgressForm();
            }
        }

        /// <summary>
        /// Mutable property bag that DeleteNodeData fills one property at a time before handing it
        /// to the worker thread.
        /// </summary>
        private sealed class DeleteNodeDataArgs
        {
            private String m_NodeFullPath;
            private Guid m_MachineID;
            private Guid m_NodeID;
            private DeleteDataNodeType m_NodeType;
            private DateTime m_TimeFrom;
            private DateTime m_TimeTo;
            private DeleteDataModes m_DeleteDataMode;

            public String NodeFullPath
            {
                get { return m_NodeFullPath; }
                set { m_NodeFullPath = value; }
            }

            public Guid MachineID
            {
                get { return m_MachineID; }
                set { m_MachineID = value; }
            }

            public Guid NodeID
            {
                get { return m_NodeID; }
                set { m_NodeID = value; }
            }

            public DeleteDataNodeType NodeType
            {
                get { return m_NodeType; }
                set { m_NodeType = value; }
            }

            public DateTime TimeFrom
            {
                get { return m_TimeFrom; }
                set { m_TimeFrom = value; }
            }

            public DateTime TimeTo
            {
                get { return m_TimeTo; }
                set { m_TimeTo = value; }
            }

            public DeleteDataModes DeleteDataMode
            {
                get { return m_DeleteDataMode; }
                set { m_DeleteDataMode = value; }
            }
        }

		/// <summary>
		/// Worker for DeleteNodeData. It waits on the same shared event, released here by the
		/// marquee dialog's Shown. If args is not a DeleteNodeDataArgs, no remote call is made and
		/// m_Result stays null, but the dialog is still released.
		/// </summary>
		void ThreadDeleteNodeData(object args)
        {
            if (m_ProgressFormMarquee != null)
                m_ProgressShownEvent.WaitOne();

            m_LastException = null;
            try
            {
                if (args is DeleteNodeDataArgs)
                {
                    var dn = args as DeleteNodeDataArgs;
                    // The remote result goes into m_Result as an object. DeleteNodeData returns it
                    // only if it turns out to be a string.
                    m_Result = m_AnalysisMode.DeleteNodeData(
                        dn.NodeFullPath, dn.MachineID,
                        dn.NodeID, dn.NodeType, dn.TimeFrom, dn.TimeTo, dn.DeleteDataMode);
                }
                // Unlike the calculation workers, this path calls HideProgressForm without a null
                // check; HideProgressForm checks each dialog itself.
                HideProgressForm();
            }
            catch (Exception e)
            {
                m_LastException = e;
                HideProgressForm();
            }
        }

        /// <summary>
        /// Worker for GetDatabaseAlarms. It takes no argument and hands the remote dictionary back
        /// through m_Result.
        /// </summary>
        void ThreadGetDatabaseAlarms()
        {
            if (m_ProgressFormMarquee != null)
                m_ProgressShownEvent.WaitOne();

            m_LastException = null;
            try
            {
                m_Result = m_AnalysisMode.GetDatabaseAlarms();
                HideProgressForm();
            }
            catch (Exception e)
            {
                m_LastException = e;
                HideProgressForm();
            }
        }

        /// <summary>
        /// Worker for DeleteDatas. The argument is cast to Guid[] inside the try, so a wrong type
        /// is stored as the operation's error.
        /// </summary>
        void ThreadDeleteDatas(object args)
        {
            if (m_ProgressFormMarquee != null)
                m_ProgressShownEvent.WaitOne();

            m_LastException = null;
            try
            {
                Guid[] ids = (Guid[])args;
                m_AnalysisMode.DeleteDatas(ids);
                HideProgressForm();
            }
            catch (Exception e)
            {
                m_LastException = e;
                HideProgressForm();
            }
        }

        /// <summary>
        /// Passes the stored worker error, or null if none was recorded, to the connection
        /// controller with the operation name; how it is surfaced is decided there.
        /// </summary>
        private void CheckLastException(string opName)
        {
            m_ConnController.CheckException(m_LastException, opName);
        }

        /// <summary>
        /// Resets progress to 0 and clears the activity because the dialog instance is shared
        /// across operations. ShowDialog blocks the calling thread, owned by the connection
        /// controller's DialogOwner, until the dialog closes.
        /// </summary>
        private void ShowProgressForm(string OperatioName)
        {
            m_ProgressForm.Operation = OperatioName;
            m_ProgressForm.Progress = 0;
            m_ProgressForm.Activity = "";
            m_ProgressForm.ShowDialog(m_ConnController.DialogOwner);
        }

        /// <summary>
        /// The operation name is used as both caption and activity text, since this dialog shows no
        /// percentage.
        /// </summary>
        private void ShowProgressFormMarquee(string OperatioName)
        {
            m_ProgressFormMarquee.Operation = OperatioName;
            m_ProgressFormMarquee.Activity = OperatioName;
            m_ProgressFormMarquee.ShowDialog(m_ConnController.DialogOwner);
        }
 
        /// <summary>
        /// HideProgressForm sets both dialogs to CanClose, so workers do not need to know which dialog
        /// their caller showed.
        /// </summary>
        private void HideProgressForm()
        {
            if (m_ProgressForm != null)
                m_ProgressForm.State = OperationStateInProgressForm.CanClose;
            if (m_ProgressFormMarquee != null)
                m_ProgressFormMarquee.State = OperationStateInProgressForm.CanClose;
        }
		#endregion

        /// <summary>
        /// This is the pattern every synchronous method follows: connection check, remote call, and
        /// any exception handed to CheckException under the same localized key. If CheckException
        /// returns instead of throwing, the method returns null. This call goes through the
        /// arc-trend converter, passing pointCount and both prognosis depths unchanged.
        /// </summary>
        public IDictionary<DataIdentifierDO, TrendDataBaseDO> GetArcTrendsData(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime, int pointCount, double shortPrognosisDepth, double longPrognosisDepth)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetArcTrendsData"));
            IDictionary<DataIdentifierDO, TrendDataBaseDO> result = null;
            try
            {
                result = m_AnalysisModeTrends.GetArcTrendsData(paramIds, beginDateTime, endDateTime, pointCount, shortPrognosisDepth, longPrognosisDepth);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetArcTrendsData"));
            }
            return result;
        }
        /// <summary>
        /// Same wrapper as GetArcTrendsData, but without point count or prognosis arguments, and
        /// the result holds raw rather than reduced trend values.
        /// </summary>
        public IDictionary<DataIdentifierDO, TrendRawDataBaseDO> GetArcTrendsRawData(IList<DataIdentifierDO> paramIds, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetArcTrendsRawData"));
            IDictionary<DataIdentifierDO, TrendRawDataBaseDO> result = null;
            try
            {
                result = m_AnalysisModeTrends.GetArcTrendsRawData(paramIds, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetArcTrendsRawData"));
            }
            return result;
        }
        /// <summary>
        /// Calls the remote object directly, while the matching structure getter below goes through
        /// the converter.
        /// </summary>
        public TrendsFamilyDataDO GetPointParameterTrends(Guid machineID, Guid pointID, DirectionTypes directionType, DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smPointName)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetPointParameterTrends"));
            TrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetPointParameterTrends(machineID, pointID, directionType, beginDateTime, endDateTime, smPointName);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetPointParameterTrends"));
            }
            return result;
        }

        /// <summary>
        /// Uses the "GetPointParameterTrends" key, so failures report under the same operation name
        /// as GetPointParameterTrends.
        /// </summary>
        public TrendsFamilyDO GetPointParameters(Guid machineID, Guid pointID, DirectionTypes directionType, NamesPointsShowModes smPointName)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetPointParameterTrends"));
            TrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeTrends.GetPointParameters(machineID, pointID, directionType, smPointName);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetPointParameterTrends"));
            }
            return result;
        }

        /// <summary>
        /// Channel-specific variant of the point trend call; channelSettingID selects the channel
        /// and is passed through unchanged.
        /// </summary>
        public TrendsFamilyDataDO GetORTPointParameterTrends(Guid machineID, Guid pointID, Guid channelSettingID, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetORTPointParameterTrends"));
            TrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetORTPointParameterTrends(machineID, pointID, channelSettingID, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetORTPointParameterTrends"));
            }
            return result;
        }

        /// <summary>
        /// Shares its error key with GetORTPointParameterTrends and reads through the converter
        /// rather than the remote object.
        /// </summary>
        public TrendsFamilyDO GetORTPointParameter(Guid machineID, Guid pointID, Guid channelSettingID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetORTPointParameterTrends"));
            TrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeTrends.GetORTPointParameter(machineID, pointID, channelSettingID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetORTPointParameterTrends"));
            }
            return result;
        }

        /// <summary>
        /// Returns trend data for one regime parameter, addressed by machine and point, within the
        /// given time range.
        /// </summary>
        public TrendsFamilyDataDO GetSingleRegimeParameterTrend(Guid machineID, Guid pointID, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSingleRegimeParameterTrend"));
            TrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetSingleRegimeParameterTrend(machineID, pointID, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSingleRegimeParameterTrend"));
            }
            return result;
        }

        /// <summary>
        /// Structure-only counterpart of GetSingleRegimeParameterTrend, sharing its error key; it
        /// goes through the converter.
        /// </summary>
        public TrendsFamilyDO GetParameter(Guid machineID, Guid pointID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSingleRegimeParameterTrend"));
            TrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeTrends.GetParameter(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSingleRegimeParameterTrend"));
            }
            return result;
        }

        /// <summary>
        /// Machine-wide regime trends over a time range, fetched directly from the remote object.
        /// </summary>
        public TrendsFamilyDataDO GetRegimeParameterTrends(Guid machineID, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetRegimeParameterTrends"));
            TrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetRegimeParameterTrends(machineID, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetRegimeParameterTrends"));
            }
            return result;
        }

        /// <summary>
        /// Counterpart of GetRegimeParameterTrends that needs only the machine identifier; it reads
        /// through the converter under the same error key.
        /// </summary>
        public TrendsFamilyDO GetRegimeParameters(Guid machineID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetRegimeParameterTrends"));
            TrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeTrends.GetRegimeParameters(machineID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetRegimeParameterTrends"));
            }
            return result;
        }

        /// <summary>
        /// Single formula parameter trend, addressed by machine and parameter identifier.
        /// </summary>
        public TrendsFamilyDataDO GetSingleMachineFormulaTrend(Guid machineID, Guid parameterID, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSingleMachineFormulaTrend"));
            TrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetSingleMachineFormulaTrend(machineID, parameterID, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSingleMachineFormulaTrend"));
            }
            return result;
        }

        /// <summary>
        /// Shares the "GetSingleMachineFormulaTrend" key with the data call above; it reads through
        /// the converter.
        /// </summary>
        public TrendsFamilyDO GetMachineFormula(Guid machineID, Guid parameterID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSingleMachineFormulaTrend"));
            TrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeTrends.GetMachineFormula(machineID, parameterID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSingleMachineFormulaTrend"));
            }
            return result;
        }

        /// <summary>
        /// All formula trends for a machine over the given time range.
        /// </summary>
        public TrendsFamilyDataDO GetMachineFormulaTrends(Guid machineID, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMachineFormulaTrends"));
            TrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetMachineFormulaTrends(machineID, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetMachineFormulaTrends"));
            }
            return result;
        }

        /// <summary>
        /// Structure counterpart of GetMachineFormulaTrends, using the same error key and the
        /// converter.
        /// </summary>
        public TrendsFamilyDO GetMachineFormulas(Guid machineID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMachineFormulaTrends"));
            TrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeTrends.GetMachineFormulas(machineID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetMachineFormulaTrends"));
            }
            return result;
        }

        /// <summary>
        /// Family trends for a machine, with smPointName passed through to the server unchanged.
        /// </summary>
        public TrendsFamilyDataDO GetArcTrends(Guid machineID, Guid familyID, DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smPointName)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetArcTrends"));
            TrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetArcTrends(machineID, familyID, beginDateTime, endDateTime, smPointName);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetArcTrends"));
            }
            return result;
        }

        /// <summary>
        /// Uses the "GetArcTrends" error key although it calls GetFamilyParameters on the
        /// converter.
        /// </summary>
        public TrendsFamilyDO GetFamilyParameters(Guid machineID, Guid familyID, NamesPointsShowModes smPointName)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetArcTrends"));
            TrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeTrends.GetFamilyParameters(machineID, familyID, smPointName);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetArcTrends"));
            }
            return result;
        }

        /// <summary>
        /// APF trend data for one channel of a point. Unlike the other trend getters, it takes no
        /// time range.
        /// </summary>
        public TrendsFamilyAPFDataDO GetAPFDataTrends(Guid machineID, Guid pointID, Guid channelSettingID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetAPFDataTrends"));
            TrendsFamilyAPFDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetAPFDataTrends(machineID, pointID, channelSettingID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetAPFDataTrends"));
            }
            return result;
        }

        /// <summary>
        /// Trends addressed by DataIdentifierDO values instead of machine and point identifiers;
        /// the array is passed as given.
        /// </summary>
        public DataIdentifierTrendsFamilyDataDO GetDataIdentifierTrends(DataIdentifierDO[] dataIdentifiers, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetDataIdentifierTrends"));
            DataIdentifierTrendsFamilyDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetDataIdentifierTrends(dataIdentifiers, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetDataIdentifierTrends"));
            }
            return result;
        }

        /// <summary>
        /// The signal type narrows the inspection list; the next three methods are variants without
        /// that filter.
        /// </summary>
        public SignalPointInspectionListDO GetSignalPointInspectionList(Guid machineID, Guid pointID, SignalTypes signalType)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSignalPointInspectionList"));
            SignalPointInspectionListDO result = null;
            try
            {
                result = m_AnalysisMode.GetSignalPointInspectionList(machineID, pointID, signalType);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSignalPointInspectionList"));
            }
            return result;
        }

        public SignalPointInspectionListDO GetSignalORTPointInspectionList(Guid machineID, Guid pointID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSignalORTPointInspectionList"));
            SignalPointInspectionListDO result = null;
            try
            {
                result = m_AnalysisMode.GetSignalORTPointInspectionList(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSignalORTPointInspectionList"));
            }
            return result;
        }

        public SignalPointInspectionListDO GetLongSignalElementPointInspectionList(Guid machineID, Guid pointID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetLongSignalElementPointInspectionList"));
            SignalPointInspectionListDO result = null;
            try
            {
                result = m_AnalysisMode.GetLongSignalElementPointInspectionList(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetLongSignalElementPointInspectionList"));
            }
            return result;
        }

        /// <summary>
        /// The only inspection-list call that also takes a time range.
        /// </summary>
        public SignalPointInspectionListDO GetLongSignalMachinePointInspectionList(Guid machineID, Guid pointID, DateTime beginDateTime, DateTime endDateTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetLongSignalMachinePointInspectionList"));
            SignalPointInspectionListDO result = null;
            try
            {
                result = m_AnalysisMode.GetLongSignalMachinePointInspectionList(machineID, pointID, beginDateTime, endDateTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetLongSignalMachinePointInspectionList"));
            }
            return result;
        }

        /// <summary>
        /// Orbit inspection list. The ORT variant below differs only in the remote method and error
        /// key.
        /// </summary>
        public OrbitPointInspectionListDO GetOrbitPointInspectionList(Guid machineID, Guid pointID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetOrbitPointInspectionList"));
            OrbitPointInspectionListDO result = null;
            try
            {
                result = m_AnalysisMode.GetOrbitPointInspectionList(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetOrbitPointInspectionList"));
            }
            return result;
        }

        public OrbitPointInspectionListDO GetOrbitORTPointInspectionList(Guid machineID, Guid pointID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetOrbitORTPointInspectionList"));
            OrbitPointInspectionListDO result = null;
            try
            {
                result = m_AnalysisMode.GetOrbitORTPointInspectionList(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetOrbitORTPointInspectionList"));
            }
            return result;
        }
        
        /// <summary>
        /// Fetches channel data for the given data identifiers, filtered by signal type. On a
        /// swallowed failure the result is null, not an empty array.
        /// </summary>
        public SignalChannelDataDO[] GetSignalChannelDatas(Guid[] dataIds, SignalTypes signalType)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSignalChannelDatas"));
            SignalChannelDataDO[] result = null;
            try
            {
                result = m_AnalysisMode.GetSignalChannelDatas(dataIds, signalType);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSignalChannelDatas"));
            }
            return result;
        }

        public SignalChannelDataDO[] GetSignalORTChannelDatas(Guid[] dataIds)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSignalORTChannelDatas"));
            SignalChannelDataDO[] result = null;
            try
            {
                result = m_AnalysisMode.GetSignalORTChannelDatas(dataIds);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSignalORTChannelDatas"));
            }
            return result;
        }

        public SignalChannelDataDO[] GetLongSignalChannelDatas(Guid[] dataIds)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetLongSignalChannelDatas"));
            SignalChannelDataDO[] result = null;
            try
            {
                result = m_AnalysisMode.GetLongSignalChannelDatas(dataIds);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetLongSignalChannelDatas"));
            }
            return result;
        }

        /// <summary>
        /// Nothing is returned, so a failure is visible to the caller only through what
        /// CheckException does with it.
        /// </summary>
        public void SetMeasurementCommens(Guid dataId, string comments)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("SetMeasurementCommens"));
            try
            {
                m_AnalysisMode.SetMeasurementCommens(dataId, comments);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("SetMeasurementCommens"));
            }
        }

        /// <summary>
        /// Maps each data identifier to its path object; both the array and its contents come from
        /// the server.
        /// </summary>
        public DataPathDO[] GetSignalDataPath(Guid[] datasId)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetSignalDataPath"));
            DataPathDO[] result = null;
            try
            {
                result = m_AnalysisMode.GetSignalDataPath(datasId);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetSignalDataPath"));
            }
            return result;
        }

        /// <summary>
        /// Inspection identifiers are passed as a list together with one point. The ORT variant
        /// below follows the same shape.
        /// </summary>
        public List<OrbitPointDataDO> GetOrbitPointData(List<Guid> inspectionId, Guid pointID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetOrbitPointData"));
            List<OrbitPointDataDO> result = null;
            try
            {
                result = m_AnalysisMode.GetOrbitPointData(inspectionId, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetOrbitPointData"));
            }
            return result;
        }

        public List<OrbitPointDataDO> GetOrbitORTPointData(List<Guid> inspectionId, Guid pointID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetOrbitORTPointData"));
            List<OrbitPointDataDO> result = null;
            try
            {
                result = m_AnalysisMode.GetOrbitORTPointData(inspectionId, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetOrbitORTPointData"));
            }
            return result;
        }
        /// <summary>
        /// Lookup tables of integer-to-text pairs, keyed by reference table identifier, fetched in
        /// one call with no arguments.
        /// </summary>
        public IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> GetDiscreteTrendValues()
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetDiscreteTrendValues"));
            IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> result = null;
            try
            {
                result = m_AnalysisMode.GetDiscreteTrendValues();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetDiscreteTrendValues"));
            }
            return result;
        }

        /// <summary>
        /// Goes through the converter and reports, for each identifier, whether any data exists in
        /// the time range.
        /// </summary>
        public IDictionary<DataIdentifierDO, Boolean> GetArcTrendDataPresence(IList<DataIdentifierDO> paramIds, DateTime beginTime, DateTime endTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetArcTrendDataPresence"));
            IDictionary<DataIdentifierDO, Boolean> result = null;
            try
            {
                result = m_AnalysisModeTrends.GetArcTrendDataPresence(paramIds, beginTime, endTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetArcTrendDataPresence"));
            }
            return result;
        }

        /// <summary>
        /// Goes through the converter and returns slices keyed by their time stamp.
        /// </summary>
        public IDictionary<DateTime, TrendsSliceDO> GetArcTrendSlices(IList<DataIdentifierDO> paramIds, DateTime beginTime, DateTime endTime)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetArcTrendSlices"));
            IDictionary<DateTime, TrendsSliceDO> result = null;
            try
            {
                result = m_AnalysisModeTrends.GetArcTrendSlices(paramIds, beginTime, endTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetArcTrendSlices"));
            }
            return result;

        }

        /// <summary>
        /// Uses the fast-trends interface; family is a cached item from GetFamiliesForFastTrends
        /// and is passed as is.
        /// </summary>
        public FastTrendsFamilyDO GetFastTrendsFamily(Guid machineID, Guid sliceID, FamilyInfoCacheItem family)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetFastTrendsFamily"));
            FastTrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeFastTrends.GetFastTrendsFamily(machineID, sliceID, family);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetFastTrendsFamily"));
            }
            return result;
        }

        /// <summary>
        /// Fast trend for a single channel within a slice, read through the same fast-trends
        /// interface.
        /// </summary>
        public FastTrendsFamilyDO GetFastTrendsChannel(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetFastTrendsChannel"));
            FastTrendsFamilyDO result = null;
            try
            {
                result = m_AnalysisModeFastTrends.GetFastTrendsChannel(machineID, pointID, channelSettingID, sliceID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetFastTrendsChannel"));
            }
            return result;
        }

        /// <summary>
        /// Background deletion under the marquee dialog. This method does not clear m_LastException
        /// itself; the worker clears it once the dialog is shown.
        /// </summary>
        public void DeleteDatas(Guid[] datasID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("DeleteDatas");
            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                if (m_ProgressFormMarquee != null)
                    m_ProgressShownEvent.Reset();

                Thread thr = new Thread(ThreadDeleteDatas);
                thr.Name = @"ThreadDeleteDatas";
                thr.CurrentCulture = Application.CurrentCulture;
                thr.CurrentUICulture = Application.CurrentCulture;
                // The worker is started before ShowDialog because ShowDialog blocks this thread.
                // The worker does nothing until the dialog's Shown sets the event.
                thr.Start(datasID);

                if (m_ProgressFormMarquee != null)
                    ShowProgressFormMarquee(m_ActivityName);

                // Errors from the worker stay in m_LastException and are raised after Join.
                thr.Join();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            // Runs after the catch as well, so a worker error is raised even when thread start-up
            // itself succeeded.
            CheckLastException(m_ActivityName);
        }
        /// <summary>
        /// Calls the same remote DeleteDatas as DeleteDatas above, but on the calling thread, with
        /// no dialog and no worker.
        /// </summary>
        public void DeleteChannelDatas(Guid[] datasID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("DeleteChannelDatas"));
            try
            {
                m_AnalysisMode.DeleteDatas(datasID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("DeleteChannelDatas"));
            }
        }

        /// <summary>
        /// Machines and event types are passed as arrays; the returned DateTime array is used as
        /// the server provides it.
        /// </summary>
        public DateTime[] GetMinMaxDatesForMeasurementData(Guid[] machineIDs, MachineEventTypes[] eventTypes)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMinMaxDatesForMeasurementData"));
            DateTime[] result = null;
            try
            {
                result = m_AnalysisMode.GetMinMaxDatesForMeasurementData(machineIDs, eventTypes);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetMinMaxDatesForMeasurementData"));
            }
            return result;
        }

        public InspectionsListDO GetInspectionsList(Guid machineID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetInspectionsList"));
            InspectionsListDO result = null;
            try
            {
                result = m_AnalysisMode.GetInspectionsList(machineID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetInspectionsList"));
            }
            return result;
        }

        /// <summary>
        /// This method and the next four are plain synchronous wrappers that modify or remove
        /// inspection data by event or recommendation identifier.
        /// </summary>
        public void DeleteInspection(Guid eventID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("DeleteInspection"));
            try
            {
                m_AnalysisMode.DeleteInspection(eventID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("DeleteInspection"));
            }
        }

        public void SetInspectionBasic(Guid eventID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("SetInspectionBasic"));
            try
            {
                m_AnalysisMode.SetInspectionBasic(eventID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("SetInspectionBasic"));
            }
        }

        public void SetInspectionComment(Guid eventID, String comment)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("SetInspectionComment"));
            try
            {
                m_AnalysisMode.SetInspectionComment(eventID, comment);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("SetInspectionComment"));
            }
        }

        public void SetInspectionRecommendation(Guid eventID, InspectionRecommendationDO recomendation)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("SetInspectionRecommendation"));
            try
            {
                m_AnalysisMode.SetInspectionRecommendation(eventID, recomendation);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("SetInspectionRecommendation"));
            }
        }

        public void DeleteInspectionRecommendation(Guid eventRecomendationID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("DeleteInspectionRecommendation"));
            try
            {
                m_AnalysisMode.DeleteInspectionRecommendation(eventRecomendationID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("DeleteInspectionRecommendation"));
            }
        }

        /// <summary>
        /// Missing-data details for a single inspection event.
        /// </summary>
        public InspectionMissingDataDO GetInspectionMissingData(Guid eventID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetInspectionMissingData"));
            InspectionMissingDataDO result = null;
            try
            {
                result = m_AnalysisMode.GetInspectionMissingData(eventID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetInspectionMissingData"));
            }
            return result;
        }

        /// <summary>
        /// The returned dictionary can be passed back to SetMachineParamValues after editing.
        /// </summary>
        public Dictionary<Guid, MachineEventParametersValuesDO> GetMachineParamValues(Guid machineID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMachineParamValues"));
            Dictionary<Guid, MachineEventParametersValuesDO> result = null;
            try
            {
                result = m_AnalysisMode.GetMachineParamValues(machineID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetMachineParamValues"));
            }
            return result;
        }

        /// <summary>
        /// Runs the remote setter on a worker under the percentage dialog. m_LastException is
        /// cleared here and again by the worker once the dialog is shown.
        /// </summary>
        public void SetMachineParamValues(Dictionary<Guid, MachineEventParametersValuesDO> values)
        {
            m_LastException = null;
            m_ActivityName = ResourceLoaderStr.GetString("CalcInspectionOperation");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                // Reset before starting the worker, so the worker cannot pass WaitOne on a signal
                // left from an earlier dialog.
                if (m_ProgressForm != null)
                    m_ProgressShownEvent.Reset();

                Thread thr = new Thread(ThreadSetMachineParamValues);
                thr.Name = @"ThreadSetRotationData";
                thr.CurrentCulture = Application.CurrentCulture;
                thr.CurrentUICulture = Application.CurrentCulture;
                thr.Start(values);

                // ShowDialog blocks here until the dialog closes. The worker calls
                // HideProgressForm after its work, which sets the dialog state to CanClose. Join then
                // waits for the worker to finish its remaining steps.
                if (m_ProgressForm != null)
                    ShowProgressForm(m_ActivityName);

                // Join follows the dialog's return, so CheckLastException reads m_LastException
                // only after the worker has finished writing it.
                thr.Join();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);
        }

        /// <summary>
        /// errorsExist starts false and is copied from the worker's args after Join. If any
        /// exception is caught here, it stays false.
        /// </summary>
        public void CalculateInspectionData(List<Guid> machineIDs, out bool errorsExist)
        {
            m_LastException = null;
            m_ActivityName = ResourceLoaderStr.GetString("CalcInspectionOperation");
            errorsExist = false;

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                if (m_ProgressForm != null)
                    m_ProgressShownEvent.Reset();

                // The args object is kept here so its ErrorsExist, written by the worker, can be
                // read after Join.
                CalculateInspectionArgs args = new CalculateInspectionArgs(machineIDs, false);

                Thread thr = new Thread(ThreadCalculateInspectionData);
                thr.Name = @"ThreadCalculateInspectionData";
                thr.CurrentCulture = Application.CurrentCulture;
                thr.CurrentUICulture = Application.CurrentCulture;
                thr.Start(args);

                if (m_ProgressForm != null)
                    ShowProgressForm(m_ActivityName);

                thr.Join();
                // Read only after Join, when the worker has finished writing ErrorsExist.
                errorsExist = args.ErrorsExist;
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);
        }

        /// <summary>
        /// Same flow as CalculateInspectionData, but the dialog offers cancellation, which is
        /// forwarded to the remote operation.
        /// </summary>
        public void CalculateFastTrendData(Guid machineID, Guid sliceID, out bool errorsExist)
        {
            m_LastException = null;
            m_ActivityName = ResourceLoaderStr.GetString("CalcFastTrendOperation");
            errorsExist = false;

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                if (m_ProgressForm != null)
                    m_ProgressShownEvent.Reset();

                CalculateFastTrendArgs args = new CalculateFastTrendArgs(machineID, sliceID, false);

                Thread thr = new Thread(ThreadCalculateFastTrendData);
                thr.Name = @"ThreadCalculateFastTrendData";
                thr.CurrentCulture = Application.CurrentCulture;
                thr.CurrentUICulture = Application.CurrentCulture;
                thr.Start(args);

                if (m_ProgressForm != null)
                {
                    // Attached before the dialog is shown and detached in the worker's finally.
                    // The worker waits for Shown before reaching that finally, so the detach
                    // always comes after this attach.
                    m_ProgressForm.OperationCanceled += 
                        new EventHandler(ProgressFormOperationCanceledHandler);
                    m_ProgressForm.CancelationEnabled = true;

                    ShowProgressForm(m_ActivityName);
                }

                thr.Join();
                errorsExist = args.ErrorsExist;
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);
        }

        /// <summary>
        /// Read-only argument bag for ThreadSetRotationData; all six values are fixed in the
        /// constructor.
        /// </summary>
        private sealed class SetRotationDataArgs
        {
            public readonly Guid EventID;
            public readonly int PointNumber;
            public readonly Guid MachineID;
            public readonly float Value;
            public readonly Guid VibroPointID;
            public readonly Guid ChannelID;

            public SetRotationDataArgs(Guid machineID, int pointNumber, Guid eventID, float value, 
                Guid vibroPointID, Guid channelID)
            {
                EventID = eventID;
                PointNumber = pointNumber;
                MachineID = machineID;
                Value = value;
                VibroPointID = vibroPointID;
                ChannelID = channelID;
            }
        }

        /// <summary>
        /// Packs the arguments into SetRotationDataArgs and runs them on a worker under the
        /// percentage dialog, following the same Reset, Start, ShowDialog, Join and
        /// CheckLastException order as the other dialog-backed calls.
        /// </summary>
        public void SetRotationData(Guid machineID, int pointNumber, Guid eventID, float value,
            Guid vibroPointID, Guid channelID)
        {
            m_LastException = null;
            m_ActivityName = ResourceLoaderStr.GetString("CalcInspectionOperation");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                if (m_ProgressForm != null)
                    m_ProgressShownEvent.Reset();

                SetRotationDataArgs args = new SetRotationDataArgs(machineID, pointNumber,
                    eventID, value, vibroPointID, channelID);

                Thread thr = new Thread(ThreadSetRotationData);
                thr.Name = @"ThreadSetRotationData";
                thr.CurrentCulture = Application.CurrentCulture;
                thr.CurrentUICulture = Application.CurrentCulture;
                thr.Start(args);

                if (m_ProgressForm != null)
                    ShowProgressForm(m_ActivityName);

                thr.Join();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);
        }

        /// <summary>
        /// Returns 0 if the remote call fails and CheckException returns without throwing.
        /// </summary>
        public float GetRotationData(Guid machineID, int pointNumber, Guid eventID)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetRotationData"));

            float retVal = 0;
            try
            {
                retVal = m_AnalysisMode.GetRotationData(machineID, pointNumber, eventID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetRotationData"));
            }
            return retVal;
        }

        /// <summary>
        /// Background fetch under the marquee dialog, returning the result through m_Result.
        /// </summary>
        public Dictionary<Guid, SubEntitiesDO> GetDatabaseAlarms()
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetDatabaseAlarms"));
            m_ActivityName = ResourceLoaderStr.GetString("GetDatabaseAlarms");

            Dictionary<Guid, SubEntitiesDO> result = null;
            try
            {
                if (m_ProgressFormMarquee != null)
                    m_ProgressShownEvent.Reset();

                // Cleared before the worker starts, so a value left by an earlier operation cannot
                // be returned.
                m_Result = null;
                Thread thr = new Thread(ThreadGetDatabaseAlarms);
                thr.Name = @"ThreadGetDatabaseAlarms";
                thr.CurrentCulture = Application.CurrentCulture;
                thr.CurrentUICulture = Application.CurrentCulture;
                thr.Start();

                if (m_ProgressFormMarquee != null)
                    ShowProgressFormMarquee(m_ActivityName);

                thr.Join();

                // The cast with as yields null if the worker failed or stored another type.
                result = m_Result as Dictionary<Guid, SubEntitiesDO>;
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetDatabaseAlarms"));
            }
            CheckLastException(m_ActivityName);
            return result;
        }

        /// <summary>
        /// Returns a nested dictionary of identifiers from the server, with no arguments.
        /// </summary>
        public Dictionary<Guid, Dictionary<Guid, Guid[]>> GetLongSignalPointsForGUI()
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetLongSignalPointsForGUI"));

            Dictionary<Guid, Dictionary<Guid, Guid[]>> retVal = null;
            try
            {
                retVal = m_AnalysisMode.GetLongSignalPointsForGUI();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetLongSignalPointsForGUI"));
            }
            return retVal;
        }

        public Dictionary<Guid, Dictionary<Guid, Guid[]>> GetAPFRunUpCoastDownPointsForGUI()
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetAPFRunUpCoastDownPointsForGUI"));

            Dictionary<Guid, Dictionary<Guid, Guid[]>> retVal = null;
            try
            {
                retVal = m_AnalysisMode.GetAPFRunUpCoastDownPointsForGUI();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetAPFRunUpCoastDownPointsForGUI"));
            }
            return retVal;
        }

        /// <summary>
        /// Both time bounds are passed through unchanged. The long-signal variant below differs
        /// only in the remote method and error key.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetORTPointsToDisplay(DateTime timeFrom, DateTime timeTo)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetORTPointsToDisplay"));

            Dictionary<Guid, List<Guid>> retVal = null;
            try
            {
                retVal = m_AnalysisMode.GetORTPointsToDisplay(timeFrom, timeTo);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetORTPointsToDisplay"));
            }
            return retVal;
        }

        public Dictionary<Guid, List<Guid>> GetLongSignalsToDisplay(DateTime timeFrom, DateTime timeTo)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetLongSignalsToDisplay"));

            Dictionary<Guid, List<Guid>> retVal = null;
            try
            {
                retVal = m_AnalysisMode.GetLongSignalsToDisplay(timeFrom, timeTo);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetLongSignalsToDisplay"));
            }
            return retVal;
        }

        /// <summary>
        /// Point alarms within a time range; it returns null on a swallowed failure.
        /// </summary>
        public PointAlarmsDO GetPointAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime timeTo)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetPointAlarms"));

            PointAlarmsDO retVal = null;
            try
            {
                retVal = m_AnalysisMode.GetPointAlarms(machineID, pointID, timeFrom, timeTo);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetPointAlarms"));
            }
            return retVal;

        }

        /// <summary>
        /// Maps identifiers to event status types for one orbit point within the time range.
        /// </summary>
        public Dictionary<Guid, EventStatusTypes> GetOrbitAlarms(Guid machineID, Guid pointID, DateTime timeFrom, DateTime timeTo)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetOrbitAlarms"));

            Dictionary<Guid, EventStatusTypes> retVal = null;
            try
            {
                retVal = m_AnalysisMode.GetOrbitAlarms(machineID, pointID, timeFrom, timeTo);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetOrbitAlarms"));
            }
            return retVal;

        }

        /// <summary>
        /// Background node deletion under the marquee dialog. If the worker stores a string, say
        /// "x", it is returned at once and CheckLastException is skipped. If the worker failed,
        /// m_Result stays null, the error goes through CheckLastException, and the result is an
        /// empty string.
        /// </summary>
        public String DeleteNodeData(String nodeFullPath, Guid machineID, Guid nodeID, DeleteDataNodeType nodeType,
            DateTime timeFrom, DateTime timeTo, DeleteDataModes deleteDataMode)
        {
            m_LastException = null;
			m_ActivityName = ResourceLoaderStr.GetString("DeleteDatas");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                if (m_ProgressFormMarquee != null)
                    m_ProgressShownEvent.Reset();

                // Arguments are copied one by one into a fresh bag, which only the worker reads
                // after the start.
                DeleteNodeDataArgs args = new DeleteNodeDataArgs();
                args.NodeFullPath = nodeFullPath;
                args.MachineID = machineID;
                args.NodeID = nodeID;
                args.NodeType = nodeType;
                args.TimeFrom = timeFrom;
                args.TimeTo = timeTo;
                args.DeleteDataMode = deleteDataMode;

                m_Result = null;
                Thread thr = new Thread(ThreadDeleteNodeData);
                thr.Name = @"ThreadDeleteNodeData";
                thr.CurrentCulture = Application.CurrentCulture;
                thr.CurrentUICulture = Application.CurrentCulture;
                thr.Start(args);

                if (m_ProgressFormMarquee != null)
                    ShowProgressFormMarquee(m_ActivityName);
                
                thr.Join();
                if (m_Result is String)
                    return m_Result as String;
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);
            return string.Empty;
        }

        /// <summary>
        /// Returns the remote list directly; after a swallowed failure the method returns null.
        /// </summary>
        public List<FamilyInfoCacheItem> GetFamiliesForFastTrends(Guid machineID, Guid sliceID, bool getExtended)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetFamiliesForFastTrends");
            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                return m_AnalysisMode.GetFamiliesForFastTrends(machineID, sliceID, getExtended);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);
            return null;
        }

        /// <summary>
        /// m_LastException is cleared first and nothing sets it before CheckLastException, so that
        /// call passes null.
        /// </summary>
        public Dictionary<Guid, FastTrendInspectionInfoDO> GetMachineTrendsDates(Guid machineID)
        {
            m_LastException = null;
            m_ActivityName = ResourceLoaderStr.GetString("GetMachineTrendsDates");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                return m_AnalysisMode.GetMachineTrendsDates(machineID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            CheckLastException(m_ActivityName);
            return null;
        }

        /// <summary>
        /// Returns the remote dictionary directly, or null after a swallowed failure.
        /// </summary>
        public Dictionary<Guid, FastTrendInspectionInfoDO> GetPointTrendsDates(Guid machineID, Guid pointID)
        {
            m_LastException = null;
            m_ActivityName = ResourceLoaderStr.GetString("GetPointTrendsDates");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                return m_AnalysisMode.GetPointTrendsDates(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            return null;

        }

        /// <summary>
        /// A synchronous delete of one trend slice by identifier, with nothing returned.
        /// </summary>
        public void DeleteTrendSlice(Guid sliceID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("DeleteTrendSlice");
            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                m_AnalysisMode.DeleteTrendSlice(sliceID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }
        }

        /// <summary>
        /// Clears m_LastException but returns null after a swallowed failure without calling
        /// CheckLastException.
        /// </summary>
        public Dictionary<Guid, DateTime> GetPointStopWaysDates(Guid machineID, Guid pointID)
        {
            m_LastException = null;
            m_ActivityName = ResourceLoaderStr.GetString("GetPointStopWaysDates");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                return m_AnalysisMode.GetPointStopWaysDates(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            return null;
        }

        /// <summary>
        /// RTTrends for one channel of a point within a slice; it returns null after a swallowed
        /// failure.
        /// </summary>
        public RTTrends GetPointStopWays(Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetPointStopWays");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                return m_AnalysisMode.GetPointStopWays(machineID, pointID, channelSettingID, sliceID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            return null;

        }

        /// <summary>
        /// Sends the settings object as given; nothing is returned.
        /// </summary>
        public void SetUserSettings(UserSettingsDO userSettings)
        {
            m_ActivityName = ResourceLoaderStr.GetString("SetUserSettings");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                m_AnalysisMode.SetUserSettings(userSettings);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

        }

        /// <summary>
        /// Both event lists are passed as given; the server decides how they are applied.
        /// </summary>
        public void SetMachineRegime(List<Guid> eventsToRunning, List<Guid> eventsToStop)
        {
            m_ActivityName = ResourceLoaderStr.GetString("SetMachineRegime");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                m_AnalysisMode.SetMachineRegime(eventsToRunning, eventsToStop);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }
        }

        /// <summary>
        /// Deletes synchronization data for a machine and tachometer point with a single remote
        /// call.
        /// </summary>
        public void DeleteSynchroData(Guid machineID, Guid tachoPointID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("DeleteSynchroData");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                m_AnalysisMode.DeleteSynchroData(machineID, tachoPointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

        }

        /// <summary>
        /// The defaults are assigned before the connection check, which satisfies C#'s rule that
        /// out parameters are assigned on every normal return, including when the catch swallows a
        /// failure.
        /// </summary>
        public void GetMinMaxEventTime(out DateTime minEventTime, out DateTime maxEventTime)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetMinMaxEventTime");
            // The defaults span the widest range. The remote call narrows them through out
            // parameters, and they stay unchanged if the call fails.
            minEventTime = DateTime.MinValue;
            maxEventTime = DateTime.MaxValue;

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                m_AnalysisMode.GetMinMaxEventTime(out minEventTime, out maxEventTime);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

        }


        /// <summary>
        /// The fallback array holds filter.Length null entries: three filters give three nulls if
        /// the call fails and CheckException returns. A null filter throws at Length before the
        /// connection check. The cast to IGetShaftCLData sits outside the try, so its failure is
        /// not routed through CheckException.
        /// </summary>
        public ShaftCentralLineDO[] GetArcTrendsShaftCL(ShaftCLFilterDO[] filter)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetArcTrendsShaftCL");
            ShaftCentralLineDO[] cl = new ShaftCentralLineDO[filter.Length];

            m_ConnController.CheckConnectionException(m_ActivityName);

            IGetShaftCLData GetShaftCLData = (IGetShaftCLData)m_ConnController.RemoteType;

            try
            {
                cl = GetShaftCLData.GetArcTrendsShaftCL(filter);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }
            return cl;
        }

        /// <summary>
        /// Same structure as GetArcTrendsShaftCL, calling the fast-trends variant on the shaft
        /// centre-line interface.
        /// </summary>
        public ShaftCentralLineDO[] GetFastTrendsShaftCL(ShaftCLFilterDO[] filter)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetFastTrendsShaftCL");
            ShaftCentralLineDO[] cl = new ShaftCentralLineDO[filter.Length];

            m_ConnController.CheckConnectionException(m_ActivityName);

            IGetShaftCLData GetShaftCLData = (IGetShaftCLData)m_ConnController.RemoteType;

            try
            {
                cl = GetShaftCLData.GetFastTrendsShaftCL(filter);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }
            return cl;
        }

        /// <summary>
        /// Same structure again, for stop-way data.
        /// </summary>
        public ShaftCentralLineDO[] GetStopWaysShaftCL(ShaftCLFilterDO[] filter)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetStopWaysShaftCL");
            ShaftCentralLineDO[] cl = new ShaftCentralLineDO[filter.Length];

            m_ConnController.CheckConnectionException(m_ActivityName);

            IGetShaftCLData GetShaftCLData = (IGetShaftCLData)m_ConnController.RemoteType;

            try
            {
                cl = GetShaftCLData.GetStopWaysShaftCL(filter);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }
            return cl;
        }

        /// <summary>
        /// Servers with IAnalysisMode2 return several dictionaries keyed by integer. For older
        /// servers, the single dictionary is wrapped under key 0, so {A: data} becomes {0: {A:
        /// data}}. After a swallowed failure the result is an empty dictionary.
        /// </summary>
        public Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>> GetAPFDataForStartStopWays(
            Guid machineID, Guid pointID, Guid eventID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetAPFDataForStartStopWays");
            
            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                if (m_ConnController.CheckImplementationInterfaces(s_AnalysisMode2)[0])
                {
                    return ((IAnalysisMode2)m_AnalysisMode).GetRelBandAPFDataForStartStopWays(machineID, pointID, eventID);
                }
                else
                {
                    Dictionary<DirectionTypes, TrendsAPFDataDO> dic = m_AnalysisMode.GetAPFDataForStartStopWays(
                        machineID, pointID, eventID);

                    Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>> retVal =
                        new Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>>();
                    retVal.Add(0, dic);

                    return retVal;
                }
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            return new Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>>();
        }

        /// <summary>
        /// With IAnalysisMode2, each MachineEventDO2 value is cast to MachineEventDO and copied
        /// into retVal. Source keys come from a dictionary, so Add never meets a duplicate. If a
        /// cast fails partway, the entries copied so far are returned.
        /// </summary>
        public Dictionary<Guid, MachineEventDO> GetEventDatesForAPFStartCoastDown(Guid machineID, Guid pointID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetEventDatesForAPFStartCoastDown");
            Dictionary<Guid, MachineEventDO> retVal = new Dictionary<Guid, MachineEventDO>();

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                if (m_ConnController.CheckImplementationInterfaces(s_AnalysisMode2)[0])
                {
                    Dictionary<Guid, MachineEventDO2> dic = ((IAnalysisMode2)m_AnalysisMode).
                        GetEventDatesForRelBandAPFStartCoastDown(machineID, pointID);
                    foreach (KeyValuePair<Guid, MachineEventDO2> de in dic)
                        retVal.Add(de.Key, (MachineEventDO)de.Value);
                }
                else
                    retVal = m_AnalysisMode.GetEventDatesForAPFStartCoastDown(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, m_ActivityName);
            }

            return retVal;
        }

        /// <summary>
        /// Reports errors under the same "DeleteMachineEventData" key it stored in m_ActivityName.
        /// </summary>
        public void DeleteMachineEventData(Guid eventID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("DeleteMachineEventData");

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                m_AnalysisMode.DeleteMachineEventData(eventID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("DeleteMachineEventData"));
            }
        }

        /// <summary>
        /// Falls back to a new, empty BumpTestDataDO rather than null when the call fails and
        /// CheckException returns.
        /// </summary>
        public BumpTestDataDO GetBumpTestEvent(Guid machineID, Guid pointID)
        {
            m_ActivityName = ResourceLoaderStr.GetString("GetBumpTestEvent");
            BumpTestDataDO result = new BumpTestDataDO();

            m_ConnController.CheckConnectionException(m_ActivityName);
            try
            {
                result = m_AnalysisMode.GetBumpTestEvent(machineID, pointID);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetBumpTestEvent"));
            }
            return result;
        }
	}
}
