/*
 * Loads each parameter of one machine model that has a formula, together with the region settings
 * of parameters linked to it, and returns them as MonitoringFormulaDO objects. DoExecute creates a
 * temporary key table with a unique name. One batch fills that table with the ids of those
 * parameters and reads their details. A second query joins the key table to the links and region
 * settings, and GetOperationBase.ReadRegions runs it. The formulas sit in a dictionary keyed by
 * parameter id so regions can be attached by key. GetResult turns the dictionary into an array
 * with change tracking reset, so DoExecute must run first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using ParameterProps = Zenledor.DomainObjects.ParameterProperties;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    #region Operations

    #region GetMachineModelMonitoringFormulas
    internal class GetMachineModelMonitoringFormulasOperation : BaseOperation
    {
        private readonly Guid m_MachineModelId = Guid.Empty;
        /// <summary>
        /// Keyed by PARAMETER_SETTING_ID; cleared at the start of each DoExecute so a rerun does
        /// not keep formulas from an earlier run.
        /// </summary>
        private readonly Dictionary<Guid, MonitoringFormulaDO> m_formulasDO = new Dictionary<Guid, MonitoringFormulaDO>();

        /// <summary>
        /// Only an alias: DoExecute points it at m_SQLConnection, so the temp table and every query
        /// here use the same connection.
        /// </summary>
        private SqlConnection m_DatBConnection;

        public GetMachineModelMonitoringFormulasOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid MachineModelId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineModelMonitoringFormulasOperation");
            m_MachineModelId = MachineModelId;
            m_OperationAction = OperationActionType.StructRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;

        }



        public override void DoExecute()
        {
            SqlCommand TmpGuidTableCommand = null;

            try
            {
                m_formulasDO.Clear();

                m_DatBConnection = m_SQLConnection;

                // A new Guid with hyphens replaced by underscores gives a name part unique to this
                // run that fits inside an unquoted table name; a form like xxxxxxxx-xxxx-...
                // becomes xxxxxxxx_xxxx_....
                string sOperationTableName = Guid.NewGuid().ToString().Replace("-", "_");

                // The table must exist before the batch below inserts into it. The same name part
                // and the "ParentOfRegions" tag go to GenerateTempTableName and
                // DropTemporaryGuidTable, so all three calls refer to one table.
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_DatBConnection, sOperationTableName, "ParentOfRegions");

                TmpGuidTableCommand = m_DatBConnection.CreateCommand();
                // One batch does both steps. The INSERT stores the distinct ids of the model's
                // parameters that have a formula row, and the SELECT, with the same joins, returns
                // their details and formulas. The INSERT yields no rows, so the SELECT is the only
                // result set Fill loads, under the default name "Table".
                TmpGuidTableCommand.CommandText = "INSERT INTO " + GetOperationBase.GenerateTempTableName(m_CurrentHandler, sOperationTableName, "ParentOfRegions") + @"
                                        SELECT  DISTINCT
                                                ps.PARAMETER_SETTING_ID as tmpIdentifier
                                            FROM TPARAMETER_MM_SETTINGS_LINKS(NOLOCK) l, TPARAMETER_SETTINGS(NOLOCK) ps, TFORMULA_SETTINGS(NOLOCK) fs
                                            WHERE l.MACHINE_MODEL_SETTING_ID = @MachineId AND
                                                l.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND
                                                ps.PARAMETER_SETTING_ID = fs.PARAMETER_SETTING_ID;

                                        SELECT
                                                fs.FORMULA,
                                                ps.PARAMETER_SETTING_ID,
                                                ps.NAME,
                                                ps.COMMENT,
                                                ps.VALUE_TYPE_ID,
                                                ps.SIGNAL_TYPE_ID,
                                                ps.DATA_SIZE_ID,
                                                ps.DATA_TYPE_ID,
                                                ps.UNIT_TYPE_ID,
                                                ps.ORDER_ID,
                                                ps.IS_CALCULATED
                                            FROM TPARAMETER_MM_SETTINGS_LINKS(NOLOCK) l, TPARAMETER_SETTINGS(NOLOCK) ps, TFORMULA_SETTINGS(NOLOCK) fs
                                            WHERE l.MACHINE_MODEL_SETTING_ID = @MachineId AND
                                                l.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND
                                                ps.PARAMETER_SETTING_ID = fs.PARAMETER_SETTING_ID";
                TmpGuidTableCommand.Parameters.AddWithValue("@MachineId", m_MachineModelId);
                SqlDataAdapter DataAdapter = new SqlDataAdapter(TmpGuidTableCommand);
                DataSet DSet = new DataSet();
                DataAdapter.Fill(DSet);

                DataTable tbl = DSet.Tables["Table"];

                // Columns are found by name once, before the loop; a missing column throws through
                // GetColIndex instead of reading a wrong position.
                int ParameterIdIndex = GetColIndex(tbl, "PARAMETER_SETTING_ID");
                int nameIndex = GetColIndex(tbl, "NAME");
                int commentsIndex = GetColIndex(tbl, "COMMENT");
                int valueTypeIndex = GetColIndex(tbl, "VALUE_TYPE_ID");
                int dataSizeIndex = GetColIndex(tbl, "DATA_SIZE_ID");
                int dataTypeIndex = GetColIndex(tbl, "DATA_TYPE_ID");
                int unitTypeIndex = GetColIndex(tbl, "UNIT_TYPE_ID");
                int orderNumberIndex = GetColIndex(tbl, "ORDER_ID");
                int isCalculatedIndex = GetColIndex(tbl, "IS_CALCULATED");
                int formulaIndex = GetColIndex(tbl, "FORMULA");


                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    DataRow row = tbl.Rows[i];
                    if (row == null)
                    {
                        return;
                    }

                    MonitoringFormulaDO formulaDO = new MonitoringFormulaDO();
                    formulaDO.Properties.Identifier = (Guid)row.ItemArray[ParameterIdIndex];
                    formulaDO.Properties.Name = (string)row.ItemArray[nameIndex];
                    formulaDO.Properties.Comments = (string)row.ItemArray[commentsIndex];
                    // The id columns are unboxed straight into the enums, so the stored values
                    // must have each enum's underlying type.
                    formulaDO.Properties.ParameterValueType = (ValueTypes)row.ItemArray[valueTypeIndex];
                    formulaDO.Properties.DataSize = (DataSizes)row.ItemArray[dataSizeIndex];
                    formulaDO.Properties.DataType = (DataTypes)row.ItemArray[dataTypeIndex];
                    formulaDO.Properties.UnitType = (UnitTypes)row.ItemArray[unitTypeIndex];
                    formulaDO.Properties.OrderNumer = (int)row.ItemArray[orderNumberIndex];
                    // IS_CALCULATED is unboxed as a short, so the column must be smallint; any
                    // non-zero value, such as 1 or 2, means calculated, and 0 means not.
                    formulaDO.Properties.IsCalculated = ((short)row.ItemArray[isCalculatedIndex] == 0 ? false : true);
                    formulaDO.Properties.Formula = (string)row.ItemArray[formulaIndex];

                    // The SELECT has no DISTINCT, so a parameter with two formula rows appears
                    // twice; assigning through the indexer keeps the later row instead of throwing
                    // as Add would.
                    m_formulasDO[formulaDO.Properties.Identifier] = formulaDO;

                }



                // The key table limits this query to the formula parameters just loaded. Through
                // this model's TPARAMS_IN_MM_LINKS, each key is joined to its destination
                // parameters and their region settings. keys.tmpIdentifier is returned so each
                // region row carries the formula it belongs to.
                string sSQLQuery = @"SELECT
                        psdst.PARAMETER_SETTING_ID, psdst.NAME, psdst.COMMENT,
                        psdst.DATA_SIZE_ID, psdst.DATA_TYPE_ID, keys.tmpIdentifier,
                        psdst.VALUE_TYPE_ID, psdst.UNIT_TYPE_ID, psdst.IS_CALCULATED,
                        psdst.ORDER_ID, rg.HIGH_ALARM_LEVEL,
                        rg.HIGH_WARNING_LEVEL, rg.LOW_ALARM_LEVEL,
                        rg.LOW_WARNING_LEVEL,
                        rg.HAVE_HIGH_ALARM_LEVEL,rg.HAVE_HIGH_WARNING_LEVEL,
                        rg.HAVE_LOW_ALARM_LEVEL,rg.HAVE_LOW_WARNING_LEVEL,
                        rg.PARAM_REGION_TYPE_ID,
                        rg.TIME_INTERVAL
                    FROM 
                    " + GetOperationBase.GenerateTempTableName(m_CurrentHandler, sOperationTableName, "ParentOfRegions") + @" keys,
                        TPARAMS_IN_MM_LINKS(NOLOCK) l,
                        TPARAMETER_SETTINGS(NOLOCK) psdst, TREGION_SETTINGS(NOLOCK) rg
                    WHERE
                        l.SRC_PARAMETER_SETTING_ID = keys.tmpIdentifier AND
                        psdst.PARAMETER_SETTING_ID = l.DST_PARAMETER_SETTING_ID AND
                        rg.PARAMETER_SETTING_ID = l.DST_PARAMETER_SETTING_ID AND
                        l.MACHINE_MODEL_SETTING_ID = @Id";



                // ReadRegions receives the model id for the @Id placeholder in this query and
                // returns regions as pairs whose key selects a formula.
                List<KeyValuePair<Guid, ParamRegionDO>> Regions = GetOperationBase.ReadRegions(sSQLQuery, m_DatBConnection, m_MachineModelId);

                foreach (KeyValuePair<Guid, ParamRegionDO> pair in Regions)
                {
                    // The dictionary indexer throws KeyNotFoundException if a pair's key has no
                    // loaded formula, which then goes to the catch below.
                    m_formulasDO[pair.Key].ParamRegion.Add(pair.Value);
                }

                // Removes the temporary key table once both reads are done.
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_DatBConnection, sOperationTableName, "ParentOfRegions");


            }
            catch (Exception exc)
            {
                // The failure is reported with the client and database names, then rethrown with a
                // bare throw, so the caller still gets the original exception and stack trace.
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (TmpGuidTableCommand != null) TmpGuidTableCommand.Dispose();
            }

        }


        /// <summary>
        /// Copies the dictionary values into a new array in enumeration order and resets each
        /// formula's change flags, so they reach the caller as unmodified. Returns true even when
        /// no formula was found, in which case the array is empty.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            MonitoringFormulaDO[] formulas = new MonitoringFormulaDO[m_formulasDO.Count];
            int index = 0;
            foreach (MonitoringFormulaDO formula in m_formulasDO.Values)
            {
                formulas[index] = formula;
                formulas[index].Properties.ResetChangeFlag();
                formulas[index].ResetChanges();
                ++index;
            }
            Result = formulas;
            return true;
        }

        /// <summary>
        /// Returns a column's position by name; a name absent from the result set raises a
        /// DataError VDSrvException instead of returning -1.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int ColIndex = tbl.Columns.IndexOf(ColName);
            if (ColIndex == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName, MessageType.DataError,
                                                          -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.Error);
            }
            return ColIndex;
        }
    }
    #endregion

    #endregion
}
