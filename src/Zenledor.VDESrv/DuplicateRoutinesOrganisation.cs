/*
 * Copies an organization, plant, division, shop or machine, with everything beneath it, into new
 * rows with fresh GUIDs over a SQL Server connection the caller supplies. Control walks down the
 * tree: organization to plants, plant to top-level divisions and shops outside any division,
 * division to subdivisions and shops, shop to machines, routes, route links and servers. Each
 * level inserts its own row before copying children and passes its new GUID down as their parent
 * key. The organization copy, and any node copied with top set, gets a new name from
 * GetCountCodeName and a new order number. Deeper nodes keep their source names and order, though
 * every shop copy gets a fresh code.
 */
namespace Zenledor.VDESrv
{
    /// <summary>
    /// Duplication routines
    /// </summary>
    internal static class DuplicateRoutinesOrganisation
    {
        /// <summary>
        /// Copy an organization with specified guid.
        /// </summary>
        /// <param name="fromOrgId">Id of organization copied</param>
        /// <param name="connection">DB connection</param>
        /// <returns>Copied organization info</returns>
        public static Zenledor.VDEFacade.OrganizationDO
            DuplicateOrganization(System.Data.SqlClient.SqlConnection connection,
                                  System.Guid fromOrgId)
        {
            // The commands are created inside the try and disposed in finally. The null checks
            // there cover an exception thrown before a given command was created.
            System.Data.SqlClient.SqlCommand orgCMD = null, insertCMD = null, plantCMD = null;
            try
            {
                // orgName receives the generated name. fromOrgName holds the source name and keeps
                // its initial value when the source row is missing.
                string orgName, fromOrgName = string.Empty;

                // Reads the source organization's name, which becomes the base for the copy's
                // generated name.
                orgCMD = new System.Data.SqlClient.SqlCommand(
                    "SELECT NAME FROM TORGANIZATIONS WHERE ORGANIZATION_ID = @FromId", connection);
                orgCMD.Parameters.AddWithValue("@FromId", fromOrgId);

                System.Data.DataSet orgDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter orgAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(orgCMD);

                // Fill opens the connection itself if it is closed and restores that state
                // afterwards. The later ExecuteNonQuery calls do not, so they need the connection
                // already open.
                orgAdapter.Fill(orgDataSet);

                System.Data.DataTable orgTable = orgDataSet.Tables[0];

                // GetColumnIndex returns -1 for an absent column, and the ItemArray read below
                // would then throw IndexOutOfRangeException.
                int nameIndex = GetColumnIndex(orgTable, "NAME");

                // Takes the first row and stops. With no row the body never runs, the name keeps
                // its initial value, and the INSERT ... SELECT below finds no source row and
                // inserts nothing.
                for (int i = 0; i < orgTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = orgTable.Rows[i];
                    if (row != null)
                    {
                        fromOrgName = (string)row.ItemArray[nameIndex];
                        break;
                    }
                }

                int count, code;

                // This query has no @Id, and passing Guid.Empty makes GetCountCodeName add no
                // parameter, so name, code and count are taken over every organization. Example:
                // organizations "North 1" coded 1, "South" coded 2 and "East" coded 4, copying
                // "North", give name "North 2", code 3 and count 3.
                string sqlCommand = "SELECT NAME, CODE FROM TORGANIZATIONS(NOLOCK)";
                GetCountCodeName(
                    connection,
                    sqlCommand,
                    System.Guid.Empty, fromOrgName,
                    out orgName, out code, out count);

                // The key for the new organization row, which is also the ORGANIZATION_ID given to
                // every plant copied below.
                System.Guid newId = System.Guid.NewGuid();

                insertCMD = connection.CreateCommand();
                // INSERT ... SELECT takes COMMENT from the source row and every other column from
                // parameters. If no source row exists, zero rows are inserted.
                insertCMD.CommandText = @"INSERT INTO TORGANIZATIONS(ORGANIZATION_ID, NAME, CODE, COMMENT, ORDER_NUMBER)
                        SELECT @NewId,@Name,@Code,COMMENT,@Count  FROM TORGANIZATIONS(NOLOCK) WHERE ORGANIZATION_ID = @FromId";

                insertCMD.Parameters.AddWithValue("@NewId", newId);
                insertCMD.Parameters.AddWithValue("@Name", orgName);
                insertCMD.Parameters.AddWithValue("@Code", code);
                insertCMD.Parameters.AddWithValue("@FromId", fromOrgId);
                // Places the copy after every counted organization. With 3 organizations counted,
                // ORDER_NUMBER becomes 4.
                insertCMD.Parameters.AddWithValue("@Count", (count + 1));
                insertCMD.ExecuteNonQuery();

                // Plants are listed only after the organization row is written, because each plant
                // copy is given newId as its ORGANIZATION_ID.
                plantCMD = new System.Data.SqlClient.SqlCommand(
                    "SELECT PLANT_ID FROM TPLANTS WHERE ORGANIZATION_ID = @Id", connection);

                plantCMD.Parameters.AddWithValue("@Id", fromOrgId);

                System.Data.DataSet plantsDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter plantAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(plantCMD);

                plantAdapter.Fill(plantsDataSet);

                System.Data.DataTable plantTable = plantsDataSet.Tables[0];

                // Plant GUIDs are read by column index, and the cast in the loop requires a
                // non-NULL uniqueidentifier.
                int plantIDCol = GetColumnIndex(plantTable, "PLANT_ID");

                for (int i = 0; i < plantTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = plantTable.Rows[i];
                    if (row != null)
                    {
                        // top is false, so each plant keeps its source NAME, CODE and ORDER_NUMBER
                        // and is only re-parented under newId. The call then copies that plant's
                        // whole subtree before the next plant starts.
                        DuplicatePlant(connection, (System.Guid)row.ItemArray[plantIDCol], newId, false);
                    }
                }

                // The return sits inside the try, so finally still disposes the three commands
                // before the caller gets the read-back object.
                return GetOrganizatonDO(connection, newId);
            }
            finally
            {
                if (orgCMD != null) orgCMD.Dispose();
                if (insertCMD != null) insertCMD.Dispose();
                if (plantCMD != null) plantCMD.Dispose();
            }
        }

