/*
 * Deletes rows of TSHOP_REPORT for a set of shops, optionally limited to a time window. Each
 * public method first turns its scope (one shop, a division tree, a plant, an organization or the
 * whole database) into a list of SHOP_ID values by a query run through ReadGuidsFromQuery. It then
 * hands that list to DeleteDiagReportsShopIDs, which runs one delete per shop. The caller supplies
 * the connection, which must already be open; this class neither opens nor closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal sealed class DiagReportsDelete
    {
        const string m_GetDatabaseShops = "SELECT DISTINCT(SHOP_ID) FROM TSHOPS";

        const string m_GetOrganizationShops = @"
            SELECT DISTINCT(SHOP.SHOP_ID)
            FROM TORGANIZATIONS ORG
            INNER JOIN TPLANTS PLANT ON PLANT.ORGANIZATION_ID = ORG.ORGANIZATION_ID
            INNER JOIN TSHOPS SHOP ON SHOP.PLANT_ID = PLANT.PLANT_ID
            WHERE ORG.ORGANIZATION_ID = @ID";

        const string m_GetPlantShops = @"
            SELECT DISTINCT(SHOP.SHOP_ID)
            FROM TPLANTS PLANT
            INNER JOIN TSHOPS SHOP ON SHOP.PLANT_ID = PLANT.PLANT_ID
            WHERE PLANT.PLANT_ID = @ID";

        const string m_GetDivisionShops = @"
            WITH DIVISIONS (DIV_ID, SUBDIV_ID) AS
            (
	            SELECT [DIV].DIVISION_ID, [DIV].SUBDIVISION_ID FROM TDIVISIONS AS [DIV] WHERE [DIV].DIVISION_ID = @ID
	            UNION ALL
	            SELECT [DIV].DIVISION_ID, [DIV].SUBDIVISION_ID FROM TDIVISIONS AS [DIV]
		            INNER JOIN DIVISIONS ON DIVISIONS.DIV_ID = [DIV].SUBDIVISION_ID
            )
            SELECT DISTINCT(SHOP.SHOP_ID)
            FROM DIVISIONS
            INNER JOIN TSHOPS SHOP ON SHOP.DIVISION_ID = DIVISIONS.DIV_ID";

        private readonly SqlConnection m_connection;
        private readonly DateTime m_TimeRangeBegin;
        private readonly DateTime m_TimeRangeEnd;

        /// <summary>
        /// Without a window, the MinValue and MaxValue sentinels leave both bounds open, so every
        /// report of each shop is deleted.
        /// </summary>
        public DiagReportsDelete(SqlConnection connection)
            : this(connection, DateTime.MinValue, DateTime.MaxValue) { }

        public DiagReportsDelete(SqlConnection connection, DateTime timeRangeBegin, DateTime timeRangeEnd)
        {
            m_connection = connection;
            m_TimeRangeBegin = timeRangeBegin;
            m_TimeRangeEnd = timeRangeEnd;
        }

        /// <summary>
        /// A single shop needs no lookup, and its delete runs even if no such shop exists; the
        /// delete then simply matches nothing.
        /// </summary>
        public void DeleteDiagReportsForShop(Guid shopID)
        {
            List<Guid> shopIDs = new List<Guid>(1);
            shopIDs.Add(shopID);

            DeleteDiagReportsShopIDs(shopIDs);
        }

        public void DeleteDiagReportsForDivision(Guid divisionID)
        {
            List<Guid> shopIDs = GetShopsForDivision(divisionID);

            // An empty scope returns before any delete command is built.
            if (shopIDs.Count == 0)
                return;

            DeleteDiagReportsShopIDs(shopIDs);
        }

        public void DeleteDiagReportsPlant(Guid plantID)
        {
            List<Guid> shopIDs = GetShopsForPlant(plantID);

            if (shopIDs.Count == 0)
                return;

            DeleteDiagReportsShopIDs(shopIDs);
        }

        public void DeleteDiagReportsForOrganization(Guid organizationID)
        {
            List<Guid> shopIDs = GetShopsForOrganization(organizationID);

            if (shopIDs.Count == 0)
                return;

            DeleteDiagReportsShopIDs(shopIDs);
        }

        public void DeleteDiagReportsForDB()
        {
            List<Guid> shopIDs = GetShopsForDB();

            if (shopIDs.Count == 0)
                return;

            DeleteDiagReportsShopIDs(shopIDs);
        }

        private List<Guid> GetShopsForDivision(Guid divisionID)
        {
            return ReadGuidsFromQuery(m_GetDivisionShops, divisionID);
        }

        private List<Guid> GetShopsForPlant(Guid plantID)
        {
            return ReadGuidsFromQuery(m_GetPlantShops, plantID);
        }

        private List<Guid> GetShopsForOrganization(Guid organizationID)
        {
            return ReadGuidsFromQuery(m_GetOrganizationShops, organizationID);
        }

        private List<Guid> GetShopsForDB()
        {
            return ReadGuidsFromQuery(m_GetDatabaseShops, Guid.Empty);
        }

        private List<Guid> ReadGuidsFromQuery(string queryText, Guid id)
        {
            List<Guid> listResult = new List<Guid>();
            SqlCommand sqlCommand = null;
            SqlDataReader sqlReader = null;
            try
            {
                sqlCommand = new SqlCommand(queryText, m_connection);
                if (id != Guid.Empty)
                    sqlCommand.Parameters.AddWithValue("@ID", id);
                sqlReader = sqlCommand.ExecuteReader();
                while (sqlReader.Read())
                    listResult.Add((Guid)sqlReader[0]);
            }
            finally
            {
                if (sqlReader != null)
                {
                    sqlReader.Close();
                    sqlReader.Dispose();
                }

                if (sqlCommand != null)
                    sqlCommand.Dispose();
            }

            return listResult;
        }

        private void DeleteDiagReportsShopIDs(IEnumerable<Guid> shopIDs)
        {
            SqlCommand deleteSQlCommand = null;
            try
            {
                // ISNULL makes a NULL bound compare the column with itself, so that bound holds
                // for every row whose own value is not NULL. Only reports lying wholly inside the
                // window match. With a window of 08:00 to 12:00, a report from 09:00 to 11:00 is
                // deleted, but one from 07:00 to 09:00 is kept.
                deleteSQlCommand = new SqlCommand(@"
                DELETE FROM TSHOP_REPORT
                where
                SHOP_ID = @SHOP_ID AND
                DATETIME_FROM >= ISNULL(@DATETIME_FROM, DATETIME_FROM) AND
                DATETIME_TO <= ISNULL(@DATETIME_TO, DATETIME_TO)", m_connection);
                // Zero removes the command timeout, so a long delete is not cut off.
                deleteSQlCommand.CommandTimeout = 0;

                foreach (Guid shopID in shopIDs)
                {
                    // One command is reused for all shops, so its parameters are cleared each
                    // time; otherwise the same names would be added twice.
                    deleteSQlCommand.Parameters.Clear();
                    deleteSQlCommand.Parameters.AddWithValue("@SHOP_ID", shopID);
                    // DateTime.MinValue lies before the earliest SQL datetime value. The sentinels
                    // are therefore sent as typed NULL, which ISNULL turns into an open bound.
                    if (m_TimeRangeBegin != DateTime.MinValue)
                        deleteSQlCommand.Parameters.AddWithValue("@DATETIME_FROM", m_TimeRangeBegin);
                    else
                    {
                        deleteSQlCommand.Parameters.Add("@DATETIME_FROM", SqlDbType.DateTime);
                        deleteSQlCommand.Parameters["@DATETIME_FROM"].Value = DBNull.Value;
                    }

                    if (m_TimeRangeEnd != DateTime.MaxValue)
                        deleteSQlCommand.Parameters.AddWithValue("@DATETIME_TO", m_TimeRangeEnd);
                    else
                    {
                        deleteSQlCommand.Parameters.Add("@DATETIME_TO", SqlDbType.DateTime);
                        deleteSQlCommand.Parameters["@DATETIME_TO"].Value = DBNull.Value;
                    }

                    deleteSQlCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                if (deleteSQlCommand != null)
                    deleteSQlCommand.Dispose();
            }
        }
    }
}
