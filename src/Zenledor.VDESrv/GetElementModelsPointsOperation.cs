/*
 * Loads the point, channel and parameter configuration for one element model, one machine element
 * model or a whole machine model from SQL Server and assembles it into domain objects. DoExecute
 * first fills a session temporary table with the element model setting IDs in scope. It then runs
 * a fixed chain of readers, each joining against that table and sharing state through the
 * Guid-keyed dictionaries held in fields. Later readers look up objects that earlier ones stored,
 * so the order of the chain is required. For machine scopes a final pass groups physical points by
 * machine element model, and GetResult returns whichever result matches the requested scope.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Runs as a BaseOperation: DoExecute builds the result and GetResult hands it out, so
    /// GetResult has something to return only after DoExecute has completed.
    /// </summary>
    class GetElementModelsPointsOperation : BaseOperation
    {
        //Parameters
        private readonly System.Guid m_EntityID;
        /// <summary>
        /// Sets the meaning of m_EntityID and drives three decisions: how the temporary table is
        /// filled, whether the machine pass runs, and which result GetResult returns.
        /// </summary>
        private readonly ElementEntityType m_ElementEntityType;

        /// <summary>
        /// Point models keyed by point setting ID. ReadChannels attaches channels to them by that
        /// key, and both results take their ModelPointDO objects from here.
        /// </summary>
        private Dictionary<System.Guid, ModelPointDO> m_PointModels;
        /// <summary>
        /// Channels keyed by channel setting ID. ReadChannels fills it, and ReadWaves,
        /// ReadEnvelopes and ReadFormulas look channels up here to set each one's signal and
        /// formulas.
        /// </summary>
        private Dictionary<System.Guid, VibroChannelDO> m_Channels;
        /// <summary>
        /// Wave signals keyed by their parameter setting ID, not by wave setting ID, because
        /// ReadParameters matches a calculated parameter's source parameter ID against these keys.
        /// </summary>
        private Dictionary<System.Guid, WaveDO> m_Waves;
        /// <summary>
        /// Every object a region can hang under, keyed by parameter setting ID: formulas, simple
        /// calculated parameters, bands and phases are all added here, and ReadRegions looks up
        /// each region's source parameter in it. Add throws on a repeated key, so a parameter
        /// registered twice aborts the whole read.
        /// </summary>
        private Dictionary<System.Guid, ParentParameterDO> m_ParentRegionParameters;
        /// <summary>
        /// Holds only the relative and remainder bands, keyed by parameter setting ID, so
        /// ReadPhases can set the phase of its parent band.
        /// </summary>
        private Dictionary<System.Guid, BandDO> m_ParentPhaseParameters;
        /// <summary>
        /// Envelope signals keyed by parameter setting ID, like m_Waves; ReadParameters looks a
        /// source parameter up in both.
        /// </summary>
        private Dictionary<System.Guid, EnvelopeDO> m_Envelopes;

        //Result
        private ModelPointsDO m_ElementResult;
        /// <summary>
        /// Result for the MachineElementModel and MachineModel scopes. It stays null for
        /// ElementModel, just as m_ElementResult stays null for the two machine scopes.
        /// </summary>
        MachinePointsDO m_MachineResult;

        //Constructors
        //**********************************************************************
        public GetElementModelsPointsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            System.Guid entityId,
            ElementEntityType elemEntType)
            : base(parentOperation, contextObject)
        {
            // The display name of the operation comes from the string resources under the class
            // name.
            m_OperationName = ResourceLoaderStr.GetString("GetElementModelsPointsOperation");

            m_EntityID = entityId;
            m_ElementEntityType = elemEntType;
            // Nothing ever clears these dictionaries, so an instance supports a single DoExecute:
            // a second run would meet the first run's keys and the Add calls would throw.
            m_PointModels = new Dictionary<Guid, ModelPointDO>();
            m_Channels = new Dictionary<Guid, VibroChannelDO>();
            m_Waves = new Dictionary<Guid, WaveDO>();
            m_Envelopes = new Dictionary<Guid, EnvelopeDO>();
            m_ParentRegionParameters = new Dictionary<Guid, ParentParameterDO>();
            m_ParentPhaseParameters = new Dictionary<Guid, BandDO>();

            // Declares the operation as a structure read, with the matching block state and rights
            // requested through m_CurrentHandler.
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;

            // Every step of DoExecute runs its commands on m_SQLConnection, so the temporary table
            // created there is visible to all of them.
            m_UseSQL = true;
        }
        //**********************************************************************

        //Methods
        //**********************************************************************
        public override bool GetResult(out object Result)
        {
            // Picks the result by scope: any scope other than ElementModel returns
            // m_MachineResult. The method returns true in every case, so callers must check Result
            // for null, which is what they get when DoExecute failed or the scope matched none of
            // the three known types.
            if (m_ElementEntityType == ElementEntityType.ElementModel)
            {
                Result = m_ElementResult;
            }
            else
            {
                Result = m_MachineResult;
            }

            return true;
        }
        //**********************************************************************
        public override void DoExecute()
        {
            try
            {
                // Both results start null and are set only after the eight reads below have
                // finished.
                m_MachineResult = null;
                m_ElementResult = null;

                // Dropping first removes a #TMP_ELEMENTMODEL left on this connection by a run that
                // failed before its final drop, so CREATE TABLE doesn't fail on an existing table.
                DropTmpTables();
                CreateTmpTables();

                // One loader runs for each of the three known scopes. For any other
                // ElementEntityType the temporary table stays empty, every read returns no rows
                // and both results remain null.
                if (m_ElementEntityType == ElementEntityType.ElementModel)
                {
                    LoadElemModelTmpTable();
                }

                if (m_ElementEntityType == ElementEntityType.MachineElementModel)
                {
                    LoadMachineElementModelTmpTable();
                }
                if (m_ElementEntityType == ElementEntityType.MachineModel)
                {
                    LoadMachineModelTmpTable();
                }

                // This order is required: channels attach to point models, waves and envelopes
                // attach to channels, formulas attach to the channels' signals, parameters need
                // the waves and envelopes, phases need the relative bands, and regions need the
                // parents registered by formulas, parameters and phases.
                ReadPointModels();
                ReadChannels();
                ReadWaves();
                ReadEnvelopes();
                ReadFormulas();
                ReadParameters();
                ReadPhases();
                ReadRegions();

                if (m_ElementEntityType == ElementEntityType.ElementModel)
                {
                    // For a single element model the result is just its point models, copied from
                    // m_PointModels in that dictionary's enumeration order. Each carries the
                    // channels and signal objects attached by the reads above.
                    m_ElementResult = new ModelPointsDO();
                    m_ElementResult.ModelPoints = new ModelPointDO[m_PointModels.Count];
                    m_PointModels.Values.CopyTo(m_ElementResult.ModelPoints, 0);
                }
                // Returns at once for ElementModel; for the machine scopes it builds
                // m_MachineResult on top of the point models already read.
                GatherMachineModelResults();

                // The temporary table is dropped on success. After a failure it stays until the
                // next run's initial drop or until the session ends.
                DropTmpTables();
            }
            catch (Exception e)
            {
                // Failures are reported with the client and database names, the element result is
                // cleared, and the exception is rethrown with its original stack, so callers see
                // the first error.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_ElementResult = null;
                throw;
            }
        }
		//**********************************************************************
        protected void CreateTmpTables()
        {
            SqlCommand sqlCmd = null;

            try
            {
                // A single-column table with a local (#) name exists only in this connection's
                // session. Every reader that filters by scope joins ELEMENT_ID against it, and the
                // table has no key, so a repeated ID would repeat rows in all those joins; the
                // loaders avoid this with DISTINCT or a single insert.
                sqlCmd = new SqlCommand(@"
                    CREATE TABLE #TMP_ELEMENTMODEL
                     (
                         ELEMENT_ID UNIQUEIDENTIFIER
                     )
                ", m_SQLConnection);
                // A CommandTimeout of 0 lets the command wait without limit instead of the default
                // 30 seconds.
                sqlCmd.CommandTimeout = 0;
                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                // The command is disposed even when execution throws; the exception still
                // propagates to DoExecute's catch. Every method below follows the same pattern.
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void DropTmpTables()
        {
            SqlCommand sqlCmd = null;
            
            try
            {
                // The OBJECT_ID test on the tempdb name makes the drop conditional, so this can
                // run both before the table exists and after it has been created.
                sqlCmd = new SqlCommand(@"
                    IF OBJECT_ID('tempdb..#TMP_ELEMENTMODEL') IS NOT NULL
                        DROP TABLE #TMP_ELEMENTMODEL
                ", m_SQLConnection);
                sqlCmd.CommandTimeout = 0;
                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void LoadMachineModelTmpTable()
        {
            SqlCommand sqlCmd = null;

            try
            {
                // Collects the distinct element model settings used by the machine model. Each
                // point link names an element-model-in-machine-model setting, which carries both
                // its machine model and its element model. An element model appears only if at
                // least one point is linked to it, because every join is an inner join starting
                // from TPOINT.
                sqlCmd = new SqlCommand(@"
                INSERT INTO #TMP_ELEMENTMODEL
                SELECT DISTINCT EMIMS.ELEMENT_MODEL_SETTING_ID
                FROM 
                    TPOINT(NOLOCK)
                    JOIN TPOINT_ELEMENT_MM_LINKS PEML ON TPOINT.POINT_ID=PEML.POINT_ID
                    JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE
                    EMIMS.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
            ", m_SQLConnection);

                // The entity ID is passed as a parameter rather than spliced into the SQL text.
                sqlCmd.Parameters.Add(new SqlParameter("MachineModelSettingID", m_EntityID));

                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void LoadMachineElementModelTmpTable()
        {
            SqlCommand sqlCmd = null;

            try
            {
                // Same chain as the machine model loader but filtered on a single
                // element-model-in-machine-model setting. It yields the element model setting
                // behind that setting, and nothing when no point is linked to it.
                sqlCmd = new SqlCommand(@"
                INSERT INTO #TMP_ELEMENTMODEL
                SELECT DISTINCT EMIMS.ELEMENT_MODEL_SETTING_ID
                FROM 
                    TPOINT(NOLOCK)
                    JOIN TPOINT_ELEMENT_MM_LINKS PEML ON TPOINT.POINT_ID=PEML.POINT_ID
                    JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE
                    EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID = @MachineElementModelSettingID
            ", m_SQLConnection);

                sqlCmd.Parameters.Add(new SqlParameter("MachineElementModelSettingID", m_EntityID));

                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void LoadElemModelTmpTable()
        {
            SqlCommand sqlCmd = null;

            try
            {
                // The ID is inserted as given, with no check that such an element model exists. An
                // unknown ID simply makes every later read return no rows, which leaves
                // ModelPoints as an empty array.
                sqlCmd = new SqlCommand(@"INSERT INTO #TMP_ELEMENTMODEL VALUES(@ElementModelSettingID)", m_SQLConnection);

                sqlCmd.Parameters.Add(new SqlParameter("ElementModelSettingID", m_EntityID));

                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }

		//**********************************************************************
        protected void GatherMachineModelResults()
        {
            // Only the machine scopes continue. This also guarantees that sqlDown below is set;
            // for any other type the WHERE clause would be left without a condition.
            if (m_ElementEntityType != ElementEntityType.MachineElementModel && m_ElementEntityType != ElementEntityType.MachineModel)
                return;

            // The three maps are keyed by Guid and sorted: machine element model to element model,
            // machine element model to its physical points, and element model to its model points.
            m_MachineResult = new MachinePointsDO();
            m_MachineResult.m_EMAToEM = new SortedDictionary<System.Guid, System.Guid>();
            m_MachineResult.m_EMAToMachinePoints = new SortedDictionary<System.Guid, MachinePoint[]>();
            m_MachineResult.m_EMToModelPoints = new SortedDictionary<System.Guid, ModelPointDO[]>();

            // Each row is one physical point, with its number, comment and point setting, plus the
            // machine element model it is linked to and the element model behind it.
            string sqlUp = @"
                
                SELECT
			        P.POINT_NUMBER, P.POINT_ID, P.COMMENT, P.POINT_SETTING_ID, 
                    EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID, EMIMS.ELEMENT_MODEL_SETTING_ID
                FROM TPOINT P
                    JOIN TPOINT_ELEMENT_MM_LINKS PEML ON P.POINT_ID=PEML.POINT_ID
                    JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE ";
            string sqlDown = "";

            // The filter is the only difference between the two scopes; both bind the same
            // @EntityID parameter.
            switch (m_ElementEntityType)
            {
                case ElementEntityType.MachineElementModel:
                    sqlDown = " EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID = @EntityID";
                    break;

                case ElementEntityType.MachineModel:
                    sqlDown = " EMIMS.MACHINE_MODEL_SETTING_ID = @EntityID";
                    break;

            }
            sqlUp += sqlDown;

            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            try
            {
                sqlCmd = new SqlCommand(sqlUp, m_SQLConnection);

                sqlCmd.Parameters.Add(new SqlParameter("EntityID", m_EntityID));
                sqlDR = sqlCmd.ExecuteReader();

                // pointSettingToEMTable records, for each point setting, the element model of the
                // first row that used it. machinePoint2 groups point data by machine element model
                // and sorts each group by point number.
                SortedDictionary<System.Guid, System.Guid> pointSettingToEMTable = new SortedDictionary<System.Guid, System.Guid>();
                SortedDictionary<System.Guid, SortedDictionary<int, TPointData>> machinePoint2 = new SortedDictionary<System.Guid, SortedDictionary<int, TPointData>>();

                while (sqlDR.Read())
                {
                    TPointData tdata = new TPointData();
                    tdata.Number = sqlDR.GetInt32((int)PointMachineIndexes.PointNumber);
                    tdata.PID = sqlDR.GetGuid((int)PointMachineIndexes.PointID);
                    // A NULL comment becomes an empty string. The other columns are read directly,
                    // and a NULL in any of them would throw.
                    tdata.Comment = sqlDR.IsDBNull((int)PointMachineIndexes.Comment) ? "" : sqlDR.GetString((int)PointMachineIndexes.Comment);
                    tdata.PSID = sqlDR.GetGuid((int)PointMachineIndexes.PointSettingID);

                    System.Guid emaID = sqlDR.GetGuid((int)PointMachineIndexes.MachineElementModelID);
                    System.Guid emID = sqlDR.GetGuid((int)PointMachineIndexes.ElementModelID);

                    // Only the first element model seen is kept for a point setting and for a
                    // machine element model; later rows with the same key don't replace it.
                    if (!pointSettingToEMTable.ContainsKey(tdata.PSID))
                        pointSettingToEMTable.Add(tdata.PSID, emID);

                    if (!m_MachineResult.m_EMAToEM.ContainsKey(emaID))
                        m_MachineResult.m_EMAToEM.Add(emaID, emID);

                    SortedDictionary<int, TPointData> currentSortedPointsByMachineDictionary = null;
                    // SortedDictionary.Add throws ArgumentException when two points of the same
                    // machine element model share a point number, which aborts the whole operation
                    // through DoExecute's catch.
                    if (machinePoint2.TryGetValue(emaID, out currentSortedPointsByMachineDictionary))
                    {
                        currentSortedPointsByMachineDictionary.Add(tdata.Number, tdata);
                    }
                    else
                    {
                        currentSortedPointsByMachineDictionary = new SortedDictionary<int, TPointData>();
                        machinePoint2.Add(emaID, currentSortedPointsByMachineDictionary);
                        currentSortedPointsByMachineDictionary.Add(tdata.Number, tdata);
                    }                    
                }

                // emToModel builds one model point list per element model. Machine element models
                // are visited in Guid order, and each one's points in number order; the first
                // point fixes the element model through pointSettingToEMTable.
                Dictionary<Guid, List<ModelPointDO>> emToModel = new Dictionary<Guid, List<ModelPointDO>>();
                foreach (KeyValuePair<System.Guid, SortedDictionary<int, TPointData>> pairitem in machinePoint2)
                {
                    SortedDictionary<int, TPointData> valueitem = pairitem.Value;
                    List<ModelPointDO> currEmPointList = null;
                    foreach (KeyValuePair<int, TPointData> vvalueitem in valueitem)
                    {
                        Guid currPointSettingId = vvalueitem.Value.PSID;
                        Guid emID;
                        // Only the first point of a group does this lookup. If the element model
                        // already has a list, an earlier machine element model for the same
                        // element model filled it, and this group is skipped whole. For example,
                        // if A and B both use element model E, the one with the smaller Guid fills
                        // E's list and the other breaks out here.
                        if (currEmPointList == null && pointSettingToEMTable.TryGetValue(currPointSettingId, out emID))
                        {
                            if (emToModel.ContainsKey(emID))
                                break;
                            else
                            {
                                currEmPointList = new List<ModelPointDO>();
                                emToModel.Add(emID, currEmPointList);
                            }
                        }

                        // Without a list there is nothing to add to, so the rest of the group is
                        // abandoned.
                        if (currEmPointList == null)
                            break;

                        ModelPointDO modelPointDO = null;
                        // Points whose setting was not loaded by ReadPointModels are skipped, and
                        // repeats are kept. For example, points 1, 2 and 3 using settings S1, S2
                        // and S1 give the list S1, S2, S1, with S1's model point appearing twice.
                        if (m_PointModels.TryGetValue(currPointSettingId, out modelPointDO))
                        {
                            currEmPointList.Add(modelPointDO);
                        }
                    }
                }

                // Every machine element model gets an array of MachinePoint values in ascending
                // point-number order, because the inner SortedDictionary enumerates by key.
                foreach (KeyValuePair<Guid, SortedDictionary<int, TPointData>> pair in machinePoint2)
                {
                    System.Guid emaID = pair.Key;
                    SortedDictionary<int, TPointData> vvalue = pair.Value;
                    // The array is sized from the group count, so i ends exactly at its length.
                    MachinePoint[] points = new MachinePoint[vvalue.Count];

                    int i = 0;
                    foreach (KeyValuePair<int, TPointData> tpair in vvalue)
                    {
                        TPointData data = tpair.Value;
                        MachinePoint machinePoint = new MachinePoint();
                        machinePoint.Number = data.Number;
                        machinePoint.Identifier = data.PID;
                        machinePoint.Comments = data.Comment;
                        points[i++] = machinePoint;

                    }
                    m_MachineResult.m_EMAToMachinePoints.Add(emaID, points);
                }

                ModelPointDO[] mpoints = null;
                // Each element model's list is turned into an array entry of m_EMToModelPoints
                // under the same key.
                foreach (KeyValuePair<System.Guid, List<ModelPointDO>> pair in emToModel)
                {
                    mpoints = null;
                    mpoints = new ModelPointDO[pair.Value.Count];
                    pair.Value.CopyTo(mpoints, 0);
                    m_MachineResult.m_EMToModelPoints.Add(pair.Key, mpoints);
                }

            }
            finally
            {
                // The reader is closed before the command is disposed, which frees the connection
                // for the next command in DoExecute.
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
		
		protected void ReadPointModels()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            try
            {
                // Selects the point settings linked to any element model in the temporary table,
                // ordered by ORDER_ID. A point setting linked to two element models in scope comes
                // back twice, and the second m_PointModels.Add then throws.
                sqlCmd = new SqlCommand(@"

                SELECT 
                    PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT
                FROM 
                    TPOINT_SETTINGS(NOLOCK) PNTS
		                JOIN TPOINT_EM_SETTINGS_LINKS PESL ON PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PESL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                ORDER BY
	                PNTS.ORDER_ID", m_SQLConnection);
           
                sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    ModelPointDO pointModel = new ModelPointDO();
                    ModelPointProperties properties = new ModelPointProperties();
                    properties.Identifier = sqlDR.GetGuid((int)PointModelIndexes.PointSettingID);
                    // Name and Suffix are read without a NULL check, so COMMENT is the only column
                    // here that may be NULL.
                    properties.Name = sqlDR.GetString((int)PointModelIndexes.Name);
                    properties.Suffix = sqlDR.GetString((int)PointModelIndexes.Suffix);
                    properties.Comments = sqlDR.IsDBNull((int)PointModelIndexes.Comment) ? "" : sqlDR.GetString((int)PointModelIndexes.Comment);
                    properties.PointOrderNumber = sqlDR.GetInt32((int)PointModelIndexes.OrderID);                    
                    // ResetChangeFlag is called only after every property has been assigned; every
                    // reader below follows the same pattern before storing an object.
                    properties.ResetChangeFlag();

                    pointModel.Properties = properties;

                    m_PointModels.Add(properties.Identifier, pointModel);
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void ReadChannels()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            try
            {
                // Channels of those point settings, ordered by point setting and channel number,
                // so each point's Channels list is filled in channel-number order.
                sqlCmd = new SqlCommand(@"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID, CS.ANGLE
                FROM
	                TCHANNEL_SETTINGS(NOLOCK) CS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PESL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER", m_SQLConnection);
              
                sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    VibroChannelDO channel = new VibroChannelDO();
                    ChannelProperties properties = new ChannelProperties();

                    System.Guid pointSettingID = sqlDR.GetGuid((int)ChannelIndexes.PointSettingID);

                    properties.OrderNumer = sqlDR.GetInt32((int)ChannelIndexes.ChannelNumber);
                    properties.Identifier = sqlDR.GetGuid((int)ChannelIndexes.ChannelSettingID);
                    properties.Name = sqlDR.GetString((int)ChannelIndexes.ChannelName);
                    // DIRECTION_TYPE_ID is cast straight to DirectionTypes. An ID with no matching
                    // enum member keeps its number and is not rejected.
                    properties.Direction = (DirectionTypes)sqlDR.GetInt32((int)ChannelIndexes.DirectionTypeID);
                    properties.SyncroId = sqlDR.GetInt32((int)ChannelIndexes.SynchroGroupID);
                    properties.Angle = sqlDR.GetInt32((int)ChannelIndexes.Angle);
                    properties.ResetChangeFlag();

                    channel.Properties = properties;

                    // The indexer throws KeyNotFoundException if the point setting was not loaded.
                    // ReadPointModels used the same link table and temporary-table join, so each
                    // channel's point should be present.
                    m_PointModels[pointSettingID].Channels.Add(channel);

                    // Registered by channel setting ID for ReadWaves, ReadEnvelopes and
                    // ReadFormulas.
                    m_Channels.Add(properties.Identifier, channel);
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void ReadWaves()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;
            try
            {
                // Selects parameters with SIGNAL_TYPE_ID = 1 together with their wave and spectrum
                // settings, one row per channel the parameter is linked to, restricted to channels
                // of element models in scope. The inner join on TSPECTRUM_SETTINGS leaves out any
                // wave without a spectrum setting.
                sqlCmd = new SqlCommand(@"
                
                SELECT
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID,
                    PS.ORDER_ID, PS.NAME AS PNAME, PS.COMMENT,
                    PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID,PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
                    WS.WAVE_SETTING_ID, WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_ATTENUATION, 
                    WS.WAVE_AVERAGE_TYPE_ID, WS.WAVE_AVERAGE_SYNC_TYPE_ID, 
                    WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY, WS.SAMPLES,
                    SS.SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
		            TWAVE_SETTINGS(NOLOCK) WS
		                JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON WS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TSPECTRUM_SETTINGS(NOLOCK) SS ON WS.WAVE_SETTING_ID=SS.WAVE_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON WS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
	                    JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PESL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                WHERE
                        (PS.SIGNAL_TYPE_ID=1)
                ORDER BY
	                PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID", m_SQLConnection);

                sqlDR = sqlCmd.ExecuteReader();

                // Rows arrive grouped by parameter, so fParameterID tracks the parameter whose
                // wave is being filled. The first row of a group builds the WaveDO, and every row
                // links its channel to it. For example, rows (P1,C1), (P1,C2), (P2,C3) give two
                // waves, with C1 and C2 sharing the P1 object.
                System.Guid fParameterID = System.Guid.Empty;
                WaveDO wave = null;

                while (sqlDR.Read())
                {
                    System.Guid parameterID = sqlDR.GetGuid((int)WaveIndexes.ParameterSettingID);
                    System.Guid channelID = sqlDR.GetGuid((int)WaveIndexes.ChannelSettingID);

                    if (parameterID != fParameterID)
                    {
                        wave = new WaveDO();
                        // The wave is stored before its properties are set; the dictionary holds
                        // the same object that is filled in next.
                        m_Waves.Add(parameterID, wave);

                        // Identifier is the parameter setting ID, matching the key used in
                        // m_Waves.
                        wave.Properties.Identifier = parameterID;
                        wave.Properties.Name = sqlDR.GetString((int)WaveIndexes.ParameterName);
                        wave.Properties.Comments = sqlDR.IsDBNull((int)WaveIndexes.Comment) ? "" : sqlDR.GetString((int)WaveIndexes.Comment);
                        wave.Properties.DataSize = (DataSizes)sqlDR.GetInt32((int)WaveIndexes.DataSizeID);
                        wave.Properties.DataType = (DataTypes)sqlDR.GetInt32((int)WaveIndexes.DataTypeID);
                        wave.Properties.ParameterValueType = (ValueTypes)sqlDR.GetInt32((int)WaveIndexes.ValueTypeID);
                        wave.Properties.UnitType = (UnitTypes)sqlDR.GetInt32((int)WaveIndexes.UnitTypeID);
                        wave.Properties.OrderNumer = sqlDR.GetInt32((int)WaveIndexes.OrderID);
                        wave.Properties.SignalType = (SignalTypes)sqlDR.GetInt32((int)WaveIndexes.SignalTypeID);
                        // IS_CALCULATED is read as a 16-bit integer, and any non-zero value means
                        // true.
                        wave.Properties.IsCalculated = sqlDR.GetInt16((int)WaveIndexes.IsCalculated) != 0;
                        
                        wave.Properties.AverageNumber = sqlDR.GetInt32((int)WaveIndexes.WaveAverageNumber);
                        wave.Properties.AverageAttenuation = sqlDR.GetFloat((int)WaveIndexes.WaveAverageAttenuation);
                        wave.Properties.AverageType = (AverageTypes)sqlDR.GetInt32((int)WaveIndexes.WaveAverageTypeID);
                        wave.Properties.AverageSyncType = (SyncTypes)sqlDR.GetInt32((int)WaveIndexes.WaveAverageSyncTypeID);
                        wave.Properties.HighFrequency = sqlDR.GetFloat((int)WaveIndexes.WaveHighFrequency);
                        wave.Properties.LowFrequency = sqlDR.GetFloat((int)WaveIndexes.WaveLowFrequency);
                        wave.Properties.Samples = sqlDR.GetInt32((int)WaveIndexes.Samples);
                        
                        // The spectrum settings come from the same row; for each parameter only
                        // the first row is read for them.
                        wave.Properties.Spectrum.Identifier = sqlDR.GetGuid((int)WaveIndexes.SpectrumSettingID);
                        wave.Properties.Spectrum.DataType = (DataTypes)sqlDR.GetInt32((int)WaveIndexes.SpectrumTypeID); 
                        wave.Properties.Spectrum.AverageNumber = sqlDR.GetInt32((int)WaveIndexes.SpectrumAverageNumber);
                        wave.Properties.Spectrum.AverageType = (AverageTypes)sqlDR.GetInt32((int)WaveIndexes.SpectrumAverageTypeID);
                        wave.Properties.Spectrum.AverageSyncType = (SyncTypes)sqlDR.GetInt32((int)WaveIndexes.SpectrumAverageSyncTypeID);
                        wave.Properties.Spectrum.HighFrequency = sqlDR.GetFloat((int)WaveIndexes.SpectrumHighFrequency); 
                        wave.Properties.Spectrum.LowFrequency = sqlDR.GetFloat((int)WaveIndexes.SpectrumLowFrequency);
                        wave.Properties.Spectrum.Lines = sqlDR.GetInt32((int)WaveIndexes.Lines); 
                        wave.Properties.Spectrum.OverlapValue = sqlDR.GetFloat((int)WaveIndexes.OverlapValue);
                        wave.Properties.Spectrum.WindowType = (WindowTypes)sqlDR.GetInt32((int)WaveIndexes.WindowTypeID);

                        wave.Properties.ResetChangeFlag();
                        fParameterID = parameterID;
                    }

                    // The channel lookup throws if the channel was not loaded; the join through
                    // TCHANNEL_SETTINGS and the temporary table matches the one ReadChannels used.
                    // A channel linked both to a wave here and to an envelope ends up with the
                    // envelope, because ReadEnvelopes runs later and overwrites SignalDO.
                    VibroChannelDO channel = m_Channels[channelID];
                    channel.SignalDO = wave;
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void ReadEnvelopes()
        {
            SqlCommand sqlCmd = null;
            SqlDataAdapter sqlDA = null;
            DataSet ds = null;
           
            try
            {
                // Same shape as the wave query, but over envelope and envelope spectrum settings
                // and with no signal type filter, so every envelope linked to a channel in scope
                // is returned.
                sqlCmd = new SqlCommand(@"

                SELECT
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID,
                    PS.ORDER_ID, PS.NAME AS PNAME, PS.COMMENT,
                    PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID,PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
                    ES.ENVELOPE_SETTING_ID, ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_ATTENUATION, 
                    ES.ENVELOPE_AVERAGE_TYPE_ID, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, 
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    SS.ENVELOPE_SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
		            TENVELOPE_SETTINGS(NOLOCK) ES
		                JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON ES.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TENVELOPE_SPECTRUM_SETTINGS(NOLOCK) SS ON ES.ENVELOPE_SETTING_ID=SS.ENVELOPE_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON ES.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
	                    JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PESL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                ORDER BY
	                PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID", m_SQLConnection);

                // The rows are buffered in a DataSet instead of being read through an open reader,
                // because the loop calls ReadPassBands, which runs its own reader on the same
                // connection.
                sqlDA = new SqlDataAdapter(sqlCmd);
                ds = new System.Data.DataSet();
                sqlDA.Fill(ds);
                DataTable dt = ds.Tables[0];
                System.Guid fParameterID = System.Guid.Empty;
                EnvelopeDO envelope = null;

                foreach (DataRow dr in dt.Rows)
                {
                    // Fields are unboxed from DataRow values, which needs the exact CLR type of
                    // each column: int for the INT IDs and counts, short for IS_CALCULATED, float
                    // for the REAL frequencies. A column of any other type throws
                    // InvalidCastException.
                    System.Guid parameterID = (System.Guid)dr[(int)EnvelopeIndexes.ParameterSettingID];
                    System.Guid channelID = (System.Guid)dr[(int)EnvelopeIndexes.ChannelSettingID];

                    if (parameterID != fParameterID)
                    {
                        envelope = new EnvelopeDO();
                        m_Envelopes.Add(parameterID, envelope);

                        // ENVELOPE_SETTING_ID is kept apart because pass bands are keyed by it,
                        // while the envelope itself is identified by its parameter setting ID.
                        System.Guid envelopeId = ((System.Guid)dr[(int)EnvelopeIndexes.EnvelopeSettingID]);
                        envelope.Properties.Identifier = parameterID;
                        envelope.Properties.Name = dr[(int)EnvelopeIndexes.ParameterName].ToString();
                        // A NULL comment is caught by the DBNull comparison. ToString on a NULL
                        // name yields an empty string instead of throwing.
                        envelope.Properties.Comments = dr[(int)EnvelopeIndexes.Comment] == DBNull.Value ? "" : dr[(int)EnvelopeIndexes.Comment].ToString();
                        envelope.Properties.DataSize = (DataSizes)(dr[(int)EnvelopeIndexes.DataSizeID]);
                        envelope.Properties.DataType = (DataTypes)(dr[(int)EnvelopeIndexes.DataTypeID]);
                        envelope.Properties.ParameterValueType = (ValueTypes)(dr[(int)EnvelopeIndexes.ValueTypeID]);
                        envelope.Properties.UnitType = (UnitTypes)(dr[(int)EnvelopeIndexes.UnitTypeID]);
                        envelope.Properties.OrderNumer = ((int)dr[(int)EnvelopeIndexes.OrderID]);
                        envelope.Properties.SignalType = (SignalTypes)(dr[(int)EnvelopeIndexes.SignalTypeID]);
                        envelope.Properties.IsCalculated = ((short)dr[(int)EnvelopeIndexes.IsCalculated] != 0);

                        envelope.Properties.AverageNumber = ((int)dr[(int)EnvelopeIndexes.EnvelopeAverageNumber]);
                        envelope.Properties.AverageAttenuation = ((float)dr[(int)EnvelopeIndexes.EnvelopeAverageAttenuation]);
                        envelope.Properties.AverageType = (AverageTypes)(dr[(int)EnvelopeIndexes.EnvelopeAverageTypeID]);
                        envelope.Properties.AverageSyncType = (SyncTypes)(dr[(int)EnvelopeIndexes.EnvelopeAverageSyncTypeID]);
                        envelope.Properties.HighFrequency = ((float)dr[(int)EnvelopeIndexes.EnvelopeHighFrequency]);
                        envelope.Properties.LowFrequency = ((float)dr[(int)EnvelopeIndexes.EnvelopeLowFrequency]);
                        envelope.Properties.Samples = ((int)dr[(int)EnvelopeIndexes.Samples]);

                        envelope.Properties.EnvelopeSpectrum.Identifier = ((System.Guid)dr[(int)EnvelopeIndexes.SpectrumSettingID]);
                        envelope.Properties.EnvelopeSpectrum.DataType = (DataTypes)(dr[(int)EnvelopeIndexes.SpectrumTypeID]);
                        envelope.Properties.EnvelopeSpectrum.AverageNumber = (int)(dr[(int)EnvelopeIndexes.SpectrumAverageNumber]);
                        envelope.Properties.EnvelopeSpectrum.AverageType = (AverageTypes)(dr[(int)EnvelopeIndexes.SpectrumAverageTypeID]);
                        envelope.Properties.EnvelopeSpectrum.AverageSyncType = (SyncTypes)(dr[(int)EnvelopeIndexes.SpectrumAverageSyncTypeID]);
                        envelope.Properties.EnvelopeSpectrum.HighFrequency = ((float)dr[(int)EnvelopeIndexes.SpectrumHighFrequency]);
                        envelope.Properties.EnvelopeSpectrum.LowFrequency = ((float)dr[(int)EnvelopeIndexes.SpectrumLowFrequency]);
                        envelope.Properties.EnvelopeSpectrum.Lines = ((int)dr[(int)EnvelopeIndexes.Lines]);
                        envelope.Properties.EnvelopeSpectrum.OverlapValue = ((float)dr[(int)EnvelopeIndexes.OverlapValue]);
                        envelope.Properties.EnvelopeSpectrum.WindowType = (WindowTypes)(dr[(int)EnvelopeIndexes.WindowTypeID]);

                        envelope.Properties.ResetChangeFlag();

                        fParameterID = parameterID;
                        // Pass bands are loaded once per envelope, on the first row of its group,
                        // after its properties are set.
                        ReadPassBands(envelopeId, envelope);
                    }
                    // As with waves, every row links its channel to the group's envelope,
                    // replacing any wave that ReadWaves assigned to that channel.
                    VibroChannelDO channel = m_Channels[channelID];
                    channel.SignalDO = envelope;
                }
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
                
            }
        }
		//**********************************************************************
        protected void ReadPassBands(System.Guid envelopeSettingsID, EnvelopeDO envelopeDO)
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            try
            {
                // Selects all pass bands of one envelope setting. There is no ORDER BY, so they
                // reach AddFilter in whatever order the server returns them.
                sqlCmd = new SqlCommand(@"
                SELECT
                    PB.PASS_HIGH_FREQUENCY, PB.PASS_LOW_FREQUENCY
                FROM
		            TPASS_BANDS PB
                WHERE
                    PB.ENVELOPE_SETTING_ID = @EnvelopeSettingsID", m_SQLConnection);

                // AddWithValue infers the SQL parameter type from the Guid argument.
                sqlCmd.Parameters.AddWithValue("@EnvelopeSettingsID", envelopeSettingsID);

                sqlDR = sqlCmd.ExecuteReader();


                while (sqlDR.Read())
                {

                    PassBand p = new PassBand();

                    // The columns come back high frequency first and low second, matching
                    // PassBandIndexes.
                    p.LowFrequency = sqlDR.GetFloat((int)PassBandIndexes.LowFrequency);
                    p.HighFrequency = sqlDR.GetFloat((int)PassBandIndexes.HighFrequency);

                    envelopeDO.Properties.AddFilter(p); 
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null) 
                    sqlCmd.Dispose();
            }


        }
        
        //**********************************************************************
        protected void ReadFormulas()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            // Maps each formula parameter to the channels it is linked to; the first query builds
            // it and the second consumes it.
            Dictionary<System.Guid, List<System.Guid>> channelFormulasDic = new Dictionary<System.Guid, List<System.Guid>>();
            // The first query returns parameters with VALUE_TYPE_ID = 12 that have a formula
            // setting, one row per linked channel in scope, ordered so that each parameter's
            // channels are consecutive.
            string sql = @"

                SELECT
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID
                FROM 
                    TFORMULA_SETTINGS(NOLOCK) FS
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PESL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                WHERE
                    (PS.VALUE_TYPE_ID=12)
                ORDER BY
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID";

            try
            {
                sqlCmd = new SqlCommand(sql, m_SQLConnection);
                sqlDR = sqlCmd.ExecuteReader();
                System.Guid fParameterID = System.Guid.Empty;

                while (sqlDR.Read())
                {
                    System.Guid parameterID = sqlDR.GetGuid(0);
                    System.Guid channelID = sqlDR.GetGuid(1);

                    // A new list starts at each change of parameter. Because of the ORDER BY a
                    // parameter never reappears after its group, so this Add cannot meet a
                    // duplicate key.
                    if (parameterID != fParameterID)
                    {
                        List<System.Guid> loc = new List<Guid>();
                        channelFormulasDic.Add(parameterID, loc);
                        fParameterID = parameterID;
                    }

                    channelFormulasDic[parameterID].Add(channelID);
                }
            }
            finally
            {
                // Reader and command are set back to null so that the second query's finally block
                // disposes only its own objects.
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                    sqlDR = null;
                }
                if (sqlCmd != null)
                {
                    sqlCmd.Dispose();
                    sqlCmd = null;
                }
            }

            // The second query returns one row per formula parameter linked to a channel in scope,
            // with its formula text; the subquery removes the per-channel repetition. It has no
            // VALUE_TYPE_ID condition, so channelFormulasDic below throws KeyNotFoundException for
            // any parameter the first query did not list.
            sql = @"

                SELECT
                    PS.PARAMETER_SETTING_ID, PS.ORDER_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED, 
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID, FS.FORMULA
                FROM 
                    TFORMULA_SETTINGS(NOLOCK) FS
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                WHERE
                    PS.PARAMETER_SETTING_ID IN
	                (
		                SELECT DISTINCT
			                PS.PARAMETER_SETTING_ID
		                FROM 
			                TFORMULA_SETTINGS(NOLOCK) FS
				                JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
				                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
				                JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
				                JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                                JOIN #TMP_ELEMENTMODEL TMP_EM ON PESL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
	                )";

            try
            {
                sqlCmd = new SqlCommand(sql,m_SQLConnection);
                sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    System.Guid parameterID = sqlDR.GetGuid((int)FormulaIndexes.ParameterSettingID);

                    ValueTypes valueType = (ValueTypes)sqlDR.GetInt32((int)FormulaIndexes.ValueTypeID);

                    MonitoringFormulaDO monitoringFormula = new MonitoringFormulaDO();

                    monitoringFormula.Properties.Identifier = parameterID;
                    monitoringFormula.Properties.OrderNumer = sqlDR.GetInt32((int)FormulaIndexes.OrderID);
                    monitoringFormula.Properties.Name = sqlDR.GetString((int)FormulaIndexes.Name);
                    monitoringFormula.Properties.Comments = sqlDR.IsDBNull((int)FormulaIndexes.Comment) ? "" : sqlDR.GetString((int)FormulaIndexes.Comment);
                    monitoringFormula.Properties.IsCalculated = sqlDR.GetInt16((int)FormulaIndexes.IsCalculated) != 0;
                    monitoringFormula.Properties.DataType = (DataTypes)sqlDR.GetInt32((int)FormulaIndexes.DataTypeID);
                    monitoringFormula.Properties.DataSize = (DataSizes)sqlDR.GetInt32((int)FormulaIndexes.DataSizeID);
                    monitoringFormula.Properties.ParameterValueType = valueType;
                    monitoringFormula.Properties.UnitType = (UnitTypes)sqlDR.GetInt32((int)FormulaIndexes.UnitTypeID);
                    monitoringFormula.Properties.Formula = sqlDR.GetString((int)FormulaIndexes.Formula);
                    monitoringFormula.Properties.ResetChangeFlag();

                    // The same MonitoringFormulaDO object is added to the signal of every linked
                    // channel. SignalDO must already have been set by ReadWaves or ReadEnvelopes;
                    // the Formulas list is created on first use.
                    foreach (System.Guid channelID in channelFormulasDic[parameterID])
                    {

                        if (m_Channels[channelID].SignalDO.Formulas == null)
                        {
                            m_Channels[channelID].SignalDO.Formulas = new List<MonitoringFormulaDO>();		
                        }
                        m_Channels[channelID].SignalDO.Formulas.Add(monitoringFormula);
                    }

                    // Registered as a parent so that ReadRegions can attach regions to the
                    // formula.
                    m_ParentRegionParameters.Add(parameterID, new ParentParameterDO(valueType, monitoringFormula));
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void ReadParameters()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            // Maps rotation setting ID to rotation number, for the relative bands built below.
            SortedDictionary<System.Guid, int> rotationsNumbersDic = new SortedDictionary<System.Guid, int>();
            // Maps remain band parameter ID to REMBAND_SETTING_ID. InitRemBandRelations resolves
            // these after all bands exist.
            SortedDictionary<System.Guid, System.Guid> remainBandLinks = new SortedDictionary<System.Guid, Guid>();
            // Local registries of every band and every simple calculated parameter by parameter
            // ID, so each is built only once however many rows name it.
            Dictionary<System.Guid, BandDO> m_BandsParameters = new Dictionary<Guid, BandDO>();
            Dictionary<Guid, CalcParameterDO> m_SimpleCalcParameters = new Dictionary<Guid, CalcParameterDO>();
            
            // Rotation settings of the element models in scope; Add throws if one rotation setting
            // comes back twice.
            string sqlStr = @"
                SELECT 
                    ROTATION_SETTING_ID, ROTATION_NUMBER 
                FROM 
                    TROTATION_SETTINGS (NOLOCK)
                    JOIN #TMP_ELEMENTMODEL TMP_EM ON ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID";

            try
            {
                sqlCmd = new SqlCommand(sqlStr,m_SQLConnection);
                sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    System.Guid rotationID = sqlDR.GetGuid(0);
                    int rotationNumber = sqlDR.GetInt32(1);
                    rotationsNumbersDic.Add(rotationID, rotationNumber);
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }

            // Returns one row per pair of calculated parameter and source parameter in scope, with
            // band details joined when the parameter has a band setting; the SQL comments name the
            // accepted value types. Sorting by destination first keeps all rows of one parameter
            // together, which the band reuse below depends on.
            sqlStr = @"

                SELECT 
                    PS.PARAMETER_SETTING_ID, PIEL.SRC_PARAMETER_SETTING_ID,
                    PS.ORDER_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    BS.BAND_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
                    RBS.KOEFFICIENT, RBS.ROTATION_SETTING_ID, RMBS.REMBAND_SETTING_ID
                FROM 
                    TPARAMETER_SETTINGS PS	
                        JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TRELBAND_SETTINGS RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                        LEFT OUTER JOIN TREMBAND_SETTINGS RMBS ON BS.BAND_SETTING_ID=RMBS.BAND_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PIEL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                WHERE
                    (
					    PS.VALUE_TYPE_ID = 1 OR	-- ValueTypeRms
					    PS.VALUE_TYPE_ID = 2 OR 	-- ValueTypePeak
					    PS.VALUE_TYPE_ID = 3 OR 	-- ValueTypePeakPeak
					    PS.VALUE_TYPE_ID = 4 OR		-- ValueTypeAverage
					    PS.VALUE_TYPE_ID = 7 OR		-- ValueTypeRemainder
					    PS.VALUE_TYPE_ID = 14 OR	-- ValueTypeCrest
					    PS.VALUE_TYPE_ID = 15 OR	-- ValueTypeKurtosis
					    PS.VALUE_TYPE_ID = 16 OR	-- ValueTypeSkewness
					    PS.VALUE_TYPE_ID = 17 OR	-- ValueTypeModulationFactor
					    PS.VALUE_TYPE_ID = 18 OR	-- ValueTypeEqPeak
					    PS.VALUE_TYPE_ID = 19 OR	-- ValueTypeEqPeakPeak
					    PS.VALUE_TYPE_ID = 20 		-- ValueTypeWaveRms
                    )
                ORDER BY
                    PS.PARAMETER_SETTING_ID, PIEL.SRC_PARAMETER_SETTING_ID";

            try
            {
                sqlCmd = new SqlCommand(sqlStr, m_SQLConnection);
                sqlDR = sqlCmd.ExecuteReader();
                
                CalcParameterDO calcParameter = null;
                BandDO band = null;
                WaveDO wave = null;
                EnvelopeDO envelope = null;

                while (sqlDR.Read())
                {
                    // The band fields default to Undefined and zero, and stay so for parameters
                    // without a band row.
                    BandTypes bandType = BandTypes.Undefined;
                    float bandHighFrequency = 0;
                    float bandLowFrequency = 0;
                    float koeficient = 0;
                    System.Guid rotationID = System.Guid.Empty;
                    System.Guid remainBandLinks2 = System.Guid.Empty;

                    System.Guid srcParamID = sqlDR.GetGuid((int)ParameterIndexes.SrcParameterSettingID);
                    int orderID = sqlDR.GetInt32((int)ParameterIndexes.OrderID);
                    System.Guid dstParamID = sqlDR.GetGuid((int)ParameterIndexes.ParameterSettingID);
                    string paramName = sqlDR.GetString((int)ParameterIndexes.Name);
                    string comment = sqlDR.IsDBNull((int)ParameterIndexes.Comment) ? "" : sqlDR.GetString((int)ParameterIndexes.Comment);
                    bool isCalculated = sqlDR.GetInt16((int)ParameterIndexes.IsCalculated) != 0;
                    DataTypes dataType = (DataTypes)sqlDR.GetInt32((int)ParameterIndexes.DataTypeID);
                    DataSizes dataSize = (DataSizes)sqlDR.GetInt32((int)ParameterIndexes.DataSizeID);
                    ValueTypes valueType = (ValueTypes)sqlDR.GetInt32((int)ParameterIndexes.ValueTypeID);
                    UnitTypes unitType = (UnitTypes)sqlDR.GetInt32((int)ParameterIndexes.UnitTypeID);

                    // A non-NULL BAND_TYPE_ID marks a band parameter. The relative and remainder
                    // types also read the multiplier and rotation, and BandRemain reads its remain
                    // band setting. Those columns are read without NULL checks, so the matching
                    // joined row must exist.
                    if (!sqlDR.IsDBNull((int)ParameterIndexes.BandTypeID))
                    {
                        bandType = (BandTypes)sqlDR.GetInt32((int)ParameterIndexes.BandTypeID);
                        bandHighFrequency = sqlDR.GetFloat((int)ParameterIndexes.HighBandRange);
                        bandLowFrequency = sqlDR.GetFloat((int)ParameterIndexes.LowBandRange);

                        if (bandType == BandTypes.BandRelative || bandType == BandTypes.BandRemainder)
                        {
                            koeficient = sqlDR.GetFloat((int)ParameterIndexes.Koefficient);
                            rotationID = sqlDR.GetGuid((int)ParameterIndexes.RotationSettingID);
                        }

                        if (bandType == BandTypes.BandRemain)
                        {
                            remainBandLinks2 = sqlDR.GetGuid((int)ParameterIndexes.RemBandSettingID);
                        }
                    }

                    wave = null;
                    // The source is looked up in both signal maps; a source found in neither
                    // reaches the throw below.
                    if (m_Waves.ContainsKey(srcParamID))
                    {
                        wave = m_Waves[srcParamID];
                    }

                    envelope = null;
                    if (m_Envelopes.ContainsKey(srcParamID))
                    {
                        envelope = m_Envelopes[srcParamID];
                    }

                    // A parameter whose source is neither a loaded wave nor a loaded envelope
                    // aborts the whole operation with a plain Exception, which DoExecute's catch
                    // reports.
                    if (wave == null && envelope == null)
                        throw new Exception();
                    
                    if (sqlDR.IsDBNull((int)ParameterIndexes.BandTypeID))
                    {
                        // A simple calculated parameter is built and registered on its first row
                        // only. On later rows TryGetValue returns the same object, so every signal
                        // receives one shared instance.
                        if (!m_SimpleCalcParameters.TryGetValue(dstParamID, out calcParameter))
                        {
                            calcParameter = new CalcParameterDO();
                            calcParameter.Properties.OrderNumer = orderID;
                            calcParameter.Properties.Identifier = dstParamID;
                            calcParameter.Properties.Name = paramName;
                            calcParameter.Properties.Comments = comment;
                            calcParameter.Properties.IsCalculated = isCalculated;
                            calcParameter.Properties.DataType = dataType;
                            calcParameter.Properties.DataSize = dataSize;
                            calcParameter.Properties.ParameterValueType = valueType;
                            calcParameter.Properties.UnitType = unitType;
                            calcParameter.Properties.ResetChangeFlag();

                            // Keyed by parameter setting ID in the shared parent registry, so the
                            // ID must not clash with a formula already registered by ReadFormulas.
                            m_ParentRegionParameters.Add(dstParamID, new ParentParameterDO(valueType, calcParameter));
                            
                            m_SimpleCalcParameters.Add(dstParamID, calcParameter);
                        }

                        // Chooses which value types attach to the source signal: the listed ones
                        // go into CalcParameters. ModulationFactor, and the accepted types left to
                        // default (Rms and Remainder in the query's comments), are registered as
                        // region parents but attached to no signal.
                        switch (valueType)
                        {
                            case ValueTypes.ValueTypeModulationFactor:
                                break;
                            case ValueTypes.ValueTypePeak:
                            case ValueTypes.ValueTypePeakPeak:
                            case ValueTypes.ValueTypeAverage:
                            case ValueTypes.ValueTypeCrest:
                            case ValueTypes.ValueTypeKurtosis:
                            case ValueTypes.ValueTypeSkewness:
                            case ValueTypes.ValueTypeEqPeak:
                            case ValueTypes.ValueTypeEqPeakPeak:
                            case ValueTypes.ValueTypeWaveRms:
                                if (wave != null)
                                {
                                    if (wave.CalcParameters == null)
                                    {
                                        wave.CalcParameters = new List<CalcParameterDO>();
                                    }
                                    // A linear search by Identifier keeps the parameter from being
                                    // added twice to the same wave when several rows map it to
                                    // that source.
                                    bool have = false;
                                    foreach (CalcParameterDO item in wave.CalcParameters)
                                    {
                                        if (item.Properties.Identifier == dstParamID)
                                        {
                                            have = true;
                                            break;
                                        }
                                    }
                                    if (!have)
                                        wave.CalcParameters.Add(calcParameter);
                                }
                                // Same de-duplication for the envelope; a source found in both
                                // maps gets the parameter on both.
                                if (envelope != null)
                                {
                                    if (envelope.CalcParameters == null)
                                    {
                                        envelope.CalcParameters = new List<CalcParameterDO>();
                                    }
                                    bool have = false;
                                    foreach (CalcParameterDO item in envelope.CalcParameters)
                                    {
                                        if (item.Properties.Identifier == dstParamID)
                                        {
                                            have = true;
                                            break;
                                        }
                                    }
                                    if (!have)
                                    {
                                        envelope.CalcParameters.Add(calcParameter);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // BandRelative and BandRemainder need a multiplier and a rotation, while
                        // BandRemain needs links to other bands.
                        bool needBandRel = bandType == BandTypes.BandRelative || bandType == BandTypes.BandRemainder;
                        bool needRemainBands = (bandType == BandTypes.BandRemain);

                        // The band is built only on the first row of its parameter. On later rows
                        // band is not reassigned and still holds the object from the previous
                        // iteration, which belongs to the same parameter because rows are sorted
                        // by PARAMETER_SETTING_ID. For example, rows (D1,S1), (D1,S2) build D1
                        // once and attach it to both S1 and S2.
                        if (!m_BandsParameters.ContainsKey(dstParamID))
                        {
                            band = new BandDO();

                            // Relative bands get RelBandProperties so that Multiplier can be set
                            // through the cast below; other bands keep whatever Properties the new
                            // BandDO has.
                            if (needBandRel)
                            {
                                band.Properties = new RelBandProperties();
                            }
                            band.Properties.OrderNumer = orderID;
                            band.Properties.Identifier = dstParamID;
                            band.Properties.Name = paramName;
                            band.Properties.Comments = comment;
                            band.Properties.IsCalculated = isCalculated;
                            band.Properties.DataType = dataType;
                            band.Properties.DataSize = dataSize;
                            band.Properties.ParameterValueType = valueType;
                            band.Properties.UnitType = unitType;

                            band.Properties.BandType = bandType;
                            band.Properties.HighBandRange = bandHighFrequency;
                            band.Properties.LowBandRange = bandLowFrequency;

                            if (needBandRel)
                            {
                                ((RelBandProperties)band.Properties).Multiplier = koeficient;
                                // The rotation number comes from the rotations read at the start;
                                // the indexer throws if the band's rotation setting is not among
                                // those of the element models in scope.
                                band.RotationNumber = rotationsNumbersDic[rotationID];
                            }
                            band.Properties.ResetChangeFlag();


                            // Every band is a region parent, and relative and remainder bands are
                            // also phase parents for ReadPhases.
                            m_ParentRegionParameters.Add(dstParamID, new ParentParameterDO(valueType, band));

                            if (needBandRel)
                            {
                                m_ParentPhaseParameters.Add(dstParamID, band);
                            }

                            if (needRemainBands)
                            {
                                // BandRemain bands only record their remain band setting here.
                                // Their related bands are linked after all rows are read, when
                                // every band they may refer to exists.
                                remainBandLinks.Add(dstParamID, remainBandLinks2);
                            }
                            m_BandsParameters.Add(dstParamID, band);
                        }

                        // Attaches the band to the source wave and envelope, skipping either one
                        // that already holds a band with the same Identifier.
                        if (wave != null)
                        {
                            if (wave.Bands == null)
                            {
                                wave.Bands = new List<BandDO>();
                            }
                            bool have = false;
                            foreach (BandDO item in wave.Bands)
                            {
                                if (item.Properties.Identifier == dstParamID)
                                {
                                    have = true;
                                    break;
                                }
                            }
                            if (!have)
                                wave.Bands.Add(band);
                        }
                        if (envelope != null)
                        {
                            if (envelope.Bands == null)
                            {
                                envelope.Bands = new List<BandDO>();
                            }
                            bool have = false;
                            foreach (BandDO item in envelope.Bands)
                            {
                                if (item.Properties.Identifier == dstParamID)
                                {
                                    have = true;
                                    break;
                                }
                            }
                            if (!have)
                                envelope.Bands.Add(band);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }

            // Runs after the reader is closed and all bands are built, so lookups in
            // m_BandsParameters find bands whatever order they were read in.
            InitRemBandRelations(m_BandsParameters, remainBandLinks);
        }
		//**********************************************************************
        private void InitRemBandRelations(Dictionary<Guid, BandDO> m_BandsParameters, SortedDictionary<Guid, Guid> remainBandsLinks)
        {
            if (m_BandsParameters == null)
                return;

            // Maps each REMBAND_SETTING_ID to the parameter setting IDs of the bands linked to it.
            // In the loop, paramsettingID holds the remain band setting and bandsettingID holds
            // the linked band's parameter setting.
            SortedDictionary<System.Guid, List<System.Guid>> remImband2parents = new SortedDictionary<Guid, List<Guid>>();
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            try
            {
                // Reads every remain band link in the database, not only those in scope; the links
                // are narrowed afterwards by matching them against remainBandsLinks.
                sqlCmd = new SqlCommand(@"
                    SELECT REMREL.REMBAND_SETTING_ID, BS.PARAMETER_SETTING_ID FROM
                    TREMBAND_RELBAND_LINKS REMREL
                    INNER JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID = REMREL.BAND_SETTING_ID", m_SQLConnection);

                sqlCmd.CommandTimeout = 0;

                sqlDR = sqlCmd.ExecuteReader();
                while (sqlDR.Read())
                {
                    System.Guid paramsettingID = sqlDR.GetGuid(0);
                    System.Guid bandsettingID = sqlDR.GetGuid(1);
                    List<System.Guid> formulas = null;
                    if (remImband2parents.TryGetValue(paramsettingID, out formulas))
                    {
                        formulas.Add(bandsettingID);
                    }
                    else
                    {
                        formulas = new List<Guid>();
                        formulas.Add(bandsettingID);
                        remImband2parents.Add(paramsettingID, formulas);
                    }
                }

                // With no links at all there is nothing to resolve.
                if (remImband2parents.Count != 0)
                {
                    // For each BandRemain band, every band linked to its remain band setting is
                    // added to its RelBands, and the inner lookup throws KeyNotFoundException if a
                    // linked band was not read in this run. For example, band D3 with remain
                    // setting R1, and links from R1 to D1 and D2, gives D3.RelBands D1 and D2.
                    foreach (KeyValuePair<Guid, Guid> pair in remainBandsLinks)
                    {
                        List<System.Guid> formulas = null;
                        if (remImband2parents.TryGetValue(pair.Value, out formulas))
                        {
                            BandDO band = m_BandsParameters[pair.Key];
                            foreach (System.Guid innerItem in formulas)
                            {
                                BandDO remBand = m_BandsParameters[innerItem];
                                band.RelBands.Add(remBand);
                            }
                        }
                    }
                }


            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }


        //**********************************************************************
        protected void ReadPhases()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            try
            {
                // Selects the phase parameters linked in scope, each with the source parameter it
                // belongs to, ordered by source and ORDER_ID.
                sqlCmd = new SqlCommand(@"

                SELECT 
                    PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID, 
                    PS.PARAMETER_SETTING_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID
                FROM 
	                TPHASE_SETTINGS PHS
		                JOIN TPARAMETER_SETTINGS PS	ON PHS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PIEL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                ORDER BY
                    PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID", m_SQLConnection);

                sqlDR = sqlCmd.ExecuteReader();

                while (sqlDR.Read())
                {
                    System.Guid parentPrameterId = sqlDR.GetGuid((int)PhaseIndexes.SrcParameterSettingID);

                    System.Guid parameterSettingID = sqlDR.GetGuid((int)PhaseIndexes.ParameterSettingID);

                    ValueTypes valueTypes = (ValueTypes)sqlDR.GetInt32((int)PhaseIndexes.ValueTypeID);

                    CalcParameterDO phase = new CalcParameterDO();
                    phase.Properties.OrderNumer = sqlDR.GetInt32((int)PhaseIndexes.OrderID);
                    phase.Properties.Identifier = parameterSettingID;
                    phase.Properties.Name = sqlDR.GetString((int)PhaseIndexes.Name);
                    phase.Properties.Comments = sqlDR.IsDBNull((int)PhaseIndexes.Comment) ? "" : sqlDR.GetString((int)PhaseIndexes.Comment);
                    phase.Properties.IsCalculated = sqlDR.GetInt16((int)PhaseIndexes.IsCalculated) != 0;
                    phase.Properties.DataType = (DataTypes)sqlDR.GetInt32((int)PhaseIndexes.DataTypeID);
                    phase.Properties.DataSize = (DataSizes)sqlDR.GetInt32((int)PhaseIndexes.DataSizeID);
                    phase.Properties.ParameterValueType = valueTypes;
                    phase.Properties.UnitType = (UnitTypes)sqlDR.GetInt32((int)PhaseIndexes.UnitTypeID);
                    phase.Properties.ResetChangeFlag();

                    // The parent must be a relative or remainder band stored by ReadParameters, or
                    // the indexer throws. Phase holds a single value, so when one band has several
                    // phases the last row, the one with the highest ORDER_ID, is kept.
                    m_ParentPhaseParameters[parentPrameterId].Phase = phase;


                    // Phases are also region parents; a phase ID that is already registered makes
                    // this Add throw.
                    m_ParentRegionParameters.Add(parameterSettingID, new ParentParameterDO(valueTypes, phase));

                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        protected void ReadRegions()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader sqlDR = null;

            try
            {
                // Selects the region settings for parameters in scope, each with the parent
                // parameter it belongs to, ordered by parent so that the parent lookup runs once
                // per group.
                sqlCmd = new SqlCommand(@"

                SELECT 
                    PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID, 
                    PS.PARAMETER_SETTING_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL,
                    RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
                    RS.PARAM_REGION_TYPE_ID, RS.TIME_INTERVAL
                FROM 
                    TREGION_SETTINGS RS
                        JOIN TPARAMETER_SETTINGS PS	ON RS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                        JOIN #TMP_ELEMENTMODEL TMP_EM ON PIEL.ELEMENT_MODEL_SETTING_ID=TMP_EM.ELEMENT_ID
                ORDER BY
                    PIEL.SRC_PARAMETER_SETTING_ID, PS.ORDER_ID", m_SQLConnection);

                sqlDR = sqlCmd.ExecuteReader();

                System.Guid f_srcParamID = System.Guid.Empty;
                ParentParameterDO parentParameter = null;
                while (sqlDR.Read())
                {
                    System.Guid srcParamID = sqlDR.GetGuid((int)RegionIndexes.SrcParameterSettingID);
                    // The indexer throws if the parent was not registered by ReadFormulas,
                    // ReadParameters or ReadPhases, which is why this read runs last.
                    if (srcParamID != f_srcParamID)
                    {
                        parentParameter = m_ParentRegionParameters[srcParamID];
                        f_srcParamID = srcParamID;
                    }

                    

                    ParamRegionTypes paramRegionTypes = (ParamRegionTypes)sqlDR.GetInt32((int)RegionIndexes.ParamRegionTypeID);
                    int timeInterval = sqlDR.GetInt32((int)RegionIndexes.TimeInterval);

                    ParamRegionDO region = new ParamRegionDO();
                    // The region type and time interval go to
                    // GetOperationBase.ModifyRegionProperties before any other property is set.
                    GetOperationBase.ModifyRegionProperties(region, paramRegionTypes, timeInterval);
                    

                    region.Properties.OrderNumer = sqlDR.GetInt32((int)RegionIndexes.OrderID);
                    region.Properties.Identifier = sqlDR.GetGuid((int)RegionIndexes.ParameterSettingID);
                    region.Properties.Name = sqlDR.GetString((int)RegionIndexes.Name);
                    region.Properties.Comments = sqlDR.IsDBNull((int)RegionIndexes.Comment) ? "" : sqlDR.GetString((int)RegionIndexes.Comment);
                    region.Properties.IsCalculated = sqlDR.GetInt16((int)RegionIndexes.IsCalculated) != 0;
                    region.Properties.DataType = (DataTypes)sqlDR.GetInt32((int)RegionIndexes.DataTypeID);
                    region.Properties.DataSize = (DataSizes)sqlDR.GetInt32((int)RegionIndexes.DataSizeID);
                    region.Properties.ParameterValueType = (ValueTypes)sqlDR.GetInt32((int)RegionIndexes.ValueTypeID);
                    region.Properties.UnitType = (UnitTypes)sqlDR.GetInt32((int)RegionIndexes.UnitTypeID);
                    // Each level is stored with its own flag, and the level value is read even
                    // when its flag is zero.
                    region.Properties.HighAlarmLevel = sqlDR.GetFloat((int)RegionIndexes.HighAlarmLevel);
                    region.Properties.HaveHighAlarmLevel = sqlDR.GetInt16((int)RegionIndexes.HaveHighAlarmLevel) != 0;
                    region.Properties.HighWarningLevel = sqlDR.GetFloat((int)RegionIndexes.HighWarningLevel);
                    region.Properties.HaveHighWarningLevel = sqlDR.GetInt16((int)RegionIndexes.HaveHighWarningLevel) != 0;
                    region.Properties.LowAlarmLevel = sqlDR.GetFloat((int)RegionIndexes.LowAlarmLevel);
                    region.Properties.HaveLowAlarmLevel = sqlDR.GetInt16((int)RegionIndexes.HaveLowAlarmLevel) != 0;
                    region.Properties.LowWarningLevel = sqlDR.GetFloat((int)RegionIndexes.LowWarningLevel);
                    region.Properties.HaveLowWarningLevel = sqlDR.GetInt16((int)RegionIndexes.HaveLowWarningLevel) != 0;

                    region.Properties.ResetChangeFlag();

                    // The registrations pass a BandDO, a MonitoringFormulaDO or a CalcParameterDO
                    // (either a simple calculated parameter or a phase). Each type test below
                    // appends the region to the ParamRegion list of the matching object.
                    if (parentParameter != null && parentParameter.BaseDO != null)
                    {
                        BandDO band = parentParameter.BaseDO as BandDO;
                        if (band != null)
                        {
                            band.ParamRegion.Add(region);
                        }

                        MonitoringFormulaDO monitorFormula = parentParameter.BaseDO as MonitoringFormulaDO;
                        if (monitorFormula != null)
                        {
                            monitorFormula.ParamRegion.Add(region);
                        }

                        CalcParameterDO phase = parentParameter.BaseDO as CalcParameterDO;
                        if (phase != null)
                        {
                            phase.ParamRegion.Add(region);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDR != null)
                {
                    sqlDR.Close();
                    sqlDR.Dispose();
                }
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
        }
		//**********************************************************************
        #region Declarations

        struct TPointData
        {
            /// <summary>
            /// Holds one row of the machine point query until the rows are grouped and turned into
            /// MachinePoint values. Number is the sort key within a machine element model, PID
            /// becomes MachinePoint.Identifier, and PSID links the point to its ModelPointDO.
            /// </summary>
            public int Number;
            public System.Guid PID;
            public string Comment;
            public System.Guid PSID;
        }

        /// <summary>
        /// Column ordinals of the channel query's SELECT list; changing the column order there
        /// means changing these values too.
        /// </summary>
        enum ChannelIndexes : int
        {
            PointSettingID = 0,
            ChannelNumber = 1,
            ChannelSettingID = 2,
            ChannelName = 3,
            DirectionTypeID = 4,
            SynchroGroupID = 5,
            Angle = 6
        }

        /// <summary>
        /// Ordinals of the envelope query, with the same layout as WaveIndexes but the envelope
        /// columns in place of the wave ones.
        /// </summary>
        enum EnvelopeIndexes : int
        {
            ParameterSettingID = 0,
            ChannelSettingID = 1,
                        
            OrderID = 2,
            ParameterName = 3,
            Comment = 4,
            IsCalculated = 5,
            DataTypeID = 6,
            DataSizeID = 7,
            ValueTypeID = 8, 
            SignalTypeID = 9,
            UnitTypeID = 10,
            
            EnvelopeSettingID = 11,
            EnvelopeAverageNumber = 12,
            EnvelopeAverageAttenuation = 13,
            EnvelopeAverageTypeID = 14,
            EnvelopeAverageSyncTypeID = 15,
            EnvelopeHighFrequency = 16,
            EnvelopeLowFrequency = 17,
            Samples = 18,

            SpectrumSettingID = 19,
            SpectrumTypeID = 20,
            SpectrumAverageNumber = 21,
            SpectrumAverageAttenuation = 22,
            SpectrumAverageTypeID = 23,
            SpectrumAverageSyncTypeID = 24,
            SpectrumHighFrequency = 25,
            SpectrumLowFrequency = 26,
            Lines = 27,
            OverlapValue = 28,
            WindowTypeID = 29
        }

        /// <summary>
        /// Ordinals of the second formula query only; the first query reads its two columns by
        /// literal position.
        /// </summary>
        enum FormulaIndexes : int
        {
            ParameterSettingID = 0,
            OrderID = 1,
            Name = 2,
            Comment = 3,
            IsCalculated = 4,
            DataTypeID = 5,
            DataSizeID = 6,
            ValueTypeID = 7,
            UnitTypeID = 8,
            Formula = 9
        }

        /// <summary>
        /// Ordinals of the calculated parameter query, with the destination parameter first and the
        /// source second to match that SELECT.
        /// </summary>
        enum ParameterIndexes : int
        {
            ParameterSettingID = 0,
            SrcParameterSettingID = 1,
            OrderID = 2,
            Name = 3,
            Comment = 4,
            IsCalculated = 5,
            DataTypeID = 6,
            DataSizeID = 7,
            ValueTypeID = 8,
            UnitTypeID = 9,
            BandTypeID = 10,
            HighBandRange = 11,
            LowBandRange = 12,
            Koefficient = 13,
            RotationSettingID = 14,
            RemBandSettingID = 15
        }

        /// <summary>
        /// Ordinals of the pass band query, with the high frequency first.
        /// </summary>
        enum PassBandIndexes : int
        {
            HighFrequency = 0,
            LowFrequency = 1
        }

        /// <summary>
        /// Ordinals of the phase query, whose source parameter sits at position 0.
        /// </summary>
        enum PhaseIndexes : int
        {
            SrcParameterSettingID = 0,
            OrderID = 1,
            ParameterSettingID = 2,
            Name = 3,
            Comment = 4,
            IsCalculated = 5,
            DataTypeID = 6,
            DataSizeID = 7,
            ValueTypeID = 8,
            UnitTypeID = 9
        }
        /// <summary>
        /// Ordinals of the machine point query in GatherMachineModelResults.
        /// </summary>
        enum PointMachineIndexes : int
        {
            PointNumber = 0,
            PointID = 1,
            Comment = 2,
            PointSettingID = 3,
            MachineElementModelID = 4,
            ElementModelID = 5
        }

        /// <summary>
        /// Ordinals of the point settings query; ORDER_ID is at 0 because it is selected first.
        /// </summary>
        enum PointModelIndexes : int
        {
            OrderID = 0,
            PointSettingID = 1,
            Name = 2,
            Suffix = 3,
            Comment = 4
        }

        /// <summary>
        /// Ordinals of the region query, in which each level column is followed by its flag.
        /// </summary>
        enum RegionIndexes : int
        {
            SrcParameterSettingID = 0,
            OrderID = 1,
            ParameterSettingID = 2,
            Name = 3,
            Comment = 4,
            IsCalculated = 5,
            DataTypeID = 6,
            DataSizeID = 7,
            ValueTypeID = 8,
            UnitTypeID = 9,
            HighAlarmLevel = 10,
            HaveHighAlarmLevel = 11,
            HighWarningLevel = 12,
            HaveHighWarningLevel = 13,
            LowAlarmLevel = 14,
            HaveLowAlarmLevel = 15,
            LowWarningLevel = 16,
            HaveLowWarningLevel = 17,
            ParamRegionTypeID = 18,
            TimeInterval = 19
        }

        /// <summary>
        /// Ordinals of the wave query, matching EnvelopeIndexes in layout.
        /// </summary>
        enum WaveIndexes : int
        {
            ParameterSettingID = 0,
            ChannelSettingID = 1,

            OrderID = 2,
            ParameterName = 3,
            Comment = 4,
            IsCalculated = 5,
            DataTypeID = 6,
            DataSizeID = 7,
            ValueTypeID = 8,
            SignalTypeID = 9,
            UnitTypeID = 10,

            WaveSettingID = 11,
            WaveAverageNumber = 12,
            WaveAverageAttenuation = 13,
            WaveAverageTypeID = 14,
            WaveAverageSyncTypeID = 15,
            WaveHighFrequency = 16,
            WaveLowFrequency = 17,
            Samples = 18,

            SpectrumSettingID = 19,
            SpectrumTypeID = 20,
            SpectrumAverageNumber = 21,
            SpectrumAverageAttenuation = 22,
            SpectrumAverageTypeID = 23,
            SpectrumAverageSyncTypeID = 24,
            SpectrumHighFrequency = 25,
            SpectrumLowFrequency = 26,
            Lines = 27,
            OverlapValue = 28,
            WindowTypeID = 29
        }
        #endregion
        //**********************************************************************
    }
}
