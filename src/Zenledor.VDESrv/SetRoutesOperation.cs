/*
 * Writes the routes of one shop and then validates what was stored. Routes marked for deletion are
 * removed. Changed routes have their header row updated and their channel links replaced. New
 * routes get an identifier and are inserted together with their links and transducers. After each
 * write, CheckWritenRoute reads the route's channel links back and checks their point numbering
 * and synchronisation pairs. Every route is processed and each invalid one is logged. If any route
 * failed the check, an exception is thrown from inside the try, so the catch rolls back the whole
 * transaction, reports the error and rethrows it.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Saves the routes of one shop in a single transaction, then reads each added or updated
    /// route back and checks its point order and channel synchronisation.
    /// </summary>
    internal class SetRoutesOperation : BaseOperation
    {
        #region CheckResultIndexes Enum
        /// <summary>
        /// These values are the column positions of the check query's SELECT list, 0 through 6 in
        /// the order the columns are listed. CheckWritenRoute casts them to ints to read each
        /// column.
        /// </summary>
        enum CheckResultIndexes
        {
            OrderID,
            MachineID,
            PointID,
            ChannelID,
            SynchroPointID,
            SynchroChannelID,
            SynchroGroupID
        }
        #endregion
        #region fields

        private readonly Guid m_ShopId;
        /// <summary>
        /// The routes supplied by the caller. A null array makes DoExecute return without opening a
        /// transaction.
        /// </summary>
        private readonly RouteDO[] m_arrRoutes;

        #endregion

        #region Methods
        public SetRoutesOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid shopId,
            RouteDO[] arrRoutes)
            : base(parentOperation,
                   contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetRoutesOperation");
            m_ShopId = shopId;
            m_arrRoutes = arrRoutes;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            if (m_arrRoutes == null)
                return;

            using (var transaction = m_SQLConnection.BeginTransaction())
            {
                try
                {
                    // Set when any written route fails the check. The throw is deferred so the
                    // remaining routes are still written and checked, and every invalid route gets
                    // its own log entry.
                    bool checkErrorOccured = false;

                    for (int i = 0; i < m_arrRoutes.Length; i++)
                    {
                        RouteDO route = m_arrRoutes[i];

                        if (route == null)
                            continue;
                       
                        // The check query is built and prepared for every route, even for the ones
                        // that are deleted or unchanged and never checked.
                        using (
                            var getRoutePointsSqlCmd = new SqlCommand(string.Format(@"SELECT RCL.ORDER_ID, RCL.MACHINE_ID,
                            RCL.POINT_ID, RCL.CHANNEL_SETTING_ID,
                            RCL.SYNC_POINT_ID, RCL.SYNC_CHANNEL_ID,
                            CS.SYNCRO_GROUP_ID
                            FROM TROUTE_CHANNEL_LINKS RCL
                            INNER JOIN TCHANNEL_SETTINGS CS ON
                                RCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
                                RCL.ROUTE_ID = {0}
                            ORDER BY RCL.ROUTE_ID, RCL.ORDER_ID", "@RouteID"),
                                m_SQLConnection, 
                                transaction)
                            )
                        {
                            // A CommandTimeout of 0 lets the read-back wait without any time
                            // limit.
                            getRoutePointsSqlCmd.CommandTimeout = 0;
                            var routeIdParam = getRoutePointsSqlCmd.Parameters.Add("@RouteID", System.Data.SqlDbType.UniqueIdentifier);
                            // The command is prepared with only the parameter type set. Its value
                            // is assigned once the route's final identifier is known.
                            getRoutePointsSqlCmd.Prepare();

                            // A route marked for deletion that was never stored has an empty
                            // identifier and is skipped: there is no row to delete.
                            if (route.IsToDelete)
                            {
                                if (route.Properties.Identifier != Guid.Empty)
                                    DeleteRoute(route, transaction);
                                continue;
                            }

                            // Either a change to the route's channel data or a change to its own
                            // properties causes a stored route to be rewritten.
                            if (route.IsChanged || route.Properties.IsChanged)
                            {
                                if (route.Properties.Identifier != Guid.Empty)
                                {
                                    // Updated routes are read back and checked like added ones.
                                    UpdateRoute(route, transaction);
                                }
                            }
                            // A stored route that was not changed is not written, so there is
                            // nothing to read back.
                            else if (route.Properties.Identifier != Guid.Empty)
                                continue;

                            // An empty identifier here means the route has never been stored,
                            // whatever its change flags say.
                            if (route.Properties.Identifier == Guid.Empty)
                            {
                                AddRoute(route, transaction);
                            }

                            // For a new route this is the identifier that AddRoute has just
                            // generated, so the read-back finds the rows that were just inserted.
                            routeIdParam.Value = route.Properties.Identifier;

                            var result = CheckWritenRoute(getRoutePointsSqlCmd, transaction);

                            // A non-null result is the first stored row that broke a rule. It is
                            // passed on only as part of the route's error message.
                            if (result != null)
                            {
                                checkErrorOccured = true;

                                using (SqlCommand command = m_SQLConnection.CreateCommand())
                                {
                                    command.Transaction = transaction;

                                    string errMsg = GetRoutesOperation.GetRouteErrorMessage(
                                        ResourceLoaderStr.GetString("SetRoutesOperation_InvalidRouteErrorMessageFmt"),
                                        route,
                                        command);

                                    base.WriteLogMessage(
                                        errMsg,
                                        string.Empty,
                                        ResourceLoaderStr.GetString("SetRoutesOperation_InvalidRouteRecomendation"),
                                        this.m_OperationName,
                                        MessageType.Error);
                                    
                                    continue;
                                }
                            }
                        }
                    }

                    // Throwing inside the try sends control to the catch, which rolls back every
                    // route written in this call, not only the invalid ones.
                    if (checkErrorOccured)
                    {
                        throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                        m_ContextObject.DBName,
                        m_OperationName,
                        MessageType.Error,
                        -1,
                        m_OperationName,
                        ResourceLoaderStr.GetString("SetRoutesOperation_InvalidRoutesErrorMessage"),
                        ReportType.Both);
                    }

                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    // The rollback comes before the report. Both an error from a write and the
                    // deferred check failure end here, and the exception is rethrown.
                    transaction.Rollback();
                    VDException.Report(exc, 
                        m_CurrentHandler.CurrentClientHandler.ClientName,
                        m_ContextObject.DBName);

                    throw;
                }                
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }

        /// <summary>
        /// Reads the stored channel links of one route, ordered by ORDER_ID, and returns null if
        /// they all pass. Otherwise it returns a point describing the first failing row. Two rules
        /// are checked. First, ORDER_ID must follow the expected point numbering. Second,
        /// synchronisation references must be complete and paired. An empty result set passes.
        /// </summary>
        private RoutePointDO CheckWritenRoute(SqlCommand getRoutePointsSqlCmd, SqlTransaction transaction)
		{
			// One point object and one channel object are overwritten on every row, so the
			// returned object holds the values of the failing row only.
			var resultRoutePoint = new RoutePointDO();
            var resultChannel = new RouteChannelDO();
            resultRoutePoint.Channels.Add(resultChannel);

			using (var reader = getRoutePointsSqlCmd.ExecuteReader())
			{
				// machineOrderNum is the expected point number. machineId and pointId remember the
				// previous row. syncPointId and syncChanelId hold an open synchronisation
				// reference that is still waiting for its partner row.
				int machineOrderNum = 0;
				Guid machineId = Guid.Empty, pointId = Guid.Empty;
				Guid syncPointId = Guid.Empty, syncChanelId = Guid.Empty;
				int currentSyncGroup = -1;
				while (reader.Read())
				{
					resultRoutePoint.MachineId = reader.GetGuid((int) CheckResultIndexes.MachineID);
					resultRoutePoint.RoutePointNumber = reader.GetInt32((int) CheckResultIndexes.OrderID);
					resultRoutePoint.PointId = reader.GetGuid((int) CheckResultIndexes.PointID);
					resultChannel.ChannelId = reader.GetGuid((int) CheckResultIndexes.ChannelID);
					resultChannel.SyncPointId = reader.GetGuid((int) CheckResultIndexes.SynchroPointID);
					resultChannel.SyncChannelId = reader.GetGuid((int) CheckResultIndexes.SynchroChannelID);
					int syncGroup = reader.GetInt32((int) CheckResultIndexes.SynchroGroupID);

					// The expected number advances on each new machine or point, or when this row
					// or the previous one has no sync group (-1). Because currentSyncGroup starts
					// at -1, the first row always expects 1. Example: rows (M1,P1,group 2),
					// (M1,P1,group 2), (M1,P2,group -1) expect the numbers 1, 1 and 2.
					// Synchronised channels of the same point therefore share one number.
					if ((machineId != resultRoutePoint.MachineId)
						|| (pointId != resultRoutePoint.PointId)
						|| (syncGroup == -1)
						|| (currentSyncGroup == -1))
						machineOrderNum += 1;

					// The check fails when the stored number differs from the expected one, for
					// example when the second row above was stored with number 2.
					if (resultRoutePoint.RoutePointNumber != machineOrderNum)
						return resultRoutePoint;

					machineId = resultRoutePoint.MachineId;
					pointId = resultRoutePoint.PointId;
					currentSyncGroup = syncGroup;

					// The sync point and the sync channel must be both set or both empty. A row
					// with only one of them set fails.
					if ((resultChannel.SyncPointId == Guid.Empty) != (resultChannel.SyncChannelId == Guid.Empty))
						return resultRoutePoint;

					// Sync references are matched in pairs. The first row that has a reference
					// stores its target. The next row that has a reference must itself be that
					// target point and channel, which closes the pair. Example: row A on (P1,C1)
					// refers to (P2,C2), and a later row B on (P2,C2) refers back to A. If B sat
					// on P3 instead, B would be returned.
					if (resultChannel.SyncPointId != Guid.Empty)
					{
						if (syncPointId != Guid.Empty)
						{
							if ((resultRoutePoint.PointId != syncPointId) ||
								(resultChannel.ChannelId != syncChanelId))
							{
								return resultRoutePoint;
							}
							syncPointId = Guid.Empty;
						}
						else
						{
							syncPointId = resultChannel.SyncPointId;
							syncChanelId = resultChannel.SyncChannelId;
						}
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Removes only the TROUTES row of the route. This method issues no statement against its
        /// channel links.
        /// </summary>
        private void DeleteRoute(RouteDO route, SqlTransaction transaction)
        {
            SqlCommand deleteRouteCommand = null;
            try
            {
                deleteRouteCommand = new SqlCommand(
                    "DELETE FROM dbo.TROUTES WHERE ROUTE_ID = @Id", m_SQLConnection, transaction);

                deleteRouteCommand.Parameters.AddWithValue("@Id", route.Properties.Identifier);
                deleteRouteCommand.ExecuteNonQuery(); 
            }
            finally
            {
                if (deleteRouteCommand != null)
                    deleteRouteCommand.Dispose();
            }
        }

        /// <summary>
        /// Replaces the route's stored links completely. All of its existing TROUTE_CHANNEL_LINKS
        /// rows are deleted, the header row is updated, and the links are then inserted again from
        /// route.Points. This is why CheckWritenRoute sees only the new data.
        /// </summary>
        private void UpdateRoute(RouteDO route, SqlTransaction transaction)
        {
            SqlCommand deleteRouteChannelsCommand = null;
            SqlCommand updateRouteCommand = null;
            try
            {
                deleteRouteChannelsCommand = new SqlCommand(
                    "DELETE FROM dbo.TROUTE_CHANNEL_LINKS WHERE ROUTE_ID = @Id", m_SQLConnection, transaction);

                deleteRouteChannelsCommand.Parameters.AddWithValue("@Id", route.Properties.Identifier);
                deleteRouteChannelsCommand.ExecuteNonQuery();

                // SHOP_ID is not part of this update, so m_ShopId only affects routes that are
                // inserted.
                updateRouteCommand = new SqlCommand(
                    @"UPDATE dbo.TROUTES SET
                    NAME = @Name, IS_ROTATIONS_INPUT = @IsRotationsInput, IS_REGIME_INPUT = @IsRegimeInput,
                    DEVICE_TYPE_ID = @DeviceTypeId, ORDER_ID = @OrderId, IS_SEND_MAIL = @IsSendMail
                    WHERE ROUTE_ID = @Id", m_SQLConnection, transaction);

                updateRouteCommand.Parameters.AddWithValue("@Id", route.Properties.Identifier);
                updateRouteCommand.Parameters.AddWithValue("@Name", route.Properties.Name);
                updateRouteCommand.Parameters.AddWithValue("@IsRotationsInput", route.Properties.IsRotationsInput);
                updateRouteCommand.Parameters.AddWithValue("@IsRegimeInput", route.Properties.IsRegimeInput);
                updateRouteCommand.Parameters.AddWithValue("@DeviceTypeId", route.Properties.DeviceTypeID);
                updateRouteCommand.Parameters.AddWithValue("@OrderId", route.Properties.OrderNumer);
                updateRouteCommand.Parameters.AddWithValue("@IsSendMail", route.Properties.IsAutoSendRouteFile);

                updateRouteCommand.ExecuteNonQuery(); 
            }
            finally
            {
                if (deleteRouteChannelsCommand != null)
                    deleteRouteChannelsCommand.Dispose();

                if (updateRouteCommand != null)
                    updateRouteCommand.Dispose();
            }

            // AddRouteChannels runs after the finally block, so both commands above are already
            // disposed before the links are inserted.
            AddRouteChannels(route, transaction);
        }

        /// <summary>
        /// Inserts the route header under m_ShopId and then inserts its channel links.
        /// </summary>
        private void AddRoute(RouteDO route, SqlTransaction transaction)
        {
            SqlCommand insertRouteCommand = null;

            try
            {
                insertRouteCommand = new SqlCommand(
                    @"INSERT INTO TROUTES(ROUTE_ID, NAME, IS_ROTATIONS_INPUT, IS_REGIME_INPUT, DEVICE_TYPE_ID, ORDER_ID, SHOP_ID, IS_SEND_MAIL)
                VALUES(@Id, @Name, @IsRotationsInput, @IsRegimeInput, @DeviceTypeId, @OrderId, @ShopId, @IsSendMail)", m_SQLConnection, transaction);

                // The new identifier is written onto the caller's route object before the insert.
                // DoExecute and AddRouteChannels both rely on that value.
                route.Properties.Identifier = Guid.NewGuid();

                insertRouteCommand.Parameters.AddWithValue("@Id", route.Properties.Identifier);
                insertRouteCommand.Parameters.AddWithValue("@Name", route.Properties.Name);
                insertRouteCommand.Parameters.AddWithValue("@IsRotationsInput", route.Properties.IsRotationsInput);
                insertRouteCommand.Parameters.AddWithValue("@IsRegimeInput", route.Properties.IsRegimeInput);
                insertRouteCommand.Parameters.AddWithValue("@DeviceTypeId", route.Properties.DeviceTypeID);
                insertRouteCommand.Parameters.AddWithValue("@OrderId", route.Properties.OrderNumer);
                insertRouteCommand.Parameters.AddWithValue("@ShopId", m_ShopId);
                insertRouteCommand.Parameters.AddWithValue("@IsSendMail", route.Properties.IsAutoSendRouteFile);

                insertRouteCommand.ExecuteNonQuery();
            }
            finally
            {
                if (insertRouteCommand != null)
                    insertRouteCommand.Dispose();
            }

            AddRouteChannels(route, transaction);
        }

        /// <summary>
        /// Inserts one TROUTE_CHANNEL_LINKS row for every channel of every point. Before a
        /// channel's link row is inserted, its transducer, if it has one, is inserted or updated.
        /// The two commands are created once and reused, with their parameters replaced for each
        /// channel.
        /// </summary>
        private void AddRouteChannels(RouteDO route, SqlTransaction transaction)
        {
            SqlCommand insertRouteChannelCommand = null;
            SqlCommand addTransducerCommand = null;

            try
            {
                // The link's own identifier is generated by the server through NEWID(), so it is
                // never read back into the domain objects.
                insertRouteChannelCommand = new SqlCommand(@"
                INSERT INTO dbo.TROUTE_CHANNEL_LINKS(
                    ROUTE_CHANNEL_LINK_ID, POINT_ID, CHANNEL_SETTING_ID, MACHINE_ID,
                    ROUTE_ID, ROTATION_ID, TRANSDUCER_ID, SYNC_CHANNEL_ID, SYNC_POINT_ID, ORDER_ID)
                VALUES(
                    NEWID(), @PointId, @ChannelId, @MachineId,
                    @RouteId, @RotationId, @TransducerId, @SyncChannelId, @SyncPointID, @OrderId)", m_SQLConnection, transaction);

                insertRouteChannelCommand.CommandTimeout = 0;
                

                // Inserts the transducer if its identifier is not yet in TTRANSDUCERS. Otherwise
                // it overwrites the model, sensitivity, offset and serial number of the existing
                // row.
                addTransducerCommand = new SqlCommand(@"
                IF NOT EXISTS(SELECT TRANSDUCER_ID FROM TTRANSDUCERS WHERE TRANSDUCER_ID = @TransducerId)
                INSERT INTO TTRANSDUCERS(TRANSDUCER_ID, TRANSDUCER_MODEL_ID, SENSITIVITY, OFFSET, SERIAL_NUMBER)
                                    VALUES(@TransducerId, @TrsModelId, @Sensitivity, @Offset, @SerialNumber)
                
                else
                
                UPDATE TTRANSDUCERS SET TRANSDUCER_MODEL_ID = @TrsModelId, 
                                        SENSITIVITY = @Sensitivity, OFFSET = @Offset, SERIAL_NUMBER = @SerialNumber
                                        WHERE TRANSDUCER_ID = @TransducerId", m_SQLConnection, transaction);

                addTransducerCommand.CommandTimeout = 0;



                for (int i = 0; i < route.Points.Count; i++)
                {
                    RoutePointDO point = route.Points[i];
                    var channels = route.Points[i].Channels;


                    for (int j = 0; j < channels.Count; j++)
                    {
                        RouteChannelDO channel = channels[j];

                        // This stays Guid.Empty when the channel has no transducer, and that empty
                        // value is what gets stored in the link row. When a transducer has an
                        // empty identifier, a new one is generated and written back onto the
                        // transducer object.
                        Guid TransducerId = Guid.Empty;
                        if (channel.ChannelTransducer != null)
                        {
                            if (channel.ChannelTransducer.Identifier == Guid.Empty)
                                channel.ChannelTransducer.Identifier = Guid.NewGuid();
                            TransducerId = channel.ChannelTransducer.Identifier;

                        }

                        if (channel.ChannelTransducer != null)
                        {

                            addTransducerCommand.Parameters.Clear();
                            addTransducerCommand.Parameters.AddWithValue("@TransducerId", TransducerId);
                            addTransducerCommand.Parameters.AddWithValue("@TrsModelId", channel.ChannelTransducer.Model.Identifier);
                            addTransducerCommand.Parameters.AddWithValue("@Sensitivity", channel.ChannelTransducer.Sensitivity);
                            addTransducerCommand.Parameters.AddWithValue("@Offset", channel.ChannelTransducer.Offset);
                            addTransducerCommand.Parameters.AddWithValue("@SerialNumber", channel.ChannelTransducer.SerialNumber);

                            addTransducerCommand.ExecuteNonQuery();
                        }



                        insertRouteChannelCommand.Parameters.Clear();
                        insertRouteChannelCommand.Parameters.AddWithValue("@TransducerId", TransducerId);
                        // Every channel of one point is stored with the same ORDER_ID (the point's
                        // number). CheckWritenRoute expects this when it gives rows of the same
                        // point one shared number.
                        insertRouteChannelCommand.Parameters.AddWithValue("@OrderId", point.RoutePointNumber);
                        insertRouteChannelCommand.Parameters.AddWithValue("@PointId", point.PointId);
                        insertRouteChannelCommand.Parameters.AddWithValue("@ChannelId", channel.ChannelId);
                        insertRouteChannelCommand.Parameters.AddWithValue("@MachineId", point.MachineId);
                        insertRouteChannelCommand.Parameters.AddWithValue("@RouteId", route.Properties.Identifier);
                        insertRouteChannelCommand.Parameters.AddWithValue("@RotationId", point.RotationId);
                        insertRouteChannelCommand.Parameters.AddWithValue("@SyncChannelId", channel.SyncChannelId);
                        insertRouteChannelCommand.Parameters.AddWithValue("@SyncPointId", channel.SyncPointId);

                        insertRouteChannelCommand.ExecuteNonQuery();
                    }
                }
                 
            }
            finally
            {
                if (insertRouteChannelCommand != null)
                    insertRouteChannelCommand.Dispose();

                if (addTransducerCommand != null)
                    addTransducerCommand.Dispose();
            }
        }
        #endregion
    }
}
