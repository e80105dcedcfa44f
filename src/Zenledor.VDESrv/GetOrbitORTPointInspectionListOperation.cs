/*
 * Lists the inspections of one machine point, each with event time, machine event ID and a
 * has-data flag, for events of one event type inside the user's current time interval. The
 * constructor stores the machine and point and copies them into the result object. DoExecute reads
 * the interval and builds the query with optional time bounds. It then replaces the result's
 * handler list with one entry per grouped event, in time order, and GetResult returns that same
 * result object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class GetOrbitORTPointInspectionListOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private DateTime m_BeginDateTime;
        private DateTime m_EndDateTime;
        private readonly OrbitPointInspectionListDO m_Result;

        public GetOrbitORTPointInspectionListOperation(BaseOperation parentOperation,
                                                 IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetOrbitORTPointDataOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_MachineID = machineID;
            m_PointID = pointID;
            m_Result = new OrbitPointInspectionListDO();
            m_Result.MachineId = machineID;
            m_Result.PointId = pointID;
        }

        public override void DoExecute()
        {
            try
            {
                // The interval comes from the client's user settings at execution time, not from
                // the constructor, so it reflects the settings when DoExecute runs.
                m_BeginDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                m_EndDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;
                // COUNT(*) counts the wave-data rows of each machine event across all measurements
                // on the point whose channel settings pass the direction and synchro-group
                // filters.
                string sql = @"

                    SELECT
                        ME.EVENT_TIME, M.MACHINE_EVENT_ID, COUNT(*)
                    FROM 
                        TWAVE_DATA WD
                            JOIN TMEASUREMENTS M ON WD.MEASUREMENT_ID=M.MEASUREMENT_ID
                            JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
                            JOIN TCHANNEL_SETTINGS CS ON M.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    WHERE	 
                        ME.MACHINE_ID=@MachineID AND
                        M.POINT_ID=@PointID AND
                        CS.DIRECTION_TYPE_ID IN (@DirectionTypeHor, @DirectionTypeVert, @DirectionTypeRadX, @DirectionTypeRadY) AND
                        CS.SYNCRO_GROUP_ID=@SynchroGroup AND
                        ME.TYPE_EVENT_ID=@MachineEventTypeOutOfRoute";
                // DateTime.MinValue and MaxValue mean an open bound, so the clause is left out
                // rather than sent as NULL. These tests must stay matched with the parameter tests
                // below, because SQL that names @BeginDateTime or @EndDateTime without a parameter
                // fails.
                if (m_BeginDateTime != DateTime.MinValue)
                {
                    sql += " AND ME.EVENT_TIME >= @BeginDateTime";
                }
                if (m_EndDateTime != DateTime.MaxValue)
                {
                    sql += " AND ME.EVENT_TIME <= @EndDateTime";
                }
                // GROUP BY has to follow every WHERE condition, so it is appended after the
                // optional time bounds; ordering by time keeps InspectionHandlers chronological.
                sql += @"

                    GROUP BY
	                    ME.EVENT_TIME, M.MACHINE_EVENT_ID
                    ORDER BY
	                    ME.EVENT_TIME, M.MACHINE_EVENT_ID";
                using (SqlCommand cmd = new SqlCommand(sql, m_SQLConnection))
                {
                    // Zero removes the command timeout, so a long query keeps waiting instead of
                    // failing.
                    cmd.CommandTimeout = 0;
                    cmd.Parameters.Add(new SqlParameter("MachineID", m_MachineID));
                    cmd.Parameters.Add(new SqlParameter("PointID", m_PointID));
                    cmd.Parameters.Add(new SqlParameter("DirectionTypeHor", 9));
                    cmd.Parameters.Add(new SqlParameter("DirectionTypeVert", 10));
                    cmd.Parameters.Add(new SqlParameter("DirectionTypeRadX", 15));
                    cmd.Parameters.Add(new SqlParameter("DirectionTypeRadY", 16));
                    cmd.Parameters.Add(new SqlParameter("SynchroGroup", 1));
                    cmd.Parameters.Add(new SqlParameter("MachineEventTypeOutOfRoute", 8));
                    if (m_BeginDateTime != DateTime.MinValue)
                    {
                        cmd.Parameters.Add(new SqlParameter("BeginDateTime", m_BeginDateTime));
                    }
                    if (m_EndDateTime != DateTime.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlParameter("EndDateTime", m_EndDateTime));
                    }
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Cleared before filling, so running the operation again replaces the list
                        // instead of appending duplicates.
                        m_Result.InspectionHandlers.Clear();
                        while (reader.Read())
                        {
                            DateTime time = reader.GetDateTime(0);
                            Guid machineEventID = reader.GetGuid(1);
                            int recordsCount = reader.GetInt32(2);
                            OrbitInspectionHandlerDO handler = new OrbitInspectionHandlerDO();
                            handler.InspectionId = machineEventID;
                            handler.InspectionTime = time;
                            // An event needs at least two wave rows to count as having data: a
                            // count of 1 gives false and a count of 2 gives true.
                            handler.IsHaveData = recordsCount >= 2;
                            m_Result.InspectionHandlers.Add(handler);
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

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
    }

}
