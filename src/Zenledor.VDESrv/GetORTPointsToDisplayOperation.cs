/*
 * Maps every machine ID in TMACHINES to the distinct ORT point IDs linked to that machine that
 * have measurements on machine events inside an optional time window. DoExecute first fills the
 * dictionary keys from one query. It then runs a second, reused command once per machine to fill
 * that key's list, and GetResult hands back the same dictionary instance. A machine with no
 * matching points still appears, with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal sealed class GetORTPointsToDisplayOperation : BaseOperation
    {
        private readonly DateTime m_TimeFrom;
        private readonly DateTime m_TimeTo;
        /// <summary>
        /// Filled only by DoExecute, so reading the result before execution gives an empty
        /// dictionary.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> m_Result = new Dictionary<Guid, List<Guid>>();

        public GetORTPointsToDisplayOperation(BaseOperation parentOperation,
                                                 IDCObject_MainProperties contextObject, DateTime timeFrom,
                                                 DateTime timeTo)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetORTPointsToDisplayOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_TimeFrom = timeFrom;
            m_TimeTo = timeTo;
        }

        public override void DoExecute()
        {
            try
            {
            
                // Declared null outside the inner try so the finally block can dispose whichever
                // commands were created before a query threw.
                SqlCommand cmdGetPoints = null;
                SqlCommand cmdGetMachines = null;
                
                try
                {
                    cmdGetMachines = new SqlCommand("SELECT MACHINE_ID FROM TMACHINES", m_SQLConnection);
                    cmdGetMachines.CommandTimeout = 0;
                    using (SqlDataReader reader = cmdGetMachines.ExecuteReader())
                    {
                        
                        while (reader.Read())
                        {
                            // Goes through the string form of the column value; a NULL ID would
                            // make the Guid constructor throw.
                            Guid machineID = new Guid(reader[0].ToString());
                            // Add throws on a duplicate machine ID, which aborts the whole
                            // operation.
                            m_Result.Add(machineID, new List<Guid>());
                        }
                    }

                    cmdGetPoints = new SqlCommand(
                        @"SELECT DISTINCT(O.POINT_ID) AS POINT_ID
                        FROM TORTPOINT_MACHINE_LINKS O
                        	INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = O.MACHINE_ID 
                        	INNER JOIN TMEASUREMENTS MEAS ON MEAS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                        WHERE
	                        (ME.EVENT_TIME >= @TIME_FROM OR @TIME_FROM IS NULL)
                        	AND (ME.EVENT_TIME <= @TIME_TO OR @TIME_TO IS NULL)
	                        AND O.MACHINE_ID = @MACHINE_ID", m_SQLConnection);

                    // Only each key's list is changed inside this loop, never the dictionary
                    // itself, so adding points does not invalidate the enumerator.
                    foreach (KeyValuePair<Guid, List<Guid>> kvp in m_Result)
                    {
                        // The command is reused for every machine, so its parameters are cleared
                        // first; otherwise the same names would be added again and the query would
                        // fail.
                        cmdGetPoints.Parameters.Clear();
                        // DateTime.MinValue means no lower bound: sending DBNull makes the
                        // "@TIME_FROM IS NULL" branch true, so every event time passes.
                        if (m_TimeFrom != DateTime.MinValue)
                        {
                            cmdGetPoints.Parameters.AddWithValue("@TIME_FROM", m_TimeFrom);
                        }
                        else
                        {
                            cmdGetPoints.Parameters.AddWithValue("@TIME_FROM", DBNull.Value);
                        }
                        // DateTime.MaxValue is likewise sent as NULL, giving an open upper bound.
                        if (m_TimeTo != DateTime.MaxValue)
                        {
                            cmdGetPoints.Parameters.AddWithValue("@TIME_TO", m_TimeTo);
                        }
                        else
                        {
                            cmdGetPoints.Parameters.AddWithValue("@TIME_TO", DBNull.Value);
                        }
                        cmdGetPoints.Parameters.AddWithValue("@MACHINE_ID", kvp.Key);
                        SqlDataAdapter adapter = new SqlDataAdapter(cmdGetPoints);
                        DataSet ds = new DataSet();
                        adapter.Fill(ds);
                        DataTable dt = ds.Tables[0];
                        foreach (DataRow row in dt.Rows)
                        {
                            // DISTINCT in the query keeps each point once per machine, so the list
                            // holds no duplicates.
                            Guid idPoint = new Guid(row["POINT_ID"].ToString());
                            kvp.Value.Add(idPoint);
                        }
                    }
                }
                finally
                {
                    if (cmdGetMachines != null)
                        cmdGetMachines.Dispose();

                    if (cmdGetPoints != null)
                        cmdGetPoints.Dispose();
                }
            }
            catch (Exception e)
            {
                VDEFacade.VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // The bare throw rethrows after reporting and keeps the original stack trace for
                // the caller.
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
