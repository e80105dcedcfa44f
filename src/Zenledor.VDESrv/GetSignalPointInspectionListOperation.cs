/*
 * Builds the inspection list of one point on one machine for a given signal type, restricted by
 * the user's time interval and regime display setting. DoExecute reads the interval, clears the
 * handler dictionary and calls two queries in a fixed order. GetFullInspectionList creates one
 * SignalInspectionHandlerDO per matching machine event, keyed by event identifier in
 * m_InspHandlers. GetChannelsParameters then looks those handlers up to attach the point's channel
 * measurements. Finally the handlers are copied into the result and sorted newest first by
 * SignalInspHandlerComparer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Класс, предоставляющий операцию получения списка 
	/// обследований по заданой точке.
	/// </summary>
	internal sealed class GetSignalPointInspectionListOperation : BaseOperation
	{
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private readonly SignalTypes m_SignalType;
        private DateTime m_BeginDateTime;
        private DateTime m_EndDateTime;

        // результат - график обследований точки
        private readonly SignalPointInspectionListDO m_Result = new SignalPointInspectionListDO();
        // словарь обработчиков обследований
        private readonly Dictionary<Guid, SignalInspectionHandlerDO> m_InspHandlers = new Dictionary<Guid, SignalInspectionHandlerDO>();
        // имя временной таблицы с идентификаторами
        private string m_TmpIdentifier = string.Empty;

        #region Конструкторы / Деструкторы

        /// <summary>
        /// Конструктор класса операции "получения списка обследований по заданой точке"
        /// </summary>
        /// <param name="parentOperation">Ссылка на вызывающую (родительскую) операцию.</param>
        /// <param name="contextObject">объект - узел для которого запрашивается список обследований.</param>
        /// <param name="machineID">идентификатор машины.</param>
        /// <param name="pointID">идентификатор точки.</param>
        /// <param name="signalType">тип сигнала.</param>
        public GetSignalPointInspectionListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID, SignalTypes signalType)
			: base(parentOperation, contextObject)
		{
            // имя операции
            m_OperationName = ResourceLoaderStr.GetString("GetSignalPointInspectionListOperation");

            m_MachineID = machineID;
            m_PointID = pointID;
            m_SignalType = signalType;

			// доступ к структуре
			m_OperationAction = OperationActionType.DataRead;
			// требуемый доступ
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
			m_CurrentHandler.Rights = ReqRights.R;
		   
            // SQL операция !!!
            m_UseSQL = true;
		}
		#endregion

		#region Methods DoExecute
		/// <summary>
		/// Метод - реализация действий выполняемой операции
		/// </summary>
		public override void DoExecute()
		{
            // GetFullInspectionList must run before GetChannelsParameters. The latter indexes
            // m_InspHandlers directly and throws KeyNotFoundException for an event not already
            // stored there.
            try
            {
                // берем пользовательские интервалы
                m_BeginDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                // Both bounds are read once here, so both queries filter on the same interval.
                m_EndDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;

                m_TmpIdentifier = Guid.NewGuid().ToString().Replace("-", "_");

                // очищаем словарь обработчиков обследований
                m_InspHandlers.Clear();

                // получаем полный список обследований
                GetFullInspectionList();

                // работаем уже с ним
                GetChannelsParameters();

                // сортируем обследования по дате-времени
                SignalInspHandlerComparer signalInspHandlerComparer = new SignalInspHandlerComparer();

                // перебираем обработчики и заносим их в результирующий список обследований
                foreach (KeyValuePair<Guid, SignalInspectionHandlerDO> inspHandlerPair in m_InspHandlers)
                {
                    // Dictionary enumeration order is not defined, so the list is ordered only by
                    // the Sort that follows.
                    m_Result.InspectionHandlers.Add(inspHandlerPair.Value);
                }

                // сортируем обследования по дате-времени
                m_Result.InspectionHandlers.Sort(signalInspHandlerComparer);
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw; // оборачивать в VDSrvException не требуется
            }
        }

        public override bool GetResult(out object Result)
        {
            // результат - SignalPointInspectionListDO
            Result = m_Result;

            // Returns true even when no inspection was found.
            return true;
        }

        /// <summary>
        /// Получение обследований для указанной точки.
        /// </summary>
        private void GetFullInspectionList()
        {
            SqlCommand cmd = null;

            try
            {
                // Selects every event of type 3 for the machine without reference to the point, so
                // an inspection appears even when the point has no measurement in it. GROUP BY
                // collapses duplicate rows, and ISNULL turns a missing regime into 0.
                string sqlText = @"
                    SELECT ME.MACHINE_EVENT_ID, ME.EVENT_TIME, ISNULL(ME.REGIME, 0) AS REGIME
                    FROM TMACHINE_EVENTS ME
                    WHERE ME.MACHINE_ID = @MachineId  AND ME.TYPE_EVENT_ID = 3";
                if (m_BeginDateTime != DateTime.MinValue)
                    sqlText += " AND ME.EVENT_TIME>=@BeginDateTime";
                if (m_EndDateTime != DateTime.MaxValue)
                    sqlText += " AND ME.EVENT_TIME<=@EndDateTime  ";
                // Appends the regime condition that GetOperationBase builds for alias ME from the
                // user's ShowModeForSignals setting. The channel query adds the same filter, so
                // both result sets cover the same events.
                sqlText += " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForSignals);
                sqlText += " GROUP BY ME.MACHINE_EVENT_ID, ME.EVENT_TIME, ME.REGIME ";
                sqlText += " ORDER BY ME.EVENT_TIME ASC ";

                cmd = new SqlCommand(sqlText, m_SQLConnection);
                cmd.CommandTimeout = 0;

                // заполняем основные параметры
                cmd.Parameters.AddWithValue("@PointId", m_PointID);
                cmd.Parameters.AddWithValue("@MachineId", m_MachineID);

                #region заполняем даты

                if (m_BeginDateTime != DateTime.MinValue)
                    cmd.Parameters.AddWithValue("BeginDateTime", m_BeginDateTime);

                if (m_EndDateTime != DateTime.MaxValue)
                    cmd.Parameters.AddWithValue("EndDateTime", m_EndDateTime);

                #endregion

                DataSet ds = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(ds);
                DataTable tbl = ds.Tables["Table"];

                #region индексы колонок

                int iEventTime = GetColIndex(tbl, "EVENT_TIME");
                int iMachineEventId = GetColIndex(tbl, "MACHINE_EVENT_ID");
                int iRegime = GetColIndex(tbl, "REGIME");

                #endregion

                #region формируем словарь обследований

                // Rows arrive in ascending time order, but the dictionary they go into does not
                // keep that order.
                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    DataRow dr = tbl.Rows[i];
                    Guid machineEventId = (Guid)dr.ItemArray[iMachineEventId];

                    // Skipping an identifier already present keeps Dictionary.Add from throwing on
                    // a duplicate key.
                    if (!m_InspHandlers.ContainsKey(machineEventId))
                    {
                        SignalInspectionHandlerDO inspHandler = new SignalInspectionHandlerDO();
                        inspHandler.InspectionTime = (DateTime)dr.ItemArray[iEventTime];
                        inspHandler.InspectionId = machineEventId;
                        inspHandler.MachineRegime = (MachineRegimeTypes)dr.ItemArray[iRegime];
                        
                        m_InspHandlers.Add(inspHandler.InspectionId, inspHandler);
                    }
                }

                #endregion
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
		/// Получение параметров каналов точки.
		/// </summary>
		private void GetChannelsParameters()
		{
			// Machine and point are written to the result here, after the inspection list has been
			// loaded.
			m_Result.MachineId = m_MachineID;
            m_Result.PointId = m_PointID;

            // Returns one row per measurement of the point whose parameter setting has the
            // requested signal type, within type-3 events on the machine. The time and regime
            // conditions are appended below to match those in GetFullInspectionList.
            const string msSQL =
@"
SELECT 
			TCHANNEL_SETTINGS.CHANNEL_SETTING_ID, 
			TMEASUREMENTS.MEASUREMENT_ID, 
			TMEASUREMENTS.COMMENT, 
			TMACHINE_EVENTS.EVENT_TIME,
			TMACHINE_EVENTS.MACHINE_EVENT_ID 
FROM		TPOINT 
				INNER JOIN TPOINT_SETTINGS ON 
					TPOINT.POINT_SETTING_ID = TPOINT_SETTINGS.POINT_SETTING_ID 
				INNER JOIN TCHANNEL_SETTINGS ON 
					TPOINT_SETTINGS.POINT_SETTING_ID = TCHANNEL_SETTINGS.POINT_SETTING_ID 
				INNER JOIN TMEASUREMENTS ON 
					TPOINT.POINT_ID = TMEASUREMENTS.POINT_ID AND 
					TCHANNEL_SETTINGS.CHANNEL_SETTING_ID = TMEASUREMENTS.CHANNEL_SETTING_ID 
				INNER JOIN TMACHINE_EVENTS ON 
					TMEASUREMENTS.MACHINE_EVENT_ID = TMACHINE_EVENTS.MACHINE_EVENT_ID 
				INNER JOIN TPARAMETER_SETTINGS ON 
					TMEASUREMENTS.PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
WHERE	(TPOINT.POINT_ID = @PointId) AND 
		(TMACHINE_EVENTS.MACHINE_ID = @MachineId) AND 
		(TMACHINE_EVENTS.TYPE_EVENT_ID = 3) AND 
		(TPARAMETER_SETTINGS.SIGNAL_TYPE_ID = @SignalTypeId)";

            // Unlike the command in GetFullInspectionList, this one keeps the default timeout
            // because CommandTimeout is not set.
            using (SqlCommand cmd = new SqlCommand(msSQL, m_SQLConnection))
            {
                cmd.Parameters.AddWithValue("@PointId", m_PointID);
                cmd.Parameters.AddWithValue("@MachineId", m_MachineID);
                cmd.Parameters.AddWithValue("@SignalTypeId", (int)m_SignalType);

                #region заполняем даты

                if (m_BeginDateTime != DateTime.MinValue)
                {
                    cmd.CommandText += " AND (TMACHINE_EVENTS.EVENT_TIME >= @BeginDateTime)";
                    cmd.Parameters.AddWithValue("BeginDateTime", m_BeginDateTime);
                }

                if (m_EndDateTime != DateTime.MaxValue)
                {
                    cmd.CommandText += " AND (TMACHINE_EVENTS.EVENT_TIME <= @EndDateTime)";
                    cmd.Parameters.AddWithValue("EndDateTime", m_EndDateTime);
                }

                #endregion

                // Appended after the optional time conditions and before ORDER BY, so the WHERE
                // clause stays valid whichever bounds are set.
                cmd.CommandText += " AND (" + GetOperationBase.GetSQLFilterForRegime("TMACHINE_EVENTS", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForSignals) + ") ";

                cmd.CommandText += " ORDER BY TMACHINE_EVENTS.EVENT_TIME";

                DataSet ds = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(ds);
                DataTable tbl = ds.Tables["Table"];

                int iChannelSettingID = GetColIndex(tbl, "CHANNEL_SETTING_ID");
                int iMeasurementID = GetColIndex(tbl, "MEASUREMENT_ID");
                int iMachineEventID = GetColIndex(tbl, "MACHINE_EVENT_ID");
                int iCommentID = GetColIndex(tbl, "COMMENT");

                // содержит последний идентификатор обработчика обследования
                Guid lastMachineEventId = Guid.Empty;
                // обработчик обследования
                SignalInspectionHandlerDO inspHandler = new SignalInspectionHandlerDO();

                #region цикл по записям данных каналов

                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    DataRow dr = tbl.Rows[i];
                    if (dr != null)
                    {
                        // The handler is replaced by the dictionary entry for the row's event
                        // whenever the event identifier changes from the previous row.
                        Guid machineEventId = (Guid)dr.ItemArray[iMachineEventID];
                        // если идентификатор обследования отличается
                        if (machineEventId != lastMachineEventId)
                        {
                            // The lookup happens only when the event changes, not on every row.
                            // Rows are ordered by time only, so two events with the same time may
                            // alternate; this just causes repeated lookups.
                            inspHandler = m_InspHandlers[machineEventId];
                        }
                        lastMachineEventId = machineEventId;

                        Guid channelSettingId = (Guid)dr.ItemArray[iChannelSettingID];

                        ChannelDataHandlerDO data = new ChannelDataHandlerDO();
                        // Only the first row for a channel within an inspection is stored. For a
                        // later row the existing entry is left as it is, and the values below go
                        // into the new object, which is not stored.
                        if (!inspHandler.ChannelsData.ContainsKey(channelSettingId))
                            inspHandler.ChannelsData.Add(channelSettingId, data);
                        
                        data.DataId = (Guid)dr.ItemArray[iMeasurementID];
                        // A NULL comment is stored as an empty string.
                        if (dr.ItemArray[iCommentID] is DBNull)
                            data.Comments = "";
                        else
                            data.Comments = (string)dr.ItemArray[iCommentID];
                    }
                }

                #endregion
            }
        }

		/// <summary>
		/// Returns the ordinal of colName in tbl, or throws a logged VDSrvException when the column
		/// is missing, so a changed query fails before any row is read.
		/// </summary>
		private int GetColIndex(DataTable tbl, string colName)
		{
			int i = tbl.Columns.IndexOf(colName);
			if (i == -1)
				throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
					MessageType.ERROR, -1, "GetColIndex",  ResourceLoaderStr.GetString("InvalidColumn"), ReportType.LOG);

			return i;
		}
		#endregion
	}

    /// <summary>
    /// Класс, реализующий функционал сравнения обработчиков обследования по времени обследования.
    /// </summary>
    internal sealed class SignalInspHandlerComparer : IComparer<SignalInspectionHandlerDO>
    {
        #region Реализация интерфейса IComparer<SignalInspectionHandlerDO>

        /// <summary>
        /// Метод сравнения.
        /// </summary>
        /// <param name="x">Обработчик обследования 1.</param>
        /// <param name="y">Обработчик обследования 2.</param>
        /// <returns>-1, 0, 1 в зависимости от результатов сравения.</returns>
        public int Compare(SignalInspectionHandlerDO x, SignalInspectionHandlerDO y)
        {
            // Orders handlers by descending InspectionTime with nulls last. For x at 10:00 and y
            // at 11:00, y.CompareTo(x) returns 1, so x sorts after y. A null y returns -1 and a
            // null x returns 1, which puts the null after the other item.
            if (y == null)
                return x == null ? 0 : -1;

            return x == null ? 1 : y.InspectionTime.CompareTo(x.InspectionTime);
        }
        #endregion
    }
}
