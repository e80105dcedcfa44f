/*
 * Writes the edited control parameters of one model point to the database inside one SQL
 * transaction. These are bands, calculated parameters, phases, monitoring formulas and their
 * parameter regions. DoExecute reads the element model's same-bands flag and sorts every incoming
 * object into add, update or delete sets by its identifier and flags. It then fills session temp
 * tables with the wave and envelope channels and parameters that new rows must link to, and
 * applies adds, updates and deletes in that order. Formula dependencies are rebuilt last, and any
 * exception rolls everything back before being rethrown. All helpers share m_TrsConnection and the
 * three object sets, so they work only when called from DoExecute in its order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Runs as a child of a parent BaseOperation on a context object. The constructor only captures
    /// the inputs and declares the operation's access needs; all database work happens in
    /// DoExecute.
    /// </summary>
    internal sealed class SetPointControlParametersOperation : BaseOperation
    {
        #region Constants

        /// <summary>
        /// Column ordinals for the reader in LoadModelProperties. SameBands is 0, the position of
        /// IS_SAME_BANDS in that SELECT list.
        /// </summary>
        private enum ElementModelIndexes : int
        {
            SameBands
        }

        #endregion Constants


        #region Data Members

        /// <summary>
        /// Element model whose settings are edited. It keys the settings query, the rotation rows
        /// and every TPARAMS_IN_EM_LINKS row this operation inserts.
        /// </summary>
        private readonly Guid m_ElementModelId = Guid.Empty;
        /// <summary>
        /// Point of the edited control parameters, taken from controlParameters.ModelPointID. It
        /// limits the channel lookup when the element model does not share bands.
        /// </summary>
        private readonly Guid m_PointModelId = Guid.Empty;
        /// <summary>
        /// Transaction wrapper created in DoExecute and used by every SQL helper. It is null until
        /// DoExecute runs, which is why the catch and finally blocks test it before use.
        /// </summary>
        private SQLTransactConnection m_TrsConnection;
        /// <summary>
        /// Read from IS_SAME_BANDS. When true, new objects are linked to the channels of all points
        /// of the element model rather than only this point. It stays false if no settings row is
        /// found.
        /// </summary>
        private bool m_IsSameBands;
        /// <summary>
        /// Created once the transaction is open. The Update methods call it to remove stored
        /// measurements before a changed object is rewritten.
        /// </summary>
        private PropChangeChecker m_ChangeChecker;

        /// <summary>
        /// Input tree of per-signal control parameters. ProcessDOs walks it, and AddDos writes new
        /// identifiers back into its objects.
        /// </summary>
        private readonly ModelPointControlParametersDO m_ControlParameters;
        /// <summary>
        /// New objects grouped by signal type, because linking a new row depends on whether the
        /// wave or the envelope temp tables are used. A second entry for the same signal type makes
        /// Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<SignalTypes, ObjectSet> m_Added = new Dictionary<SignalTypes, ObjectSet>();
        /// <summary>
        /// Stored objects to remove, pooled across all signal types because deletion works by
        /// identifier only.
        /// </summary>
        private readonly ObjectSet m_Deleted = new ObjectSet();
        /// <summary>
        /// Stored objects to rewrite, pooled across all signal types because an update finds its
        /// rows by identifier and needs no link tables.
        /// </summary>
        private readonly ObjectSet m_Updated = new ObjectSet();

        #endregion Data Members

        /// <summary>
        /// Bucket for one classification: added, updated or deleted. Phases are keyed by their
        /// owning band so the band's identifier can serve as the link source. Regions are keyed by
        /// their parent's properties object and then by region type, so one parent holds at most
        /// one region of each type per bucket.
        /// </summary>
        private sealed class ObjectSet
        {
            public readonly List<BandDO> m_Bands = new List<BandDO>();
            public readonly List<CalcParameterDO> m_CP = new List<CalcParameterDO>();
            public readonly List<MonitoringFormulaDO> m_MonitoringF = new List<MonitoringFormulaDO>();
            public readonly Dictionary<BandDO, CalcParameterDO> m_Phases = new Dictionary<BandDO, CalcParameterDO>();
            public readonly Dictionary<Description, Dictionary<ParamRegionTypes, ParamRegionDO>> m_Regions = new Dictionary<Description, Dictionary<ParamRegionTypes, ParamRegionDO>>();
        }
        /// <summary>
        /// Orders remount bands before all other bands and treats every other pair as equal.
        /// List.Sort is not stable, so the relative order among non-remount bands may change after
        /// sorting.
        /// </summary>
        private sealed class BandComparer : IComparer<BandDO>
        {
            public int Compare(BandDO x, BandDO y)
            {
                if (x.Properties.BandType == y.Properties.BandType)
                {
                    return 0;
                }
                if (x.Properties.BandType == BandTypes.Remount)
                {
                    return -1;
                }
                if (y.Properties.BandType == BandTypes.Remount)
                {
                    return 1;
                }
                return 0;
            }
        }
        /// <summary>
        /// One TFORMULA_DEPENDENCIES row under construction. It holds the channel a formula reads
        /// from and, for WAV and ENV references, the parameter on that channel; otherwise the
        /// parameter is Guid.Empty.
        /// </summary>
        private struct FormulaDependence
        {
            #region Data Members

            public readonly Guid ChannelSettingID;
            public readonly Guid ParameterSettingID;

            #endregion Data Members

            #region Constructors

            public FormulaDependence(Guid channel, Guid parameter)
            {
                this.ChannelSettingID = channel;
                this.ParameterSettingID = parameter;
            }

            #endregion Constructors
        }

        #region Constructors

        /// <summary>
        /// Only stores the inputs and declares what the operation needs: struct-write blocking,
        /// rights level E and SQL use. No database access happens here. controlParameters must not
        /// be null, because its ModelPointID is read immediately.
        /// </summary>
        public SetPointControlParametersOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Guid elementModelId, ModelPointControlParametersDO controlParameters) : base(parentOperation, contextObject)
        {
            m_ControlParameters = controlParameters;
            m_ElementModelId = elementModelId;
            m_PointModelId = controlParameters.ModelPointID;

            m_OperationName = ResourceLoaderStr.GetString("SetPointControlParametersOperation");
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Every step runs on one transaction, so either all inserts, updates and deletes are
        /// committed or none are.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // Starting the transaction before any read means the same-bands flag and the
                // stored rows are read within it.
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);
                m_TrsConnection.BeginTransaction();

                LoadModelProperties();
                
                // Leftover temp tables from an earlier run on this session are dropped first,
                // because CREATE TABLE fails on a #table that already exists.
                DropTmpTables();
                m_ChangeChecker = new PropChangeChecker(m_TrsConnection);
                // Classification happens in memory before the temp tables exist; ProcessDOs issues
                // no SQL.
                ProcessDOs();
                CreateTmpTables();

                // The temp tables must be filled before AddDos, because every Link method selects
                // its targets from them.
                LoadMeasuresAndChannelsIds();

                // Adds run before updates, and deletes run last so that ClearEmptyLinks sees every
                // removal made in this run.
                AddDos();

                UpdateDOs();

                DeleteDOs();

                // Dependencies are rebuilt only now, when added formulas have their new
                // identifiers and channel links and deleted parameters are already gone.
                BuildFormulasDependencies();
                // The temp tables are dropped inside the transaction before commit, so the session
                // does not keep them.
                DropTmpTables();

                m_TrsConnection.Commit();
            }
            catch (Exception ex)
            {
                // The connection may be null if constructing it threw, so rollback is attempted
                // only when it exists.
                if (m_TrsConnection != null)
                {
                    m_TrsConnection.Rollback();
                }

                // The failure is reported with the client name and database name and then rethrown
                // unchanged, so the caller still receives the original exception.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (m_TrsConnection != null)
                {
                    m_TrsConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the same-bands flag of the element model. If several rows match, the last one read
        /// wins; with none, the flag keeps its default of false.
        /// </summary>
        private void LoadModelProperties()
        {
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"
                  SELECT  IS_SAME_BANDS 
                    FROM TELEMENT_MODEL_SETTINGS 
                    WHERE ELEMENT_MODEL_SETTING_ID = @ElementModelId");
                cmd.Parameters.AddWithValue("ElementModelId", m_ElementModelId);

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // IS_SAME_BANDS is read as a 16-bit integer. Any nonzero value, for example 1
                    // or -1, counts as true.
                    m_IsSameBands = dr.GetInt16((int)ElementModelIndexes.SameBands) == 0 ? false : true;
                }
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates the four session temp tables that LoadMeasuresAndChannelsIds fills and the Link
        /// methods read. They exist only for this connection and are dropped again at the end of
        /// DoExecute.
        /// </summary>
        private void CreateTmpTables()
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"

                    CREATE TABLE #WAVE_IDS
                    (
            	        WAVE_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #ENVELOPE_IDS
                    (
            	        ENVELOPE_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #WAVE_CHANNELS
                    (
            	        CHANNEL_ID UNIQUEIDENTIFIER
                    )
                    CREATE TABLE #ENVELOPE_CHANNELS
                    (
            	        CHANNEL_ID UNIQUEIDENTIFIER
                    )");
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Drops each temp table only if it exists, so calling it when some or none of them exist
        /// does not fail. DoExecute calls it both before creation and after use.
        /// </summary>
        private void DropTmpTables()
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"
                    IF OBJECT_ID('tempdb..#WAVE_IDS') IS NOT NULL
                        DROP TABLE #WAVE_IDS

                    IF OBJECT_ID('tempdb..#ENVELOPE_IDS') IS NOT NULL
                        DROP TABLE #ENVELOPE_IDS

                    IF OBJECT_ID('tempdb..#WAVE_CHANNELS') IS NOT NULL
                        DROP TABLE #WAVE_CHANNELS

                    IF OBJECT_ID('tempdb..#ENVELOPE_CHANNELS') IS NOT NULL
                        DROP TABLE #ENVELOPE_CHANNELS");
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills the temp tables with parameters of signal type 1, which go to the wave tables, and
        /// of signal type 8, which go to the envelope tables. The ID tables are grouped so each
        /// parameter appears once. The channel tables are not grouped, so a channel appears once
        /// per matching parameter link.
        /// </summary>
        private void LoadMeasuresAndChannelsIds()
        {
            SqlCommand cmd = null;
            try
            {
                // Without shared bands, only channels of this point are used. With shared bands,
                // the channels of every point linked to the element model through
                // TPOINT_EM_SETTINGS_LINKS are used.
                if (!m_IsSameBands)
                {
                    cmd = m_TrsConnection.CreateCommand(
@"
                        INSERT INTO #WAVE_CHANNELS
                        SELECT CS.CHANNEL_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND PS.SIGNAL_TYPE_ID = 1


                        INSERT INTO #ENVELOPE_CHANNELS
                        SELECT CS.CHANNEL_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND PS.SIGNAL_TYPE_ID = 8


                        INSERT INTO #WAVE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND PS.SIGNAL_TYPE_ID = 1
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND PS.SIGNAL_TYPE_ID = 8
                        GROUP BY PS.PARAMETER_SETTING_ID");
                    cmd.Parameters.AddWithValue("@ModelPointID", m_PointModelId);
                    cmd.Parameters.AddWithValue("@ElementModelSettingId", m_ElementModelId);
                }
                else
                {
                    cmd = m_TrsConnection.CreateCommand(
@"
                        INSERT INTO #WAVE_CHANNELS
                        SELECT CS.CHANNEL_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                            AND PS.SIGNAL_TYPE_ID = 1

                        INSERT INTO #ENVELOPE_CHANNELS
                        SELECT CS.CHANNEL_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                            AND PS.SIGNAL_TYPE_ID = 8


                        INSERT INTO #WAVE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                            AND PS.SIGNAL_TYPE_ID = 1
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                            AND PS.SIGNAL_TYPE_ID = 8
                        GROUP BY PS.PARAMETER_SETTING_ID");
                    cmd.Parameters.AddWithValue("@ModelPointID", m_PointModelId);
                    cmd.Parameters.AddWithValue("@ElementModelSettingId", m_ElementModelId);
                }
                // One call runs all four INSERT statements of the chosen script.
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Classifies every band, phase, calculated parameter, formula and region without touching
        /// the database. New objects, with an empty identifier, go to the signal's own ObjectSet.
        /// Stored changed objects go to m_Updated, stored objects flagged for deletion go to
        /// m_Deleted, and stored unchanged objects are left out.
        /// </summary>
        private void ProcessDOs()
        {
            BandComparer comparer = new BandComparer();

            for (int i = 0; i < m_ControlParameters.ControlParameters.Length; i++)
            {
                SignalTypes signal = m_ControlParameters.ControlParameters[i].SignalType;
                ObjectSet objSet = new ObjectSet();
                // A duplicate signal type in ControlParameters makes Dictionary.Add throw, which
                // aborts the operation before any write.
                m_Added.Add(signal, objSet);

                List<BandDO> bands = m_ControlParameters.ControlParameters[i].Bands;
                List<CalcParameterDO> cps = m_ControlParameters.ControlParameters[i].CalcParameters;
                List<MonitoringFormulaDO> formulas = m_ControlParameters.ControlParameters[i].Formulas;
                List<BandDO> removedBands = new List<BandDO>();

                CalcParameterDO tempParameter;
                foreach (BandDO band in bands)
                {
                    // An empty identifier marks an object that was never stored. This check comes
                    // first, so a new band is added even if it is also flagged as changed or for
                    // deletion.
                    if (band.Properties.Identifier == Guid.Empty)
                    {
                        objSet.m_Bands.Add(band);
                    }
                    else if (band.Properties.Identifier != Guid.Empty && band.Properties.IsChanged && !band.IsToDelete)
                    {
                        // A band counts as updated when either its properties or the band object
                        // itself reports a change; the second check follows.
                        m_Updated.m_Bands.Add(band);
                    }
                    else if (band.Properties.Identifier != Guid.Empty && band.IsChanged && !band.IsToDelete)
                    {
                        m_Updated.m_Bands.Add(band);
                    }
                    else if (band.Properties.Identifier != Guid.Empty && band.IsToDelete)
                    {
                        // Remount bands to delete go straight into m_Deleted. Other deleted bands
                        // are held back and appended after the loop, so in m_Deleted.m_Bands this
                        // signal's remount bands come before its other bands.
                        if (band.Properties.BandType == BandTypes.Remount)
                        {
                            m_Deleted.m_Bands.Add(band);
                        }
                        else
                        {
                            removedBands.Add(band);
                        }
                    }

                    // Regions are sorted for every band whatever the band's own classification, so
                    // a changed region under an unchanged band is still updated.
                    CheckParamRegion(objSet.m_Regions, m_Updated.m_Regions, m_Deleted.m_Regions,
                        band.Properties, band.ParamRegion);


                    // A phase is classified separately from its band. Because the band is the key,
                    // a band contributes at most one phase to each set, and its regions are sorted
                    // under the phase's own properties.
                    if (band.Phase != null)
                    {
                        tempParameter = band.Phase;
                        if (tempParameter.Properties.Identifier == Guid.Empty)
                        {
                            objSet.m_Phases.Add(band, tempParameter);
                        }
                        else if (tempParameter.Properties.Identifier != Guid.Empty && tempParameter.Properties.IsChanged && !tempParameter.IsToDelete)
                        {
                            m_Updated.m_Phases.Add(band, tempParameter);
                        }
                        else if (tempParameter.Properties.Identifier != Guid.Empty && tempParameter.IsToDelete)
                        {
                            m_Deleted.m_Phases.Add(band, tempParameter);
                        }

                        CheckParamRegion(objSet.m_Regions, m_Updated.m_Regions, m_Deleted.m_Regions, band.Phase.Properties,
                            band.Phase.ParamRegion);
                    }
                }

                m_Deleted.m_Bands.AddRange(removedBands);
                // Sorting moves remount bands to the front of the new-band list.
                objSet.m_Bands.Sort(comparer);

                // Calculated parameters follow the same rules as bands, except that there is no
                // object-level IsChanged check.
                foreach (CalcParameterDO parameter in cps)
                {
                    if (parameter.Properties.Identifier == Guid.Empty)
                    {
                        objSet.m_CP.Add(parameter);
                    }
                    else if (parameter.Properties.Identifier != Guid.Empty && parameter.Properties.IsChanged && !parameter.IsToDelete)
                    {
                        m_Updated.m_CP.Add(parameter);
                    }
                    else if (parameter.Properties.Identifier != Guid.Empty && parameter.IsToDelete)
                    {
                        m_Deleted.m_CP.Add(parameter);
                    }

                    CheckParamRegion(objSet.m_Regions, m_Updated.m_Regions, m_Deleted.m_Regions,
                        parameter.Properties, parameter.ParamRegion);
                }

                // Formulas are classified like calculated parameters, and their regions are sorted
                // under the formula's properties.
                foreach (MonitoringFormulaDO formula in formulas)
                {
                    if (formula.Properties.Identifier == Guid.Empty)
                    {
                        objSet.m_MonitoringF.Add(formula);
                    }
                    else if (formula.Properties.Identifier != Guid.Empty && formula.Properties.IsChanged && !formula.IsToDelete)
                    {
                        m_Updated.m_MonitoringF.Add(formula);
                    }
                    else if (formula.Properties.Identifier != Guid.Empty && formula.IsToDelete)
                    {
                        m_Deleted.m_MonitoringF.Add(formula);
                    }
                    CheckParamRegion(objSet.m_Regions, m_Updated.m_Regions, m_Deleted.m_Regions,
                        formula.Properties, formula.ParamRegion);
                }
            }
        }

        /// <summary>
        /// Sorts one parent's regions into add, update and delete maps keyed by the parent's
        /// properties object. The inner map is keyed by region type, so two regions of the same
        /// type under one parent make Add throw. Stored regions that are unchanged and not flagged
        /// are skipped.
        /// </summary>
        private static void CheckParamRegion(
            Dictionary<Description, Dictionary<ParamRegionTypes, ParamRegionDO>> addR,
            Dictionary<Description, Dictionary<ParamRegionTypes, ParamRegionDO>> updR,
            Dictionary<Description, Dictionary<ParamRegionTypes, ParamRegionDO>> delR,
            Description parent, IList<ParamRegionDO> paramRegionsDOs)
        {
            for (int j = 0; j < paramRegionsDOs.Count; j++)
            {
                ParamRegionDO region = paramRegionsDOs[j];
                if (region.Properties.Identifier == Guid.Empty)
                {
                    if (!addR.ContainsKey(parent))
                    {
                        addR.Add(parent, new Dictionary<ParamRegionTypes, ParamRegionDO>());
                    }
                    // For new regions the parent may itself be new, and its identifier is assigned
                    // only later in AddDos. That is why the key is the properties object and not
                    // an identifier.
                    addR[parent].Add(region.Properties.ParamRegionType, region);
                }
                else if (region.Properties.Identifier != Guid.Empty && region.Properties.IsChanged && !region.IsToDelete)
                {
                    if (!updR.ContainsKey(parent))
                    {
                        updR.Add(parent, new Dictionary<ParamRegionTypes, ParamRegionDO>());
                    }
                    updR[parent].Add(region.Properties.ParamRegionType, region);
                }
                else if (region.Properties.Identifier != Guid.Empty && region.IsToDelete)
                {
                    if (!delR.ContainsKey(parent))
                    {
                        delR.Add(parent, new Dictionary<ParamRegionTypes, ParamRegionDO>());
                    }
                    delR[parent].Add(region.Properties.ParamRegionType, region);
                }
            }
        }

        /// <summary>
        /// Inserts new objects signal by signal. Parents get their identifiers before the children
        /// that link to them: bands first, then parameters and formulas, then phases, and regions
        /// last, because AddParamRegion reads the parent's identifier from the properties key.
        /// </summary>
        private void AddDos()
        {
            foreach (var kvp in m_Added)
            {
                // Non-remount bands are inserted in a first pass and remount bands in a second.
                // This way AddRemBandLink finds the TBAND_SETTINGS rows of related bands that are
                // new in this same run.
                foreach (BandDO band in kvp.Value.m_Bands)
                {
                    if (band.Properties.BandType != BandTypes.Remount)
                    {
                        AddBand(kvp.Key, band);
                    }
                }
                foreach (BandDO band in kvp.Value.m_Bands)
                {
                    if (band.Properties.BandType == BandTypes.Remount)
                    {
                        AddBand(kvp.Key, band);
                    }
                }
                foreach (CalcParameterDO parameter in kvp.Value.m_CP)
                {
                    AddControlParameter(kvp.Key, parameter);
                }

                foreach (MonitoringFormulaDO formula in kvp.Value.m_MonitoringF)
                {
                    AddMonitoringFormula(kvp.Key, formula);
                }

                // kvp_ph.Key is the owning band. When that band is new, AddBand above has already
                // replaced its empty identifier.
                foreach (var kvp_ph in kvp.Value.m_Phases)
                {
                    AddPhase(kvp.Key, kvp_ph.Value, kvp_ph.Key.Properties.Identifier);
                }

                // Regions come last so that every parent, whether new or already stored, has a
                // real identifier to link to.
                foreach (var kvp_1 in kvp.Value.m_Regions)
                {
                    foreach (var kvp2 in kvp_1.Value)
                    {
                        AddParamRegion(kvp.Key, kvp2.Value, kvp_1.Key.Identifier);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites stored objects in this order: regions, calculated parameters, phases, bands,
        /// formulas. Each Update helper first asks m_ChangeChecker to drop measurements and then
        /// overwrites the rows.
        /// </summary>
        private void UpdateDOs()
        {
            foreach (var kvp_1 in m_Updated.m_Regions)
            {
                foreach (var kvp2 in kvp_1.Value)
                {
                    UpdateRegion(kvp2.Value);
                }
            }
            foreach (var cp in m_Updated.m_CP)
            {
                UpdateParameter(cp);
            }
            foreach (var kvp_ph in m_Updated.m_Phases)
            {
                UpdateParameter(kvp_ph.Value);
            }
            foreach (var band in m_Updated.m_Bands)
            {
                UpdateBand(band);
            }
            foreach (MonitoringFormulaDO formula in m_Updated.m_MonitoringF)
            {
                UpdateFormula(formula);
            }
        }

        /// <summary>
        /// Removes objects by deleting their TPARAMETER_SETTINGS rows in this order: regions,
        /// calculated parameters, phases, remount bands, other bands, formulas. It then clears
        /// links left pointing at deleted parameters.
        /// </summary>
        private void DeleteDOs()
        {
            foreach (var kvp_1 in m_Deleted.m_Regions)
            {
                foreach (var kvp2 in kvp_1.Value)
                {
                    DeleteParameter(kvp2.Value.Properties.Identifier);
                }
            }
            foreach (var parameter in m_Deleted.m_CP)
            {
                DeleteParameter(parameter.Properties.Identifier);
            }
            foreach (var kvp_ph in m_Deleted.m_Phases)
            {
                // Measurements of formulas that read this parameter's channels are deleted first.
                // The lookup joins on the parameter's TPARAMETER_SETTINGS row, which must still
                // exist.
                DeleteDependentFormulasData(kvp_ph.Value.Properties.Identifier);
                DeleteParameter(kvp_ph.Value.Properties.Identifier);
            }
            // Remount bands, which hold links to other bands in TREMBAND_RELBAND_LINKS, are
            // removed in their own pass before the bands they may point to.
            foreach (var band in m_Deleted.m_Bands)
            {
                if (band.Properties.BandType == BandTypes.Remount)
                {
                    DeleteDependentFormulasData(band.Properties.Identifier);
                    DeleteParameter(band.Properties.Identifier);
                }
            }
            foreach (var band in m_Deleted.m_Bands)
            {
                if (band.Properties.BandType != BandTypes.Remount)
                {
                    DeleteDependentFormulasData(band.Properties.Identifier);
                    DeleteParameter(band.Properties.Identifier);
                }
            }
            foreach (MonitoringFormulaDO formula in m_Deleted.m_MonitoringF)
            {
                DeleteParameter(formula.Properties.Identifier);
            }

            // Runs after all deletions, so any TPARAMS_IN_EM_LINKS row whose destination was
            // removed above is cleaned up in one statement.
            ClearEmptyLinks();
        }

        /// <summary>
        /// Inserts the band's parameter row, links it to the signal's sources, then adds the common
        /// band row. AbsDiff, RelDiff and Remount bands also get a subtype row that refers to the
        /// common row's own identifier; other band types get only the common row.
        /// </summary>
        private void AddBand(SignalTypes signalType, BandDO band)
        {
            // The new identifier is written back into the caller's object. Later steps, such as
            // phases, regions and remount links, find the band through it.
            band.Properties.Identifier = Guid.NewGuid();

            AddParameterProp(band.Properties);
            LinkCPParameter(signalType, band.Properties.Identifier);

            Guid absBandID = AddAbsBandProp(band.Properties);
            if (band.Properties.BandType == BandTypes.AbsDiff || band.Properties.BandType == BandTypes.RelDiff)
            {
                AddRelBandProp(band, absBandID);
            }
            else if (band.Properties.BandType == BandTypes.Remount)
            {
                AddRemBandProp(band, absBandID);
            }
        }

        /// <summary>
        /// Writes a parameter row plus wave or envelope links. The identifier is assigned first
        /// because both writes use it.
        /// </summary>
        private void AddControlParameter(SignalTypes signalType, CalcParameterDO parameter)
        {
            parameter.Properties.Identifier = Guid.NewGuid();

            AddParameterProp(parameter.Properties);
            LinkCPParameter(signalType, parameter.Properties.Identifier);
        }

        /// <summary>
        /// Unlike other parameters, a formula is linked directly into TCHANNEL_PARAMETER_LINKS and
        /// gets no TPARAMS_IN_EM_LINKS row. Its text goes to TFORMULA_SETTINGS.
        /// </summary>
        private void AddMonitoringFormula(SignalTypes signalType, MonitoringFormulaDO formula)
        {
            formula.Properties.Identifier = Guid.NewGuid();

            AddParameterProp(formula.Properties);

            LinkFormula(signalType, formula.Properties.Identifier);

            AddFormulaProp(formula.Properties);
        }

        /// <summary>
        /// Only a phase without an identifier is inserted; one that already has an identifier is
        /// skipped, so a repeated call for the same object writes it once. The phase is linked with
        /// its band as the source parameter.
        /// </summary>
        private void AddPhase(SignalTypes signalType, CalcParameterDO phase, Guid parentBandID)
        {
            if (phase.Properties.Identifier != Guid.Empty)
                return;
            
            phase.Properties.Identifier = Guid.NewGuid();

            // AddPhaseProp inserts the parameter row itself, which is why AddParameterProp is not
            // called here.
            AddPhaseProp(phase.Properties);
            LinkCPParameter(signalType, phase.Properties.Identifier, parentBandID);
        }

        /// <summary>
        /// Sets the value type to ParamRegion before insertion, which also lets AddParameterProp
        /// give an unnamed region its default name. The region is linked with its parent parameter
        /// as the source.
        /// </summary>
        private void AddParamRegion(SignalTypes signalType, ParamRegionDO region, Guid parentParameter)
        {
            region.Properties.Identifier = Guid.NewGuid();

            region.Properties.ParameterValueType = ValueTypes.ParamRegion;

            AddParameterProp(region.Properties);
            LinkCPParameter(signalType, region.Properties.Identifier, parentParameter);
            AddParamRegionProp(region);
        }

        /// <summary>
        /// Inserts the common parameter row shared by bands, parameters, phases, formulas and
        /// regions. SIGNAL_TYPE_ID is always written as SignalTypes.Undefined, whatever signal the
        /// object belongs to.
        /// </summary>
        private void AddParameterProp(ParameterProperties parameter)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"
                    INSERT INTO TPARAMETER_SETTINGS
                        (PARAMETER_SETTING_ID, NAME, COMMENT, VALUE_TYPE_ID, UNIT_TYPE_ID, ORDER_ID,
                        DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID,IS_CALCULATED)
                    VALUES
                        (@ParameterId, @Name, @Comment, @ValueTypeId, @UnitTypeId, @OrderId,
                        @DataTypeId, @DataSizeId, @SignalTypeId,@IsCalculated)");
                // Unnamed phases and regions get a default name, written back into the properties
                // object so the caller sees it too. A phase gets it only if its value type is
                // already Phase when it arrives here.
                if (parameter.ParameterValueType == ValueTypes.Phase && String.IsNullOrEmpty(parameter.Name))
                {
                    parameter.Name = ResourceLoaderStr.GetString("StoreInspection2DBOperation_Phase");
                }
                if (parameter.ParameterValueType == ValueTypes.ParamRegion && String.IsNullOrEmpty(parameter.Name))
                {
                    parameter.Name = "Region";
                }

                cmd.Parameters.AddWithValue("@ParameterId", parameter.Identifier);
                cmd.Parameters.AddWithValue("@Name", parameter.Name);
                cmd.Parameters.AddWithValue("@Comment", parameter.Comments);
                cmd.Parameters.AddWithValue("@IsCalculated", parameter.IsCalculated);
                cmd.Parameters.AddWithValue("@ValueTypeId", parameter.ParameterValueType);
                cmd.Parameters.AddWithValue("@UnitTypeId", parameter.UnitType);
                cmd.Parameters.AddWithValue("@OrderId", parameter.OrderNumer);
                cmd.Parameters.AddWithValue("@DataTypeId", parameter.DataType);
                cmd.Parameters.AddWithValue("@DataSizeId", parameter.DataSize);
                cmd.Parameters.AddWithValue("@SignalTypeId", SignalTypes.Undefined);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Links a new parameter to every wave or envelope source collected in the temp tables. It
        /// inserts one TPARAMS_IN_EM_LINKS row per source parameter and one
        /// TPARENT_CHANNEL_PARAMETER_LINKS row per channel row. For example, 2 ids in #WAVE_IDS and
        /// 3 rows in #WAVE_CHANNELS give 5 inserted rows. For any other signal type no command is
        /// built and nothing is linked.
        /// </summary>
        private void LinkCPParameter(SignalTypes signalType, Guid parameterID)
        {
            SqlCommand cmd = null;
            try
            {
                if (signalType == SignalTypes.Wave)
                {
                    cmd = m_TrsConnection.CreateCommand(
@"                    
                        INSERT INTO TPARAMS_IN_EM_LINKS
                                    SELECT @ElementModelID,WAVE_ID, @ParameterId  FROM #WAVE_IDS

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #WAVE_CHANNELS");
                }
                else if (signalType == SignalTypes.Envelope)
                {
                    cmd = m_TrsConnection.CreateCommand(
@"                    
                        INSERT INTO TPARAMS_IN_EM_LINKS
                                    SELECT @ElementModelID, ENVELOPE_ID,@ParameterId  FROM #ENVELOPE_IDS

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #ENVELOPE_CHANNELS");
                }
                if (cmd != null)
                {
                    cmd.Parameters.AddWithValue("@ParameterId", parameterID);
                    cmd.Parameters.AddWithValue("@ElementModelID", m_ElementModelId);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Works like the two-argument form, but the element-model link is a single row from the
        /// given parent parameter instead of one row per source parameter. The parent is a band for
        /// phases and any parameter for regions. Channel links still cover all channel rows of the
        /// signal.
        /// </summary>
        private void LinkCPParameter(SignalTypes signalType, Guid parameterID, Guid parenParameterID)
        {
            SqlCommand cmd = null;
            try
            {
                if (signalType == SignalTypes.Wave)
                {
                    cmd = m_TrsConnection.CreateCommand(
@"                    
                        INSERT INTO TPARAMS_IN_EM_LINKS(ELEMENT_MODEL_SETTING_ID,SRC_PARAMETER_SETTING_ID,DST_PARAMETER_SETTING_ID)
                                    VALUES(@ElementModelID,@ParentParameter,@ParameterId)

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #WAVE_CHANNELS");
                }
                else if (signalType == SignalTypes.Envelope)
                {
                    cmd = m_TrsConnection.CreateCommand(
@"                    
                        INSERT INTO TPARAMS_IN_EM_LINKS(ELEMENT_MODEL_SETTING_ID,SRC_PARAMETER_SETTING_ID,DST_PARAMETER_SETTING_ID)
                                    VALUES(@ElementModelID,@ParentParameter,@ParameterId)

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #ENVELOPE_CHANNELS");
                }
                if (cmd != null)
                {
                    cmd.Parameters.AddWithValue("@ParameterId", parameterID);
                    cmd.Parameters.AddWithValue("@ParentParameter", parenParameterID);
                    cmd.Parameters.AddWithValue("@ElementModelID", m_ElementModelId);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the formula into both the direct and the parent channel-link tables for every
        /// channel row of the signal; nothing goes into TPARAMS_IN_EM_LINKS. BuildFormulaDependence
        /// later starts from these parent channel links.
        /// </summary>
        private void LinkFormula(SignalTypes signalType, Guid parameterID)
        {
            SqlCommand cmd = null;
            try
            {
                if (signalType == SignalTypes.Wave)
                {
                    cmd = m_TrsConnection.CreateCommand(
                    @"                    
                        INSERT INTO TCHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #WAVE_CHANNELS

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #WAVE_CHANNELS");
                }
                else if (signalType == SignalTypes.Envelope)
                {
                    cmd = m_TrsConnection.CreateCommand(
                    @"      
                        INSERT INTO TCHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #ENVELOPE_CHANNELS
              
                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT CHANNEL_ID,@ParameterId  FROM #ENVELOPE_CHANNELS");
                }
                if (cmd != null)
                {
                    cmd.Parameters.AddWithValue("@ParameterId", parameterID);
                    cmd.Parameters.AddWithValue("@ParentParameter", parameterID);
                    cmd.Parameters.AddWithValue("@ElementModelID", m_ElementModelId);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts the common TBAND_SETTINGS row for any band type, tied to the band's parameter
        /// row. It returns the new band-row identifier so subtype rows can refer to it.
        /// </summary>
        private Guid AddAbsBandProp(BandProperties band)
        {
            SqlCommand cmd = null;
            try
            {
                Guid bandID = Guid.NewGuid();
                cmd = m_TrsConnection.CreateCommand(
@"INSERT INTO TBAND_SETTINGS(BAND_SETTING_ID, PARAMETER_SETTING_ID,
                                            LOW_BAND_RANGE, HIGH_BAND_RANGE, BAND_TYPE_ID)
                                            VALUES(@BandSettingId, @ParameterId, @LowBandRange, @HighBandRange, @BandTypeId)");
                SqlParameter paramId = new SqlParameter("@BandSettingId", bandID);
                cmd.Parameters.Add(paramId);

                SqlParameter paramParamId = new SqlParameter("@ParameterId", band.Identifier);
                cmd.Parameters.Add(paramParamId);

                SqlParameter paramLowRange = new SqlParameter("@LowBandRange", band.LowBandRange);
                cmd.Parameters.Add(paramLowRange);

                SqlParameter paramHighRange = new SqlParameter("@HighBandRange", band.HighBandRange);
                cmd.Parameters.Add(paramHighRange);

                SqlParameter paramBandTypeId = new SqlParameter("@BandTypeId", band.BandType);
                cmd.Parameters.Add(paramBandTypeId);

                cmd.ExecuteNonQuery();

                return bandID;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds the TRELBAND_SETTINGS row for AbsDiff and RelDiff bands. The rotation for
        /// band.RotationNumber is looked up within this element model and created if missing. Two
        /// new bands with rotation 3 in one run therefore share one rotation: the first creates it
        /// and the second finds it in the same transaction.
        /// </summary>
        private void AddRelBandProp(BandDO band, Guid bandSettingID)
        {
            SqlCommand cmd = null;
            try
            {
                Guid rotationID = GetRotationId(band.RotationNumber);

                if (rotationID == Guid.Empty)
                {
                    rotationID = CreateRotation(band.RotationNumber);
                }

                // The as-cast yields null if the properties are not RelBandProperties, and reading
                // Multiplier then throws. AddBand calls this method only for AbsDiff and RelDiff
                // bands.
                RelBandProperties properties = band.Properties as RelBandProperties;
                Guid relbandId = Guid.NewGuid();

                cmd = m_TrsConnection.CreateCommand(
@"INSERT INTO TRELBAND_SETTINGS(RELBAND_SETTING_ID, BAND_SETTING_ID, ROTATION_SETTING_ID,
                                                KOEFFICIENT, TYPE_RANGES_ID)
                                                VALUES(@RelbandId, @BandId, @RotationId, @Koefficient, @TypeRangesId)");

                cmd.Parameters.AddWithValue("@RelbandId", relbandId);
                cmd.Parameters.AddWithValue("@BandId", bandSettingID);
                cmd.Parameters.AddWithValue("@RotationId", rotationID);
                cmd.Parameters.AddWithValue("@Koefficient", properties.Multiplier);

                // TYPE_RANGES_ID is written as -1 on insert, and UpdateRelBandProp writes the same
                // value.
                SqlParameter param4 = new SqlParameter("@TypeRangesId", -1);
                cmd.Parameters.Add(param4);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds the TREMBAND_SETTINGS row, then one link row per related band. The links come after
        /// the remount row because AddRemBandLink looks that row up.
        /// </summary>
        private void AddRemBandProp(BandDO remband, Guid bandSettingID)
        {
            SqlCommand cmd = null;
            try
            {
                Guid rembandID = Guid.NewGuid();

                cmd =
                    m_TrsConnection.CreateCommand(
                        "INSERT INTO TREMBAND_SETTINGS(REMBAND_SETTING_ID, BAND_SETTING_ID) VALUES(@RembandId, @BandId)");

                SqlParameter param1 = new SqlParameter("@RembandId", rembandID);
                cmd.Parameters.Add(param1);

                SqlParameter param2 = new SqlParameter("@BandId", bandSettingID);
                cmd.Parameters.Add(param2);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            // Related bands are matched by their parameter identifiers, so they must already be
            // stored or added earlier in this run.
            foreach (BandDO band in remband.RelBands)
            {
                AddRemBandLink(remband.Properties.Identifier, band.Properties.Identifier);
            }
        }

        /// <summary>
        /// Resolves both setting ids inside the script from parameter identifiers: the related
        /// band's TBAND_SETTINGS id, and the remount band's TREMBAND_SETTINGS id through the join.
        /// If a lookup finds no row, its variable stays NULL.
        /// </summary>
        private void AddRemBandLink(Guid remBandID, Guid relBandID)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"
                                DECLARE @BandId AS uniqueidentifier
                                DECLARE @RemBandId AS uniqueidentifier

                                SELECT @BandId = BAND_SETTING_ID FROM TBAND_SETTINGS
                                WHERE PARAMETER_SETTING_ID = @ParamSettingId

                                SELECT @RemBandId = rbs.REMBAND_SETTING_ID
                                    FROM TBAND_SETTINGS bs
                                        INNER JOIN TREMBAND_SETTINGS rbs ON rbs.BAND_SETTING_ID = bs.BAND_SETTING_ID
                                        WHERE bs.PARAMETER_SETTING_ID = @ParamRembandId

                                INSERT INTO TREMBAND_RELBAND_LINKS(REMBAND_SETTING_ID, BAND_SETTING_ID) VALUES(@RembandId, @BandId)");

                cmd.Parameters.AddWithValue("@ParamRembandId", remBandID);
                cmd.Parameters.AddWithValue("@ParamSettingId", relBandID);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts the phase's parameter row and then its TPHASE_SETTINGS row, which refers to that
        /// parameter by PARAMETER_SETTING_ID.
        /// </summary>
        private void AddPhaseProp(ParameterProperties phase)
        {
            SqlCommand cmd = null;
            try
            {
                AddParameterProp(phase);
                Guid phaseID = Guid.NewGuid();
                cmd = m_TrsConnection.CreateCommand(
                   @"
                    INSERT INTO TPHASE_SETTINGS (PHASE_SETTING_ID, PARAMETER_SETTING_ID)
                    VALUES(@PhaseSettingId, @ParameterId)");
                cmd.Parameters.AddWithValue("@PhaseSettingId", phaseID);
                cmd.Parameters.AddWithValue("@ParameterId", phase.Identifier);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Stores the formula text in its own row keyed to the formula's parameter.
        /// BuildFormulaDependence later parses this text.
        /// </summary>
        private void AddFormulaProp(MonitoringFormulaProperties formula)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
              @"
                    INSERT INTO TFORMULA_SETTINGS(FORMULA_SETTING_ID, PARAMETER_SETTING_ID, FORMULA)
                    VALUES(@FORMULA_SETTING_ID, @PARAMETER_SETTING_ID, @FORMULA)");
                Guid formulaID = Guid.NewGuid();
                cmd.Parameters.AddWithValue("@FORMULA_SETTING_ID", formulaID);
                cmd.Parameters.AddWithValue("@PARAMETER_SETTING_ID", formula.Identifier);
                cmd.Parameters.AddWithValue("@FORMULA", formula.Formula);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Inserts the region's levels and flags, marked active. Only AbsDiff and RelDiff regions
        /// carry a time interval, read through a cast to their properties type; for other region
        /// types it is 0. Time delay, all four hysteresis values and life remaining are always
        /// written as -1.
        /// </summary>
        private void AddParamRegionProp(ParamRegionDO region)
        {
            SqlCommand cmd = null;
            try
            {               
                cmd = m_TrsConnection.CreateCommand(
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
                Guid regionID = Guid.NewGuid();
                cmd.Parameters.AddWithValue("@RegionId", regionID);
                cmd.Parameters.AddWithValue("@ParameterId", region.Properties.Identifier);
                cmd.Parameters.AddWithValue("@ParamRegionTypeId", region.Properties.ParamRegionType);
                cmd.Parameters.AddWithValue("@HaveHighAlarmLevel", region.Properties.HaveHighAlarmLevel);
                cmd.Parameters.AddWithValue("@HaveHighWarningLevel", region.Properties.HaveHighWarningLevel);
                cmd.Parameters.AddWithValue("@HaveLowAlarmLevel", region.Properties.HaveLowAlarmLevel);
                cmd.Parameters.AddWithValue("@HaveLowWarningLevel", region.Properties.HaveLowWarningLevel);
                cmd.Parameters.AddWithValue("@HighAlarmLevel", region.Properties.HighAlarmLevel);
                cmd.Parameters.AddWithValue("@HighWarningLevel", region.Properties.HighWarningLevel);
                cmd.Parameters.AddWithValue("@LowAlarmLevel", region.Properties.LowAlarmLevel);
                cmd.Parameters.AddWithValue("@LowWarningLevel", region.Properties.LowWarningLevel);
                cmd.Parameters.AddWithValue("@IsActive", (Int16)1);
                float timeInterval = 0;
                switch (region.Properties.ParamRegionType)
                {
                    case ParamRegionTypes.AbsDiff:
                        timeInterval = ((AbsDiffParamRegionProperties)region.Properties).TimeInterval;
                        break;
                    case ParamRegionTypes.RelDiff:
                        timeInterval = ((RelDiffParamRegionProperties)region.Properties).TimeInterval;
                        break;
                }
                cmd.Parameters.AddWithValue("@TimeInterval", timeInterval);
                cmd.Parameters.AddWithValue("@TimeDelay", -1.0f);
                cmd.Parameters.AddWithValue("@HighAlarmHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@LowAlarmHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@HighWarningHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@LowWarningHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@LifeRemaining", -1.0f);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Finds the rotation row for this element model and rotation number. ExecuteScalar returns
        /// null when no row matches, which is mapped to Guid.Empty; with several matches, the first
        /// row's value is used. CommandTimeout 0 lets the query wait without a time limit.
        /// </summary>
        private Guid GetRotationId(int rotationNumber)
        {
            SqlCommand cmd = m_TrsConnection.CreateCommand(
@"
                SELECT ROTATION_SETTING_ID FROM TROTATION_SETTINGS
                WHERE ROTATION_NUMBER = @Id AND ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId");
            cmd.CommandTimeout = 0;
            cmd.Parameters.AddWithValue("@Id", rotationNumber);
            cmd.Parameters.AddWithValue("@ElementModelSettingId", m_ElementModelId);

            object reader = cmd.ExecuteScalar();
            if (reader == null)
            {
                return Guid.Empty;
            }
            return (Guid)reader;
        }

        /// <summary>
        /// Inserts a rotation row for this element model and returns its new identifier. Callers
        /// use it only after GetRotationId found none.
        /// </summary>
        private Guid CreateRotation(int rotationNumber)
        {
            SqlCommand cmd = m_TrsConnection.CreateCommand(
@"INSERT INTO TROTATION_SETTINGS(
                                        ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID,ROTATION_NUMBER)
                                    VALUES(
                                        @RotationId, @ElementModelSettingId, @RotationNumber)");

            Guid rotationID = Guid.NewGuid();
            SqlParameter param1 = new SqlParameter("@RotationId", rotationID);
            cmd.Parameters.Add(param1);

            SqlParameter param2 = new SqlParameter("@ElementModelSettingId", m_ElementModelId);
            cmd.Parameters.Add(param2);

            SqlParameter param3 = new SqlParameter("@RotationNumber", rotationNumber);
            cmd.Parameters.Add(param3);

            cmd.ExecuteNonQuery();
            return rotationID;
        }

        /// <summary>
        /// Deletes only the TPARAMETER_SETTINGS row. Links in TPARAMS_IN_EM_LINKS that point at it
        /// are removed later by ClearEmptyLinks. An identifier with no row deletes nothing and
        /// raises no error.
        /// </summary>
        private void DeleteParameter(Guid parameterId)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
                    "DELETE FROM TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID = @Id");

                SqlParameter param = new SqlParameter("@Id", parameterId);
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes measurements of every formula that depends on a channel this parameter is linked
        /// to. Only channel-level dependencies count: those stored with the empty-GUID
        /// PARAMETER_SETTING_ID that BuildFormulaDependence records for references other than WAV
        /// and ENV. Rows are deleted only when the parameter itself is not calculated; for a
        /// calculated parameter the inner join drops every row.
        /// </summary>
        private void DeleteDependentFormulasData(Guid parameterSettingID)
        {
            using (SqlCommand cmd = m_TrsConnection.CreateCommand(
@"
                DELETE
                FROM TMEASUREMENTS
                WHERE PARAMETER_SETTING_ID IN
                (
                    SELECT DISTINCT FD.FORMULA_PARAMETER_SETTING_ID
                    FROM TFORMULA_DEPENDENCIES FD
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON
                        FD.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID AND
                        CPL.PARAMETER_SETTING_ID = @ParameterSettingID AND
                        FD.PARAMETER_SETTING_ID = '00000000-0000-0000-0000-000000000000'
                    INNER JOIN TPARAMETER_SETTINGS PS ON
                        PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND
                        PS.IS_CALCULATED = 0
                )"))
            {

                cmd.Parameters.AddWithValue("@ParameterSettingID", parameterSettingID);
                // CommandTimeout 0 removes the time limit for this delete.
                cmd.CommandTimeout = 0;
                cmd.ExecuteNonQuery();
            }

        }
        /// <summary>
        /// Removes every element-model link whose destination parameter no longer exists. The
        /// statement is not limited to m_ElementModelId, so it cleans such rows in any element
        /// model.
        /// </summary>
        private void ClearEmptyLinks()
        {
            SqlCommand cmd = null;
            try
            {
                
                cmd = m_TrsConnection.CreateCommand(
                     @"DELETE FROM TPARAMS_IN_EM_LINKS WHERE 
                                            DST_PARAMETER_SETTING_ID NOT IN (SELECT PARAMETER_SETTING_ID FROM  TPARAMETER_SETTINGS)");

                cmd.ExecuteNonQuery();

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears measurements first, while the stored rows still hold the old values. It then
        /// rewrites the common parameter and band rows and refreshes the subtype row that matches
        /// the band type.
        /// </summary>
        private void UpdateBand(BandDO band)
        {
            m_ChangeChecker.CheckAndDeleteBandMeasurements(band);
            UpdateParameterProp(band.Properties);
            UpdateAbsBandProp(band);
            if (band.Properties.BandType == BandTypes.AbsDiff || band.Properties.BandType == BandTypes.RelDiff)
            {
                UpdateRelBandProp(band);
            }
            else if (band.Properties.BandType == BandTypes.Remount)
            {
                UpdateRemBandProp(band);
            }
        }

        /// <summary>
        /// Used for both calculated parameters and phases: measurements are cleared first, then the
        /// parameter row is rewritten.
        /// </summary>
        private void UpdateParameter(CalcParameterDO parameter)
        {
            m_ChangeChecker.CheckAndDeleteParameterMeasurements(parameter);
            UpdateParameterProp(parameter.Properties);
        }

        /// <summary>
        /// Clears the region's measurements, then rewrites its parameter row and its
        /// TREGION_SETTINGS row.
        /// </summary>
        private void UpdateRegion(ParamRegionDO region)
        {
            m_ChangeChecker.CheckAndDeleteRegionMeasurements(region);
            UpdateParameterProp(region.Properties);
            UpdateRegionProp(region);
        }

        /// <summary>
        /// Clears the formula's measurements, then rewrites its parameter row and its stored text.
        /// </summary>
        private void UpdateFormula(MonitoringFormulaDO formula)
        {
            m_ChangeChecker.CheckAndDeleteFormulaMeasurements(formula);
            UpdateParameterProp(formula.Properties);
            UpdateFormulaProp(formula);
        }

        /// <summary>
        /// Rewrites the editable columns of a stored parameter row. VALUE_TYPE_ID is left as
        /// stored, and SIGNAL_TYPE_ID is written as SignalTypes.Undefined, as on insert.
        /// </summary>
        private void UpdateParameterProp(ParameterProperties parameter)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"UPDATE TPARAMETER_SETTINGS SET NAME = @Name, COMMENT = @Comment,
                        DATA_SIZE_ID = @DataSizeId, DATA_TYPE_ID = @DataTypeId, UNIT_TYPE_ID = @UnitTypeId,
                        ORDER_ID = @OrderId, SIGNAL_TYPE_ID = @SignalTypeId, IS_CALCULATED = @IsCalculated
                        WHERE PARAMETER_SETTING_ID = @ParameterId");

                SqlParameter param = new SqlParameter("@ParameterId", parameter.Identifier);
                cmd.Parameters.Add(param);

                SqlParameter param1 = new SqlParameter("@Name", parameter.Name);
                cmd.Parameters.Add(param1);

                SqlParameter param2 = new SqlParameter("@Comment", parameter.Comments);
                cmd.Parameters.Add(param2);

                SqlParameter paramIsCalculated = new SqlParameter("@IsCalculated", parameter.IsCalculated);
                cmd.Parameters.Add(paramIsCalculated);

                SqlParameter param3 = new SqlParameter("@DataSizeId", parameter.DataSize);
                cmd.Parameters.Add(param3);

                SqlParameter param4 = new SqlParameter("@DataTypeId", parameter.DataType);
                cmd.Parameters.Add(param4);

                SqlParameter param5 = new SqlParameter("@UnitTypeId", parameter.UnitType);
                cmd.Parameters.Add(param5);

                SqlParameter param6 = new SqlParameter("@OrderId", parameter.OrderNumer);
                cmd.Parameters.Add(param6);

                SqlParameter param7 = new SqlParameter("@SignalTypeId", SignalTypes.Undefined);
                cmd.Parameters.Add(param7);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Finds the band row by the band's parameter identifier, because the DO carries that
        /// identifier and not the band-row id.
        /// </summary>
        private void UpdateAbsBandProp(BandDO band)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
                    @"UPDATE TBAND_SETTINGS SET LOW_BAND_RANGE = @LowBandRange, HIGH_BAND_RANGE = @HighBandRange,
                                            BAND_TYPE_ID = @BandTypeId
                                            WHERE PARAMETER_SETTING_ID = @ParamSettingId");

                SqlParameter param = new SqlParameter("@ParamSettingId", band.Properties.Identifier);
                cmd.Parameters.Add(param);

                SqlParameter param1 = new SqlParameter("@LowBandRange", band.Properties.LowBandRange);
                cmd.Parameters.Add(param1);

                SqlParameter param2 = new SqlParameter("@HighBandRange", band.Properties.HighBandRange);
                cmd.Parameters.Add(param2);

                SqlParameter param3 = new SqlParameter("@BandTypeId", band.Properties.BandType);
                cmd.Parameters.Add(param3);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Updates the rotation and multiplier of the band's TRELBAND_SETTINGS row, creating the
        /// rotation if needed as AddRelBandProp does. The same script also handles the band's
        /// phase. If the band has no phase, phase parameters linked from this band with value type
        /// 5 are deleted; otherwise their IS_CALCULATED is set to the band's IsCalculated.
        /// </summary>
        private void UpdateRelBandProp(BandDO band)
        {
            SqlCommand cmd = null;
            try
            {
                // This is a direct cast, so a band whose properties are not RelBandProperties
                // throws InvalidCastException here.
                RelBandProperties prop = (RelBandProperties)band.Properties;
                Guid rotationID = GetRotationId(band.RotationNumber);
                if (rotationID == Guid.Empty)
                {
                    rotationID = CreateRotation(band.RotationNumber);
                }
                cmd = m_TrsConnection.CreateCommand(
@"
                            DECLARE @BandId AS uniqueidentifier

                            SELECT @BandId = BAND_SETTING_ID FROM TBAND_SETTINGS 
                            WHERE PARAMETER_SETTING_ID = @ParamSettingId

                            UPDATE 
                                TRELBAND_SETTINGS 
                            SET 
                                ROTATION_SETTING_ID = @RotationId, KOEFFICIENT = @Koefficient,
                                TYPE_RANGES_ID = @TypeRangesId 
                            WHERE 
                                BAND_SETTING_ID = @BandId

                            IF (@PHASE_EXISTS = 0)
                                DELETE FROM TPARAMETER_SETTINGS
                                WHERE PARAMETER_SETTING_ID IN 
                                (
                                    SELECT PS.PARAMETER_SETTING_ID FROM 
                                    TPARAMS_IN_EM_LINKS PEML
                                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = PEML.DST_PARAMETER_SETTING_ID

                                    WHERE PEML.SRC_PARAMETER_SETTING_ID = @PARAMSETTINGID
                                    AND PS.VALUE_TYPE_ID = 5 --ФАЗА
                                )
                            ELSE
                                UPDATE PS_PHASE
	                                SET IS_CALCULATED = @CALCULATED
                                FROM
	                                TPARAMETER_SETTINGS AS PS_PHASE
	                                INNER JOIN TPARAMS_IN_EM_LINKS PEML ON
                                        PS_PHASE.PARAMETER_SETTING_ID = PEML.DST_PARAMETER_SETTING_ID
                                WHERE
	                                PEML.SRC_PARAMETER_SETTING_ID = @PARAMSETTINGID AND
	                                PS_PHASE.VALUE_TYPE_ID = 5 --ФАЗА");

                cmd.Parameters.AddWithValue("@RotationId", rotationID);
                cmd.Parameters.AddWithValue("@Koefficient", prop.Multiplier);
                cmd.Parameters.AddWithValue("@ParamSettingId", band.Properties.Identifier);
                cmd.Parameters.AddWithValue("@TypeRangesId", -1);
                // @PHASE_EXISTS is 0 when band.Phase is null, which selects the delete branch of
                // the script.
                cmd.Parameters.AddWithValue("@PHASE_EXISTS", band.Phase == null ? 0 : 1);
                cmd.Parameters.AddWithValue("@CALCULATED", band.Properties.IsCalculated);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Replaces the remount band's link set: all existing links are deleted, then one is added
        /// per band in RelBands. An empty RelBands leaves the remount band with no links.
        /// </summary>
        private void UpdateRemBandProp(BandDO remband)
        {


            DeleteRemBandLinks(remband.Properties.Identifier);

            foreach (BandDO band in remband.RelBands)
            {
                AddRemBandLink(remband.Properties.Identifier, band.Properties.Identifier);
            }
        }

        /// <summary>
        /// Resolves the remount band's TREMBAND_SETTINGS id from its parameter identifier inside
        /// the script, then deletes all link rows for that id.
        /// </summary>
        private void DeleteRemBandLinks(Guid remBandID)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
                    @"
                                DECLARE @RemBandId AS uniqueidentifier

                                SELECT @RemBandId = rbs.REMBAND_SETTING_ID
                                    FROM TBAND_SETTINGS bs
                                        INNER JOIN TREMBAND_SETTINGS rbs ON rbs.BAND_SETTING_ID = bs.BAND_SETTING_ID
                                        WHERE bs.PARAMETER_SETTING_ID = @ParamRembandId

                                DELETE FROM TREMBAND_RELBAND_LINKS WHERE REMBAND_SETTING_ID = @RemBandId");

                SqlParameter param = new SqlParameter("@ParamRembandId", remBandID);
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Only the stored text changes here. The dependencies derived from it are rebuilt by
        /// BuildFormulasDependencies at the end of DoExecute.
        /// </summary>
        private void UpdateFormulaProp(MonitoringFormulaDO formula)
        {
            SqlCommand cmd = null;
            try
            {
                cmd =
                    m_TrsConnection.CreateCommand(@"UPDATE TFORMULA_SETTINGS SET FORMULA = @Formula
                    WHERE PARAMETER_SETTING_ID = @ParamSettingId");

                cmd.Parameters.AddWithValue("@ParamSettingId", formula.Properties.Identifier);
                cmd.Parameters.AddWithValue("@Formula", formula.Properties.Formula);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Overwrites every level, flag and interval column of the region row found by its
        /// parameter identifier, with IS_ACTIVE written as -1. The time interval comes from the
        /// region's properties only for AbsDiff and RelDiff types and is 0 otherwise.
        /// </summary>
        private void UpdateRegionProp(ParamRegionDO regionDO)
        {
            SqlCommand cmd = null;
            try
            {
                cmd =
                    m_TrsConnection.CreateCommand(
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

                cmd.Parameters.AddWithValue("@ParameterId", regionDO.Properties.Identifier);
                cmd.Parameters.AddWithValue("@ParamRegionTypeId", regionDO.Properties.ParamRegionType);
                cmd.Parameters.AddWithValue("@HaveHighAlarmLevel", regionDO.Properties.HaveHighAlarmLevel);
                cmd.Parameters.AddWithValue("@HaveHighWarningLevel", regionDO.Properties.HaveHighWarningLevel);
                cmd.Parameters.AddWithValue("@HaveLowAlarmLevel", regionDO.Properties.HaveLowAlarmLevel);
                cmd.Parameters.AddWithValue("@HaveLowWarningLevel", regionDO.Properties.HaveLowWarningLevel);
                cmd.Parameters.AddWithValue("@HighAlarmLevel", regionDO.Properties.HighAlarmLevel);
                cmd.Parameters.AddWithValue("@HighWarningLevel", regionDO.Properties.HighWarningLevel);
                cmd.Parameters.AddWithValue("@LowAlarmLevel", regionDO.Properties.LowAlarmLevel);
                cmd.Parameters.AddWithValue("@LowWarningLevel", regionDO.Properties.LowWarningLevel);
                cmd.Parameters.AddWithValue("@IsActive", -1);
                int timeInterval = 0;
                switch (regionDO.Properties.ParamRegionType)
                {
                    case ParamRegionTypes.AbsDiff:
                        timeInterval = ((AbsDiffParamRegionProperties)regionDO.Properties).TimeInterval;
                        break;
                    case ParamRegionTypes.RelDiff:
                        timeInterval = ((RelDiffParamRegionProperties)regionDO.Properties).TimeInterval;
                        break;
                }
                cmd.Parameters.AddWithValue("@TimeInterval", timeInterval);
                cmd.Parameters.AddWithValue("@TimeDelay", -1.0f);
                cmd.Parameters.AddWithValue("@HighAlarmHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@LowAlarmHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@HighWarningHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@LowWarningHysteresis", -1.0f);
                cmd.Parameters.AddWithValue("@LifeRemaining", -1.0f);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// First deletes the stored dependencies of every added and updated formula, then rebuilds
        /// them from each formula's current text, so a reference removed from a formula leaves no
        /// old row behind. All deletes finish before any insert.
        /// </summary>
        private void BuildFormulasDependencies()
        {
            foreach (var kvp in m_Added)
            {
                foreach (MonitoringFormulaDO formula in kvp.Value.m_MonitoringF)
                {
                    DeleteDependencies(formula.Properties.Identifier);
                }
            }
            foreach (MonitoringFormulaDO formula in m_Updated.m_MonitoringF)
            {
                DeleteDependencies(formula.Properties.Identifier);
            }


            foreach (var kvp in m_Added)
            {
                foreach (MonitoringFormulaDO formula in kvp.Value.m_MonitoringF)
                {
                    BuildFormulaDependence(m_TrsConnection, formula.Properties.Identifier, formula.Properties.Formula);
                }
            }
            foreach (MonitoringFormulaDO formula in m_Updated.m_MonitoringF)
            {
                BuildFormulaDependence(m_TrsConnection, formula.Properties.Identifier, formula.Properties.Formula);
            }
        }

        /// <summary>
        /// Public and static so it can run on any transaction connection. Each regex match runs the
        /// same query: from the channels the formula is linked to, it finds Parameter-valued
        /// parameters of the match's signal type on those channels. Results are collected and
        /// inserted only after the reader and command are disposed, because SqlClient does not
        /// allow a second command on a connection while a reader is open unless MARS is enabled.
        /// </summary>
        public static void BuildFormulaDependence(SQLTransactConnection connection, Guid formulaParameterSettingID,
            string formulaText)
        {
            List<FormulaDependence> dependencies = new List<FormulaDependence>();

            // IgnoreCase here and ToUpper below let references in any letter case reach the cases
            // in the switch.
            Regex regex = new Regex(Formulas.ExpressionPoint, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(formulaText);

            const string SQL = @"
                    SELECT PSWAVE.PARAMETER_SETTING_ID, CS.CHANNEL_SETTING_ID
                    FROM TPARAMETER_SETTINGS PS
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON  CPL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL2 ON  CPL2.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PSWAVE ON PSWAVE.PARAMETER_SETTING_ID = CPL2.PARAMETER_SETTING_ID AND
                        @SIGNAL_TYPE_ID = PSWAVE.SIGNAL_TYPE_ID AND
                        PSWAVE.VALUE_TYPE_ID = {0:d}
                    WHERE PS.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID";

            // {0:d} puts the numeric value of ValueTypes.Parameter directly into the SQL text.
            using (SqlCommand command = connection.CreateCommand(
                    string.Format(SQL, ValueTypes.Parameter)))
            {
                command.Parameters.Add("@PARAMETER_SETTING_ID", SqlDbType.UniqueIdentifier);
                command.Parameters.Add("@SIGNAL_TYPE_ID", SqlDbType.Int);


                foreach (Match match in matches)
                {
                    SignalTypes signalType = SignalTypes.Wave;
                    bool getParamSettingID = false;

                    // WAV and ENV record both channel and parameter ids, for the wave and envelope
                    // signals. ENVPARAMS records envelope channels only. Any other match uses the
                    // wave signal and records channels only, with Guid.Empty as the parameter.
                    switch (match.Value.ToUpper())
                    {
                        case "WAV":
                            getParamSettingID = true;
                            break;
                        case "ENV":
                            getParamSettingID = true;
                            signalType = SignalTypes.Envelope;
                            break;
                        case "ENVPARAMS":
                            signalType = SignalTypes.Envelope;
                            break;
                        default:
                            break;
                    }

                    // The parameters are set again for each match because the signal type can
                    // change; the formula id is the same for every match.
                    command.Parameters["@PARAMETER_SETTING_ID"].Value = formulaParameterSettingID;
                    command.Parameters["@SIGNAL_TYPE_ID"].Value = signalType;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Column values are turned into strings and parsed back into Guid
                            // values.
                            Guid channelSettingID = new Guid(reader["CHANNEL_SETTING_ID"].ToString());
                            Guid parameterSettingID = getParamSettingID ? new Guid(reader["PARAMETER_SETTING_ID"].ToString()) : Guid.Empty;
                            dependencies.Add(new FormulaDependence(channelSettingID, parameterSettingID));
                        }
                    }
                }
            }

            // Repeated references are not removed from the list; two WAV matches, for example,
            // give the same rows twice. InsertDependence skips rows that already exist.
            foreach (FormulaDependence dependence in dependencies)
            {
                InsertDependence(connection, formulaParameterSettingID, dependence.ChannelSettingID,
                    dependence.ParameterSettingID);
            }
        }

        /// <summary>
        /// Inserts a dependency row unless an identical one exists, so repeated calls with the same
        /// values leave a single row. POINT_ID is always written as Guid.Empty.
        /// </summary>
        private static void InsertDependence(SQLTransactConnection connection, Guid formulaParameterSettingID,
            Guid channelSettingID, Guid parameterSettingID)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = connection.CreateCommand(
@"IF NOT EXISTS(
            	            SELECT * FROM TFORMULA_DEPENDENCIES
            	            WHERE
		                            FORMULA_PARAMETER_SETTING_ID = @FORMULA_PARAMETER_SETTING_ID AND 
		                            POINT_ID = @POINT_ID AND
		                            CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND
            		                PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID
                            )
                            BEGIN
                            INSERT INTO TFORMULA_DEPENDENCIES(FORMULA_PARAMETER_SETTING_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID) VALUES
                            (@FORMULA_PARAMETER_SETTING_ID, @POINT_ID, @CHANNEL_SETTING_ID, @PARAMETER_SETTING_ID)
                            END");

                cmd.Parameters.AddWithValue("@FORMULA_PARAMETER_SETTING_ID", formulaParameterSettingID);
                cmd.Parameters.AddWithValue("@POINT_ID", Guid.Empty);
                cmd.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettingID);
                cmd.Parameters.AddWithValue("@PARAMETER_SETTING_ID", parameterSettingID);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes every dependency row of one formula. CommandTimeout 0 lets the delete run
        /// without a time limit.
        /// </summary>
        private void DeleteDependencies(Guid parameterSettingID)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"
                                            DELETE FROM TFORMULA_DEPENDENCIES
                                            WHERE FORMULA_PARAMETER_SETTING_ID = @FORMULA_PARAMETER_SETTING_ID");
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@FORMULA_PARAMETER_SETTING_ID", parameterSettingID);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        #endregion Methods
    }
}
