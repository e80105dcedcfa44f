/*
 * Writes changed measured parameter values for a set of machine events, then runs a child
 * CalcInspectionDataOperation over those events and waits for it to finish. DoOperation counts the
 * changed parameters first, saves each one with a single run of m_querySaveParameterValue, and
 * collects the distinct event IDs in m_Events for CalcRegions. Progress is split: saving fills 0
 * to 70 percent, and the child's own 0 to 100 percent is rescaled into 70 to 100. Errors are
 * reported and passed to Complete instead of being thrown out of DoOperation, and GetResult
 * returns no data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class SetMachineParametersValuesOperation : BaseOperation
    {
        #region [FIELDS]
        /// <summary>
        /// Share of the progress range given to saving values. The child calculation fills the
        /// remainder up to 100.
        /// </summary>
        private const int m_OperationHighRangeProgress = 70; //%

        private AsyncOperation m_Operation;
        private const string m_querySaveParameterValue = @"
            IF @VALUE IS NULL
            BEGIN
                DELETE FROM TMEASUREMENTS
                WHERE
                    MACHINE_EVENT_ID = @EVENTID AND POINT_ID = @POINTID AND CHANNEL_SETTING_ID = @CHANNELSETTINGID
                    AND PARAMETER_SETTING_ID = @PARAMETERSETTINGID
            END
            ELSE BEGIN
                DECLARE @MEASUREMENTID UNIQUEIDENTIFIER
                SELECT @MEASUREMENTID = MEASUREMENT_ID FROM TMEASUREMENTS
                WHERE MACHINE_EVENT_ID = @EVENTID AND POINT_ID = @POINTID AND CHANNEL_SETTING_ID = @CHANNELSETTINGID
                    AND PARAMETER_SETTING_ID = @PARAMETERSETTINGID
                
                IF @MEASUREMENTID IS NULL
                BEGIN
                    SET @MEASUREMENTID = NEWID()
                    DECLARE @TIME DATETIME
                    SELECT @TIME = EVENT_TIME FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENTID
                    INSERT INTO TMEASUREMENTS(MEASUREMENT_ID, MACHINE_EVENT_ID, MEASURE_TIME, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
                    VALUES (@MEASUREMENTID, @EVENTID, @time, @POINTID, @CHANNELSETTINGID, @PARAMETERSETTINGID)

                    DECLARE @PARAMVALUEID UNIQUEIDENTIFIER
                    SET @PARAMVALUEID = NEWID()
                    INSERT INTO TPARAM_VALUES(PARAM_VALUE_ID, VALUE, MEASUREMENT_ID) VALUES(@PARAMVALUEID, @VALUE, @MEASUREMENTID)
                END
                ELSE BEGIN
                    UPDATE TPARAM_VALUES SET VALUE = @VALUE WHERE MEASUREMENT_ID = @MEASUREMENTID
                END
            END";

        private readonly Dictionary<Guid, MachineEventParametersValuesDO> m_parameters;
        /// <summary>
        /// Distinct IDs of events that had at least one changed parameter, kept in first-seen
        /// order. This is the event list handed to CalcInspectionDataOperation.
        /// </summary>
        private readonly List<Guid> m_Events = new List<Guid>();
        /// <summary>
        /// Created just before the child operation starts and set by OnCalcInspectionDataCompleted.
        /// CalcRegions waits on it.
        /// </summary>
        private ManualResetEvent m_CalcInspectionDataEvent;
        /// <summary>
        /// Completion arguments of the child operation. CalcRegions reads them only after the event
        /// has been set.
        /// </summary>
        private OperationAsyncCompletedEventArgs m_CalcInspectionDataCompletedEventArgs;
        #endregion
        #region [CONSTRUCTOR]
        public SetMachineParametersValuesOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Dictionary<Guid, MachineEventParametersValuesDO> parameters)
            : base(parentOperation, contextObject)
        {
            m_parameters = parameters;
            m_OperationName = ResourceLoaderStr.GetString("SetMachineParametersValuesOperation");
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
            m_UseSQL = true;
        }
        #endregion [CONSTRUCTOR]

        #region [VIRTUALS]
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            m_ActivityName = ResourceLoaderStr.GetString("SetMachineParametersValuesOperationSaveValues");
            Exception error = null;
            SqlCommand cmd = null;
            try
            {
                SendProgress(0, m_Operation, m_ActivityName);

                float progress = 0;

                // The first pass only counts changed parameters, so the progress step per saved
                // value is known before any write.
                int neededopers = 0;
                foreach (KeyValuePair<Guid, MachineEventParametersValuesDO> eventValues in m_parameters)
                {
                    foreach (KeyValuePair<Guid, MachineParameterDO> parameter in eventValues.Value.Parameters)
                    {
                        if (parameter.Value.IsChanged)
                            ++neededopers;
                    }
                }
                {
                    float piecepersisting = 0;
                    if (neededopers != 0)
                        piecepersisting = ((float)m_OperationHighRangeProgress) / neededopers;

                    cmd = new SqlCommand(m_querySaveParameterValue, m_SQLConnection);
                    // A timeout of 0 lets each save run without a time limit.
                    cmd.CommandTimeout = 0;

                    foreach (KeyValuePair<Guid, MachineEventParametersValuesDO> eventValues in m_parameters)
                    {
                        foreach (KeyValuePair<Guid, MachineParameterDO> parameter in eventValues.Value.Parameters)
                        {
                            if (parameter.Value.IsChanged)
                            {
                                // The Contains check keeps m_Events free of duplicates when one
                                // event has several changed parameters.
                                if (!m_Events.Contains(eventValues.Value.EventID))
                                    m_Events.Add(eventValues.Value.EventID);
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@EVENTID",eventValues.Value.EventID);
                                cmd.Parameters.AddWithValue("@POINTID",parameter.Value.PointID);
                                cmd.Parameters.AddWithValue("@CHANNELSETTINGID",parameter.Value.ChannelSettingsID);
                                cmd.Parameters.AddWithValue("@PARAMETERSETTINGID",parameter.Value.ParameterSettingsID);
                                // A nullable Value with no value is sent as DBNull, which takes
                                // the delete branch of the query.
                                if (!parameter.Value.Value.HasValue)
                                    cmd.Parameters.AddWithValue("@VALUE",DBNull.Value);
                                else
                                    cmd.Parameters.AddWithValue("@VALUE",parameter.Value.Value);

                                cmd.ExecuteNonQuery();
                                progress += piecepersisting;
                                // Progress is truncated for reporting. For example, with 3 changes
                                // the step is 23.33, reported as 23, 46 and then 70.
                                SendProgress((int)progress, m_Operation, m_ActivityName);
                            }
                        }
                    }
                    // Forces exactly 70 percent, whatever the truncation was and even when nothing
                    // was changed.
                    SendProgress(m_OperationHighRangeProgress, m_Operation, m_ActivityName);
                    // Runs even when no parameter changed, in which case the child receives an
                    // empty m_Events list.
                    CalcRegions();
                    SendProgress(100, m_Operation, m_ActivityName);
                }
            }
            catch (Exception ex)
            {
                // The error is kept rather than rethrown, and the finally block hands it, or null
                // on success, to Complete.
                error = ex;
                VDException.Report(error,
                                   m_CurrentHandler.CurrentClientHandler.ClientName,
                                   m_ContextObject.DBName);
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
                Complete(error, asyncOp);
            }
        }

        private void CalcRegions()
        {
            CalcInspectionDataOperation oper = null;
            try
            {
                // Created with this operation as parent and the distinct event list collected
                // while saving.
                oper = new CalcInspectionDataOperation(this, m_ContextObject, m_Events, true);
                oper.OperationCompleted += OnCalcInspectionDataCompleted;
                oper.ProgressChanged += ReportProgressForCalcInspection;
                oper.Initialize(m_Dispatcher, CurrentClientHandler);
                // The event exists before Start, so a completion raised as soon as the child
                // starts still has an event to Set.
                m_CalcInspectionDataEvent = new ManualResetEvent(false);
                oper.Start(null);
                // Polls every 250 milliseconds. While IsStopped is true it calls Cancel on every
                // tick but keeps waiting, so even a cancelled child ends only through the
                // completed handler.
                while (!m_CalcInspectionDataEvent.WaitOne(250, true))
                {
                    if (IsStopped())
                    {
                        oper.Cancel();
                    }
                }
                // A failure inside the child is wrapped and thrown here, so it reaches
                // DoOperation's catch and then Complete.
                if (m_CalcInspectionDataCompletedEventArgs.Error != null)
                    throw
                        new VDSrvException(m_CalcInspectionDataCompletedEventArgs.Error);
            }
            catch(Exception ex)
            {
                VDException.Report(ex,m_CurrentHandler.CurrentClientHandler.ClientName,m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // The handlers are detached before Dispose, so this operation keeps no
                // subscriptions on the disposed child.
                if (oper != null)
                {
                    oper.OperationCompleted -= OnCalcInspectionDataCompleted;
                    oper.ProgressChanged -= ReportProgressForCalcInspection;
                    oper.Dispose();
                }
            }
        }

        private void OnCalcInspectionDataCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            m_CalcInspectionDataCompletedEventArgs = e;
            m_CalcInspectionDataEvent.Set();
        }

        private void ReportProgressForCalcInspection(object state)
        {
            OperationProgressChangedEventArgs temp = state as OperationProgressChangedEventArgs;
            if (temp != null)
            {
                // Maps the child's percentage into the 70 to 100 band. For example, a child report
                // of 50 becomes 70 + 50 × 0.3 = 85.
                float newProgress = Convert.ToSingle(m_OperationHighRangeProgress) +
                                   Convert.ToSingle(temp.ProgressPercentage)*(((float) (100 - m_OperationHighRangeProgress))/100);
                OperationProgressChangedEventArgs temp2 =
                    new OperationProgressChangedEventArgs(Convert.ToInt32(newProgress), temp.UserState, temp.HaveData,
                                                          temp.ReadyForNext, temp.Operation, temp.ActivityName,
                                                          temp.ActivityFinalised);
                // The forwarded arguments carry this operation's name, so the child's progress is
                // shown under it.
                temp2.Operation.OperationName = m_OperationName;
                OnProgressChanged(temp2);
            }
        }
        #endregion [VIRTUALS]

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
