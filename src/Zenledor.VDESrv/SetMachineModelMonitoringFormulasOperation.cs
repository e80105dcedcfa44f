/*
 * Applies a client's edited set of monitoring formulas and their alarm regions to one machine
 * model inside one SQL transaction. DoOperation sorts the supplied formula objects into add,
 * update and delete lists, or treats every one as new, and counts one progress step per listed
 * object. It then reads the formulas already stored for the model and, within the transaction,
 * deletes link rows, inserts, updates and rebuilds dependency rows. When anything was deleted or
 * updated, it also rewrites the model's formula trend files before committing. Stored measurements
 * are deleted when a formula's text or unit, or a region's levels, change.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using Astd3DataFileLib;
using Zenledor.Astd3DataFiles;
using Zenledor.TagConversionUtilsLib;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using System.Text.RegularExpressions;
using System.Data;

namespace Zenledor.VDESrv
{
    internal class SetMachineModelMonitoringFormulasOperation : BaseOperation
    {
        private const string m_QueryFindDimensions =
@"
                SELECT POINT.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
                FROM TPOINT POINT
                    INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = POINT.POINT_SETTING_ID
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                WHERE
                	POINT.POINT_NUMBER = @POINT_NUMBER AND
	                ISNULL(@DIRECTION_TYPE_ID, CS.DIRECTION_TYPE_ID) = CS.DIRECTION_TYPE_ID AND
                    @SIGNAL_TYPE_ID = PS.SIGNAL_TYPE_ID";

        /// <summary>
        /// Clears every dependency row of one formula so that BuildFormulaDependence can write a
        /// fresh set.
        /// </summary>
        private const string m_QueryDeleteDependencies =
@"
            DELETE FROM TFORMULA_DEPENDENCIES WHERE FORMULA_PARAMETER_SETTING_ID = @FORMULA_PARAMETER_SETTING_ID";
        /// <summary>
        /// Region ids already updated in this run. AddUpdatedPropId consults it so that a region
        /// listed twice is updated only once. DoOperation clears it before the transaction starts.
        /// </summary>
        private readonly List<Guid> m_arrUpdatedId = new List<Guid>();
        private readonly Guid m_MachineModelId;
        /// <summary>
        /// The client's formula array. ProcessPointsDOs sorts it, and ModifyFormulaFiles reads it
        /// again to decide which stored trends to keep.
        /// </summary>
        private readonly MonitoringFormulaDO[] m_formulasDO;
        /// <summary>
        /// Objects to insert and to update. Both are filled during sorting and read by AddDOs,
        /// UpdateDOs and BuildFormulasDependencies.
        /// </summary>
        private readonly ObjectsSet m_Added = new ObjectsSet();
        private readonly ObjectsSet m_Updated = new ObjectsSet();
        /// <summary>
        /// Objects whose link rows are removed by DeleteDOs. A non-empty list also triggers the
        /// formula file rewrite.
        /// </summary>
        private readonly ObjectsGuidSet m_Deleted = new ObjectsGuidSet();

        /// <summary>
        /// Reads every formula linked to the model together with its region levels. Because the
        /// region tables are LEFT JOINed, a formula without a linked region still yields a row,
        /// with NULL region columns. A formula with several linked regions yields several rows, and
        /// the last one read wins in the dictionaries.
        /// </summary>
        private const string m_SqlMachineModelFormulas =
@"
                SELECT
                    PS.PARAMETER_SETTING_ID, PS.NAME, FS.FORMULA,
                    PS.UNIT_TYPE_ID, PS.ORDER_ID, RS.HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL,
                    RS.LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, 
                    RS.HAVE_HIGH_WARNING_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.HAVE_LOW_WARNING_LEVEL
                FROM
	                TPARAMETER_SETTINGS PS 
		                JOIN TFORMULA_SETTINGS FS ON PS.PARAMETER_SETTING_ID=FS.PARAMETER_SETTING_ID
		                JOIN TPARAMETER_MM_SETTINGS_LINKS PMSL ON PS.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
                        LEFT JOIN TPARAMS_IN_MM_LINKS PIML ON  PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
                        LEFT JOIN TREGION_SETTINGS RS ON PIML.DST_PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                WHERE
	                PMSL.MACHINE_MODEL_SETTING_ID = @MachineModelID
                ORDER BY
	                PMSL.MACHINE_MODEL_SETTING_ID, PS.PARAMETER_SETTING_ID";
        
        /// <summary>
        /// Pending inserts or updates. Only the Value of each pair is read by the add and update
        /// loops.
        /// </summary>
        private class ObjectsSet
        {
            /// <summary>
            /// The key is the machine model id, the same for every entry.
            /// </summary>
            public readonly List<KeyValuePair<Guid, MonitoringFormulaDO>> m_arrFormulas = new List<KeyValuePair<Guid, MonitoringFormulaDO>>();
            /// <summary>
            /// Each region is paired with its owning formula so that AddDOs can link the region to
            /// that formula's identifier once the formula exists.
            /// </summary>
            public readonly List<KeyValuePair<MonitoringFormulaDO, ParamRegionDO>> m_arrRegions = new List<KeyValuePair<MonitoringFormulaDO, ParamRegionDO>>();
        }

        /// <summary>
        /// Pending deletions. The key is the position at insertion time (0, 1, 2, ...), and only
        /// the Value is read.
        /// </summary>
        private class ObjectsGuidSet
        {
            public readonly List<KeyValuePair<int, MonitoringFormulaDO>> m_arrFormulas = new List<KeyValuePair<int, MonitoringFormulaDO>>();
            public readonly List<KeyValuePair<int, ParamRegionDO>> m_arrRegions = new List<KeyValuePair<int, ParamRegionDO>>();
        }

        /// <summary>
        /// Passed to VDException.Report when DoOperation fails.
        /// </summary>
        public String DBName
        {
            get { return m_DBName; }
            set { m_DBName = value; }
        }
        /// <summary>
        /// Filled by GetFormulasFromDB with each stored formula's ORDER_ID mapped to its parameter
        /// id. ModifyFormulaFiles uses it to turn the order number in a trend tag back into a
        /// formula id. If two rows share an ORDER_ID, the last one read wins.
        /// </summary>
        private Dictionary<int, Guid> m_GuidByOrderNumber = new Dictionary<int, Guid>();
        /// <summary>
        /// Formula text and region levels as stored before this operation writes anything, keyed by
        /// parameter id. EqualFormulas compares client objects against these entries.
        /// </summary>
        private Dictionary<Guid, SetMachineModelMonitoringFormulasOperationNameSpace.FormulaData> m_FormulasServerDO = new Dictionary<Guid, SetMachineModelMonitoringFormulasOperationNameSpace.FormulaData>();

        private string m_DBName = "";
        /// <summary>
        /// When true, every supplied formula and region is inserted as new, and nothing is updated
        /// or deleted.
        /// </summary>
        private readonly bool m_AllCreateNew;

        /// <summary>
        /// Only records the inputs and sets the blocking, rights and SQL requirements the base
        /// operation needs. No database work happens until DoOperation.
        /// </summary>
        public SetMachineModelMonitoringFormulasOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
                                    Guid MachineModelId, MonitoringFormulaDO[] formulasDO, bool allCreateNew)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetMachineModelMonitoringFormulasOperation");

            m_MachineModelId = MachineModelId;

            m_formulasDO = formulasDO;

            m_AllCreateNew = allCreateNew;

            m_OperationAction = OperationActionType.StructWrite;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        /// <summary>
        /// Progress bookkeeping. m_NumberSteps is counted during sorting, and each processed item
        /// adds m_OneStepPercents = 95 / m_NumberSteps. For example, 19 steps give 5% each,
        /// reaching 95 before the final 99 is sent. With zero steps the double division yields
        /// infinity, but no item adds it, so progress stays at 0.
        /// </summary>
        private double m_NumberSteps;
        private double m_OneStepPercents;
        private double m_CurrentPercents;


        private SQLTransactConnection m_TrsConnection;
        private AsyncOperation m_AsyncOp;
        /// <summary>
        /// Runs the whole operation. The order is: sort, read stored formulas, begin transaction,
        /// delete, add, update, dependencies, files, commit. A stop request returns before Commit.
        /// Any exception is reported and handed to Complete, and the finally block runs Complete on
        /// every path, including the early returns.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_AsyncOp = asyncOp;

            m_CurrentPercents = 0;
            m_OneStepPercents = 0.00D;
            m_CurrentPercents = 0;

            m_TrsConnection = null;

            Exception exception = null;

            try
            {
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);

                m_ActivityName = ResourceLoaderStr.GetString("OpSetModelPointsConfigStructure");

                SendProgress(0, asyncOp, m_ActivityName);

                // The branch taken decides which lists are filled, and therefore how many progress
                // steps there are.
                if (!m_AllCreateNew)
                    ProcessPointsDOs();
                else
                    ProcessPointsDOsAllCreateNew();

                // Computed only here, because the step count is known only after sorting.
                m_OneStepPercents = 95.0F / m_NumberSteps;

                if (IsStopped())
                    return;

                // Runs before any change is written, so m_FormulasServerDO and m_GuidByOrderNumber
                // describe the model as it was before this operation.
                GetFormulasFromDB();

                m_TrsConnection.BeginTransaction();

                m_arrUpdatedId.Clear();

                SendProgress((int)m_CurrentPercents, asyncOp, m_ActivityName);
                DeleteDOs();
                if (IsStopped())
                    return;

                SendProgress((int)m_CurrentPercents, asyncOp, m_ActivityName);
                AddDOs();
                if (IsStopped())
                    return;

                SendProgress((int)m_CurrentPercents, asyncOp, m_ActivityName);
                UpdateDOs();
                if (IsStopped())
                    return;

                SendProgress((int)m_CurrentPercents, asyncOp, m_ActivityName);
                // Runs after AddDOs and UpdateDOs, and reads each formula's Identifier at that
                // point.
                BuildFormulasDependencies();

                // Pure additions leave the trend files untouched. Only deletions or updates cause
                // a rewrite.
                if (m_Deleted.m_arrFormulas.Count > 0 || m_Deleted.m_arrRegions.Count > 0 ||
                    m_Updated.m_arrFormulas.Count > 0 || m_Updated.m_arrRegions.Count > 0)
                {
                    List<String> fileNames = GetFormulaFileNames();
                    ModifyFormulaFiles(fileNames);
                }

                // Commit comes after the file rewrite, so an exception while rewriting files skips
                // the commit. Files already rewritten by then stay rewritten.
                m_TrsConnection.Commit();

                SendProgress(99, asyncOp, m_ActivityName);
            }
            catch (Exception e)
            {
                exception = e;
                Zenledor.VDEFacade.VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, this.DBName);
            }
            finally
            {
                // The null check covers a failure inside the SQLTransactConnection constructor,
                // which leaves the field null.
                if (m_TrsConnection != null)
                    m_TrsConnection.Dispose();

                // Complete receives null both on success and after a stop request.
                Complete(exception, asyncOp);
            }
        }

        /// <summary>
        /// Column indexes follow the SELECT list: 0 id, 1 name, 2 formula, 3 unit, 4 order, 5 to 8
        /// levels, 9 to 12 enable flags. Each flag is read as Int16, where any nonzero value means
        /// true. A level value is read only once its flag is true. When the region columns are
        /// NULL, the flags keep whatever a new ParamRegionProperties starts with.
        /// </summary>
        private void GetFormulasFromDB()
        {
            SqlCommand command = m_TrsConnection.CreateCommand(
                m_SqlMachineModelFormulas);
            command.Parameters.AddWithValue("@MachineModelId", m_MachineModelId);

            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    SetMachineModelMonitoringFormulasOperationNameSpace.FormulaData FormulaData =
                        new SetMachineModelMonitoringFormulasOperationNameSpace.FormulaData();

                    Guid parameterID = reader.GetGuid(0);

                    FormulaData.Name = reader.GetString(1);
                    FormulaData.Formula = reader.GetString(2);
                    FormulaData.OrderID = reader.GetInt32(4);
                    FormulaData.UnitType = reader.GetInt32(3);
                    ParamRegionProperties Regions = new ParamRegionProperties();
                    if (!reader.IsDBNull(9))
                    {
                        Regions.HaveHighAlarmLevel = ((	reader.GetInt16(9) == 0) ? false : true);
                    }
                    if (Regions.HaveHighAlarmLevel)
                    {
                        Regions.HighAlarmLevel = reader.GetFloat(5);
                    }
                    if (!reader.IsDBNull(10))
                    {
                        Regions.HaveHighWarningLevel = ((	reader.GetInt16(10) == 0) ? false : true);
                    }
                    if (Regions.HaveHighWarningLevel)
                    {
                        Regions.HighWarningLevel = reader.GetFloat(6);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        Regions.HaveLowAlarmLevel = ((	reader.GetInt16(11) == 0) ? false : true);
                    }
                    if (Regions.HaveLowAlarmLevel)
                    {
                        Regions.LowAlarmLevel = reader.GetFloat(7);
                    }
                    if (!reader.IsDBNull(8))
                    {
                        Regions.HaveLowWarningLevel = ((reader.GetInt16(12) == 0) ? false : true);
                    }
                    if (Regions.HaveLowWarningLevel)
                    {
                        Regions.LowWarningLevel = reader.GetFloat(8);
                    }

                    FormulaData.Regions = Regions;

                    // Both maps are keyed so that a later row with the same key replaces an
                    // earlier one.
                    m_GuidByOrderNumber[FormulaData.OrderID] = parameterID;
                    m_FormulasServerDO[parameterID] = FormulaData;
                }
            }
        }

        /// <summary>
        /// This operation produces no result object. It reports success and hands back null.
        /// </summary>
        public override Boolean GetResult(out Object Result)
        {
            Result = null;
            return true;
        }

        /// <summary>
        /// Sorts each formula and each of its regions by state. An empty Identifier means insert,
        /// even if the object is also marked for deletion. An existing Identifier that is changed
        /// and not marked for deletion means update. An existing Identifier marked for deletion
        /// means delete. An unchanged existing object is skipped. Each listed object adds one
        /// progress step. For example, a new formula with one new region adds two steps, both in
        /// m_Added.
        /// </summary>
        protected void ProcessPointsDOs()
        {
            for (int i = 0; i < m_formulasDO.Length; i++)
            {
                MonitoringFormulaDO formulaDO = m_formulasDO[i];

                if (formulaDO.Properties.Identifier == Guid.Empty)
                {
                    m_Added.m_arrFormulas.Add(new KeyValuePair<Guid, MonitoringFormulaDO>(
                                    m_MachineModelId,
                                    formulaDO)
                                            );
                    m_NumberSteps++;
                }
                else if (formulaDO.Properties.Identifier != Guid.Empty &&
                    (formulaDO.IsChanged || formulaDO.Properties.IsChanged) && !formulaDO.IsToDelete)
                {
                    m_Updated.m_arrFormulas.Add(new KeyValuePair<Guid, MonitoringFormulaDO>(
                                    m_MachineModelId,
                                    formulaDO)
                                            );
                    m_NumberSteps++;
                }
                else if (formulaDO.Properties.Identifier != Guid.Empty && formulaDO.IsToDelete)
                {
                    // The key is the list count before the add, which gives 0, 1, 2 and so on.
                    m_Deleted.m_arrFormulas.Add(new KeyValuePair<int, MonitoringFormulaDO>(
                                                                                m_Deleted.m_arrFormulas.Count,
                                                                                formulaDO)
                                                                            );
                    m_NumberSteps++;
                }

                // Regions are sorted on their own state, independently of their formula. A region
                // of a formula marked for deletion can therefore still be listed for update or
                // deletion.
                for (int j = 0; j < formulaDO.ParamRegion.Count; j++)
                {
                    ParamRegionDO paramRegionDO = formulaDO.ParamRegion[j];

                    if (paramRegionDO.Properties.Identifier == Guid.Empty)
                    {
                        m_Added.m_arrRegions.Add(new KeyValuePair<MonitoringFormulaDO, ParamRegionDO>(
                                        formulaDO,
                                        paramRegionDO)
                                            );
                        m_NumberSteps++;
                    }
                    else if (paramRegionDO.Properties.Identifier != Guid.Empty &&
                                (paramRegionDO.IsChanged || paramRegionDO.Properties.IsChanged) && !paramRegionDO.IsToDelete)
                    {
                        m_Updated.m_arrRegions.Add(new KeyValuePair<MonitoringFormulaDO, ParamRegionDO>(
                                        formulaDO,
                                        paramRegionDO)
                                            );
                        m_NumberSteps++;
                    }
                    else if (paramRegionDO.Properties.Identifier != Guid.Empty && paramRegionDO.IsToDelete)
                    {
                        m_Deleted.m_arrRegions.Add(new KeyValuePair<int, ParamRegionDO>(
                                                                                m_Deleted.m_arrRegions.Count,
                                                                                paramRegionDO)
                                                                                );
                        m_NumberSteps++;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the Identifier on the caller's formula and region objects, so that every one is
        /// inserted afresh and linked to the model. Since nothing lands in m_Updated or m_Deleted,
        /// the trend file rewrite is not triggered.
        /// </summary>
        protected void ProcessPointsDOsAllCreateNew()
        {
            for (int i = 0; i < m_formulasDO.Length; i++)
            {
                MonitoringFormulaDO formulaDO = m_formulasDO[i];
                formulaDO.Properties.Identifier = Guid.Empty;
                m_Added.m_arrFormulas.Add(new KeyValuePair<Guid, MonitoringFormulaDO>(
                    m_MachineModelId,
                    formulaDO)
                );
                m_NumberSteps++;

                for (int j = 0; j < formulaDO.ParamRegion.Count; j++)
                {
                    ParamRegionDO paramRegionDO = formulaDO.ParamRegion[j];
                    paramRegionDO.Properties.Identifier = Guid.Empty;
                    m_Added.m_arrRegions.Add(new KeyValuePair<MonitoringFormulaDO, ParamRegionDO>(
                        formulaDO,
                        paramRegionDO)
                    );
                    m_NumberSteps++;
                }
            }
        }
        
        /// <summary>
        /// Removes only link rows. For regions, that is the TPARAMS_IN_MM_LINKS row whose
        /// destination is the region. For formulas, it is the model link in
        /// TPARAMETER_MM_SETTINGS_LINKS. The setting rows themselves are not touched by these
        /// statements. Regions are handled before formulas, and a stop request returns with the
        /// remaining items left in place.
        /// </summary>
        protected void DeleteDOs()
        {
            for (int i = 0; i < m_Deleted.m_arrRegions.Count; i++)
            {
                ParamRegionDO deletedObject_Region = m_Deleted.m_arrRegions[i].Value;

                SqlCommand command = m_TrsConnection.CreateCommand(
                    @"DELETE FROM TPARAMS_IN_MM_LINKS
                                WHERE MACHINE_MODEL_SETTING_ID = @MachineId AND DST_PARAMETER_SETTING_ID = @RegionId");

                SqlParameter p1 = new SqlParameter("@MachineId", m_MachineModelId);
                command.Parameters.Add(p1);
                SqlParameter p2 = new SqlParameter("@RegionId", deletedObject_Region.Properties.Identifier);
                command.Parameters.Add(p2);

                command.ExecuteNonQuery();

                m_CurrentPercents += m_OneStepPercents;

                if (IsStopped())
                    return;

                // Progress is sent after the stop check, so a stopped run does not report the step
                // it just finished.
                SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigDelete"));
            }
            for (int i = 0; i < m_Deleted.m_arrFormulas.Count; i++)
            {
                MonitoringFormulaDO deletedObject_Formula = m_Deleted.m_arrFormulas[i].Value;
                SqlCommand command = m_TrsConnection.CreateCommand(
                @"
                    DELETE FROM TPARAMETER_MM_SETTINGS_LINKS
                    WHERE MACHINE_MODEL_SETTING_ID = @MachineId
                    AND PARAMETER_SETTING_ID = @FormulaId");

                command.Parameters.AddWithValue("@MachineId", m_MachineModelId);
                command.Parameters.AddWithValue("@FormulaId", deletedObject_Formula.Properties.Identifier);

                command.ExecuteNonQuery();

                m_CurrentPercents += m_OneStepPercents;

                if (IsStopped())
                    return;

                SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigDelete"));
            }
        }

        /// <summary>
        /// Inserts formulas before regions, so that every owning formula exists before a region is
        /// linked to it.
        /// </summary>
        protected void AddDOs()
        {
            for (int i = 0; i < m_Added.m_arrFormulas.Count; i++)
            {
                MonitoringFormulaDO addedObject_Formula = m_Added.m_arrFormulas[i].Value;
                // LinkFormulaToMachineModel reads Properties.Identifier right after this call, so
                // it uses whatever identifier the formula carries after insertion.
                SetOperationsBase.AddMonitoringFormula(addedObject_Formula, m_TrsConnection);
                LinkFormulaToMachineModel(addedObject_Formula);
                m_CurrentPercents += m_OneStepPercents;

                if (IsStopped())
                    return;

                SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));

            }
            for (int i = 0; i < m_Added.m_arrRegions.Count; i++)
            {
                KeyValuePair<MonitoringFormulaDO, ParamRegionDO> keyValuePair = m_Added.m_arrRegions[i];

                MonitoringFormulaDO addedObject_Formula = keyValuePair.Key;
                ParamRegionDO addedObject_Region = m_Added.m_arrRegions[i].Value;

                SetOperationsBase.AddRegion(addedObject_Region, m_TrsConnection);

                // Links the region into TPARAMS_IN_MM_LINKS for this model. The queries in this
                // class read that table with the formula as source and the region as destination.
                SetOperationsBase.LinkDstSrc("TPARAMS_IN_MM_LINKS",
                            "MACHINE_MODEL_SETTING_ID",
                            addedObject_Formula.Properties.Identifier,
                            addedObject_Region.Properties.Identifier,
                            m_MachineModelId,
                            m_TrsConnection
                    );

                m_CurrentPercents += m_OneStepPercents;
                if (IsStopped())
                    return;

                SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
            }
        }

        /// <summary>
        /// Updates formulas first, then regions. For each formula, the stored unit and text are
        /// read first. If either differs from the client's value, measurements of the formula and
        /// of everything linked from it are deleted before the new values are written. If no stored
        /// row is found, nothing is deleted and the update still runs.
        /// </summary>
        protected void UpdateDOs()
        {
            for (int i = 0; i < m_Updated.m_arrFormulas.Count; i++)
            {
                MonitoringFormulaDO updatedObject_Formula = m_Updated.m_arrFormulas[i].Value;

                using (SqlCommand cmd = m_TrsConnection.CreateCommand(@"
                    SELECT PS.UNIT_TYPE_ID, FS.FORMULA FROM TPARAMETER_SETTINGS PS
                    INNER JOIN TFORMULA_SETTINGS FS ON FS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                    WHERE PS.PARAMETER_SETTING_ID = @PID"))
                {
                    cmd.Parameters.AddWithValue("@pid", updatedObject_Formula.Properties.Identifier);
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            // The reader must be closed before DeleteMeasurementData issues
                            // another command on the same connection. ADO.NET rejects a second
                            // command while a reader is open, unless multiple active result sets
                            // are enabled.
                            UnitTypes oldType = (UnitTypes)dr["UNIT_TYPE_ID"];
                            String oldText = dr["FORMULA"].ToString();
                            dr.Close();
                            // The text comparison is exact, so a change in whitespace alone also
                            // deletes measurements.
                            if (oldType != updatedObject_Formula.Properties.UnitType ||
                                oldText != updatedObject_Formula.Properties.Formula)
                            {
                                DeleteMeasurementData(updatedObject_Formula.Properties.Identifier);
                            }
                        }
                    }
                }
                SetOperationsBase.UpdateMonitoringFormula(updatedObject_Formula, m_TrsConnection);

                m_CurrentPercents += m_OneStepPercents;
                if (IsStopped())
                    return;

                SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigUpdate"));
            }

            for (int i = 0; i < m_Updated.m_arrRegions.Count; i++)
            {
                ParamRegionDO updatedObject_Region = m_Updated.m_arrRegions[i].Value;

                // The measurement check runs for every listed region, including repeats. The
                // update and its progress step happen only for the first occurrence of an id.
                CheckAndDeleteRegionMeasurements(updatedObject_Region);

                if (AddUpdatedPropId(updatedObject_Region.Properties.Identifier))
                {
                    SetOperationsBase.UpdateRegion(updatedObject_Region, m_TrsConnection);

                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                        return;

                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigUpdate"));
                }
            }
        }

        /// <summary>
        /// Returns true the first time an id is seen in this run and false on every repeat. The
        /// lookup is a linear Contains over a list.
        /// </summary>
        protected Boolean AddUpdatedPropId(Guid propId)
        {
            if (m_arrUpdatedId.Contains(propId))
                return false;

            m_arrUpdatedId.Add(propId);

            return true;
        }

        /// <summary>
        /// Builds the trend folder from DBCatalog, the database name and "\Trends\". It collects
        /// the distinct measurement file names of every machine of this model. Each name has its
        /// last extension replaced and is kept only if that file exists. For example, "m1.dat"
        /// becomes "&lt;folder&gt;m1.formulas.tnd", and "m1" with no extension gets the same
        /// result.
        /// </summary>
        private List<string> GetFormulaFileNames()
        {
            List<string> fileNameArray = new List<string>();

            List<string> storageFiles = new List<string>();

            string dataFilesFolder = m_ContextObject.DBCatalog + "\\" + this.m_SQLConnection.Database + @"\Trends\";

            SqlCommand sql_command = m_TrsConnection.CreateCommand(@"
                SELECT DISTINCT FILENAME
                FROM TMEASUREMENT_FILES_INFO MFI
	                JOIN TMEASUREMENTS MEAS ON MFI.MEASUREMENT_ID = MEAS.MEASUREMENT_ID
	                JOIN TMACHINE_EVENTS ME ON MEAS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	                JOIN TMACHINES M ON ME.MACHINE_ID = M.MACHINE_ID
                WHERE
	                M.MACHINE_MODEL_SETTING_ID = @MachineModelId");

            sql_command.Parameters.AddWithValue("@MachineModelId", m_MachineModelId);

            using (var reader = sql_command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The cast expects FILENAME to be a non-null string.
                    storageFiles.Add((string)reader["FILENAME"]);
                }
            }

            string fullFilename;

            foreach (var filename in storageFiles)
            {
                fullFilename = dataFilesFolder + Path.ChangeExtension(filename, ".formulas.tnd");
                if (File.Exists(fullFilename))
                {
                    fileNameArray.Add(fullFilename);                    
                }
            }

            return fileNameArray;                            
        }

        /// <summary>
        /// Creates a new trend in the temp file with the same capacity and types as trend
        /// indexTrend of the source file. It copies the tag, unit, begin time, value type, name,
        /// time step and all four region levels from the source descriptor. The caller then reads
        /// the new trend as the last one in the temp file. Trend values are copied by the caller,
        /// not here.
        /// </summary>
        private void CopyFormulaTrendTagAndDescriptor(Astd3TndFile3 fileFormulas, Astd3TndFile3 tmpFileFormulas, int indexTrend, MonitoringFormulaDO formulaOnClient, bool timeParameter)
        {
            IParamTag3 paramTag = fileFormulas.ParamTags[indexTrend];
            ITrendDescriptor3 descriptor = fileFormulas.GetTrendDescriptor(indexTrend);

            IParamTag3 newParamTag;
            ITrendDescriptor3 newDescriptor;
            ITrendData3 newData;
            tmpFileFormulas.CreateTrend(descriptor.MaxValuesCount, descriptor.BandType, descriptor.TrendType, descriptor.TrendDataType, out newParamTag, out newDescriptor, out newData);
            newParamTag.Tag64.TagID = paramTag.Tag64.TagID;
            newDescriptor.PProperties.UnitType = descriptor.PProperties.UnitType;
            long timeTagID = paramTag.TimeTag.TagID;
            // With a client formula, the tags are rebuilt from its OrderNumer. A value trend gets
            // an Undefined-coded tag whose time tag points at (order, Time). A time trend gets the
            // Time code, the Time unit and an invalid time tag. Without a client formula, the
            // source tag ids are kept.
            if (formulaOnClient != null)
            {
                ParameterTagIDs paramTagCode = ParameterTagIDs.Undefined;
                UnitTypes unitType = formulaOnClient.Properties.UnitType;
                // OrderNumer is cast to ushort, so only its low 16 bits reach the tag.
                timeTagID = Zenledor.TagConversionUtilsLib.TagConverter.MakeRegimeParameterIntTag((ushort)formulaOnClient.Properties.OrderNumer, ParameterTagIDs.Time);
                if (timeParameter)
                {
                    paramTagCode = ParameterTagIDs.Time;
                    unitType = UnitTypes.Time;
                    timeTagID = Zenledor.TagConversionUtilsLib.TagConverter.Invalid_Tag_Value;
                }
                newParamTag.Tag64.TagID = Zenledor.TagConversionUtilsLib.TagConverter.MakeRegimeParameterIntTag((ushort)formulaOnClient.Properties.OrderNumer, paramTagCode);
                newDescriptor.PProperties.UnitType = unitType;
            }
            newParamTag.TimeTag.TagID = timeTagID;

            newParamTag.BeginTime = paramTag.BeginTime;
            newDescriptor.PProperties.ParameterValueType = descriptor.PProperties.ParameterValueType;
            newDescriptor.PProperties.Name = descriptor.PProperties.Name;
            newDescriptor.TimeStep = descriptor.TimeStep;
            // Region levels come from the source file's descriptor, not from the client formula.
            newDescriptor.Region.HaveHighAlarmLevel = descriptor.Region.HaveHighAlarmLevel;
            newDescriptor.Region.HighAlarmLevel = descriptor.Region.HighAlarmLevel;
            newDescriptor.Region.HaveHighWarningLevel = descriptor.Region.HaveHighWarningLevel;
            newDescriptor.Region.HighWarningLevel = descriptor.Region.HighWarningLevel;
            newDescriptor.Region.HaveLowWarningLevel = descriptor.Region.HaveLowWarningLevel;
            newDescriptor.Region.LowWarningLevel = descriptor.Region.LowWarningLevel;
            newDescriptor.Region.HaveLowAlarmLevel = descriptor.Region.HaveLowAlarmLevel;
            newDescriptor.Region.LowAlarmLevel = descriptor.Region.LowAlarmLevel;
        }

        /// <summary>
        /// Rewrites each file by copying the kept trends into a temp file. In the finally block the
        /// original is deleted and replaced from the temp file only when the copy completed. If
        /// the temp file holds no trends, the original is only deleted.
        /// </summary>
        private void ModifyFormulaFiles(List<string> formulaFileNames)
        {
            foreach (var fileName in formulaFileNames)
            {
                // GetTempFileName creates an empty file, which the ASTD_CREATE open then writes
                // into.
                string tmpFilename = Path.GetTempFileName();

                var fileFormulas = new Astd3TndFile3(Astd3DataFileTypes.Formulas);
                var tmpFileFormulas = new Astd3TndFile3(Astd3DataFileTypes.Formulas);
                bool completed = false;

                try
                {
                    fileFormulas.Open(fileName, E_ASTD3_FILE_OPEN_MODE.ASTD_READ_ONLY);
                    tmpFileFormulas.Open(tmpFilename, E_ASTD3_FILE_OPEN_MODE.ASTD_CREATE);

                    // Header fields are copied so that the rewritten file describes the same
                    // system and machine.
                    tmpFileFormulas.CodePage = fileFormulas.CodePage;
                    tmpFileFormulas.SystemID = fileFormulas.SystemID;
                    tmpFileFormulas.MachineID = fileFormulas.MachineID;
                    tmpFileFormulas.MachineUniqueID = fileFormulas.MachineUniqueID;
                    tmpFileFormulas.MachineName = fileFormulas.MachineName;

                    // Records time-tag ids already copied, so that a time trend shared by several
                    // formulas is written once.
                    Dictionary<long, object> copiedTags = new Dictionary<long, object>();

                    var paramTagsFormulas = fileFormulas.ParamTags;
                    for (int i = 0; i < paramTagsFormulas.Count; i++)
                    {
                        MonitoringFormulaDO changedFormula = null;
                        bool copyTrend = true;

                        ushort orderNumber = 0;
                        ParameterTagIDs paramTag = ParameterTagIDs.Undefined;
                        // Splits a tag into an order number and a parameter code. Time trends are
                        // never copied by this loop on their own; they are copied only together
                        // with a kept formula trend.
                        TagConverter.SplitRegimeParameterTag(paramTagsFormulas[i].Tag64.TagID, ref orderNumber, ref paramTag);
                        if (paramTag == ParameterTagIDs.Undefined)  // значит это формула
                        {
                            // The order number must be among those read by GetFormulasFromDB.
                            // Otherwise the indexer throws, completed stays false and the original
                            // file is left in place.
                            Guid formulaID = m_GuidByOrderNumber[orderNumber];
                            // A formula marked for deletion drops its trend. A formula whose
                            // client text and region match the stored ones is kept and retagged
                            // from the client object. Any mismatch drops the trend. A formula that
                            // is absent from the client list is kept with its original tags,
                            // because changedFormula stays null.
                            for (int j = 0; j < m_formulasDO.Length; j++)
                            {
                                if (m_formulasDO[j].Properties.Identifier == formulaID)
                                {
                                    if (m_formulasDO[j].Properties.Identifier != Guid.Empty && m_formulasDO[j].IsToDelete)
                                    {
                                        copyTrend = false;
                                        break;
                                    }
                                    changedFormula = m_formulasDO[j];
                                    if (EqualFormulas(changedFormula, m_FormulasServerDO[formulaID]))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        copyTrend = false;
                                        break;
                                    }
                                }
                            }
                            if (copyTrend)
                            {
                                IParamTag3 paramTagFormula = paramTagsFormulas[i];
                                CopyFormulaTrendTagAndDescriptor(fileFormulas, tmpFileFormulas, i, changedFormula, false);
                                var formulaData = fileFormulas.GetTrendData(i);
                                // The trend just created by CopyFormulaTrendTagAndDescriptor is
                                // the last one in the temp file.
                                var newFormulaData = tmpFileFormulas.GetTrendData(tmpFileFormulas.TrendCount - 1);
                                newFormulaData.InsertValues(formulaData.GetFloatValues(), 0);
                                newFormulaData.InsertValidities(formulaData.GetValidities(), 0);
                                newFormulaData.InsertStates(formulaData.GetStates(), 0);
                                // A time trend is copied once per time tag, and not at all when
                                // the tag is invalid.
                                if (paramTagFormula.TimeTag.TagID != TagConverter.Invalid_Tag_Value && !copiedTags.ContainsKey(paramTagFormula.TimeTag.TagID))
                                {
                                    int index = fileFormulas.GetIndexByTag(paramTagFormula.TimeTag.TagID);
                                    CopyFormulaTrendTagAndDescriptor(fileFormulas, tmpFileFormulas, index, changedFormula, true);
                                    var timeTrend = fileFormulas.GetTrendData(index);
                                    var newTimeTrend = tmpFileFormulas.GetTrendData(tmpFileFormulas.TrendCount - 1);
                                    newTimeTrend.InsertValues(timeTrend.GetDateTimeValues(), 0);
                                    newTimeTrend.InsertValidities(timeTrend.GetValidities(), 0);
                                    newTimeTrend.InsertStates(timeTrend.GetStates(), 0);
                                    
                                    copiedTags.Add(paramTagFormula.TimeTag.TagID, null);
                                }
                            }
                        }
                    }
                    // Reached only when every trend was processed without an exception. The
                    // finally block relies on this flag.
                    completed = true;
                }
                finally
                {
                    // TrendCount is read before Close, while the temp file is still open.
                    int trendCount = tmpFileFormulas.TrendCount;
                    fileFormulas.Close();
                    tmpFileFormulas.Close();

                    if (completed)
                    {
                        File.Delete(fileName);
                        if (trendCount > 0)
                        {
                            // Copy without overwrite works here because the original was deleted
                            // on the line above.
                            File.Copy(tmpFilename, fileName);
                        }
                    }
                    // The temp file is removed on every path. An exception from the try block
                    // still propagates afterwards and aborts DoOperation before Commit.
                    File.Delete(tmpFilename);
                }
            }
        }

        /// <summary>
        /// Compares the client formula with its stored version. The text must match exactly, and at
        /// most one region is allowed, otherwise this throws. A region marked for deletion counts
        /// as a difference. Unit type is not compared. If neither side has an enabled level, the
        /// two are equal. If only one side does, they differ. Otherwise, levels that are disabled
        /// are zeroed and each flag and value pair is compared exactly.
        /// </summary>
        private bool EqualFormulas(MonitoringFormulaDO monitoringFormulaDO, SetMachineModelMonitoringFormulasOperationNameSpace.FormulaData formulaData)
        {
            ParamRegionProperties paramRegionProperties = null;
            ParamRegionProperties paramRegionData = formulaData.Regions;

            if (monitoringFormulaDO.Properties.Formula != formulaData.Formula)
            {
                return false;
            }

            if (monitoringFormulaDO.ParamRegion.Count > 1)
            {
                throw new InvalidOperationException("SetMachineModelMonitoringFormulasOperation::EqualFormulas() ParamRegion > 1");
            }

            if (monitoringFormulaDO.ParamRegion.Count > 0 && monitoringFormulaDO.ParamRegion[0].IsToDelete)
            {
                return false;
            }
            else if (monitoringFormulaDO.ParamRegion.Count > 0)
            {
                paramRegionProperties = monitoringFormulaDO.ParamRegion[0].Properties;
            }

            // A formula with no regions passes null here, which counts as having no enabled level.
            bool atLeastOneLevelOnClient = AtLeastOneLevel(paramRegionProperties);
            bool atLeastOneLevelOnServer = AtLeastOneLevel(paramRegionData);

            if (atLeastOneLevelOnClient != atLeastOneLevelOnServer)
            {
                return false;
            }

            if (!atLeastOneLevelOnClient)
            {
                // (false, false)
                return true;
            }

            // обнулить уровни, которые не включены
            // ВНИМАНИЕ !!!
            // Если уровень не включен, то он может содержать любое значение
            if (!paramRegionProperties.HaveHighAlarmLevel)
            {
                // This zeroes a level on the client's own region object. ModifyFormulaFiles runs
                // after UpdateDOs, so the database writes of this operation already used the
                // values as they were before zeroing.
                paramRegionProperties.HighAlarmLevel = 0.0F;
            }
            if (!paramRegionProperties.HaveHighWarningLevel)
            {
                paramRegionProperties.HighWarningLevel = 0.0F;
            }
            if (!paramRegionProperties.HaveLowWarningLevel)
            {
                paramRegionProperties.LowWarningLevel = 0.0F;
            }
            if (!paramRegionProperties.HaveLowAlarmLevel)
            {
                paramRegionProperties.LowAlarmLevel = 0.0F;
            }

            // The stored copy in m_FormulasServerDO is zeroed in place as well. For example, a
            // disabled high alarm of 50 on the client and 0 on the server both become 0 and
            // compare equal.
            if (!paramRegionData.HaveHighAlarmLevel)
            {
                paramRegionData.HighAlarmLevel = 0.0F;
            }
            if (!paramRegionData.HaveHighWarningLevel)
            {
                paramRegionData.HighWarningLevel = 0.0F;
            }
            if (!paramRegionData.HaveLowWarningLevel)
            {
                paramRegionData.LowWarningLevel = 0.0F;
            }
            if (!paramRegionData.HaveLowAlarmLevel)
            {
                paramRegionData.LowAlarmLevel = 0.0F;
            }

            if (paramRegionProperties.HaveHighAlarmLevel != paramRegionData.HaveHighAlarmLevel ||
                paramRegionProperties.HighAlarmLevel != paramRegionData.HighAlarmLevel)
            {
                return false;
            }
            if (paramRegionProperties.HaveHighWarningLevel != paramRegionData.HaveHighWarningLevel ||
                paramRegionProperties.HighWarningLevel != paramRegionData.HighWarningLevel)
            {
                return false;
            }
            if (paramRegionProperties.HaveLowWarningLevel != paramRegionData.HaveLowWarningLevel ||
                paramRegionProperties.LowWarningLevel != paramRegionData.LowWarningLevel)
            {
                return false;
            }
            if (paramRegionProperties.HaveLowAlarmLevel != paramRegionData.HaveLowAlarmLevel ||
                paramRegionProperties.LowAlarmLevel != paramRegionData.LowAlarmLevel)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if any of the four levels is enabled. A null region returns false.
        /// </summary>
        private bool AtLeastOneLevel(ParamRegionProperties paramRegion)
        {
            if (paramRegion == null)
            {
                return false;
            }
            return paramRegion.HaveHighAlarmLevel || paramRegion.HaveHighWarningLevel || paramRegion.HaveLowWarningLevel || paramRegion.HaveLowAlarmLevel;
        }

        /// <summary>
        /// Inserts the link row that ties a newly added formula to this machine model, using the
        /// formula's current Identifier.
        /// </summary>
        private void LinkFormulaToMachineModel(MonitoringFormulaDO formulaDO)
        {
            SqlCommand command = m_TrsConnection.CreateCommand(
@"
                INSERT INTO TPARAMETER_MM_SETTINGS_LINKS(MACHINE_MODEL_SETTING_ID, PARAMETER_SETTING_ID)
                VALUES(@MachineModelId, @ParameterSettingId)");

            command.Parameters.AddWithValue("@MachineModelId", m_MachineModelId);
            command.Parameters.AddWithValue("@ParameterSettingId", formulaDO.Properties.Identifier);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Clears the dependency rows of every added and updated formula before any rows are
        /// inserted. It then rebuilds them from each formula's current text. Dependency rows of
        /// deleted formulas are not touched here.
        /// </summary>
        private void BuildFormulasDependencies()
        {
            foreach (var formula in m_Added.m_arrFormulas)
            {
                DeleteDependencies(formula.Value.Properties.Identifier, m_TrsConnection);
            }

            foreach (var formula in m_Updated.m_arrFormulas)
            {
                DeleteDependencies(formula.Value.Properties.Identifier, m_TrsConnection);
            }        

            foreach (var keyValuePair in m_Added.m_arrFormulas)
            {
                BuildFormulaDependence(
                    keyValuePair.Value.Properties.Identifier,
                    keyValuePair.Value.Properties.Formula,
                    m_TrsConnection);
            }

            foreach (var keyValuePair in m_Updated.m_arrFormulas)
            {
                BuildFormulaDependence(
                    keyValuePair.Value.Properties.Identifier,
                    keyValuePair.Value.Properties.Formula,
                    m_TrsConnection);
            }
        }

        /// <summary>
        /// Strips VBS comments, then runs three regex passes: vibration, tachometer and regime.
        /// Each match becomes one lookup through a single command whose parameters are declared
        /// once and filled by CreateDependence. For vibration matches, WAV gives Overall with a
        /// parameter id, ENV gives EnvInDisp with a parameter id, ENVPARAMS gives EnvInDisp without
        /// one, and any other object type gives Overall without one.
        /// </summary>
        private static void BuildFormulaDependence(Guid parameterSettingID, string formulaText, SQLTransactConnection trsConnection)
        {
            formulaText = Formulas.ExcludeVBSComments(formulaText);

            using (SqlCommand command = trsConnection.CreateCommand(m_QueryFindDimensions))
            {
                command.Parameters.Add("@POINT_NUMBER", SqlDbType.Int);
                command.Parameters.Add("@DIRECTION_TYPE_ID", SqlDbType.Int);
                command.Parameters.Add("@SIGNAL_TYPE_ID", SqlDbType.Int);

                Regex vibroRegex = new Regex(Formulas.ExpressionVibro, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                MatchCollection vibroMatches = vibroRegex.Matches(formulaText);

                foreach (Match match in vibroMatches)
                {
                    SignalTypes signalType = SignalTypes.Overall;
                    bool useParameterSettingID = false;
                    string scriptObjectType = match.Groups["ScriptObjectType"].Value.ToUpper();
                    switch (scriptObjectType)
                    {
                        case "WAV":
                            useParameterSettingID = true;
                            break;
                        case "ENV":
                            useParameterSettingID = true;
                            signalType = SignalTypes.EnvInDisp;
                            break;
                        case "ENVPARAMS":
                            signalType = SignalTypes.EnvInDisp;
                            break;
                    }
                    int pointNumber = Convert.ToInt32(match.Groups["PointNumber"].Value);

                    DirectionTypes directionType = Formulas.GetDirectionType(match.Groups["DirectionType"].Value);
                    CreateDependence(command, parameterSettingID, pointNumber, directionType, signalType, useParameterSettingID, trsConnection);
                }  

                Regex tachoExpression = new Regex(Formulas.ExpressionTacho, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                MatchCollection matches3 = tachoExpression.Matches(formulaText);
                foreach (Match match3 in matches3)
                {
                    int pointNumber = Convert.ToInt32(match3.Groups["PointNumber"].Value);

                    // Tachometer and regime references pass DBNull as the direction, so the lookup
                    // accepts any non-null direction.
                    CreateDependence(command, parameterSettingID, pointNumber, System.DBNull.Value, SignalTypes.Tacho, true, trsConnection);
                }

                Regex regimeExpression = new Regex(Formulas.ExpressionRegime, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                MatchCollection matches4 = regimeExpression.Matches(formulaText);
                foreach (Match match4 in matches4)
                {
                    int pointNumber = Convert.ToInt32(match4.Groups["PointNumber"].Value);

                    CreateDependence(command, parameterSettingID, pointNumber, System.DBNull.Value, SignalTypes.Regime, true, trsConnection);
                }
                
            }
        }

        /// <summary>
        /// Fills the shared command and uses only the first row it returns. If no row is found, no
        /// dependency is written. The reader is closed before the insert, because both commands run
        /// on the same connection.
        /// </summary>
        private static void CreateDependence(SqlCommand command, Guid formulaSettingID,
                                int pointNumber, Object directionID, SignalTypes signalType,
                                bool useParameterSettingID, SQLTransactConnection trsConnection)
        {
            command.Parameters["@SIGNAL_TYPE_ID"].Value = signalType;
            command.Parameters["@POINT_NUMBER"].Value = pointNumber;
            command.Parameters["@DIRECTION_TYPE_ID"].Value = directionID;

            using (var reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    Guid pointID = new Guid(reader["POINT_ID"].ToString());
                    Guid channelID = new Guid(reader["CHANNEL_SETTING_ID"].ToString());
                    // Without a parameter id, Guid.Empty is stored. All such references to the
                    // same point and channel therefore collapse into one row.
                    Guid parameterID = (useParameterSettingID) ?
                        new Guid(reader["PARAMETER_SETTING_ID"].ToString()) :
                        Guid.Empty;

                    reader.Close();

                    // IF NOT EXISTS keeps the rows unique. For example, a formula that names the
                    // same point and channel twice produces one row.
                    using (SqlCommand sqlCommand1 = trsConnection.CreateCommand(
            @"IF NOT EXISTS(
            	SELECT * FROM TFORMULA_DEPENDENCIES
            	WHERE
		            FORMULA_PARAMETER_SETTING_ID = @FORMULA_PARAMETER_SETTING_ID AND 
		            POINT_ID = @POINT_ID AND
		            CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND
            		PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID
            )
            BEGIN
            INSERT INTO TFORMULA_DEPENDENCIES
                (FORMULA_PARAMETER_SETTING_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
            VALUES
                (@FORMULA_PARAMETER_SETTING_ID, @POINT_ID, @CHANNEL_SETTING_ID, @PARAMETER_SETTING_ID)
            END"))
                    {
                        sqlCommand1.Parameters.AddWithValue("@FORMULA_PARAMETER_SETTING_ID", formulaSettingID);
                        sqlCommand1.Parameters.AddWithValue("@POINT_ID", pointID);
                        sqlCommand1.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelID);
                        sqlCommand1.Parameters.AddWithValue("@PARAMETER_SETTING_ID", parameterID);
                        sqlCommand1.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one formula's dependencies on the caller's transaction connection: it deletes
        /// the existing rows, then parses the text again.
        /// </summary>
        public static void RebuildFormulaDependencies(Guid parameterSettingID, string formulaText, SQLTransactConnection trsConnection)
        {
            DeleteDependencies(parameterSettingID, trsConnection);
            BuildFormulaDependence(parameterSettingID, formulaText, trsConnection);
        }

        private static void DeleteDependencies(Guid parameterSettingID, SQLTransactConnection trsConnection)
        {
            using (SqlCommand command = trsConnection.CreateCommand(m_QueryDeleteDependencies))
            {
                command.Parameters.AddWithValue("@FORMULA_PARAMETER_SETTING_ID", parameterSettingID);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// First deletes the parameter's own measurements. It then follows TPARAMS_IN_MM_LINKS from
        /// source to destination recursively, and every parameter reached is collected. For
        /// example, with links A to B and B to C, the measurements of A, B and C are
        /// deleted. A cycle in the links makes SQL Server
        /// stop at its recursion limit with an error.
        /// </summary>
        private void DeleteMeasurementData(Guid parameterSettingID)
        {
            // The recursive statement below reaches @pid only when it has at least one outgoing
            // link, because its anchor joins on links. This first statement covers a parameter
            // with none.
            using (SqlCommand command = m_TrsConnection.CreateCommand("delete from tmeasurements where parameter_setting_id = @pid"))
            {
                command.Parameters.AddWithValue("@pid", parameterSettingID);
                command.ExecuteNonQuery();
            }
            // Unioning both columns of PARAMETERS collects every source and destination visited.
            using (SqlCommand command = m_TrsConnection.CreateCommand(@"WITH PARAMETERS (PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            AS
            (
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS 
            	INNER JOIN TPARAMS_IN_MM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	            WHERE PS.PARAMETER_SETTING_ID = @pid
                UNION ALL
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID 
                FROM TPARAMETER_SETTINGS PS 
	            INNER JOIN TPARAMS_IN_MM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN PARAMETERS AS D ON PS.PARAMETER_SETTING_ID = D.DST_PARAMETER_SETTING_ID
            )
            DELETE FROM TMEASUREMENTS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM PARAMETERS UNION SELECT DST_PARAMETER_SETTING_ID FROM PARAMETERS)"))
            {
                command.Parameters.AddWithValue("@pid", parameterSettingID);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads the stored levels and time interval of a region. The inner joins require a channel
        /// link row, so without one no row is returned and nothing is deleted. Any difference in a
        /// level or in the interval deletes the measurements of the region and of everything linked
        /// from it. Enable flags are not considered here. For example, a stored high alarm of 10
        /// against a client value of 12 triggers the deletion.
        /// </summary>
        private void CheckAndDeleteRegionMeasurements(ParamRegionDO paramRegionDO)
        {
            using (SqlCommand cmd = m_TrsConnection.CreateCommand(@"SELECT CPL.CHANNEL_SETTING_ID, RS.HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL,
                RS.LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.TIME_INTERVAL
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TREGION_SETTINGS RS ON RS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID = @ID"))
            {
                cmd.Parameters.AddWithValue("@ID", paramRegionDO.Properties.Identifier);
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    try
                    {
                        if (dr.Read())
                        {
                            float oldHighAlarmLevel = Convert.ToSingle(dr["high_alarm_level"]);
                            float oldHighWarningLevel = Convert.ToSingle(dr["high_warning_level"]);
                            float oldLowAlarmLevel = Convert.ToSingle(dr["low_alarm_level"]);
                            float oldLowWarningLevel = Convert.ToSingle(dr["low_warning_level"]);
                            float oldTimeInterval = Convert.ToSingle(dr["time_interval"]);
                            // The reader is closed before DeleteMeasurementData uses the
                            // connection. The second Close in the finally block has no effect on a
                            // reader that is already closed.
                            dr.Close();

                            float timeInterval;
                            // Only AbsDiff and RelDiff regions carry a time interval. Other types
                            // reuse the stored value, so that the interval check always passes for
                            // them.
                            switch (paramRegionDO.Properties.ParamRegionType)
                            {
                                case ParamRegionTypes.AbsDiff:
                                    AbsDiffParamRegionProperties absProp = (AbsDiffParamRegionProperties)paramRegionDO.Properties;
                                    timeInterval = absProp.TimeInterval;
                                    break;
                                case ParamRegionTypes.RelDiff:
                                    RelDiffParamRegionProperties relProp = (RelDiffParamRegionProperties)paramRegionDO.Properties;
                                    timeInterval = relProp.TimeInterval;       
                                    break;
                                default:
                                    timeInterval = oldTimeInterval;
                                    break;
                            }

                            // Each pair is compared with AccuracyEquals rather than with exact
                            // equality.
                            bool resultToDelete =
                                !paramRegionDO.Properties.HighAlarmLevel.AccuracyEquals(oldHighAlarmLevel)
                             || !paramRegionDO.Properties.HighWarningLevel.AccuracyEquals(oldHighWarningLevel)
                             || !paramRegionDO.Properties.LowAlarmLevel.AccuracyEquals(oldLowAlarmLevel)
                             || !paramRegionDO.Properties.LowWarningLevel.AccuracyEquals(oldLowWarningLevel)
                             || !timeInterval.AccuracyEquals(oldTimeInterval);

                            if (resultToDelete)
                            {
                                DeleteMeasurementData(paramRegionDO.Properties.Identifier);
                            }
                        }
                    }
                    finally
                    {
                        dr.Close();
                    }
                }
            }
        }
    }
}

#pragma warning restore 1591
