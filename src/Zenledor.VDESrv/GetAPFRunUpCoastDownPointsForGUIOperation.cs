/*
 * Builds a map from shop ID to machine ID to the point IDs that have measurements tied to operator
 * run-up or coast-down events, across all machines. The query returns distinct rows sorted by
 * shop, machine and point. DoExecute walks these rows once: it closes a machine's point list when
 * the machine or shop changes, and closes a shop's map when the shop changes. GetResult hands out
 * the map, which is empty when no such events exist.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;

    internal sealed class GetAPFRunUpCoastDownPointsForGUIOperation : BaseOperation
    {
        #region Fields

        /// <summary>
        /// Created here, readonly and filled only by DoExecute, so GetResult never returns null.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<Guid, Guid[]>> m_Result =
            new Dictionary<Guid, Dictionary<Guid, Guid[]>>();

        #endregion Fields

        #region Constructor
        public GetAPFRunUpCoastDownPointsForGUIOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetAPFRunUpCoastDownPointsForGUIOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        #endregion Constructor

        #region Public methods
        public override void DoExecute()
        {
            // The sort order is what allows single-pass grouping; without it a shop or machine
            // could appear in several runs, and Dictionary.Add would throw on the repeated key.
            string query = @"
                    SELECT DISTINCT M.SHOP_ID, ME.MACHINE_ID, MES.POINT_ID 
                        FROM TMACHINE_EVENTS ME 
                        JOIN TMACHINES M ON ME.MACHINE_ID = M.MACHINE_ID 
                        JOIN TMEASUREMENTS MES ON MES.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                    WHERE
                        (ME.TYPE_EVENT_ID = @TYPE_EVENT_ID1 OR ME.TYPE_EVENT_ID = @TYPE_EVENT_ID2)
                    ORDER BY
	                    M.SHOP_ID, ME.MACHINE_ID, MES.POINT_ID";

            try
            {
                using (SqlCommand cmd = new SqlCommand(query, m_SQLConnection))
                {
                    cmd.Parameters.AddWithValue("@TYPE_EVENT_ID1", MachineEventTypes.OperatorRunUp);
                    cmd.Parameters.AddWithValue("@TYPE_EVENT_ID2", MachineEventTypes.OperatorCoastDown);
                    // Zero disables the command timeout.
                    cmd.CommandTimeout = 0;

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        Guid shopId = Guid.Empty;
                        Guid machineId = Guid.Empty;
                        List<Guid> machine_pointIDs = new List<Guid>();
                        Dictionary<Guid, Guid[]> machineIDsandPointIDs = new Dictionary<Guid, Guid[]>();
                        while (reader.Read())
                        {
                            Guid shop_id = reader.GetGuid(0);
                            Guid machine_id = reader.GetGuid(1);
                            // Guid.Empty is the start value, so the first row takes this branch
                            // without closing anything. Example: rows
                            // (S1,M1,P1),(S1,M1,P2),(S1,M2,P3),(S2,M3,P4) give S1:{M1:[P1,P2],
                            // M2:[P3]} and S2:{M3:[P4]}. M2 and S1 are closed when the S2 row
                            // arrives.
                            if (shopId != shop_id)
                            {
                                if (shopId != Guid.Empty)
                                {
                                    Guid[] machinePoints = new Guid[machine_pointIDs.Count];
                                    int i = 0;
                                    foreach (Guid pointid in machine_pointIDs)
                                    {
                                        machinePoints[i] = pointid;
                                        ++i;
                                    }
                                    machineIDsandPointIDs.Add(machineId, machinePoints);

                                    m_Result.Add(shopId, machineIDsandPointIDs);

                                }

                                shopId = shop_id;
                                machineId = machine_id;
                                machine_pointIDs = new List<Guid>();
                                machineIDsandPointIDs = new Dictionary<Guid, Guid[]>();
                            }
                            else
                            {
                                // Same shop, new machine: the previous machine's points go into
                                // the current shop's map.
                                if (machineId != machine_id)
                                {
                                    if (machineId != Guid.Empty)
                                    {
                                        Guid[] machinePoints = new Guid[machine_pointIDs.Count];
                                        int i = 0;
                                        foreach (Guid pointid in machine_pointIDs)
                                        {
                                            machinePoints[i] = pointid;
                                            ++i;
                                        }
                                        machineIDsandPointIDs.Add(machineId, machinePoints);

                                    }

                                    machineId = machine_id;
                                    machine_pointIDs = new List<Guid>();

                                }
                            }
                            // Each row adds its point after any group switch, so the point lands
                            // in the list of its own machine.
                            machine_pointIDs.Add(reader.GetGuid(2));
                        }
                        // The last shop and machine have no following change, so they are closed
                        // here; with no rows, shopId is still Guid.Empty and nothing is added.
                        if ((shopId != Guid.Empty) && (!m_Result.ContainsKey(shopId)))
                        {
                            Guid[] machinePoints = new Guid[machine_pointIDs.Count];
                            int i = 0;
                            foreach (Guid pointid in machine_pointIDs)
                            {
                                machinePoints[i] = pointid;
                                ++i;
                            }
                            machineIDsandPointIDs.Add(machineId, machinePoints);
                            m_Result.Add(shopId, machineIDsandPointIDs);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The error is reported here, then rethrown with its original stack.
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
        #endregion
    }
}
