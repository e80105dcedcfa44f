/*
 * Builds per-connection caches of the measurement configuration for one workshop and the machines
 * in it, then answers the importer's questions about where incoming inspection data belongs.
 * SetCurrentWShop loads the workshop and its device-number-to-machine map. SetCurrentMachine runs
 * ReadMachineInfo, which builds a machine model once through a chain of SQL readers, using the
 * session temp tables #LoadedModels and #Models, and gives each machine a clone of it. The
 * SetCurrent*Point and SetCurrentChannel calls then narrow m_CurrentPoint and m_CurrentChannel,
 * which the Find* matchers read and the IImportLogger methods flag as imported. ReInitialize must
 * run before any loading because it creates #LoadedModels, and Clear drops every cache so the
 * object can move to another connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// This class is the per-connection lookup context for an inspection import. It loads workshop,
    /// machine, model, point, channel and parameter settings from the database into caches, and it
    /// answers the importer's matching queries against the current workshop, machine, point and
    /// channel. It is stateful and must be used in the order SetCurrentWShop, SetCurrentMachine,
    /// SetCurrent*Point, SetCurrentChannel.
    /// </summary>
    internal class DBMetaProvider : IImportContext, IInspDataFinder, IORDataFinder,
        IDeviceDataFinder, ILongSignalDataFinder, IImportLogger, IAPFDataFinder, IBumpTestDataFinder
    {
        # region Dictionaries&&indexes

        /// <summary>
        /// These caches are shared across all machines loaded on one connection and are filled once
        /// per element model.
        /// </summary>
        private readonly Dictionary<Guid, ModelPointCache> m_ModelPointByIdentifier =
            new Dictionary<Guid, ModelPointCache>();
        /// <summary>
        /// Wave settings are keyed by the parameter setting id read from column 7 of the wave
        /// query, not by the channel. Because ReadModelPointsChannels checks ContainsKey before
        /// creating an entry, each WaveSettingCache channel that references the same parameter
        /// setting points at one shared WaveProperties object. A change made through one channel's
        /// SignalWave is therefore seen by every other channel using that setting on this
        /// connection.
        /// </summary>
        private readonly Dictionary<Guid, WaveProperties> m_WavesByIdentifier =
            new Dictionary<Guid, WaveProperties>();
        /// <summary>
        /// Envelope settings are keyed by parameter setting id in the same way as waves. Each entry
        /// is created once by ReadEnvelopeModelPointsChannels, and ReadPassBands then appends its
        /// pass bands to that same instance. Every envelope channel that references the setting
        /// therefore sees the same filter list when FindEnvelope compares bands.
        /// </summary>
        private readonly Dictionary<Guid, EnvelopeProperties> m_EnvelopeByIdentifier =
            new Dictionary<Guid, EnvelopeProperties>();
        /// <summary>
        /// This is a flat index of every wave and envelope channel cache by channel setting id,
        /// filled only by the two channel readers. ReadModelControlParameters reaches channels
        /// through its indexer, so every channel that a loaded control parameter links to must
        /// already be here. A link to a channel that was not read as wave or envelope would throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Guid, VibroChannelCache> m_ChannelsByID =
            new Dictionary<Guid, VibroChannelCache>();
        /// <summary>
        /// Control parameters are keyed by parameter setting id and built once per setting, on the
        /// first row that names it. The same ParameterCache object is then attached to every
        /// channel the setting is linked to. ReadPhases and the rem-band pass after the main reader
        /// also reach parameters through this map, so they depend on ReadModelControlParameters
        /// having run first.
        /// </summary>
        private readonly Dictionary<Guid, ParameterCache> m_ParametersByID =
            new Dictionary<Guid, ParameterCache>();
        /// <summary>
        /// This maps a phase parameter id to the id of the parameter that owns the phase.
        /// ReadPhases fills it, and only phases whose owner is in m_ParametersByID get an entry.
        /// </summary>
        private readonly Dictionary<Guid, Guid> m_ParentParByPhases =
            new Dictionary<Guid, Guid>();
        /// <summary>
        /// This holds fully built machine models keyed by model setting id. Machines get clones of
        /// them.
        /// </summary>
        private readonly Dictionary<Guid, MachineModelCache> m_MachineModels =
            new Dictionary<Guid, MachineModelCache>();
        /// <summary>
        /// This maps a device's logical number to its machine for the current workshop.
        /// </summary>
        private readonly Dictionary<Int32, Guid> m_DevNumbersMachine =
            new Dictionary<int, Guid>();
        /// <summary>
        /// These are the element model ids returned by the last QueryElementModels call, meaning
        /// only those not already loaded on this connection. ReadMachineInfo treats an empty list
        /// as a signal to skip the model-level readers, since their rows would all be already
        /// cached.
        /// </summary>
        private readonly List<Guid> m_CurrentElementModels =
            new List<Guid>();
        # endregion

        #region privateVar
        # region Wrappers
        protected OperationHandler m_CurrentOperationHandler;
        protected RefTableUnits m_RefTableUnits;
        protected RefTableDirections m_RefTableDirections;
        /// <summary>
        /// Every query is created on this connection. It must be the session that ran
        /// CreateModelsTmpTable, because the #LoadedModels and #Models temp tables exist only
        /// inside that session.
        /// </summary>
        protected SQLTransactConnection m_CurrentSQLConnection;
        /// <summary>
        /// This receives the not-found warnings written by GetShopInfoFromDB and QueryMachine. It
        /// is null between Clear and the next ReInitialize.
        /// </summary>
        protected MessageWriter m_MWriter;
        # endregion

        // CurrentMachine
        private MachineCache m_CurrentMachineCache;
        /// <summary>
        /// This is the point chosen by the last successful SetCurrentPoint, SetCurrentTachoPoint or
        /// SetCurrentSAUPoint, taken from the model held by the current machine. Each of those
        /// calls resets it and m_CurrentChannel to null before the lookup, so a failed call leaves
        /// no point selected.
        /// </summary>
        private MachinePointCache m_CurrentPoint;
        /// <summary>
        /// This is the channel chosen by SetCurrentChannel or, for tacho and SAU points, by
        /// FindParameter. The IImportLogger flag setters write HaveData through this reference, so
        /// the flags land on the channel caches reachable from the current machine's model.
        /// </summary>
        private ChannelCache m_CurrentChannel;
        /// <summary>
        /// The workshop is fixed by the first successful SetCurrentWShop. A non-null value is the
        /// first precondition checked by SetCurrentMachine and the point and channel setters.
        /// </summary>
        private InspWShopDO m_CurrentWShop;
        private Guid m_CurrentMachineModelId;
        /// <summary>
        /// This is the model being built, or the template fetched from m_MachineModels. The readers
        /// write into this object, while the current machine holds a clone of it.
        /// </summary>
        private MachineModelCache m_CurrentMachineModel;

        // Константы
        private readonly RefTableUnit[] m_ParamFromVibroGroupUnits;
        #endregion

        #region Constructors
        /// <summary>
        /// The unit and direction reference tables are kept for the life of the object. Units serve
        /// the convertibility checks and ParameterCache and LongSignalCache construction, and
        /// directions give the symbols used in report and parameter strings.
        /// </summary>
        public DBMetaProvider(RefTableUnits refTableUnits, RefTableDirections refTableDirections)
        {
            m_RefTableUnits = refTableUnits;
            m_RefTableDirections = refTableDirections;
            // The units are taken once in the notation current at construction. FindWave treats
            // incoming units from this group as matching the configured unit.
            m_ParamFromVibroGroupUnits = m_RefTableUnits.GetUnits(m_RefTableUnits.GetCurrentNotation(), UnitGroups.ParamFromVibro);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// This binds the provider to a connection, handler and message writer.
        /// CreateModelsTmpTable executes a command at the end, so the connection must already be
        /// usable when this is called, and the fields must be set first because that method reads
        /// m_CurrentSQLConnection.
        /// </summary>
        public void ReInitialize(SQLTransactConnection sqlConnection, OperationHandler currentHandler, MessageWriter mWriter)
        {
            m_MWriter = mWriter;
            m_CurrentOperationHandler = currentHandler;
            m_CurrentSQLConnection = sqlConnection;
            // The temp table is created on the connection just supplied. Temp tables are per
            // session, so this must run again whenever the connection changes.
            CreateModelsTmpTable();
        }

        /// <summary>
        /// Clear drops every cache tied to the connection and the current workshop. It must be
        /// paired with ReInitialize before reuse, because #LoadedModels on the next connection must
        /// agree with the empty dictionaries.
        /// </summary>
        public void Clear()
        {
            // With the connection, handler and writer dropped, any query or warning attempted
            // before the next ReInitialize would fail on a null reference.
            m_CurrentSQLConnection = null;
            m_CurrentOperationHandler = null;
            m_MWriter = null;

            // The selection state is reset, so the next SetCurrentWShop takes its loading path
            // again instead of only comparing codes.
            m_CurrentWShop = null;
            m_CurrentMachineCache = null;
            m_CurrentPoint = null;
            m_CurrentChannel = null;
            m_CurrentMachineModel = null;

            // The shared caches are emptied together with m_MachineModels. Any entry left behind
            // would make the readers' Add calls throw once a fresh #LoadedModels reports the same
            // element models as new again.
            m_ModelPointByIdentifier.Clear();
            m_WavesByIdentifier.Clear();
            m_EnvelopeByIdentifier.Clear();
            m_ChannelsByID.Clear();
            m_ParametersByID.Clear();
            m_ParentParByPhases.Clear();
            m_MachineModels.Clear();
            m_CurrentElementModels.Clear();
            m_DevNumbersMachine.Clear();
        }
        #endregion

        #region  Private methods
        /// <summary>
        /// This formats a machine for warning text as the name followed by number, short id and
        /// identifier, each in brackets. For a machine given only by number 3 and named Pump, the
        /// short id is still -1, so the text begins "Pump [3][-1]".
        /// </summary>
        static private string GetMachineFullID(InspMachineDO machine)
        {
            return string.Format("{0} [{1}][{2}][{3}]", machine.Properties.Name, machine.Properties.Number, machine.ShortMachineID, machine.Properties.Identifier);

        }

        /// <summary>
        /// This formats organization, plant and shop as name[code] joined by slashes. An
        /// organization Org with code 1, plant Plant with code 2 and shop Shop with code 3 give
        /// "Org[1]/Plant[2]/Shop[3]".
        /// </summary>
        static private string GetShopPath(Organization organization, Plant plant, WorkShop shop)
        {
            return string.Format("{0}[{1}]/{2}[{3}]/{4}[{5}]", organization.Name, organization.Code, plant.Name, plant.Code, shop.Name, shop.Code);
        }

        /// <summary>
        /// The result is "org [code] / plant [code] / shop [code] / machine [number] / point:
        /// number direction suffix / parameter". An empty string is returned whenever the point,
        /// the channel or the parameter is not found in the current model.
        /// </summary>
        string InspectionParameterString(InspParameterFullIDDO subject)
        {
            // The address prefix is built from the current workshop and machine before any lookup.
            // Every miss below returns an empty string and discards it, so callers get either a
            // full path or nothing.
            var res = m_CurrentWShop.ParentOrganization.Name
                + " [" + m_CurrentWShop.ParentOrganization.Code.ToString() + "] / " +
                m_CurrentWShop.ParentPlant.Name
                + " [" + m_CurrentWShop.ParentPlant.Code.ToString() + "] / " +
                m_CurrentWShop.Properties.Name
                + " [" + m_CurrentWShop.Properties.Code.ToString() + "] / " +
                m_CurrentMachineCache.Properties.Name
                + " [" + m_CurrentMachineCache.Properties.Number.ToString() + "] / ";

            // The point, channel and parameter are looked up in the model held by the current
            // machine, so only configuration loaded for that machine can produce a name.
            var mmCache = m_CurrentMachineCache.MachineModel;

            MachinePointCache pntCache;
            // Vibro, tacho and SAU point indexes are tried in that order. The first index that
            // holds the point id leaves its point in pntCache, and a point in none of them ends
            // the method with an empty string.
            if (!mmCache.VibroPoints.TryGetValue(subject.PointID, out pntCache) &&
                !mmCache.TachoPoints.TryGetValue(subject.PointID, out pntCache) &&
                !mmCache.SAUPoints.TryGetValue(subject.PointID, out pntCache))
                return "";
            // The point part is the point-setting name, a colon and the machine point number, for
            // example "Bearing: 5".
            res += pntCache.PointSettings.Properties.Name + ": "
                + pntCache.Properties.Number.ToString();

            ChannelCache chCache;
            if (!pntCache.PointSettings.Channels.TryGetValue(subject.ChannelID, out chCache))
                return "";
            // The direction enum is turned into its display symbol through the reference table and
            // followed by the point-setting suffix.
            RefTableDirection direction = m_RefTableDirections.GetDirection(chCache.Properties.Direction);
            res += " " + direction.NameSymbol + " " + pntCache.PointSettings.Properties.Suffix;
            // For a wave channel, the parameter id can be the wave itself, a phase, or a control
            // parameter, and it is checked in that order, so a wave id is never looked up among
            // the control parameters.
            if (chCache.SignalType == SignalTypes.Wave)
            {
                WaveSignalCache waveSignalCache = chCache as WaveSignalCache;

                if (waveSignalCache.SignalWave.Identifier == subject.ParameterID)
                {
                    res += " / " + ResourceLoaderStr.GetString("StoreInspection2DBOperation_Wave");
                    return res;
                }
                Guid parentParID;
                // A phase id is shown as its parent parameter name followed by the phase label.
                if (m_ParentParByPhases.TryGetValue(subject.ParameterID, out parentParID))
                {
                    ParameterCache parentParCache;
                    if (waveSignalCache.ControlParameters.TryGetValue(parentParID, out parentParCache))
                    {
                        res += " / " + parentParCache.Properties.Name + " / " +
                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_Phase");
                        return res;
                    }
                    return "";
                }
                else
                {
                    // A non-phase id must be one of this channel's control parameters, and its
                    // configured name is appended.
                    Guid parID = subject.ParameterID;
                    ParameterCache parCache;
                    if (waveSignalCache.ControlParameters.TryGetValue(parID, out parCache))
                    {
                        res += " / " + parCache.Properties.Name;
                        return res;
                    }
                    return "";
                }
            }
            else if (chCache.SignalType == SignalTypes.Envelope)
            {
                // Envelope channels have no phase branch. The id is either the envelope itself or
                // one of its control parameters.
                EnvelopeSignalCache envSignalCache = chCache as EnvelopeSignalCache;
                if (envSignalCache.SignalEnvelope.Identifier == subject.ParameterID)
                {
                    res += " / " + ResourceLoaderStr.GetString("StoreInspection2DBOperation_Envelope");
                    return res;
                }
                Guid parID = subject.ParameterID;
                ParameterCache parCache;
                if (envSignalCache.ControlParameters.TryGetValue(parID, out parCache))
                {
                    res += " / " + parCache.Properties.Name;
                    return res;
                }
                return "";
            }
            else if (chCache.SignalType == SignalTypes.Tacho ||
                     chCache.SignalType == SignalTypes.Sau)
            {
                // Tacho and SAU channels carry a single signal parameter, so its name is appended
                // without comparing subject.ParameterID to it.
                TachoSAUChannelCache dcCache = chCache as TachoSAUChannelCache;
                res += " / " + dcCache.SignalParameter.Name;
                return res;
            }
            // Any other signal type gives an empty string.
            return "";
        }



        /// <summary>
        /// The shop is found by the triple of codes, and only the first row is used. The caller's
        /// objects are filled in place, and a warning is written when nothing matches.
        /// </summary>
        private bool GetShopInfoFromDB(ref Organization organization, ref Plant plant, ref WorkShop shop)
        {
            // The result is taken from the first reader.Read(). The warning below is written only
            // after the finally block has closed the reader and disposed the command.
            bool res;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                
                // Organization, plant and shop are joined and filtered by their three codes. The
                // twelve selected columns are read back by position, so the SELECT order and the
                // reader indexes below must stay in step.
                cmd = m_CurrentSQLConnection.CreateCommand(@"SELECT 
                                        ORG.ORGANIZATION_ID AS OrgUId,
                                        ORG.ORDER_NUMBER AS OrgOrderNum,
                                        ORG.NAME AS OrgName,
                                        ORG.COMMENT AS OrgComment,
                                        PLANT.PLANT_ID AS PlantUId,
                                        PLANT.ORDER_NUMBER AS PlantOrderNum,
                                        PLANT.NAME AS PlantName,
                                        PLANT.COMMENT AS PlantComment,
                                        SHOP.SHOP_ID AS ShopUId,
                                        SHOP.ORDER_NUMBER AS ShopOrderNum,
                                        SHOP.NAME AS ShopName,
                                        SHOP.COMMENT AS ShopComment
                                    FROM
                                        TSHOPS SHOP
                                            JOIN TPLANTS PLANT ON SHOP.PLANT_ID=PLANT.PLANT_ID
                                            JOIN TORGANIZATIONS ORG ON PLANT.ORGANIZATION_ID=ORG.ORGANIZATION_ID
                                    WHERE
                                        SHOP.CODE=@ShopCode AND
                                        PLANT.CODE=@PlantCode AND
                                        ORG.CODE=@OrgCode");

                cmd.Parameters.AddWithValue("OrgCode", organization.Code);
                cmd.Parameters.AddWithValue("PlantCode", plant.Code);
                cmd.Parameters.AddWithValue("ShopCode", shop.Code);
                reader = cmd.ExecuteReader();

                res = reader.Read();

                if (res)
                {
                    // Identifiers, order numbers, names and comments are written into the caller's
                    // objects. The comment columns are read with GetString without a null test, so
                    // they are expected to be non-null.
                    organization.Identifier = reader.GetGuid(0);
                    organization.OrderNumer = reader.GetInt32(1);
                    organization.Name = reader.GetString(2);
                    organization.Comments = reader.GetString(3);
                    plant.Identifier = reader.GetGuid(4);
                    plant.OrderNumer = reader.GetInt32(5);
                    plant.Name = reader.GetString(6);
                    plant.Comments = reader.GetString(7);

                    shop.Identifier = reader.GetGuid(8);
                    shop.OrderNumer = reader.GetInt32(9);
                    shop.Name = reader.GetString(10);
                    shop.Comments = reader.GetString(11);

                }
            }
            finally
            {
                // The reader and command are released in finally so that an exception does not
                // leave the reader open. An open reader would block the next command on this
                // connection unless MARS is enabled.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
            // The warning uses the caller's objects. On a miss, nothing was overwritten, so the
            // names shown are the caller's own values with the codes that failed to match.
            if (!res)
            {
                m_MWriter.WriteWarning(string.Format(ResourceLoaderStr.GetString("StoreInspection2DBOperation_WShNotFount"),
                    GetShopPath(organization, plant, shop)), ResourceLoaderStr.GetString("StoreInspection2DBOperation_WShNotFountR"), "");
            }

            return res;
        }

        /// <summary>
        /// The machine is looked up in the current shop by number, identifier or short id, in that
        /// priority. Only the first key that is set is used. The model id goes to
        /// m_CurrentMachineModelId, and ReadMachineInfo depends on that.
        /// </summary>
        private bool QueryMachine(ref InspMachineDO subject)
        {
            // The method returns early with false when no key is set, and then writes no warning.
            // Only a query that returns no row leads to the warning at the end.
            bool res;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // The base query is filtered by the current shop, and exactly one key condition is
                // appended below before the command is created.
                string query =
                @"SELECT
                        MACHINE_ID AS Identifier,
                        ORDER_ID AS OrderNumer,
                        NUMBER AS Number,
                        SERIAL_NUMBER AS SerialNumber,
                        NAME AS Name,
                        COMMENT AS Comments,
                        SHORT_MACHINE_ID AS ShortID,
                        IS_SEND_MAIL as MustSend,
                        MACHINE_MODEL_SETTING_ID AS MachModelID
                    FROM
                        TMACHINES
                    WHERE
                        SHOP_ID=@ShopID ";

                // Number -1 means no number was given. With Number 7 the query gets "AND NUMBER =
                // @ID", and Identifier and ShortMachineID are ignored even when they are set.
                if (subject.Properties.Number != -1)
                {
                    query = query + " AND NUMBER = @ID";
                    cmd = m_CurrentSQLConnection.CreateCommand(query);
                    cmd.Parameters.AddWithValue("@ShopID", m_CurrentWShop.Properties.Identifier);
                    cmd.Parameters.AddWithValue("@ID", subject.Properties.Number);
                }
                else if (subject.Properties.Identifier != Guid.Empty)
                {
                    query = query + " AND MACHINE_ID = @ID";
                    cmd = m_CurrentSQLConnection.CreateCommand(query);
                    cmd.Parameters.AddWithValue("@ShopID", m_CurrentWShop.Properties.Identifier);
                    cmd.Parameters.AddWithValue("@ID", subject.Properties.Identifier);
                }
                else if (subject.ShortMachineID != -1)
                {
                    query = query + " AND SHORT_MACHINE_ID = @ID";
                    cmd = m_CurrentSQLConnection.CreateCommand(query);
                    cmd.Parameters.AddWithValue("@ShopID", m_CurrentWShop.Properties.Identifier);
                    cmd.Parameters.AddWithValue("@ID", subject.ShortMachineID);
                }
                else
                {
                    // The finally block still runs on this path, with cmd and reader both null, so
                    // nothing is disposed and no warning is written.
                    return false;
                }

                reader = cmd.ExecuteReader();

                res = reader.Read();

                if (res)
                {
                    // Every column is written back into the caller's DO. A machine found by number
                    // therefore also gets its identifier, short id and the other stored values.
                    subject.Properties.Identifier = reader.GetGuid(0);
                    subject.Properties.Number = reader.GetInt32(2);
                    subject.Properties.OrderNumer = reader.GetInt32(1);
                    subject.Properties.Name = reader.GetString(4);
                    subject.Properties.SerialNumber = reader.GetString(3);
                    subject.Properties.Comments = reader.GetString(5);
                    subject.ShortMachineID = reader.GetInt32(6);
                    // IS_SEND_MAIL is read as a 16-bit value, and any non-zero value counts as
                    // true.
                    subject.MustSend = (reader.GetInt16(7) != 0);
                    // The model id goes into a field rather than onto the DO. ReadMachineInfo
                    // reads it right after this call to decide between the cached model and a
                    // fresh load.
                    m_CurrentMachineModelId = reader.GetGuid(8);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
            // A miss is reported with the caller's keys and the shop path. ReadMachineInfo then
            // returns false and leaves m_CurrentMachineCache null.
            if (!res)
            {
                m_MWriter.WriteWarning(string.Format(ResourceLoaderStr.GetString("StoreInspection2DBOperation_MachNotFound"), GetMachineFullID(subject),
                    GetShopPath(m_CurrentWShop.ParentOrganization, m_CurrentWShop.ParentPlant, m_CurrentWShop.Properties)),
                    ResourceLoaderStr.GetString("StoreInspection2DBOperation_MachNotFoundR"), "");
            }

            return res;
        }

        /// <summary>
        /// This fills #Models with those element models of the current machine model that are new
        /// to the connection and copies their ids into m_CurrentElementModels. The following
        /// readers join on #Models.
        /// </summary>
        private void QueryElementModels()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // #Models is dropped and recreated for each machine model. The later readers join
                // on it, so it must hold only the element models being loaded now.
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                    IF OBJECT_ID('tempdb..#Models') IS NOT NULL DROP TABLE #Models");
                // The DROP and the CREATE run as separate commands. Each command is disposed and
                // the field is nulled before the next one is created, so finally never disposes a
                // command twice.
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                cmd = null;

                cmd = m_CurrentSQLConnection.CreateCommand(@"
                    CREATE TABLE #Models
                    (
                        tmpIdentifier uniqueidentifier                        
                    )");
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                cmd = null;

                // This is one batch. It fills #Models with the new element models, records them in
                // #LoadedModels so a later machine model skips them, and returns the new set.
                // GROUP BY removes duplicates when one element model appears more than once in a
                // machine model. The NOT IN relies on #LoadedModels created in ReInitialize, so
                // ReInitialize must run before the first machine on a connection.
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                    INSERT INTO  #Models
                    SELECT
                        ELEMENT_MODEL_SETTING_ID as tmpIdentifier 
                      FROM 
                        TELEMENT_MODEL_IN_MM_SETTINGS
                      WHERE
                        MACHINE_MODEL_SETTING_ID = @MachineModelID 
                        AND ELEMENT_MODEL_SETTING_ID NOT IN(SELECT tmpIdentifier FROM #LoadedModels)
                      GROUP BY  ELEMENT_MODEL_SETTING_ID

                    INSERT INTO #LoadedModels 
                        SELECT * FROM #Models


                    SELECT * FROM #Models");

                cmd.Parameters.AddWithValue("@MachineModelID", m_CurrentMachineModelId);
                reader = cmd.ExecuteReader();

                // The list is cleared right before reading, so it holds only the element models
                // new to this machine model, even when the query returns no rows.
                m_CurrentElementModels.Clear();
                while (reader.Read())
                {
                    m_CurrentElementModels.Add(reader.GetGuid(0));
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This creates a fresh MachineModelCache for m_CurrentMachineModelId and fills its three
        /// vibro point indexes from the TPOINT rows linked through the element models of this
        /// machine model.
        /// </summary>
        private void QueryMachinePoints()
        {
            m_CurrentMachineModel = new MachineModelCache();

            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                // Points come from every element model of the machine model, not only from the new
                // ones in #Models. Their point settings must therefore already be in
                // m_ModelPointByIdentifier, either from this load or from an earlier machine model
                // on the connection, or the indexer below throws.
                cmd = m_CurrentSQLConnection.CreateCommand(
                    @"SELECT
                PT.POINT_ID,PT.SHORT_POINT_ID,PT.POINT_SETTING_ID,
                PT.POINT_NUMBER,PT.COMMENT AS POINT_COMMENT
            FROM TPOINT PT
                JOIN TPOINT_ELEMENT_MM_LINKS ELMSL ON PT.POINT_ID = ELMSL.POINT_ID
                JOIN TELEMENT_MODEL_IN_MM_SETTINGS ELMS ON ELMS.ELEMENT_MODEL_IN_MM_SETTING_ID = ELMSL.ELEMENT_MODEL_IN_MM_SETTING_ID
            WHERE ELMS.MACHINE_MODEL_SETTING_ID = @MachineModelID");
                cmd.Parameters.AddWithValue("@MachineModelID", m_CurrentMachineModelId);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    MachinePoint point = new MachinePoint();
                    point.Identifier = reader.GetGuid(0);
                    point.Number = reader.GetInt32(3);
                    point.OrderNumer = reader.GetInt32(1);
                    // A NULL point comment becomes an empty string.
                    point.Comments = (reader.IsDBNull(4)) ? "" : reader.GetString(4);
                    Guid pntSetID = reader.GetGuid(2);

                    MachinePointCache res = new MachinePointCache();
                    res.Properties = point;
                    // Each machine point gets its own clone of the shared model point. HaveData
                    // flags and tacho links then stay per machine point even when several points
                    // share one point setting.
                    res.PointSettings = m_ModelPointByIdentifier[pntSetID].Clone() as ModelPointCache;

                    // A point is indexed three ways: by id, by POINT_NUMBER and by SHORT_POINT_ID
                    // (stored in OrderNumer). Each index must be unique within the model, or Add
                    // throws. The SetCurrent*Point methods try them in the order number, short id,
                    // then id.
                    m_CurrentMachineModel.VibroPoints.Add(point.Identifier, res);
                    m_CurrentMachineModel.VibroPointsByNumber.Add(point.Number, res);
                    m_CurrentMachineModel.VibroPointsByShortID.Add(point.OrderNumer, res);
                }

                // The model is registered before tacho, relations and devices are added. Those
                // steps mutate the same object, so the cached entry ends up complete.
                m_MachineModels.Add(m_CurrentMachineModelId, m_CurrentMachineModel);

            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This creates one empty ModelPointCache per point setting of the element models in
        /// #Models. The channel readers then add channels to these entries through the indexer, so
        /// this must run before them.
        /// </summary>
        private void QueryElementPoints()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // If one point setting were linked to two element models in #Models, it would come
                // back twice and the Add below would throw on the second row.
                cmd = m_CurrentSQLConnection.CreateCommand(@"SELECT PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT
                FROM TPOINT_SETTINGS PNTS
                JOIN TPOINT_EM_SETTINGS_LINKS PESL ON PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                JOIN #Models tmp ON tmp.tmpIdentifier = PESL.ELEMENT_MODEL_SETTING_ID
                ORDER BY
                    PNTS.ORDER_ID");
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    ModelPointProperties properties = new ModelPointProperties();
                    ModelPointCache propData = new ModelPointCache();

                    properties.Identifier = reader.GetGuid(1);
                    properties.Name = reader.GetString(2);
                    properties.Suffix = reader.GetString(3);
                    properties.Comments = reader.IsDBNull(4) ? "" : reader.GetString(4);
                    properties.PointOrderNumber = reader.GetInt32(0);
                    properties.ResetChangeFlag();

                    propData.Properties = properties;

                    m_ModelPointByIdentifier.Add(properties.Identifier, propData);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This reads every wave channel of the point settings in #Models. It attaches a
        /// WaveSignalCache to the point setting's Channels map and registers it in the point's
        /// by-direction index and in the flat m_ChannelsByID index.
        /// </summary>
        private void ReadModelPointsChannels()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                // The inner joins keep only channels whose parameter has a wave setting and a
                // spectrum setting, so channels without them are not read here.
                cmd = m_CurrentSQLConnection.CreateCommand(@"SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID,
                    PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME AS PNAME, 
                    PS.COMMENT, PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID, 
                    WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_ATTENUATION, 
                    WS.WAVE_AVERAGE_TYPE_ID, WS.WAVE_AVERAGE_SYNC_TYPE_ID, 
                    WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY, WS.SAMPLES,
                    SS.SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID,
                    PESL.ELEMENT_MODEL_SETTING_ID
                FROM
                    TCHANNEL_SETTINGS(NOLOCK) CS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TWAVE_SETTINGS(NOLOCK) WS ON PS.PARAMETER_SETTING_ID=WS.PARAMETER_SETTING_ID
                        JOIN TSPECTRUM_SETTINGS(NOLOCK) SS ON WS.WAVE_SETTING_ID=SS.WAVE_SETTING_ID
                        JOIN #Models tmp ON tmp.tmpIdentifier = PESL.ELEMENT_MODEL_SETTING_ID
                ORDER BY
                    PESL.ELEMENT_MODEL_SETTING_ID,CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER");

                reader = cmd.ExecuteReader();

                // The rows are ordered by element model, point setting and channel number. The
                // wave properties are rebuilt or fetched only when the point setting or column-32
                // key changes from the previous row. Consecutive rows of the same point setting
                // otherwise reuse waveProperties. Starting both keys at Guid.Empty makes the first
                // row always take the branch.
                Guid pointSetIdentifier = Guid.Empty, waveSettingIdentifier = Guid.Empty;
                WaveProperties waveProperties = null;
                while (reader.Read())
                {
                    ChannelProperties channelProperties = new ChannelProperties();
                    // Each row makes a new channel cache. A channel setting linked to two wave
                    // parameters would give two rows with one channel id, and the Channels.Add
                    // below would then throw.
                    WaveSignalCache cacheObj = new WaveSignalCache();

                    cacheObj.SignalType = SignalTypes.Wave;

                    // Column 0 is the point setting, and column 32 is
                    // PESL.ELEMENT_MODEL_SETTING_ID. Together they drive the change test below.
                    Guid currentPointSetIdentifier = reader.GetGuid(0);
                    Guid waveSettingOfWave = reader.GetGuid(32);

                    channelProperties.OrderNumer = reader.GetInt32(1);
                    channelProperties.Identifier = reader.GetGuid(2);
                    channelProperties.Name = reader.GetString(3);
                    channelProperties.Direction = (DirectionTypes)reader.GetInt32(4);
                    channelProperties.SyncroId = reader.GetInt32(5);

                    // Take rows (P1,E1), (P1,E1), (P2,E1). The properties are built or fetched on
                    // rows 1 and 3, while row 2 reuses the waveProperties left by row 1.
                    if (currentPointSetIdentifier != pointSetIdentifier ||
                        waveSettingIdentifier != waveSettingOfWave)
                    {
                        // Column 7 is the parameter setting id, which serves as the key and
                        // identifier of the shared WaveProperties.
                        Guid currentWaveSetting = reader.GetGuid(7);
                        // One wave setting can be reached from several channels or element models.
                        // The first instance is kept in m_WavesByIdentifier and shared by every
                        // channel that references it.
                        if (!m_WavesByIdentifier.ContainsKey(currentWaveSetting))
                        {
                            waveProperties = new WaveProperties();
                            waveProperties.Identifier = currentWaveSetting;
                            waveProperties.Name = reader.GetString(8);
                            waveProperties.Comments = reader.IsDBNull(9) ? "" : reader.GetString(9);

                            // DataSize is read from column 12 and DataType from column 11,
                            // matching DATA_SIZE_ID and DATA_TYPE_ID in the SELECT list, which
                            // lists the type first.
                            waveProperties.DataSize = (DataSizes)reader.GetInt32(12);
                            waveProperties.DataType = (DataTypes)reader.GetInt32(11);
                            waveProperties.ParameterValueType = (ValueTypes)reader.GetInt32(13);
                            waveProperties.UnitType = (UnitTypes)reader.GetInt32(14);

                            waveProperties.OrderNumer = reader.GetInt32(6);
                            // IS_CALCULATED is read as a 16-bit value, and any non-zero value
                            // counts as calculated.
                            waveProperties.IsCalculated = !(reader.GetInt16(10) == 0);
                            waveProperties.AverageNumber = reader.GetInt32(15);
                            waveProperties.AverageAttenuation = reader.GetFloat(16);
                            waveProperties.AverageType = (AverageTypes)reader.GetInt32(17);
                            waveProperties.AverageSyncType = (SyncTypes)reader.GetInt32(18);
                            waveProperties.HighFrequency = reader.GetFloat(19);
                            waveProperties.LowFrequency = reader.GetFloat(20);
                            waveProperties.Samples = reader.GetInt32(21);

                            // The spectrum fields come from columns 22 to 31, the
                            // TSPECTRUM_SETTINGS part of the SELECT, and are written into the
                            // Spectrum object owned by the wave properties.
                            waveProperties.Spectrum.Identifier = reader.GetGuid(22);
                            waveProperties.Spectrum.DataType = (DataTypes)reader.GetInt32(23);
                            waveProperties.Spectrum.AverageNumber = reader.GetInt32(24);
                            waveProperties.Spectrum.AverageType = (AverageTypes)reader.GetInt32(25);
                            waveProperties.Spectrum.AverageSyncType = (SyncTypes)reader.GetInt32(26);
                            waveProperties.Spectrum.HighFrequency = reader.GetFloat(27);
                            waveProperties.Spectrum.LowFrequency = reader.GetFloat(28);
                            waveProperties.Spectrum.Lines = reader.GetInt32(29);
                            waveProperties.Spectrum.OverlapValue = reader.GetFloat(30);
                            waveProperties.Spectrum.WindowType = (WindowTypes)reader.GetInt32(31);

                            waveProperties.ResetChangeFlag();

                            m_WavesByIdentifier.Add(currentWaveSetting, waveProperties);
                        }
                        else
                        {
                            waveProperties = m_WavesByIdentifier[currentWaveSetting];
                        }
                        pointSetIdentifier = currentPointSetIdentifier;
                        waveSettingIdentifier = waveSettingOfWave;
                    }

                    cacheObj.Properties = channelProperties;
                    cacheObj.SignalWave = waveProperties;
                    // Channels are keyed by channel setting id. A channel setting reached twice
                    // through different element-model links would make Add throw. The #Models
                    // filter means each element model is read only once.
                    m_ModelPointByIdentifier[currentPointSetIdentifier].Channels.Add(channelProperties.Identifier, cacheObj);
                    if (!m_ModelPointByIdentifier[currentPointSetIdentifier].ChannelsBySignalTypes.ContainsKey(SignalTypes.Wave))
                    {
                        m_ModelPointByIdentifier[currentPointSetIdentifier].ChannelsBySignalTypes.Add(SignalTypes.Wave,
                                                        new Dictionary<DirectionTypes, ChannelCache>());
                    }
                    // ChannelsBySignalTypes indexes a point's wave channels by direction. A point
                    // setting may therefore have at most one wave channel per direction, or Add
                    // throws. SetCurrentChannel resolves incoming channels only through this
                    // index.
                    m_ModelPointByIdentifier[currentPointSetIdentifier].ChannelsBySignalTypes[SignalTypes.Wave].Add(channelProperties.Direction, cacheObj);
                    // m_ChannelsByID is the flat index that ReadModelControlParameters uses to
                    // attach parameters to channels. Wave and envelope channels share it, so their
                    // ids must not collide.
                    m_ChannelsByID.Add(channelProperties.Identifier, cacheObj);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }


        }

        /// <summary>
        /// This is the envelope counterpart of ReadModelPointsChannels. It reads channels whose
        /// parameter has both an envelope setting and an envelope spectrum setting, and it collects
        /// the new envelopes so that their pass bands can be loaded after the reader closes.
        /// </summary>
        private void ReadEnvelopeModelPointsChannels()
        {
            // This local map collects newly built envelopes by ENVELOPE_SETTING_ID for the
            // pass-band step. Envelopes fetched from the cache are not put here, so filters are
            // read only for envelopes created in this call.
            Dictionary<Guid, EnvelopeProperties> envelopeSettingsID = new Dictionary<Guid, EnvelopeProperties>();
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID,
                    PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME AS PNAME, 
                    PS.COMMENT, PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID, 
                    ES.ENVELOPE_SETTING_ID, ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_ATTENUATION, 
                    ES.ENVELOPE_AVERAGE_TYPE_ID, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, 
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    ESS.ENVELOPE_SPECTRUM_SETTING_ID, ESS.SPECTRUM_TYPE_ID, 
                    ESS.SPECTRUM_AVERAGE_NUMBER,
                    ESS.SPECTRUM_AVERAGE_TYPE_ID, ESS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    ESS.SPECTRUM_HIGH_FREQUENCY, ESS.SPECTRUM_LOW_FREQUENCY,
                    ESS.LINES, ESS.OVERLAP_VALUE, ESS.WINDOW_TYPE_ID,
                    PESL.ELEMENT_MODEL_SETTING_ID
                FROM
                    TCHANNEL_SETTINGS(NOLOCK) CS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TENVELOPE_SETTINGS(NOLOCK) ES ON PS.PARAMETER_SETTING_ID=ES.PARAMETER_SETTING_ID
                        JOIN TENVELOPE_SPECTRUM_SETTINGS(NOLOCK) ESS ON ES.ENVELOPE_SETTING_ID=ESS.ENVELOPE_SETTING_ID
                        JOIN #Models tmp ON tmp.tmpIdentifier = PESL.ELEMENT_MODEL_SETTING_ID
                ORDER BY
                    PESL.ELEMENT_MODEL_SETTING_ID,CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER");

                reader = cmd.ExecuteReader();

                // This uses the same run-length scheme as the wave reader. Envelope properties are
                // resolved once per change of point setting or column-33 key and shared across
                // consecutive rows.
                Guid pointSetIdentifier = Guid.Empty, envSettingIdentifier = Guid.Empty;
                EnvelopeProperties envelopeProperties = null;

                while (reader.Read())
                {
                    ChannelProperties channelProperties = new ChannelProperties();
                    EnvelopeSignalCache cacheObj = new EnvelopeSignalCache();

                    cacheObj.SignalType = SignalTypes.Envelope;

                    Guid currentPointSetIdentifier = reader.GetGuid(0);
                    // Column 33 is PESL.ELEMENT_MODEL_SETTING_ID. It sits one position later than
                    // in the wave query because ENVELOPE_SETTING_ID takes column 15.
                    Guid envelopeSettingOfEnvelope = reader.GetGuid(33);

                    channelProperties.OrderNumer = reader.GetInt32(1);
                    channelProperties.Identifier = reader.GetGuid(2);
                    channelProperties.Name = reader.GetString(3);
                    channelProperties.Direction = (DirectionTypes)reader.GetInt32(4);
                    channelProperties.SyncroId = reader.GetInt32(5);

                    if (currentPointSetIdentifier != pointSetIdentifier ||
                        envSettingIdentifier != envelopeSettingOfEnvelope)
                    {
                        Guid currentEnvelopeSetting = reader.GetGuid(7);
                        if (!m_EnvelopeByIdentifier.ContainsKey(currentEnvelopeSetting))
                        {
                            envelopeProperties = new EnvelopeProperties();
                            envelopeProperties.Identifier = currentEnvelopeSetting;
                            envelopeProperties.Name = reader.GetString(8);
                            envelopeProperties.Comments = reader.IsDBNull(9) ? "" : reader.GetString(9);

                            envelopeProperties.DataSize = (DataSizes)reader.GetInt32(12);
                            envelopeProperties.DataType = (DataTypes)reader.GetInt32(11);
                            envelopeProperties.ParameterValueType = (ValueTypes)reader.GetInt32(13);
                            envelopeProperties.UnitType = (UnitTypes)reader.GetInt32(14);

                            envelopeProperties.OrderNumer = reader.GetInt32(6);
                            envelopeProperties.IsCalculated = !(reader.GetInt16(10) == 0);

                            // Column 15 is kept only for the pass-band lookup. The envelope itself
                            // is keyed and identified by the parameter setting id from column 7.
                            Guid envelopeSettingsId = reader.GetGuid(15);
                            envelopeProperties.AverageNumber = reader.GetInt32(16);
                            envelopeProperties.AverageAttenuation = reader.GetFloat(17);
                            envelopeProperties.AverageType = (AverageTypes)reader.GetInt32(18);
                            envelopeProperties.AverageSyncType = (SyncTypes)reader.GetInt32(19);
                            envelopeProperties.HighFrequency = reader.GetFloat(20);
                            envelopeProperties.LowFrequency = reader.GetFloat(21);
                            envelopeProperties.Samples = reader.GetInt32(22);

                            envelopeProperties.EnvelopeSpectrum.Identifier = reader.GetGuid(23);
                            envelopeProperties.EnvelopeSpectrum.DataType = (DataTypes)reader.GetInt32(24);
                            envelopeProperties.EnvelopeSpectrum.AverageNumber = reader.GetInt32(25);
                            envelopeProperties.EnvelopeSpectrum.AverageType = (AverageTypes)reader.GetInt32(26);
                            envelopeProperties.EnvelopeSpectrum.AverageSyncType = (SyncTypes)reader.GetInt32(27);
                            envelopeProperties.EnvelopeSpectrum.HighFrequency = reader.GetFloat(28);
                            envelopeProperties.EnvelopeSpectrum.LowFrequency = reader.GetFloat(29);
                            envelopeProperties.EnvelopeSpectrum.Lines = reader.GetInt32(30);
                            envelopeProperties.EnvelopeSpectrum.OverlapValue = reader.GetFloat(31);
                            envelopeProperties.EnvelopeSpectrum.WindowType = (WindowTypes)reader.GetInt32(32);

                            envelopeProperties.ResetChangeFlag();

                            m_EnvelopeByIdentifier.Add(currentEnvelopeSetting, envelopeProperties);
                            // Pass bands are keyed by ENVELOPE_SETTING_ID rather than by the
                            // parameter id, because TPASS_BANDS references the envelope setting.
                            // Only newly created envelopes are listed, so filters are added to
                            // each EnvelopeProperties once.
                            envelopeSettingsID.Add(envelopeSettingsId, envelopeProperties);
                        }
                        else
                        {
                            envelopeProperties = m_EnvelopeByIdentifier[currentEnvelopeSetting];
                        }
                        pointSetIdentifier = currentPointSetIdentifier;
                        envSettingIdentifier = envelopeSettingOfEnvelope;
                    }

                    cacheObj.Properties = channelProperties;
                    cacheObj.SignalEnvelope = envelopeProperties;
                    // As for waves, a channel setting that was already added, for instance one
                    // that also has a wave parameter, would make this Add throw.
                    m_ModelPointByIdentifier[currentPointSetIdentifier].Channels.Add(channelProperties.Identifier, cacheObj);
                    if (!m_ModelPointByIdentifier[currentPointSetIdentifier].ChannelsBySignalTypes.ContainsKey(SignalTypes.Envelope))
                    {
                        m_ModelPointByIdentifier[currentPointSetIdentifier].ChannelsBySignalTypes.Add(SignalTypes.Envelope,
                                                        new Dictionary<DirectionTypes, ChannelCache>());
                    }
                    // Envelope channels have their own direction dictionary, so one direction may
                    // hold a wave channel in the wave dictionary and a separate envelope channel
                    // here.
                    m_ModelPointByIdentifier[currentPointSetIdentifier].ChannelsBySignalTypes[SignalTypes.Envelope].Add(channelProperties.Direction, cacheObj);
                    m_ChannelsByID.Add(channelProperties.Identifier, cacheObj);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }

            // Pass bands are read after the reader is closed. The connection cannot run a second
            // command while a data reader is still open unless MARS is enabled.
            foreach (var keyPairValue in envelopeSettingsID)
            {
                ReadPassBands(keyPairValue.Key, keyPairValue.Value);
            }
        }

        /// <summary>
        /// Every pass band of the envelope setting is appended to ep, in whatever order the query
        /// returns them. FindEnvelope later matches filters by low frequency, so the order does not
        /// matter for matching.
        /// </summary>
        protected void ReadPassBands(Guid envelopeSettingsID, EnvelopeProperties ep)
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                SELECT
                    PB.PASS_HIGH_FREQUENCY, PB.PASS_LOW_FREQUENCY
                FROM
                    TPASS_BANDS PB
                WHERE
                    PB.ENVELOPE_SETTING_ID = @EnvelopeSettingsID");
                cmd.Parameters.AddWithValue("@EnvelopeSettingsID", envelopeSettingsID);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    PassBand currentPB = new PassBand();

                    // The query returns high in column 0 and low in column 1, so the indexes here
                    // are crossed on purpose.
                    currentPB.LowFrequency = reader.GetFloat(1);
                    currentPB.HighFrequency = reader.GetFloat(0);

                    // AddFilter appends to the shared instance held in m_EnvelopeByIdentifier, so
                    // every channel that uses this envelope sees the same filters.
                    ep.AddFilter(currentPB);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This loads the measured control parameters, bands and relative bands of the element
        /// models in #Models and attaches each one to its parent channel. Once the reader is
        /// closed, it resolves each rem-band's list of relative bands.
        /// </summary>
        private void ReadModelControlParameters()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            // remBandSettingIds maps a rem-band's parameter id to its REMBAND_SETTING_ID, and pars
            // maps a relative band's BAND_SETTING_ID to its cache. Both live only for this call,
            // so rem-bands resolve only against relative bands loaded in the same call.
            Dictionary<Guid, Guid> remBandSettingIds = new Dictionary<Guid, Guid>();
            Dictionary<Guid, ParameterCache> pars = new Dictionary<Guid, ParameterCache>();

            try
            {
                // Only measured (IS_CALCULATED = 0) parameters of the listed value types are
                // loaded. The LEFT JOINs make band columns null for plain parameters. A null
                // BAND_TYPE_ID (column 10) is how a plain parameter is told apart from a band.
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                SELECT 
                    PS.ORDER_ID, 
                    PS.PARAMETER_SETTING_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,BS.BAND_SETTING_ID,
                    BS.BAND_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
                    RBS.KOEFFICIENT, PCHL.CHANNEL_SETTING_ID,RMBS.REMBAND_SETTING_ID,
                    RS.ROTATION_NUMBER
                FROM 
                    TPARAMETER_SETTINGS PS  
                        JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                        JOIN #Models tmp ON  tmp.tmpIdentifier = PIEL.ELEMENT_MODEL_SETTING_ID
                        JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCHL ON PCHL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TRELBAND_SETTINGS RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                        LEFT OUTER JOIN TREMBAND_SETTINGS RMBS ON BS.BAND_SETTING_ID=RMBS.BAND_SETTING_ID
                        LEFT OUTER JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = RBS.ROTATION_SETTING_ID
                WHERE
                    PS.IS_CALCULATED = 0 AND
                   (PS.VALUE_TYPE_ID = 1 OR     -- ValueTypeRms
                    PS.VALUE_TYPE_ID = 2 OR     -- ValueTypePeak
                    PS.VALUE_TYPE_ID = 3 OR     -- ValueTypePeakPeak
                    PS.VALUE_TYPE_ID = 4 OR     -- ValueTypeAverage
                    PS.VALUE_TYPE_ID = 14 OR    -- ValueTypeCrest
                    PS.VALUE_TYPE_ID = 15 OR    -- ValueTypeKurtosis
                    PS.VALUE_TYPE_ID = 16 OR    -- ValueTypeSkewness
                    PS.VALUE_TYPE_ID = 17 OR    -- ValueTypeModulationFactor
                    PS.VALUE_TYPE_ID = 18 OR    -- ValueTypeEqPeak
                    PS.VALUE_TYPE_ID = 19 OR    -- ValueTypeEqPeakPeak
                    PS.VALUE_TYPE_ID = 20)      -- ValueTypeWaveRms

                ORDER BY
                    PIEL.ELEMENT_MODEL_SETTING_ID,PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID");
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {

                    // The value -1 stands for "no band". It stays so when column 10 is null, and
                    // the branch further down uses it to build plain ParameterProperties instead
                    // of BandProperties.
                    BandTypes currentBandType = BandTypes.Undefined;
                    Guid rembandBandID = Guid.Empty;
                    float lowBandRange = 0,
                          highBandRange = 0,
                          multiplier = 0;
                    // pNumber stays -1 unless the parameter is a relative band with a rotation
                    // setting. It becomes RotationNumber on the cache.
                    int pNumber = -1;

                    // Column 14 is the parent channel from TPARENT_CHANNEL_PARAMETER_LINKS. The
                    // query returns one row per parameter-channel link, multiplied by any matching
                    // band joins.
                    Guid chPropID = reader.GetGuid(14);

                    Int32 currentOrderID = reader.GetInt32(0);
                    Guid newBPropGuid = reader.GetGuid(1);
                    ParameterCache cacheCont;
                    // A parameter setting can be linked to several channels, one row each. It is
                    // built once, on its first row, and later rows only attach the same
                    // ParameterCache to their channel.
                    if (m_ParametersByID.ContainsKey(newBPropGuid))
                    {
                        cacheCont = m_ParametersByID[newBPropGuid];
                    }
                    else
                    {
                        string paramsName = reader.GetString(2);
                        string paramsComment = reader.IsDBNull(3) ? "" : reader.GetString(3);
                        bool isCalc = !(reader.GetInt16(4) == 0);
                        DataTypes dataType = (DataTypes)reader.GetInt32(5);
                        DataSizes dataSize = (DataSizes)reader.GetInt32(6);
                        ValueTypes vt = (ValueTypes)reader.GetInt32(7);
                        UnitTypes ut = (UnitTypes)reader.GetInt32(8);

                        // The band columns are read only when BAND_TYPE_ID is non-null. A plain
                        // parameter keeps zero ranges and the Undefined band type.
                        if (!reader.IsDBNull(10))
                        {
                            currentBandType = (BandTypes)reader.GetInt32(10);
                            lowBandRange = reader.GetFloat(11);
                            highBandRange = reader.GetFloat(12);

                            if (currentBandType == BandTypes.RelBand || currentBandType == BandTypes.RelRBand)
                            {
                                // For a relative band, its BAND_SETTING_ID is remembered.
                                // TREMBAND_RELBAND_LINKS names relative bands by band setting, and
                                // pars maps those ids back to the cache.
                                rembandBandID = reader.GetGuid(9);
                                // The multiplier comes from TRELBAND_SETTINGS.KOEFFICIENT.
                                // ROTATION_NUMBER is null when no rotation setting is joined, and
                                // pNumber then stays -1.
                                multiplier = reader.GetFloat(13);
                                pNumber = reader.IsDBNull(16) ? -1 : reader.GetInt32(16);
                            }
                        }

                        // A non-null REMBAND_SETTING_ID marks this parameter as a rem-band. Its
                        // relative-band list is resolved after the reader closes. remBandSettingIds
                        // maps the parameter id to the rem-band setting.
                        if (!reader.IsDBNull(15))
                        {
                            Guid remBandSettingId = reader.GetGuid(15);
                            // This runs only on a parameter's first row, because later rows take
                            // the cached branch above, so each parameter id is added at most once.
                            remBandSettingIds.Add(newBPropGuid, remBandSettingId);
                        }

                        Zenledor.DomainObjects.ParameterProperties paramsProps;
                        // The band type stays Undefined exactly when column 10 was null, which
                        // selects plain ParameterProperties.
                        if (currentBandType == BandTypes.Undefined)
                        {
                            paramsProps = new Zenledor.DomainObjects.ParameterProperties();
                            paramsProps.OrderNumer = currentOrderID;
                            paramsProps.Identifier = newBPropGuid;

                            paramsProps.Name = paramsName;
                            paramsProps.Comments = paramsComment;
                            paramsProps.IsCalculated = isCalc;
                            paramsProps.DataType = dataType;
                            paramsProps.DataSize = dataSize;
                            paramsProps.ParameterValueType = vt;
                            paramsProps.UnitType = ut;
                            paramsProps.ResetChangeFlag();
                        }
                        else
                        {
                            bool isRelative = currentBandType == BandTypes.RelBand || currentBandType == BandTypes.RelRBand;

                            // RelBand and RelRBand become RelBandProperties with a multiplier, and
                            // every other band type becomes plain BandProperties.
                            paramsProps = isRelative ? (BandProperties)new RelBandProperties() : new BandProperties();
                            paramsProps.OrderNumer = currentOrderID;
                            paramsProps.Identifier = newBPropGuid;

                            paramsProps.Name = paramsName;
                            paramsProps.Comments = paramsComment;
                            paramsProps.IsCalculated = isCalc;
                            paramsProps.DataType = dataType;
                            paramsProps.DataSize = dataSize;
                            paramsProps.ParameterValueType = vt;
                            paramsProps.UnitType = ut;
                            ((BandProperties)paramsProps).BandType = currentBandType;
                            ((BandProperties)paramsProps).HighBandRange = highBandRange;
                            ((BandProperties)paramsProps).LowBandRange = lowBandRange;
                            if (isRelative)
                            {
                                ((RelBandProperties)paramsProps).Multiplier = multiplier;
                            }
                            paramsProps.ResetChangeFlag();
                        }

                        cacheCont = new ParameterCache(m_RefTableUnits);
                        cacheCont.Properties = paramsProps;
                        cacheCont.RotationNumber = pNumber;

                        m_ParametersByID.Add(paramsProps.Identifier, cacheCont);
                        // Only relative bands go into pars. The rem-band loop below looks up
                        // pars[currbid] by indexer, so every band linked to a rem-band must be a
                        // relative band loaded by this same call.
                        if (rembandBandID != Guid.Empty) pars.Add(rembandBandID, cacheCont);
                    }

                    // The same parameter can be reached more than once for a channel through
                    // repeated joins. Only the first attachment is kept.
                    if (!m_ChannelsByID[chPropID].ControlParameters.ContainsKey(cacheCont.Properties.Identifier))
                    {
                        m_ChannelsByID[chPropID].ControlParameters.Add(cacheCont.Properties.Identifier, cacheCont);
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }

            //читаем относительные тренды
            foreach (var baseForRembandIDs in remBandSettingIds)
            {
                // Relative bands are fetched per rem-band only after the main reader is closed,
                // because the connection cannot open a second reader alongside it.
                IEnumerable<Guid> relativeBandIds = GetRelativeBandsIds(baseForRembandIDs.Value);
                // RBands is replaced rather than appended to, so each rem-band ends up with
                // exactly the relative bands of its own setting.
                m_ParametersByID[baseForRembandIDs.Key].RBands = new List<RelBandPropertyCache>();
                foreach (Guid currbid in relativeBandIds)
                {
                    RelBandPropertyCache bpc = new RelBandPropertyCache();
                    bpc.BandParamID = pars[currbid].Properties.Identifier;
                    // At this point TachoPointNumber is still the value left by construction,
                    // because tacho links are read later. ReadTachoRelations copies the real
                    // number into these entries.
                    bpc.TachoPointNumber = pars[currbid].TachoPointNumber;

                    // Each entry gets its own clone of the relative band's properties. Sorting
                    // with the shared comparer gives a fixed order, which equality checks against
                    // incoming rem-bands (FindBand sorts the same way) can compare element by
                    // element.
                    bpc.BandProperties = pars[currbid].Properties.Clone() as RelBandProperties;
                    m_ParametersByID[baseForRembandIDs.Key].RBands.Add(bpc);
                }
                RelBandPropsComparer comparer = RelBandPropertyCache.GetComparer();
                m_ParametersByID[baseForRembandIDs.Key].RBands.Sort(comparer);
            }
        }


        /// <summary>
        /// This returns the BAND_SETTING_IDs of the relative bands linked to one rem-band setting,
        /// in query order. An id with no links gives an empty list, and the rem-band then gets an
        /// empty RBands.
        /// </summary>
        private IEnumerable<Guid> GetRelativeBandsIds(Guid rembandID)
        {
            List<Guid> ids = new List<Guid>();
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                SELECT RBL.BAND_SETTING_ID
                FROM TREMBAND_RELBAND_LINKS RBL
                WHERE RBL.REMBAND_SETTING_ID = @RembandID");
                cmd.Parameters.AddWithValue("@RembandID", rembandID);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    ids.Add(reader.GetGuid(0));
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
            return ids;

        }


        /// <summary>
        /// This attaches a phase ParameterProperties to each loaded control parameter that has a
        /// measured phase setting in the element models in #Models.
        /// </summary>
        private void ReadPhases()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"

                SELECT 
                    PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID, 
                    PS.PARAMETER_SETTING_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID
                FROM 
                    TPHASE_SETTINGS FS
                        JOIN TPARAMETER_SETTINGS PS ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                        JOIN #Models tmp ON  tmp.tmpIdentifier = PIEL.ELEMENT_MODEL_SETTING_ID
                WHERE PS.IS_CALCULATED = 0
                ORDER BY
                    PIEL.ELEMENT_MODEL_SETTING_ID,PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID ");

                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // Column 0 is the source parameter that owns the phase, and column 2 is the
                    // phase's own parameter id.
                    Guid parentPropGuid = reader.GetGuid(0);
                    Guid newParPropGuid = reader.GetGuid(2);
                    ValueTypes valueType = (ValueTypes)reader.GetInt32(8);

                    ParameterProperties parProp = new ParameterProperties();

                    parProp.OrderNumer = reader.GetInt32(1);
                    parProp.Identifier = newParPropGuid;

                    parProp.Name = reader.GetString(3);
                    parProp.Comments = reader.IsDBNull(4) ? "" : reader.GetString(4);
                    parProp.IsCalculated = !(reader.GetInt16(5) == 0);
                    parProp.DataType = (DataTypes)reader.GetInt32(6);
                    parProp.DataSize = (DataSizes)reader.GetInt32(7);
                    parProp.ParameterValueType = valueType;
                    parProp.UnitType = (UnitTypes)reader.GetInt32(9);

                    parProp.ResetChangeFlag();

                    // A phase is kept only when its source parameter was loaded as a control
                    // parameter. Phases of parameters filtered out above (calculated ones or other
                    // value types) are dropped.
                    if (m_ParametersByID.ContainsKey(parentPropGuid))
                    {
                        // A second phase row for the same owner replaces the first on the cache,
                        // while m_ParentParByPhases keeps an entry for every phase id it has seen.
                        m_ParametersByID[parentPropGuid].Phase = parProp;
                        // m_ParentParByPhases maps a phase id to its parent parameter.
                        // InspectionParameterString and SetControlParameterImported use it to turn
                        // a phase id into the owning parameter.
                        if (!m_ParentParByPhases.ContainsKey(parProp.Identifier))
                            m_ParentParByPhases.Add(parProp.Identifier, parentPropGuid);
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Each tacho or SAU row becomes a separate single-channel point cache. Tacho and SAU
        /// points are indexed by id, number and short id. A point with two such rows would make
        /// those Adds throw. Rows of any other signal type are skipped.
        /// </summary>
        private void ReadMachinesTachoSAU()
        {
            // The reader is opened once for the whole method. Each qualifying row is turned into
            // its own point cache, and nothing from the vibro point settings is reused.
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // Every point linked to the machine model through TPOINT_MM_SETTINGS_LINKS is
                // returned with all its channels and channel parameters, ordered by point number
                // and signal type.
                cmd = m_CurrentSQLConnection.CreateCommand(@"SELECT
                                        PT.POINT_ID AS PtIdentifier,PT.SHORT_POINT_ID AS PtShortId,PT.POINT_NUMBER AS PtNumber,
                                        PTS.NAME AS PtName,PTS.SUFFIX AS PtSuffix,
                                        PTS.COMMENT AS PtComment,CS.CHANNEL_SETTING_ID AS ChIdentifier,
                                        CS.CHANNEL_NUMBER AS ChOrderNumer, CS.DIRECTION_TYPE_ID AS ChDirection,
                                        CS.SYNCRO_GROUP_ID AS ChSyncroId,CS.NAME AS ChName,
                                        CPS.PARAMETER_SETTING_ID AS ParamIdentifier,CPS.ORDER_ID AS ParamOrderNumer,
                                        CPS.NAME AS ParamName,CPS.COMMENT AS ParamComments,
                                        CPS.SIGNAL_TYPE_ID AS ParamSignalType, CPS.DATA_SIZE_ID AS ParamDataSize,
                                        CPS.DATA_TYPE_ID AS ParamDataType,CPS.IS_CALCULATED AS ParamIsCalculated, 
                                        CPS.UNIT_TYPE_ID AS ParamUnitType, CPS.VALUE_TYPE_ID AS ParamValueType
                                    FROM
                                        TPOINT PT
                                            JOIN TPOINT_SETTINGS PTS ON PT.POINT_SETTING_ID=PTS.POINT_SETTING_ID
                                            JOIN TPOINT_MM_SETTINGS_LINKS TPMMSL ON PT.POINT_ID=TPMMSL.POINT_ID
                                            JOIN TCHANNEL_SETTINGS CS ON PT.POINT_SETTING_ID=CS.POINT_SETTING_ID
                                            JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
                                            JOIN TPARAMETER_SETTINGS CPS ON CPL.PARAMETER_SETTING_ID=CPS.PARAMETER_SETTING_ID 
                                    WHERE
                                            TPMMSL.MACHINE_MODEL_SETTING_ID = @MachineModelID
                                    ORDER BY 
                                        PT.POINT_NUMBER, CPS.SIGNAL_TYPE_ID");

                cmd.Parameters.AddWithValue("MachineModelID", m_CurrentMachineModelId);

                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // Column 15 is the parameter's SIGNAL_TYPE_ID, which decides below whether the
                    // row becomes a tacho point, an SAU point or is skipped.
                    SignalTypes currentSignalType = (SignalTypes)reader.GetInt32(15);

                    // The query returns every channel parameter of the points linked to the model.
                    // Only tacho and SAU signals are kept here, because vibro points come from
                    // QueryMachinePoints.
                    if (currentSignalType == SignalTypes.Sau || currentSignalType == SignalTypes.Tacho)
                    {
                        MachinePointCache machinePoint = new MachinePointCache();
                        ModelPointCache modelPoint = new ModelPointCache();
                        MachinePoint pointProp = new MachinePoint();
                        ModelPointProperties modelPTProp = new ModelPointProperties();
                        ChannelProperties chanelProp = new ChannelProperties();
                        ParameterProperties paramProp = new ParameterProperties();

                        pointProp.Identifier = reader.GetGuid(0);
                        pointProp.Number = reader.GetInt32(2);
                        pointProp.OrderNumer = reader.GetInt32(1);

                        modelPTProp.Name = reader.GetString(3);
                        modelPTProp.Comments = reader.GetString(5);
                        modelPTProp.Suffix = reader.GetString(4);


                        chanelProp.Identifier = reader.GetGuid(6);
                        chanelProp.OrderNumer = reader.GetInt32(7);
                        chanelProp.Direction = (DirectionTypes)reader.GetInt32(8);
                        chanelProp.SyncroId = reader.GetInt32(9);
                        chanelProp.Name = reader.GetString(10);

                        paramProp.Identifier = reader.GetGuid(11);
                        paramProp.OrderNumer = reader.GetInt32(12);
                        paramProp.Name = reader.GetString(13);
                        paramProp.Comments = reader.GetString(14);
                        paramProp.DataSize = (DataSizes)reader.GetInt32(16);
                        paramProp.DataType = (DataTypes)reader.GetInt32(17);
                        paramProp.IsCalculated = !(reader.GetInt16(18) == 0);
                        paramProp.ParameterValueType = (ValueTypes)reader.GetInt32(20);
                        paramProp.UnitType = (UnitTypes)reader.GetInt32(19);

                        // The point, the model point and the channel are all new objects per row.
                        // The single channel is keyed by its channel setting id in the point's
                        // Channels map, which FindParameter later relies on holding one entry.
                        machinePoint.Properties = pointProp;
                        modelPoint.Properties = modelPTProp;
                        machinePoint.PointSettings = modelPoint;

                        TachoSAUChannelCache tscCache = new TachoSAUChannelCache();
                        tscCache.SignalType = currentSignalType;
                        tscCache.Properties = chanelProp;
                        tscCache.SignalParameter = paramProp;
                        modelPoint.Channels.Add(chanelProp.Identifier, tscCache);

                        if (currentSignalType == SignalTypes.Tacho)
                        {
                            m_CurrentMachineModel.TachoPoints.Add(pointProp.Identifier, machinePoint);
                            m_CurrentMachineModel.TachoPointsByNumber.Add(pointProp.Number, machinePoint);
                            m_CurrentMachineModel.TachoPointsByShortID.Add(pointProp.OrderNumer, machinePoint);
                        }
                        else if (currentSignalType == SignalTypes.Sau)
                        {
                            m_CurrentMachineModel.SAUPoints.Add(pointProp.Identifier, machinePoint);
                            m_CurrentMachineModel.SAUPointsByNumber.Add(pointProp.Number, machinePoint);
                            m_CurrentMachineModel.SAUPointsByShortID.Add(pointProp.OrderNumer, machinePoint);
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This loads the point-setting names of the ORT points linked to the current machine into
        /// that machine's name set, which GetORName uses to pick free names.
        /// </summary>
        private void ReadORTPointsNames()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                    SELECT
                        PS.NAME
                    FROM TPOINT PT
                    JOIN TORTPOINT_MACHINE_LINKS ORPML ON PT.POINT_ID=ORPML.POINT_ID
                    JOIN TMACHINES M ON ORPML.MACHINE_ID=M.MACHINE_ID
                    JOIN TPOINT_SETTINGS PS ON PT.POINT_SETTING_ID=PS.POINT_SETTING_ID
                    WHERE
                        M.MACHINE_ID=@MachineId");
                cmd.Parameters.AddWithValue("MachineId", m_CurrentMachineCache.Properties.Identifier);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // The names seed the set that GetORName checks. A duplicate name coming back
                    // from the query would make Add throw.
                    m_CurrentMachineCache.ORTPointNames.Add(reader.GetString(0), 0);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This loads the long-signal points linked to the current machine. It groups the rows into
        /// one point cache per point and one channel cache per channel, and attaches each
        /// long-signal parameter to its channel.
        /// </summary>
        private void ReadLongSignalPointsInfo()
        {
            SqlCommand cmd = m_CurrentSQLConnection.CreateCommand(
                @"SELECT
                                    PT.POINT_ID AS PtIdentifier,                         
                                    PT.SHORT_POINT_ID AS PtShortId,                      
                                    PT.POINT_NUMBER AS PtNumber,                         
                                    PTS.NAME AS PtName,                                  
                                    PTS.SUFFIX AS PtSuffix,                              
                                    PTS.COMMENT AS PtComment,                            
                                    CHS.CHANNEL_SETTING_ID AS ChIdentifier,              
                                    CHS.CHANNEL_NUMBER AS ChOrderNumer,                  
                                    CHS.DIRECTION_TYPE_ID AS ChDirection,                
                                    CHS.SYNCRO_GROUP_ID AS ChSyncroId,                   
                                    CHS.NAME AS ChName,                                  
                                    PARAMS.PARAMETER_SETTING_ID as LSIdentifier,         
                                    PARAMS.ORDER_ID as LSOrderNumer,                     
                                    PARAMS.NAME AS WName,                                
                                    PARAMS.COMMENT AS WComments,                         
                                    PARAMS.DATA_SIZE_ID AS WDataSize,                    
                                    PARAMS.DATA_TYPE_ID AS WDataType,                    
                                    LSS.LS_LOW_FREQUENCY AS LSLowFrequency,              
                                    LSS.LS_HIGH_FREQUENCY AS LSHighFrequency,            
                                    LSS.LS_SAMPLES AS LSSamples,                          
                                    PARAMS.VALUE_TYPE_ID,                                 
                                    PARAMS.SIGNAL_TYPE_ID,                                
                                    PARAMS.UNIT_TYPE_ID,                                  
                                    PARAMS.IS_CALCULATED AS WIsCalculated         

                                FROM
                                    TMACHINES M
                                        JOIN TLSPOINT_MACHINE_LINKS LSPML ON M.MACHINE_ID=LSPML.MACHINE_ID
                                        JOIN TPOINT PT ON LSPML.POINT_ID=PT.POINT_ID
                                        JOIN TPOINT_SETTINGS PTS ON PT.POINT_SETTING_ID=PTS.POINT_SETTING_ID
                                        JOIN TCHANNEL_SETTINGS CHS ON PTS.POINT_SETTING_ID=CHS.POINT_SETTING_ID
                                        JOIN TCHANNEL_PARAMETER_LINKS CHPL ON CHS.CHANNEL_SETTING_ID=CHPL.CHANNEL_SETTING_ID
                                        JOIN TPARAMETER_SETTINGS PARAMS ON CHPL.PARAMETER_SETTING_ID=PARAMS.PARAMETER_SETTING_ID
                                        JOIN TLONG_SIGNAL_SETTINGS LSS ON PARAMS.PARAMETER_SETTING_ID=LSS.PARAMETER_SETTING_ID
                                WHERE
                                    M.MACHINE_ID=@MachineId 
                                ORDER BY
                                    PT.POINT_NUMBER, CHS.CHANNEL_NUMBER");
            cmd.Parameters.AddWithValue("MachineId", m_CurrentMachineCache.Properties.Identifier);

            SqlDataReader reader = null;

            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {

                    MachinePoint pointProp = new MachinePoint();
                    ModelPointProperties modelPTProp = new ModelPointProperties();
                    pointProp.Identifier = reader.GetGuid(0);

                    LSPointsCache pntcache;
                    // The rows repeat the point columns for every channel and parameter, so the
                    // point cache is created only on the first row of each point. Later rows reuse
                    // the cached one, and their point columns are not read.
                    if (!m_CurrentMachineCache.LSPoints.TryGetValue(pointProp.Identifier, out pntcache))
                    {

                        pointProp.Number = reader.GetInt32(2);
                        pointProp.OrderNumer = reader.GetInt32(1);

                        modelPTProp.Name = reader.GetString(3);
                        modelPTProp.Comments = reader.GetString(5);
                        modelPTProp.Suffix = reader.GetString(4);
                        pntcache = new LSPointsCache();
                        pntcache.Properties = pointProp;
                        pntcache.ModelProperties = modelPTProp;
                        m_CurrentMachineCache.LSPoints.Add(pointProp.Identifier, pntcache);
                    }

                    ChannelProperties chanelProp = new ChannelProperties();
                    chanelProp.Identifier = reader.GetGuid(6);
                    LSChannelCache chcache;
                    if (!pntcache.LSChannnels.TryGetValue(chanelProp.Identifier, out chcache))
                    {
                        chanelProp.OrderNumer = reader.GetInt32(7);
                        chanelProp.Direction = (DirectionTypes)reader.GetInt32(8);
                        chanelProp.SyncroId = reader.GetInt32(9);
                        chanelProp.Name = reader.GetString(10);
                        chcache = new LSChannelCache();
                        chcache.Properties = chanelProp;
                        pntcache.LSChannnels.Add(chanelProp.Identifier, chcache);
                        // Channels are also indexed by direction. Two channels of one point with
                        // the same direction would make this Add throw.
                        pntcache.LSChannnelsByDirection.Add(chanelProp.Direction,chcache);
                    }

                    LongSignalProperties parProp = new LongSignalProperties();
                    parProp.Identifier = reader.GetGuid(11);
                    parProp.OrderNumer = reader.GetInt32(12);
                    parProp.Name = reader.GetString(13);
                    parProp.Comments = reader.GetString(14);
                    parProp.DataSize = (DataSizes)reader.GetInt32(15);
                    parProp.DataType = (DataTypes)reader.GetInt32(16);
                    parProp.LowFrequency = reader.GetFloat(17);
                    parProp.HighFrequency = reader.GetFloat(18);
                    parProp.Samples = reader.GetInt32(19);
                    parProp.ParameterValueType = (ValueTypes)reader.GetInt32(20);
                    parProp.SignalType = (SignalTypes) reader.GetInt32(21);
                    parProp.UnitType = (UnitTypes) reader.GetInt32(22);
                    parProp.IsCalculated = !(reader.GetInt16(23) == 0);

                    LongSignalCache wlspCache = new LongSignalCache(m_RefTableUnits);
                    wlspCache.Properties = parProp;
                    // The first parameter with given settings wins the settings index, while every
                    // parameter is still kept by id.
                    if (!chcache.SignalParametersBySettings.ContainsKey(wlspCache))
                    {
                        chcache.SignalParametersBySettings.Add(wlspCache, parProp.Identifier);
                    }
                    // A repeated parameter id on the same channel would make this Add throw.
                    chcache.LongSignals.Add(parProp.Identifier, wlspCache);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                cmd.Dispose();
            }

        }

        /// <summary>
        /// This loads the APF points linked to the current machine with their channels, one cache
        /// per point and one per channel. No parameters are read, because APF matching is by
        /// direction only.
        /// </summary>
        private void ReadAPFPointsFromDB()
        {
            SqlCommand cmd = m_CurrentSQLConnection.CreateCommand(@"
                                SELECT
                                    PT.POINT_ID AS PtIdentifier,
                                    PT.SHORT_POINT_ID AS PtShortId,
                                    PT.POINT_NUMBER AS PtNumber,
                                    PTS.NAME AS PtName,
                                    CHS.CHANNEL_SETTING_ID AS ChIdentifier,
                                    CHS.CHANNEL_NUMBER AS ChOrderNumer,
                                    CHS.DIRECTION_TYPE_ID AS ChDirection,
                                    CHS.SYNCRO_GROUP_ID AS ChSyncroId
                                FROM
                                    TMACHINES M
                                    JOIN TAPFPOINT_MACHINE_LINKS LSPML ON M.MACHINE_ID=LSPML.MACHINE_ID
                                    JOIN TPOINT PT ON LSPML.POINT_ID=PT.POINT_ID
                                    JOIN TPOINT_SETTINGS PTS ON PT.POINT_SETTING_ID=PTS.POINT_SETTING_ID
                                    JOIN TCHANNEL_SETTINGS CHS ON PTS.POINT_SETTING_ID=CHS.POINT_SETTING_ID
                                WHERE
                                    M.MACHINE_ID=@MachineId 
                                ORDER BY
                                    PT.POINT_NUMBER, CHS.CHANNEL_NUMBER");
            cmd.Parameters.AddWithValue("MachineId", m_CurrentMachineCache.Properties.Identifier);

            SqlDataReader reader = null;

            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {

                    MachinePoint pointProp = new MachinePoint();
                    ModelPointProperties modelPTProp = new ModelPointProperties();
                    pointProp.Identifier = reader.GetGuid(0);

                    APFPointsCache pntcache;
                    if (!m_CurrentMachineCache.APFPoints.TryGetValue(pointProp.Identifier, out pntcache))
                    {

                        pointProp.Number = reader.GetInt32(2);
                        pointProp.OrderNumer = reader.GetInt32(1);

                        modelPTProp.Name = reader.GetString(3);
                        pntcache = new APFPointsCache();
                        pntcache.Properties = pointProp;
                        pntcache.ModelProperties = modelPTProp;
                        m_CurrentMachineCache.APFPoints.Add(pointProp.Identifier, pntcache);
                    }

                    ChannelProperties chanelProp = new ChannelProperties();
                    chanelProp.Identifier = reader.GetGuid(4);
                    APFChannelsCache chcache;
                    if (!pntcache.APFPointsChannnels.TryGetValue(chanelProp.Identifier, out chcache))
                    {
                        chanelProp.OrderNumer = reader.GetInt32(5);
                        chanelProp.Direction = (DirectionTypes)reader.GetInt32(6);
                        chanelProp.SyncroId = reader.GetInt32(7);
                        chcache = new APFChannelsCache();
                        chcache.Properties = chanelProp;
                        pntcache.APFPointsChannnels.Add(chanelProp.Identifier, chcache);
                        pntcache.APFPointsChannnelsByDirection.Add(chanelProp.Direction,chcache);
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                cmd.Dispose();
            }

        }

        /// <summary>
        /// This seeds the current machine's bump-test name set with the point-setting names of its
        /// linked bump-test points. A name that comes back twice would make the Add throw.
        /// </summary>
        private void ReadBumpTestPointsNames()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                    SELECT
                        PS.NAME
                    FROM TPOINT PT
                    JOIN TBUMPTESTPOINT_MACHINE_LINKS ORPML ON PT.POINT_ID=ORPML.POINT_ID
                    JOIN TMACHINES M ON ORPML.MACHINE_ID=M.MACHINE_ID
                    JOIN TPOINT_SETTINGS PS ON PT.POINT_SETTING_ID=PS.POINT_SETTING_ID
                    WHERE
                        M.MACHINE_ID=@MachineId");
                cmd.Parameters.AddWithValue("MachineId", m_CurrentMachineCache.Properties.Identifier);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    m_CurrentMachineCache.BumpTestPointNames.Add(reader.GetString(0), 0);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This sets, on each relative band's control parameter, the tacho point that supplies its
        /// rotation frequency. Rows whose band point, channel or parameter is not in this model are
        /// ignored.
        /// </summary>
        private void ReadTachoRelations()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                // Each row links a relative band's parameter, the channel and point where it is
                // measured, and the tacho point, by number and id, that supplies its rotation
                // frequency. Rows are limited to the current machine model.
                cmd = m_CurrentSQLConnection.CreateCommand(@"SELECT 
                                    P.POINT_NUMBER AS TACHO_POINT_NUMBER,  P.POINT_ID AS TACHO_POINT_ID, BS.PARAMETER_SETTING_ID AS BAND_PARAMETER_ID,
                                    CHSB.CHANNEL_SETTING_ID AS BAND_CHANNEL_ID, PB.POINT_ID AS BAND_POINT_ID
                                FROM
                                    TROTATION_FREQUENCY_LINKS RFL
                                        JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMMM ON RFL.ELEMENT_MODEL_IN_MM_SETTING_ID 
                                                                                        = EMMM.ELEMENT_MODEL_IN_MM_SETTING_ID
                                        JOIN TRELBAND_SETTINGS RS ON RFL.ROTATION_SETTING_ID = RS.ROTATION_SETTING_ID
                                        JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID = RS.BAND_SETTING_ID
                                        JOIN TCHANNEL_SETTINGS CHS ON CHS.CHANNEL_SETTING_ID = RFL.CHANNEL_SETTING_ID
                                        JOIN TPOINT P ON P.POINT_SETTING_ID =  CHS.POINT_SETTING_ID
                                        JOIN TPARENT_CHANNEL_PARAMETER_LINKS TPL ON TPL.PARAMETER_SETTING_ID = BS.PARAMETER_SETTING_ID
                                        JOIN TCHANNEL_SETTINGS CHSB ON CHSB.CHANNEL_SETTING_ID = TPL.CHANNEL_SETTING_ID
                                        JOIN TPOINT  PB ON PB.POINT_SETTING_ID = CHSB.POINT_SETTING_ID
                                WHERE
                                    EMMM.MACHINE_MODEL_SETTING_ID = @MachineModelID");
                cmd.Parameters.AddWithValue("@MachineModelID", m_CurrentMachineModelId);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Guid tachoPointGuid = reader.GetGuid(1),
                        pointGuid = reader.GetGuid(4),
                        chGuid = reader.GetGuid(3),
                        parGuid = reader.GetGuid(2);
                    Int32 pointNumber = reader.GetInt32(0);

                    MachinePointCache pcache;
                    // Only the vibro points of the model being built are searched. The point is
                    // found by id, then its channel, then the parameter, and a miss at any step
                    // skips the row.
                    if (m_CurrentMachineModel.VibroPoints.TryGetValue(pointGuid, out pcache))
                    {
                        ChannelCache ccache;
                        if (pcache.PointSettings.Channels.TryGetValue(chGuid, out ccache))
                        {
                            // Channels in a vibro point's settings are added only by the wave and
                            // envelope readers, so this cast meets only those caches.
                            VibroChannelCache vch = (VibroChannelCache)ccache;
                            ParameterCache param;
                            if (vch.ControlParameters.TryGetValue(parGuid, out param))
                            {
                                param.TachoPointNumber = pointNumber;
                                param.TachoPointID = tachoPointGuid;
                            }
                        }
                    }
                }

            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }

            // This second pass copies each referenced band's TachoPointNumber into the
            // RelBandPropertyCache entries of rem-bands. Those entries are clones made before the
            // tacho links existed.
            foreach (var point in m_CurrentMachineModel.VibroPoints)
            {
                foreach (var channel in point.Value.PointSettings.Channels)
                {
                    VibroChannelCache vch = (VibroChannelCache)channel.Value;

                    foreach (var par in vch.ControlParameters)
                    {
                        foreach (var relBand in par.Value.RBands)
                        {
                            ParameterCache ptmpCache;
                            if (vch.ControlParameters.TryGetValue(relBand.BandParamID, out ptmpCache))
                            {
                                relBand.TachoPointNumber = ptmpCache.TachoPointNumber;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This collects the long-signal settings that already appear in the current machine's past
        /// measurements and attaches them to the matching wave channels of the machine's model.
        /// </summary>
        private void ReadVibroLongSignals()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                // TMACHINE_EVENTS and TMEASUREMENTS tie past measurements to the machine. One
                // parameter can appear in many measurements, and the ContainsKey checks below
                // absorb the repeats.
                cmd = m_CurrentSQLConnection.CreateCommand(@"SELECT
                    P.POINT_ID, CS.CHANNEL_SETTING_ID, LS.PARAMETER_SETTING_ID,
                    LS.LS_SAMPLES,LS.LS_HIGH_FREQUENCY,LS.LS_LOW_FREQUENCY,PS.UNIT_TYPE_ID  
                FROM
                   TMACHINE_EVENTS ME
                   JOIN TMEASUREMENTS MS ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                   JOIN TPOINT P ON P.POINT_ID = MS.POINT_ID
                   JOIN TPOINT_EM_SETTINGS_LINKS PESL ON P.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                   JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID = CS.POINT_SETTING_ID
                                            AND MS.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                   JOIN TPARAMETER_SETTINGS PS ON MS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                   JOIN TLONG_SIGNAL_SETTINGS LS ON LS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                 WHERE 
                        ME.MACHINE_ID = @MachineID");
                cmd.Parameters.AddWithValue("@MachineID", m_CurrentMachineCache.Properties.Identifier);

                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    LongSignalProperties lsProp = new LongSignalProperties();
                    Guid pointId = reader.GetGuid(0);
                    Guid chId = reader.GetGuid(1);
                    Guid parId = reader.GetGuid(2);


                    lsProp.Samples = reader.GetInt32(3);
                    // Column 5 is LS_LOW_FREQUENCY and column 4 is LS_HIGH_FREQUENCY, matching the
                    // order in the SELECT list.
                    lsProp.LowFrequency = reader.GetFloat(5);
                    lsProp.HighFrequency = reader.GetFloat(4);
                    lsProp.UnitType = (UnitTypes)reader.GetInt32(6);

                    LongSignalCache wlspCache = new LongSignalCache(m_RefTableUnits);
                    wlspCache.Properties = lsProp;

                    MachinePointCache point;
                    ChannelCache channel;
                    // Rows whose point is not a vibro point of the machine, or whose channel is
                    // not on that point, are skipped.
                    if (m_CurrentMachineCache.MachineModel.VibroPoints.TryGetValue(pointId, out point) &&
                        point.PointSettings.Channels.TryGetValue(chId, out channel))
                    {
                        var waveSignal = (WaveSignalCache)channel;
                        // Long signals seen in earlier measurements of this machine are attached
                        // to wave channels. The first parameter id per settings is kept.
                        if (!waveSignal.LongSignalsBySettings.ContainsKey(wlspCache))
                        {
                            waveSignal.LongSignalsBySettings.Add(wlspCache, parId);
                        }
                        if (!waveSignal.LongSignals.ContainsKey(parId))
                        {
                            waveSignal.LongSignals.Add(parId, wlspCache);
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This reads the tacho channel links of every online device model linked to the machine
        /// model, and creates a DeviceModelCache the first time each device model is seen.
        /// </summary>
        private void ReadDevicesTachoCh()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                            SELECT 
                                DM.DEVICE_TYPE_ID, DM.ONLINE_DEVICE_MODEL_ID,TCHL.POINT_ID,TCHL.CHANNEL_SETTING_ID,TCHL.CHANNEL_NUMBER,a2l.ASTD2_POINT_NUMBER
                            FROM
                                TONLINE_DEVICE_MODELS DM 
                                JOIN TONL_DEV_MODEL_MM_SETTING_LINKS DML ON  DML.ONLINE_DEVICE_MODEL_ID = DM.ONLINE_DEVICE_MODEL_ID
                                JOIN TONL_DEV_TACHO_CH_LINKS TCHL ON DM.ONLINE_DEVICE_MODEL_ID = TCHL.ONLINE_DEVICE_MODEL_ID
                                LEFT OUTER JOIN TASTD2_POINT_LINKS a2l ON DM.ONLINE_DEVICE_MODEL_ID = a2l.ONLINE_DEVICE_MODEL_ID AND
                                                                          TCHL.CHANNEL_SETTING_ID = a2l.CHANNEL_SETTING_ID AND
                                                                          TCHL.CHANNEL_NUMBER = a2l.CHANNEL_NUMBER
                            WHERE
                                DML.MACHINE_MODEL_SETTING_ID = @MachineModelID");
                cmd.Parameters.AddWithValue("MachineModelID", m_CurrentMachineModelId);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Guid deviceModelID = reader.GetGuid(1);
                    Guid tachoPointID = reader.GetGuid(2);
                    Guid tachoChannelID = reader.GetGuid(3);
                    Int32 tachoChannelNumber = reader.GetInt32(4);
                    // Column 0 is DEVICE_TYPE_ID. It is stored only when the device model is first
                    // created here.
                    DataSourceTypes deviceType = (DataSourceTypes) reader.GetInt32(0);

                    if (!m_CurrentMachineModel.DeviceModels.ContainsKey(deviceModelID))
                    {
                        m_CurrentMachineModel.DeviceModels.Add(deviceModelID, new DeviceModelCache());
                        m_CurrentMachineModel.DeviceModels[deviceModelID].DevType = deviceType;
                    }
                    MachineChannelCache tmpChannel = new MachineChannelCache();
                    tmpChannel.PointID = tachoPointID;
                    tmpChannel.ChannelID = tachoChannelID;
                    // The compatible number is taken only for SimpleDevice models. Channels of
                    // other device types keep the default and are skipped by
                    // MakeCompatibilityConfig.
                    if (!reader.IsDBNull(5) && deviceType == DataSourceTypes.SimpleDevice)
                    {
                        tmpChannel.CompatibleNumber = reader.GetInt32(5);
                    }
                    // Channels are keyed by the device's channel number. Two links of one device
                    // model with the same number would make Add throw.
                    m_CurrentMachineModel.DeviceModels[deviceModelID].TachoChannels.Add(tachoChannelNumber, tmpChannel);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This follows the same pattern as ReadDevicesTachoCh, but reads vibro channel links and
        /// fills each device model's VibroChannels keyed by channel number.
        /// </summary>
        private void ReadDevicesVibroCh()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                            SELECT 
                                DM.DEVICE_TYPE_ID, DM.ONLINE_DEVICE_MODEL_ID,VCHL.POINT_ID,VCHL.CHANNEL_SETTING_ID,VCHL.CHANNEL_NUMBER,a2l.ASTD2_POINT_NUMBER
                            FROM
                                TONLINE_DEVICE_MODELS DM 
                                JOIN TONL_DEV_MODEL_MM_SETTING_LINKS DML ON DML.ONLINE_DEVICE_MODEL_ID = DM.ONLINE_DEVICE_MODEL_ID 
                                JOIN TONL_DEV_VIBRO_CH_LINKS VCHL  ON DM.ONLINE_DEVICE_MODEL_ID = VCHL.ONLINE_DEVICE_MODEL_ID
                                LEFT OUTER JOIN TASTD2_POINT_LINKS a2l ON DM.ONLINE_DEVICE_MODEL_ID = a2l.ONLINE_DEVICE_MODEL_ID AND
                                                                          VCHL.CHANNEL_SETTING_ID = a2l.CHANNEL_SETTING_ID AND
                                                                          VCHL.CHANNEL_NUMBER = a2l.CHANNEL_NUMBER

                            WHERE
                                DML.MACHINE_MODEL_SETTING_ID = @MachineModelID");
                cmd.Parameters.AddWithValue("MachineModelID", m_CurrentMachineModelId);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Guid deviceModelID = reader.GetGuid(1);
                    Guid vibroPointID = reader.GetGuid(2);
                    Guid vibroChannelID = reader.GetGuid(3);
                    Int32 vibroChannelNumber = reader.GetInt32(4);
                    DataSourceTypes deviceType = (DataSourceTypes)reader.GetInt32(0);


                    if (!m_CurrentMachineModel.DeviceModels.ContainsKey(deviceModelID))
                    {
                        m_CurrentMachineModel.DeviceModels.Add(deviceModelID, new DeviceModelCache());
                        m_CurrentMachineModel.DeviceModels[deviceModelID].DevType = deviceType;
                    }

                    MachineChannelCache tmpChannel = new MachineChannelCache();
                    if (!reader.IsDBNull(5) && deviceType == DataSourceTypes.SimpleDevice)
                    {
                        tmpChannel.CompatibleNumber = reader.GetInt32(5);
                    }
                    tmpChannel.PointID = vibroPointID;
                    tmpChannel.ChannelID = vibroChannelID;

                    m_CurrentMachineModel.DeviceModels[deviceModelID].VibroChannels.Add(vibroChannelNumber, tmpChannel);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This follows the same pattern for SAU channel links and fills SAUChannels.
        /// ReadModelDevices calls it after the tacho and vibro readers, so a device model already
        /// seen there keeps the DevType set there.
        /// </summary>
        private void ReadDevicesSAUCh()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                            SELECT 
                                DM.DEVICE_TYPE_ID,DM.ONLINE_DEVICE_MODEL_ID,SCHL.POINT_ID,SCHL.CHANNEL_SETTING_ID,SCHL.CHANNEL_NUMBER,a2l.ASTD2_POINT_NUMBER
                            FROM
                                TONLINE_DEVICE_MODELS DM 
                                JOIN TONL_DEV_MODEL_MM_SETTING_LINKS DML ON DML.ONLINE_DEVICE_MODEL_ID = DM.ONLINE_DEVICE_MODEL_ID 
                                JOIN TONL_DEV_SAU_CH_LINKS SCHL ON DM.ONLINE_DEVICE_MODEL_ID =SCHL.ONLINE_DEVICE_MODEL_ID
                                LEFT OUTER JOIN TASTD2_POINT_LINKS a2l ON DM.ONLINE_DEVICE_MODEL_ID = a2l.ONLINE_DEVICE_MODEL_ID AND
                                                                          SCHL.CHANNEL_SETTING_ID = a2l.CHANNEL_SETTING_ID AND
                                                                          SCHL.CHANNEL_NUMBER = a2l.CHANNEL_NUMBER

                            WHERE
                                DML.MACHINE_MODEL_SETTING_ID = @MachineModelID");
                cmd.Parameters.AddWithValue("MachineModelID", m_CurrentMachineModelId);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Guid deviceModelID = reader.GetGuid(1);
                    Guid sauPointID = reader.GetGuid(2);
                    Guid sauChannelID = reader.GetGuid(3);
                    Int32 sauChannelNumber = reader.GetInt32(4);
                    DataSourceTypes deviceType = (DataSourceTypes)reader.GetInt32(0);

                    if (!m_CurrentMachineModel.DeviceModels.ContainsKey(deviceModelID))
                    {
                        m_CurrentMachineModel.DeviceModels.Add(deviceModelID, new DeviceModelCache());
                    }

                    MachineChannelCache tmpChannel = new MachineChannelCache();
                    if (!reader.IsDBNull(5) && deviceType == DataSourceTypes.SimpleDevice)
                    {
                        tmpChannel.CompatibleNumber = reader.GetInt32(5);
                    }
                    tmpChannel.PointID = sauPointID;
                    tmpChannel.ChannelID = sauChannelID;

                    m_CurrentMachineModel.DeviceModels[deviceModelID].SAUChannels.Add(sauChannelNumber, tmpChannel);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This builds the table that maps a device's ASTD2 point number to a machine point. Only
        /// SimpleDevice models take part. Vibro channels are checked for conflicts: one number
        /// pointing to two different points empties the whole table, and Compatibility() then
        /// reports false. Tacho and SAU channels only fill numbers that are still free.
        /// </summary>
        private void MakeCompatibilityConfig()
        {
            // Device models are visited in dictionary order. A conflicting vibro link in a later
            // device still empties the entries built from earlier ones.
            foreach (KeyValuePair<Guid, DeviceModelCache> deviceModel in m_CurrentMachineModel.DeviceModels)
            {
                if (deviceModel.Value.DevType != DataSourceTypes.SimpleDevice) continue;
                foreach (KeyValuePair<Int32, MachineChannelCache> channel in deviceModel.Value.VibroChannels)
                {
                    // The value -1 means the channel has no ASTD2 link. This relies on
                    // MachineChannelCache defaulting CompatibleNumber to -1, because the readers
                    // set it only when the column is non-null.
                    if (channel.Value.CompatibleNumber == -1) continue;
                    if (!m_CurrentMachineModel.TableCompatibility.ContainsKey(channel.Value.CompatibleNumber))
                    {
                        // Take vibro links 5 to P1 and then 5 to P1 again: they keep one entry.
                        // Links 5 to P1 and then 5 to P2 clear the table and return at once.
                        m_CurrentMachineModel.TableCompatibility.Add(channel.Value.CompatibleNumber, channel.Value.PointID);
                    }
                    else if (m_CurrentMachineModel.TableCompatibility[channel.Value.CompatibleNumber] != channel.Value.PointID)
                    {
                        // On a conflict the whole table is dropped, not just the one entry, and no
                        // later device is processed.
                        m_CurrentMachineModel.TableCompatibility.Clear();
                        return;
                    }
                }
                foreach (KeyValuePair<Int32, MachineChannelCache> channel in deviceModel.Value.TachoChannels)
                {
                    // Tacho and SAU links neither overwrite a number already present nor trigger
                    // the reset on conflict.
                    if (channel.Value.CompatibleNumber != -1 && !m_CurrentMachineModel.TableCompatibility.ContainsKey(channel.Value.CompatibleNumber))
                    {
                        m_CurrentMachineModel.TableCompatibility.Add(channel.Value.CompatibleNumber, channel.Value.PointID);
                    }
                }
                foreach (KeyValuePair<Int32, MachineChannelCache> channel in deviceModel.Value.SAUChannels)
                {
                    if (channel.Value.CompatibleNumber != -1 && !m_CurrentMachineModel.TableCompatibility.ContainsKey(channel.Value.CompatibleNumber))
                    {
                        m_CurrentMachineModel.TableCompatibility.Add(channel.Value.CompatibleNumber, channel.Value.PointID);
                    }
                }
            }

        }

        /// <summary>
        /// This builds m_DevNumbersMachine from every online device attached to a machine in the
        /// current workshop. It reads devices for all machines in the shop, not only the current
        /// one.
        /// </summary>
        private void ReadDevicesByMachines()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                            SELECT 
                                D.LOGICAL_NUMBER, D.MACHINE_ID
                            FROM
                                TONLINE_DEVICES D
                                JOIN TMACHINES M ON M.MACHINE_ID = D.MACHINE_ID
                            WHERE
                                M.SHOP_ID = @ShopID");
                cmd.Parameters.AddWithValue("ShopID", m_CurrentWShop.Properties.Identifier);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Int32 devLogicalNumber = reader.GetInt32(0);
                    Guid machineID = reader.GetGuid(1);

                    // Logical device numbers must be unique across the workshop, because Add
                    // throws on a duplicate. IDeviceDataFinder.QueryMachine uses this map to find
                    // a machine from a device number alone.
                    m_DevNumbersMachine.Add(devLogicalNumber, machineID);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This registers the current machine's online devices by logical number. Each device is
        /// bound to its DeviceModelCache in m_CurrentMachineModel, which FindPointChannel and its
        /// tacho and SAU variants then consult.
        /// </summary>
        private void ReadMachineDevices()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;

            try
            {
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                            SELECT 
                                ONLINE_DEVICE_MODEL_ID, LOGICAL_NUMBER
                            FROM
                                TONLINE_DEVICES 
                            WHERE
                                MACHINE_ID = @MachineID");
                cmd.Parameters.AddWithValue("MachineID", m_CurrentMachineCache.Properties.Identifier);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Guid deviceModelID = reader.GetGuid(0);
                    Int32 devicelogicalNumber = reader.GetInt32(1);

                    DeviceCache devCache = new DeviceCache();
                    devCache.Number = devicelogicalNumber;
                    // The out target is the Model field of the new DeviceCache. A device whose
                    // model is not linked to this machine model is skipped, so FindPointChannel
                    // then fails for its channels.
                    if (m_CurrentMachineModel.DeviceModels.TryGetValue(deviceModelID, out devCache.Model))
                    {
                        // A logical number repeated for one machine would make this Add throw.
                        m_CurrentMachineCache.Devices.Add(devicelogicalNumber, devCache);
                    }

                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This creates the session temp table #LoadedModels and drops any earlier copy on the same
        /// session first, so calling ReInitialize twice on one connection does not fail.
        /// </summary>
        private void CreateModelsTmpTable()
        {
            SqlCommand cmd = null;

            try
            {

                // #LoadedModels lives as long as the session and lists element models already read
                // into the dictionaries. It is recreated on each ReInitialize, so a fresh
                // connection starts with nothing loaded. Clear empties the matching dictionaries.
                cmd = m_CurrentSQLConnection.CreateCommand(@"
                    IF OBJECT_ID('tempdb..#LoadedModels') IS NOT NULL DROP TABLE #LoadedModels");
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                cmd = null;
                cmd = m_CurrentSQLConnection.CreateCommand(@"CREATE TABLE #LoadedModels
                    (
                        tmpIdentifier uniqueidentifier                        
                    )");
                cmd.ExecuteNonQuery();

            }
            finally
            {

                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// This runs once per newly built machine model, after all readers have filled the control
        /// parameters.
        /// </summary>
        private void FinalizeMachineModel()
        {
            // This rebuilds the settings-to-id map for each vibro channel. Parameters with a phase
            // are inserted first, then the rest, each group in OrderedComparer order. When two
            // parameters have equal settings, the one with a phase wins the key, and within a
            // group the earlier one wins.
            foreach (var point in m_CurrentMachineModel.VibroPoints)
            {
                foreach (var channel in point.Value.PointSettings.Channels)
                {
                    VibroChannelCache vch = (VibroChannelCache)channel.Value;
                    // Clearing first discards whatever the dictionary held, so the map reflects
                    // only the current ControlParameters.
                    vch.ControlParametersBySettings.Clear();

                    List<ParameterCache> paramList = new List<ParameterCache>();
                    foreach (var cpar in vch.ControlParameters)
                    {
                        paramList.Add(cpar.Value);
                    }
                    // OrderedComparer decides which of several parameters with equal settings
                    // comes first within each group, and so which one owns the key.
                    paramList.Sort(ParameterCache.OrderedComparer());

                    for (int i = 0; i < paramList.Count; i++)
                    {
                        // Take A without a phase and B with a phase, with equal settings and
                        // sorted A then B. The first loop adds B, the second loop skips A, so
                        // FindControlParameter returns B's id.
                        if ((paramList[i].Phase != null) && (!vch.ControlParametersBySettings.ContainsKey(paramList[i])))
                        {
                            vch.ControlParametersBySettings.Add(paramList[i], paramList[i].Properties.Identifier);
                        }
                    }
                    for (int i = 0; i < paramList.Count; i++)
                    {
                        if (!vch.ControlParametersBySettings.ContainsKey(paramList[i]))
                        {
                            vch.ControlParametersBySettings.Add(paramList[i], paramList[i].Properties.Identifier);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tacho, vibro and SAU device links are read before the compatibility table is built from
        /// them.
        /// </summary>
        private void ReadModelDevices()
        {
            ReadDevicesTachoCh();
            ReadDevicesVibroCh();
            ReadDevicesSAUCh();
            MakeCompatibilityConfig();
        }

        /// <summary>
        /// This finds the machine in the database and makes it current. The model is loaded on
        /// first use and cloned afterwards, and the per-machine extras are read every time. It
        /// returns false, with no current machine, when QueryMachine finds nothing.
        /// </summary>
        private bool ReadMachineInfo(InspMachineDO subject)
        {
            // The selection is cleared first, so a failed lookup leaves no machine, point or
            // channel selected.
            m_CurrentMachineCache = null;
            m_CurrentPoint = null;
            m_CurrentChannel = null;

            if (!QueryMachine(ref subject))
            {
                return false;
            }

            // The machine cache gets a clone of the DO's properties, which QueryMachine has just
            // filled from the database.
            m_CurrentMachineCache = new MachineCache();
            m_CurrentMachineCache.Properties = subject.
                                                   Properties.Clone() as Machine;
            m_CurrentMachineCache.ShortMachineID = subject.ShortMachineID;
            m_CurrentMachineCache.MustSend = subject.MustSend;



            // TryGetValue writes m_CurrentMachineModel. On a hit it holds the cached template, so
            // ReadMachineDevices below binds devices to that template's device models.
            if (m_MachineModels.TryGetValue(m_CurrentMachineModelId, out m_CurrentMachineModel))
            {
                // The model is already loaded for an earlier machine on this connection. The
                // machine works on a clone, so import flags do not leak between machines.
                m_CurrentMachineCache.MachineModel = m_CurrentMachineModel.Clone() as MachineModelCache;
            }
            else
            {
                // Only a machine model not yet in m_MachineModels gets here. QueryElementModels
                // fills #Models with just those element models of this machine model that are not
                // already in #LoadedModels. Each element model's point settings, channels and
                // parameters are therefore read into the shared dictionaries once per connection.
                // This matters because those dictionaries use Add and would throw on a second
                // insert of the same key.
                QueryElementModels();
                // With zero new element models, every element model of this machine model is
                // already cached, so the model-level reads are skipped. QueryMachinePoints then
                // resolves point settings from m_ModelPointByIdentifier, which earlier loads have
                // already filled.
                if (m_CurrentElementModels.Count != 0)
                {
                    QueryElementPoints();
                    ReadModelPointsChannels();
                    ReadEnvelopeModelPointsChannels();
                    ReadModelControlParameters();
                    ReadPhases();
                }
                // QueryMachinePoints must run after the model-level reads. It looks up every point
                // setting in m_ModelPointByIdentifier by indexer, and it creates
                // m_CurrentMachineModel, which ReadMachinesTachoSAU, ReadTachoRelations and
                // ReadModelDevices all write into.
                QueryMachinePoints();
                ReadMachinesTachoSAU();
                // ReadTachoRelations runs after QueryMachinePoints and ReadModelControlParameters.
                // It walks VibroPoints and the channels' ControlParameters and RBands, which must
                // already exist.
                ReadTachoRelations();
                ReadModelDevices();
                // FinalizeMachineModel comes last because it rebuilds ControlParametersBySettings
                // from the complete ControlParameters of every vibro channel.
                FinalizeMachineModel();   // доделки кэша
                // The machine gets a clone, and the cached model in m_MachineModels stays the
                // template. HaveData flags set during import therefore land on the clone. A later
                // machine with the same model starts from the template state, provided Clone
                // copies the channel caches.
                m_CurrentMachineCache.MachineModel = m_CurrentMachineModel.Clone() as MachineModelCache;
            }

            // The following reads are per machine, not per model. They run on every
            // ReadMachineInfo, whether the model came from the cache or was just loaded.
            ReadORTPointsNames();
            ReadLongSignalPointsInfo();
            ReadAPFPointsFromDB();
            ReadBumpTestPointsNames();
            ReadVibroLongSignals();
            ReadMachineDevices();

            return true;
        }
        #endregion

        #region Imports Interface
        #region IDeviceDataFinder

        /// <summary>
        /// Guid.Empty means no workshop is set or the device number is unknown in the workshop.
        /// </summary>
        Guid IDeviceDataFinder.QueryMachine(Int32 devLogicalNumber)
        {
            if (m_CurrentWShop == null)
                return Guid.Empty;
            Guid res;
            if (!m_DevNumbersMachine.TryGetValue(devLogicalNumber, out res))
                return Guid.Empty;
            return res;
        }

        /// <summary>
        /// This maps a device channel number to a machine point and channel through the current
        /// machine's device list and its device model's vibro channel map, and returns cloned
        /// properties.
        /// </summary>
        bool IDeviceDataFinder.FindPointChannel(InspDeviceChannel devChannel, out InspPointDO pointDO,
                out InspChannelDO channelDO)
        {
            pointDO = null;
            channelDO = null;

            DeviceCache deviceCache;
            // The current machine must be set. Devices holds only the devices that
            // ReadMachineDevices could bind to a device model.
            if (!m_CurrentMachineCache.Devices.TryGetValue(devChannel.DeviceNumber, out deviceCache))
            {
                return false;
            }

            InspPointDO localPoint = new InspPointDO();


            MachineChannelCache channelTechInfo;
            // Only the vibro channel map of the device model is consulted. A point not found among
            // vibro points is then tried as an SAU point, and the channel type reported is
            // switched to SAU.
            if (!deviceCache.Model.VibroChannels.TryGetValue(devChannel.ChannelNumber, out channelTechInfo))
            {
                return false;
            }

            localPoint.ChannelType = ChannelTypes.Vibro;

            MachinePointCache machinePointInfo;
            if (!m_CurrentMachineCache.MachineModel.VibroPoints.TryGetValue(channelTechInfo.PointID, out machinePointInfo))
            {
                if (!m_CurrentMachineCache.MachineModel.SAUPoints.TryGetValue(channelTechInfo.PointID, out machinePointInfo))
                {
                    return false;
                }

                localPoint.ChannelType = ChannelTypes.SAU;
            }
            ChannelCache channelInfo;
            if (!machinePointInfo.PointSettings.Channels.TryGetValue(channelTechInfo.ChannelID, out channelInfo))
            {
                return false;
            }
            // The returned DOs hold clones, so the caller can change them without touching the
            // caches. The point's Channels field is left null.
            localPoint.Properties = machinePointInfo.Properties.Clone() as MachinePoint;
            localPoint.ModelProperties = machinePointInfo.PointSettings.Properties.Clone() as ModelPointProperties;
            localPoint.Channels = null;
            pointDO = localPoint;
            channelDO = new InspChannelDO();
            channelDO.Properties = channelInfo.Properties.Clone() as ChannelProperties;

            return true;
        }

        /// <summary>
        /// This is the tacho counterpart of FindPointChannel. Only the tacho channel map and the
        /// tacho points are searched, and ChannelType is reported as Tacho.
        /// </summary>
        bool IDeviceDataFinder.FindPointTachoChannel(InspDeviceChannel devChannel, out InspPointDO pointDO,
                out InspChannelDO channelDO)
        {
            pointDO = null;
            channelDO = null;

            DeviceCache deviceCache;
            if (!m_CurrentMachineCache.Devices.TryGetValue(devChannel.DeviceNumber, out deviceCache))
            {
                return false;
            }


            MachineChannelCache channelTechInfo;
            if (!deviceCache.Model.TachoChannels.TryGetValue(devChannel.ChannelNumber, out channelTechInfo))
            {
                return false;
            }

            MachinePointCache machinePointInfo;
            if (!m_CurrentMachineCache.MachineModel.TachoPoints.TryGetValue(channelTechInfo.PointID, out machinePointInfo))
            {
                return false;
            }

            ChannelCache channelInfo;
            if (!machinePointInfo.PointSettings.Channels.TryGetValue(channelTechInfo.ChannelID, out channelInfo))
            {
                return false;
            }

            pointDO = new InspPointDO();
            pointDO.Properties = machinePointInfo.Properties.Clone() as MachinePoint;
            pointDO.ModelProperties = machinePointInfo.PointSettings.Properties.Clone() as ModelPointProperties;
            pointDO.Channels = null;
            pointDO.ChannelType = ChannelTypes.Tacho;
            channelDO = new InspChannelDO();
            channelDO.Properties = channelInfo.Properties.Clone() as ChannelProperties;

            return true;
        }

        /// <summary>
        /// This is the SAU counterpart. It searches SAUChannels and SAUPoints and reports
        /// ChannelType SAU.
        /// </summary>
        bool IDeviceDataFinder.FindPointSAUChannel(InspDeviceChannel devChannel, out InspPointDO pointDO,
                out InspChannelDO channelDO)
        {
            pointDO = null;
            channelDO = null;

            DeviceCache deviceCache;
            if (!m_CurrentMachineCache.Devices.TryGetValue(devChannel.DeviceNumber, out deviceCache))
            {
                return false;
            }


            MachineChannelCache channelTechInfo;
            if (!deviceCache.Model.SAUChannels.TryGetValue(devChannel.ChannelNumber, out channelTechInfo))
            {
                return false;
            }

            MachinePointCache machinePointInfo;
            if (!m_CurrentMachineCache.MachineModel.SAUPoints.TryGetValue(channelTechInfo.PointID, out machinePointInfo))
            {
                return false;
            }

            ChannelCache channelInfo;
            if (!machinePointInfo.PointSettings.Channels.TryGetValue(channelTechInfo.ChannelID, out channelInfo))
            {
                return false;
            }

            pointDO = new InspPointDO();
            pointDO.Properties = machinePointInfo.Properties.Clone() as MachinePoint;
            pointDO.ModelProperties = machinePointInfo.PointSettings.Properties.Clone() as ModelPointProperties;
            pointDO.Channels = null;
            pointDO.ChannelType = ChannelTypes.SAU;
            channelDO = new InspChannelDO();
            channelDO.Properties = channelInfo.Properties.Clone() as ChannelProperties;

            return true;
        }
        #endregion

        #region IImportContext
        /// <summary>
        /// The first workshop fixes the context. Later calls succeed only when organization, plant
        /// and shop codes all match, and they never reload. A different workshop needs Clear and
        /// ReInitialize.
        /// </summary>
        bool IImportContext.SetCurrentWShop(InspWShopDO newUsedWorkshop)
        {
            if (m_CurrentWShop != null)
            {
                // The three codes are compared level by level, and names are not compared.
                // Organization codes 1 and 2 fail here even when plant and shop codes match.
                if (m_CurrentWShop.ParentOrganization.Code != newUsedWorkshop.ParentOrganization.Code)
                {
                    return false;
                }
                if (m_CurrentWShop.ParentPlant.Code != newUsedWorkshop.ParentPlant.Code)
                {
                    return false;
                }
                if (m_CurrentWShop.Properties.Code != newUsedWorkshop.Properties.Code)
                {
                    return false;
                }
                return true;
            }

            // The caller's objects are filled in place through ref, so the caller's DO receives
            // the identifiers and names read from the database.
            if (!GetShopInfoFromDB(ref  newUsedWorkshop.ParentOrganization,
                                   ref  newUsedWorkshop.ParentPlant,
                                   ref  newUsedWorkshop.Properties))
            {
                return false;
            }

            // The new wrapper holds the same organization, plant and shop objects as the caller's
            // DO, not copies of them.
            m_CurrentWShop = new InspWShopDO();
            m_CurrentWShop.ParentOrganization = newUsedWorkshop.ParentOrganization;
            m_CurrentWShop.ParentPlant = newUsedWorkshop.ParentPlant;
            m_CurrentWShop.Properties = newUsedWorkshop.Properties;
            // The device-to-machine map is built once per workshop, because the workshop is fixed
            // after this call.
            ReadDevicesByMachines();
            return true;
        }

        /// <summary>
        /// This makes the incoming machine current. It reuses the cached machine when one key
        /// matches and otherwise queries the database through ReadMachineInfo.
        /// </summary>
        bool IImportContext.SetCurrentMachine(ref InspMachineDO inspMachine)
        {
            if (m_CurrentWShop == null)
                return false;

            // The current machine is reused without touching the database when any one key of the
            // incoming machine matches it. Number is checked first, then Identifier, then
            // ShortMachineID. The caller's DO is filled from the cache.
            if (m_CurrentMachineCache != null && (inspMachine.Properties != null))
            {
                // Take a current machine with number 7. An incoming DO with Number 7 returns true
                // at once and gets the cached identifier and short id, even if its own identifier
                // differs.
                if (inspMachine.Properties.Number != -1
                    && inspMachine.Properties.Number == m_CurrentMachineCache.Properties.Number)
                {
                    inspMachine.MustSend = m_CurrentMachineCache.MustSend;
                    inspMachine.Properties = m_CurrentMachineCache.Properties.Clone() as Machine;
                    inspMachine.ShortMachineID = m_CurrentMachineCache.ShortMachineID;
                    return true;
                }
                if (inspMachine.Properties.Identifier != Guid.Empty &&
                         inspMachine.Properties.Identifier == m_CurrentMachineCache.Properties.Identifier)
                {
                    inspMachine.MustSend = m_CurrentMachineCache.MustSend;
                    inspMachine.Properties = m_CurrentMachineCache.Properties.Clone() as Machine;
                    inspMachine.ShortMachineID = m_CurrentMachineCache.ShortMachineID;
                    return true;
                }
                // ShortMachineID is not overwritten here because it is the key that just matched.
                if (inspMachine.ShortMachineID != -1
                         && inspMachine.ShortMachineID == m_CurrentMachineCache.ShortMachineID)
                {
                    inspMachine.MustSend = m_CurrentMachineCache.MustSend;
                    inspMachine.Properties = m_CurrentMachineCache.Properties.Clone() as Machine;
                    return true;
                }
            }

            // When no key matches, ReadMachineInfo runs, which queries the database and loads or
            // clones the model.
            return ReadMachineInfo(inspMachine);
        }

        /// <summary>
        /// m_CurrentPoint must be set, or this throws NullReferenceException.
        /// </summary>
        public Guid GetCurrentPointGuid()
        {
            return m_CurrentPoint.Properties.Identifier;
        }

        bool IImportContext.SetCurrentPoint(ref InspPointDO subject)
        {
            if (m_CurrentWShop == null)
            {
                return false;
            }
            if (m_CurrentMachineCache == null)
            {
                return false;
            }

            m_CurrentPoint = null;
            m_CurrentChannel = null;

            MachineModelCache machineModel = m_CurrentMachineCache.MachineModel;

            // The lookup key is chosen by priority: number, then short id (OrderNumer), then
            // identifier. Only the first key that is set is tried, and a miss on it fails without
            // falling back to the others. A DO with none set fails.
            if (subject.Properties.Number != -1)
            {
                // Number 12 with no point 12 returns false, even if OrderNumer or Identifier would
                // match another point.
                if (!machineModel.VibroPointsByNumber.TryGetValue(subject.Properties.Number, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else if (subject.Properties.OrderNumer != -1)
            {
                if (!machineModel.VibroPointsByShortID.TryGetValue(subject.Properties.OrderNumer, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else if (subject.Properties.Identifier != Guid.Empty)
            {
                if (!machineModel.VibroPoints.TryGetValue(subject.Properties.Identifier, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This uses the same key priority as SetCurrentPoint, applied to the tacho indexes built
        /// by ReadMachinesTachoSAU.
        /// </summary>
        bool IImportContext.SetCurrentTachoPoint(ref InspPointDO subject)
        {
            if (m_CurrentWShop == null)
            {
                return false;
            }
            if (m_CurrentMachineCache == null)
            {
                return false;
            }

            m_CurrentPoint = null;
            m_CurrentChannel = null;

            MachineModelCache machineModel = m_CurrentMachineCache.MachineModel;

            if (subject.Properties.Number != -1)
            {
                if (!machineModel.TachoPointsByNumber.TryGetValue(subject.Properties.Number, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else if (subject.Properties.OrderNumer != -1)
            {
                if (!machineModel.TachoPointsByShortID.TryGetValue(subject.Properties.OrderNumer, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else if (subject.Properties.Identifier != Guid.Empty)
            {
                if (!machineModel.TachoPoints.TryGetValue(subject.Properties.Identifier, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This uses the same key priority, applied to the SAU indexes.
        /// </summary>
        bool IImportContext.SetCurrentSAUPoint(ref InspPointDO subject)
        {
            if (m_CurrentWShop == null)
            {
                return false;
            }
            if (m_CurrentMachineCache == null)
            {
                return false;
            }

            m_CurrentPoint = null;
            m_CurrentChannel = null;

            MachineModelCache machineModel = m_CurrentMachineCache.MachineModel;

            if (subject.Properties.Number != -1)
            {
                if (!machineModel.SAUPointsByNumber.TryGetValue(subject.Properties.Number, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else if (subject.Properties.OrderNumer != -1)
            {
                if (!machineModel.SAUPointsByShortID.TryGetValue(subject.Properties.OrderNumer, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else if (subject.Properties.Identifier != Guid.Empty)
            {
                if (!machineModel.SAUPoints.TryGetValue(subject.Properties.Identifier, out m_CurrentPoint))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This selects the current point's channel for one signal type and direction, and clears
        /// any earlier channel before the lookup.
        /// </summary>
        bool IImportContext.SetCurrentChannel(SignalTypes signaltype, ref InspChannelDO subject)
        {
            if (m_CurrentWShop == null)
            {
                return false;
            }
            if (m_CurrentMachineCache == null)
            {
                return false;
            }
            if (m_CurrentPoint == null)
            {
                return false;
            }

            m_CurrentChannel = null;

            // The channel is resolved by signal type and direction only. The incoming channel id
            // is not consulted.
            if (!m_CurrentPoint.PointSettings.ChannelsBySignalTypes.ContainsKey(signaltype))
            {
                return false;
            }
            // An Envelope request in direction X succeeds only if the point setting has an
            // envelope channel in X. A wave channel in X does not count.
            if (!m_CurrentPoint.PointSettings.ChannelsBySignalTypes[signaltype].
                    TryGetValue(subject.Properties.Direction, out m_CurrentChannel))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region IImportLogger
        /// <summary>
        /// Each import flag is set only when the current channel is of the matching type. The
        /// method does nothing otherwise. These methods expect SetCurrentChannel to have succeeded.
        /// </summary>
        void IImportLogger.SetWaveImported()
        {
            // m_CurrentChannel must be set, because a null channel would throw here.
            if (m_CurrentChannel.SignalType != SignalTypes.Wave)
                return;
            m_CurrentChannel.HaveData = true;
        }

        void IImportLogger.SetEnvelopeImported()
        {
            if (m_CurrentChannel.SignalType != SignalTypes.Envelope)
                return;
            m_CurrentChannel.HaveData = true;
        }

        void IImportLogger.SetControlParameterImported(InspParameterFullIDDO subject)
        {
            if (m_CurrentChannel.SignalType != SignalTypes.Wave && m_CurrentChannel.SignalType != SignalTypes.Envelope)
                return;

            // Only wave and envelope channels reach this cast, and both are built as vibro channel
            // caches by the channel readers.
            VibroChannelCache vibroCh = m_CurrentChannel as VibroChannelCache;
            ParameterCache parCache;
            // An unconditional phase marks only the phase of the given parameter as imported.
            // Otherwise the parameter itself is marked, and when its id is a known phase, the
            // parent's phase flag is set too.
            if (subject.IsUnconditionalHavePhaseData)
            {
                if (vibroCh.ControlParameters.TryGetValue(subject.ParameterID, out parCache))
                    parCache.HavePhaseData = true; //только фаза
            }
            else
            {
                if (vibroCh.ControlParameters.TryGetValue(subject.ParameterID, out parCache))
                    parCache.HaveData = true;

                Guid parentParID;
                // Take an imported phase id F whose parent is P. F's own entry is marked if the
                // channel holds it, and P gets HavePhaseData.
                if (m_ParentParByPhases.TryGetValue(subject.ParameterID, out parentParID)
                    && vibroCh.ControlParameters.TryGetValue(parentParID, out parCache))
                    parCache.HavePhaseData = true;
            }
        }

        void IImportLogger.SetTachoSAUParameterImported(InspParameterFullIDDO subject)
        {
            // The parameter id is not checked, so any tacho or SAU parameter marks the point's
            // single channel.
            if (m_CurrentChannel.SignalType != SignalTypes.Tacho && m_CurrentChannel.SignalType != SignalTypes.Sau)
                return;

            m_CurrentChannel.HaveData = true;
        }

        /// <summary>
        /// This lists every vibro channel without a waveform or envelope, every control parameter
        /// or phase without data, and every tacho or SAU channel without data. The flags come from
        /// the machine's cloned model and are cleared by Reset. Each entry is prefixed with
        /// organization\plant\shop\machine.
        /// </summary>
        string[] IImportLogger.ReportNotImported()
        {
            // Формирование адреса машины
            string machineAddr = string.Format("{0} [{1}]\\{2} [{3}]\\{4} [{5}]\\{6} [{7}]",
                            m_CurrentWShop.ParentOrganization.Name, m_CurrentWShop.ParentOrganization.Code,
                            m_CurrentWShop.ParentPlant.Name, m_CurrentWShop.ParentPlant.Code,
                            m_CurrentWShop.Properties.Name, m_CurrentWShop.Properties.Code,
                            m_CurrentMachineCache.Properties.Name, m_CurrentMachineCache.Properties.Number);
            // Entries are gathered in the iteration order of the points, channels and parameters
            // in the model's dictionaries.
            List<string> res = new List<string>();

            MachineModelCache machProp = m_CurrentMachineCache.MachineModel;
            foreach (KeyValuePair<Guid, MachinePointCache> pnt in machProp.VibroPoints)
            {
                // A vibro entry reads "address\number direction suffix:name". Point 3 with
                // direction symbol X and suffix A therefore gives "address\3 X A:" followed by the
                // localized wave, envelope or parameter name.
                Int32 pointNumber = pnt.Value.Properties.Number;
                string suffix = pnt.Value.PointSettings.Properties.Suffix;
                foreach (KeyValuePair<Guid, ChannelCache> ch in pnt.Value.PointSettings.Channels)
                {
                    RefTableDirection direction = m_RefTableDirections.GetDirection(ch.Value.Properties.Direction);
                    string postfix = direction.NameSymbol;
                    VibroChannelCache chProp = ch.Value as VibroChannelCache;

                    if (!chProp.HaveData)
                    {
                        // The resource key is chosen by signal type. An empty key is passed to
                        // GetString for any other type.
                        string signalName = "";
                        if (chProp.SignalType == SignalTypes.Wave)
                            signalName = "StoreInspection2DBOperation_Wave";
                        else if (chProp.SignalType == SignalTypes.Envelope)
                            signalName = "StoreInspection2DBOperation_Envelope";
                        res.Add(string.Format("{0}\\{1} {2} {3}:{4}",
                                        machineAddr, pointNumber, postfix, suffix, ResourceLoaderStr.GetString(signalName)));
                    }

                    foreach (var par in chProp.ControlParameters)
                    {
                        if (!par.Value.HaveData)
                        {
                            res.Add(string.Format("{0}\\{1} {2} {3}:{4}",
                                            machineAddr, pointNumber, postfix, suffix, par.Value.Properties.Name));
                        }
                        if ((par.Value.Phase != null) && !par.Value.HavePhaseData)
                        {
                            res.Add(string.Format("{0}\\{1} {2} {3}:{4}\\{5}",
                                            machineAddr, pointNumber, postfix, suffix, par.Value.Properties.Name,
                                            ResourceLoaderStr.GetString("StoreInspection2DBOperation_Phase")));
                        }
                    }
                }
            }

            foreach (KeyValuePair<Guid, MachinePointCache> pnt in machProp.SAUPoints)
            {
                // For tacho and SAU points the point-setting name is printed in the place where
                // vibro points print the suffix.
                string suffix = pnt.Value.PointSettings.Properties.Name;
                Int32 pointNumber = pnt.Value.Properties.Number;
                foreach (KeyValuePair<Guid, ChannelCache> ch in pnt.Value.PointSettings.Channels)
                {
                    TachoSAUChannelCache chProp = ch.Value as TachoSAUChannelCache;
                    if (!chProp.HaveData)
                    {
                        // A point numbered 4 whose setting is named Drive and that has no data
                        // gives "address\4:Drive".
                        res.Add(string.Format("{0}\\{1}:{2}", machineAddr, pointNumber, suffix));
                    }
                }
            }

            foreach (KeyValuePair<Guid, MachinePointCache> pnt in machProp.TachoPoints)
            {
                string suffix = pnt.Value.PointSettings.Properties.Name;
                Int32 pointNumber = pnt.Value.Properties.Number;
                foreach (KeyValuePair<Guid, ChannelCache> ch in pnt.Value.PointSettings.Channels)
                {
                    TachoSAUChannelCache chProp = ch.Value as TachoSAUChannelCache;
                    if (!chProp.HaveData)
                    {
                        res.Add(string.Format("{0}\\{1}:{2}", machineAddr, pointNumber, suffix));
                    }
                }
            }

            return res.ToArray();
        }

        /// <summary>
        /// This clears every HaveData and HavePhaseData flag of the current machine's model so that
        /// ReportNotImported covers a single import pass.
        /// </summary>
        void IImportLogger.Reset()
        {
            // Only the current machine's model is reset, and m_CurrentMachineCache must be set.
            MachineModelCache machProp = m_CurrentMachineCache.MachineModel;

            foreach (KeyValuePair<Guid, MachinePointCache> pnt in machProp.VibroPoints)
            {
                foreach (KeyValuePair<Guid, ChannelCache> ch in pnt.Value.PointSettings.Channels)
                {
                    VibroChannelCache chProp = ch.Value as VibroChannelCache;
                    chProp.HaveData = false;
                    foreach (var par in chProp.ControlParameters)
                    {
                        par.Value.HaveData = false;
                        par.Value.HavePhaseData = false;
                    }
                }
            }

            foreach (KeyValuePair<Guid, MachinePointCache> pnt in machProp.SAUPoints)
            {
                foreach (KeyValuePair<Guid, ChannelCache> ch in pnt.Value.PointSettings.Channels)
                {
                    ch.Value.HaveData = false;
                }
            }

            foreach (KeyValuePair<Guid, MachinePointCache> pnt in machProp.TachoPoints)
            {
                foreach (KeyValuePair<Guid, ChannelCache> ch in pnt.Value.PointSettings.Channels)
                {
                    ch.Value.HaveData = false;
                }
            }
        }
        #endregion

        #region IORDataFinder
        /// <summary>
        /// This returns a name not yet used among the machine's ORT points and reserves it. If
        /// "Name" is taken, "Name 1", "Name 2" and so on are tried; with "Name" and "Name 1" both
        /// taken, the result is "Name 2". SetORName releases a reserved name.
        /// </summary>
        string IORDataFinder.GetORName(string subject)
        {
            Int32 count = 1;
            string res = subject;
            int cnt;
            while (m_CurrentMachineCache.ORTPointNames.TryGetValue(res, out cnt))
            {
                res = subject + " " + count;
                ++count;
            }
            // The chosen name is added to the set, so a second call with the same subject returns
            // the next suffix.
            m_CurrentMachineCache.ORTPointNames.Add(res, 0);
            return res;
        }

        void IORDataFinder.SetORName(string subject)
        {
            // Removing a name that is not in the set does nothing.
            m_CurrentMachineCache.ORTPointNames.Remove(subject);
        }
        #endregion

        #region IInspDataFinder
        /// <summary>
        /// This matches an incoming waveform against the current wave channel and returns the
        /// configured properties and the full parameter id.
        /// </summary>
        bool IInspDataFinder.FindWave(InspWaveDO inSubject, out WaveProperties outProperties, out InspParameterFullIDDO outSubject)
        {
            outSubject = null;
            outProperties = null;

            // m_CurrentMachineCache itself must be non-null, because only its Properties are
            // tested here.
            if (m_CurrentMachineCache.Properties == null ||
                m_CurrentPoint == null ||
                m_CurrentChannel == null)
            {
                return false;
            }

            if (m_CurrentChannel.SignalType != SignalTypes.Wave)
            {
                return false;
            }

            WaveSignalCache wsCache = m_CurrentChannel as WaveSignalCache;
            WaveProperties pRemote = wsCache.SignalWave;

            WaveProperties pLocal = inSubject.Properties as WaveProperties;
            // A waveform matches only the single wave channel already selected, and only when the
            // high frequency (within AccuracyEquals tolerance) and the sample count agree. Low
            // frequency is not compared here.
            if (!CommonRoutines.AccuracyEquals(pRemote.HighFrequency, pLocal.HighFrequency))
            {
                return false;
            }
            if (pRemote.Samples != pLocal.Samples)
            {
                return false;
            }
            // An incoming unit from the ParamFromVibro group is replaced by the configured unit
            // before the unit check, so such units always pass. This changes the caller's DO.
            if (Array.Exists(m_ParamFromVibroGroupUnits, item => (Int32)item.UnitID == (Int32)pLocal.UnitType))
            {
                inSubject.Properties.UnitType = pRemote.UnitType;
            }

            // Equal units pass at once. Different units pass only when IsUnitsConvertable allows
            // the pair, with the configured unit given first.
            if (pRemote.UnitType != inSubject.Properties.UnitType &&
                !m_RefTableUnits.IsUnitsConvertable(pRemote.UnitType, inSubject.Properties.UnitType))
            {
                return false;
            }
            outSubject = new InspParameterFullIDDO();
            outSubject.MachineID = m_CurrentMachineCache.Properties.Identifier;
            outSubject.PointID = m_CurrentPoint.Properties.Identifier;
            outSubject.ChannelID = m_CurrentChannel.Properties.Identifier;
            outSubject.ParameterID = pRemote.Identifier;
            // A clone is returned, so the caller cannot change the cached settings shared by other
            // channels.
            outProperties = pRemote.Clone() as WaveProperties;
            return true;
        }

        /// <summary>
        /// This matches an incoming envelope against the current envelope channel by high
        /// frequency, sample count, unit and pass bands.
        /// </summary>
        bool IInspDataFinder.FindEnvelope(InspEnvelopeDO inSubject, out EnvelopeProperties outProperties, out InspParameterFullIDDO outSubject)
        {
            outSubject = null;
            outProperties = null;

            if (m_CurrentMachineCache.Properties == null ||
                m_CurrentPoint == null ||
                m_CurrentChannel == null)
            {
                return false;
            }

            if (m_CurrentChannel.SignalType != SignalTypes.Envelope)
            {
                return false;
            }

            EnvelopeSignalCache envCache = m_CurrentChannel as EnvelopeSignalCache;
            EnvelopeProperties envRemote = envCache.SignalEnvelope;

            EnvelopeProperties envLocal = inSubject.Properties as EnvelopeProperties;
            if (!CommonRoutines.AccuracyEquals(envRemote.HighFrequency, envLocal.HighFrequency))
            {
                return false;
            }
            if (envRemote.Samples != envLocal.Samples)
            {
                return false;
            }

            if (envRemote.UnitType != inSubject.Properties.UnitType &&
                !m_RefTableUnits.IsUnitsConvertable(envRemote.UnitType, inSubject.Properties.UnitType))
            {
                return false;
            }


            // Remote pass bands are indexed by low frequency, and only the first band for each low
            // frequency is kept. Every incoming band must find a remote band with the same low
            // frequency key and a high frequency within tolerance. Extra remote bands are allowed.
            // A float key needs an exact low-frequency match.
            Dictionary<float, float> locEnv = new Dictionary<float, float>();
            // Remote bands 500-1000, 500-2000 and 2000-4000 give the keys 500 to 1000 and 2000 to
            // 4000. An incoming 500-1000 matches, while an incoming 1000-2000 fails.
            for (int i = 0; i < envRemote.FiltersCount; i++)
            {
                PassBand pb = envRemote.GetFilter(i);
                if (locEnv.ContainsKey(pb.LowFrequency))
                    continue;
                locEnv.Add(pb.LowFrequency, pb.HighFrequency);
            }


            for (int j = 0; j < envLocal.FiltersCount; j++)
            {
                PassBand pbloc = envLocal.GetFilter(j);
                float remoteRange;
                if (!locEnv.TryGetValue(pbloc.LowFrequency, out remoteRange))
                {
                    return false;
                }
                if (!CommonRoutines.AccuracyEquals(pbloc.HighFrequency, remoteRange))
                {
                    return false;
                }
            }


            outSubject = new InspParameterFullIDDO();
            outSubject.MachineID = m_CurrentMachineCache.Properties.Identifier;
            outSubject.PointID = m_CurrentPoint.Properties.Identifier;
            outSubject.ChannelID = m_CurrentChannel.Properties.Identifier;
            outSubject.ParameterID = envRemote.Identifier;
            outProperties = envRemote.Clone() as EnvelopeProperties;
            return true;
        }

        /// <summary>
        /// This finds the configured control parameter on the current wave or envelope channel that
        /// equals the incoming band, tacho link and rem-band contents included. It returns the
        /// parameter with its phase when both sides have one.
        /// </summary>
        bool IInspDataFinder.FindBand(InspBandDO inSubject, out ParameterProperties phaseProperties, out ParameterProperties outProperties,
            out InspParameterFullIDDO outSubject)
        {
            outSubject = null;
            outProperties = null;
            phaseProperties = null;
            if (m_CurrentMachineCache.Properties == null ||
                m_CurrentPoint == null ||
                m_CurrentChannel == null)
            {
                return false;
            }

            if (m_CurrentChannel.SignalType != SignalTypes.Wave && m_CurrentChannel.SignalType != SignalTypes.Envelope)
            {
                return false;
            }

            // The incoming band is wrapped in a ParameterCache so that ParameterCache.Equals can
            // compare it with the configured parameters, tacho link and relative-band list
            // included.
            ParameterCache locPar = new ParameterCache(m_RefTableUnits);
            locPar.Properties = inSubject.Properties;
            // The incoming properties must be BandProperties, because locProp is read without a
            // null check.
            BandProperties locProp = inSubject.Properties as BandProperties;

            if (locProp.BandType == BandTypes.RelBand || locProp.BandType == BandTypes.RelRBand)
            {
                InspRelBandDO locRelPar = inSubject as InspRelBandDO;
                MachinePointCache pointCache = null;
                // The tacho point is resolved by each key that is set, and every key given must be
                // found. When no key is set, the band is compared with an empty tacho link
                // (Guid.Empty, -1).
                if (locRelPar.TachoChannelShortPointID != -1 &&
                    !m_CurrentMachineCache.MachineModel.TachoPointsByShortID.TryGetValue(locRelPar.TachoChannelShortPointID, out pointCache))
                    return false;
                if (locRelPar.TachoChannelPointNumber != -1 &&
                    !m_CurrentMachineCache.MachineModel.TachoPointsByNumber.TryGetValue(locRelPar.TachoChannelPointNumber, out pointCache))
                    return false;
                if (locRelPar.TachoChannelID != Guid.Empty &&
                    !m_CurrentMachineCache.MachineModel.TachoPoints.TryGetValue(locRelPar.TachoChannelID, out pointCache))
                    return false;
                // When more than one key is set, pointCache ends up from the last lookup
                // performed, which is the identifier if one was given.
                if (pointCache == null)
                {
                    locPar.TachoPointID = Guid.Empty;
                    locPar.TachoPointNumber = -1;
                }
                else
                {
                    locPar.TachoPointID = pointCache.Properties.Identifier;
                    locPar.TachoPointNumber = pointCache.Properties.Number;
                }
            }
            if (locProp.BandType == BandTypes.RemBand)
            {
                InspRemBandDO locRembPar = inSubject as InspRemBandDO;
                locPar.RBands = new List<RelBandPropertyCache>();
                foreach (InspRelBandDO bp in locRembPar.RBands)
                {
                    RelBandPropertyCache cache = new RelBandPropertyCache();
                    MachinePointCache tmpCache = null;
                    // Rem-band entries resolve tacho points by short id and by number only. The
                    // identifier is not consulted here.
                    if (bp.TachoChannelShortPointID != -1 &&
                        !m_CurrentMachineCache.MachineModel.TachoPointsByShortID.TryGetValue(bp.TachoChannelShortPointID, out tmpCache))
                        return false;

                    if (bp.TachoChannelPointNumber != -1 &&
                        !m_CurrentMachineCache.MachineModel.TachoPointsByNumber.TryGetValue(bp.TachoChannelPointNumber, out tmpCache))
                        return false;
                    // Only TachoPointNumber is set on each entry, matching what ReadTachoRelations
                    // copies into the loaded RBands.
                    cache.TachoPointNumber = tmpCache == null ? -1 : tmpCache.Properties.Number;
                    cache.BandProperties = bp.Properties as RelBandProperties;

                    locPar.RBands.Add(cache);
                }
                // The incoming relative bands are sorted with the same comparer as the loaded
                // RBands, so that an order-sensitive comparison lines up.
                locPar.RBands.Sort(RelBandPropertyCache.GetComparer());
            }

            VibroChannelCache vibroChCache = m_CurrentChannel as VibroChannelCache;
            ParameterCache resPar = null;
            // The search is linear over the channel's control parameters and stops at the first
            // Equals match, so the dictionary's iteration order decides between equal candidates.
            foreach (var pr in vibroChCache.ControlParameters)
            {
                if (pr.Value.Equals(locPar))
                {
                    resPar = pr.Value;
                    break;
                }
            }
            if (resPar == null)
            {
                return false;
            }

            Guid parID = resPar.Properties.Identifier;
            outSubject = new InspParameterFullIDDO();
            outSubject.MachineID = m_CurrentMachineCache.Properties.Identifier;
            outSubject.PointID = m_CurrentPoint.Properties.Identifier;
            outSubject.ChannelID = m_CurrentChannel.Properties.Identifier;
            outSubject.ParameterID = parID;
            // The returned properties are a clone of the matched cache's properties.
            outProperties = vibroChCache.ControlParameters[parID].Properties.Clone() as ParameterProperties;

            if (locProp.BandType == BandTypes.RelBand || locProp.BandType == BandTypes.RelRBand)
            {
                InspRelBandDO locRelPar = inSubject as InspRelBandDO;
                // The phase is returned only when both the incoming band and the configured
                // parameter have one.
                if (locRelPar.Phase != null && vibroChCache.ControlParameters[parID].Phase != null)
                {
                    phaseProperties = vibroChCache.ControlParameters[parID].Phase.Clone() as ParameterProperties;
                }
            }
            return true;
        }

        /// <summary>
        /// This finds a control parameter on the current wave or envelope channel by comparing
        /// settings only, through the map built by FinalizeMachineModel.
        /// </summary>
        bool IInspDataFinder.FindControlParameter(InspParameterDO inSubject, out ParameterProperties outProperties,
            out InspParameterFullIDDO outSubject)
        {
            outSubject = null;
            outProperties = null;

            if (m_CurrentMachineCache.Properties == null ||
                m_CurrentPoint == null ||
                m_CurrentChannel == null)
            {
                return false;
            }

            if (m_CurrentChannel.SignalType != SignalTypes.Wave && m_CurrentChannel.SignalType != SignalTypes.Envelope)
            {
                return false;
            }

            // The incoming properties are wrapped in a ParameterCache so that they can serve as
            // the dictionary key.
            ParameterCache tmpCache = new ParameterCache(m_RefTableUnits);
            tmpCache.Properties = inSubject.Properties;

            Guid parID;
            VibroChannelCache vibroChCache = m_CurrentChannel as VibroChannelCache;

            // The lookup uses settings equality through ControlParametersBySettings. When several
            // parameters have equal settings, the one FinalizeMachineModel inserted first is
            // returned.
            if (!vibroChCache.ControlParametersBySettings.TryGetValue(tmpCache, out parID))
            {
                return false;
            }

            outSubject = new InspParameterFullIDDO();
            outSubject.MachineID = m_CurrentMachineCache.Properties.Identifier;
            outSubject.PointID = m_CurrentPoint.Properties.Identifier;
            outSubject.ChannelID = m_CurrentChannel.Properties.Identifier;
            outSubject.ParameterID = parID;
            outProperties = vibroChCache.ControlParameters[parID].Properties.Clone() as ParameterProperties;
            return true;
        }

        /// <summary>
        /// This matches a parameter on a tacho or SAU point, whose only channel becomes current.
        /// The unit must be equal to the configured one or convertible to it.
        /// </summary>
        bool IInspDataFinder.FindParameter(InspParameterDO inDO, out ParameterProperties outProperties, out InspParameterFullIDDO outSubject)
        {
            outSubject = null;
            outProperties = null;

            if (m_CurrentMachineCache.Properties == null ||
                m_CurrentPoint == null)
            {
                return false;
            }

            // A tacho or SAU point has exactly one channel, so that channel is taken as current.
            // This also overwrites m_CurrentChannel for later calls.
            if (m_CurrentPoint.PointSettings.Channels.Count != 1) return false;

            foreach (KeyValuePair<Guid, ChannelCache> tempPair in m_CurrentPoint.PointSettings.Channels)
            {
                m_CurrentChannel = tempPair.Value;
                break;
            }

            if (m_CurrentChannel.SignalType != SignalTypes.Tacho && m_CurrentChannel.SignalType != SignalTypes.Sau)
            {
                return false;
            }

            TachoSAUChannelCache chCache = m_CurrentChannel as TachoSAUChannelCache;
            if (chCache == null) return false;
            if (inDO.Properties.UnitType != chCache.SignalParameter.UnitType &&
                !m_RefTableUnits.IsUnitsConvertable(inDO.Properties.UnitType, chCache.SignalParameter.UnitType))
            {
                return false;
            }
            outSubject = new InspParameterFullIDDO();
            outSubject.MachineID = m_CurrentMachineCache.Properties.Identifier;
            outSubject.PointID = m_CurrentPoint.Properties.Identifier;
            outSubject.ChannelID = m_CurrentChannel.Properties.Identifier;
            outSubject.ParameterID = chCache.SignalParameter.Identifier;
            // The configured signal parameter is returned as a clone. The incoming name and other
            // fields are not compared.
            outProperties = chCache.SignalParameter.Clone() as ParameterProperties;
            return true;
        }

        /// <summary>
        /// This tries to map an axial-shift waveform to a single-channel vibro point of the current
        /// machine.
        /// </summary>
        private bool TryFindVibroAxial(InspPointDO vibroPoint, InspWaveDO wave, out InspPointDO findedPoint)
        {
            MachinePointCache mpCache = null;
            findedPoint = null;
            MachineModelCache machineModel = m_CurrentMachineCache.MachineModel;

            // An axial shift is accepted either from a single-channel vibro point whose waveform
            // is in um/s, matching in direction, frequencies and sample count, or from an SAU
            // point whose parameter is in mm. The incoming wave must be in mm in both cases.
            if (wave.Properties.UnitType != UnitTypes.mm)
                return false;
            // Every key set on the point must resolve. When several are set, mpCache comes from
            // the last lookup, which is the identifier when one is given.
            if (vibroPoint.Properties.Number != -1 &&
                !machineModel.VibroPointsByNumber.TryGetValue(vibroPoint.Properties.Number, out mpCache))
            {
                return false;
            }
            if (vibroPoint.Properties.OrderNumer != -1 &&
                !machineModel.VibroPointsByShortID.TryGetValue(vibroPoint.Properties.OrderNumer, out mpCache))
            {
                return false;
            }
            if (vibroPoint.Properties.Identifier != Guid.Empty &&
                !machineModel.VibroPoints.TryGetValue(vibroPoint.Properties.Identifier, out mpCache))
            {
                return false;
            }
            if (mpCache == null)
                return false;
            if (mpCache.PointSettings.Channels.Count != 1)
                return false;
            ChannelCache chCache = null;
            foreach (var mp in mpCache.PointSettings.Channels)
            {
                chCache = mp.Value;
                break;
            }
            // vibroPoint.Channels[0] exists because FindAxialShiftParameter checked
            // Channels.Length == 1 before calling.
            if (chCache.Properties.Direction != vibroPoint.Channels[0].Direction)
            {
                return false;
            }

            WaveSignalCache wsCache = chCache as WaveSignalCache;
            WaveProperties pRemote = wsCache.SignalWave;
            WaveProperties pLocal = wave.Properties as WaveProperties;
            if (!CommonRoutines.AccuracyEquals(pRemote.HighFrequency, pLocal.HighFrequency))
            {
                return false;
            }
            if (!CommonRoutines.AccuracyEquals(pRemote.LowFrequency, pLocal.LowFrequency))
            {
                return false;
            }
            if (pRemote.Samples != pLocal.Samples)
            {
                return false;
            }
            if (pRemote.UnitType != UnitTypes.ums)
            {
                return false;
            }
            findedPoint = new InspPointDO();
            findedPoint.Properties = mpCache.Properties.Clone() as MachinePoint;
            findedPoint.ModelProperties = mpCache.PointSettings.Properties.Clone() as ModelPointProperties;
            findedPoint.ChannelType = ChannelTypes.Vibro;
            findedPoint.Channels = new ChannelProperties[1];
            // The returned point carries a clone of the matched channel's properties as its only
            // channel.
            findedPoint.Channels[0] = wsCache.Properties.Clone() as ChannelProperties;
            return true;
        }


        /// <summary>
        /// This tries to map an axial-shift waveform to an SAU point whose signal parameter is in
        /// mm.
        /// </summary>
        private bool TryFindRegimeAxial(InspPointDO paramPoint, InspWaveDO wave, out InspPointDO findedPoint)
        {
            MachinePointCache mpCache = null;
            findedPoint = null;

            MachineModelCache machineModel = m_CurrentMachineCache.MachineModel;
            if (wave.Properties.UnitType != UnitTypes.mm)
                return false;
            // Unlike TryFindVibroAxial, only the first key that is set is used, as in
            // SetCurrentSAUPoint.
            if (paramPoint.Properties.Number != -1)
            {
                if (!machineModel.SAUPointsByNumber.TryGetValue(paramPoint.Properties.Number, out mpCache))
                {
                    return false;
                }
            }
            else if (paramPoint.Properties.OrderNumer != -1)
            {
                if (!machineModel.SAUPointsByShortID.TryGetValue(paramPoint.Properties.OrderNumer, out mpCache))
                {
                    return false;
                }
            }
            else if (paramPoint.Properties.Identifier != Guid.Empty &&
                !machineModel.SAUPoints.TryGetValue(paramPoint.Properties.Identifier, out mpCache))
            {
                return false;
            }
            if (mpCache == null)
                return false;
            // The first channel is taken. SAU points built by ReadMachinesTachoSAU hold exactly
            // one channel each.
            ChannelCache chCache = null;
            foreach (var mp in mpCache.PointSettings.Channels)
            {
                chCache = mp.Value;
                break;
            }
            TachoSAUChannelCache tscCache = chCache as TachoSAUChannelCache;
            if (tscCache.SignalParameter.UnitType != UnitTypes.mm)
            {
                return false;
            }
            findedPoint = new InspPointDO();
            findedPoint.Properties = mpCache.Properties.Clone() as MachinePoint;
            findedPoint.ModelProperties = mpCache.PointSettings.Properties.Clone() as ModelPointProperties;
            findedPoint.ChannelType = ChannelTypes.SAU;
            // Channels is a one-element array whose element stays null.
            findedPoint.Channels = new ChannelProperties[1];
            return true;
        }

        bool IInspDataFinder.FindAxialShiftParameter(InspPointDO vibroPoint, InspPointDO paramPoint, InspWaveDO wave,
                                                        out InspPointDO findedPoint)
        {
            findedPoint = null;
            if (m_CurrentMachineCache.Properties == null)
            {
                return false;
            }
            if (vibroPoint.Channels.Length != 1) return false;

            // The vibro point is tried first. The SAU point is used only when that fails.
            return TryFindVibroAxial(vibroPoint, wave, out findedPoint) ||
                   TryFindRegimeAxial(paramPoint, wave, out findedPoint);
        }

        /// <summary>
        /// Guid.Empty is returned when no tacho point has the number.
        /// </summary>
        Guid IInspDataFinder.FindTachoByPointNumber(Int32 pointNumber)
        {
            Guid res = Guid.Empty;
            MachinePointCache tachoPoint;
            if (m_CurrentMachineCache.MachineModel.TachoPointsByNumber.TryGetValue(pointNumber, out tachoPoint))
            {
                res = tachoPoint.Properties.Identifier;
            }
            return res;
        }

        Guid IInspDataFinder.FindTachoByShortPointID(Int32 shortPointId)
        {
            Guid res = Guid.Empty;
            MachinePointCache tachoPoint;
            if (m_CurrentMachineCache.MachineModel.TachoPointsByShortID.TryGetValue(shortPointId, out tachoPoint))
            {
                res = tachoPoint.Properties.Identifier;
            }
            return res;
        }

        string IInspDataFinder.InspParameterString(InspParameterFullIDDO subject)
        {
            return InspectionParameterString(subject);
        }

        /// <summary>
        /// This is true when MakeCompatibilityConfig left at least one entry. A vibro conflict or
        /// the absence of any ASTD2 link gives false.
        /// </summary>
        bool IInspDataFinder.Compatibility()
        {
            return !(m_CurrentMachineCache.MachineModel.TableCompatibility.Count == 0);
        }

        /// <summary>
        /// This reports which point family the compatibility number maps to, looking in vibro,
        /// tacho and SAU in that order.
        /// </summary>
        SignalTypes IInspDataFinder.CompatibilityType(Int32 cnumber)
        {
            MachineModelCache machineModel = m_CurrentMachineCache.MachineModel;
            Guid pointID;
            if (machineModel.TableCompatibility.TryGetValue(cnumber, out pointID))
            {
                MachinePointCache point;
                if (machineModel.VibroPoints.TryGetValue(pointID, out point))
                    return SignalTypes.Wave;
                if (machineModel.TachoPoints.TryGetValue(pointID, out point))
                    return SignalTypes.Tacho;
                if (machineModel.SAUPoints.TryGetValue(pointID, out point))
                    return SignalTypes.Sau;
                // The value -1 as SignalTypes means that the number is unknown or that its point
                // is not in any index.
                return SignalTypes.NotSignal;
            }
            return SignalTypes.NotSignal;
        }

        /// <summary>
        /// This returns the point number for an ASTD2 compatibility number, searching vibro, tacho
        /// and SAU points in that order.
        /// </summary>
        int IInspDataFinder.CompatibilityNumber(Int32 cnumber)
        {
            MachineModelCache machineModel = m_CurrentMachineCache.MachineModel;
            Guid pointID;
            if (machineModel.TableCompatibility.TryGetValue(cnumber, out pointID))
            {
                MachinePointCache point;
                // TryGetValue sets point to null on a miss, so after the chain point is non-null
                // only when some index held the id.
                if (!machineModel.VibroPoints.TryGetValue(pointID, out point))
                    if (!machineModel.TachoPoints.TryGetValue(pointID, out point))
                        machineModel.SAUPoints.TryGetValue(pointID, out point);

                if (point != null)
                    return point.Properties.Number;
                // A return of 0 means that the number or its point was not found.
                return 0;
            }
            return 0;
        }
        #endregion

        #region ILongSignalDataFinder Members

        /// <summary>
        /// This returns true with ParameterID left empty when the point or the long-signal settings
        /// are unknown, so the caller can still store the data as new. It returns false only when a
        /// known point's channel layout does not match.
        /// </summary>
        bool ILongSignalDataFinder.FindLongSignal(InspLongSignalPointDO longSignalPoint,
            out LongSignalProperties longSignalProperties, out InspParameterFullIDDO inspectionInfo)
        {

            // The id DO is created up front with the machine id, so even the early true returns
            // give the caller a machine id.
            inspectionInfo = new InspParameterFullIDDO();
            inspectionInfo.MachineID = m_CurrentMachineCache.Properties.Identifier;

            longSignalProperties = null;

            MachinePointCache machPntCache;
            // A vibro point takes precedence. The long-signal point cache is consulted only when
            // the id is not a vibro point.
            if (m_CurrentMachineCache.MachineModel.VibroPoints.TryGetValue(longSignalPoint.Point.Properties.Identifier,
                out machPntCache))
            {
                inspectionInfo.PointID = longSignalPoint.Point.Properties.Identifier;
                Dictionary<DirectionTypes, ChannelCache> channelsByDirectionOfMachine =
                    new Dictionary<DirectionTypes, ChannelCache>();
                // This builds a direction index of the wave channels. Two wave channels with one
                // direction would make Add throw.
                foreach (var c in machPntCache.PointSettings.Channels.Values)
                {
                    if (c.SignalType == SignalTypes.Wave)
                        channelsByDirectionOfMachine.Add(c.Properties.Direction, c);
                }

                // Every incoming channel direction must have a wave channel on the point, or the
                // method returns false.
                for (int i = 0; i < longSignalPoint.Point.Channels.Length; i++)
                {
                    Dictionary<DirectionTypes, ChannelCache> channelsByDirection;
                    if (!machPntCache.PointSettings.ChannelsBySignalTypes.ContainsKey(SignalTypes.Wave))
                        return false;
                    channelsByDirection = machPntCache.PointSettings.ChannelsBySignalTypes[SignalTypes.Wave];
                    if (!channelsByDirection.ContainsKey(longSignalPoint.Point.Channels[i].Direction))
                        return false;
                    if (!channelsByDirectionOfMachine.ContainsKey(longSignalPoint.Point.Channels[i].Direction))
                        return false;
                }

                {
                    ChannelCache tempChCache;
                    Dictionary<DirectionTypes, ChannelCache> channelsByDirection =
                        machPntCache.PointSettings.ChannelsBySignalTypes[SignalTypes.Wave];
                    if (!channelsByDirection.TryGetValue(longSignalPoint.Channel.Properties.Direction, out tempChCache))
                    {
                        return false;
                    }
                    // The incoming channel takes the configured channel id, which modifies the
                    // caller's DO.
                    longSignalPoint.Channel.Properties.Identifier = tempChCache.Properties.Identifier;
                    inspectionInfo.ChannelID = tempChCache.Properties.Identifier;
                    VibroChannelCache tempVbrChCache = (VibroChannelCache)tempChCache;
                    {
                        LongSignalCache lsp = new LongSignalCache(m_RefTableUnits);
                        lsp.Properties = longSignalPoint.LongSignal;
                        Guid lspGuid;
                        // Matching is by settings through LongSignalsBySettings, which
                        // ReadVibroLongSignals filled. No match returns true with PointID and
                        // ChannelID set but without a ParameterID.
                        if (!tempVbrChCache.LongSignalsBySettings.TryGetValue(lsp, out lspGuid))
                        {
                            return true;
                        }
                        inspectionInfo.ParameterID = lspGuid;
                        longSignalProperties = tempVbrChCache.LongSignals[lspGuid].Properties.Clone() as LongSignalProperties;
                        return true;
                    }
                }
            }

            {
                LSPointsCache pntcache;
                if (m_CurrentMachineCache.LSPoints.TryGetValue(longSignalPoint.Point.Properties.Identifier, out pntcache))
                {
                    inspectionInfo.PointID = longSignalPoint.Point.Properties.Identifier;
                    // A long-signal point with no configured channels accepts any data for the
                    // point.
                    if (pntcache.LSChannnels.Count == 0)
                    {
                        return true;
                    }
                    // A long-signal point with channels must get exactly as many channels as are
                    // configured, each in a configured direction.
                    if (longSignalPoint.Point.Channels.Length != pntcache.LSChannnels.Count) { return false; }
                    
                    for (int i = 0; i < longSignalPoint.Point.Channels.Length; i++)
                    {
                        if (!pntcache.LSChannnelsByDirection.ContainsKey(longSignalPoint.Point.Channels[i].Direction))
                        {
                            return false;
                        }
                    }

                    LSChannelCache tempChCache;
                    // The selected channel is the configured channel whose direction equals that
                    // of longSignalPoint.Channel.
                    if (!pntcache.LSChannnelsByDirection.TryGetValue(longSignalPoint.Channel.Properties.Direction, out tempChCache))
                    {
                        return false;
                    }
                    longSignalPoint.Channel.Properties.Identifier = tempChCache.Properties.Identifier;
                    inspectionInfo.ChannelID = tempChCache.Properties.Identifier;

                    {
                        LongSignalCache lsp = new LongSignalCache(m_RefTableUnits);
                        lsp.Properties = longSignalPoint.LongSignal;
                        Guid lspGuid;
                        if (!tempChCache.SignalParametersBySettings.TryGetValue(lsp, out lspGuid))
                        {
                            return true;
                        }
                        inspectionInfo.ParameterID = lspGuid;
                        longSignalProperties = tempChCache.LongSignals[lspGuid].Properties.Clone() as LongSignalProperties;
                        return true;
                    }

                }
            }

            // A point that is neither a vibro point nor a known long-signal point gives true with
            // only MachineID set.
            return true;
        }

        void ILongSignalDataFinder.AddLongSignalPointToMachineCache(InspLongSignalPointDO addedLongSignal)
        {
            // A point with no identifier or already cached is ignored. Otherwise it is cached so
            // later data finds it.
            if (addedLongSignal.Point.Properties.Identifier == Guid.Empty
                || m_CurrentMachineCache.LSPoints.ContainsKey(addedLongSignal.Point.Properties.Identifier))
                return;
            LSPointsCache lspCache = new LSPointsCache();
            // The point is cached without channels, so later FindLongSignal calls for it take the
            // no-channels path and return true.
            lspCache.Properties = addedLongSignal.Point.Properties.Clone() as MachinePoint;
            lspCache.ModelProperties = addedLongSignal.Point.ModelProperties.Clone() as ModelPointProperties;
            m_CurrentMachineCache.LSPoints.Add(addedLongSignal.Point.Properties.Identifier, lspCache);
        }

        #endregion

        #region IAPFDataFinder Members

        /// <summary>
        /// This resolves the point and channel for APF data, first among vibro points and then
        /// among APF points.
        /// </summary>
        public bool FindAPFData(InspAPFPointDO apfPoint, out InspParameterFullIDDO inspectionID)
        {
            // When the point is found, this DO is replaced by the one the helper creates.
            inspectionID = new InspParameterFullIDDO();
            inspectionID.MachineID = m_CurrentMachineCache.Properties.Identifier;

            MachinePointCache machPntCache;
            if (m_CurrentMachineCache.MachineModel.VibroPoints.TryGetValue(apfPoint.Point.Properties.Identifier, out machPntCache))
            {
                return FindAPFDataUnderVibropoint(machPntCache, apfPoint, out inspectionID);
            }


            APFPointsCache fpCache;
            // An unknown APF point returns true with no PointID. Only a layout mismatch fails.
            if (!m_CurrentMachineCache.APFPoints.TryGetValue(apfPoint.Point.Properties.Identifier, out fpCache))
                return true;
            return FindAPFDataUnderAPFPoint(fpCache, apfPoint, out inspectionID);
        }

        /// <summary>
        /// This maps each incoming channel direction to a configured wave or envelope channel id
        /// and writes the ids back into the caller's channels.
        /// </summary>
        private bool FindAPFDataUnderVibropoint(MachinePointCache pointCache, InspAPFPointDO apfPoint, out InspParameterFullIDDO inspectionInfo)
        {
            inspectionInfo = new InspParameterFullIDDO();
            inspectionInfo.MachineID = m_CurrentMachineCache.Properties.Identifier;

            inspectionInfo.PointID = apfPoint.Point.Properties.Identifier;
            ModelPointCache modelPoint = pointCache.PointSettings;
            Dictionary<DirectionTypes, ChannelCache> channelsByDirection =
               new Dictionary<DirectionTypes, ChannelCache>();

            // A vibro point with neither wave nor envelope channels fails at once.
            if (!modelPoint.ChannelsBySignalTypes.ContainsKey(SignalTypes.Wave) &&
                !modelPoint.ChannelsBySignalTypes.ContainsKey(SignalTypes.Envelope))
            {
                return false;
            }

            // Channels of both wave and envelope types are indexed by direction, and the first
            // channel per direction is kept.
            foreach (var ch in modelPoint.Channels.Values)
            {
                if (!channelsByDirection.ContainsKey(ch.Properties.Direction))
                    channelsByDirection.Add(ch.Properties.Direction, ch);
            }

            for (int i = 0; i < apfPoint.Point.Channels.Length; i++)
            {
                var direction = apfPoint.Point.Channels[i].Direction;
                if (!channelsByDirection.ContainsKey(direction))
                    return false;

                ChannelCache chacheCh;
                // A wave channel is preferred over an envelope channel in the same direction.
                // ChannelID keeps the id of the last channel matched.
                if (modelPoint.ChannelsBySignalTypes.ContainsKey(SignalTypes.Wave) && 
                        modelPoint.ChannelsBySignalTypes[SignalTypes.Wave].TryGetValue(direction, out chacheCh))
                {
                    apfPoint.Point.Channels[i].Identifier = chacheCh.Properties.Identifier;
                    inspectionInfo.ChannelID = chacheCh.Properties.Identifier;

                }
                else if (modelPoint.ChannelsBySignalTypes.ContainsKey(SignalTypes.Envelope) &&
                    modelPoint.ChannelsBySignalTypes[SignalTypes.Envelope].TryGetValue(direction, out chacheCh))
                {
                    apfPoint.Point.Channels[i].Identifier = chacheCh.Properties.Identifier;
                    inspectionInfo.ChannelID = chacheCh.Properties.Identifier;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// For APF points only the directions are checked, and channel ids are not written back.
        /// </summary>
        private bool FindAPFDataUnderAPFPoint(APFPointsCache pointsCache, InspAPFPointDO apfPoint, out InspParameterFullIDDO inspectionID)
        {
            inspectionID = new InspParameterFullIDDO();
            inspectionID.MachineID = m_CurrentMachineCache.Properties.Identifier;

            // An APF point with no configured channels accepts any layout and leaves PointID
            // unset.
            if (pointsCache.APFPointsChannnels.Count == 0)
                return true;

            for (int i = 0; i < apfPoint.Point.Channels.Length; i++)
            {
                if (!pointsCache.APFPointsChannnelsByDirection.ContainsKey(apfPoint.Point.Channels[i].Direction))
                {
                    return false;
                }
            }

            // PointID is set only after every direction has matched.
            inspectionID.PointID = apfPoint.Point.Properties.Identifier;

            return true;
        }

        /// <summary>
        /// An unknown APF point is added with no channels, so later data for it passes
        /// FindAPFDataUnderAPFPoint under its empty-channel rule.
        /// </summary>
        public void AddAPFPointToMachineCache(InspAPFPointDO addedAPFData)
        {
            if (addedAPFData.Point.Properties.Identifier == Guid.Empty
                || m_CurrentMachineCache.APFPoints.ContainsKey(addedAPFData.Point.Properties.Identifier))
                return;
            APFPointsCache lspCache = new APFPointsCache();
            lspCache.Properties = addedAPFData.Point.Properties.Clone() as MachinePoint;
            lspCache.ModelProperties = addedAPFData.Point.ModelProperties.Clone() as ModelPointProperties;
            m_CurrentMachineCache.APFPoints.Add(addedAPFData.Point.Properties.Identifier, lspCache);
        }

        #endregion

        #region IBumpTestDataFinder Members

        /// <summary>
        /// Names are reserved with numeric suffixes in the same way as GetORName: if "Name" is
        /// taken, "Name 1" is tried, then "Name 2", and so on.
        /// </summary>
        string IBumpTestDataFinder.GetBumpTestName(string subject)
        {
            Int32 count = 1;
            string res = subject;
            int cnt = 0;
            while (m_CurrentMachineCache.BumpTestPointNames.TryGetValue(res, out cnt))
            {
                res = subject + " " + count;
                ++count;
            }
            // The chosen name is reserved at once, and SetBumpTestName releases it.
            m_CurrentMachineCache.BumpTestPointNames.Add(res, 0);
            return res;
        }

        void IBumpTestDataFinder.SetBumpTestName(string subject)
        {
            m_CurrentMachineCache.BumpTestPointNames.Remove(subject);
        }

        #endregion
        #endregion
    }
}
