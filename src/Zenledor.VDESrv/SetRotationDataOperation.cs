/*
 * Writes a rotation frequency value for one machine event and then recalculates that event's
 * inspection data. DoOperation first looks up the rotation parameter setting, its unit, the tacho
 * point, the channel setting and the device group type for the machine's point number. It then
 * converts the incoming CPM value into the stored unit and runs one of two SQL batches. Each batch
 * either updates an existing value or inserts a new measurement and value. A child
 * CalcInspectionDataOperation is then started, and the calling thread blocks on a ManualResetEvent
 * that the child's completion handler sets after storing its result. The child's progress is
 * rescaled into the last part of this operation's progress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Threading;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Внутренняя операция установки значения оборотной частоты у виброизмерения
    /// </summary>
    sealed class SetRotationDataOperation : BaseOperation
    {
        #region Private Fields
        private readonly Guid m_MachineID;
        private readonly int m_PointNumber;
        /// <summary>
        /// The machine event whose value is written. It is also the only event passed to the
        /// recalculation.
        /// </summary>
        private readonly Guid m_EventID;
        /// <summary>
        /// Taken as CPM. It is converted into the parameter's unit before any write.
        /// </summary>
        private readonly float m_Value;
        /// <summary>
        /// Used only by the device group 1 batch, to find the vibration measurements the tacho
        /// value is linked to.
        /// </summary>
        private readonly Guid m_vibroPointID;
        /// <summary>
        /// Used only by the device group 1 batch. Group 2 uses the channel setting returned by the
        /// lookup instead.
        /// </summary>
        private readonly Guid m_channelID;
        /// <summary>
        /// Read from GROUP_TYPE_ID by the lookup. Only the values 1 and 2 select a write batch.
        /// </summary>
        private int m_deviceGroupTypeID;
        /// <summary>
        /// Holds the async operation passed to DoOperation, so every SendProgress call in it
        /// reports against the same operation.
        /// </summary>
        private AsyncOperation m_asyncOperation;
        /// <summary>
        /// Created in DoOperation just before the child starts, and set by
        /// OnCalcInspectionDataCompleted to release the waiting loop.
        /// </summary>
        private ManualResetEvent m_CalcInspectionDataEvent;
        /// <summary>
        /// Written by the completion handler before the event is set. Read after the wait to decide
        /// whether the recalculation failed.
        /// </summary>
        private OperationAsyncCompletedEventArgs m_CalcInspectionDataCompletedEventArgs;
        #endregion

        #region Construct & Destruct
        /// <summary>
        /// Конструктор
        /// </summary>
        public SetRotationDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            Guid machineID, int pointNumber, Guid eventID, float value, Guid vibroPointID, Guid channelID)
            : base(parentOperation, contextObject)
        {
            // The display name comes from the resource strings. ReportProgressForCalcInspection
            // also stamps it onto forwarded progress.
            m_OperationName = ResourceLoaderStr.GetString("OpSetRotationDataOperation");
            // Every value the caller passes is stored as is. Nothing is validated until
            // DoOperation runs its lookup.
            m_MachineID = machineID;
            m_PointNumber = pointNumber;
            m_EventID = eventID;
            m_Value = value;
            m_vibroPointID = vibroPointID;
            m_channelID = channelID;
            // Zero matches neither batch selector, so no group counts as known until the lookup
            // supplies one.
            m_deviceGroupTypeID = 0;

            // Declares the operation as a data write, which fits the UPDATE and INSERT statements
            // it runs.
            m_OperationAction = OperationActionType.DataWrite;
            // Requests a write block for the duration of the operation.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            // Requires write rights from the calling client.
            m_CurrentHandler.Rights = ReqRights.W;
            // Asks for every event of this operation to be written to the event log.
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;

            // Both commands in DoOperation run on m_SQLConnection.
            m_UseSQL = true;  
        }
        #endregion

        /// <summary>
        /// Выполняет операцию установки значения оборотной частоты у виброизмерения
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Stored in a field because the progress calls, and Complete in the finally block, all
            // need the same async operation.
            m_asyncOperation = asyncOp;
            // Stays null on success. Complete in the finally block receives whatever the catch
            // block stored.
            Exception FatalException = null;

            // The lookup command. It is declared outside the try so the finally block can dispose
            // it.
            SqlCommand cmd = null;
            // The write command. It stays null when the device group type is neither 1 nor 2.
            SqlCommand cmd2 = null;

            try
            {
                // The activity name is loaded once and reused for every progress report of this
                // operation.
                m_ActivityName = ResourceLoaderStr.GetString("SetRotationValue");
                SendProgress(0, m_asyncOperation, m_ActivityName);

                // -1 marks "not found". If the lookup returns no row, the unit stays -1, which is
                // not CPM, so the value goes to the convertibility check.
                UnitTypes unitOfRotation = UnitTypes.Undefined;
                // These stay Guid.Empty when the lookup finds no row, and are then passed to the
                // write batch as is.
                Guid pointID = Guid.Empty;
                Guid channelSettingID = Guid.Empty;
                Guid parameterSettingID = Guid.Empty;

                // Reset next to the other lookup results. If the lookup returns no row, the value
                // stays 0.
                m_deviceGroupTypeID = 0;
				
                // The device type is joined through the machine model's element models, not
                // through the point. The group type therefore reflects the machine model as a
                // whole, and the point number only narrows the parameter side. Parameters are
                // filtered on SIGNAL_TYPE_ID = 5.
                cmd = new SqlCommand(
                    @"
                    SELECT DISTINCT 
                        PS.UNIT_TYPE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, DT.GROUP_TYPE_ID 
                    FROM TMACHINES M
                    INNER JOIN TPOINT_MM_SETTINGS_LINKS PEMML ON PEMML.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_ID = PEMML.POINT_ID
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                    INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMMMS ON EMMMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID 
                    INNER JOIN TELEMENT_MODEL_SETTINGS EMS ON EMS.ELEMENT_MODEL_SETTING_ID = EMMMS.ELEMENT_MODEL_SETTING_ID 
                    INNER JOIN TDEVICE_TYPES DT ON DT.DEVICE_TYPE_ID = EMS.DEVICE_TYPE_ID 
                    WHERE
                        PS.SIGNAL_TYPE_ID = 5 AND M.MACHINE_ID = @MACHINEID AND P.POINT_NUMBER = @POINTNUMBER", m_SQLConnection);
                // As with the write command, no timeout is set, so the lookup may run for as long
                // as the server needs.
                cmd.CommandTimeout = 0;
                // The point number is bound as an int, because the query matches P.POINT_NUMBER
                // and not a point ID.
                cmd.Parameters.AddWithValue("@MACHINEID", m_MachineID);
                cmd.Parameters.AddWithValue("@POINTNUMBER", m_PointNumber);

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    // Only the first row of the DISTINCT result is used. If several parameter
                    // settings match, which one is taken depends on row order.
                    if (dr.Read())
                    {
                        // A direct unboxing cast. The boxed column type must match the underlying
                        // type of UnitTypes, or an InvalidCastException is thrown.
                        unitOfRotation = (UnitTypes)dr["UNIT_TYPE_ID"];
                        // The GUID is parsed from its string form. A DBNull would give an empty
                        // string, and the Guid constructor would then throw FormatException.
                        pointID = new Guid(dr["POINT_ID"].ToString());
                        channelSettingID = new Guid(dr["CHANNEL_SETTING_ID"].ToString());
                        parameterSettingID = new Guid(dr["PARAMETER_SETTING_ID"].ToString());
                        // A direct unboxing cast, so GROUP_TYPE_ID must come back as an SQL int.
                        m_deviceGroupTypeID = (int)dr["GROUP_TYPE_ID"];
                    }
                }

                // Ten percent marks the end of the lookup.
                SendProgress(10, m_asyncOperation, m_ActivityName);

                // The incoming value is taken as CPM. If the parameter stores another unit, it is
                // converted into that unit before being written.
                float fRotationValue = m_Value;

                // Приводим обороты к С
                if (unitOfRotation != UnitTypes.UnitFrequencyCPM)
                {
                    // Можно ли конвертировать
                    if (m_ContextObject.ReferenseTable.UnitsTables.IsUnitsConvertable(UnitTypes.UnitFrequencyCPM, unitOfRotation))
                    {                    
                        // Converts from CPM into the parameter's stored unit and writes the result
                        // into fRotationValue through the out argument, replacing the copy of
                        // m_Value.
                        int res = VdeMath.FunctionCallWrapper.ConvertUnitValue(
                            m_Value, (int)UnitTypes.UnitFrequencyCPM, (int)unitOfRotation, out fRotationValue);

                        // A non-zero result from the conversion call means failure. Nothing is
                        // written in that case.
                        if (res != 0)
                        {
                            // The wrapped exception is empty and carries no message. The catch
                            // block below reports it and wraps it once more before rethrowing.
                            throw new VDSrvException(new Exception());
                        }

                    }
                    else
                        throw new VDSrvException(new Exception());
                }

                // Stays empty unless the device group type is 1 or 2.
                String sqlCmd = String.Empty;

                // Измерения тахометра связываем только с вибрационными измерениями, 
                // поэтому участок кода предназначен для всех групп устройств кроме вибрационных
                if (1 == m_deviceGroupTypeID)
                {
                    // First counts the tacho measurements for this event and parameter that are
                    // linked to measurements at the given vibration point and channel. If any
                    // exist, a channel whose SYNCRO_GROUP_ID is 1 gets every linked value on that
                    // point's synchronous channels updated, and any other channel gets one value
                    // updated. If none exist, a tacho measurement, a link row and a value are
                    // inserted for each measurement with wave data on the point's synchronous
                    // channels, or once for the given channel. Inserted tacho measurements carry
                    // no CHANNEL_SETTING_ID.
                    sqlCmd =
                    @"
                    DECLARE @RECORD_EXISTS INT
                    SELECT @RECORD_EXISTS = COUNT(M.MEASUREMENT_ID) FROM TMEASUREMENTS M 
                        INNER JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON VTL.TACHO_MEAS_ID = M.MEASUREMENT_ID 
                        INNER JOIN TMEASUREMENTS M2 ON M2.MEASUREMENT_ID = VTL.VIBRO_MEAS_ID 
                    WHERE M.MACHINE_EVENT_ID = @EVENT_ID 
                        AND M.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID 
                        AND M2.POINT_ID = @VIBRO_POINT_ID 
                        AND M2.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID

                    -- ЕСЛИ ЗНАЧЕНИЕ ЕСТЬ ТО МЕНЯЕМ ЕГО
                    IF (@RECORD_EXISTS <> 0)
                    BEGIN
                        DECLARE @SYNC_NEED INT
                        SELECT @SYNC_NEED = SYNCRO_GROUP_ID FROM TCHANNEL_SETTINGS 
                            WHERE CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID 

                        -- Проверяем, синхронный ли канал
                        IF (@SYNC_NEED = 1)
                        BEGIN
                            -- В случае синхронного канала меняем  значения оборотных частот 
                            -- для всех синхронных каналов виброточки
	                        UPDATE TPARAM_VALUES SET VALUE = @VALUE
	                        WHERE MEASUREMENT_ID = ANY 
		                        (SELECT M.MEASUREMENT_ID FROM TMEASUREMENTS M 
                                    INNER JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON VTL.TACHO_MEAS_ID = M.MEASUREMENT_ID 
                                    INNER JOIN TMEASUREMENTS M2 ON M2.MEASUREMENT_ID = VTL.VIBRO_MEAS_ID 
                                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = M2.CHANNEL_SETTING_ID 
                                WHERE M.MACHINE_EVENT_ID = @EVENT_ID 
                                    AND M.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID 
                                    AND M2.POINT_ID = @VIBRO_POINT_ID 
                                    AND CS.SYNCRO_GROUP_ID = 1
		                        )
                        END
                        ELSE
                        BEGIN
                            -- В случае несинхронного канала меняем только одно значение оборотной частоты
	                        UPDATE TPARAM_VALUES SET VALUE = @VALUE
	                        WHERE MEASUREMENT_ID = 
		                        (SELECT M.MEASUREMENT_ID FROM TMEASUREMENTS M 
                                    INNER JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON VTL.TACHO_MEAS_ID = M.MEASUREMENT_ID 
                                    INNER JOIN TMEASUREMENTS M2 ON M2.MEASUREMENT_ID = VTL.VIBRO_MEAS_ID 
                                WHERE M.MACHINE_EVENT_ID = @EVENT_ID 
                                    AND M.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID 
                                    AND M2.POINT_ID = @VIBRO_POINT_ID 
                                    AND M2.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID
		                        )
                        END
                    END
                    ELSE
                    BEGIN
                        -- ЕСЛИ ЗНАЧЕНИЯ НЕТ, ТО СОЗДАЕМ ЗАПИСЬ О ИЗМЕРЕНИИ И ЗАПИСЫВАЕМ ЗНАЧЕНИЕ
	                    DECLARE @MEASUREMENT_ID UNIQUEIDENTIFIER
	                    DECLARE @EVENT_TIME DATETIME
	                    SELECT @EVENT_TIME = EVENT_TIME FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID

                        DECLARE @SYNC_NEED_2 INT
                        SELECT @SYNC_NEED_2 = SYNCRO_GROUP_ID FROM TCHANNEL_SETTINGS 
                            WHERE CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID 

                        -- Проверяем, синхронный ли канал
                        IF (@SYNC_NEED_2 = 1)
                        BEGIN
                            -- Курсор для выбора всех измерений точки текущего обследования с синхронными каналами 
                            -- где есть волна
                            DECLARE meascur CURSOR LOCAL 
                                STATIC FOR SELECT DISTINCT MES.MEASUREMENT_ID FROM TMEASUREMENTS MES 
                                    INNER JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = MES.MEASUREMENT_ID 
                                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = MES.CHANNEL_SETTING_ID 
                                WHERE MES.MACHINE_EVENT_ID = @EVENT_ID 
                                    AND MES.POINT_ID = @VIBRO_POINT_ID AND CS.SYNCRO_GROUP_ID = 1

                            OPEN meascur 
                            DECLARE @VIBROMEAS_ID KEY_TYPE

                            -- Бегаем в курсоре по всем синхронным каналом текущей точки (ее виброизмерениям)
                            -- и вставляем записи вспомогательных тахоизмерений и значений оборотных частот
                            FETCH NEXT FROM meascur INTO @VIBROMEAS_ID 
                            WHILE @@FETCH_STATUS=0
                            BEGIN
                                SELECT @MEASUREMENT_ID = NEWID()

                                INSERT INTO TMEASUREMENTS 
                                    (MEASUREMENT_ID, MEASURE_TIME, MACHINE_EVENT_ID, POINT_ID, PARAMETER_SETTING_ID)
                                VALUES
                                   (@MEASUREMENT_ID, @EVENT_TIME, @EVENT_ID, @POINT_ID, @PARAMETER_SETTING_ID)

                                INSERT INTO TVIBRO_MEAS_TO_TACHO_MEAS_LINKS(VIBRO_MEAS_ID, TACHO_MEAS_ID)
                                   VALUES(@VIBROMEAS_ID, @MEASUREMENT_ID)

                                INSERT INTO TPARAM_VALUES (PARAM_VALUE_ID, [VALUE], MEASUREMENT_ID)
                                    VALUES (NEWID(), @VALUE, @MEASUREMENT_ID)

	                        FETCH NEXT FROM meascur INTO @VIBROMEAS_ID 
                            END
                        END
                        ELSE
                        BEGIN
                            -- В случае несинхронного канала добавляем только одно вспомогательное тахоизмерение и 
                            -- значение оборотной частоты
                            SET @MEASUREMENT_ID = NEWID()

                            SELECT @VIBROMEAS_ID = MES.MEASUREMENT_ID FROM TMEASUREMENTS MES 
                                INNER JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = MES.MEASUREMENT_ID 
                            WHERE MES.MACHINE_EVENT_ID = @EVENT_ID 
                                AND MES.POINT_ID = @VIBRO_POINT_ID AND MES.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID 

                            INSERT INTO TMEASUREMENTS 
                                (MEASUREMENT_ID, MEASURE_TIME, MACHINE_EVENT_ID, POINT_ID, PARAMETER_SETTING_ID)
                            VALUES
                                (@MEASUREMENT_ID, @EVENT_TIME, @EVENT_ID, @POINT_ID, @PARAMETER_SETTING_ID)

                            INSERT INTO TVIBRO_MEAS_TO_TACHO_MEAS_LINKS(VIBRO_MEAS_ID, TACHO_MEAS_ID)
                                VALUES(@VIBROMEAS_ID, @MEASUREMENT_ID)

                            INSERT INTO TPARAM_VALUES (PARAM_VALUE_ID, [VALUE], MEASUREMENT_ID)
                                VALUES (NEWID(), @VALUE, @MEASUREMENT_ID)
                        END
                    END";

                    // Runs on the same connection as the lookup, again with no timeout.
                    cmd2 = new SqlCommand(sqlCmd, m_SQLConnection);
                    cmd2.CommandTimeout = 0;

                    // This is the tacho point from the lookup. It is written into any inserted
                    // tacho measurement, while @VIBRO_POINT_ID only selects the linked vibration
                    // measurements.
                    cmd2.Parameters.AddWithValue("@POINT_ID", pointID);
                    // Group 1 uses the vibration point and channel passed by the caller. Group 2
                    // uses the channel setting found by the lookup above.
                    cmd2.Parameters.AddWithValue("@VIBRO_POINT_ID", m_vibroPointID);
                    // This channel also decides the synchronous or single-channel branch through
                    // its SYNCRO_GROUP_ID.
                    cmd2.Parameters.AddWithValue("@CHANNEL_SETTING_ID", m_channelID);
                    // The parameter setting from the lookup identifies which measurements hold the
                    // rotation value.
                    cmd2.Parameters.AddWithValue("@PARAMETER_SETTING_ID", parameterSettingID);
                    cmd2.Parameters.AddWithValue("@EVENT_ID", m_EventID);
                    // This is the converted value, not the raw CPM input.
                    cmd2.Parameters.AddWithValue("@VALUE", fRotationValue);
                }
                else if (2 == m_deviceGroupTypeID)  // Для устройств баланасировки (они же vabsystem) есть отдельные бланки
                {
                        // Group 2 keeps one tacho measurement bound directly to the channel. Rows
                        // that are tacho ends of vibration links are excluded, so the two storage
                        // schemes never update each other's values.
                        sqlCmd =
                        @"
                    DECLARE @RECORD_EXISTS INT
                    SELECT @RECORD_EXISTS = COUNT(MEASUREMENT_ID) FROM TMEASUREMENTS
                        WHERE MACHINE_EVENT_ID = @EVENT_ID AND PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID 
                            AND CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID 
                            AND MEASUREMENT_ID NOT IN (SELECT TACHO_MEAS_ID FROM TVIBRO_MEAS_TO_TACHO_MEAS_LINKS)

                    IF (@RECORD_EXISTS <> 0)
                    BEGIN
                        -- ЕСЛИ ЗНАЧЕНИЕ ЕСТЬ ТО МЕНЯЕМ ЕГО
	                    UPDATE TPARAM_VALUES SET VALUE = @VALUE
	                    WHERE MEASUREMENT_ID = 
		                    (SELECT MEASUREMENT_ID FROM TMEASUREMENTS
		                     WHERE MACHINE_EVENT_ID = @EVENT_ID AND PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID 
                                AND CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID 
                                AND MEASUREMENT_ID NOT IN (SELECT TACHO_MEAS_ID FROM TVIBRO_MEAS_TO_TACHO_MEAS_LINKS)
		                    )
                    END
                    ELSE
                    BEGIN
                        -- ЕСЛИ ЗНАЧЕНИЯ НЕТ, ТО СОЗДАЕМ ЗАПИСЬ О ИЗМЕРЕНИИ И ЗАПИСЫВАЕМ ЗНАЧЕНИЕ
	                    DECLARE @MEASUREMENT_ID UNIQUEIDENTIFIER
	                    DECLARE @EVENT_TIME DATETIME

	                    SET @MEASUREMENT_ID = NEWID()
	                    SELECT @EVENT_TIME = EVENT_TIME FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID

	                    INSERT INTO TMEASUREMENTS 
		                    (MEASUREMENT_ID, MEASURE_TIME, MACHINE_EVENT_ID,
                             POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
	                    VALUES
                            (@MEASUREMENT_ID, @EVENT_TIME, @EVENT_ID, 
                             @POINT_ID, @CHANNEL_SETTING_ID, @PARAMETER_SETTING_ID)

	                    INSERT INTO TPARAM_VALUES (PARAM_VALUE_ID, [VALUE], MEASUREMENT_ID)
	                    VALUES (NEWID(), @VALUE, @MEASUREMENT_ID)
                    END";

                    // The group 2 batch runs on the same connection with no timeout.
                    cmd2 = new SqlCommand(sqlCmd, m_SQLConnection);
                    cmd2.CommandTimeout = 0;

                    // The point and channel from the lookup go into the inserted measurement. A
                    // later run therefore finds that measurement through CHANNEL_SETTING_ID and
                    // updates it instead of inserting another.
                    cmd2.Parameters.AddWithValue("@POINT_ID", pointID);
                    // The channel setting comes from the lookup, not from m_channelID, which this
                    // branch never uses.
                    cmd2.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettingID);
                    cmd2.Parameters.AddWithValue("@PARAMETER_SETTING_ID", parameterSettingID);
                    cmd2.Parameters.AddWithValue("@EVENT_ID", m_EventID);
                    // This is the converted value, not the raw CPM input.
                    cmd2.Parameters.AddWithValue("@VALUE", fRotationValue);
                }

                // cmd2 is set only for device group types 1 and 2.
                cmd2.ExecuteNonQuery();
                // Progress from 0 to 20 covers the write. The recalculation below reports from 20
                // to 100.
                SendProgress(20, m_asyncOperation, m_ActivityName);

                // Запускаем операцию для расчета обоготных бланков
                List<Guid> measEventIDs = new List<Guid>(1);
                // Only the event whose value was just written is recalculated.
                measEventIDs.Add(m_EventID);

                // This operation is passed as the parent, together with the same context object
                // and the single-event list.
                CalcInspectionDataOperation CalcInspectionOperation =
                    new CalcInspectionDataOperation(this, m_ContextObject, measEventIDs, true);

                // Subscribed before Start, so the completion cannot be missed. The handler stores
                // the result and releases the wait loop.
                CalcInspectionOperation.OperationCompleted += new OperationCompletedEventHandler(OnCalcInspectionDataCompleted);
                // The child's progress is forwarded through ReportProgressForCalcInspection, which
                // rescales it into 20 to 100.
                CalcInspectionOperation.ProgressChanged += new ProgressChangedEventHandler(ReportProgressForCalcInspection);

                // The child is initialised with this operation's dispatcher and client handler
                // before it is started.
                CalcInspectionOperation.Initialize(this.m_Dispatcher, this.CurrentClientHandler);

                // Created before Start so that the completion handler always has an event to
                // signal, even if the operation finishes at once.
                m_CalcInspectionDataEvent = new ManualResetEvent(false);

                // After this call the current thread does nothing but wait in the loop below until
                // the completion handler sets the event.
                CalcInspectionOperation.Start(null);

                // Polls every 250 ms so a stop request can be passed on as a cancel. The loop
                // still waits for the completion callback after cancelling, because the result
                // arguments are read below.
                while (!m_CalcInspectionDataEvent.WaitOne(250, true))
                {
                    // Checked on every 250 ms timeout. While a stop is pending, Cancel is called
                    // again on each timeout until the child completes.
                    if (IsStopped())
                        CalcInspectionOperation.Cancel();
                }

                // A failure inside the recalculation is raised as this operation's failure.
                if (m_CalcInspectionDataCompletedEventArgs.Error != null)
                    throw new VDSrvException(m_CalcInspectionDataCompletedEventArgs.Error);
            }
            catch (Exception ex)
            {
                // Stored so that Complete in the finally block reports the error. The exception is
                // also rethrown to the caller.
                FatalException = ex;
                // Reports the exception with the client name and database name before it is
                // rethrown. An exception raised inside the try therefore arrives wrapped at least
                // twice.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new VDSrvException(ex);
            }
            finally
            {
                // The lookup command is created first in the try, but a failure before that point
                // still leaves it null.
                if (cmd != null)
                {
                    cmd.Dispose();
                }

                if (cmd2 != null)
                {
                    // Only created for device group types 1 and 2.
                    cmd2.Dispose();
                }

                // Runs on every path, so the operation is always completed exactly once here.
                Complete(FatalException, asyncOp);
            }
        }

        /// <summary>
        /// Обработчик события завершения операции расчета бланков
        /// </summary>
        private void OnCalcInspectionDataCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            // The arguments are stored before Set, so the waiting thread sees them as soon as it
            // wakes.
            m_CalcInspectionDataCompletedEventArgs = e;
            // Releases the WaitOne loop in DoOperation, which then reads the arguments stored just
            // above.
            m_CalcInspectionDataEvent.Set();
        }

        /// <summary>
        /// Обработчик события смены состояния операции расчета бланков
        /// </summary>
        private void ReportProgressForCalcInspection(object state)
        {
            // Progress states of any other type are ignored.
            if (!(state is OperationProgressChangedEventArgs))
                return;
            // The type test above guarantees that this as-cast does not yield null.
            OperationProgressChangedEventArgs e = state as OperationProgressChangedEventArgs;

            // Maps the recalculation's progress of 0 to 100 onto 20 to 100 of this operation. For
            // example, 0 becomes 20, 50 becomes 60 and 100 becomes 100.
            float fProgress = 20f + e.ProgressPercentage * 80f / 100f;

            // Convert.ToInt32 rounds to the nearest integer. For example, a child progress of 33
            // gives 20 + 26.4 = 46.4, which becomes 46. Every other field is copied from the
            // child's arguments.
            OperationProgressChangedEventArgs args = new OperationProgressChangedEventArgs(Convert.ToInt32(fProgress),
                                                                                           e.UserState, e.HaveData,
                                                                                           e.ReadyForNext, e.Operation,
                                                                                           e.ActivityName,
                                                                                           e.ActivityFinalised);
            // Progress is reported under this operation's name rather than the recalculation's
            // name.
            args.Operation.OperationName = m_OperationName;

            // Raises the rescaled progress as this operation's own progress.
            OnProgressChanged(args);
        }
    }
}
