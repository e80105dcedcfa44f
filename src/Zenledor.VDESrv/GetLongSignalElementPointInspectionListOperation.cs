/*
 * Builds the list of long-signal inspections for one machine point within the current user's time
 * interval, with each inspection's channel measurements. DoExecute first loads every type-10 event
 * of the machine that has a measurement on the point, one handler per event, into m_InspHandlers.
 * GetChannelsParameters then runs one SQL batch. The batch builds a temp table of the point's
 * long-signal channel and parameter settings, selects the matching measurements that have wave
 * data, and drops the table; each row is attached to its event's handler. Finally, the handlers
 * that received channel data are moved into m_Result and sorted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using System.Xml.Serialization;

namespace Zenledor.VDESrv
{
    class GetLongSignalElementPointInspectionListOperation : BaseOperation
    {
        private readonly System.Guid m_MachineID;
        private readonly System.Guid m_PointID;
        /// <summary>
        /// Time bounds are copied from the user settings on each run. DateTime.MinValue means no
        /// lower bound and DateTime.MaxValue means no upper bound.
        /// </summary>
        private System.DateTime m_BeginDateTime;
        private System.DateTime m_EndDateTime;
        private readonly SignalPointInspectionListDO m_Result = new SignalPointInspectionListDO();
        /// <summary>
        /// Inspection handlers keyed by MACHINE_EVENT_ID; GetFullInspectionList fills it and
        /// GetChannelsParameters looks handlers up in it.
        /// </summary>
        private readonly Dictionary<Guid, SignalInspectionHandlerDO> m_InspHandlers = new Dictionary<Guid, SignalInspectionHandlerDO>();
        /// <summary>
        /// Per-run name part for the temp table: a GUID with dashes replaced by underscores, so
        /// runs do not share a table.
        /// </summary>
        private string m_TmpIdentifier;
        private string m_FullTmpTableName;
       
        public GetLongSignalElementPointInspectionListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, System.Guid machineID, System.Guid pointID)
            :base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetLongSignalElementPointInspectionListOperation");
            m_MachineID = machineID;
            m_PointID = pointID;
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                //For Performance issues using local UserSetting, since the serivce may be shared between multiuser                
                m_BeginDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                m_EndDateTime = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;
                // creating temp tables guid                
                m_TmpIdentifier = System.Guid.NewGuid().ToString().Replace("-", "_");
                m_FullTmpTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "ChannelsParameters");
                // Cleared so that a repeated run does not make Add throw on event IDs left over
                // from the previous run.
                m_InspHandlers.Clear();
                // GetChannelsParameters finds each row's handler in m_InspHandlers by event ID, so
                // the full list must be loaded first.
                GetFullInspectionList();
                GetChannelsParameters();
                //now sorting in time order, 
                SignalInspHandlerComparer comparer = new SignalInspHandlerComparer();
                // Dictionary order is not defined, so handlers are collected here and sorted
                // afterwards. Events with no wave-data measurement on the point's long-signal
                // channels have empty ChannelsData and are dropped.
                foreach (KeyValuePair<Guid, SignalInspectionHandlerDO> kvSIH in m_InspHandlers)
                {
                    if (kvSIH.Value.ChannelsData.Count > 0)
                        m_Result.InspectionHandlers.Add(kvSIH.Value);
                }
                m_Result.InspectionHandlers.Sort(comparer);
            }
            catch (System.Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Adds one handler per matching event, holding its ID and time. Each time bound adds both
        /// a WHERE clause and its parameter under the same condition. Those two checks must stay in
        /// step, or the command text refers to an undeclared variable.
        /// </summary>
        private void GetFullInspectionList()
        {
            using (SqlCommand SQLCom = new SqlCommand())
            {
                SQLCom.Connection = m_SQLConnection;
                SQLCom.CommandType = CommandType.Text;
                // DISTINCT folds the several measurements of one event into one row, so the same
                // event does not reach m_InspHandlers.Add twice, which would throw.
                string SQLComText = @"SELECT DISTINCT ME.MACHINE_EVENT_ID ,ME.EVENT_TIME FROM TMACHINE_EVENTS(NOLOCK) ME,  TMEASUREMENTS(NOLOCK) M
                                        WHERE ME.MACHINE_ID = @MachineId AND ME.TYPE_EVENT_ID = 10
                                        AND ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID AND M.POINT_ID = @PointID";
                if (m_BeginDateTime != DateTime.MinValue)
                    SQLComText = SQLComText + " AND ME.EVENT_TIME>=@BeginDateTime";
                if (m_EndDateTime != DateTime.MaxValue)
                    SQLComText = SQLComText + " AND ME.EVENT_TIME<=@EndDateTime  ";
                SQLComText = SQLComText + " ORDER BY ME.EVENT_TIME  ASC";
                SQLCom.CommandText = SQLComText;
                SQLCom.CommandTimeout = 0;
                SqlParameter ParamPointId = new SqlParameter("PointId", m_PointID);
                SQLCom.Parameters.Add(ParamPointId);
                SqlParameter ParamMachinetId = new SqlParameter("MachineId", m_MachineID);
                SQLCom.Parameters.Add(ParamMachinetId);
                if (m_BeginDateTime != DateTime.MinValue)
                {
                    SqlParameter ParamBeginDateTime = new SqlParameter("BeginDateTime", m_BeginDateTime);
                    SQLCom.Parameters.Add(ParamBeginDateTime);
                }
                if (m_EndDateTime != DateTime.MaxValue)
                {
                    SqlParameter ParamEndDateTime = new SqlParameter("EndDateTime", m_EndDateTime);
                    SQLCom.Parameters.Add(ParamEndDateTime);
                }
                DataSet dsBase = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(SQLCom);
                // Fill names its first table "Table", which is the name read below; columns are
                // then found by name through GetColIndex, so the column order in the SELECT list
                // does not matter.
                da.Fill(dsBase);
                DataTable dtBase = dsBase.Tables["Table"];
                int iColTime = GetColIndex(dtBase, "EVENT_TIME");
                int iColMachineEvID = GetColIndex(dtBase, "MACHINE_EVENT_ID");
                for (int i = 0; i < dtBase.Rows.Count; i++)
                {
                    DataRow dr = dtBase.Rows[i];
                    if (dr != null)
                    {
                        SignalInspectionHandlerDO sihInspection = new SignalInspectionHandlerDO();
                        sihInspection.InspectionTime = (DateTime)dr.ItemArray[iColTime];
                        sihInspection.InspectionId = (Guid)dr.ItemArray[iColMachineEvID];
                        m_InspHandlers.Add(sihInspection.InspectionId, sihInspection);
                    }
                }
            }//using
        }//method

        /// <summary>
        /// Sets the machine and point on the result, then fills each handler's ChannelsData from
        /// one SQL batch. Only the final SELECT in the batch returns rows; the CREATE, the INSERT,
        /// the variable assignment and the DROP do not. The measurement rows therefore arrive as
        /// the first table of the DataSet.
        /// </summary>
        private void GetChannelsParameters()
        {
            m_Result.MachineId = m_MachineID;
            m_Result.PointId = m_PointID;
            //Channel Setting ID...    
            string SQLComText = @"DECLARE @COUNTCHANNELS AS INT
                    CREATE TABLE " + m_FullTmpTableName + @" 
                    (
                        PARAMETER_SETTING_ID uniqueidentifier,
                        CHANNEL_NUMBER int,
                        CHANNEL_SETTING_ID uniqueidentifier
                    )

                INSERT INTO " + m_FullTmpTableName + @"
                SELECT ps.PARAMETER_SETTING_ID, chs.CHANNEL_NUMBER, chs.CHANNEL_SETTING_ID  FROM 
	                TPOINT(NOLOCK) pnt, 
	                TPOINT_SETTINGS(NOLOCK) pnts, 
	                TCHANNEL_SETTINGS(NOLOCK) chs, 
	                TCHANNEL_PARAMETER_LINKS(NOLOCK) chpl,
	                TPARAMETER_SETTINGS(NOLOCK) ps,
	                TLONG_SIGNAL_SETTINGS(NOLOCK) ws 
                WHERE
	                pnt.POINT_SETTING_ID = pnts.POINT_SETTING_ID AND
	                pnts.POINT_SETTING_ID = chs.POINT_SETTING_ID AND
	                chs.CHANNEL_SETTING_ID = chpl.CHANNEL_SETTING_ID AND
	                chpl.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND
	                ps.PARAMETER_SETTING_ID = ws.PARAMETER_SETTING_ID AND
	                pnt.POINT_ID = @PointId 

            SELECT @COUNTCHANNELS = COUNT(*) FROM  " + m_FullTmpTableName + @"

            SELECT @COUNTCHANNELS as COUNTCHANNELS, meas.CHANNEL_SETTING_ID, meas.PARAMETER_SETTING_ID,meas.COMMENT,
                    meas.MEASUREMENT_ID ,me.EVENT_TIME, me.MACHINE_EVENT_ID, tmp.CHANNEL_NUMBER
            FROM 	
		            TMACHINE_EVENTS(NOLOCK) me, 
		            TMEASUREMENTS(NOLOCK) meas, 
		            TWAVE_DATA(NOLOCK) wd,
                    " + m_FullTmpTableName + @" tmp  
            WHERE
                    me.TYPE_EVENT_ID = 10 AND
		            me.MACHINE_EVENT_ID = meas.MACHINE_EVENT_ID AND
		            meas.MEASUREMENT_ID = wd.MEASUREMENT_ID AND
		            me.MACHINE_ID = @MachineId AND
		            meas.CHANNEL_SETTING_ID  = tmp.CHANNEL_SETTING_ID  AND
		            meas.POINT_ID = @PointId AND
		            meas.PARAMETER_SETTING_ID = tmp.PARAMETER_SETTING_ID ";
            // Same rule as in GetFullInspectionList: each bound adds its clause here and its
            // parameter below under an identical check.
            if (m_BeginDateTime != DateTime.MinValue)
                SQLComText = SQLComText + " AND me.EVENT_TIME>=@BeginDateTime ";
            if (m_EndDateTime != DateTime.MaxValue)
                SQLComText = SQLComText + " AND me.EVENT_TIME<=@EndDateTime ";
            // Sorting by time and then event ID keeps all rows of one event next to each other,
            // which the loop below relies on.
            SQLComText = SQLComText + " ORDER BY me.EVENT_TIME, me.MACHINE_EVENT_ID ASC";
            // Drops the temp table at the end of the batch, only if it exists in tempdb.
            SQLComText = SQLComText + @" IF OBJECT_ID('tempdb.." + m_FullTmpTableName + @"') IS NOT NULL
                                DROP TABLE " + m_FullTmpTableName;
            using (SqlCommand SQLCom = new SqlCommand(SQLComText, m_SQLConnection))
            {
                SQLCom.CommandType = CommandType.Text;
                SQLCom.CommandTimeout = 0;
                SqlParameter ParamPointId = new SqlParameter("PointId", m_PointID);
                SQLCom.Parameters.Add(ParamPointId);
                SqlParameter ParamMachinetId = new SqlParameter("MachineId", m_MachineID);
                SQLCom.Parameters.Add(ParamMachinetId);
                if (m_BeginDateTime != DateTime.MinValue)
                {
                    SqlParameter ParamBeginDateTime = new SqlParameter("BeginDateTime", m_BeginDateTime);
                    SQLCom.Parameters.Add(ParamBeginDateTime);
                }
                if (m_EndDateTime != DateTime.MaxValue)
                {
                    SqlParameter ParamEndDateTime = new SqlParameter("EndDateTime", m_EndDateTime);
                    SQLCom.Parameters.Add(ParamEndDateTime);
                }
     
                DataSet dsBase = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(SQLCom);
                da.Fill(dsBase);
                DataTable dtBase = dsBase.Tables["Table"];
                int iColChannelSettingId = GetColIndex(dtBase, "CHANNEL_SETTING_ID");
                int iColMeasurementID = GetColIndex(dtBase, "MEASUREMENT_ID");
                int iColMachineEventID = GetColIndex(dtBase, "MACHINE_EVENT_ID");
                int iColComment = GetColIndex(dtBase, "COMMENT");

                // Guid.Empty as the start value makes the first row differ and load its handler,
                // replacing the placeholder created on the next line.
                Guid CurMachineEventID = System.Guid.Empty;
                SignalInspectionHandlerDO currentInspectionElementHandlerDO = new SignalInspectionHandlerDO();

                for (int i = 0; i < dtBase.Rows.Count; i++)
                {
                    DataRow dr = dtBase.Rows[i];
                    if (dr != null)
                    {
                        Guid machineEventID = (System.Guid)dr.ItemArray[iColMachineEventID];
                        if (machineEventID != CurMachineEventID)
                        {
                            // Each event here also matches the filters of GetFullInspectionList
                            // (same machine, point, event type 10 and time range, minus the
                            // wave-data and settings joins), so the lookup finds a handler.
                            // Example: rows for events E1, E1, E2 look up E1 once and E2 once,
                            // giving E1 two channels and E2 one.
                            currentInspectionElementHandlerDO = m_InspHandlers[machineEventID];
                        }
                        CurMachineEventID = machineEventID;
                        Guid ChannelSettingID = (System.Guid)dr.ItemArray[iColChannelSettingId];
                        ChannelDataHandlerDO channelDataHandlerDO = new ChannelDataHandlerDO();

                        // The handler is added under CHANNEL_SETTING_ID before its fields are set;
                        // the same object is then filled through the reference.
                        currentInspectionElementHandlerDO.ChannelsData.Add(ChannelSettingID, channelDataHandlerDO);
                        channelDataHandlerDO.DataId = (System.Guid)dr.ItemArray[iColMeasurementID];
                        if (dr.ItemArray[iColComment] is DBNull)
                            channelDataHandlerDO.Comments = "";
                        else
                            channelDataHandlerDO.Comments = (string)dr.ItemArray[iColComment];
                    }
                }
            }//using
        }//method

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Finds a column's position by name; when the column is missing, IndexOf returns -1, which
        /// is turned into a VDSrvException carrying this operation's name.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int index = (tbl.Columns.IndexOf(ColName));
            if (index == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                        m_ContextObject.DBName,
                        m_OperationName,
                        MessageType.Exception,
                        -1,
                        "GetColIndex",
                        ResourceLoaderStr.GetString("InvalidColumn"),
                        ReportType.SystemErrors);
            }
            return index;
        }
    }
}
