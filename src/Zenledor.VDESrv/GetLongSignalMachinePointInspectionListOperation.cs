/*
 * Builds the long-signal inspection list for one machine point over a caller-given time range,
 * using a single query. DoExecute joins measurements to their machine events and wave data,
 * filters by event type 10, machine, point and the optional time bounds, and streams the rows in
 * time order. A new inspection handler starts whenever the event ID changes, and each row adds one
 * channel measurement to the current handler. A handler is only created from a row, so no handler
 * ends up without channel data.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	internal class GetLongSignalMachinePointInspectionListOperation : BaseOperation
	{
        #region Fields

	    private readonly Guid m_MachineID;
		private readonly Guid m_PointID;
        private readonly DateTime m_BeginDateTime;
        private readonly DateTime m_EndDateTime;
        /// <summary>
        /// Created in the constructor with the machine and point already set; DoExecute only
        /// appends handlers to it.
        /// </summary>
        private readonly SignalPointInspectionListDO m_Result;
        
        #endregion

        #region Constructor

        public GetLongSignalMachinePointInspectionListOperation(BaseOperation parentOperation, 
      							                                    IDCObject_MainProperties contextObject, 
                                                                    Guid machineID, 
                                                                    Guid pointID, 
                                                                    DateTime beginDateTime, 
                                                                    DateTime endDateTime)
			:base(parentOperation, contextObject)
		{
            m_OperationName = ResourceLoaderStr.GetString("GetLongSignalMachinePointInspectionListOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_PointID = pointID;
            m_BeginDateTime = beginDateTime;
            m_EndDateTime = endDateTime;

            m_Result = new SignalPointInspectionListDO();
            m_Result.MachineId = machineID;
            m_Result.PointId = pointID;
		}

		#endregion

		public override void DoExecute()
		{
			try
			{
                string SQLComText = @"

                    SELECT
	                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID, M.CHANNEL_SETTING_ID, M.MEASUREMENT_ID, M.COMMENT
                    FROM
	                    TMEASUREMENTS M
		                    JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
		                    JOIN TWAVE_DATA WD ON M.MEASUREMENT_ID=WD.MEASUREMENT_ID
                    WHERE
	                    ME.TYPE_EVENT_ID=@MachineEventTypeLongSignal AND
	                    ME.MACHINE_ID=@MachineID AND
	                    M.POINT_ID=@PointID";
					   
					   // DateTime.MinValue and DateTime.MaxValue mean no bound. Each clause here
					   // and its parameter below are added under the same check and must stay in
					   // step.
					   if (m_BeginDateTime != DateTime.MinValue)
                           SQLComText = SQLComText + " AND ME.EVENT_TIME>=@BeginDateTime";
                       
					   if (m_EndDateTime != DateTime.MaxValue)
                           SQLComText = SQLComText + " AND ME.EVENT_TIME<=@EndDateTime";

                    // Ordering by time and then event ID puts all rows of one event together,
                    // which the grouping loop relies on.
                    SQLComText = SQLComText + @"

                    ORDER BY 
	                    ME.EVENT_TIME, ME.MACHINE_EVENT_ID";

                using (SqlCommand SQLCom = new SqlCommand(SQLComText, m_SQLConnection))
				{
					SQLCom.CommandTimeout = 0;
					SQLCom.Parameters.Add(new SqlParameter("MachineID", m_MachineID));
					SQLCom.Parameters.Add(new SqlParameter("PointID", m_PointID));
					SQLCom.Parameters.Add(new SqlParameter("MachineEventTypeLongSignal", (object)10));
					if (m_BeginDateTime != DateTime.MinValue)
						SQLCom.Parameters.Add(new SqlParameter("BeginDateTime", m_BeginDateTime));
					if (m_EndDateTime != DateTime.MaxValue)
						SQLCom.Parameters.Add(new SqlParameter("EndDateTime", m_EndDateTime));
					using (SqlDataReader reader = SQLCom.ExecuteReader())
					{
						// As long as no event ID is Guid.Empty, the first row starts a handler, so
						// inspectionHandler is set before its first use. Example: rows (t1, E1,
						// C1), (t1, E1, C2), (t2, E2, C1) give two handlers, E1 with channels C1
						// and C2 and E2 with C1.
						Guid prevInspectionMachineEventId = Guid.Empty;
						SignalInspectionHandlerDO inspectionHandler = null;

						while (reader.Read())
						{
							// Columns are read by position through Indexes, which must follow the
							// SELECT list order; a NULL comment becomes an empty string below.
							DateTime eventTime = reader.GetDateTime((int)Indexes.EventTime);
							Guid machineEventId = reader.GetGuid((int)Indexes.MachineEventID);
							Guid channelSettingId = reader.GetGuid((int)Indexes.ChannelSettingID);
							Guid measurementId = reader.GetGuid((int)Indexes.MeasurementID);
                            string comment = (reader.IsDBNull((int)Indexes.Comment) ? "" : reader.GetString((int) Indexes.Comment));

							if (machineEventId != prevInspectionMachineEventId)
							{
								inspectionHandler = new SignalInspectionHandlerDO();
								inspectionHandler.InspectionId = machineEventId;
                                inspectionHandler.InspectionTime = eventTime;
                                m_Result.InspectionHandlers.Add(inspectionHandler);
                                prevInspectionMachineEventId = machineEventId;
							}

							ChannelDataHandlerDO channelDataHandler = new ChannelDataHandlerDO();
							channelDataHandler.DataId = measurementId;
							channelDataHandler.Comments = comment;
                            // Keyed by channel setting ID within the current handler.
                            inspectionHandler.ChannelsData.Add(channelSettingId, channelDataHandler);
						}
					}
				}
			}
			catch (Exception e)
			{
				VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				throw;
			}
		}
		/// <summary>
		/// The list is handed out through Result; the method's return value here is false.
		/// </summary>
		public override bool GetResult(out object Result)
		{
		    Result = m_Result;
		    return false;
		}
        
        #region Enumerators

        /// <summary>
        /// Column positions of the SELECT list in DoExecute, starting at 0.
        /// </summary>
        private enum Indexes
        {
            EventTime = 0,
            MachineEventID,
            ChannelSettingID,
            MeasurementID,
            Comment
        }

        #endregion
	}
}
