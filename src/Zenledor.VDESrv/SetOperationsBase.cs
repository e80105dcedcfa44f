/*
 * Groups multi-statement writes and reads on the settings database: inserting and updating
 * monitoring formulas and parameter regions, listing machine models that use an element,
 * renumbering a machine model's points, deleting a division subtree, and inserting a
 * source/destination parameter link. Every method works only through the connection and
 * transaction the caller passes in, so the statements of one call commit or roll back together
 * with the caller's other work. Add and update methods first write the shared TPARAMETER_SETTINGS
 * row and then the dependent formula or region row keyed by the same PARAMETER_SETTING_ID. Each
 * method creates its own SqlCommand objects and disposes them in a finally block, so nothing is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// This class contains set operations (add, update) that consists of multiple queries. 
    /// Each method here must be called where there already exist a surounding transaction.
    /// </summary>
    internal static class SetOperationsBase
    {
		#region Public methods [Parameters operations]

        /// <summary>
        /// Add monitoring formula.
        /// </summary>
        /// <param name="formulaDO">Forula domain object.</param>
        /// <param name="trsConnection">Transacted sql connection.</param>
        public static void AddMonitoringFormula(MonitoringFormulaDO formulaDO, SQLTransactConnection trsConnection)
        {
            // The new key is written back into the caller's domain object before any SQL runs, so
            // the caller can read the generated id afterwards. If an insert fails, the object
            // still holds this id even though the transaction may be rolled back.
            formulaDO.Properties.Identifier = Guid.NewGuid();

            // Both commands start as null so the finally block can tell which ones were actually
            // created when an earlier step throws.
            SqlCommand  sqlCmdParam = null, 
                        sqlCmdFormula = null;

            try
            {
                // Set parameters

                sqlCmdParam = trsConnection.CreateCommand(
                @"
                    INSERT INTO TPARAMETER_SETTINGS
                    (
                        PARAMETER_SETTING_ID, NAME, COMMENT, VALUE_TYPE_ID, UNIT_TYPE_ID,
                        ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID, IS_CALCULATED
                    )
                    VALUES
                    (
                        @ParameterId, @Name, @Comment, @ValueTypeId, @UnitTypeId,
                        @OrderId, @DataTypeId, @DataSizeId, @SignalTypeId, @IsCalculated
                    )");

                // A CommandTimeout of zero makes ADO.NET wait without limit, so a long-blocked
                // insert never times out on the client side.
                sqlCmdParam.CommandTimeout = 0;
                sqlCmdParam.Parameters.AddWithValue("@ParameterId",     formulaDO.Properties.Identifier);
                sqlCmdParam.Parameters.AddWithValue("@Name",            formulaDO.Properties.Name);
                sqlCmdParam.Parameters.AddWithValue("@Comment",         formulaDO.Properties.Comments);
                sqlCmdParam.Parameters.AddWithValue("@IsCalculated",    formulaDO.Properties.IsCalculated);
                // The value type is always RealNumber for formulas and is not read from the domain
                // object; UpdateMonitoringFormula never changes it.
                sqlCmdParam.Parameters.AddWithValue("@ValueTypeId",     (int)ValueTypes.RealNumber);
                sqlCmdParam.Parameters.AddWithValue("@UnitTypeId",      formulaDO.Properties.UnitType);
                sqlCmdParam.Parameters.AddWithValue("@OrderId",         formulaDO.Properties.OrderNumer);
                sqlCmdParam.Parameters.AddWithValue("@DataTypeId",      formulaDO.Properties.DataType);
                sqlCmdParam.Parameters.AddWithValue("@DataSizeId",      formulaDO.Properties.DataSize);
                // A formula parameter is always stored as not being a signal, whatever the domain
                // object says.
                sqlCmdParam.Parameters.AddWithValue("@SignalTypeId",    SignalTypes.NotSignal);
                // The parameter row is inserted first because the formula row below refers to it
                // through PARAMETER_SETTING_ID.
                sqlCmdParam.ExecuteNonQuery();

                sqlCmdFormula = trsConnection.CreateCommand(
                @"
                    INSERT INTO TFORMULA_SETTINGS(FORMULA_SETTING_ID, PARAMETER_SETTING_ID, FORMULA)
                    VALUES(@FORMULA_SETTING_ID, @PARAMETER_SETTING_ID, @FORMULA)");

                sqlCmdFormula.CommandTimeout = 0;
                // The formula row gets its own fresh key, which is not stored on the domain
                // object; later lookups reach the formula through the parameter id instead.
                Guid formulaId = Guid.NewGuid();
                sqlCmdFormula.Parameters.AddWithValue("@FORMULA_SETTING_ID",    formulaId);
                // The same identifier assigned above ties the formula row to the parameter row
                // just inserted.
                sqlCmdFormula.Parameters.AddWithValue("@PARAMETER_SETTING_ID",  formulaDO.Properties.Identifier);
                sqlCmdFormula.Parameters.AddWithValue("@FORMULA",               formulaDO.Properties.Formula);
                sqlCmdFormula.ExecuteNonQuery();
            }
            finally
            {
                // Commands are disposed in creation order; a command that was never created
                // because an earlier step threw stays null and is skipped.
                if(sqlCmdParam != null)
                    sqlCmdParam.Dispose();
                if(sqlCmdFormula != null)
                    sqlCmdFormula.Dispose();
            }            
        }

        /// <summary>
        /// Update monitoring formula.
        /// </summary>
        /// <param name="formulaDO">Formula domain object.</param>
        /// <param name="trsConnection">Transacted sql connection.</param>
        public static void UpdateMonitoringFormula(MonitoringFormulaDO formulaDO, SQLTransactConnection trsConnection)
        {
            // Expects formulaDO.Properties.Identifier to be the PARAMETER_SETTING_ID of an
            // existing formula, as set by AddMonitoringFormula; both updates match rows by that id
            // alone.
            SqlCommand  sqlCmdParam  = null, 
                        sqlCmdForm = null;

            try
            {
                // VALUE_TYPE_ID is left out of the SET list, so the value type chosen at insert
                // time stays unchanged.
                sqlCmdParam = trsConnection.CreateCommand(
                @"UPDATE TPARAMETER_SETTINGS SET NAME = @Name, COMMENT = @Comment,
                    UNIT_TYPE_ID = @UnitTypeId, ORDER_ID = @OrderId, DATA_TYPE_ID = @DataTypeId, DATA_SIZE_ID = @DataSizeId,
                    SIGNAL_TYPE_ID = @SignalTypeId, IS_CALCULATED = @IsCalculated
                    WHERE PARAMETER_SETTING_ID = @ParameterId");

                sqlCmdParam.CommandTimeout = 0;
                sqlCmdParam.Parameters.AddWithValue("@ParameterId",     formulaDO.Properties.Identifier);
                sqlCmdParam.Parameters.AddWithValue("@Name",            formulaDO.Properties.Name);
                sqlCmdParam.Parameters.AddWithValue("@Comment",         formulaDO.Properties.Comments);
                sqlCmdParam.Parameters.AddWithValue("@IsCalculated",    formulaDO.Properties.IsCalculated);
                sqlCmdParam.Parameters.AddWithValue("@UnitTypeId",      formulaDO.Properties.UnitType);
                sqlCmdParam.Parameters.AddWithValue("@OrderId",         formulaDO.Properties.OrderNumer);
                sqlCmdParam.Parameters.AddWithValue("@DataTypeId",      formulaDO.Properties.DataType);
                sqlCmdParam.Parameters.AddWithValue("@DataSizeId",      formulaDO.Properties.DataSize);
                // The signal type is forced back to NotSignal on every update, matching what
                // AddMonitoringFormula writes.
                sqlCmdParam.Parameters.AddWithValue("@SignalTypeId",    SignalTypes.NotSignal);
                // The affected-row count is ignored, so an identifier with no matching row updates
                // nothing and raises no error.
                sqlCmdParam.ExecuteNonQuery();

                // Every TFORMULA_SETTINGS row linked to this parameter id receives the new formula
                // text, not only one row.
                sqlCmdForm = trsConnection.CreateCommand(
                @"UPDATE TFORMULA_SETTINGS SET FORMULA = @Formula
                    WHERE PARAMETER_SETTING_ID = @ParamSettingId");

                sqlCmdForm.CommandTimeout = 0;
                sqlCmdForm.Parameters.AddWithValue("@ParamSettingId",   formulaDO.Properties.Identifier);
                sqlCmdForm.Parameters.AddWithValue("@Formula",          formulaDO.Properties.Formula);
                sqlCmdForm.ExecuteNonQuery();
            }
            finally
            {
                if(sqlCmdParam != null)
                    sqlCmdParam.Dispose();
                if(sqlCmdForm != null) 
                    sqlCmdForm.Dispose();
            }
        }

        /// <summary>
        /// Add region.
        /// </summary>
        /// <param name="regionDO">Region domain object.</param>
        /// <param name="trsConnection">Transacted connection.</param>
        public static void AddRegion(ParamRegionDO regionDO, SQLTransactConnection trsConnection)
        {
            // As with formulas, the generated key is written back into the domain object and then
            // used for both the parameter row and the region row.
            regionDO.Properties.Identifier = Guid.NewGuid();
            SqlCommand  sqlCmdParam = null,  
                        sqlCmdRegion = null;

            try
            {
                // Set parameters

                sqlCmdParam = trsConnection.CreateCommand(
                @"INSERT INTO TPARAMETER_SETTINGS(
                                                PARAMETER_SETTING_ID, NAME, COMMENT, VALUE_TYPE_ID, UNIT_TYPE_ID,
                                                ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID,IS_CALCULATED)
                                            VALUES(
                                                @ParameterId, @Name, @Comment, @ValueTypeId, @UnitTypeId, 
                                                @OrderId, @DataTypeId, @DataSizeId, @SignalTypeId,@IsCalculated)");

                sqlCmdParam.CommandTimeout = 0;
                sqlCmdParam.Parameters.AddWithValue("@ParameterId",     regionDO.Properties.Identifier);
                // Every region parameter is stored with the fixed name "Region"; any name on the
                // domain object is ignored.
                sqlCmdParam.Parameters.AddWithValue("@Name",            "Region");
                sqlCmdParam.Parameters.AddWithValue("@Comment",         regionDO.Properties.Comments);
                sqlCmdParam.Parameters.AddWithValue("@IsCalculated",    regionDO.Properties.IsCalculated);
                // The value type is fixed to RegionNumber, which separates region parameters from
                // formula parameters (RealNumber) in the same table.
                sqlCmdParam.Parameters.AddWithValue("@ValueTypeId",     (int)ValueTypes.RegionNumber);
                sqlCmdParam.Parameters.AddWithValue("@UnitTypeId",      regionDO.Properties.UnitType);
                sqlCmdParam.Parameters.AddWithValue("@OrderId",         regionDO.Properties.OrderNumer);
                sqlCmdParam.Parameters.AddWithValue("@DataTypeId",      regionDO.Properties.DataType);
                sqlCmdParam.Parameters.AddWithValue("@DataSizeId",      regionDO.Properties.DataSize);
                sqlCmdParam.Parameters.AddWithValue("@SignalTypeId",    SignalTypes.NotSignal);
                // The parameter row must exist before the region row that refers to it through
                // PARAMETER_SETTING_ID.
                sqlCmdParam.ExecuteNonQuery();

                // Set region
                sqlCmdRegion = trsConnection.CreateCommand(
                @"INSERT INTO TREGION_SETTINGS
                                                    (REGION_SETTING_ID, PARAMETER_SETTING_ID, PARAM_REGION_TYPE_ID,
                                                    HIGH_ALARM_LEVEL, HIGH_WARNING_LEVEL, LOW_ALARM_LEVEL,LOW_WARNING_LEVEL, 
                                                    HAVE_HIGH_ALARM_LEVEL,HAVE_HIGH_WARNING_LEVEL,HAVE_LOW_ALARM_LEVEL,HAVE_LOW_WARNING_LEVEL,
                                                    IS_ACTIVE, TIME_INTERVAL, TIME_DELAY, HIGH_ALARM_HYSTERESIS,
                                                    LOW_ALARM_HYSTERESIS, HIGH_WARNING_HYSTERESIS, 
                                                    LOW_WARNING_HYSTERESIS, LIFE_REMAINING)
                                            VALUES(
                                                    @RegionId, @ParameterId, @ParamRegionTypeId, 
                                                    @HighAlarmLevel, @HighWarningLevel, @LowAlarmLevel,@LowWarningLevel,
                                                    @HaveHighAlarmLevel,@HaveHighWarningLevel,@HaveLowAlarmLevel,@HaveLowWarningLevel,
                                                    @IsActive,@TimeInterval, @TimeDelay, @HighAlarmHysteresis, 
                                                    @LowAlarmHysteresis, @HighWarningHysteresis, 
                                                    @LowWarningHysteresis, @LifeRemaining)");

                sqlCmdRegion.CommandTimeout = 0;
                // The region row gets its own fresh key, which is not stored on the domain object;
                // UpdateRegion finds the row through the parameter id instead.
                Guid regionId = Guid.NewGuid();
                sqlCmdRegion.Parameters.AddWithValue("@RegionId",               regionId);
                sqlCmdRegion.Parameters.AddWithValue("@ParameterId",            regionDO.Properties.Identifier);
                // The region type saved here also decides below which concrete properties class
                // the time interval is read from.
                sqlCmdRegion.Parameters.AddWithValue("@ParamRegionTypeId",      regionDO.Properties.ParamRegionType);
                sqlCmdRegion.Parameters.AddWithValue("@HaveHighAlarmLevel",     regionDO.Properties.HaveHighAlarmLevel);
                sqlCmdRegion.Parameters.AddWithValue("@HaveHighWarningLevel",   regionDO.Properties.HaveHighWarningLevel);
                sqlCmdRegion.Parameters.AddWithValue("@HaveLowAlarmLevel",      regionDO.Properties.HaveLowAlarmLevel);
                sqlCmdRegion.Parameters.AddWithValue("@HaveLowWarningLevel",    regionDO.Properties.HaveLowWarningLevel);
                sqlCmdRegion.Parameters.AddWithValue("@HighAlarmLevel",         regionDO.Properties.HighAlarmLevel);
                sqlCmdRegion.Parameters.AddWithValue("@HighWarningLevel",       regionDO.Properties.HighWarningLevel);
                sqlCmdRegion.Parameters.AddWithValue("@LowAlarmLevel",          regionDO.Properties.LowAlarmLevel);
                sqlCmdRegion.Parameters.AddWithValue("@LowWarningLevel",        regionDO.Properties.LowWarningLevel);
                // A new region is always inserted as active, passed as a short.
                sqlCmdRegion.Parameters.AddWithValue("@IsActive",               (short)1);

                // Region types other than the two handled below keep a time interval of 0.0f.
                float timeInterval = 0.0f;
                switch(regionDO.Properties.ParamRegionType)
                {
                    case ParamRegionTypes.AbsoluteRegion:
                        {
                            // Precondition: for AbsoluteRegion the properties object must be an
                            // AbsDiffParamRegionProperties; if it is not, the as cast yields null
                            // and reading TimeInterval throws NullReferenceException.
                            timeInterval = (regionDO.Properties as AbsDiffParamRegionProperties).TimeInterval;
                            break;
                        }
                    case ParamRegionTypes.RelativeRegion:
                        {
                            // Same precondition for RelativeRegion: the properties must be a
                            // RelDiffParamRegionProperties, or this line throws
                            // NullReferenceException.
                            timeInterval = (regionDO.Properties as RelDiffParamRegionProperties).TimeInterval;
                            break;
                        }
                }
                sqlCmdRegion.Parameters.AddWithValue("@TimeInterval", timeInterval);
                // The time delay, the four hysteresis values and the remaining life are always
                // written as the constant -1.0f and are not taken from the domain object.
                sqlCmdRegion.Parameters.AddWithValue("@TimeDelay", -1.0f);
                sqlCmdRegion.Parameters.AddWithValue("@HighAlarmHysteresis", -1.0f);
                sqlCmdRegion.Parameters.AddWithValue("@LowAlarmHysteresis", -1.0f);
                sqlCmdRegion.Parameters.AddWithValue("@HighWarningHysteresis", -1.0f);
                sqlCmdRegion.Parameters.AddWithValue("@LowWarningHysteresis", -1.0f);
                sqlCmdRegion.Parameters.AddWithValue("@LifeRemaining", -1.0f);

                // Only this second insert writes the region settings; if it throws, the parameter
                // row from the first insert stays in the caller's transaction until the caller
                // rolls back.
                sqlCmdRegion.ExecuteNonQuery();
            }
            finally
            {
                if(sqlCmdParam != null)
                    sqlCmdParam.Dispose();
                if(sqlCmdRegion != null)
                    sqlCmdRegion.Dispose(); 
            }
        }

        /// <summary>
        /// Update region.
        /// </summary>
        /// <param name="regionDO">Region domain object.</param>
        /// <param name="trsConnection">Transacted connection.</param>
        public static void UpdateRegion(ParamRegionDO regionDO, SQLTransactConnection trsConnection)
        {
            // Only TREGION_SETTINGS is updated here; the parameter row written by AddRegion
            // (comment, unit, order, data type and size) is not touched.
            SqlCommand  sqlCmdReg = null;

            try
            {
                // The WHERE clause matches on PARAMETER_SETTING_ID, so every region row linked to
                // that parameter gets these values.
                sqlCmdReg = trsConnection.CreateCommand(
                @"UPDATE 
                                        TREGION_SETTINGS 
                                    SET 
                                        PARAM_REGION_TYPE_ID = @ParamRegionTypeId,      
                                        HIGH_ALARM_LEVEL = @HighAlarmLevel,             HIGH_WARNING_LEVEL = @HighWarningLevel,
                                        LOW_ALARM_LEVEL = @LowAlarmLevel,               LOW_WARNING_LEVEL = @LowWarningLevel,
                                        HAVE_HIGH_ALARM_LEVEL = @HaveHighAlarmLevel,    HAVE_HIGH_WARNING_LEVEL = @HaveHighWarningLevel,
                                        HAVE_LOW_ALARM_LEVEL =  @HaveLowAlarmLevel,     HAVE_LOW_WARNING_LEVEL = @HaveLowWarningLevel,
                                        IS_ACTIVE = @IsActive, 
                                        TIME_INTERVAL = @TimeInterval,                  TIME_DELAY = @TimeDelay,
                                        HIGH_ALARM_HYSTERESIS = @HighAlarmHysteresis,   LOW_ALARM_HYSTERESIS = @LowAlarmHysteresis, 
                                        HIGH_WARNING_HYSTERESIS = @HighWarningHysteresis,
                                        LOW_WARNING_HYSTERESIS = @LowWarningHysteresis, LIFE_REMAINING = @LifeRemaining
                                    WHERE 
                                        PARAMETER_SETTING_ID = @ParameterId");

                sqlCmdReg.CommandTimeout = 0;
                // Expects the identifier that AddRegion placed on the domain object.
                sqlCmdReg.Parameters.AddWithValue("@ParameterId",           regionDO.Properties.Identifier);
                sqlCmdReg.Parameters.AddWithValue("@ParamRegionTypeId",     regionDO.Properties.ParamRegionType);
                sqlCmdReg.Parameters.AddWithValue("@HaveHighAlarmLevel",    regionDO.Properties.HaveHighAlarmLevel);
                sqlCmdReg.Parameters.AddWithValue("@HaveHighWarningLevel",  regionDO.Properties.HaveHighWarningLevel);
                sqlCmdReg.Parameters.AddWithValue("@HaveLowAlarmLevel",     regionDO.Properties.HaveLowAlarmLevel);
                sqlCmdReg.Parameters.AddWithValue("@HaveLowWarningLevel",   regionDO.Properties.HaveLowWarningLevel);
                sqlCmdReg.Parameters.AddWithValue("@HighAlarmLevel",        regionDO.Properties.HighAlarmLevel);
                sqlCmdReg.Parameters.AddWithValue("@HighWarningLevel",      regionDO.Properties.HighWarningLevel);
                sqlCmdReg.Parameters.AddWithValue("@LowAlarmLevel",         regionDO.Properties.LowAlarmLevel);
                sqlCmdReg.Parameters.AddWithValue("@LowWarningLevel",       regionDO.Properties.LowWarningLevel);
                // The update writes -1 as an int into IS_ACTIVE, while AddRegion inserts 1 as a
                // short.
                sqlCmdReg.Parameters.AddWithValue("@IsActive",              -1);

                // Same selection as in AddRegion: region types other than the two below write 0,
                // and each listed type requires the matching properties subclass or the as cast
                // returns null and the read throws.
                int timeInterval = 0;
                switch(regionDO.Properties.ParamRegionType)
                {
                    case ParamRegionTypes.AbsoluteRegion:
                        {
                            timeInterval = (regionDO.Properties as AbsDiffParamRegionProperties).TimeInterval;
                            break;
                        }
                    case ParamRegionTypes.RelativeRegion:
                        {
                            timeInterval = (regionDO.Properties as RelDiffParamRegionProperties).TimeInterval;
                            break;
                        }
                }
                sqlCmdReg.Parameters.AddWithValue("@TimeInterval", timeInterval);
                // Like the insert, the update overwrites the delay, hysteresis and remaining-life
                // columns with -1.0f every time.
                sqlCmdReg.Parameters.AddWithValue("@TimeDelay", -1.0f);
                sqlCmdReg.Parameters.AddWithValue("@HighAlarmHysteresis", -1.0f);
                sqlCmdReg.Parameters.AddWithValue("@LowAlarmHysteresis", -1.0f);
                sqlCmdReg.Parameters.AddWithValue("@HighWarningHysteresis", -1.0f);
                sqlCmdReg.Parameters.AddWithValue("@LowWarningHysteresis", -1.0f);
                sqlCmdReg.Parameters.AddWithValue("@LifeRemaining", -1.0f);
                // The affected-row count is ignored; an identifier with no region row changes
                // nothing and raises no error.
                sqlCmdReg.ExecuteNonQuery();

            }
            finally
            {
                if(sqlCmdReg != null)
                        sqlCmdReg.Dispose();
            }
        }

        #endregion

		#region Public methods [Report operations]

        /// <summary>
        /// Get machine models ids by elemment model id (in machine model).
        /// </summary>
        /// <param name="elementModelId">Element model id.</param>
        /// <param name="trsConnection">Transacted connection.</param>
        /// <returns>List of machine model ids.</returns>
        public static List<Guid> GetMachineModelsByElementModel(Guid elementModelId, SQLTransactConnection trsConnection)
        {
            // The list is returned empty, not null, when no link row matches.
            List<Guid> machineModelIds = new List<Guid>();
            SqlCommand sqlCmd = null;
                
            try
            {
                // DISTINCT returns each machine model once, even when the element model appears
                // several times in it. The NOLOCK hint lets SQL Server read uncommitted rows and
                // skip waiting on locks.
                sqlCmd = trsConnection.CreateCommand(
                @"SELECT DISTINCT MACHINE_MODEL_SETTING_ID FROM TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK)
                WHERE ELEMENT_MODEL_SETTING_ID = @ElementModelId");

                sqlCmd.CommandTimeout = 0;
                sqlCmd.Parameters.AddWithValue("@ElementModelId", elementModelId);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCmd);
                DataSet dataSet = new DataSet();
                // Fill opens the command under the caller's connection and transaction and loads
                // all matching rows into memory before the loop runs.
                dataAdapter.Fill(dataSet);
                                         
                // SqlDataAdapter.Fill names the first result set "Table" by default, which is why
                // the table is looked up by that name.
                DataTable table = dataSet.Tables["Table"];
                // The column is found by name instead of a fixed ordinal, so the read does not
                // depend on the column's position in the result.
                int columnIndex = GetOperationBase.GetColumnIndex(table, "MACHINE_MODEL_SETTING_ID");

                for(int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    // The direct Guid cast expects a non-null MACHINE_MODEL_SETTING_ID; a DBNull
                    // value would throw InvalidCastException.
                    if(row != null)
                        machineModelIds.Add((Guid) row.ItemArray[columnIndex]);
                }
            }
            finally
            {
                if(sqlCmd != null)
                    sqlCmd.Dispose();
            }

            // Row order follows whatever SQL Server returns for the DISTINCT query, since the
            // statement has no ORDER BY.
            return machineModelIds;
        }
		
		/// <summary>
        /// Get machine models ids by elemment in machine model id.
        /// </summary>
        /// <param name="elementModelId">Element model id.</param>
        /// <param name="trsConnection">Transacted connection.</param>
        /// <returns>List of machine model ids.</returns>
        public static List<Guid> GetMachineModelsByElementInMachineModel(Guid elementModelId, SQLTransactConnection trsConnection)
        {
            // Works like GetMachineModelsByElementModel and also returns an empty list when
            // nothing matches.
            List<Guid> machineModelIds = new List<Guid>();
            SqlCommand sqlCmd = null;
                
            try
            {
                // Unlike the previous method, this filters on ELEMENT_MODEL_IN_MM_SETTING_ID, the
                // id of the element's link row inside a machine model, even though the argument is
                // called elementModelId.
                sqlCmd = trsConnection.CreateCommand(
                @"SELECT DISTINCT MACHINE_MODEL_SETTING_ID FROM TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK)
                WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @ElementModelId");

                sqlCmd.CommandTimeout = 0;
                sqlCmd.Parameters.AddWithValue("@ElementModelId", elementModelId);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(sqlCmd);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                                         
                DataTable table = dataSet.Tables["Table"];
                int columnIndex = GetOperationBase.GetColumnIndex(table, "MACHINE_MODEL_SETTING_ID");

                // Each row is read the same way as above, with a direct Guid cast that expects a
                // non-null column value.
                for(int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    if(row != null)
                        machineModelIds.Add((Guid) row.ItemArray[columnIndex]);
                }
            }
            finally
            {
                if(sqlCmd != null)
                    sqlCmd.Dispose();
            }

            return machineModelIds;
        }
        
        /// <summary>
        /// Renumber point numbers for specific machine model.
        /// </summary>
        /// <param name="machineModelID">Machine model id.</param>
        /// <param name="trsConnection">Transacted connection.</param>
        public static void RenumberMachineModelPointNumbers(Guid machineModelID, SQLTransactConnection trsConnection)
        {
            // Three commands are created across the method; the finally block disposes any that
            // exist, in any order.
            SqlCommand getElementsCmd = null, updateCmd = null;
            SqlCommand getPointsCmd = null;

            try
            {
                // The element link ids are gathered first, sorted by ORDER_NUMBER, so that points
                // are numbered element by element in model order.
                List<Guid> elementModelIds = new List<Guid>();

                // Get element models of the machine model
                getElementsCmd = trsConnection.CreateCommand(
                @"SELECT ELEMENT_MODEL_IN_MM_SETTING_ID FROM TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK)
                                                WHERE MACHINE_MODEL_SETTING_ID = @MachineId ORDER BY ORDER_NUMBER ASC");
                getElementsCmd.CommandTimeout = 0;
                getElementsCmd.Parameters.AddWithValue("@MachineId", machineModelID);

                SqlDataAdapter elementDataAdapter = new SqlDataAdapter(getElementsCmd);
                DataSet elementDataSet = new DataSet();
                // All element rows are loaded before any point is read, so the later queries never
                // overlap an open reader on the same connection.
                elementDataAdapter.Fill(elementDataSet);

                DataTable elementsTable = elementDataSet.Tables["Table"];
                int elementIdColumnIndex = GetOperationBase.GetColumnIndex(elementsTable, "ELEMENT_MODEL_IN_MM_SETTING_ID");

                for (int i = 0; i < elementsTable.Rows.Count; i++)
                {
                    DataRow row = elementsTable.Rows[i];
                    if (row != null)
                        elementModelIds.Add((Guid)row.ItemArray[elementIdColumnIndex]);
                }

                // Maps each element link id to its points and their new numbers; all numbers are
                // worked out before any row is updated.
                Dictionary<Guid, List<PointInfo>> elementModelIdPointNumberMap = new Dictionary<Guid, List<PointInfo>>();

                // The counter starts at 1 and is never reset between elements, so numbering runs
                // on across the whole machine model. Example: if the first element has points P1
                // and P2 and the second has P3, P4 and P5, they become 1, 2, 3, 4 and 5.
                int pointNumber = 1;

                // Get points for these element models
                getPointsCmd = trsConnection.CreateCommand(
                @"SELECT pt.POINT_ID, ps.ORDER_ID
                    FROM TPOINT_ELEMENT_MM_LINKS(NOLOCK) l, TPOINT(NOLOCK) pt, TPOINT_SETTINGS(NOLOCK) ps
                    WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @ElementModelId AND l.POINT_ID = pt.POINT_ID AND pt.POINT_SETTING_ID = ps.POINT_SETTING_ID
                    ORDER BY ps.ORDER_ID ASC");
                // One command object is reused for every element; only its parameter changes on
                // each pass.
                getPointsCmd.CommandTimeout = 0;


                foreach (Guid elementModelId in elementModelIds)
                {
                    List<PointInfo> pointInfos = new List<PointInfo>();

                    // Parameters are cleared on each pass because the reused command would
                    // otherwise still hold the previous @ElementModelId, and adding it again would
                    // fail.
                    getPointsCmd.Parameters.Clear();
                    getPointsCmd.Parameters.AddWithValue("@ElementModelId", elementModelId);

                    SqlDataAdapter pointDataAdapter = new SqlDataAdapter(getPointsCmd);
                    DataSet pointDataSet = new DataSet();
                    pointDataAdapter.Fill(pointDataSet);

                    DataTable pointsTable = pointDataSet.Tables["Table"];
                    // Within one element, points come back sorted by their settings' ORDER_ID,
                    // which sets their order in the numbering.
                    int pointIdColumnIndex = GetOperationBase.GetColumnIndex(pointsTable, "POINT_ID");

                    for (int i = 0; i < pointsTable.Rows.Count; i++)
                    {
                        DataRow row = pointsTable.Rows[i];
                        if (row != null)
                        {
                            Guid pointId = (Guid)row.ItemArray[pointIdColumnIndex];
                            // pointNumber++ hands out the current value and then increments it, so
                            // the next point, even in the next element, receives the following
                            // number.
                            pointInfos.Add(new PointInfo(pointId, pointNumber++));
                        }
                    }

                    // Dictionary.Add throws ArgumentException if the same element link id was read
                    // twice, because the element query has no DISTINCT.
                    elementModelIdPointNumberMap.Add(elementModelId, pointInfos);
                }


                // Update point numbers now
                updateCmd = trsConnection.CreateCommand(
                @"UPDATE TPOINT SET POINT_NUMBER = @PointNum WHERE POINT_ID = @PointId");
                // No point number changes until every element's points have been read.
                updateCmd.CommandTimeout = 0;

                // The order in which the dictionary is enumerated does not matter here, because
                // every point already carries its final number.
                foreach (KeyValuePair<Guid, List<PointInfo>> pair in elementModelIdPointNumberMap)
                {
                    foreach (PointInfo pointInfo in pair.Value)
                    {
                        // The update command is reused for each point, so its parameters are
                        // cleared before the new pair is added.
                        updateCmd.Parameters.Clear();
                        updateCmd.Parameters.AddWithValue("@PointId", pointInfo.PointID);
                        updateCmd.Parameters.AddWithValue("@PointNum", pointInfo.PointNumber);
                        // One UPDATE runs for each point, so a model with n points makes n round
                        // trips inside the caller's transaction.
                        updateCmd.ExecuteNonQuery();
                    }
                }

            }
            finally
            {
                if (getElementsCmd != null)
                    getElementsCmd.Dispose();
                if (updateCmd != null)
                    updateCmd.Dispose();
                if (getPointsCmd != null)
                    getPointsCmd.Dispose();
            }
        }

        #endregion

		#region Public methods [Divisions/shops operations]

        /// <summary>
        /// Delete all subdivisions for specific Id.
        /// </summary>
        /// <param name="divisionId">Root division id.</param>
        /// <param name="connection">Sql connection.</param>
        /// <param name="transaction">Sql transaction.</param>
        public static void DeleteSubDivisions(Guid divisionId, SqlConnection connection, SqlTransaction transaction)
        {
            // Unlike the other methods, this one takes a raw SqlConnection and SqlTransaction;
            // each command is created with both so it runs inside that transaction.
            List<Guid> divisionids = new List<Guid>();
            SqlCommand getRecordCmd = null;
            SqlCommand sqlCmd = null;

            try
            {
                // Get keys from TDIVISIONS table
                getRecordCmd = new SqlCommand(
                @"SELECT DIVISION_ID FROM TDIVISIONS WHERE SUBDIVISION_ID = @DivisionId",
                connection, transaction);
                getRecordCmd.CommandTimeout = 0;
                getRecordCmd.Parameters.AddWithValue("DivisionId", divisionId);


                DataSet dataSet = new DataSet();
                SqlDataAdapter dataAdapter = new SqlDataAdapter(getRecordCmd);
                // All child ids are loaded into memory before any delete, so the deletes below do
                // not disturb the rows already read.
                dataAdapter.Fill(dataSet);

                DataTable divisionTable = dataSet.Tables["Table"];
                int columnId = GetOperationBase.GetColumnIndex(divisionTable, "DIVISION_ID");

                for(int i = 0; i < divisionTable.Rows.Count; i++ )
                {
                    DataRow row = divisionTable.Rows[i];
                    if(row != null)
                        divisionids.Add((Guid)row.ItemArray[columnId]);
                }


                // This command deletes a child's shops before the recursion and is reused for each
                // child, with its parameter cleared on each pass.
                sqlCmd = new SqlCommand(
                @"DELETE FROM TSHOPS WHERE DIVISION_ID = @Id", connection, transaction);
                sqlCmd.CommandTimeout = 0;


                // Children go in the order the query returns them; the statement has no ORDER BY.
                foreach(Guid id in divisionids)
                {
                    sqlCmd.Parameters.Clear();
                    sqlCmd.Parameters.AddWithValue("@Id", id);
                    sqlCmd.ExecuteNonQuery();

                    // Depth-first recursion removes the child's own subtree before the child is
                    // deleted. Precondition: the SUBDIVISION_ID links must contain no cycle, since
                    // each level still finds the rows of the levels above it and the recursion
                    // would never end.
                    DeleteSubDivisions(id, connection, transaction);

                    // Delete division with specified id
                    DeleteDivision(id, connection, transaction);
                }
            }
            finally
            {
                // Each recursion level owns and disposes only its own two commands.
                if(getRecordCmd != null)
                    getRecordCmd.Dispose();
                if(sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }

        /// <summary>
        /// Delete division for specified id.
        /// </summary>
        /// <param name="divisionId">Division id.</param>
        /// <param name="connection">Sql connection.</param>
        /// <param name="transaction">Sql transaction.</param>
        public static void DeleteDivision(Guid divisionId, SqlConnection connection, SqlTransaction transaction)
        {
            // Deletes one division and its shops; its subdivisions are left alone unless
            // DeleteSubDivisions is used.
            SqlCommand cmdShops = null, cmdDivision = null;

            try
            {
                // Delete from TSHOPS
                cmdShops = new SqlCommand(
                @"DELETE FROM dbo.TSHOPS WHERE DIVISION_ID = @Id", connection, transaction);
                cmdShops.CommandTimeout = 0;
                cmdShops.Parameters.AddWithValue("@Id", divisionId);
                // Shops are deleted before the division row, so no TSHOPS row is left with the
                // removed DIVISION_ID.
                cmdShops.ExecuteNonQuery();


                // Delete from divisions
                cmdDivision = new SqlCommand(
                @"DELETE FROM dbo.TDIVISIONS WHERE DIVISION_ID = @Id", connection, transaction);
                cmdDivision.CommandTimeout = 0;
                cmdDivision.Parameters.AddWithValue("@Id", divisionId);
                // A division id with no matching row deletes nothing and raises no error, because
                // the affected-row count is not checked.
                cmdDivision.ExecuteNonQuery();
            }
            finally
            {
                if(cmdShops != null)
                    cmdShops.Dispose();
                if(cmdDivision != null)
                    cmdDivision.Dispose();
            }
        }

        #endregion

        #region Public methods [Link operations]


        /// <summary>
        /// Link source parameters to destination parameters.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="modelIDColumName">Model propertyID column name.</param>
        /// <param name="sourceID">Source ID.</param>
        /// <param name="destinationID">Destination ID.</param>
        /// <param name="modelID">Model ID.</param>
        /// <param name="trsConnection">Transacted sql connection.</param>
        public static void LinkDstSrc(string tableName, string modelIDColumName, Guid sourceID, 
            Guid destinationID, Guid modelID, SQLTransactConnection trsConnection)
        {
            // Writes one link row per call; calling it twice with the same ids inserts two rows
            // unless the table itself forbids that.
            SqlCommand sqlCmd = null;

            try
            {
                // The table and column names are placed into the SQL text directly, because
                // identifiers cannot be passed as SQL parameters; callers must pass real table and
                // column names, since these strings become part of the statement. Only the three
                // id values are sent as parameters.
                string queryLinkDC = @"INSERT INTO " + tableName + @"(" + modelIDColumName + @", SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID) 
                    VALUES(@MODEL_SETTING_ID, @SRC_PARAMETER_ID, @DST_PARAMETER_ID)";
        
                 // No CommandTimeout is set here, so this command keeps whatever timeout
                 // CreateCommand gives it, unlike the other commands in this class.
                 sqlCmd = trsConnection.CreateCommand(queryLinkDC);
                sqlCmd.Parameters.AddWithValue("@MODEL_SETTING_ID", modelID);
                sqlCmd.Parameters.AddWithValue("@SRC_PARAMETER_ID", sourceID);
                sqlCmd.Parameters.AddWithValue("@DST_PARAMETER_ID", destinationID);

                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                if(sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Immutable pair of a point id and its new point number, built during the reading phase of
        /// RenumberMachineModelPointNumbers and read during its update phase.
        /// </summary>
        private sealed class PointInfo
        {
            private readonly Guid m_PointId;
            /// <summary>
            /// The -1 initializer is always replaced by the constructor, which is the only way to
            /// create an instance.
            /// </summary>
            private readonly int m_PointNumber = -1;

            public PointInfo(Guid pointId, int pointNumber)
            {
                m_PointId = pointId;
                m_PointNumber = pointNumber;
            }

            public Guid PointID
            {
                get { return m_PointId; }
            }

            public int PointNumber
            {
                get { return m_PointNumber; }
            }
        }
    }
}
