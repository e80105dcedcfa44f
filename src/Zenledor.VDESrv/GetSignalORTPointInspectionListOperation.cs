/*
 * Lists the out-of-route inspections of one point on one machine within the user's time interval,
 * grouping the channel measurements of each inspection. The constructor fixes machine and point
 * and pre-fills them into the result object. DoExecute reads the interval from the user settings,
 * runs one parameterized query ordered by event and walks the reader once. Whenever the event
 * identifier changes it opens a new SignalInspectionHandlerDO, and it adds a ChannelDataHandlerDO
 * to that handler for each row. GetResult returns the single result object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;


namespace Zenledor.VDESrv
{
	/// <summary>
	/// Класс, предоставляющий операцию получения списка 
	/// обследований посекционного графика по заданой точке.
	/// </summary>
	internal class GetSignalORTPointInspectionListOperation : BaseOperation
	{
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        /// <summary>
        /// Both bounds are taken from the user's time interval at each DoExecute. DateTime.MinValue
        /// and DateTime.MaxValue mean the bound is open, and no condition is added for it.
        /// </summary>
        private DateTime m_BeginDateTime;
        private DateTime m_EndDateTime;

        // результат - график обследований точки
        private readonly SignalPointInspectionListDO m_Result;

        #region Конструкторы / Деструкторы
		/// <summary>
		/// Конструктор класса операции "получения списка обследований посекционного по заданой точке"
		/// </summary>
		/// <param name="parentOperation">Ссылка на вызывающую (родительскую) операцию.</param>
		/// <param name="contextObject">объект - узел для которого запрашивается список обследований.</param>
		/// <param name="machineID">идентификатор машины.</param>
        /// <param name="pointID">идентификатор точки.</param>
        public GetSignalORTPointInspectionListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
			: base(parentOperation, contextObject)
		{
            // имя операции
            m_OperationName = ResourceLoaderStr.GetString("GetSignalORTPointInspectionListOperation");

			// доступ к структуре
			m_OperationAction = OperationActionType.DataRead;
			// требуемый доступ
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
			m_CurrentHandler.Rights = ReqRights.R;
		   
            // SQL операция !!!
            m_UseSQL = true;

		    m_MachineID = machineID;
            m_PointID = pointID;

            // результат
            m_Result = new SignalPointInspectionListDO();
            // Set here so the result carries machine and point even when the query finds no
            // inspections.
            m_Result.MachineId = machineID;
            m_Result.PointId = pointID;
		}
		#endregion

		#region Methods DoExecute
		/// <summary>
		/// Метод - реализация действий выполняемой операции
		/// </summary>
		public override void DoExecute()
		{
            try
            {
                // берем пользовательские интервалы
                m_BeginDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                // Both bounds are read before the query text is built, so the text and the
                // parameters below use the same values.
                m_EndDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;

                // при работе с датой всегда использовать параметры (парсинг даты, локализация)
                string cmdText =
                    @"

                    SELECT
	                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.CHANNEL_SETTING_ID, M.MEASUREMENT_ID, M.COMMENT
                    FROM
	                    TMEASUREMENTS M
		                    JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                    JOIN TWAVE_DATA WD ON M.MEASUREMENT_ID=WD.MEASUREMENT_ID
                    WHERE
	                    ME.TYPE_EVENT_ID=@MachineEventTypeOutOfRoute AND
	                    ME.MACHINE_ID=@MachineID AND
	                    M.POINT_ID=@PointID";

                // These two checks must match the ones that add the BeginDateTime and EndDateTime
                // parameters below. If a condition is added without its parameter, the server
                // rejects the command.
                if (m_BeginDateTime != DateTime.MinValue)
                    cmdText += " AND ME.EVENT_TIME>=@BeginDateTime";

                if (m_EndDateTime != DateTime.MaxValue)
                    cmdText += " AND ME.EVENT_TIME<=@EndDateTime";

                // Ordering by time and then by event identifier keeps all rows of one event
                // adjacent, which the reader loop relies on. If an event's rows were split apart,
                // that event would get more than one handler.
                cmdText += @"

                    ORDER BY 
	                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID";

            // The query reads only events of the type passed as MachineEventTypeOutOfRoute. Its
            // join with TWAVE_DATA keeps only measurements that have a wave data row.
            SqlCommand cmd = new SqlCommand(cmdText, m_SQLConnection);
            cmd.CommandTimeout = 0;

            cmd.Parameters.Add(new SqlParameter("MachineID", m_MachineID));
            cmd.Parameters.Add(new SqlParameter("PointID", m_PointID));
            // The cast to object selects the value overload of the SqlParameter constructor.
            cmd.Parameters.Add(new SqlParameter("MachineEventTypeOutOfRoute", (object)8));

            if (m_BeginDateTime != DateTime.MinValue)
                cmd.Parameters.Add(new SqlParameter("BeginDateTime", m_BeginDateTime));
            if (m_EndDateTime != DateTime.MaxValue)
                cmd.Parameters.Add(new SqlParameter("EndDateTime", m_EndDateTime));

                try
                {
                    SqlDataReader reader = cmd.ExecuteReader();
                    try
                    {
                        // Identifier of the event whose handler is currently being filled. Each
                        // row is compared with it to detect the start of the next inspection.
                        Guid lastMachineEventId = Guid.Empty;
                        SignalInspectionHandlerDO inspectionHandler = null;
                        while (reader.Read())
                        {
                            DateTime eventTime = reader.GetDateTime((int)Indexes.EventTime);
                            Guid machineEventId = reader.GetGuid((int)Indexes.MachineEventID);
                            Guid channelSettingId = reader.GetGuid((int)Indexes.ChannelSettingID);
                            Guid measurementId = reader.GetGuid((int)Indexes.MeasurementID);
                            string comment = reader.IsDBNull((int)Indexes.Comment) ? "" : reader.GetString((int)Indexes.Comment);

                            // новое обследование
                            if (machineEventId != lastMachineEventId)
                            {
                                // A new handler is opened only when the event identifier differs
                                // from the previous row's, and later rows of the same event reuse
                                // it.
                                inspectionHandler = new SignalInspectionHandlerDO();
                                inspectionHandler.InspectionId = machineEventId;
                                inspectionHandler.InspectionTime = eventTime;

                                // добавляем в результат новый обработчик
                                m_Result.InspectionHandlers.Add(inspectionHandler);

                                lastMachineEventId = machineEventId;
                            }

                            // добавляем данные канала в список обработчика обследования
                            ChannelDataHandlerDO data = new ChannelDataHandlerDO();
                            data.DataId = measurementId;
                            data.Comments = comment;
                            // Each row's measurement is keyed by its channel setting in the
                            // current inspection's handler.
                            inspectionHandler.ChannelsData.Add(channelSettingId, data);
                        }
                    }
                    finally
                    {
                        // The reader is closed here, and the command is disposed by the outer
                        // finally; both happen even when reading fails.
                        reader.Close();
                        reader.Dispose();
                    }
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Reports the failure with client and database names and rethrows it unchanged.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw; // оборачивать в VDSrvException не требуется
            }
        }

        public override bool GetResult(out object Result)
        {
            // результат - SignalPointInspectionListDO
            Result = m_Result;

            // в клиент скриптинг возвращаем false (очищать свойства не нужно)
            return false;
        }
        #endregion

		#region Indexes Enum

        /// <summary>
        /// Ordinals of the columns in the SELECT list. Reordering or inserting columns there
        /// requires updating these values.
        /// </summary>
        private enum Indexes
        {
            EventTime = 0,
            MachineEventID = 1,
            ChannelSettingID = 2,
            MeasurementID = 3,
            Comment = 4,
        }

		#endregion
	}
}
