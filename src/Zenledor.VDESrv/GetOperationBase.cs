/*
 * Static helpers shared by read operations: per-client temporary GUID tables, loading parameter
 * region rows into ParamRegionDO objects, and a SQL filter fragment on the REGIME column. Temp
 * table names are built from the table name, an identifier and the client id, so create and drop
 * calls with the same arguments address the same table, and create drops it first. ReadRegions
 * runs a caller-supplied query with @ID bound, fills the shared parameter fields through the
 * nested TParameterSettingsReader, then sets alarm and warning levels per row. Column lookups here
 * return -1 for an absent column instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    static class GetOperationBase
    {
        public const string EMPTY_STR = "";

        public static void LoadCache(SQLTransactConnection connection)
        {
        }

        /// <summary>
        /// Builds a one-column table of uniqueidentifier values with a primary key, so inserting
        /// the same GUID twice fails.
        /// </summary>
        public static void CreateTemporaryGuidTable(OperationHandler currentHandler, SqlConnection connection, string tempIdentifier, string tableName)
        {
            using (SqlCommand commandCreateTempTable = connection.CreateCommand())
            {
                // Dropping first lets repeated calls on one connection succeed instead of failing
                // because the table already exists.
                DropTemporaryGuidTable(currentHandler, connection, tempIdentifier, tableName);

                string tempTableName = GenerateTempTableName(currentHandler, tempIdentifier, tableName);

                // The leading '#' makes this a local temporary table, visible only to this
                // connection's session and removed when that session ends.
                commandCreateTempTable.CommandText = @"
                    CREATE TABLE " + tempTableName + @" 
                    (
                        tmpIdentifier uniqueidentifier
                        CONSTRAINT PK" + tempTableName + @" 
                        PRIMARY KEY (tmpIdentifier)
                    )";

                commandCreateTempTable.ExecuteNonQuery();
            }
        }

        public static void DropTemporaryGuidTable(OperationHandler currentHandler, SqlConnection connection, string tempIdentifier, string tableName)
        {
            using (SqlCommand commandDropTempTable = new SqlCommand("", connection))
            {
                string tempTableName = GenerateTempTableName(currentHandler, tempIdentifier, tableName);

                // OBJECT_ID looks the name up in tempdb, where local temp tables live. The IF
                // makes the drop a no-op when the table does not exist.
                string queryText = "IF OBJECT_ID('tempdb.." + tempTableName + "') IS NOT NULL DROP TABLE " + tempTableName;

                commandDropTempTable.CommandText = queryText;
                // A timeout of 0 removes the command time limit.
                commandDropTempTable.CommandTimeout = 0;
                commandDropTempTable.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// For example, tableName "Params", tempIdentifier "A" and client id 7 give "#ParamsA7".
        /// Including the client id keeps names distinct per client.
        /// </summary>
        public static string GenerateTempTableName(OperationHandler currentHandler, string tempIdentifier, string tableName)
        {
            return "#" + tableName + tempIdentifier + currentHandler.CurrentClientHandler.ClientId;
        }

        /// <summary>
        /// Types A and D replace Properties with a new difference-properties object carrying
        /// timeInterval. R and any other value leave the existing Properties untouched, so for R
        /// timeInterval is ignored.
        /// </summary>
        public static void ModifyRegionProperties(ParamRegionDO paramRegionDO, ParamRegionTypes regionType, int timeInterval)
        {
            switch (regionType)
            {
                case ParamRegionTypes.R:
                    break;
                case ParamRegionTypes.A:
                    paramRegionDO.Properties = new AbsDiffParamRegionProperties();
                    (paramRegionDO.Properties as AbsDiffParamRegionProperties).TimeInterval = timeInterval;
                    break;
                case ParamRegionTypes.D:
                    paramRegionDO.Properties = new RelDiffParamRegionProperties();
                    (paramRegionDO.Properties as RelDiffParamRegionProperties).TimeInterval = timeInterval;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns one pair per row, keyed by the row's tmpIdentifier. Rows whose region type is
        /// not R, A or D are skipped, and an empty table yields an empty list.
        /// </summary>
        public static List<KeyValuePair<Guid, ParamRegionDO>> ReadRegions(string queryText, SqlConnection connection, Guid parameterId)
        {
            DataTable tmpDataTable = ReadRegionsTable(queryText, connection, parameterId);

            TParameterSettingsReader reader = new TParameterSettingsReader(tmpDataTable);

            // A missing column gives -1 here and later throws IndexOutOfRangeException when
            // ItemArray is read.
            int columnIndexIdentifier = GetColumnIndex(tmpDataTable, "tmpIdentifier");
            int columnIndexRegionTypeID = GetColumnIndex(tmpDataTable, "PARAM_REGION_TYPE_ID");
            int columnIndexTimeInterval = GetColumnIndex(tmpDataTable, "TIME_INTERVAL");
            int columnIndexHighAlarm = GetColumnIndex(tmpDataTable, "HIGH_ALARM_LEVEL");
            int columnIndexLowAlarm = GetColumnIndex(tmpDataTable, "LOW_ALARM_LEVEL");
            int columnIndexHighWarning = GetColumnIndex(tmpDataTable, "HIGH_WARNING_LEVEL");
            int columnIndexLowWarning = GetColumnIndex(tmpDataTable, "LOW_WARNING_LEVEL");
            int columnIndexHaveHighAlarm = GetColumnIndex(tmpDataTable, "HAVE_HIGH_ALARM_LEVEL");
            int columnIndexHaveHighWarning = GetColumnIndex(tmpDataTable, "HAVE_HIGH_WARNING_LEVEL");
            int columnIndexHaveLowAlarm = GetColumnIndex(tmpDataTable, "HAVE_LOW_ALARM_LEVEL");
            int columnIndexHaveLowWarning = GetColumnIndex(tmpDataTable, "HAVE_LOW_WARNING_LEVEL");

            List<KeyValuePair<Guid, ParamRegionDO>> result = new List<KeyValuePair<Guid, ParamRegionDO>>();

            for (int rowIndex = 0; rowIndex < tmpDataTable.Rows.Count; rowIndex++)
            {
                DataRow dataRow = tmpDataTable.Rows[rowIndex];

                ParamRegionDO regionDO = new ParamRegionDO();
                ParamRegionTypes paramRegionType = (ParamRegionTypes)dataRow.ItemArray[columnIndexRegionTypeID];
                int timeInterval = (int)dataRow.ItemArray[columnIndexTimeInterval];
                Guid paramRegionId = (Guid)dataRow.ItemArray[columnIndexIdentifier];

                // This must run before GetProperties. It chooses the Properties object that the
                // rest of the row is written into, and replacing it afterwards would discard those
                // values.
                ModifyRegionProperties(regionDO, paramRegionType, timeInterval);

                switch (paramRegionType)
                {
                    case ParamRegionTypes.R:
                    case ParamRegionTypes.A:
                    case ParamRegionTypes.D:

                        reader.GetProperties(rowIndex, regionDO.Properties);

                        regionDO.Properties.HighAlarmLevel = (float)dataRow.ItemArray[columnIndexHighAlarm];
                        regionDO.Properties.LowAlarmLevel = (float)dataRow.ItemArray[columnIndexLowAlarm];
                        regionDO.Properties.HighWarningLevel = (float)dataRow.ItemArray[columnIndexHighWarning];
                        regionDO.Properties.LowWarningLevel = (float)dataRow.ItemArray[columnIndexLowWarning];
                        // The flags are 16-bit integers. Any nonzero value counts as true, so 2
                        // reads as true.
                        regionDO.Properties.HaveHighAlarmLevel = (Int16)dataRow.ItemArray[columnIndexHaveHighAlarm] != 0;
                        regionDO.Properties.HaveHighWarningLevel = (Int16)dataRow.ItemArray[columnIndexHaveHighWarning] != 0;
                        regionDO.Properties.HaveLowAlarmLevel = (Int16)dataRow.ItemArray[columnIndexHaveLowAlarm] != 0;
                        regionDO.Properties.HaveLowWarningLevel = (Int16)dataRow.ItemArray[columnIndexHaveLowWarning] != 0;

                        // Runs only after every setter above.
                        regionDO.Properties.ResetChangeFlag();
                        result.Add(new KeyValuePair<Guid, ParamRegionDO>(paramRegionId, regionDO));

                        break;
                }
            }

            return result;
        }

        private static DataTable ReadRegionsTable(string queryText, SqlConnection connection, Guid parameterId)
        {
            DataTable result;
            using (SqlCommand command = new SqlCommand(queryText, connection))
            {
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@ID", parameterId);

                using (SqlDataAdapter dataAdapter = new SqlDataAdapter(command))
                using (DataSet dataSet = new DataSet())
                {
                    dataAdapter.Fill(dataSet);
                    result = dataSet.Tables[0];
                }
            }

            return result;
        }

        /// <summary>
        /// Returns -1 when the column is absent and leaves that case to the caller.
        /// </summary>
        public static int GetColumnIndex(DataTable table, string columnName)
        {
             return table.Columns.IndexOf(columnName);
        }

        /// <summary>
        /// Resolves column indexes once per table so that GetProperties can read each row by
        /// position.
        /// </summary>
        private sealed class TParameterSettingsReader
        {
            private readonly DataTable m_dataTable;

            private int columnIndexParameterSettingID;
            private int columnIndexDataSize;
            private int columnIndexDataType;
            private int columnIndexValueTypeID;
            private int columnIndexUnitTypeID;
            private int columnIndexOrderNumber;
            private int columnIndexParameterName;
            private int columnIndexComment;
            private int columnIndexIsCalculated;

            public TParameterSettingsReader(DataTable table)
            {
                m_dataTable = table;
                InitializeColumnsIndexes();
            }

            /// <summary>
            /// Fills the fields shared by every region type from the given row. ORDER_ID feeds
            /// OrderNumer, and IS_CALCULATED is nonzero for true.
            /// </summary>
            public void GetProperties(int rowIndex, ParameterProperties properties)
            {
                DataRow dataRow = m_dataTable.Rows[rowIndex];

                properties.Identifier = (Guid)dataRow.ItemArray[columnIndexParameterSettingID];
                properties.Name = (string)dataRow.ItemArray[columnIndexParameterName];
                properties.Comments = (string)dataRow.ItemArray[columnIndexComment];
                properties.DataSize = (DataSizes)dataRow.ItemArray[columnIndexDataSize];
                properties.DataType = (DataTypes)dataRow.ItemArray[columnIndexDataType];
                properties.ParameterValueType = (ValueTypes)dataRow.ItemArray[columnIndexValueTypeID];
                properties.UnitType = (UnitTypes)dataRow.ItemArray[columnIndexUnitTypeID];
                properties.OrderNumer = (int)dataRow.ItemArray[columnIndexOrderNumber];
                properties.IsCalculated = (Int16)dataRow.ItemArray[columnIndexIsCalculated] != 0;
            }

            private void InitializeColumnsIndexes()
            {
                columnIndexParameterSettingID = GetColumnIndex("PARAMETER_SETTING_ID");
                columnIndexParameterName = GetColumnIndex("NAME");
                columnIndexIsCalculated = GetColumnIndex("IS_CALCULATED");
                columnIndexComment = GetColumnIndex("COMMENT");
                columnIndexDataSize = GetColumnIndex("DATA_SIZE_ID");
                columnIndexDataType = GetColumnIndex("DATA_TYPE_ID");
                columnIndexValueTypeID = GetColumnIndex("VALUE_TYPE_ID");
                columnIndexUnitTypeID = GetColumnIndex("UNIT_TYPE_ID");
                columnIndexOrderNumber = GetColumnIndex("ORDER_ID");
            }

            private int GetColumnIndex(string columnName)
            {
                return m_dataTable.Columns.IndexOf(columnName);
            }
        }

        /// <summary>
        /// The table name is inserted into the SQL verbatim. For example, tableName "T" with
        /// SUPERVISOR gives " ISNULL(T.REGIME, 0) = 0 ", which treats a NULL REGIME as 0. Any mode
        /// not listed returns an empty string.
        /// </summary>
        public static string GetSQLFilterForRegime(string tableName, InspectionsShowMode inspectionsShowMode)
        {
            string result = string.Empty;

            switch (inspectionsShowMode)
            {
				case InspectionsShowMode.ALL:
					// The expression is compared with itself, so every row passes, including rows
					// whose REGIME is NULL.
					result = string.Format(" ISNULL({0}.REGIME, 0) = ISNULL({0}.REGIME, 0) ", tableName);
					break;
                case InspectionsShowMode.SUPERVISOR:
                    result = string.Format(" ISNULL({0}.REGIME, 0) = 0 ", tableName);
                    break;
                case InspectionsShowMode.NORMAL_USER:
                    result = string.Format(" ISNULL({0}.REGIME, 0) = 1 ", tableName);
                    break;
            }

            return result;
        }
    }
}
