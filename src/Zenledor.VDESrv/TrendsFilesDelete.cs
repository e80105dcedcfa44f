/*
 * Deletes fast-trend and black-box data, within an optional time range, for one machine or for
 * every machine in a shop, division tree, plant, organization or the whole database. Each public
 * method returns early when neither kind is requested and resolves the machine IDs with a query.
 * For each requested kind it calls DeleteFileFilesForMachineIDs, with ACTIVE_DATA for fast trends
 * or BLACK_BOX for black boxes. That method removes the files listed by
 * GetTndBBFileInfo.GetMachineFileNames, then the matching TMACHINE_EVENTS rows. All queries use
 * the constructor's connection, which this class neither opens nor closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv {

    internal sealed class TrendsFilesDelete {

        /// <summary>
        /// Folder passed to GetTndBBFileInfo.GetMachineFileNames to locate the files.
        /// </summary>
        private readonly string m_DatabaseFoler;
        private readonly SqlConnection m_connection;

        /// <summary>
        /// DateTime.MinValue and DateTime.MaxValue mean no lower or upper bound.
        /// DeleteFileFilesForMachineIDs sends them to SQL as NULL parameters, while
        /// GetMachineFileNames receives them as they are.
        /// </summary>
        private readonly DateTime m_TimeRangeBegin;
        private readonly DateTime m_TimeRangeEnd;

        private const string m_GetDatabaseMachines = "SELECT DISTINCT(MACHINE_ID) FROM TMACHINES";

        private const string m_GetOrganizationMachines = @"
            SELECT DISTINCT(MACHINE_ID)
            FROM TORGANIZATIONS ORG
            INNER JOIN TPLANTS PLANT ON PLANT.ORGANIZATION_ID = ORG.ORGANIZATION_ID
            INNER JOIN TSHOPS SHOP ON SHOP.PLANT_ID = PLANT.PLANT_ID
            INNER JOIN TMACHINES MACHINE ON MACHINE.SHOP_ID = SHOP.SHOP_ID
            WHERE ORG.ORGANIZATION_ID = @ID";

        private const string m_GetPlantMachines = @"
            SELECT DISTINCT(MACHINE_ID)
            FROM TPLANTS PLANT
            INNER JOIN TSHOPS SHOP ON SHOP.PLANT_ID = PLANT.PLANT_ID
            INNER JOIN TMACHINES MACHINE ON MACHINE.SHOP_ID = SHOP.SHOP_ID
            WHERE PLANT.PLANT_ID = @ID";

        /// <summary>
        /// Recursive CTE that starts from rows whose DIVISION_ID is the given ID. It repeatedly
        /// adds rows whose SUBDIVISION_ID equals a DIVISION_ID already collected, then returns the
        /// machines of shops in any collected division. The ID is placed into the text through {0}.
        /// </summary>
        private const string m_GetDivisionMachines = @"
            WITH DIVISIONS (DIV_ID, SUBDIV_ID) AS
            (
	            SELECT [DIV].DIVISION_ID, [DIV].SUBDIVISION_ID FROM TDIVISIONS AS [DIV] WHERE [DIV].DIVISION_ID = '{0}'
	            UNION ALL
	            SELECT [DIV].DIVISION_ID, [DIV].SUBDIVISION_ID FROM TDIVISIONS AS [DIV]
		            INNER JOIN DIVISIONS ON DIVISIONS.DIV_ID = [DIV].SUBDIVISION_ID
            )
            SELECT DISTINCT(MACHINE.MACHINE_ID)
            FROM DIVISIONS
            INNER JOIN TSHOPS SHOP ON SHOP.DIVISION_ID = DIVISIONS.DIV_ID
            INNER JOIN TMACHINES MACHINE ON MACHINE.SHOP_ID = SHOP.SHOP_ID";

        private const string m_GetShopMachines = @"
            SELECT DISTINCT(MACHINE_ID)
            FROM TSHOPS SHOP
            INNER JOIN TMACHINES MACHINE ON MACHINE.SHOP_ID = SHOP.SHOP_ID
            WHERE SHOP.SHOP_ID = @ID";

        private const string m_DeleteEvent = @"
            DELETE FROM TMACHINE_EVENTS
            WHERE
                MACHINE_ID = @MACHINE_ID AND
                TYPE_EVENT_ID = @TYPE_EVENT_ID AND
                EVENT_TIME >= ISNULL(@DATE_FROM, EVENT_TIME) AND
                EVENT_TIME <= ISNULL(@DATE_TO, EVENT_TIME)";

        /// <summary>
        /// Both bounds are set to the sentinels, so all events and files of the requested kinds are
        /// deleted.
        /// </summary>
        public TrendsFilesDelete(string databaseFolder, SqlConnection connection)
            : this(databaseFolder, connection, DateTime.MinValue, DateTime.MaxValue) { }

        public TrendsFilesDelete(string databaseFolder, SqlConnection connection, DateTime timeRangeBegin, DateTime timeRangeEnd) {
            m_DatabaseFoler = databaseFolder;
            m_connection = connection;

            m_TimeRangeBegin = timeRangeBegin;
            m_TimeRangeEnd = timeRangeEnd;
        }

        /// <summary>
        /// Uses the machine ID as given, without a lookup. Fast trends are deleted before black
        /// boxes.
        /// </summary>
        public void DeleteTrendsAnddBBForMachine(Guid machineID, bool deleteFastTrends, bool deleteBlackBoxes) {
            if (!deleteFastTrends && !deleteBlackBoxes)
                return;

            var machineIDs = new List<Guid>(1);
            machineIDs.Add(machineID);

            if (deleteFastTrends)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.ACTIVE_DATA, machineIDs);

            if (deleteBlackBoxes)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.BLACK_BOX, machineIDs);
        } 

        /// <summary>
        /// Returns without deleting anything when the shop has no machines.
        /// </summary>
        public void DeleteTrendsAnddBBForShop(Guid shopID, bool deleteFastTrends, bool deleteBlackBoxes) {
            if (!deleteFastTrends && !deleteBlackBoxes)
                return;

            var machineIDs = this.GetMachinesForShop(shopID);
            if (machineIDs.Count == 0)
                return;

            if (deleteFastTrends)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.ACTIVE_DATA, machineIDs);

            if (deleteBlackBoxes)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.BLACK_BOX, machineIDs);
        }

        /// <summary>
        /// Covers the division matched by the recursive query and every division reached from it.
        /// </summary>
        public void DeleteTrendsAnddBBForDivision(Guid divisionID, bool deleteFastTrends, bool deleteBlackBoxes) {
            if (!deleteFastTrends && !deleteBlackBoxes)
                return;

            var machineIDs = GetMachinesForDivision(divisionID);
            if (machineIDs.Count == 0)
                return;

            if (deleteFastTrends)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.ACTIVE_DATA, machineIDs);

            if (deleteBlackBoxes)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.BLACK_BOX, machineIDs);
        }

        public void DeleteTrendsAnddBBForPlant(Guid plantID, bool deleteFastTrends, bool deleteBlackBoxes) {
            if (!deleteFastTrends && !deleteBlackBoxes)
                return;

            var machineIDs = GetMachinesForPlant(plantID);
            if (machineIDs.Count == 0)
                return;

            if (deleteFastTrends)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.ACTIVE_DATA, machineIDs);

            if (deleteBlackBoxes)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.BLACK_BOX, machineIDs);
        }

        public void DeleteTrendsAnddBBForOrganization(Guid organizationID, bool deleteFastTrends, bool deleteBlackBoxes) {
            if (!deleteFastTrends && !deleteBlackBoxes)
                return;

            var machineIDs = GetMachinesForOrganization(organizationID);
            if (machineIDs.Count == 0)
                return;

            if (deleteFastTrends)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.ACTIVE_DATA, machineIDs);

            if (deleteBlackBoxes)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.BLACK_BOX, machineIDs);
        }

        /// <summary>
        /// Covers every machine in TMACHINES.
        /// </summary>
        public void DeleteTrendsAnddBBForDB(bool deleteFastTrends, bool deleteBlackBoxes) {
            if (!deleteFastTrends && !deleteBlackBoxes)
                return;

            var machineIDs = this.GetMachinesForDB();
            if (machineIDs.Count == 0)
                return;

            if (deleteFastTrends)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.ACTIVE_DATA, machineIDs);

            if (deleteBlackBoxes)
                this.DeleteFileFilesForMachineIDs(MachineEventTypes.BLACK_BOX, machineIDs);
        }

        private List<Guid> GetMachinesForShop(Guid shopID) {
            return this.ReadGuidsFromQuery(m_GetShopMachines, shopID);
        }

        private List<Guid> GetMachinesForDivision(Guid divisionID) {
            // The division query takes its ID through {0}, so Guid.Empty is passed to keep
            // ReadGuidsFromQuery from adding an @ID parameter.
            string query = string.Format(m_GetDivisionMachines, divisionID);
            return this.ReadGuidsFromQuery(query, Guid.Empty);
        }

        private List<Guid> GetMachinesForPlant(Guid plantID) {
            return this.ReadGuidsFromQuery(m_GetPlantMachines, plantID);
        }

        private List<Guid> GetMachinesForOrganization(Guid organizationID) {
            return this.ReadGuidsFromQuery(m_GetOrganizationMachines, organizationID);
        }

        private List<Guid> GetMachinesForDB() {
            return this.ReadGuidsFromQuery(m_GetDatabaseMachines, Guid.Empty);
        }

        private List<Guid> ReadGuidsFromQuery(string queryText, Guid id) {
            var resultCollection = new List<Guid>();

            SqlCommand command = null;
            SqlDataReader reader = null;
            try {
                command = new SqlCommand(queryText, m_connection);
                if (id != Guid.Empty)
                    command.Parameters.AddWithValue("@ID", id);

                reader = command.ExecuteReader();
                while (reader.Read()) {
                    resultCollection.Add((Guid)reader[0]);
                }
            }
            finally {
                if (reader != null) {
                    reader.Close();
                    reader.Dispose();
                }

                if (command != null)
                    command.Dispose();
            }

            return resultCollection;
        }

        /// <summary>
        /// For each machine, the file list is read and the files deleted first, and then the event
        /// rows are deleted.
        /// </summary>
        private void DeleteFileFilesForMachineIDs(MachineEventTypes machineEventType, IEnumerable<Guid> machineIDs) {
            List<string> filesNames;
            foreach (var machineID in machineIDs) {
                filesNames = GetTndBBFileInfo.GetMachineFileNames(
                    m_DatabaseFoler, m_connection, machineID, machineEventType, m_TimeRangeBegin, m_TimeRangeEnd);
                foreach (var file in filesNames) {
                    // A file that cannot be deleted is ignored, so the remaining files and the row
                    // deletion still go ahead.
                    try {
                        File.Delete(file);
                    }
                    catch (Exception) {
                    }
                }

                SqlCommand commandDeleteEvents = null;
                try {
                    commandDeleteEvents = new SqlCommand(m_DeleteEvent, m_connection);
                    commandDeleteEvents.CommandTimeout = 0;
                    commandDeleteEvents.Parameters.AddWithValue("@MACHINE_ID", machineID);
                    commandDeleteEvents.Parameters.AddWithValue("@TYPE_EVENT_ID", machineEventType);
                    // Sentinel bounds are sent as typed DateTime NULLs, so the ISNULL in
                    // m_DeleteEvent drops that side of the range. Example: begin MinValue and end
                    // set to a time deletes every event up to that time.
                    if (m_TimeRangeBegin != DateTime.MinValue) {
                        commandDeleteEvents.Parameters.AddWithValue("@DATE_FROM", m_TimeRangeBegin);
                    }
                    else {
                        commandDeleteEvents.Parameters.Add("@DATE_FROM", System.Data.SqlDbType.DateTime);
                        commandDeleteEvents.Parameters["@DATE_FROM"].Value = System.DBNull.Value;
                    }

                    if (m_TimeRangeEnd != DateTime.MaxValue) {
                        commandDeleteEvents.Parameters.AddWithValue("@DATE_TO", m_TimeRangeEnd);
                    }
                    else {
                        commandDeleteEvents.Parameters.Add("@DATE_TO", System.Data.SqlDbType.DateTime);
                        commandDeleteEvents.Parameters["@DATE_TO"].Value = System.DBNull.Value;
                    }
                    // A failure here propagates out of the loop, so machines later in the list are
                    // left untouched.
                    commandDeleteEvents.ExecuteNonQuery();
                }
                finally {
                    if (commandDeleteEvents != null) {
                        commandDeleteEvents.Dispose();
                    }
                }
            }
        }
    }
}
