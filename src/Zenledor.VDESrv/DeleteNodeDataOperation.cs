/*
 * Deletes recorded data under one node of the organization, plant, division, shop and machine
 * tree, or under one element, parameter or point of a machine. Deletion is limited to an optional
 * time window and to the data kinds set in the DeleteDataModes flags. DoExecute picks a branch by
 * node type. Hierarchy nodes first clear trend files and diagnostic reports through helper
 * classes, then DeleteDataOverMachine turns the node into machine IDs and deletes their machine
 * events; sub-machine nodes go to DeleteDataSubMachine, which deletes matching measurements in one
 * SQL batch. Both paths filter rows with the event type list from GetDeletedEventTypesForSQL.
 * After the branch, shared cleanup runs and WriteFinalMessageToLog stores the summary that
 * GetResult returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Write operation that asks for a write block and W rights. Every SQL statement it issues runs
    /// on the inherited m_SQLConnection with an unlimited command timeout.
    /// </summary>
    internal sealed class DeleteNodeDataOperation : BaseOperation
    {
        #region Fields

        public const string m_QueryGetMachines = @"SET NOCOUNT ON
                DECLARE @Division_Child int
                DECLARE @SubDivisionTemp_ID uniqueidentifier

                DECLARE @Organization_ID uniqueidentifier
                DECLARE @Plant_ID uniqueidentifier
                DECLARE @Division_ID uniqueidentifier
                DECLARE @Shop_ID uniqueidentifier
                DECLARE @Machine_ID uniqueidentifier

                DECLARE @tempTable TABLE
                (
                    Organization_ID uniqueidentifier,
                    Plant_ID uniqueidentifier,
                    Division_ID uniqueidentifier,
                    Division_Child int,
                    Shop_ID uniqueidentifier,
                    Machine_ID uniqueidentifier
                )

                INSERT INTO @tempTable(Machine_ID, Shop_ID) SELECT Machine_ID, Shop_ID FROM TMachines(NOLOCK)

                DECLARE MACHINES_CURSOR CURSOR FOR SELECT Machine_ID, Shop_ID FROM @tempTable
                OPEN MACHINES_CURSOR

                FETCH NEXT FROM MACHINES_CURSOR INTO @Machine_ID, @Shop_ID
                WHILE @@FETCH_STATUS = 0
                BEGIN
                    SELECT @Plant_ID = Plant_ID from TShops where Shop_ID = @Shop_ID
                    SELECT @Organization_ID = Organization_ID from TPlants where Plant_ID = @Plant_ID
                    SELECT @Division_ID = Division_ID from TShops where Shop_ID = @Shop_ID

                    SET @Division_Child = 0

                    IF (@Division_ID_Req IS NOT NULL) AND (@Division_ID <> '00000000-0000-0000-0000-000000000000')
                    BEGIN
                            SELECT @SubDivisionTemp_ID = @Division_ID
                            WHILE @SubDivisionTemp_ID <> '00000000-0000-0000-0000-000000000000' AND @SubDivisionTemp_ID <> @Division_ID_Req
                            BEGIN
                                SELECT @SubDivisionTemp_ID = SubDivision_ID from TDivisions(NOLOCK) where Division_ID = @SubDivisionTemp_ID
                            END
                            IF @SubDivisionTemp_ID = @Division_ID_Req SET @Division_Child = 1
                    END

                    UPDATE @tempTable
                        SET Plant_ID = @Plant_ID, Division_ID = @Division_ID, Organization_ID = @Organization_ID, Division_Child = @Division_Child
                    WHERE Machine_ID = @Machine_ID
                    FETCH NEXT FROM MACHINES_CURSOR INTO @Machine_ID, @Shop_ID
                END

                CLOSE MACHINES_CURSOR
                DEALLOCATE MACHINES_CURSOR
                SELECT
                    Machine.Machine_ID as Machine_ID                    
                FROM @tempTable t
                INNER JOIN TOrganizations(NOLOCK) Organization ON t.Organization_ID = Organization.Organization_ID
                INNER JOIN TPlants(NOLOCK) Plant ON t.Plant_ID = Plant.Plant_ID
                LEFT JOIN TDivisions(NOLOCK) Division on t.Division_ID = Division.Division_ID
                INNER JOIN TShops(NOLOCK) Shop ON Shop.Shop_ID = t.Shop_ID
                INNER JOIN TMachines(NOLOCK) Machine ON Machine.Machine_ID = t.Machine_ID
                WHERE {0}
                ORDER BY Organization.Order_Number, Plant.Order_Number, Shop.Order_Number, Machine.Order_ID
                --DROP TABLE @tempTable
                SET NOCOUNT OFF";

        private readonly Guid m_MachineID;

        /// <summary>
        /// ID of the selected node. It is read by the node type: an organization, plant, division,
        /// shop or machine ID for hierarchy nodes, an element ID for Trend, a point ID for OP and
        /// the point types, and a parameter setting ID for LP.
        /// </summary>
        private readonly Guid m_NodeID;

        /// <summary>
        /// Chooses the branch in DoExecute and the machine query in DeleteDataOverMachine.
        /// </summary>
        private readonly DeleteDataNodeType m_NodeType;

        private readonly DateTime m_TimeFrom;

        /// <summary>
        /// Upper bound of the deletion window. DateTime.MaxValue means no upper bound, handled the
        /// same way as m_TimeFrom.
        /// </summary>
        private readonly DateTime m_TimeTo;

        /// <summary>
        /// Bit flags that pick which data kinds are deleted. They are tested with bitwise AND, so
        /// any combination is allowed, including none.
        /// </summary>
        private readonly DeleteDataModes m_DeleteMode;

        /// <summary>
        /// Display path of the node. It is used only in the log and result messages.
        /// </summary>
        private readonly string m_NodeFullPath;

        // Переменные вывода
        private string m_Result = string.Empty;

        #endregion

        #region Construction

        /// <summary>
        /// Only stores the arguments and sets the operation's metadata. No database work happens
        /// until DoExecute.
        /// </summary>
        public DeleteNodeDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            string nodeFullPath, Guid machineID, Guid nodeID, DeleteDataNodeType nodeType, 
            DateTime timeFrom, DateTime timeTo, DeleteDataModes deleteMode) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteNodeDataOperation");
            m_OperationAction = OperationActionType.DataWrite;

            // Asks for a write block because the operation deletes rows and renumbers points.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_NodeID = nodeID;
            m_NodeType = nodeType;
            m_TimeFrom = timeFrom;
            m_TimeTo = timeTo;
            m_DeleteMode = deleteMode;
            m_NodeFullPath = nodeFullPath;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters here. The node-level branch runs first, then the generic cleanup routines,
        /// then orphaned data files, then the log message, which also sets m_Result, and finally
        /// wave deletion. An exception at any step skips every later step, m_Result included.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // Trend and stop way file deletion for the time window. Which kinds are removed is
                // passed per call through the two flags computed below.
                var trends = new TrendsFilesDelete(m_ContextObject.DBCatalog, m_SQLConnection, 
                    m_TimeFrom, m_TimeTo);
                bool isDeleteFastTrends = ((m_DeleteMode & DeleteDataModes.FastTrends) != 0);
                bool isDeleteStopWays = ((m_DeleteMode & DeleteDataModes.StopWays) != 0);
                bool isDeleteDiagReports = ((m_DeleteMode & DeleteDataModes.DiagReports) != 0);

                // Created for every node type, even when only some branches use it.
                var diagReports = new DiagReportsDelete(m_SQLConnection, m_TimeFrom, m_TimeTo);

                // Node types not listed here run no branch-specific deletion but still reach the
                // cleanup below.
                switch (m_NodeType)
                {
                    // The whole database scope: trends and reports for the database, then events
                    // of every machine through DeleteDataOverMachine.
                    case DeleteDataNodeType.MMS:
                        trends.DeleteTrendsAnddBBForDB(isDeleteFastTrends, isDeleteStopWays);
                        if (isDeleteDiagReports)
                        {
                            diagReports.DeleteDiagReportsForDB();
                        }

                        DeleteDataOverMachine();
                        break;
                    case DeleteDataNodeType.Organization:
                        trends.DeleteTrendsAnddBBForOrganization(m_NodeID, isDeleteFastTrends, isDeleteStopWays);
                        if (isDeleteDiagReports)
                        {
                            diagReports.DeleteDiagReportsForOrganization(m_NodeID);
                        }
                        DeleteDataOverMachine();
                        break;
                    case DeleteDataNodeType.Plant:
                        trends.DeleteTrendsAnddBBForPlant(m_NodeID, isDeleteFastTrends, isDeleteStopWays);
                        if (isDeleteDiagReports)
                        {
                            diagReports.DeleteDiagReportsPlant(m_NodeID);
                        }
                        DeleteDataOverMachine();
                        break;
                    case DeleteDataNodeType.Division:
                        trends.DeleteTrendsAnddBBForDivision(m_NodeID, isDeleteFastTrends, isDeleteStopWays);
                        if (isDeleteDiagReports)
                        {
                            diagReports.DeleteDiagReportsForDivision(m_NodeID);
                        }
                        DeleteDataOverMachine();
                        break;
                    // The shop branch deletes trends here and leaves diagnostic reports to the
                    // per-machine step inside DeleteDataOverMachine when that flag is set.
                    case DeleteDataNodeType.Shop:
                        trends.DeleteTrendsAnddBBForShop(m_NodeID, isDeleteFastTrends, isDeleteStopWays);
                        DeleteDataOverMachine();
                        break;
                    case DeleteDataNodeType.Machine:
                        trends.DeleteTrendsAnddBBForMachine(m_NodeID, isDeleteFastTrends, isDeleteStopWays);
                        diagReports.DeleteDiagReportsForOrganization(m_NodeID);
                        DeleteDataOverMachine();
                        break;
                    // These types map one-to-one to a query in DeleteDataSubMachine, and each is
                    // called with the stored node and machine IDs.
                    case DeleteDataNodeType.Trend:
                    case DeleteDataNodeType.Parameter:
                    case DeleteDataNodeType.AllAPF:
                    case DeleteDataNodeType.OP:
                    case DeleteDataNodeType.LP:
                    case DeleteDataNodeType.BMP:
                    case DeleteDataNodeType.LSPoint:
                    case DeleteDataNodeType.APFPoint:
                    case DeleteDataNodeType.BumpTestPoint:
                        DeleteDataSubMachine(m_NodeType);
                        break;
                    // Runs the four point-type deletes one after another with the same m_NodeID
                    // and m_MachineID. Each call is a separate command, so a failure in a later
                    // one leaves the earlier deletions done.
                    case DeleteDataNodeType.AllPoints:
                        DeleteDataSubMachine(DeleteDataNodeType.BMP);
                        DeleteDataSubMachine(DeleteDataNodeType.LSPoint);
                        DeleteDataSubMachine(DeleteDataNodeType.APFPoint);
                        DeleteDataSubMachine(DeleteDataNodeType.BumpTestPoint);
                        break;
                }

                // чистка остального удаляемого мусора
                var delJob = new DeleteDataRoutines(m_SQLConnection);
                // This cleanup runs after every branch, so it acts on the state left by the
                // deletes above.
                delJob.DeleteNoMeasuresLSPoints();
                delJob.DeleteNoMeasuresAPFPoints();
                delJob.DeleteORTPointWithoutData();
                delJob.DeleteBumpTestPointWithoutData();

                // Runs against the database catalog after the row deletions, so files whose rows
                // were just removed can be found in the same run.
                NotLinkedDataFilesWorker.DeleteNotLinkedDataFiles(m_ContextObject.DBCatalog, m_SQLConnection);

                // Also fills m_Result. GetResult stays empty unless execution gets this far.
                WriteFinalMessageToLog(m_NodeFullPath, m_TimeFrom, m_TimeTo, m_DeleteMode);
                
                // Wave deletion runs last, after the log entry has been written.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler,
                    m_ContextObject);
            }
            catch (Exception e)
            {
                // Reports the error with the client name and database name, then rethrows with the
                // original stack, so the caller still sees the failure.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Always returns true. Result is the localized summary built by WriteFinalMessageToLog, or
        /// an empty string when DoExecute did not reach it.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Turns a hierarchy node into a list of machine IDs, then deletes the selected event types
        /// of each machine in the time window. It also deletes shop reports per machine when the
        /// DiagReports flag is set. The machine IDs are fully read and the reader is closed before
        /// any delete runs, because both commands share one connection.
        /// </summary>
        private void DeleteDataOverMachine()
        {
            SqlCommand commandGetMachines = null;
            SqlCommand commandDelete = null;
            try
            {
                string queryGetMachines = "SELECT * FROM TMACHINES";
                commandGetMachines = new SqlCommand(string.Empty, m_SQLConnection);
                commandGetMachines.CommandTimeout = 0;
                // Defaults to NULL, so the division walk in m_QueryGetMachines is skipped and
                // Division_Child stays 0 for every node type except Division.
                commandGetMachines.Parameters.AddWithValue("@Division_ID_Req", DBNull.Value);
                commandGetMachines.Parameters.AddWithValue("@Element_ID", m_NodeID);
                // Any type not listed keeps the default query over all machines. The first column
                // of each row is read as the machine ID.
                switch (m_NodeType)
                {
                    case DeleteDataNodeType.MMS:
                        queryGetMachines = "SELECT * FROM TMACHINES";
                        break;
                    case DeleteDataNodeType.Organization:
                        // The organization filter. Division_Child is always 0 here because
                        // @Division_ID_Req stays NULL, so only the organization ID test selects
                        // rows.
                        queryGetMachines = string.Format(m_QueryGetMachines, 
                            "ORGANIZATION.ORGANIZATION_ID= @Element_ID OR t.Division_Child = 1");
                        break;
                    case DeleteDataNodeType.Plant:
                        queryGetMachines = string.Format(m_QueryGetMachines, 
                            "PLANT.PLANT_ID= @Element_ID OR t.Division_Child = 1");
                        break;
                    case DeleteDataNodeType.Division:
                        queryGetMachines = string.Format(m_QueryGetMachines, 
                            "DIVISION.DIVISION_ID= @Element_ID OR t.Division_Child = 1");
                        // Only the division case turns on the ancestor walk. Machines in
                        // sub-divisions are matched through Division_Child = 1 as well as machines
                        // directly in the division.
                        commandGetMachines.Parameters["@Division_ID_Req"].Value = m_NodeID;
                        break;
                    case DeleteDataNodeType.Shop:
                        queryGetMachines = string.Format(m_QueryGetMachines, 
                            "SHOP.SHOP_ID= @Element_ID OR t.Division_Child = 1");
                        break;
                    case DeleteDataNodeType.Machine:
                        // Returns the node ID itself as a single row, so the list holds just that
                        // machine without touching any table.
                        queryGetMachines = "SELECT @ELEMENT_ID";
                        break;
                }

                commandGetMachines.CommandText = queryGetMachines;
                SqlDataReader reader = null;
                var machineIds = new List<Guid>();
                // запихиваем айдишники всех машин кот принадлежат узлу в список
                try
                {
                    reader = commandGetMachines.ExecuteReader();
                    while (reader.Read())
                    {
                        // The value is parsed from its string form, so the first column must hold
                        // a GUID or a GUID string.
                        var machineId = new Guid(reader[0].ToString());
                        machineIds.Add(machineId);
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }
                // Empty when no event-related flag is set. The delete below is then skipped for
                // every machine, but diagnostic reports can still be deleted.
                string inEventTypes = GetDeletedEventTypesForSQL();
                // The type list is put into the SQL text because an IN list cannot be one
                // parameter. It holds only integers built from enum values.
                string delQuery = string.Format(@"DELETE FROM TMACHINE_EVENTS
                WHERE
                    MACHINE_ID = @ID
                    AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                    AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                    AND TYPE_EVENT_ID IN ({0})", inEventTypes);
                commandDelete = new SqlCommand(delQuery, m_SQLConnection);
                commandDelete.CommandTimeout = 0;
                // One delete is issued per machine. With N machines and both flags set, this makes
                // N event deletes and N report deletes.
                foreach (var machineId in machineIds)
                {          
                    if (!string.IsNullOrEmpty(inEventTypes))
                    {
                        // The same command object is reused, so parameters are cleared to stop
                        // them building up across iterations.
                        commandDelete.Parameters.Clear();
                        commandDelete.Parameters.AddWithValue("@id", machineId);
                        // MinValue becomes NULL, which makes the lower time test always true in
                        // SQL. For example, a MinValue to MaxValue range deletes every selected
                        // event of the machine.
                        if (m_TimeFrom == DateTime.MinValue)
                        {
                            commandDelete.Parameters.AddWithValue("@TIME_FROM", DBNull.Value);
                        }
                        else
                        {
                            commandDelete.Parameters.AddWithValue("@TIME_FROM", m_TimeFrom);
                        }

                        if (m_TimeTo == DateTime.MaxValue)
                        {
                            commandDelete.Parameters.AddWithValue("@TIME_TO", DBNull.Value);
                        }
                        else
                        {
                            commandDelete.Parameters.AddWithValue("@TIME_TO", m_TimeTo);
                        }
                        commandDelete.ExecuteNonQuery();
                    }                    
                    // Checked per machine, so reports are deleted even when no event type flag is
                    // set.
                    if ((m_DeleteMode & DeleteDataModes.DiagReports) != 0)
                    {
                        // чистка диаг. отчетов для машин в узле
                        DeleteDiagReportForMachine(machineId);
                    }
                }
            }
            finally
            {
                // Both commands are disposed here on every path. Either may still be null if an
                // exception came before it was created.
                if (commandGetMachines != null)
                {
                    commandGetMachines.Dispose();
                }
                if (commandDelete != null)
                {
                    commandDelete.Dispose();
                }
            }
        }

        // метод удаляет измерения 
        private void DeleteDataSubMachine(DeleteDataNodeType nodeType)
        {
            // формируем запрос на удаление дат
            string baseQuery = "";

            // Builds one DELETE batch for the given sub-machine node type, injects the event type
            // list, binds node, machine and time parameters, and runs it once. Each query removes
            // only measurements whose machine event belongs to m_MachineID, lies in the time
            // window and has a selected type. A type with no case leaves the query empty.
            switch (nodeType)
            {
                case DeleteDataNodeType.Trend:
                    // Trend: deletes measurements of every point linked, through the element's
                    // model settings, to the element given by @NODE_ID.
                    baseQuery = @"DELETE FROM TMEASUREMENTS
                        WHERE POINT_ID IN 
                        (
                            SELECT PL.POINT_ID FROM 
                            TELEMENTS EL
                            INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM ON EM.ELEMENT_MODEL_IN_MM_SETTING_ID = EL.ELEMENT_MODEL_IN_MM_SETTING_ID
                            INNER JOIN TPOINT_ELEMENT_MM_LINKS PL ON PL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM.ELEMENT_MODEL_IN_MM_SETTING_ID
                            WHERE EL.ELEMENT_ID = @NODE_ID
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )";
                    break;
                case DeleteDataNodeType.Parameter:
                    // Parameter: filters parameter settings by a fixed VALUE_TYPE_ID and does not
                    // use @NODE_ID, so the scope is set by the machine and the time window.
                    baseQuery = @"DELETE FROM TMEASUREMENTS
                        WHERE PARAMETER_SETTING_ID IN 
                        (
                            SELECT PARAMETER_SETTING_ID FROM TPARAMETER_SETTINGS
                            WHERE VALUE_TYPE_ID = 12
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )";
                    break;
                case DeleteDataNodeType.AllAPF:
                    // Two deletes in one batch. The first removes measurements of parameter
                    // settings with the listed SIGNAL_TYPE_ID values. The second removes
                    // measurements of settings linked to those as destinations in
                    // TPARAMS_IN_MM_LINKS.
                    baseQuery = @"DELETE FROM TMEASUREMENTS
                        WHERE PARAMETER_SETTING_ID IN 
                        (
                            SELECT PARAMETER_SETTING_ID FROM TPARAMETER_SETTINGS
                            WHERE SIGNAL_TYPE_ID IN (4, 5)
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )

                        DELETE FROM TMEASUREMENTS
                        WHERE PARAMETER_SETTING_ID IN 
                        (
                            SELECT DISTINCT(DST_PARAMETER_SETTING_ID) FROM TPARAMS_IN_MM_LINKS
                            WHERE SRC_PARAMETER_SETTING_ID IN
                            (
                                SELECT PARAMETER_SETTING_ID FROM TPARAMETER_SETTINGS
                                WHERE SIGNAL_TYPE_ID IN (4, 5)
                            )
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )";
                    break;
                case DeleteDataNodeType.OP:
                    // OP: @NODE_ID is taken as a point ID.
                    baseQuery = @"DELETE FROM TMEASUREMENTS
                        WHERE POINT_ID = @NODE_ID
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )";
                    break;
                case DeleteDataNodeType.LP:
                    // LP: @NODE_ID is taken as a parameter setting ID.
                    baseQuery = @"DELETE FROM TMEASUREMENTS
                        WHERE PARAMETER_SETTING_ID = @NODE_ID
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )";
                    break;
                case DeleteDataNodeType.BMP:
                    // BMP: deletes measurements of every point linked to the machine in
                    // TORTPOINT_MACHINE_LINKS. @NODE_ID is bound but not used by this query.
                    baseQuery = @"
                        DELETE FROM TMEASUREMENTS
                        WHERE POINT_ID IN 
                        (
                            SELECT POINT_ID FROM TORTPOINT_MACHINE_LINKS WHERE MACHINE_ID = @MACHINE_ID
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )";
                    break;
                case DeleteDataNodeType.LSPoint:
                    // Reads the point's number, deletes measurements of matching points linked to
                    // the machine, then moves down by one the numbers of the machine's linked
                    // points above it. For example, with @pntnum = 3, points 4 and 5 become 3 and
                    // 4. If no TPOINT row matches, @pntnum stays NULL, the comparison is never
                    // true and nothing is renumbered.
                    baseQuery = @"
                        DECLARE @pntnum AS INT
                        SELECT  @pntnum = POINT_NUMBER 
                        FROM TPOINT 
                        WHERE POINT_ID=@NODE_ID

                        DELETE FROM TMEASUREMENTS
                        WHERE (POINT_ID = @NODE_ID OR @NODE_ID = '00000000-0000-0000-0000-000000000000')
                        AND POINT_ID IN
                        (
                            SELECT POINT_ID FROM TLSPOINT_MACHINE_LINKS
                            WHERE MACHINE_ID = @MACHINE_ID
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )

                        -- ПЕРЕНУМЕРАЦИЯ ТОЧЕК
                        UPDATE TPOINT
                        SET POINT_NUMBER = POINT_NUMBER-1
                        WHERE
	                        POINT_NUMBER > @pntnum AND
	                        POINT_ID IN
		                        (
			                        SELECT 
				                        POINT_ID
			                        FROM 
				                        TLSPOINT_MACHINE_LINKS
			                        WHERE
				                        MACHINE_ID=@MACHINE_ID
                                )";
                    break;
                case DeleteDataNodeType.APFPoint:
                    // Same three steps as the LSPoint query, using TAPFPOINT_MACHINE_LINKS for
                    // both the delete scope and the renumbering.
                    baseQuery = @"
                        DECLARE @pntnum AS INT
                        SELECT  @pntnum = POINT_NUMBER 
                        FROM TPOINT 
                        WHERE POINT_ID=@NODE_ID

                        DELETE FROM TMEASUREMENTS
                        WHERE (POINT_ID = @NODE_ID OR @NODE_ID = '00000000-0000-0000-0000-000000000000')
                        AND POINT_ID IN
                        (
                            SELECT POINT_ID FROM TAPFPOINT_MACHINE_LINKS
                            WHERE MACHINE_ID = @MACHINE_ID
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )

                        -- ПЕРЕНУМЕРАЦИЯ ТОЧЕК
                        UPDATE TPOINT
                        SET POINT_NUMBER = POINT_NUMBER-1
                        WHERE
	                        POINT_NUMBER > @pntnum AND
	                        POINT_ID IN
		                        (
			                        SELECT 
				                        POINT_ID
			                        FROM 
				                        TAPFPOINT_MACHINE_LINKS
			                        WHERE
				                        MACHINE_ID=@MACHINE_ID
                                )";
                    break;
                case DeleteDataNodeType.BumpTestPoint:
                    // Same three steps as the LSPoint query, using TBUMPTESTPOINT_MACHINE_LINKS.
                    baseQuery = @"
                        DECLARE @pntnum AS INT
                        SELECT  @pntnum = POINT_NUMBER 
                        FROM TPOINT 
                        WHERE POINT_ID=@NODE_ID

                        DELETE FROM TMEASUREMENTS
                        WHERE (POINT_ID = @NODE_ID OR @NODE_ID = '00000000-0000-0000-0000-000000000000')
                        AND POINT_ID IN
                        (
                            SELECT POINT_ID FROM TBUMPTESTPOINT_MACHINE_LINKS
                            WHERE MACHINE_ID = @MACHINE_ID
                        )
                        AND MACHINE_EVENT_ID IN
                        (
                            SELECT MACHINE_EVENT_ID FROM TMACHINE_EVENTS
                            WHERE 
                            MACHINE_ID = @MACHINE_ID
                            AND EVENT_TIME >= ISNULL(@TIME_FROM, EVENT_TIME)
                            AND EVENT_TIME <= ISNULL(@TIME_TO, EVENT_TIME)
                            AND TYPE_EVENT_ID IN ({0})
                        )

                        -- ПЕРЕНУМЕРАЦИЯ ТОЧЕК
                        UPDATE TPOINT
                        SET POINT_NUMBER = POINT_NUMBER-1
                        WHERE
	                        POINT_NUMBER > @pntnum AND
	                        POINT_ID IN
		                        (
			                        SELECT 
				                        POINT_ID
			                        FROM 
				                        TBUMPTESTPOINT_MACHINE_LINKS
			                        WHERE
				                        MACHINE_ID=@MACHINE_ID
                                )";
                    break;
            }

            // With no event type selected, an IN () list would be invalid SQL, so the method
            // returns without deleting anything.
            string inEventTypes = GetDeletedEventTypesForSQL();
            if (string.IsNullOrEmpty(inEventTypes))
            {
                return;
            }
            
            // Fills {0} in every query of the batch, including both deletes in the AllAPF case.
            // None of these texts holds any other curly brace.
            string query = string.Format(baseQuery, inEventTypes);

            SqlCommand commandDelete = null;
            try
            {
                commandDelete = new SqlCommand(query, m_SQLConnection);
                commandDelete.CommandTimeout = 0;
                // Both IDs are bound for every type, even where the query does not use one of
                // them.
                commandDelete.Parameters.AddWithValue("@NODE_ID", m_NodeID);
                commandDelete.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);

                // The same open-bound rule as in DeleteDataOverMachine: MinValue and MaxValue
                // become NULL, which makes their time test true.
                if (m_TimeFrom == DateTime.MinValue)
                {
                    commandDelete.Parameters.AddWithValue("@TIME_FROM", DBNull.Value);
                }
                else
                {
                    commandDelete.Parameters.AddWithValue("@TIME_FROM", m_TimeFrom);
                }

                if (m_TimeTo == DateTime.MaxValue)
                {
                    commandDelete.Parameters.AddWithValue("@TIME_TO", DBNull.Value);
                }
                else
                {
                    commandDelete.Parameters.AddWithValue("@TIME_TO", m_TimeTo);
                }

                commandDelete.ExecuteNonQuery();
            }
            finally
            {
                if (commandDelete != null)
                {
                    commandDelete.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes the reports of the machine's shop whose whole period, DATETIME_FROM to
        /// DATETIME_TO, lies inside the window. Several machines of one shop run the same delete
        /// again, and the repeats find nothing left to remove.
        /// </summary>
        private void DeleteDiagReportForMachine(Guid machineId)
        {
            SqlCommand commandDelete = null;
            try
            {
                commandDelete = new SqlCommand(@"
                    DELETE FROM TSHOP_REPORT
                    WHERE
                        SHOP_ID = (SELECT SHOP_ID FROM TMACHINES WHERE MACHINE_ID = @MACHINE_ID) and
                        DATETIME_FROM >= ISNULL(@TIME_FROM,DATETIME_FROM) AND
                        DATETIME_TO <= ISNULL(@TIME_TO,DATETIME_TO)", m_SQLConnection);
                commandDelete.CommandTimeout = 0;
                commandDelete.Parameters.AddWithValue("@MACHINE_ID", machineId);
                if (m_TimeFrom == DateTime.MinValue)
                {
                    // The null parameter is given an explicit DateTime type instead of one
                    // inferred from DBNull.
                    commandDelete.Parameters.Add("@TIME_FROM", System.Data.SqlDbType.DateTime);
                    commandDelete.Parameters["@TIME_FROM"].Value = DBNull.Value;
                }
                else
                {
                    commandDelete.Parameters.AddWithValue("@TIME_FROM", m_TimeFrom);
                }

                if (m_TimeTo == DateTime.MaxValue)
                {
                    commandDelete.Parameters.Add("@TIME_TO", System.Data.SqlDbType.DateTime);
                    commandDelete.Parameters["@TIME_TO"].Value = DBNull.Value;
                }
                else
                {
                    commandDelete.Parameters.AddWithValue("@TIME_TO", m_TimeTo);
                }

                commandDelete.ExecuteNonQuery();
            }
            finally
            {
                if (commandDelete != null)
                {
                    commandDelete.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds a comma-separated list of MachineEventTypes integers from the mode flags. For
        /// example, InspectionHistory plus DeviceAPF gives three values: Inspection,
        /// StopWaysChartData and StopWaysCurveData. With no flag set it returns an empty string,
        /// which callers check before using it in SQL.
        /// </summary>
        private string GetDeletedEventTypesForSQL()
        {
            // формируем перечисление типов заданных событий для удаления
            string inEventTypes = string.Empty;
            if ((m_DeleteMode & DeleteDataModes.InspectionHistory) != 0)
            {
                inEventTypes += ((int)MachineEventTypes.Inspection).ToString() + ",";
            }
            if ((m_DeleteMode & DeleteDataModes.LongSignals) != 0)
            {
                inEventTypes += ((int)MachineEventTypes.LongSignalsData).ToString() + ",";
            }
            // DeviceAPF adds two event types. BumpTest and OrtPoints each add one.
            if ((m_DeleteMode & DeleteDataModes.DeviceAPF) != 0)
            {
                inEventTypes += ((int)MachineEventTypes.StopWaysChartData).ToString() + ",";
                inEventTypes += ((int)MachineEventTypes.StopWaysCurveData).ToString() + ",";
            }
            if ((m_DeleteMode & DeleteDataModes.BumpTest) != 0)
            {
                inEventTypes += ((int)MachineEventTypes.FastTrend).ToString() + ",";
            }
            if ((m_DeleteMode & DeleteDataModes.OrtPoints) != 0)
            {
                inEventTypes += ((int)MachineEventTypes.OpShortTermData).ToString() + ",";
            }
            // вырезаем последнюю запятую
            if (!string.IsNullOrEmpty(inEventTypes))
            {
                // Every appended value ends with a comma, so removing the last character leaves a
                // valid list.
                inEventTypes = inEventTypes.Remove(inEventTypes.Length - 1);
            }

            return inEventTypes;
        }

        /// <summary>
        /// Builds a localized summary of the node path, the deleted data kinds and the time range.
        /// It writes the summary to the operation log as a success and also stores it in m_Result
        /// from a separate result template.
        /// </summary>
        private void WriteFinalMessageToLog(string nodeFullPath, DateTime timeFrom, DateTime timeTo, 
            DeleteDataModes deleteMode)
        {
            string logTimeRange = ResourceLoaderStr.GetString("DeleteNodeDataOperationAllTimeRange");
            // The custom range text is used only when both bounds are set. If one bound is open,
            // the all-time text is used.
            if (timeFrom != DateTime.MinValue && timeTo != DateTime.MaxValue)
            {
                logTimeRange = string.Format(ResourceLoaderStr.GetString("DeleteNodeDataOperationCustomTimeRange"), 
                    timeFrom, timeTo);
            }

            string logDeletedTypes = string.Empty;
            if ((deleteMode & DeleteDataModes.InspectionHistory) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteInspectionsData") + ", ";
            }

            if ((deleteMode & DeleteDataModes.OrtPoints) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteOrtPointsData") + ", ";
            }

            if ((deleteMode & DeleteDataModes.LongSignals) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteLongSignalsData") + ", ";
            }

            if ((deleteMode & DeleteDataModes.FastTrends) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteFastTrendsData") + ", ";
            }

            if ((deleteMode & DeleteDataModes.StopWays) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteStopWaysData") + ", ";
            }

            if ((deleteMode & DeleteDataModes.DiagReports) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteDiagReportsData") + ", ";
            }
            if ((deleteMode & DeleteDataModes.DeviceAPF) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteDeviceAPF") + ", ";
            }
            if ((deleteMode & DeleteDataModes.BumpTest) != 0)
            {
                logDeletedTypes += ResourceLoaderStr.GetString("DeleteNodeDataOperationDeleteBumpTest") + ", ";
            }
            // вырезаем последнее ", "
            if (logDeletedTypes.EndsWith(", "))
            {
                // Every entry ends with ", ", so this strips only the final separator. When no
                // flag is set the string stays empty.
                logDeletedTypes = logDeletedTypes.Remove(logDeletedTypes.Length - ", ".Length, ", ".Length);
            }

            var logMessage = string.Format(ResourceLoaderStr.GetString("DeleteNodeDataOperationLogMessageTemplate"), 
                nodeFullPath, logDeletedTypes, logTimeRange);

            // Uses the same three values as the log message, formatted with a separate result
            // template.
            m_Result = string.Format(ResourceLoaderStr.GetString("DeleteNodeDataOperationResultMessageTemplate"),
                nodeFullPath, logDeletedTypes, logTimeRange);
            // The log entry is written only after m_Result is set, so a failure while logging
            // still leaves the result text in place.
            WriteLogMessage(logMessage, "", "", m_OperationName, MessageType.Success);
        }
        #endregion
    }
}
