/*
 * Builds the list of orbit inspections for one machine and measurement point within the user's
 * time interval, and marks which inspections have enough channel data to draw an orbit. DoExecute
 * first calls GetMachineEvents, which loads every matching type-3 machine event into
 * m_InspHandlers keyed by event id. It then calls GetChannelsParameters, which counts measurement
 * rows per event over qualifying channels and sets IsHaveData on the handlers already in that
 * dictionary. Finally the handlers are copied into m_Result and sorted newest first, and GetResult
 * hands back m_Result.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Операция загрузки списка осевых измерений (орбит)
    /// </summary>
    internal sealed class GetOrbitPointInspectionListOperation : BaseOperation
    {
        /// <summary>
        /// Identify the machine and point; both are fixed by the constructor and used as query
        /// parameters.
        /// </summary>
        readonly Guid m_MachineID = Guid.Empty;
        readonly Guid m_PointID = Guid.Empty;

        /// <summary>
        /// Copied from the user's time interval at execution; DateTime.MinValue or
        /// DateTime.MaxValue mean that side is unbounded and its SQL condition is left out.
        /// </summary>
        DateTime m_BeginDateTime;
        DateTime m_EndDateTime;

        /// <summary>
        /// A GUID with dashes replaced by underscores, used to build a temp table name that does
        /// not clash between concurrent executions.
        /// </summary>
        string m_TmpIdentifier = GetOperationBase.EMPTY_STR;
        string m_FullTmpTableName = GetOperationBase.EMPTY_STR;
        readonly OrbitPointInspectionListDO m_Result = new OrbitPointInspectionListDO();
        /// <summary>
        /// Keyed by MACHINE_EVENT_ID; filled by GetMachineEvents and then updated in place by
        /// GetChannelsParameters, so the two must run in that order.
        /// </summary>
        readonly Dictionary<Guid, OrbitInspectionHandlerDO> m_InspHandlers = new Dictionary<Guid, OrbitInspectionHandlerDO>();

        /// <summary>
        /// Sets up a read-only operation: read action type, read block state and R rights.
        /// </summary>
        public GetOrbitPointInspectionListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject
            , Guid machineID, Guid pointID) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetOrbitPointInspectionListOperation");

            m_MachineID = machineID; 
            m_PointID = pointID;

            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R; 
            m_UseSQL = true;
        }

        /// <summary>
        /// Reads the interval before any query, because both query builders test these fields to
        /// decide which time conditions and parameters to add.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                m_BeginDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                m_EndDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;

                m_TmpIdentifier = Guid.NewGuid().ToString().Replace("-", "_");
                m_FullTmpTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "ChannelsParameters");
                
                GetMachineEvents();
                GetChannelsParameters();

                // The dictionary has no defined order, so the list is sorted after copying rather
                // than relying on insertion order.
                var s = new OrbitInspHandlerComparer();
                foreach (KeyValuePair<Guid, OrbitInspectionHandlerDO> item in m_InspHandlers)
                {
                    m_Result.InspectionHandlers.Add(item.Value);
                }
                m_Result.InspectionHandlers.Sort(s);
            }
            catch (Exception ex)
            {
                // The error is reported with client and database names, then rethrown with throw;
                // so the caller still sees the original exception and stack.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Always returns true; m_Result is only filled after DoExecute has run.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        

        /// <summary>
        /// Loads type-3 events for the machine, ordered by time, and creates one handler per event
        /// with IsHaveData left unset.
        /// </summary>
        void GetMachineEvents()
        {

            string sql = @"
                SELECT ME.MACHINE_EVENT_ID, ME.EVENT_TIME, ISNULL(ME.REGIME, 0) AS REGIME
                FROM TMACHINE_EVENTS ME
                WHERE
                    ME.MACHINE_ID = @MachineId AND TYPE_EVENT_ID = 3 ";
            // Applies the same regime filter as GetChannelsParameters so both queries see the same
            // set of events.
            sql += " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForSignals);
            // Each optional condition here must be paired with the matching parameter below, or
            // the command would reference an undeclared variable.
            if (m_BeginDateTime != DateTime.MinValue)
            {
                sql += " AND EVENT_TIME>=@BeginDateTime";
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                sql += " AND EVENT_TIME<=@EndDateTime  ";
            }
            sql += " ORDER BY EVENT_TIME ASC";
            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(sql, m_SQLConnection);
                cmd.CommandTimeout = 0; //Ожидание бесконечно
                cmd.Parameters.AddWithValue("PointId", m_PointID);
                cmd.Parameters.AddWithValue("MachineId", m_MachineID);

                if (m_BeginDateTime != DateTime.MinValue)
                {
                    cmd.Parameters.AddWithValue("BeginDateTime", m_BeginDateTime);
                }
                if (m_EndDateTime != DateTime.MaxValue)
                {
                    cmd.Parameters.AddWithValue("EndDateTime", m_EndDateTime);
                }
                DataSet ds = new DataSet();
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(ds);

                DataTable tbl = ds.Tables[0];

                //столбцы
                int iEVENT_TIME = GetOperationBase.GetColumnIndex(tbl, "EVENT_TIME");
                int iMACHINE_EVENT_ID = GetOperationBase.GetColumnIndex(tbl, "MACHINE_EVENT_ID");
                // REGIME comes through ISNULL(..., 0), so the cast below never meets DBNull.
                int iREGIME = GetOperationBase.GetColumnIndex(tbl, "REGIME");

                OrbitInspectionHandlerDO inspHandler;
                foreach (DataRow dr in tbl.Rows)
                {
                    inspHandler = new OrbitInspectionHandlerDO();
                    inspHandler.InspectionTime = (DateTime)dr.ItemArray[iEVENT_TIME];
                    inspHandler.InspectionId = (Guid)dr.ItemArray[iMACHINE_EVENT_ID];
                    inspHandler.MachineRegime = (MachineRegimeTypes)dr.ItemArray[iREGIME];

                    // Dictionary.Add throws if the same event id appears twice.
                    m_InspHandlers.Add(inspHandler.InspectionId, inspHandler);
                }

            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }
        /// <summary>
        /// Uses one batch to collect the point's qualifying channel and parameter pairs into a temp
        /// table, count them, and list measurements with wave data for those pairs per event, then
        /// drops the table.
        /// </summary>
        void GetChannelsParameters()
        {
            m_Result.MachineId = m_MachineID;
            m_Result.PointId = m_PointID;
          
            // The primary key is on CHANNEL_SETTING_ID alone, so one channel linked to two
            // qualifying parameters would make the insert fail.
            string sql = @"DECLARE @CHANNELS_COUNT AS INT

                    CREATE TABLE " + m_FullTmpTableName + @" 
                    (
                        PARAMETER_SETTING_ID uniqueidentifier,
                        CHANNEL_NUMBER int,
                        CHANNEL_SETTING_ID uniqueidentifier
                        CONSTRAINT PK" + m_FullTmpTableName + @" 
                        PRIMARY KEY (CHANNEL_SETTING_ID)
                    )

                INSERT INTO " + m_FullTmpTableName + @"
                SELECT ps.PARAMETER_SETTING_ID, chs.CHANNEL_NUMBER, chs.CHANNEL_SETTING_ID  FROM 
	                TPOINT pnt, 
	                TPOINT_SETTINGS pnts, 
	                TCHANNEL_SETTINGS chs, 
	                TCHANNEL_PARAMETER_LINKS chpl,
	                TPARAMETER_SETTINGS ps,
	                TWAVE_SETTINGS ws 
                WHERE
	                pnt.POINT_SETTING_ID = pnts.POINT_SETTING_ID AND
	                pnts.POINT_SETTING_ID = chs.POINT_SETTING_ID AND
	                chs.CHANNEL_SETTING_ID = chpl.CHANNEL_SETTING_ID AND
                    chs.DIRECTION_TYPE_ID IN (9, 10, 15, 16 ) AND
                    chs.SYNCRO_GROUP_ID = 1 AND
	                chpl.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND
	                ps.PARAMETER_SETTING_ID = ws.PARAMETER_SETTING_ID AND
	                pnt.POINT_ID = @PointId


            SELECT @CHANNELS_COUNT = COUNT(*) FROM  " + m_FullTmpTableName + @"

            SELECT 
                @CHANNELS_COUNT AS CHANNELS_COUNT,
                MEAS.CHANNEL_SETTING_ID, MEAS.PARAMETER_SETTING_ID,
                MEAS.COMMENT, MEAS.MEASUREMENT_ID, 
                ME.EVENT_TIME, ME.MACHINE_EVENT_ID,
                TMP.CHANNEL_NUMBER
            FROM
                TMACHINE_EVENTS ME, 
                TMEASUREMENTS MEAS, 
                TWAVE_DATA WD,
            " + m_FullTmpTableName + @" tmp  
            WHERE
                ME.TYPE_EVENT_ID = 3 AND
                ME.MACHINE_EVENT_ID = MEAS.MACHINE_EVENT_ID AND
                MEAS.MEASUREMENT_ID = WD.MEASUREMENT_ID AND
                ME.MACHINE_ID = @MACHINEID AND
                MEAS.CHANNEL_SETTING_ID  = TMP.CHANNEL_SETTING_ID  AND
                MEAS.POINT_ID = @POINTID AND
                MEAS.PARAMETER_SETTING_ID = TMP.PARAMETER_SETTING_ID ";

            // Same machine, event type, regime and time filters as GetMachineEvents, so every
            // event id returned here is already a key in m_InspHandlers and the indexer below
            // finds it.
            sql += " AND " + GetOperationBase.GetSQLFilterForRegime("ME", m_CurrentHandler.CurrentClientHandler.UserSettings.ShowModeForSignals);
            if (m_BeginDateTime != DateTime.MinValue)
            {
                sql += " AND me.EVENT_TIME> = @BeginDateTime";
            }
            if (m_EndDateTime != DateTime.MaxValue)
            {
                sql += " AND me.EVENT_TIME <= @EndDateTime  ";
            }
            sql += " ORDER BY  me.EVENT_TIME ,me.MACHINE_EVENT_ID ASC";

            // The drop runs at the end of the same batch, after the final SELECT has produced its
            // rows.
            sql += @"
                    IF OBJECT_ID('tempdb.." + m_FullTmpTableName + @"') IS NOT NULL
                    DROP TABLE " + m_FullTmpTableName;

            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(sql, m_SQLConnection);
                cmd.CommandTimeout = 0; //Ожидание бесконечно
                cmd.Parameters.AddWithValue("PointId", m_PointID);
                cmd.Parameters.AddWithValue("MachineId", m_MachineID);

                if (m_BeginDateTime != DateTime.MinValue)
                {
                    cmd.Parameters.AddWithValue("BeginDateTime", m_BeginDateTime);
                }
                if (m_EndDateTime != DateTime.MaxValue)
                {
                    cmd.Parameters.AddWithValue("EndDateTime", m_EndDateTime);
                }
                DataSet ds = new DataSet();
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(ds);
                // CREATE, INSERT and the variable assignment return no result sets, so the final
                // SELECT is the first table, which SqlDataAdapter names "Table".
                DataTable tbl = ds.Tables["Table"];

                //столбцы
                int iMACHINE_EVENT_ID = GetOperationBase.GetColumnIndex(tbl, "MACHINE_EVENT_ID");
                int iCHANNELS_COUNT = GetOperationBase.GetColumnIndex(tbl, "CHANNELS_COUNT");


                Guid lastMachineEventId = Guid.Empty;
                OrbitInspectionHandlerDO inspHandler = null;
                int channelsCount = 0;
                int counter = 0;

                // Rows arrive grouped by event because of the ORDER BY on time then event id;
                // counter counts rows within the current group. Example: event A has 2 rows and B
                // has 1; at B's first row A's counter is 2 so A is flagged, and after the loop B's
                // counter is 1 so B is not.
                for ( int i = 0; i < tbl.Rows.Count; i++ )
                {
                    DataRow dr = tbl.Rows[i];
                    if (dr == null) continue;

                    if (i == 0)
                    {
                        // CHANNELS_COUNT is the same in every row, so reading it once is enough;
                        // with fewer than two qualifying channels the loop stops at once and no
                        // handler is flagged.
                        channelsCount = (int)dr.ItemArray[iCHANNELS_COUNT];
                    }

                    //если кол-во каналов меньше двух, прекращаем обработку
                    if (channelsCount < 2) break;

                    Guid machineEventId = (Guid)dr.ItemArray[iMACHINE_EVENT_ID];
                    // A new event id closes the previous group, which is flagged only if it had at
                    // least two rows.
                    if (machineEventId != lastMachineEventId)
                    {
                        
                        //если прошлый инспекшн удовлетворяет условию то инспекшину назначается флаг наличия данных
                        if (inspHandler != null && counter >= 2)
                        {
                            inspHandler.IsHaveData = true;
                        }

                        counter = 0;
                        // The handler object is shared with m_InspHandlers, so setting IsHaveData
                        // on it updates the dictionary entry.
                        inspHandler = m_InspHandlers[machineEventId];
                        
                    }
                    lastMachineEventId = machineEventId;
                    counter ++;
                }

                //для последнего инспекшина
                if(counter >= 2 && inspHandler != null)
                {
                    // The last group has no following row to close it, so it is checked here.
                    inspHandler.IsHaveData = true;
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// Orders handlers by InspectionTime descending, with null entries placed after all
        /// non-null ones.
        /// </summary>
        sealed class OrbitInspHandlerComparer : IComparer<OrbitInspectionHandlerDO>
        {
            #region IComparer Members

            /// <summary>
            /// Both null gives 0; x null and y non-null gives 1, putting the null after.
            /// </summary>
            public int Compare(OrbitInspectionHandlerDO x, OrbitInspectionHandlerDO y)
            {
                if (y == null)
                {
                    if (x != null) return -1;
                    return 0;
                }
                else 
                {
                    // Comparing y to x instead of x to y reverses the order, so later inspections
                    // come first.
                    if (x != null) return y.InspectionTime.CompareTo(x.InspectionTime);
                }
                return 1;
            }
            #endregion
        }
    }
}
