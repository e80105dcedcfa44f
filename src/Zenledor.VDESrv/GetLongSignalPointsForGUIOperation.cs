/*
 * Builds, for long-signal events, a nested map from shop ID to machine ID to the array of measured
 * point IDs. One ordered, DISTINCT query returns the shop, machine and point triples. A single
 * pass groups consecutive rows, flushing the collected points whenever the machine or the shop
 * changes, and flushes the last group after the loop. No rows give an empty map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using System.Data.SqlClient;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal sealed class GetLongSignalPointsForGUIOperation : BaseOperation
    {
        /// <summary>
        /// Nested map: shop ID to a map of machine ID to the point IDs seen for that machine.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<Guid, Guid[]>> m_Result = new Dictionary<Guid, Dictionary<Guid, Guid[]>>();

        public GetLongSignalPointsForGUIOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetLongSignalPointsForGUIOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // The grouping loop below depends on this ORDER BY delivering all rows of a shop,
                // and of a machine within it, consecutively. DISTINCT keeps repeated points out of
                // the arrays.
                string str = @"
                    SELECT DISTINCT M.SHOP_ID, ME.MACHINE_ID, MES.POINT_ID 
                        FROM TMACHINE_EVENTS ME 
                        JOIN TMACHINES M ON ME.MACHINE_ID = M.MACHINE_ID 
                        JOIN TMEASUREMENTS MES ON MES.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                    WHERE
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID 
                    ORDER BY
	                    M.SHOP_ID, ME.MACHINE_ID, MES.POINT_ID";

                SqlCommand command = null;
                try
                {
                    command = new SqlCommand(str, m_SQLConnection);
                    command.Parameters.AddWithValue(@"@TYPE_EVENT_ID", MachineEventTypes.Long);
                    command.CommandTimeout = 0;

                    using (SqlDataReader dr = command.ExecuteReader())
                    {
                        // Guid.Empty means no group is open yet, so the first row flushes nothing.
                        Guid currShop = Guid.Empty;
                        Guid currMachine = Guid.Empty;
                        List<Guid> points = new List<Guid>();
                        Dictionary<Guid, Guid[]> curr = new Dictionary<Guid, Guid[]>();
                        while (dr.Read())
                        {
                            Guid shopID = dr.GetGuid(0);
                            Guid machineId = dr.GetGuid(1);

                            // A new shop closes the last machine of the previous shop and stores
                            // that shop's map, then starts fresh collections.
                            if (shopID != currShop)
                            {
                                if (currShop != Guid.Empty)
                                {

                                    Guid[] data = new Guid[points.Count];
                                    int i = 0;
                                    foreach (Guid point in points)
                                    {
                                        data[i] = point;
                                        i++;
                                    }
                                    curr.Add(currMachine, data);

                                    m_Result.Add(currShop, curr);

                                }

                                currShop = shopID;
                                // Setting currMachine here makes the machine check below see no
                                // change on the first row of a new shop.
                                currMachine = machineId;
                                points = new List<Guid>();
                                curr = new Dictionary<Guid, Guid[]>();
                            }

                            // A machine change within the same shop stores the points gathered so
                            // far under the previous machine.
                            if (currMachine != machineId)
                            {
                                if (currMachine != Guid.Empty)
                                {
                                    Guid[] data = new Guid[points.Count];
                                    int i = 0;
                                    foreach (Guid point in points)
                                    {
                                        data[i] = point;
                                        i++;
                                    }
                                    curr.Add(currMachine, data);
                                }
                                currMachine = machineId;
                                points = new List<Guid>();
                            }

                            points.Add(dr.GetGuid(2));
                        }

                        // Final flush of the last open group. For example, rows (S1,M1,P1),
                        // (S1,M1,P2), (S1,M2,P3), (S2,M3,P4) give S1 → {M1:[P1,P2], M2:[P3]} and,
                        // here, S2 → {M3:[P4]}.
                        if ((currShop != Guid.Empty) && (!m_Result.ContainsKey(currShop)))
                        {
                            Guid[] data = new Guid[points.Count];
                            int i = 0;
                            foreach (Guid point in points)
                            {
                                data[i] = point;
                                i++;
                            }
                            curr.Add(currMachine, data);
                            m_Result.Add(currShop, curr);
                        }
                    }
                }
                finally
                {
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // The error is reported with the client and database names and then rethrown.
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
