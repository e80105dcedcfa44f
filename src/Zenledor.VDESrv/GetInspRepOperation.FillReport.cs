/*
 * Builds the inspection report data for the filter's node. MakeNodeConditions first yields the
 * WHERE conditions and the division argument that both queries are formatted with. After that, the
 * organization is read and every machine row is loaded into memory. ComputeIntervalBeforeLastData
 * can then rewrite the filter's time bounds before any per-machine query runs. For each machine,
 * the rotation, point, regime and monitoring readers share two things: the incrementDate passed by
 * ref and the m_ParametersForPrognosis list, which BuildPrognosis consumes. Machines are grouped
 * into one inner list for each run of rows with the same workshop key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal sealed partial class GetInspRepOperation
    {
        /// <summary>
        /// Builds the whole report: the organization of the node, then every machine under the
        /// node in the order the machine query gives (organization, plant, shop, machine), one
        /// inner list per workshop, each machine with its division path, rotations, points,
        /// regime parameters, monitoring formulas and prognosis. The report-wide time range is
        /// the range of the event times met on the way.
        /// </summary>
        private void FillReport()
        {
            // MakeNodeConditions must run before both queries: they are formatted with its
            // conditions, and it may replace divisionRequested.
            string nodeCondition;
            string organizationCondition;
            // DBNull.Value sends @Division_ID_Req as SQL NULL; only a division node replaces it
            // with the node id.
            object divisionRequested = DBNull.Value;
            this.MakeNodeConditions(out organizationCondition, out nodeCondition, ref divisionRequested);

            // Organization of the node.
            using (SqlCommand command = new SqlCommand(string.Format(m_Query.GetOrganization, organizationCondition), m_SQLConnection))
            {
                // A CommandTimeout of 0 lets the query run with no time limit.
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@Node_ID", m_filter.NodeID);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is used; with no row, OrganizationName keeps its prior
                    // value, and the fallback below tests it for null.
                    if (reader.Read())
                    {
                        // ReadString turns a NULL name into "", so a found row with a NULL name
                        // does not trigger the fallback below.
                        m_RepData.OrganizationName = ReadString(reader, "Name");
                        m_RepData.OrganizationCode = ReadInt(reader, "Code");
                    }
                }
            }

            // Machines under the node.
            DataTable machines;
            // Unlike the organization query, this one gets the condition with " OR
            // t.Division_Child = 1" appended, which lets sub-divisions of a requested division in.
            using (SqlCommand command = new SqlCommand(string.Format(m_Query.GetMachines, nodeCondition), m_SQLConnection))
            {
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@Node_ID", m_filter.NodeID);
                command.Parameters.AddWithValue("@Division_ID_Req", divisionRequested);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                // Fill loads every machine row at once; the loop below reads only the first result
                // set.
                adapter.Fill(ds);
                machines = ds.Tables[0];
            }

            // The organization query finds nothing for a division reached only through its
            // sub-divisions; the first machine row names the organization then.
            if (m_RepData.OrganizationName == null && machines.Rows.Count > 0)
            {
                DataRow first = machines.Rows[0];
                // ToString on a NULL cell gives "", so the name is never null after this.
                m_RepData.OrganizationName = first[GetColIndex(machines, "Organization_Name")].ToString();
                m_RepData.OrganizationCode = first.IsNull(GetColIndex(machines, "Organization_Code"))
                    ? 0 : Convert.ToInt32(first[GetColIndex(machines, "Organization_Code")]);
            }

            int machineIDIndex = GetColIndex(machines, "Machine_ID");
            // This must run before the loop, because it may set the filter bounds that the
            // per-machine interval queries read.
            this.ComputeIntervalBeforeLastData(machines, machineIDIndex);

            int plantNameIndex = GetColIndex(machines, "Plant_Name");
            int plantCodeIndex = GetColIndex(machines, "Plant_Code");
            int divisionIDIndex = GetColIndex(machines, "Division_ID");
            int shopNameIndex = GetColIndex(machines, "Shop_Name");
            int shopCodeIndex = GetColIndex(machines, "Shop_Code");
            int machineNameIndex = GetColIndex(machines, "Machine_Name");
            int machineCodeIndex = GetColIndex(machines, "Machine_Code");
            int pictureIndex = GetColIndex(machines, "Picture");

            m_RepData.InspRepMachines = new List<List<InspRepMachineDO>>();
            List<InspRepMachineDO> workshopMachines = null;
            string previousWorkshopKey = null;

            int count = machines.Rows.Count;
            // Integer division gives the progress share of one machine: 3 machines give 33 and 200
            // machines give 0; an empty table gives 100.
            m_OneMachinePercentageStep = count > 0 ? 100 / count : 100;

            for (int i = 0; i < count; i++)
            {
                // The stop check runs once before each machine; returning here keeps the machines
                // built so far and skips setting TimeFrom and TimeTo.
                if (this.IsStopped())
                {
                    return;
                }

                // 1-based position of the machine being processed.
                m_MachineNumber = i + 1;
                DataRow row = machines.Rows[i];
                // The id is parsed from its text form; a cell that is not a GUID throws
                // FormatException.
                Guid machineID = new Guid(row[machineIDIndex].ToString());

                InspRepMachineDO machineDO = new InspRepMachineDO();
                machineDO.MachineID = machineID;
                machineDO.MachineName = row[machineNameIndex].ToString();
                // NULL codes become 0 here and for the plant and shop codes below.
                machineDO.MachineCode = row.IsNull(machineCodeIndex) ? 0 : Convert.ToInt32(row[machineCodeIndex]);
                machineDO.PlantName = row[plantNameIndex].ToString();
                machineDO.PlantCode = row.IsNull(plantCodeIndex) ? 0 : Convert.ToInt32(row[plantCodeIndex]);
                machineDO.ShopName = row[shopNameIndex].ToString();
                machineDO.ShopCode = row.IsNull(shopCodeIndex) ? 0 : Convert.ToInt32(row[shopCodeIndex]);

                // NULL and the all-zero GUID both become "", so machines without a division share
                // one workshop key and GetDivisionPath gets "" for them.
                string divisionID = row.IsNull(divisionIDIndex) ? "" : row[divisionIDIndex].ToString();
                if (divisionID == Guid.Empty.ToString())
                {
                    divisionID = "";
                }
                this.GetDivisionPath(machineDO, divisionID);

                // The machine scheme goes into the report only when asked for.
                if (HasFlag(InspRepParametersFilter.System) && !row.IsNull(pictureIndex))
                {
                    // The as cast leaves Picture null when the column does not hold a byte array.
                    machineDO.Picture = row[pictureIndex] as byte[];
                }

                this.SendMachineProgress(10);

                // Starts at DateTime.MinValue and stays there unless one of the three ref readers
                // below changes it, for example when no flag is set.
                DateTime incrementDate = DateTime.MinValue;
                // Cleared before the readers so that BuildPrognosis sees only what was added for
                // this machine, and cleared again afterwards.
                m_ParametersForPrognosis.Clear();

                // A missing flag gives an empty list, never null; the same holds for the three
                // lists below.
                machineDO.InspRepRotations = HasFlag(InspRepParametersFilter.Vibro)
                    ? this.GetRotations(machineDO, machineID) : new List<InspRepRotationDO>();
                this.SendMachineProgress(25);

                machineDO.InspRepPoints = HasFlag(InspRepParametersFilter.Vibro)
                    ? this.GetPoints(machineDO, machineID, ref incrementDate) : new List<InspRepPointDO>();
                this.SendMachineProgress(50);

                machineDO.InspRepRegimeParameters = HasFlag(InspRepParametersFilter.Regime)
                    ? this.GetRegimeParameters(machineDO, machineID, ref incrementDate) : new List<InspRepParameterDO>();
                this.SendMachineProgress(65);

                machineDO.InspRepMonitoringFormulas = HasFlag(InspRepParametersFilter.Monitoring)
                    ? this.GetMonitoringFormulas(machineDO, machineID, ref incrementDate) : new List<InspRepParameterDO>();
                this.SendMachineProgress(80);

                machineDO.IncrementDate = incrementDate;

                // BuildPrognosis runs only when the readers left parameters in the list.
                if (m_ParametersForPrognosis.Count > 0)
                {
                    this.BuildPrognosis(machineDO, machineID);
                }
                m_ParametersForPrognosis.Clear();
                this.SendMachineProgress(100);

                // One inner list per workshop; the rows come ordered by workshop.
                string workshopKey = machineDO.PlantCode + "|" + divisionID + "|" + machineDO.ShopCode + "|" + machineDO.ShopName;
                if (workshopMachines == null || workshopKey != previousWorkshopKey)
                {
                    workshopMachines = new List<InspRepMachineDO>();
                    m_RepData.InspRepMachines.Add(workshopMachines);
                    previousWorkshopKey = workshopKey;
                }
                workshopMachines.Add(machineDO);
            }

            // These copy m_TimeFrom and m_TimeTo as they stand once every machine has been
            // processed.
            m_RepData.TimeFrom = m_TimeFrom;
            m_RepData.TimeTo = m_TimeTo;
        }

        /// <summary>
        /// The WHERE conditions of the organization query and the machine query for the node of
        /// the filter. Both take the node as @Node_ID. A division node also takes its
        /// sub-divisions, through @Division_ID_Req of the machine query.
        /// </summary>
        private void MakeNodeConditions(out string organizationCondition, out string nodeCondition, ref object divisionRequested)
        {
            // Each case compares one table's id with @Node_ID; the default also covers machine
            // nodes and any other NodeType value.
            switch (m_filter.NodeType)
            {
                case InspRepNodeType.Organization:
                    organizationCondition = "ORGANIZATION.ORGANIZATION_ID = @Node_ID";
                    break;
                case InspRepNodeType.Plant:
                    organizationCondition = "PLANT.PLANT_ID = @Node_ID";
                    break;
                case InspRepNodeType.Division:
                    organizationCondition = "DIVISION.DIVISION_ID = @Node_ID";
                    // Only a division node passes its id on, for the sub-division lookup of the
                    // machine query.
                    divisionRequested = m_filter.NodeID;
                    break;
                case InspRepNodeType.WorkShop:
                    organizationCondition = "SHOP.SHOP_ID = @Node_ID";
                    break;
                default:
                    organizationCondition = "MACHINE.MACHINE_ID = @Node_ID";
                    break;
            }
            // For a plant node this gives "PLANT.PLANT_ID = @Node_ID OR t.Division_Child = 1"; the
            // alias t belongs to the machine query only.
            nodeCondition = organizationCondition + " OR t.Division_Child = 1";
        }

        /// <summary>
        /// For the "all data in the interval before the last data" choice of an extended filter,
        /// the interval ends at the most recent inspection of the machines in the report and is
        /// TimeRangeInMins long. The bounds go into the filter, which the interval queries read.
        /// </summary>
        private void ComputeIntervalBeforeLastData(DataTable machines, int machineIDIndex)
        {
            // Only an extended filter carries TimeRangeInMins, so any other filter keeps its
            // bounds.
            InspRep_FilterDO_Extended filterEx = m_filter as InspRep_FilterDO_Extended;
            if (filterEx == null
                || m_filter.TimeInterval != InspRepTimeIntervalFilter.AllDataInIntervalBeforeLastDataTime
                || machines.Rows.Count == 0)
            {
                return;
            }

            using (SqlCommand command = new SqlCommand())
            {
                command.CommandTimeout = 0;
                command.Connection = m_SQLConnection;
                // Each machine gets its own parameter, and the names are joined into the query's
                // list: 3 machines give "@M0,@M1,@M2".
                List<string> names = new List<string>(machines.Rows.Count);
                for (int i = 0; i < machines.Rows.Count; i++)
                {
                    string name = "@M" + i;
                    names.Add(name);
                    command.Parameters.AddWithValue(name, new Guid(machines.Rows[i][machineIDIndex].ToString()));
                }
                command.CommandText = string.Format(m_Query.GetMostRecentTimeOfMachineInspection, string.Join(",", names.ToArray()));
                // If ExecuteScalar returns null because there is no row, Convert.ToDateTime gives
                // DateTime.MinValue.
                DateTime timeTo = Convert.ToDateTime(command.ExecuteScalar());
                double minutes = filterEx.TimeRangeInMins;
                // Going back past DateTime.MinValue would make AddMinutes throw, so a range longer
                // than timeTo starts at MinValue. For example, 60 minutes before 10:00 gives
                // 09:00.
                DateTime timeFrom = timeTo.Ticks > TimeSpan.FromMinutes(minutes).Ticks
                    ? timeTo.AddMinutes(-minutes) : DateTime.MinValue;

                // The plain bounds feed the queries; the Calculated copies keep the same values on
                // the extended filter.
                m_filter.TimeFrom = timeFrom;
                m_filter.TimeTo = timeTo;
                filterEx.CalculatedTimeFrom = timeFrom;
                filterEx.CalculatedTimeTo = timeTo;
            }
        }

        private bool HasFlag(InspRepParametersFilter flag)
        {
            // Every bit of flag must be set, so a combined flag needs all of its parts, and a zero
            // flag is always true.
            return (m_filter.ParametersFilter & flag) == flag;
        }

        private static string ReadString(SqlDataReader reader, string column)
        {
            // GetOrdinal throws IndexOutOfRangeException when the column is missing from the
            // result.
            int index = reader.GetOrdinal(column);
            return reader.IsDBNull(index) ? "" : reader.GetValue(index).ToString();
        }

        private static int ReadInt(SqlDataReader reader, string column)
        {
            int index = reader.GetOrdinal(column);
            // NULL gives 0; a value outside the int range makes Convert.ToInt32 throw
            // OverflowException.
            return reader.IsDBNull(index) ? 0 : Convert.ToInt32(reader.GetValue(index));
        }
    }
}