        /// <summary>
        /// Copy an plant with specified guid.
        /// </summary>
        /// <param name="fromPlantId">Id of plant copied</param>
        /// <param name="toOrganizationId">Id of organization ref</param>
        /// <param name="connection">DB connection</param>
        /// <param name="top">Indicate if copied structure is top of duplicated</param>
        /// <returns>Copied plant info</returns>
        public static Zenledor.VDEFacade.PlantDO
            DuplicatePlant(System.Data.SqlClient.SqlConnection connection,
                                  System.Guid fromPlantId,
                                  System.Guid toOrganizationId,
                                  bool top)
        {
            // count receives the generated code and plantCount the number of sibling plants. Both
            // stay 0 on the nested path, where they are never bound to the INSERT.
            int count = 0;
            string plantName = string.Empty;
            int plantCount = 0;
            // The new plant's key, passed down as PLANT_ID to every division and shop copied
            // below.
            System.Guid newId = System.Guid.NewGuid();

            System.Data.SqlClient.SqlCommand plantCMD = null;
            System.Data.SqlClient.SqlCommand insertCMD = null;
            System.Data.SqlClient.SqlCommand divisionCMD = null;
            System.Data.SqlClient.SqlCommand shopCMD = null;
            try
            {
                // Only the node the caller picked reads its source name and computes a new name,
                // code and order. Nested copies skip this block and copy those columns from the
                // source row.
                if (top)
                {
                    plantCMD = new System.Data.SqlClient.SqlCommand(
                        "SELECT NAME, ORGANIZATION_ID FROM TPLANTS WHERE PLANT_ID = @FromId", connection);
                    plantCMD.Parameters.AddWithValue("@FromId", fromPlantId);

                    System.Data.DataSet orgDataSet = new System.Data.DataSet();
                    System.Data.SqlClient.SqlDataAdapter orgAdapter
                        = new System.Data.SqlClient.SqlDataAdapter(plantCMD);

                    orgAdapter.Fill(orgDataSet);

                    // Rows[0] is indexed directly, so a missing source plant throws
                    // IndexOutOfRangeException here instead of inserting nothing. A DBNull NAME
                    // makes the string cast throw.
                    string fromPlantName = (string)orgDataSet.Tables[0].Rows[0]["NAME"];

                    // The siblings are the plants of the target organization, and the out
                    // arguments arrive as name, code, row count. Example: plants "Mill 1" and
                    // "Mill 2" coded 1 and 2, copying "Mill", give "Mill 3", code 3, and
                    // plantCount 2. ORDER_NUMBER therefore becomes 3.
                    GetCountCodeName(connection, "SELECT NAME, CODE FROM TPLANTS  WHERE ORGANIZATION_ID = @Id", toOrganizationId, fromPlantName, out plantName, out count, out plantCount);
                }

                insertCMD = connection.CreateCommand();
                // The top text binds NAME, CODE and ORDER_NUMBER from parameters. The nested text
                // selects them from the source row, so the if (top) block below must bind exactly
                // the extra parameters the top text uses.
                insertCMD.CommandText = top
                    ? @"INSERT INTO 
                        dbo.TPLANTS(PLANT_ID, NAME, CODE, COMMENT, ORDER_NUMBER, ORGANIZATION_ID)
                        SELECT @NewId,@Name,@Code,COMMENT,@Count,@ToId  FROM TPLANTS WHERE PLANT_ID = @FromId"
                    : @"INSERT INTO 
                        dbo.TPLANTS(PLANT_ID, NAME, CODE, COMMENT, ORDER_NUMBER, ORGANIZATION_ID)
                        SELECT @NewId,NAME,CODE,COMMENT,ORDER_NUMBER ,@ToId FROM TPLANTS WHERE PLANT_ID = @FromId";

                insertCMD.Parameters.AddWithValue("@NewId", newId);
                insertCMD.Parameters.AddWithValue("@ToId", toOrganizationId);
                insertCMD.Parameters.AddWithValue("@FromId", fromPlantId);

                // Binds the values computed by GetCountCodeName only on the path whose SQL reads
                // them.
                if (top)
                {
                    insertCMD.Parameters.AddWithValue("@Name", plantName);
                    insertCMD.Parameters.AddWithValue("@Code", count);
                    insertCMD.Parameters.AddWithValue("@Count", (plantCount + 1));
                }

                // The plant row is written before its divisions and shops are listed, since they
                // all receive newId as PLANT_ID.
                insertCMD.ExecuteNonQuery();

                // Selects the source plant's divisions whose SUBDIVISION_ID is the empty GUID.
                // Their copies are given Guid.Empty as toDivId, so they sit at the same level in
                // the new plant.
                divisionCMD = new System.Data.SqlClient.SqlCommand(
@"SELECT DIVISION_ID FROM TDIVISIONS
                WHERE PLANT_ID = @Id AND SUBDIVISION_ID = '{00000000-0000-0000-0000-000000000000}'", connection);

                divisionCMD.Parameters.AddWithValue("@Id", fromPlantId);

                System.Data.DataSet divisionDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter divisionAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(divisionCMD);

                divisionAdapter.Fill(divisionDataSet);

                // The result set has one DIVISION_ID column, found by name rather than position.
                System.Data.DataTable divisionTable = divisionDataSet.Tables[0];

                int divisionIDCol = GetColumnIndex(divisionTable, "DIVISION_ID");

                for (int i = 0; i < divisionTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = divisionTable.Rows[i];
                    if (row != null)
                    {
                        // Each top-level division gets its own fresh justCopied list, so the skip
                        // set spans only that division's subtree. fromPlantId is passed so nested
                        // lookups stay inside the source plant.
                        DuplicateDivision(connection, (System.Guid)row.ItemArray[divisionIDCol], fromPlantId, newId, System.Guid.Empty, false, new System.Collections.Generic.List<System.Guid>());
                    }
                }

                // Shops whose DIVISION_ID is the empty GUID belong directly to the plant, while
                // shops inside divisions are copied by DuplicateDivision. Because divisions run
                // first, their shops take the free codes 1, 2, ... in the new plant, and these
                // shops take the codes after them.
                shopCMD = new System.Data.SqlClient.SqlCommand(
    @"SELECT SHOP_ID FROM TSHOPS(NOLOCK)
                WHERE PLANT_ID = @Id AND DIVISION_ID = '{00000000-0000-0000-0000-000000000000}'", connection);

                shopCMD.Parameters.AddWithValue("@Id", fromPlantId);

                System.Data.DataSet shopsDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter shopsAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(shopCMD);

                shopsAdapter.Fill(shopsDataSet);

                System.Data.DataTable shopsTable = shopsDataSet.Tables[0];

                int shopIDCol = GetColumnIndex(shopsTable, "SHOP_ID");

                for (int i = 0; i < shopsTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = shopsTable.Rows[i];
                    if (row != null)
                    {
                        // The shop copy gets Guid.Empty as DIVISION_ID and newId as PLANT_ID.
                        // Nested shops still receive a new code from DuplicateWorkShop.
                        DuplicateWorkShop(connection, (System.Guid)row.ItemArray[shopIDCol], newId, System.Guid.Empty, false);
                    }
                }
            }
            finally
            {
                if (plantCMD != null) plantCMD.Dispose();
                if (insertCMD != null) insertCMD.Dispose();
                if (divisionCMD != null) divisionCMD.Dispose();
                if (shopCMD != null) shopCMD.Dispose();
            }

            // The read-back runs after finally on its own command, so disposing the commands above
            // does not affect it.
            return GetPlantDO(connection, newId);
        }

        /// <summary>
        /// Copy an division with specified guid.
        /// </summary>
        /// <param name="fromDivisionId">Id of division copied</param>
        /// <param name="fromPlantIdTop">Id of plant , container of division copied</param>
        /// <param name="toPlantId">Id of plant ref</param>
        /// <param name="toDivId">Id of subdivision ref</param>
        /// <param name="connection">DB connection</param>
        /// <param name="top">Indicate if copied structure is top of duplicated</param>
        /// <param name="justCopied">Ids of divisions already created by this copy</param>
        /// <returns>Copied division info</returns>
        public static Zenledor.VDEFacade.DivisionDO
            DuplicateDivision(System.Data.SqlClient.SqlConnection connection,
                                  System.Guid fromDivisionId,
                                  System.Guid fromPlantIdTop,
                                  System.Guid toPlantId,
                                  System.Guid toDivId,
                                  bool top,
                                  System.Collections.Generic.List<System.Guid> justCopied)
        {
            // count and depth receive the code and sibling row count from GetCountCodeName.
            // divName is bound as @Name on the top path only.
            int count = 0;
            string divName = string.Empty;
            // The source plant used for child lookups. Nested calls take it from the argument, and
            // the top path replaces it with the source row's own PLANT_ID.
            System.Guid fromPlantId = fromPlantIdTop;

            System.Guid newId = System.Guid.NewGuid();
            // The comment is read into this variable only on the top path. The nested INSERT
            // copies COMMENT inside SQL.
            string comment = string.Empty;

            System.Data.SqlClient.SqlCommand divisionCMD = null;
            System.Data.SqlClient.SqlCommand fromDivisionCMD = null;
            System.Data.SqlClient.SqlCommand divsionCMD = null;
            System.Data.SqlClient.SqlCommand shopCMD = null;
            try
            {
                if (top)
                {
                    // Reads name, plant and comment of the picked division, so the caller need not
                    // know which plant the source lives in.
                    fromDivisionCMD = new System.Data.SqlClient.SqlCommand(
@"
                        SELECT NAME, PLANT_ID, SUBDIVISION_ID, COMMENT FROM TDIVISIONS WHERE DIVISION_ID = @FromId", connection);
                    fromDivisionCMD.Parameters.AddWithValue("@FromId", fromDivisionId);

                    System.Data.DataSet phdDataSet = new System.Data.DataSet();
                    System.Data.SqlClient.SqlDataAdapter orgAdapter
                        = new System.Data.SqlClient.SqlDataAdapter(fromDivisionCMD);

                    orgAdapter.Fill(phdDataSet);

                    System.Data.DataTable phdTable = phdDataSet.Tables[0];

                    // Rows[0] throws IndexOutOfRangeException when the source division does not
                    // exist. A DBNull NAME, PLANT_ID or COMMENT makes the matching cast below
                    // throw.
                    string fromDivName = (string)phdTable.Rows[0]["NAME"];

                    fromPlantId = (System.Guid)phdTable.Rows[0]["PLANT_ID"];

                    comment = (string)phdTable.Rows[0]["COMMENT"];

                    int depth;

                    // The sibling set depends on where the copy lands. With no target parent
                    // division, the siblings are the target plant's top-level divisions; otherwise
                    // they are the children of toDivId. CODE = 1 is a constant column, so only
                    // names matter: siblings "Lab 1" and "Lab 2" with base "Lab" give "Lab 3".
                    if (toDivId == System.Guid.Empty)
                    {
                        GetCountCodeName(
                            connection,
@"SELECT NAME, CODE = 1 FROM TDIVISIONS
                            WHERE PLANT_ID = @Id AND SUBDIVISION_ID = '{00000000-0000-0000-0000-000000000000}'",
                            toPlantId,
                            fromDivName,
                            out divName, out count, out depth);
                    }
                    else
                    {
                        // This sibling query filters by parent division alone, not by plant.
                        GetCountCodeName(connection, "SELECT NAME, CODE = 1 FROM TDIVISIONS  WHERE SUBDIVISION_ID = @Id", toDivId, fromDivName, out divName, out count, out depth);
                    }

                    count = 1;
                }

                divisionCMD = connection.CreateCommand();
                // The top text sets ORDER_NUMBER to one past the highest ORDER_NUMBER among shops
                // and divisions under the same plant and parent. Shops at 2 and 5 with a division
                // at 3 give 6, and an empty parent gives ISNULL 0 and then 1. The nested text
                // copies NAME, ORDER_NUMBER and COMMENT from the source row.
                divisionCMD.CommandText = top
                    ? @"
                        DECLARE @RCOUNT1 AS INT
                        DECLARE @RCOUNT2 AS INT
                        DECLARE @RCOUNT AS INT

                        SELECT  @RCOUNT1  = ISNULL(MAX(ORDER_NUMBER), 0)
                        FROM TSHOPS  WHERE PLANT_ID = @ToPlantId  AND DIVISION_ID = @ToDivId

                        SELECT  @RCOUNT2  = ISNULL(MAX(ORDER_NUMBER), 0)
                        FROM TDIVISIONS  WHERE PLANT_ID = @ToPlantId  AND SUBDIVISION_ID = @ToDivId

                        IF(@RCOUNT1 > @RCOUNT2)
                            SET @RCOUNT = @RCOUNT1 + 1
                        ELSE
                            SET @RCOUNT = @RCOUNT2 + 1

                        INSERT INTO 
                            TDIVISIONS(DIVISION_ID, NAME, ORDER_NUMBER, SUBDIVISION_ID, PLANT_ID, Comment)
                        VALUES( @NewId, @Name, @RCOUNT, @ToDivId, @ToPlantId, @Comment)"
                    : @"INSERT INTO 
                            TDIVISIONS(DIVISION_ID, NAME, ORDER_NUMBER, SUBDIVISION_ID, PLANT_ID, COMMENT)
                        SELECT @NewId,NAME, ORDER_NUMBER, @ToDivId , @ToPlantId, COMMENT
                        FROM TDIVISIONS WHERE DIVISION_ID = @FromId";

                divisionCMD.Parameters.AddWithValue("@NewId", newId);
                divisionCMD.Parameters.AddWithValue("@FromId", fromDivisionId);
                divisionCMD.Parameters.AddWithValue("@ToDivId", toDivId);
                divisionCMD.Parameters.AddWithValue("@ToPlantId", toPlantId);

                // Name and comment come from the reads in the top block above.
                if (top)
                {
                    divisionCMD.Parameters.AddWithValue("@Name", divName);
                    divisionCMD.Parameters.AddWithValue("@Code", count);
                    divisionCMD.Parameters.AddWithValue("@Comment", comment);
                }

                // The division row is written before its children are listed, because they receive
                // newId as SUBDIVISION_ID or DIVISION_ID.
                divisionCMD.ExecuteNonQuery();

                // The ID is recorded before the child query below. When the copy lands under its
                // own source, or under one of its descendants, in the same plant, the new row is
                // itself a child that this query would return. The list makes the loop skip it and
                // keeps the recursion from running forever.
                justCopied.Add(newId);

                // Children are looked up under the source division within fromPlantId, which is
                // the source plant, not toPlantId.
                divsionCMD = new System.Data.SqlClient.SqlCommand(
@"
                    SELECT DIVISION_ID FROM TDIVISIONS  WHERE SUBDIVISION_ID = @Id AND PLANT_ID = @plId", connection);

                divsionCMD.Parameters.AddWithValue("@Id", fromDivisionId);
                divsionCMD.Parameters.AddWithValue("@plId", fromPlantId);

                System.Data.DataSet divisionDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter divisionAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(divsionCMD);

                divisionAdapter.Fill(divisionDataSet);

                System.Data.DataTable divisionTable = divisionDataSet.Tables[0];

                int divisionIDCol = GetColumnIndex(divisionTable, "DIVISION_ID");

                for (int i = 0; i < divisionTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = divisionTable.Rows[i];
                    // A row is skipped when its ID was produced earlier in this same copy, as
                    // explained where justCopied is filled.
                    if (row != null && !justCopied.Contains((System.Guid)row.ItemArray[divisionIDCol]))
                    {
                        // Subdivisions are copied with top false under newId in the target plant.
                        // They share the same justCopied list, so skips apply across the whole
                        // subtree.
                        DuplicateDivision(connection, (System.Guid)row.ItemArray[divisionIDCol], fromPlantId, toPlantId, newId, false, justCopied);
                    }
                }

                // Shops of the source division are listed only after its subdivisions have been
                // copied.
                shopCMD = new System.Data.SqlClient.SqlCommand(
@"
                    SELECT SHOP_ID FROM TSHOPS WHERE DIVISION_ID = @Id  AND PLANT_ID = @plId", connection);

                shopCMD.Parameters.AddWithValue("@Id", fromDivisionId);
                shopCMD.Parameters.AddWithValue("@plId", fromPlantId);

                System.Data.DataSet shopsDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter shopsAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(shopCMD);

                shopsAdapter.Fill(shopsDataSet);

                System.Data.DataTable shopsTable = shopsDataSet.Tables[0];

                int shopIDCol = GetColumnIndex(shopsTable, "SHOP_ID");

                for (int i = 0; i < shopsTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = shopsTable.Rows[i];
                    if (row != null)
                    {
                        // Each shop keeps its source name and order but gets newId as DIVISION_ID
                        // and toPlantId as PLANT_ID. Subdivisions ran first, so their shops claim
                        // free codes before this division's own shops.
                        DuplicateWorkShop(connection, (System.Guid)row.ItemArray[shopIDCol], toPlantId, newId, false);
                    }
                }
            }
            finally
            {
                if (shopCMD != null) shopCMD.Dispose();
                if (fromDivisionCMD != null) fromDivisionCMD.Dispose();
                if (divisionCMD != null) divisionCMD.Dispose();
                if (divsionCMD != null) divsionCMD.Dispose();
            }

            // Returns the new division as read back from TDIVISIONS.
            return GetDivisionDO(connection, newId);
        }

        /// <summary>
        /// Copy an shop with specified guid.
        /// </summary>
        /// <param name="fromWorkShopId">Id of shop copied</param>
        /// <param name="toPlantId">Id of plant ref</param>
        /// <param name="toDivId">Id of subdivision ref</param>
        /// <param name="connection">DB connection</param>
        /// <param name="top">Indicate if copied structure is top of duplicated</param>
        /// <returns>Copied shop info</returns>
        public static Zenledor.VDEFacade.WorkShopDO
            DuplicateWorkShop(System.Data.SqlClient.SqlConnection connection,
                              System.Guid fromWorkShopId,
                              System.Guid toPlantId,
                              System.Guid toDivId,
                              bool top)
        {
            // Holds the source name on the top path and then the generated name. On the nested
            // path it keeps its initial value, and the generated name is not used.
            string workShopName = string.Empty;
            System.Guid newId = System.Guid.NewGuid();
            // Maps each source machine GUID to its copy's GUID. It is filled while machines are
            // copied and read when route links are rewritten.
            System.Collections.Generic.Dictionary<System.Guid, System.Guid> machinesDic
                = new System.Collections.Generic.Dictionary<System.Guid, System.Guid>();

            System.Data.SqlClient.SqlCommand shopCMD = null;
            System.Data.SqlClient.SqlCommand worksCMD = null;
            System.Data.SqlClient.SqlCommand insertCMD = null;
            System.Data.SqlClient.SqlCommand shopDataCMD = null;
            System.Data.SqlClient.SqlCommand routeCMD = null;
            System.Data.SqlClient.SqlCommand routeInsertCMD = null;
            System.Data.SqlClient.SqlCommand routeSelCMD = null;
            System.Data.SqlClient.SqlCommand insertRouteLinkCMD = null;
            System.Data.SqlClient.SqlCommand shopServersCMD = null;
            try
            {
                // Both branches assign these through GetCountCodeName, which C# requires before
                // @Code is bound below.
                int workShopCode, workShopCount;

                if (top)
                {
                    worksCMD = new System.Data.SqlClient.SqlCommand(
                        "SELECT NAME,PLANT_ID,DIVISION_ID FROM TSHOPS WHERE SHOP_ID = @FromId", connection);

                    worksCMD.Parameters.AddWithValue("@FromId", fromWorkShopId);

                    System.Data.DataSet orgDataSet = new System.Data.DataSet();
                    System.Data.SqlClient.SqlDataAdapter orgAdapter
                        = new System.Data.SqlClient.SqlDataAdapter(worksCMD);

                    orgAdapter.Fill(orgDataSet);

                    System.Data.DataTable fromShopTable = orgDataSet.Tables[0];
                    int shopNameIndex = GetColumnIndex(fromShopTable, "NAME");

                    // Takes the first row's name. With no row the name is unchanged, and the
                    // INSERT ... SELECT below inserts nothing.
                    for (int i = 0; i < fromShopTable.Rows.Count; i++)
                    {
                        System.Data.DataRow row = fromShopTable.Rows[i];
                        if (row != null)
                        {
                            workShopName = (string)row.ItemArray[shopNameIndex];
                            break;
                        }
                    }

                    // The siblings are all shops of the target plant across every division.
                    // Example: shops "Press 1" coded 1 and "Press" coded 3, copying "Press", give
                    // "Press 2" and code 2.
                    GetCountCodeName(connection, 
                        "SELECT NAME, CODE FROM TSHOPS  WHERE PLANT_ID = @Id", 
                        toPlantId, workShopName, 
                        out workShopName, out workShopCode, out workShopCount);
                }
                else
                {
                    // The nested path still runs the lookup because every shop copy takes a fresh
                    // code, while its NAME comes from the source row. In a new plant, shops are
                    // inserted one at a time and so receive codes 1, 2, 3 in copy order.
                    GetCountCodeName(connection, "SELECT NAME, CODE FROM TSHOPS  WHERE PLANT_ID = @Id", toPlantId, workShopName, out workShopName, out workShopCode, out workShopCount);
                }

                shopCMD = connection.CreateCommand();
                // The top text sets ORDER_NUMBER to one past the highest among shops and divisions
                // with the same plant and parent. MAX over no rows yields NULL, which is reset to
                // 0, so the first child gets 1. The nested text keeps the source NAME and
                // ORDER_NUMBER but binds the new code.
                shopCMD.CommandText = top
                    ? @"
                    DECLARE @RCOUNT1 AS INT
                    DECLARE @RCOUNT2 AS INT
                    DECLARE @RCOUNT AS INT

                    SET @RCOUNT1 = 0
                    SET @RCOUNT2 = 0

                    SELECT  @RCOUNT1 = MAX(ORDER_NUMBER) FROM TSHOPS  WHERE PLANT_ID = @ToPlantId  AND DIVISION_ID = @ToDivId
                    SELECT  @RCOUNT2 = MAX(ORDER_NUMBER) FROM TDIVISIONS  WHERE PLANT_ID = @ToPlantId  AND SUBDIVISION_ID = @ToDivId

                    IF(@RCOUNT1 IS  NULL) SET @RCOUNT1 = 0
                    IF(@RCOUNT2 IS  NULL) SET @RCOUNT2 = 0

                    IF (@RCOUNT1 > @RCOUNT2) SET @RCOUNT = @RCOUNT1 + 1
                    ELSE SET @RCOUNT = @RCOUNT2 + 1

                    INSERT INTO 
                    TSHOPS(SHOP_ID, NAME, CODE, COMMENT, ORDER_NUMBER, DIVISION_ID, PLANT_ID)
                    SELECT @NewId,@Name,@Code,COMMENT,@RCOUNT ,@ToDivId , @ToPlantId  FROM TSHOPS WHERE SHOP_ID = @FromId"
                    : @"INSERT INTO TSHOPS(SHOP_ID, NAME, CODE, COMMENT, ORDER_NUMBER, DIVISION_ID, PLANT_ID)
                        SELECT @NewId, NAME, @Code, COMMENT, ORDER_NUMBER ,@ToDivId , @ToPlantId  FROM TSHOPS WHERE SHOP_ID = @FromId";

                shopCMD.Parameters.AddWithValue("@NewId", newId);
                shopCMD.Parameters.AddWithValue("@Code", workShopCode);
                shopCMD.Parameters.AddWithValue("@FromId", fromWorkShopId);
                shopCMD.Parameters.AddWithValue("@ToDivId", toDivId);
                shopCMD.Parameters.AddWithValue("@ToPlantId", toPlantId);

                // Only the top text reads @Name.
                if (top)
                {
                    shopCMD.Parameters.AddWithValue("@Name", workShopName);
                }

                // The shop row is written before machines are copied, since each machine copy
                // receives newId as SHOP_ID.
                shopCMD.ExecuteNonQuery();

                shopDataCMD = new System.Data.SqlClient.SqlCommand(
                    "SELECT MACHINE_ID FROM TMACHINES WHERE SHOP_ID = @Id", connection);

                shopDataCMD.Parameters.AddWithValue("@Id", fromWorkShopId);

                System.Data.DataSet machinesDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter machinesAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(shopDataCMD);

                machinesAdapter.Fill(machinesDataSet);

                System.Data.DataTable shopTable = machinesDataSet.Tables[0];

                // The variable holds the MACHINE_ID column index, despite its name.
                int machineNameIndex = GetColumnIndex(shopTable, "MACHINE_ID");

                for (int i = 0; i < shopTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = shopTable.Rows[i];
                    if (row != null)
                    {
                        System.Guid oldMC = (System.Guid)row.ItemArray[machineNameIndex];
                        System.Guid newMC;
                        // Machines are copied with top false, keeping their source name, number
                        // and order. newMC receives the copy's GUID through the out parameter.
                        DuplicateMachine(connection, oldMC,
                            newId, false, out newMC);

                        // Dictionary.Add throws ArgumentException if the same MACHINE_ID appears
                        // twice.
                        machinesDic.Add(oldMC, newMC);
                    }
                }

                // Routes are copied only after every machine, because their links need the
                // complete old-to-new machine map.
                routeCMD = new System.Data.SqlClient.SqlCommand(
                    "SELECT ROUTE_ID FROM TROUTES WHERE SHOP_ID = @SHOP_ID", connection);

                routeCMD.Parameters.AddWithValue("@SHOP_ID", fromWorkShopId);
                // A CommandTimeout of 0 lets the command run without a time limit. The route
                // commands below use the same setting.
                routeCMD.CommandTimeout = 0;

                System.Data.SqlClient.SqlDataAdapter routeAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(routeCMD);

                System.Data.DataSet routeDataSet = new System.Data.DataSet();
                routeAdapter.Fill(routeDataSet);

                System.Data.DataTable routeTable = routeDataSet.Tables[0];

                // This INSERT has no column list, so the SELECT must list values in TROUTES column
                // order. The new route keeps its source flags, device type, name and order but
                // points at the new shop.
                routeInsertCMD = new System.Data.SqlClient.SqlCommand(
@"INSERT INTO TROUTES
                    SELECT
	                    @NEW_ROUTE, IS_ROTATIONS_INPUT, IS_REGIME_INPUT,IS_SEND_MAIL, DEVICE_TYPE_ID, NAME, ORDER_ID, @SHOP_ID
                    FROM TROUTES
                    WHERE ROUTE_ID = @OLD_ROUTE", connection);
                routeInsertCMD.CommandTimeout = 0;

                // DISTINCT returns each machine once per route, so the link insert below runs once
                // per route and machine pair.
                routeSelCMD = new System.Data.SqlClient.SqlCommand(
                    "SELECT DISTINCT(MACHINE_ID) FROM TROUTE_CHANNEL_LINKS WHERE ROUTE_ID = @ROUTE_ID", connection);
                routeSelCMD.CommandTimeout = 0;

                // Copies one route's links for one machine, giving each row a NEWID() key and the
                // new route and machine IDs. It also relies on TROUTE_CHANNEL_LINKS column order,
                // and points, settings, rotations, transducers and sync references are copied
                // unchanged.
                insertRouteLinkCMD = new System.Data.SqlClient.SqlCommand(
@"INSERT INTO TROUTE_CHANNEL_LINKS
                    SELECT	
                    	NEWID(), POINT_ID, @NEW_MACHINE, @NEW_ROUTE, CHANNEL_SETTING_ID, ROTATION_ID,
                        TRANSDUCER_ID, SYNC_CHANNEL_ID, ORDER_ID,SYNC_POINT_ID
                    FROM TROUTE_CHANNEL_LINKS
                    WHERE ROUTE_ID = @OLD_ROUTE AND MACHINE_ID = @OLD_MACHINE", connection);
                insertRouteLinkCMD.CommandTimeout = 0;

                // One command object per statement is reused across all routes. Parameters.Clear
                // before each binding keeps exactly one value per parameter name.
                foreach (System.Data.DataRow row1 in routeTable.Rows)
                {
                    System.Guid oldroute_id = (System.Guid)row1["ROUTE_ID"];
                    // A fresh route key, used both for the route row and for every link copied for
                    // it.
                    System.Guid newroute_id = System.Guid.NewGuid();

                    routeInsertCMD.Parameters.Clear();

                    routeInsertCMD.Parameters.AddWithValue("@OLD_ROUTE", oldroute_id);
                    routeInsertCMD.Parameters.AddWithValue("@NEW_ROUTE", newroute_id);
                    routeInsertCMD.Parameters.AddWithValue("@SHOP_ID", newId);

                    routeInsertCMD.ExecuteNonQuery();

                    routeSelCMD.Parameters.Clear();
                    routeSelCMD.Parameters.AddWithValue("@ROUTE_ID", oldroute_id);

                    // A new adapter and data set are built per route so each route reads only its
                    // own machines.
                    System.Data.SqlClient.SqlDataAdapter routeSelAdapter
                        = new System.Data.SqlClient.SqlDataAdapter(routeSelCMD);

                    System.Data.DataSet routeSelDataSet = new System.Data.DataSet();

                    routeSelAdapter.Fill(routeSelDataSet);

                    foreach (System.Data.DataRow row2 in routeSelDataSet.Tables[0].Rows)
                    {
                        System.Guid oldmachine_id = (System.Guid)row2["MACHINE_ID"];
                        // The indexer throws KeyNotFoundException when a link names a machine
                        // outside this shop, since the map holds only this shop's machines.
                        System.Guid newmachine_id = machinesDic[oldmachine_id];

                        insertRouteLinkCMD.Parameters.Clear();

                        insertRouteLinkCMD.Parameters.AddWithValue("@OLD_ROUTE", oldroute_id);
                        insertRouteLinkCMD.Parameters.AddWithValue("@OLD_MACHINE", oldmachine_id);

                        insertRouteLinkCMD.Parameters.AddWithValue("@NEW_ROUTE", newroute_id);
                        insertRouteLinkCMD.Parameters.AddWithValue("@NEW_MACHINE", newmachine_id);

                        // For a route with links on two machines this runs twice, each time
                        // copying every link row of that route and machine.
                        insertRouteLinkCMD.ExecuteNonQuery();
                    }
                }

                // Shop servers are copied last. Only the address is carried over, and each copy
                // gets a new SHOP_SERVER_ID.
                shopServersCMD = new System.Data.SqlClient.SqlCommand(
                    "SELECT SHOP_SERVER_ID, ADDRESS FROM TSHOP_SERVERS WHERE SHOP_ID = @Id", connection);

                shopServersCMD.Parameters.AddWithValue("@Id", fromWorkShopId);

                System.Data.DataSet shopServerDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter shopServerAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(shopServersCMD);

                shopServerAdapter.Fill(shopServerDataSet);

                System.Data.DataTable shopServerTable = shopServerDataSet.Tables[0];

                insertCMD = connection.CreateCommand();
                insertCMD.CommandText = @"INSERT INTO TSHOP_SERVERS(SHOP_SERVER_ID, ADDRESS, SHOP_ID)
                        VALUES(@NewId, @Address, @WorkshopID)";

                // The address column is located by name because the SELECT also returns
                // SHOP_SERVER_ID.
                int addressIndex = GetColumnIndex(shopServerTable, "ADDRESS");

                for (int i = 0; i < shopServerTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = shopServerTable.Rows[i];
                    if (row != null)
                    {
                        // A DBNull ADDRESS makes this cast throw InvalidCastException.
                        string address = (string)row.ItemArray[addressIndex];
                        System.Guid newShopServerId = System.Guid.NewGuid();
                        // The same INSERT command is reused per row, so its parameters are cleared
                        // before rebinding.
                        insertCMD.Parameters.Clear();
                        insertCMD.Parameters.AddWithValue("@NewId", newShopServerId);
                        insertCMD.Parameters.AddWithValue("@Address", address);
                        insertCMD.Parameters.AddWithValue("@WorkshopID", newId);
                        insertCMD.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                if (insertCMD != null) insertCMD.Dispose();
                if (shopServersCMD != null) shopServersCMD.Dispose();
                if (shopCMD != null) shopCMD.Dispose();
                if (worksCMD != null) worksCMD.Dispose();
                if (shopDataCMD != null) shopDataCMD.Dispose();
                if (routeCMD != null) routeCMD.Dispose();
                if (routeInsertCMD != null) routeInsertCMD.Dispose();
                if (routeSelCMD != null) routeSelCMD.Dispose();
                if (insertRouteLinkCMD != null) insertRouteLinkCMD.Dispose();
            }

            // Returns the new shop read back from TSHOPS, including the code assigned above.
            return GetWorkShopDO(connection, newId);
        }

        /// <summary>
        /// Copy a machine with specified guid.
        /// </summary>
        /// <param name="fromMachineId">Id of machine copied</param>
        /// <param name="toWorkShopId">Id of shop ref</param>
        /// <param name="connection">DB connection</param>
        /// <param name="top">Indicate if copied structure is top of duplicated</param>
        /// <param name="newMachineId">Machine Id of duplicated machine</param>
        /// <returns>Copied machine info</returns>
        public static Zenledor.VDEFacade.MachineDO
            DuplicateMachine(System.Data.SqlClient.SqlConnection connection,
                                  System.Guid fromMachineId,
                                  System.Guid toWorkShopId,
                                  bool top,
                                  out System.Guid newMachineId)
        {
            // The name, number and order values computed in the top block, bound only when top is
            // set.
            int machineCode = 0;
            string machineName = string.Empty;
            int machineCount = 0;
            string fromMachineName = string.Empty;

            System.Guid newId = System.Guid.NewGuid();

            // The out parameter is set before any SQL runs, which satisfies C#'s definite
            // assignment. It lets DuplicateWorkShop record the mapping while the return value
            // carries the read-back object.
            newMachineId = newId;

            System.Data.SqlClient.SqlCommand machineCMD = null;
            System.Data.SqlClient.SqlCommand insertCMD = null;
            System.Data.SqlClient.SqlCommand elementsInsertCMD = null;
            System.Data.SqlClient.SqlCommand elementsInsertCMD1 = null;
            try
            {
                if (top)
                {
                    machineCMD = new System.Data.SqlClient.SqlCommand(
                        "SELECT NAME, SHOP_ID FROM TMACHINES WHERE MACHINE_ID = @FromId", connection);

                    machineCMD.Parameters.AddWithValue("@FromId", fromMachineId);

                    System.Data.DataSet orgDataSet = new System.Data.DataSet();
                    System.Data.SqlClient.SqlDataAdapter orgAdapter
                        = new System.Data.SqlClient.SqlDataAdapter(machineCMD);

                    orgAdapter.Fill(orgDataSet);

                    System.Data.DataTable machineTable = orgDataSet.Tables[0];

                    int machineNameIndex = GetColumnIndex(machineTable, "NAME");

                    // Takes the first row's NAME. With no row the name keeps its initial value,
                    // and the INSERT ... SELECT below inserts nothing.
                    for (int i = 0; i < machineTable.Rows.Count; i++)
                    {
                        System.Data.DataRow row = machineTable.Rows[i];
                        if (row != null)
                        {
                            fromMachineName = (string)row.ItemArray[machineNameIndex];
                            break;
                        }
                    }

                    // NUMBER is aliased as CODE so GetCountCodeName can read it as the code.
                    // Example: three machines numbered 1 to 3, one named "Fan 1", copying "Fan",
                    // give "Fan 2", NUMBER 4 and ORDER_ID 4.
                    GetCountCodeName(connection, 
                        "SELECT NAME, NUMBER as CODE FROM TMACHINES  WHERE SHOP_ID = @Id", 
                        toWorkShopId, fromMachineName, out machineName, out machineCode, 
                        out machineCount);
                }

                insertCMD = connection.CreateCommand();
                // Both texts set SHORT_MACHINE_ID to one past the highest value across the whole
                // TMACHINES table, not just the shop, or 1 if no row has a value; a highest value
                // of 41 gives 42. The top text binds name, number and order, and the nested text
                // copies them from the source.
                insertCMD.CommandText = top
                ? @"
                    DECLARE @MAX INT
                    SELECT @MAX = ISNULL(MAX(SHORT_MACHINE_ID)+1, 1) FROM TMACHINES
                    INSERT INTO 
                    dbo.TMACHINES(MACHINE_ID, NAME, NUMBER, COMMENT, ORDER_ID, SERIAL_NUMBER, MACHINE_MODEL_SETTING_ID, SHOP_ID, SHORT_MACHINE_ID)
                    SELECT @NewId,@Name,@Code,COMMENT,@Count ,SERIAL_NUMBER ,MACHINE_MODEL_SETTING_ID ,@ToShopId, @MAX
                    FROM TMACHINES WHERE MACHINE_ID = @FromId"
                : @"
                    DECLARE @MAX INT
                    SELECT @MAX = ISNULL(MAX(SHORT_MACHINE_ID)+1, 1) FROM TMACHINES
                    INSERT INTO 
                    dbo.TMACHINES(MACHINE_ID, NAME, NUMBER, COMMENT, ORDER_ID, SERIAL_NUMBER, MACHINE_MODEL_SETTING_ID, SHOP_ID, SHORT_MACHINE_ID)
                    SELECT @NewId,NAME,NUMBER,COMMENT,ORDER_ID ,SERIAL_NUMBER ,MACHINE_MODEL_SETTING_ID ,@ToShopId, @MAX
                    FROM TMACHINES WHERE MACHINE_ID = @FromId";

                insertCMD.Parameters.AddWithValue("@NewId", newId);

                if (top)
                {
                    insertCMD.Parameters.AddWithValue("@Name", machineName);
                    insertCMD.Parameters.AddWithValue("@Code", machineCode);
                    insertCMD.Parameters.AddWithValue("@Count", (machineCount + 1));
                }

                insertCMD.Parameters.AddWithValue("@FromId", fromMachineId);
                insertCMD.Parameters.AddWithValue("@ToShopId", toWorkShopId);

                // The machine row is written before elements and online devices, so both can carry
                // newId as MACHINE_ID.
                insertCMD.ExecuteNonQuery();

                elementsInsertCMD = connection.CreateCommand();
                // All elements of the source machine are copied in one set-based statement, each
                // with a NEWID() key and the same model setting, serial number and comment.
                elementsInsertCMD.CommandText =
@"INSERT INTO 
                        TELEMENTS ( ELEMENT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID, MACHINE_ID,
                                    SERIAL_NUMBER, COMMENT )
                        SELECT  NEWID(), ELEMENT_MODEL_IN_MM_SETTING_ID, @MachineID,
                                SERIAL_NUMBER, COMMENT 
                        FROM
                            TELEMENTS WHERE MACHINE_ID = @FromId";

                elementsInsertCMD.Parameters.AddWithValue("@MachineID", newId);
                elementsInsertCMD.Parameters.AddWithValue("@FromId", fromMachineId);
                elementsInsertCMD.ExecuteNonQuery();
                
                elementsInsertCMD1 = connection.CreateCommand();
                elementsInsertCMD1.CommandTimeout = 0;
                // Logical numbers continue from the highest LOGICAL_NUMBER among devices on any
                // machine of the target shop, one per copied device. A shop maximum of 7 with two
                // source devices gives 8 and 9, and a shop with no devices gives 1 and 2. A cursor
                // is used because each row needs the next number, and it is closed and deallocated
                // at the end.
                elementsInsertCMD1.CommandText = @"
                    DECLARE @MAX_LOGICAL_NUMBER INT
                    SELECT @MAX_LOGICAL_NUMBER = ISNULL(MAX(OD.LOGICAL_NUMBER), 0)
                    FROM TMACHINES M
                    INNER JOIN TONLINE_DEVICES OD ON OD.MACHINE_ID = M.MACHINE_ID
                    WHERE M.SHOP_ID = @WShId


                    DECLARE @CURR_SERIAL_NUMBER  NAME_TYPE
                    DECLARE @CURR_PORT INTEGER_TYPE
                    DECLARE @CURR_SPEED INTEGER_TYPE
                    DECLARE @CURR_ADDRESS INTEGER_TYPE
                    DECLARE @CURR_ONLINE_DEVICE_MODEL_ID KEY_TYPE

                   	DECLARE DEVICES_CURSOR CURSOR FOR 
                        SELECT  
                            SERIAL_NUMBER, PORT,SPEED,ADDRESS,ONLINE_DEVICE_MODEL_ID
                        FROM
                            TONLINE_DEVICES 
                        WHERE 
                            MACHINE_ID = @FromId

                    OPEN DEVICES_CURSOR
                    
                    FETCH NEXT FROM DEVICES_CURSOR INTO
                        @CURR_SERIAL_NUMBER, @CURR_PORT, @CURR_SPEED, @CURR_ADDRESS, @CURR_ONLINE_DEVICE_MODEL_ID
                    
                    WHILE @@FETCH_STATUS = 0
                    BEGIN

                        INSERT INTO 
                            TONLINE_DEVICES
                                (
                                    ONLINE_DEVICE_ID, SERIAL_NUMBER, PORT, SPEED,
                                    ADDRESS, ONLINE_DEVICE_MODEL_ID,MACHINE_ID,LOGICAL_NUMBER
                                )
                            VALUES
                            (
                                NEWID(), @CURR_SERIAL_NUMBER, @CURR_PORT,@CURR_SPEED,@CURR_ADDRESS,
                                @CURR_ONLINE_DEVICE_MODEL_ID, @MachineID, @MAX_LOGICAL_NUMBER + 1
                            )
                    
                        SET @MAX_LOGICAL_NUMBER = @MAX_LOGICAL_NUMBER + 1

                        FETCH NEXT FROM DEVICES_CURSOR INTO
                            @CURR_SERIAL_NUMBER, @CURR_PORT, @CURR_SPEED, @CURR_ADDRESS, @CURR_ONLINE_DEVICE_MODEL_ID
                    END

                	CLOSE DEVICES_CURSOR
	                DEALLOCATE DEVICES_CURSOR";


                // @WShId is the target shop, @FromId the source machine and @MachineID the new
                // machine.
                elementsInsertCMD1.Parameters.AddWithValue("@WShId", toWorkShopId);
                elementsInsertCMD1.Parameters.AddWithValue("@MachineID", newId);
                elementsInsertCMD1.Parameters.AddWithValue("@FromId", fromMachineId);
                elementsInsertCMD1.ExecuteNonQuery();
            }
            finally
            {
                if (machineCMD != null) machineCMD.Dispose();
                if (insertCMD != null) insertCMD.Dispose();
                if (elementsInsertCMD != null) elementsInsertCMD.Dispose();
                if (elementsInsertCMD1 != null) elementsInsertCMD1.Dispose();
            }

            // Returns the machine read back from TMACHINES; the new GUID also reaches the caller
            // through newMachineId.
            return GetMachineDO(connection, newId);
        }

        /// <summary>
        /// Get structure data to particualr struct
        /// </summary>
        /// <param name="connection">DB connection</param>
        /// <param name="organizationID">Id of structure</param>
        /// <returns>Organization struct</returns>
        private static Zenledor.VDEFacade.OrganizationDO 
            GetOrganizatonDO(System.Data.SqlClient.SqlConnection connection, 
            System.Guid organizationID)
        {
            // Returned even when no row matches, in which case no property is set here.
            Zenledor.VDEFacade.OrganizationDO returnValue = new Zenledor.VDEFacade.OrganizationDO();
            System.Data.SqlClient.SqlCommand dataCmd = null;
            try
            {

                dataCmd = new System.Data.SqlClient.SqlCommand(
                "SELECT *  FROM TORGANIZATIONS(NOLOCK) WHERE ORGANIZATION_ID = @Id", connection);
                // A CommandTimeout of 0 lets the read run without a time limit.
                dataCmd.CommandTimeout = 0;

                dataCmd.Parameters.AddWithValue("@Id", organizationID);

                System.Data.DataSet orgDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter orgAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(dataCmd);

                orgAdapter.Fill(orgDataSet);

                System.Data.DataTable orgTable = orgDataSet.Tables[0];

                int nameIndex = GetColumnIndex(orgTable, "NAME");
                int codeIndex = GetColumnIndex(orgTable, "CODE");
                int commentIndex = GetColumnIndex(orgTable, "COMMENT");
                int orderIndex = GetColumnIndex(orgTable, "ORDER_NUMBER");

                // Copies the first row into Properties and stops. A DBNull NAME, CODE, COMMENT or
                // ORDER_NUMBER makes its cast throw InvalidCastException, and an absent column
                // gives index -1 and IndexOutOfRangeException.
                for (int i = 0; i < orgTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = orgTable.Rows[i];
                    if (row != null)
                    {
                        returnValue.Properties.Name = (string)row.ItemArray[nameIndex];
                        returnValue.Properties.Code = (int)row.ItemArray[codeIndex];
                        returnValue.Properties.Comments = (string)row.ItemArray[commentIndex];
                        returnValue.Properties.OrderNumer = (int)row.ItemArray[orderIndex];
                        // Identifier comes from the argument, not from the row.
                        returnValue.Properties.Identifier = organizationID;

                        break;
                    }
                }
            }
            finally
            {
                if (dataCmd != null) dataCmd.Dispose();
            }

            return returnValue;
        }

        /// <summary>
        /// Get structure data to particualr struct
        /// </summary>
        /// <param name="connection">DB connection</param>
        /// <param name="plantID">Id of structure</param>
        /// <returns>Plant struct</returns>
        private static Zenledor.VDEFacade.PlantDO 
            GetPlantDO(System.Data.SqlClient.SqlConnection connection, System.Guid plantID)
        {
            // Left with unset properties when the plant ID matches no row.
            Zenledor.VDEFacade.PlantDO returnValue = new Zenledor.VDEFacade.PlantDO();
            System.Data.SqlClient.SqlCommand dataCmd = null;
            try
            {

                dataCmd = new System.Data.SqlClient.SqlCommand(
                                "SELECT * FROM TPLANTS(NOLOCK) WHERE PLANT_ID = @Id", connection);

                dataCmd.Parameters.AddWithValue("@Id", plantID);

                System.Data.DataSet orgDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter orgAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(dataCmd);

                orgAdapter.Fill(orgDataSet);

                System.Data.DataTable orgTable = orgDataSet.Tables[0];

                int nameIndex = GetColumnIndex(orgTable, "NAME");
                int codeIndex = GetColumnIndex(orgTable, "CODE");
                int commentIndex = GetColumnIndex(orgTable, "COMMENT");
                int orderIndex = GetColumnIndex(orgTable, "ORDER_NUMBER");

                // Same first-row pattern as the organization read. The integer casts need CODE and
                // ORDER_NUMBER to be non-NULL int columns.
                for (int i = 0; i < orgTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = orgTable.Rows[i];
                    if (row != null)
                    {
                        returnValue.Properties.Name = (string)row.ItemArray[nameIndex];
                        returnValue.Properties.Code = (int)row.ItemArray[codeIndex];
                        returnValue.Properties.Comments = (string)row.ItemArray[commentIndex];
                        returnValue.Properties.OrderNumer = (int)row.ItemArray[orderIndex];
                        returnValue.Properties.Identifier = plantID;

                        break;
                    }
                }
            }
            finally
            {
                if (dataCmd != null) dataCmd.Dispose();
            }

            return returnValue;
        }

        /// <summary>
        /// Get structure data to particualr struct
        /// </summary>
        /// <param name="connection">DB connection</param>
        /// <param name="divisionID">Id of structure</param>
        /// <returns>Division struct</returns>
        private static Zenledor.VDEFacade.DivisionDO 
            GetDivisionDO(System.Data.SqlClient.SqlConnection connection, System.Guid divisionID)
        {
            // Left with unset properties when the division ID matches no row.
            Zenledor.VDEFacade.DivisionDO returnValue = new Zenledor.VDEFacade.DivisionDO();
            System.Data.SqlClient.SqlCommand dataCmd = null;
            try
            {

                dataCmd = new System.Data.SqlClient.SqlCommand(
                                "SELECT * FROM TDIVISIONS(NOLOCK) WHERE DIVISION_ID = @Id", connection);

                dataCmd.Parameters.AddWithValue("@Id", divisionID);

                System.Data.DataSet orgDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter orgAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(dataCmd);

                orgAdapter.Fill(orgDataSet);

                System.Data.DataTable orgTable = orgDataSet.Tables[0];

                // Only NAME and ORDER_NUMBER are read for a division, and Identifier is filled
                // from the argument.
                int nameIndex = GetColumnIndex(orgTable, "NAME");
                int orderIndex = GetColumnIndex(orgTable, "ORDER_NUMBER");

                for (int i = 0; i < orgTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = orgTable.Rows[i];
                    if (row != null)
                    {
                        returnValue.Properties.Name = (string)row.ItemArray[nameIndex];
                        returnValue.Properties.OrderNumer = (int)row.ItemArray[orderIndex];
                        returnValue.Properties.Identifier = divisionID;

                        break;
                    }
                }
            }
            finally
            {
                if (dataCmd != null) dataCmd.Dispose();
            }

            return returnValue;
        }

        /// <summary>
        /// Get structure data to particualr struct
        /// </summary>
        /// <param name="connection">DB connection</param>
        /// <param name="workshopID">Id of structure</param>
        /// <returns>Shop struct</returns>
        private static Zenledor.VDEFacade.WorkShopDO 
            GetWorkShopDO(System.Data.SqlClient.SqlConnection connection, System.Guid workshopID)
        {
            // Left with unset properties when the shop ID matches no row.
            Zenledor.VDEFacade.WorkShopDO returnValue = new Zenledor.VDEFacade.WorkShopDO();
            System.Data.SqlClient.SqlCommand dataCmd = null;
            try
            {

                // Unlike the other read-backs, this SELECT carries no NOLOCK hint and runs without
                // a time limit.
                dataCmd = new System.Data.SqlClient.SqlCommand(
                                "SELECT * FROM TSHOPS WHERE SHOP_ID = @Id", connection);

                dataCmd.CommandTimeout = 0;

                dataCmd.Parameters.AddWithValue("@Id", workshopID);

                System.Data.DataSet orgDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter orgAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(dataCmd);

                orgAdapter.Fill(orgDataSet);

                System.Data.DataTable orgTable = orgDataSet.Tables[0];

                int nameIndex = GetColumnIndex(orgTable, "NAME");
                int commentIndex = GetColumnIndex(orgTable, "COMMENT");
                int codeIndex = GetColumnIndex(orgTable, "CODE");
                int orderIndex = GetColumnIndex(orgTable, "ORDER_NUMBER");

                for (int i = 0; i < orgTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = orgTable.Rows[i];
                    if (row != null)
                    {
                        // A DBNull in any of the four columns makes its cast throw.
                        returnValue.Properties.Name = (string)row.ItemArray[nameIndex];
                        returnValue.Properties.Comments = (string)row.ItemArray[commentIndex];
                        returnValue.Properties.OrderNumer = (int)row.ItemArray[orderIndex];
                        returnValue.Properties.Code = (int)row.ItemArray[codeIndex];
                        returnValue.Properties.Identifier = workshopID;

                        break;
                    }
                }
            }
            finally
            {
                if (dataCmd != null) dataCmd.Dispose();
            }

            return returnValue;
        }

        /// <summary>
        /// Get structure data to particualr struct
        /// </summary>
        /// <param name="connection">DB connection</param>
        /// <param name="machineID">Id of structure</param>
        /// <returns>Machine struct</returns>
        private static Zenledor.VDEFacade.MachineDO 
            GetMachineDO(System.Data.SqlClient.SqlConnection connection, System.Guid machineID)
        {
            // Left with unset properties when the machine ID matches no row.
            Zenledor.VDEFacade.MachineDO returnValue = new Zenledor.VDEFacade.MachineDO();
            System.Data.SqlClient.SqlCommand dataCmd = null;
            try
            {

                dataCmd = new System.Data.SqlClient.SqlCommand(
                                "SELECT * FROM TMACHINES(nolock) WHERE MACHINE_ID = @Id", connection);

                dataCmd.Parameters.AddWithValue("@Id", machineID);

                System.Data.DataSet orgDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter orgAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(dataCmd);

                orgAdapter.Fill(orgDataSet);

                System.Data.DataTable machineTable = orgDataSet.Tables[0];

                // NUMBER maps to Number and ORDER_ID to OrderNumer, and MACHINE_MODEL_SETTING_ID
                // becomes MachineModelID outside Properties.
                int nameIndex = GetColumnIndex(machineTable, "NAME");
                int serialIndex = GetColumnIndex(machineTable, "SERIAL_NUMBER");
                int numberIndex = GetColumnIndex(machineTable, "NUMBER");
                int orderIndex = GetColumnIndex(machineTable, "ORDER_ID");
                int commentIndex = GetColumnIndex(machineTable, "COMMENT");
                int modelIDIndex = GetColumnIndex(machineTable, "MACHINE_MODEL_SETTING_ID");

                for (int i = 0; i < machineTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = machineTable.Rows[i];
                    if (row != null)
                    {
                        returnValue.Properties.Identifier = machineID;
                        returnValue.Properties.Name = (string)row.ItemArray[nameIndex];
                        returnValue.Properties.SerialNumber = (string)row.ItemArray[serialIndex];
                        returnValue.Properties.Number = (int)row.ItemArray[numberIndex];
                        returnValue.Properties.OrderNumer = (int)row.ItemArray[orderIndex];
                        // The Guid cast requires a non-NULL MACHINE_MODEL_SETTING_ID.
                        returnValue.MachineModelID = (System.Guid)row.ItemArray[modelIDIndex];
                        returnValue.Properties.Comments = (string)row.ItemArray[commentIndex];

                        break;
                    }
                }
            }
            finally
            {
                if (dataCmd != null) dataCmd.Dispose();
            }

            return returnValue;
        }

        /// <summary>
        /// Generate name, number and code from destination structure based on name of copied structure
        /// </summary>
        /// <param name="connection">Db Connection</param>
        /// <param name="commandText">SQL command</param>
        /// <param name="codeID">Id of node</param>
        /// <param name="baseName">Name of the copied structure</param>
        /// <param name="name">Generated name of structure</param>
        /// <param name="code">Generated code of structure</param>
        /// <param name="count">Generated count</param>
        private static void GetCountCodeName(
            System.Data.SqlClient.SqlConnection connection,
            string commandText,
            System.Guid codeID, string baseName,
            out string name, out int code, out int count)
        {
            System.Data.SqlClient.SqlCommand selectCMD = null;
            try
            {
                // Distinct codes and names already used by the rows the caller's query returns,
                // which are the siblings of the new copy.
                System.Collections.Generic.List<int> codes = new System.Collections.Generic.List<int>();
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

                selectCMD = new System.Data.SqlClient.SqlCommand(commandText, connection);

                // A CommandTimeout of 0 lets the sibling query run without a time limit.
                selectCMD.CommandTimeout = 0;

                // With codeID empty no @Id parameter is added, so the command text must not
                // mention @Id; the organization query uses this form. A text containing @Id with
                // an empty codeID fails at execution because @Id is never declared.
                if (codeID != System.Guid.Empty)
                {
                    selectCMD.Parameters.AddWithValue("@Id", codeID);
                }

                System.Data.DataSet orgDataSet = new System.Data.DataSet();
                System.Data.SqlClient.SqlDataAdapter orgAdapter
                    = new System.Data.SqlClient.SqlDataAdapter(selectCMD);

                orgAdapter.Fill(orgDataSet);

                System.Data.DataTable shopTable = orgDataSet.Tables[0];
                // count is the number of sibling rows with duplicates included, not the number of
                // distinct names or codes.
                count = shopTable.Rows.Count;

                // Every command text passed in returns columns named NAME and CODE, using aliases
                // where the table's column differs.
                int nameIndex = GetColumnIndex(shopTable, "NAME");
                int codeIndex = GetColumnIndex(shopTable, "CODE");

                for (int i = 0; i < shopTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = shopTable.Rows[i];

                    // CODE must come back as a non-NULL int. Any other SQL type, or DBNull, makes
                    // this unboxing cast throw InvalidCastException, and the same holds for a NULL
                    // NAME.
                    int getCode = (int)row.ItemArray[codeIndex];
                    string getName = (string)row.ItemArray[nameIndex];

                    if (!codes.Contains(getCode))
                    {
                        codes.Add(getCode);
                    }

                    if (!names.Contains(getName))
                    {
                        names.Add(getName);
                    }
                }

                // Picks the lowest positive code not yet taken: used codes 1, 2 and 4 give 3, and
                // no siblings give 1.
                int nc = 1;

                while (codes.Contains(nc)) nc++;

                int vi = 1;

                string workShopName = string.Format("{0} {1}", baseName, vi);
                while (names.Contains(workShopName))
                {
                    vi++;
                    workShopName = string.Format("{0} {1}", baseName, vi);
                }

                // The out values are assigned only after the query succeeds. If it throws, the
                // method exits by exception and the caller's variables are never read.
                name = workShopName;
                code = nc;
            }
            finally
            {
                if (selectCMD != null) selectCMD.Dispose();
            }
        }

        private static int GetColumnIndex(System.Data.DataTable table, string columnName)
        {
            // IndexOf returns -1 for a name not in the table, which makes the callers' ItemArray
            // reads throw IndexOutOfRangeException. It prefers an exact match and otherwise
            // accepts a single match that differs only by case.
            return table.Columns.IndexOf(columnName);
        }
    }
}
