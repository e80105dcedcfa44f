/*
 * Writes an edited set of measurement points for one machine model to the SQL database. It works
 * in two phases. First, ProcessPointsDOs or ProcessPointsDOsAllCreateNew walks the points, their
 * channels and the channels' parameter regions. It sorts each object into added, updated or
 * deleted work lists and counts one progress step per queued item. Then, inside a single
 * transaction, DoOperation runs DeleteDOs, AddDOs and UpdateDOs in that order and commits. The
 * helper methods share m_TrsConnection, so they may only run inside that transaction block. When
 * the commit succeeds, stored waves are removed through DeleteWavesFromFiles.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// A structure-write operation that carries its own work lists between the classification phase
    /// and the database phase. Each instance is filled once by DoOperation.
    /// </summary>
    class SetMachineModelsPointsOperation : BaseOperation
    {
        /// <summary>
        /// The machine model that every newly added point is linked to. The constructor always
        /// overwrites the Guid.Empty initializer.
        /// </summary>
        private readonly Guid m_machineModelId = Guid.Empty;
        /// <summary>
        /// The edited points. Each PointDO carries two identifiers: Properties.Identifier, used as
        /// TPOINT.POINT_ID, and ModelPoint.Properties.Identifier, used as
        /// TPOINT_SETTINGS.POINT_SETTING_ID.
        /// </summary>
        private readonly PointsDO m_arrPoints;
        /// <summary>
        /// When true, every point, channel and region is treated as new and inserted under fresh
        /// identifiers, whatever its flags or stored identifier.
        /// </summary>
        private readonly bool m_AllCreateNew;

        /// <summary>
        /// Items to insert. The lists stay in the order found, so points are handled before their
        /// channels and channels before their regions.
        /// </summary>
        private readonly ObjectsSet m_Added = new ObjectsSet();
        /// <summary>
        /// Existing items whose change flags are set. Their rows are updated in place by UpdateDOs.
        /// </summary>
        private readonly ObjectsSet m_Updated = new ObjectsSet();
        /// <summary>
        /// Identifiers of existing items flagged IsToDelete. Each key is simply the list's count at
        /// the time of adding (0, 1, 2, ...).
        /// </summary>
        private readonly ObjectsGuidSet m_Deleted = new ObjectsGuidSet();        

        /// <summary>
        /// Holds the pending work lists. Every entry pairs an object with the owner whose
        /// identifier is needed when the object is written.
        /// </summary>
        private class ObjectsSet
        {
            /// <summary>
            /// Points paired with the machine model id that they are linked to in
            /// TPOINT_MM_SETTINGS_LINKS.
            /// </summary>
            public readonly List<KeyValuePair<Guid, PointDO>> m_arrPoints = new List<KeyValuePair<Guid, PointDO>>();
            /// <summary>
            /// Channels paired with their point. AddDOs reads the point's ModelPoint identifier for
            /// the channel's POINT_SETTING_ID, so that point must already have its identifier.
            /// </summary>
            public readonly List<KeyValuePair<PointDO, ChannelDO>> m_arrChannels = new List<KeyValuePair<PointDO, ChannelDO>>();
            /// <summary>
            /// Regions paired with the properties of the parameter they belong to. The parameter's
            /// Identifier becomes the link source in TPARAMS_IN_MM_LINKS.
            /// </summary>
            public readonly List<KeyValuePair<ParameterProperties, ParamRegionDO>> m_arrRegions = new List<KeyValuePair<ParameterProperties, ParamRegionDO>>();     
            /// <summary>
            /// Region-to-channel pairs written into TPARENT_CHANNEL_PARAMETER_LINKS by
            /// AllParentChannelsLink once every identifier exists.
            /// </summary>
            public readonly List<KeyValuePair<ParamRegionDO, ChannelDO>> m_ChannelRegionsLinks = new List<KeyValuePair<ParamRegionDO, ChannelDO>>();
            /// <summary>
            /// Regime parameters paired with their new channel, written into
            /// TPARENT_CHANNEL_PARAMETER_LINKS.
            /// </summary>
            public readonly List<KeyValuePair<RegimeParamDO, ChannelDO>> m_ChannelRegimePLinks = new List<KeyValuePair<RegimeParamDO, ChannelDO>>();
            /// <summary>
            /// Tacho parameters paired with their new channel, written into
            /// TPARENT_CHANNEL_PARAMETER_LINKS.
            /// </summary>
            public readonly List<KeyValuePair<RPMParamDO, ChannelDO>> m_ChannelRPMPLinks = new List<KeyValuePair<RPMParamDO, ChannelDO>>();            
        };
        /// <summary>
        /// Only identifiers are stored for deletion, since the delete statements need nothing else.
        /// </summary>
        private class ObjectsGuidSet
        {
            /// <summary>
            /// POINT_ID values. DeleteDOs maps each one to its TPOINT_SETTINGS row through TPOINT.
            /// </summary>
            public readonly List<KeyValuePair<int, Guid>> m_arrPoints = new List<KeyValuePair<int, Guid>>();
            public readonly List<KeyValuePair<int, Guid>> m_arrChannels = new List<KeyValuePair<int, Guid>>();
            public readonly List<KeyValuePair<int, Guid>> m_arrRegions = new List<KeyValuePair<int, Guid>>();
        }

        /// <summary>
        /// Total queued items, counted during classification. It is the divisor for the progress
        /// share of each step.
        /// </summary>
        private double m_NumberSteps = 0;
        /// <summary>
        /// Percent added per processed item. Ninety-five percent is spread over m_NumberSteps; for
        /// example, 19 steps give 5 percent each.
        /// </summary>
        private double m_OneStepPercents = 0;
        /// <summary>
        /// Running progress value. It is truncated to int every time it is reported.
        /// </summary>
        private double m_CurrentPercents = 0;
        private AsyncOperation m_AsyncOp = null;
        /// <summary>
        /// Non-null only while DoOperation's transaction block is open. All SQL helper methods
        /// create their commands on it.
        /// </summary>
        private SQLTransactConnection m_TrsConnection = null;

        /// <summary>
        /// Region identifiers already compared and updated during this run. It is cleared at the
        /// start of each transaction.
        /// </summary>
        private readonly List<Guid> m_arrUpdatedId = new List<Guid>();

        /// <summary>
        /// Stores the inputs and declares the operation as a structure write that requests the
        /// structure-write block state and uses SQL. No database work happens here.
        /// </summary>
        public SetMachineModelsPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineModelId, PointsDO arrPoints, bool allCreateNew)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetMachineModelsPointsOperation");
            m_machineModelId = machineModelId;
            m_arrPoints = arrPoints;
            m_AllCreateNew = allCreateNew;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }
        /// <summary>
        /// Runs the whole operation: classify, compute the step size, then delete, add and update
        /// inside one transaction. Any exception is reported with the client and database names.
        /// Complete is called in every case, including early returns.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_AsyncOp = asyncOp;

            // Resets the progress counters before any report is sent. m_NumberSteps is not reset
            // here; it only grows during classification.
            m_CurrentPercents = m_OneStepPercents = m_CurrentPercents = 0;
            Exception error = null;

            try
            {
                SendProgress(0, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigStructure"));
                // Classification must finish before the step size is computed. It fills both the
                // work lists and m_NumberSteps.
                if (!m_AllCreateNew)
                {
                    ProcessPointsDOs();
                }
                else
                {
                    ProcessPointsDOsAllCreateNew();
                }

                // Computed after classification because the step count is only known then. If
                // nothing was queued, the step loops never run, so this value is never added.
                m_OneStepPercents = 95.0 / m_NumberSteps;
                // Stopping at this point returns before the transaction is opened, so nothing is
                // written.
                if (IsStopped())
                {
                    return;
                }
                SendProgress((int)m_CurrentPercents, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigDelete"));

                // Deletes, inserts and updates share this one transaction. A return before Commit,
                // or an exception, leaves all of them uncommitted.
                using (m_TrsConnection = new SQLTransactConnection(m_SQLConnection))
                {
                    m_TrsConnection.BeginTransaction();

                    // Lets AddUpdatedPropId start empty for this transaction, so each region can
                    // be updated once.
                    m_arrUpdatedId.Clear();
                    // Deletes run first, before inserts and updates. Regions go first, then
                    // channels, then points.
                    DeleteDOs();
                    if (IsStopped())
                    {
                        return;
                    }

                    SendProgress((int)m_CurrentPercents, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                    // Inserts must precede AllParentChannelsLink, which AddDOs calls last, because
                    // the links use identifiers that are assigned during the inserts.
                    AddDOs();
                    if (IsStopped())
                    {
                        return;
                    }

                    UpdateDOs();
                    if (IsStopped())
                    {
                        return;
                    }

                    SendProgress((int)m_CurrentPercents, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigUpdate"));

                    // Reached only when no IsStopped check returned earlier, so a stopped
                    // operation commits nothing.
                    m_TrsConnection.Commit();
                }
                // Cleared so that no helper can use the connection after the transaction block has
                // ended.
                m_TrsConnection = null;

                // Runs outside the transaction, and only after a successful commit.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler, m_ContextObject);

                // Final report at 99. The step loops themselves reach at most about 95.
                SendProgress(99, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigEnd"));

            }
            catch (Exception e)
            {
                // The error is kept so that Complete, in the finally block, can pass it on after
                // reporting.
                error = e;
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                Complete(error, asyncOp);
            }

        }
        /// <summary>
        /// Always succeeds with a null result, because the outcome is written into the database and
        /// into the passed objects, not returned.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }

        /// <summary>
        /// Sorts every point, channel and region by identifier and flags. An empty identifier means
        /// new, a set IsToDelete means delete, and a set change flag means update. Each queued item
        /// adds one step. A point or channel that is deleted skips its children. Channels that are
        /// neither regime nor tacho are only inserted or deleted; they get no parameter or region
        /// work.
        /// </summary>
        protected void ProcessPointsDOs()
        {
            for (int iPoint = 0; iPoint < m_arrPoints.Points.Length; ++iPoint)
            {
                PointDO pointDO = m_arrPoints.Points[iPoint];                
                // The empty-identifier test comes first. A new point is therefore queued for
                // insertion even if it is flagged IsToDelete.
                if (pointDO.Properties.Identifier == Guid.Empty)
                {
                    m_Added.m_arrPoints.Add(new KeyValuePair<Guid, PointDO>(m_machineModelId, pointDO));
                    ++m_NumberSteps;
                }
                else if (pointDO.Properties.Identifier != Guid.Empty &&
                    (pointDO.IsChanged ||
                    pointDO.Properties.IsChanged ||
                    pointDO.ModelPoint.IsChanged ||
                    pointDO.ModelPoint.Properties.IsChanged) &&
                    !pointDO.IsToDelete)
                {
                    // An existing, unchanged and undeleted point matches none of these branches.
                    // It falls through so that its channels are still examined.
                    m_Updated.m_arrPoints.Add(new KeyValuePair<Guid, PointDO>(m_machineModelId, pointDO));
                    ++m_NumberSteps;
                }
                else if (pointDO.Properties.Identifier != Guid.Empty && pointDO.IsToDelete)
                {
                    // Queued by POINT_ID. The continue skips the point's channels, since the
                    // point's rows are deleted as a whole.
                    m_Deleted.m_arrPoints.Add(new KeyValuePair<int, Guid>(m_Deleted.m_arrPoints.Count, pointDO.Properties.Identifier));
                    ++m_NumberSteps;
                    continue;
                }

                // Channels are examined for new, updated and unchanged points alike.
                for (int iChannel = 0; iChannel < pointDO.ModelPoint.Channels.Count; ++iChannel)
                {
                    ChannelDO channelDO = pointDO.ModelPoint.Channels[iChannel];
                    // A new channel is queued here, before its type is checked. It still falls
                    // through so that its parameter link and regions can be queued below.
                    if (channelDO.Properties.Identifier == Guid.Empty)
                    {
                        m_Added.m_arrChannels.Add(new KeyValuePair<PointDO, ChannelDO>(pointDO, channelDO));
                        ++m_NumberSteps;
                    }
                    else if (channelDO.Properties.Identifier != Guid.Empty && channelDO.IsToDelete)
                    {
                        // A deleted channel skips its parameter and regions through the continue.
                        m_Deleted.m_arrChannels.Add(new KeyValuePair<int, Guid>(m_Deleted.m_arrChannels.Count, channelDO.Properties.Identifier));
                        ++m_NumberSteps;
                        continue;
                    }

                    List<ParamRegionDO> listRegions;
                    ParameterProperties paramProps;                    

                    // The type tests pick which parameter holds the regions and properties. The
                    // update test inside each branch also covers changes made only to the
                    // parameter.
                    if (channelDO is RegimeChannelDO)
                    {
                        RegimeChannelDO channel = (RegimeChannelDO)channelDO;
                        if (channel.Properties.Identifier != Guid.Empty &&
                            (channel.IsChanged || 
                            channel.Properties.IsChanged ||
                            channel.RegimeParameter.IsChanged ||
                            channel.RegimeParameter.Properties.IsChanged) &&
                            !channelDO.IsToDelete)
                        {
                            m_Updated.m_arrChannels.Add(new KeyValuePair<PointDO, ChannelDO>(pointDO, channelDO));
                            ++m_NumberSteps;
                        }
                        // New regime channels also need a link row between the regime parameter
                        // and the channel. It is written after AddParameter has given that
                        // parameter its identifier.
                        if (channel.Properties.Identifier == Guid.Empty)
                        {
                            m_Added.m_ChannelRegimePLinks.Add(new KeyValuePair<RegimeParamDO, ChannelDO>(channel.RegimeParameter, channelDO));
                        }

                        // For the regime branch, regions and region parameter properties both come
                        // from the regime parameter.
                        listRegions = channel.RegimeParameter.ParamRegion;
                        paramProps = channel.RegimeParameter.Properties;
                    }
                    else if (channelDO is TachoChannelDO)
                    {
                        TachoChannelDO channel = (TachoChannelDO)channelDO;
                        if (channel.Properties.Identifier != Guid.Empty &&
                            (channel.IsChanged ||
                            channel.Properties.IsChanged ||
                            channel.TachoParameter.IsChanged ||
                            channel.TachoParameter.Properties.IsChanged) &&
                            !channelDO.IsToDelete)
                        {
                            m_Updated.m_arrChannels.Add(new KeyValuePair<PointDO, ChannelDO>(pointDO, channelDO));
                            ++m_NumberSteps;
                        }
                        if (channelDO.Properties.Identifier == Guid.Empty)
                        {
                            m_Added.m_ChannelRPMPLinks.Add(new KeyValuePair<RPMParamDO, ChannelDO>(channel.TachoParameter, channelDO));
                        }

                        listRegions = channel.TachoParameter.ParamRegion;
                        paramProps = channel.TachoParameter.Properties;
                    }
                    else
                    {
                        // Other channel types have no parameter regions to process.
                        continue;
                    }

                    // Regions of a new channel have empty identifiers, so they all land in the
                    // added lists.
                    for (int iRegion = 0; iRegion < listRegions.Count; ++iRegion)
                    {
                        ParamRegionDO regionDO = listRegions[iRegion];
                        // A new region needs both a row plus link to its parameter and a link to
                        // its channel. Only the region row counts as a step.
                        if (regionDO.Properties.Identifier == Guid.Empty)
                        {
                            m_Added.m_arrRegions.Add(new KeyValuePair<ParameterProperties, ParamRegionDO>(paramProps, regionDO));
                            m_Added.m_ChannelRegionsLinks.Add(new KeyValuePair<ParamRegionDO, ChannelDO>(regionDO, channelDO));
                            ++m_NumberSteps;
                        }
                        else if (regionDO.Properties.Identifier != Guid.Empty &&
                            regionDO.Properties.IsChanged &&
                            !regionDO.IsToDelete)
                        {
                            m_Updated.m_arrRegions.Add(new KeyValuePair<ParameterProperties, ParamRegionDO>(paramProps, regionDO));
                            ++m_NumberSteps;
                        }
                        else if (regionDO.Properties.Identifier != Guid.Empty && regionDO.IsToDelete)
                        {
                            // Deleted regions are removed by their DST_PARAMETER_SETTING_ID link
                            // rows in TPARAMS_IN_MM_LINKS.
                            m_Deleted.m_arrRegions.Add(new KeyValuePair<int, Guid>(m_Deleted.m_arrRegions.Count, regionDO.Properties.Identifier));
                            ++m_NumberSteps;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues everything as new. Point, channel and region identifiers are cleared, and
        /// IsToDelete and change flags are ignored. The updated and deleted lists stay empty, so
        /// DeleteDOs and UpdateDOs find no work.
        /// </summary>
        protected void ProcessPointsDOsAllCreateNew()
        {
            for (int iPoint = 0; iPoint < m_arrPoints.Points.Length; ++iPoint)
            {
                PointDO pointDO = m_arrPoints.Points[iPoint];
                // The ModelPoint identifier is not cleared here; AddDOs overwrites it with a new
                // Guid.
                pointDO.Properties.Identifier = Guid.Empty;
                m_Added.m_arrPoints.Add(new KeyValuePair<Guid, PointDO>(m_machineModelId, pointDO));
                ++m_NumberSteps;

                for (int iChannel = 0; iChannel < pointDO.ModelPoint.Channels.Count; ++iChannel)
                {
                    ChannelDO channelDO = pointDO.ModelPoint.Channels[iChannel];
                    // Every channel is queued for insertion, including types that get no parameter
                    // below.
                    channelDO.Properties.Identifier = Guid.Empty;
                    m_Added.m_arrChannels.Add(new KeyValuePair<PointDO, ChannelDO>(pointDO, channelDO));
                    ++m_NumberSteps;

                    List<ParamRegionDO> listRegions;
                    ParameterProperties paramProps;

                    if (channelDO is RegimeChannelDO)
                    {
                        RegimeChannelDO channel = (RegimeChannelDO)channelDO;
                        m_Added.m_ChannelRegimePLinks.Add(new KeyValuePair<RegimeParamDO, ChannelDO>(channel.RegimeParameter, channelDO));

                        listRegions = channel.RegimeParameter.ParamRegion;
                        paramProps = channel.RegimeParameter.Properties;
                    }
                    else if (channelDO is TachoChannelDO)
                    {
                        TachoChannelDO channel = (TachoChannelDO)channelDO;
                        m_Added.m_ChannelRPMPLinks.Add(new KeyValuePair<RPMParamDO, ChannelDO>(channel.TachoParameter, channelDO));

                        listRegions = channel.TachoParameter.ParamRegion;
                        paramProps = channel.TachoParameter.Properties;
                    }
                    else
                    {
                        continue;
                    }

                    for (int iRegion = 0; iRegion < listRegions.Count; ++iRegion)
                    {
                        ParamRegionDO regionDO = listRegions[iRegion];
                        // Cleared so that the new region is written as a fresh row rather than
                        // matching a stored one.
                        regionDO.Properties.Identifier = Guid.Empty;
                        m_Added.m_arrRegions.Add(new KeyValuePair<ParameterProperties, ParamRegionDO>(paramProps, regionDO));
                        m_Added.m_ChannelRegionsLinks.Add(new KeyValuePair<ParamRegionDO, ChannelDO>(regionDO, channelDO));
                        ++m_NumberSteps;
                    }
                }
            }
        }

        /// <summary>
        /// Writes TPARENT_CHANNEL_PARAMETER_LINKS rows for the new channels' regime and tacho
        /// parameters and for the new regions. It runs at the end of AddDOs, because it reads the
        /// identifiers that AddDOs, AddParameter and the region insert assigned.
        /// </summary>
        private void AllParentChannelsLink()
        {
            using (SqlCommand sqlComm = m_TrsConnection.CreateCommand(
                @"INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
                    VALUES(@ChannelSettingId, @ParameterSettingId)"))
            {
                sqlComm.CommandTimeout = 0;
                // Both parameters are added once, with placeholder values. Each loop pass only
                // replaces their values before executing.
                sqlComm.Parameters.AddWithValue("@ChannelSettingId", Guid.Empty);
                sqlComm.Parameters.AddWithValue("@ParameterSettingId", Guid.Empty);

                for (int iLink = 0; iLink < m_Added.m_ChannelRegimePLinks.Count; ++iLink)
                {
                    // Key.Properties is the same parameter properties object that AddParameter
                    // gave a new Identifier.
                    sqlComm.Parameters["@ParameterSettingId"].Value = m_Added.m_ChannelRegimePLinks[iLink].Key.Properties.Identifier;
                sqlComm.Parameters["@ChannelSettingId"].Value = m_Added.m_ChannelRegimePLinks[iLink].Value.Properties.Identifier;
                    sqlComm.ExecuteNonQuery();
                }
                for (int iLink = 0; iLink < m_Added.m_ChannelRPMPLinks.Count; ++iLink)
                {
                    sqlComm.Parameters["@ParameterSettingId"].Value = m_Added.m_ChannelRPMPLinks[iLink].Key.Properties.Identifier;
                sqlComm.Parameters["@ChannelSettingId"].Value = m_Added.m_ChannelRPMPLinks[iLink].Value.Properties.Identifier;
                    sqlComm.ExecuteNonQuery();
                }
                // Region links use the region's identifier as PARAMETER_SETTING_ID and the
                // channel's as CHANNEL_SETTING_ID.
                for (int iLink = 0; iLink < m_Added.m_ChannelRegionsLinks.Count; ++iLink)
                {
                    sqlComm.Parameters["@ParameterSettingId"].Value = m_Added.m_ChannelRegionsLinks[iLink].Key.Properties.Identifier;
                    sqlComm.Parameters["@ChannelSettingId"].Value = m_Added.m_ChannelRegionsLinks[iLink].Value.Properties.Identifier;
                    sqlComm.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs the queued deletes in child-to-parent order: region links, then channel settings,
        /// then point settings. Each row is one progress step, and IsStopped is checked after every
        /// step.
        /// </summary>
        protected void DeleteDOs()
        {
            // Regions are removed by deleting their TPARAMS_IN_MM_LINKS rows, using the region
            // identifier as the destination parameter.
            using (SqlCommand sqlCommDeleteStructRegions = m_TrsConnection.CreateCommand(
                @"DELETE FROM TPARAMS_IN_MM_LINKS WHERE DST_PARAMETER_SETTING_ID = @Id"))
            using (SqlCommand sqlCommDelStructChannels = m_TrsConnection.CreateCommand(
                @"DELETE FROM TCHANNEL_SETTINGS WHERE CHANNEL_SETTING_ID = @Id"))
            using (SqlCommand sqlCommDelStructPoints = m_TrsConnection.CreateCommand(
                @"DELETE FROM TPOINT_SETTINGS WHERE POINT_SETTING_ID = (SELECT POINT_SETTING_ID FROM TPOINT WHERE POINT_ID = @Id)"))
            {
                sqlCommDeleteStructRegions.CommandTimeout = 0;
                for (int iDel = 0; iDel < m_Deleted.m_arrRegions.Count; ++iDel)
                {
                    // Parameters are cleared and added again on each pass, so each execution
                    // carries exactly one @Id.
                    sqlCommDeleteStructRegions.Parameters.Clear();
                    sqlCommDeleteStructRegions.Parameters.AddWithValue("@Id", m_Deleted.m_arrRegions[iDel].Value);
                    sqlCommDeleteStructRegions.ExecuteNonQuery();

                    m_CurrentPercents += m_OneStepPercents;
                    // Returning here leaves the transaction uncommitted, because DoOperation
                    // checks IsStopped next and returns before Commit.
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }

                sqlCommDelStructChannels.CommandTimeout = 0;
                for (int iDel = 0; iDel < m_Deleted.m_arrChannels.Count; ++iDel)
                {
                    sqlCommDelStructChannels.Parameters.Clear();
                    sqlCommDelStructChannels.Parameters.AddWithValue("@Id", m_Deleted.m_arrChannels[iDel].Value);
                    sqlCommDelStructChannels.ExecuteNonQuery();

                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }

                 sqlCommDelStructPoints.CommandTimeout = 0;
                for (int iDel = 0; iDel < m_Deleted.m_arrPoints.Count; ++iDel)
                {
                    sqlCommDelStructPoints.Parameters.Clear();
                    sqlCommDelStructPoints.Parameters.AddWithValue("@Id", m_Deleted.m_arrPoints[iDel].Value);
                    sqlCommDelStructPoints.ExecuteNonQuery();

                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }
            }                
            
        }

        /// <summary>
        /// Inserts the new objects in dependency order: points, then channels with their
        /// parameters, then regions with their parameter links, then the parent-channel links. Each
        /// step uses identifiers generated in an earlier step, so this order must be kept. New
        /// identifiers are written back into the passed objects.
        /// </summary>
        protected void AddDOs()
        {
                // One command per table, each reused for every row of its kind.
                using (SqlCommand sqlCommNewStructChannels = m_TrsConnection.CreateCommand(
                    @"INSERT INTO TCHANNEL_SETTINGS(CHANNEL_SETTING_ID, POINT_SETTING_ID,
                    NAME, DIRECTION_TYPE_ID, SYNCRO_GROUP_ID, CHANNEL_NUMBER)
                    VALUES(@ChannelId, @PointId, @Name, @DirectionId, @SyncroId, @Number)"))
                using (SqlCommand sqlCommNewPointStruct = m_TrsConnection.CreateCommand(
                        @"INSERT INTO TPOINT_SETTINGS(POINT_SETTING_ID, NAME, SUFFIX, COMMENT, ORDER_ID)
                    VALUES(@PointSettingId, @Name, @Suffix, @Comment, @OrderId)"))
                using (SqlCommand sqlCommNewPoint = m_TrsConnection.CreateCommand(
                    @"INSERT INTO TPOINT(POINT_ID,SHORT_POINT_ID, POINT_SETTING_ID, POINT_NUMBER, COMMENT)
                    VALUES(@PointId,@ShortPointId ,@PointSettingId, @Number, @Comment)"))
                using (SqlCommand sqlCommNewPointMachineModelLink = m_TrsConnection.CreateCommand(
                    @"INSERT INTO TPOINT_MM_SETTINGS_LINKS(POINT_ID, MACHINE_MODEL_SETTING_ID)
                    VALUES(@PointId, @MachineModelId)"))
                using (SqlCommand sqlCommShortId = m_TrsConnection.CreateCommand("SELECT  ISNULL(MAX(pnt.SHORT_POINT_ID), 0) FROM TPOINT(nolock) pnt"))
                {
                    sqlCommShortId.CommandTimeout = 0;
                    // New short point ids continue from the current maximum. For example, with a
                    // stored maximum of 41, two new points get 42 and 43. An empty table starts at
                    // 1, because ISNULL gives 0.
                    int shortPntId = (int)sqlCommShortId.ExecuteScalar();

                    sqlCommNewPointStruct.CommandTimeout = 0;
                    sqlCommNewPoint.CommandTimeout = 0;
                    sqlCommNewPointMachineModelLink.CommandTimeout = 0;
                    foreach (KeyValuePair<Guid, PointDO> pntPair in m_Added.m_arrPoints)
                    {
                        Guid machineModelID = pntPair.Key;
                        PointDO pointDO = pntPair.Value;

                        // A point's settings row gets its identifier first, because the TPOINT row
                        // references it.
                        pointDO.ModelPoint.Properties.Identifier = Guid.NewGuid();
                        sqlCommNewPointStruct.Parameters.Clear();
                        sqlCommNewPointStruct.Parameters.AddWithValue("@PointSettingId", pointDO.ModelPoint.Properties.Identifier);
                        sqlCommNewPointStruct.Parameters.AddWithValue("@Name", pointDO.ModelPoint.Properties.Name);
                        sqlCommNewPointStruct.Parameters.AddWithValue("@Suffix", pointDO.ModelPoint.Properties.Suffix);
                        sqlCommNewPointStruct.Parameters.AddWithValue("@Comment", pointDO.ModelPoint.Properties.Comments);
                        sqlCommNewPointStruct.Parameters.AddWithValue("@OrderId", pointDO.ModelPoint.Properties.PointOrderNumber);
                        sqlCommNewPointStruct.ExecuteNonQuery();

                        // The new POINT_ID is also what TPOINT_MM_SETTINGS_LINKS links to the
                        // machine model.
                        pointDO.Properties.Identifier = Guid.NewGuid();

                        // Incremented before use, so the first new point takes maximum plus one.
                        ++shortPntId;
                        sqlCommNewPoint.Parameters.Clear();
                        sqlCommNewPoint.Parameters.AddWithValue("@PointId", pointDO.Properties.Identifier);
                        sqlCommNewPoint.Parameters.AddWithValue("@PointSettingId", pointDO.ModelPoint.Properties.Identifier);
                        sqlCommNewPoint.Parameters.AddWithValue("@ShortPointId", shortPntId);
                        sqlCommNewPoint.Parameters.AddWithValue("@Number", pointDO.Properties.Number);
                        sqlCommNewPoint.Parameters.AddWithValue("@Comment", pointDO.Properties.Comments);
                        sqlCommNewPoint.ExecuteNonQuery();

                        sqlCommNewPointMachineModelLink.Parameters.Clear();
                        sqlCommNewPointMachineModelLink.Parameters.AddWithValue("@PointId", pointDO.Properties.Identifier);
                        sqlCommNewPointMachineModelLink.Parameters.AddWithValue("@MachineModelId", machineModelID);
                        sqlCommNewPointMachineModelLink.ExecuteNonQuery();

                        m_CurrentPercents += m_OneStepPercents;
                        if (IsStopped())
                        {
                            return;
                        }
                        SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                    }

                    sqlCommNewStructChannels.CommandTimeout = 0;
                    foreach (KeyValuePair<PointDO, ChannelDO> chPair in m_Added.m_arrChannels)
                    {
                        PointDO pointDO = chPair.Key;
                        ChannelDO channelDO = chPair.Value;
                        // The channel needs its identifier before AddParameter can link a
                        // parameter to it.
                        channelDO.Properties.Identifier = Guid.NewGuid();
                        sqlCommNewStructChannels.Parameters.Clear();
                        sqlCommNewStructChannels.Parameters.AddWithValue("@ChannelId", channelDO.Properties.Identifier);
                        // The owning point's settings identifier, which was assigned in the point
                        // loop above, or the stored one when the point already existed.
                        sqlCommNewStructChannels.Parameters.AddWithValue("@PointId", pointDO.ModelPoint.Properties.Identifier);
                        sqlCommNewStructChannels.Parameters.AddWithValue("@Name", channelDO.Properties.Name);
                        sqlCommNewStructChannels.Parameters.AddWithValue("@DirectionId", (int)channelDO.Properties.Direction);
                        sqlCommNewStructChannels.Parameters.AddWithValue("@SyncroId", channelDO.Properties.SyncroId);
                        sqlCommNewStructChannels.Parameters.AddWithValue("@Number", channelDO.Properties.OrderNumer);
                        sqlCommNewStructChannels.ExecuteNonQuery();

                        // Only regime and tacho channels get a parameter row. Its signal type is
                        // written into the parameter row.
                        if (channelDO is RegimeChannelDO)
                        {
                            RegimeChannelDO channel = (RegimeChannelDO)channelDO;
                            AddParameter(channelDO.Properties.Identifier, channel.RegimeParameter.Properties, SignalTypes.Rezim);
                        }
                        else if (channelDO is TachoChannelDO)
                        {
                            TachoChannelDO channel = (TachoChannelDO)channelDO;
                            AddParameter(channelDO.Properties.Identifier, channel.TachoParameter.Properties, SignalTypes.Turatii);
                        }

                        m_CurrentPercents += m_OneStepPercents;
                        if (IsStopped())
                        {
                            return;
                        }
                        SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                    }

                    // Runs after all channels, so a new channel's parameter already has the
                    // identifier used as the link source. These inserts count no progress steps.
                    foreach (KeyValuePair<ParameterProperties, ParamRegionDO> regPair in m_Added.m_arrRegions)
                    {
                        SetOperationsBase.AddRegion(regPair.Value, m_TrsConnection);

                        // Links the region as destination under the parameter as source, for this
                        // operation's machine model.
                        SetOperationsBase.LinkDstSrc("TPARAMS_IN_MM_LINKS", "MACHINE_MODEL_SETTING_ID", regPair.Key.Identifier, regPair.Value.Properties.Identifier, m_machineModelId, m_TrsConnection);
                    }

                    // Must come last, once channel, parameter and region identifiers all exist.
                    AllParentChannelsLink();
                }            
            
        }


        /// <summary>
        /// Updates points, then channels with their parameters. Regions are processed after the
        /// channel loop.
        /// </summary>
        protected void UpdateDOs()
        {
            using (SqlCommand sqlCommUpdatePoint = m_TrsConnection.CreateCommand(
                @"UPDATE TPOINT SET POINT_NUMBER = @Number, COMMENT = @Comment WHERE POINT_ID = @PointId"))
            using (SqlCommand sqlCommUpdateStructPoint = m_TrsConnection.CreateCommand(
                @"UPDATE TPOINT_SETTINGS
                        SET NAME = @Name, SUFFIX = @Suffix, COMMENT = @Comment, ORDER_ID = @OrderId
                        WHERE POINT_SETTING_ID = @PointSettingId"))
            using (SqlCommand sqlCommUpdateStructChannels = m_TrsConnection.CreateCommand(
                @"UPDATE TCHANNEL_SETTINGS
                        SET NAME = @NAME, DIRECTION_TYPE_ID = @DIRECTIONID, SYNCRO_GROUP_ID = @SYNCROID, CHANNEL_NUMBER = @NUMBER
                        WHERE CHANNEL_SETTING_ID = @CHANNELID"))
            using (SqlCommand sqlCommUnitType = m_TrsConnection.CreateCommand(
                    @"SELECT PARAMETER_SETTING_ID, UNIT_TYPE_ID FROM TPARAMETER_SETTINGS(NOLOCK)
                    WHERE PARAMETER_SETTING_ID = (SELECT PARAMETER_SETTING_ID FROM TCHANNEL_PARAMETER_LINKS(NOLOCK) WHERE CHANNEL_SETTING_ID = @ID)")) 
            using (SqlCommand sqlCommUpdateParameter = m_TrsConnection.CreateCommand(
                  @"UPDATE TPARAMETER_SETTINGS SET 
                    NAME = @NAME, COMMENT = @COMMENT, VALUE_TYPE_ID = @VALUETYPEID, 
                    DATA_SIZE_ID = @DATASIZEID, DATA_TYPE_ID = @DATATYPEID, UNIT_TYPE_ID = @UNITTYPEID,
                    ORDER_ID = @ORDERID, IS_CALCULATED = @ISCALCULATED
                    WHERE PARAMETER_SETTING_ID = (SELECT PARAMETER_SETTING_ID FROM TCHANNEL_PARAMETER_LINKS WHERE CHANNEL_SETTING_ID = @CHANNELID)"))                 
            using (SqlCommand sqlCmdregionsInf = m_TrsConnection.CreateCommand
                (@"select * from tregion_settings where parameter_setting_id = @id"))
            {
                // The regions query command was created above. Its timeout is set here because it
                // is used only after the channel loop.
                sqlCmdregionsInf.CommandTimeout = 0;
                sqlCommUpdatePoint.CommandTimeout = 0;
                // Every updated point rewrites both its TPOINT row (number, comment) and its
                // TPOINT_SETTINGS row (name, suffix, comment, order).
                foreach (KeyValuePair<Guid, PointDO> pntPair in m_Updated.m_arrPoints)
                {
                    PointDO pointDO = pntPair.Value;

                    sqlCommUpdatePoint.Parameters.Clear();
                    sqlCommUpdatePoint.Parameters.AddWithValue("@PointId", pointDO.Properties.Identifier);
                    sqlCommUpdatePoint.Parameters.AddWithValue("@Number", pointDO.Properties.Number);
                    sqlCommUpdatePoint.Parameters.AddWithValue("@Comment", pointDO.Properties.Comments);
                    sqlCommUpdatePoint.ExecuteNonQuery();


                    sqlCommUpdateStructPoint.CommandTimeout = 0;
                    sqlCommUpdateStructPoint.Parameters.Clear();
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@PointSettingId", pointDO.ModelPoint.Properties.Identifier);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@Name", pointDO.ModelPoint.Properties.Name);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@Suffix", pointDO.ModelPoint.Properties.Suffix);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@Comment", pointDO.ModelPoint.Properties.Comments);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@OrderId", pointDO.ModelPoint.Properties.PointOrderNumber);
                    sqlCommUpdateStructPoint.ExecuteNonQuery();

                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }

                // For each updated channel, the channel row is written first. Then the stored unit
                // type is compared, and then the linked parameter row is written.
                sqlCommUpdateStructChannels.CommandTimeout = 0;
                sqlCommUnitType.CommandTimeout = 0;
                sqlCommUpdateParameter.CommandTimeout = 0;
                foreach (KeyValuePair<PointDO, ChannelDO> chPair in m_Updated.m_arrChannels)
                {
                    ChannelDO channelDO = chPair.Value;

                    sqlCommUpdateStructChannels.Parameters.Clear();
                    sqlCommUpdateStructChannels.Parameters.AddWithValue("@ChannelId", channelDO.Properties.Identifier);
                    sqlCommUpdateStructChannels.Parameters.AddWithValue("@Name", channelDO.Properties.Name);
                    sqlCommUpdateStructChannels.Parameters.AddWithValue("@DirectionId", (int)channelDO.Properties.Direction);
                    sqlCommUpdateStructChannels.Parameters.AddWithValue("@SyncroId", channelDO.Properties.SyncroId);
                    sqlCommUpdateStructChannels.Parameters.AddWithValue("@Number", channelDO.Properties.OrderNumer);
                    sqlCommUpdateStructChannels.ExecuteNonQuery();

                    // utPrev holds the unit type from the edited object. utCurrent, read from the
                    // database, is the one currently stored.
                    UnitTypes utPrev;
                    TachoChannelDO tChannel;
                    RegimeChannelDO rChannel;
                    Guid paramSettingId;
                    if (channelDO.SignalType == SignalTypes.Rezim || channelDO.SignalType == SignalTypes.Turatii)
                    {
                        if (channelDO.SignalType == SignalTypes.Turatii)
                        {
                            tChannel = (TachoChannelDO)channelDO;
                            utPrev = tChannel.TachoParameter.Properties.UnitType;
                        }
                        else
                        {
                            rChannel = (RegimeChannelDO)channelDO;
                            utPrev = rChannel.RegimeParameter.Properties.UnitType;
                        }

                        // The stored unit type must be read before the parameter UPDATE below
                        // overwrites it.
                        sqlCommUnitType.Parameters.Clear();
                        sqlCommUnitType.Parameters.AddWithValue("@Id", channelDO.Properties.Identifier);
                        SqlDataReader dataReader = null;
                        try
                        {
                            dataReader = sqlCommUnitType.ExecuteReader();
                            if (dataReader != null && dataReader.Read())
                            {
                                // If the query finds no linked parameter, no row is read and no
                                // measurement data is deleted.
                                UnitTypes utCurrent = (UnitTypes)dataReader["unit_type_id"];
                                paramSettingId = new Guid(dataReader["parameter_setting_id"].ToString());
                                // The reader is closed before DeleteMeasurementData runs, because
                                // the delete commands share this connection, and SqlClient allows
                                // only one open reader on it by default.
                                dataReader.Close();
                                if (utCurrent != utPrev)
                                {
                                    // A unit-type change removes this channel's measurements for
                                    // the parameter and for every parameter linked downstream from
                                    // it.
                                    DeleteMeasurementData(channelDO.Properties.Identifier, paramSettingId);
                                }
                            }
                        }
                        finally
                        {
                            // The earlier Close may already have run. Closing an already closed
                            // SqlDataReader again has no effect.
                            if (dataReader != null)
                            {
                                dataReader.Close();
                                dataReader.Dispose();
                            }
                        }
                    }

                    // Parameter values come from the regime or tacho parameter according to the
                    // channel's signal type. The row is found through TCHANNEL_PARAMETER_LINKS by
                    // the channel id.
                    sqlCommUpdateParameter.Parameters.Clear();
                    switch (channelDO.SignalType)
                    {
                        case SignalTypes.Rezim:
                            rChannel = (RegimeChannelDO)channelDO;
                            sqlCommUpdateParameter.Parameters.AddWithValue("@ChannelId", rChannel.Properties.Identifier);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@Name", rChannel.Properties.Name);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@Comment", rChannel.Properties.Comments);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@ValueTypeId", rChannel.RegimeParameter.Properties.ParameterValueType);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@DataSizeId", (int)rChannel.RegimeParameter.Properties.DataSize);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@DataTypeId", (int)rChannel.RegimeParameter.Properties.DataType);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@UnitTypeId", (int)rChannel.RegimeParameter.Properties.UnitType);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@OrderId", rChannel.RegimeParameter.Properties.OrderNumer);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@IsCalculated", rChannel.RegimeParameter.Properties.IsCalculated ? 1 : 0);
                            break;
                        case SignalTypes.Turatii:
                            tChannel = (TachoChannelDO)channelDO;
                            sqlCommUpdateParameter.Parameters.AddWithValue("@ChannelId", tChannel.Properties.Identifier);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@Name", tChannel.Properties.Name);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@Comment", tChannel.Properties.Comments);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@ValueTypeId", tChannel.TachoParameter.Properties.ParameterValueType);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@DataSizeId", (int)tChannel.TachoParameter.Properties.DataSize);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@DataTypeId", (int)tChannel.TachoParameter.Properties.DataType);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@UnitTypeId", (int)tChannel.TachoParameter.Properties.UnitType);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@OrderId", tChannel.TachoParameter.Properties.OrderNumer);
                            sqlCommUpdateParameter.Parameters.AddWithValue("@IsCalculated", tChannel.TachoParameter.Properties.IsCalculated ? 1 : 0);
                            break;
                    }
                    sqlCommUpdateParameter.ExecuteNonQuery();
                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }
                // The @id parameter is added once, with a placeholder value. Each region pass only
                // replaces the value.
                sqlCmdregionsInf.Parameters.Clear();
                sqlCmdregionsInf.Parameters.AddWithValue("@id", Guid.Empty);
                // This loop runs once, after all updated channels. AddUpdatedPropId lets each
                // region through only the first time, so a region is compared and updated once
                // per operation.
                foreach (KeyValuePair<ParameterProperties, ParamRegionDO> regPair in m_Updated.m_arrRegions)
                {
                    if (AddUpdatedPropId(regPair.Value.Properties.Identifier))
                    {
                        sqlCmdregionsInf.Parameters["@id"].Value = regPair.Value.Properties.Identifier;
                        SqlDataReader dr = null;
                        try
                        {
                            // Reads the stored alarm and warning levels of the region before
                            // UpdateRegion overwrites them.
                            dr = sqlCmdregionsInf.ExecuteReader();
                            if (dr != null && dr.Read())
                            {
                                float prevHighAlarmLevel = Convert.ToSingle(dr["high_alarm_level"]);
                                float prevHighWarningLevel = Convert.ToSingle(dr["high_warning_level"]);
                                float prevLowAlarmLevel = Convert.ToSingle(dr["low_alarm_level"]);
                                float prevLowWarningLevel = Convert.ToSingle(dr["low_warning_level"]);
                                dr.Close();

                                // The comparison is exact. For example, a stored high alarm level
                                // of 80 against an edited 85 marks the data for deletion, while
                                // equal levels keep it.
                                bool willDelData =
                                        regPair.Value.Properties.HighAlarmLevel != prevHighAlarmLevel ||
                                        regPair.Value.Properties.HighWarningLevel != prevHighWarningLevel ||
                                        regPair.Value.Properties.LowAlarmLevel != prevLowAlarmLevel ||
                                        regPair.Value.Properties.LowWarningLevel != prevLowWarningLevel;

                                if (willDelData)
                                {
                                    // With an empty channel id, measurements of every channel are
                                    // removed for the region's identifier, and for every parameter
                                    // linked downstream from it.
                                    DeleteMeasurementData(Guid.Empty, regPair.Value.Properties.Identifier);
                                }
                            }
                        }
                        finally
                        {
                            if (dr != null)
                            {
                                dr.Close();
                                dr.Dispose();
                            }
                        }
                        // Runs whether or not data was deleted, but only when AddUpdatedPropId
                        // returned true for this region.
                        SetOperationsBase.UpdateRegion(regPair.Value, m_TrsConnection);
                    }
                    // Each updated region counts as one progress step.
                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }
            }

        }

        /// <summary>
        /// Inserts a new parameter settings row under a fresh identifier, then links it to the
        /// channel in TCHANNEL_PARAMETER_LINKS. The new identifier is written into param, where
        /// AllParentChannelsLink and the region links read it later. Two commands are created on
        /// each call.
        /// </summary>
        private void AddParameter(Guid channelId, ParameterProperties param, SignalTypes signalType)
        {
            using (SqlCommand sqlCommNewStParam = m_TrsConnection.CreateCommand(
                @"INSERT INTO TPARAMETER_SETTINGS(PARAMETER_SETTING_ID,
                NAME, COMMENT, VALUE_TYPE_ID, SIGNAL_TYPE_ID, DATA_SIZE_ID, DATA_TYPE_ID, UNIT_TYPE_ID, ORDER_ID, IS_CALCULATED)
                VALUES(@ParamId, @Name, @Comment, @ValueTypeId, @SignalTypeId, @DataSizeId, @DataTypeId, @UnitTypeId, @OrderId, @IsCalculated)"))
            using (SqlCommand sqlCommNewParamChannelLink = m_TrsConnection.CreateCommand(
                @"INSERT INTO TCHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
                    VALUES(@ChannelId, @ParamId)"))
            {
                sqlCommNewStParam.CommandTimeout = 0;
                // Written back into the caller's properties object, so later steps see the new
                // identifier.
                param.Identifier = Guid.NewGuid();
                sqlCommNewStParam.Parameters.AddWithValue("@ParamId", param.Identifier);
                sqlCommNewStParam.Parameters.AddWithValue("@Name", param.Name);
                sqlCommNewStParam.Parameters.AddWithValue("@Comment", param.Comments);
                sqlCommNewStParam.Parameters.AddWithValue("@ValueTypeId", param.ParameterValueType);
                sqlCommNewStParam.Parameters.AddWithValue("@SignalTypeId", signalType);
                sqlCommNewStParam.Parameters.AddWithValue("@DataSizeId", param.DataSize);
                sqlCommNewStParam.Parameters.AddWithValue("@DataTypeId", param.DataType);
                sqlCommNewStParam.Parameters.AddWithValue("@UnitTypeId", param.UnitType);
                sqlCommNewStParam.Parameters.AddWithValue("@OrderId", param.OrderNumer);
                sqlCommNewStParam.Parameters.AddWithValue("@IsCalculated", param.IsCalculated);
                sqlCommNewStParam.ExecuteNonQuery();

                sqlCommNewParamChannelLink.CommandTimeout = 0;
                sqlCommNewParamChannelLink.Parameters.AddWithValue("@ChannelId", channelId);
                sqlCommNewParamChannelLink.Parameters.AddWithValue("@ParamId", param.Identifier);
                sqlCommNewParamChannelLink.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Returns true the first time a given identifier is seen in this run and false on every
        /// repeat. The lookup is a linear search of the list.
        /// </summary>
        protected bool AddUpdatedPropId(Guid propId)
        {
            if (m_arrUpdatedId.Contains(propId))
            {
                return false;
            }
            m_arrUpdatedId.Add(propId);
            return true;
        }

        /// <summary>
        /// An empty channelSettingID is sent as NULL, which makes the first delete match every
        /// channel for the parameter. The second delete then walks TPARAMS_IN_MM_LINKS from the
        /// parameter to its destination parameters, step by step. It removes the measurements of
        /// each parameter reached in that chain.
        /// </summary>
        private void DeleteMeasurementData(Guid channelSettingID, Guid parameterSettingID)
        {
            // Deletes the measurements of the given parameter directly. The match is limited to
            // the given channel when one is given.
            using (SqlCommand sqlCommDelMData = m_TrsConnection.CreateCommand(
                @"delete from tmeasurements where (channel_setting_id = @cid or @cid is null) and parameter_setting_id = @pid"))
            {
                sqlCommDelMData.CommandTimeout = 0;
                // Guid.Empty is the signal for "any channel": DBNull makes "@cid is null" true for
                // every row.
                if (channelSettingID != Guid.Empty)
                {
                    sqlCommDelMData.Parameters.AddWithValue("@cid", channelSettingID);
                }
                else
                {
                    sqlCommDelMData.Parameters.AddWithValue("@cid", DBNull.Value);
                }

                sqlCommDelMData.Parameters.AddWithValue("@pid", parameterSettingID);
                sqlCommDelMData.ExecuteNonQuery();
            }

            // Recursive query. The anchor takes the links whose source is @pid, and the recursive
            // part follows each destination's own outgoing links. When @pid has no outgoing link,
            // the query is empty and this statement deletes nothing.
            using (SqlCommand m_sqlComm = m_TrsConnection.CreateCommand(
                 @"WITH PARAMETERS (PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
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
                m_sqlComm.CommandTimeout = 0;
                m_sqlComm.Parameters.AddWithValue("@pid", parameterSettingID);
                m_sqlComm.ExecuteNonQuery();
            }

        }
    }
}
