/*
 * A machine-points database event for APF device data, bound to the TAPFPOINT_MACHINE_LINKS table.
 * Its constructor creates the machine event with an unknown regime. AddDeviceAPFDataToDB creates
 * point and channel settings when the point has no identifier yet, then adds a measurement record.
 * CommitEvent commits the base event, records the stored file name against the measurement, and
 * commits the transaction connection. Callers use it in that order: construct, add the data, then
 * commit.
 */
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
        internal sealed class DeviceAPFDBMEvent : MachinePointsDBMEvent
        {
            public DeviceAPFDBMEvent(SQLTransactConnection dbConnection, System.Guid machineId, System.DateTime eventTime,
                DBMetaProvider dbMetaProvider, MessageWriter mWriter, IFloatDataArrayFileManager waveDataManager,
                MachineEventTypes eventType) :
                base(dbConnection, eventTime, dbMetaProvider, mWriter, waveDataManager, "TAPFPOINT_MACHINE_LINKS")
            {
                // The event identifier is cleared before CreateMachineEvent runs for the given
                // machine and event type.
                m_eventID = System.Guid.Empty;
                CreateMachineEvent(machineId, eventType, MachineRegimeTypes.rtUnknown);
            }

            public bool AddDeviceAPFDataToDB(global::Zenledor.Astd3DataFiles.Astd3APFDeviceDataFile2 apfFile, InspDataAPFDO apfData,
                out System.Guid measurementID)
            {
                measurementID = System.Guid.Empty;

                // Metadata is created only for points that have no identifier yet; known points go
                // straight to the measurement record.
                if (apfData.Meta.Point.Properties.Identifier == System.Guid.Empty)
                {
                    // create point settings
                    CreatePointMeta(ref apfData.Meta.Point);
                    // The identifier created by CreatePointMeta is copied into the full ID, so the
                    // measurement record refers to the new point.
                    apfData.FullID.PointID = apfData.Meta.Point.Properties.Identifier;
                    // create channel settings
                    for (int i = 0; i < apfData.Meta.Point.Channels.Length; ++i)
                    {
                        ChannelProperties channelDesc = apfData.Meta.Point.Channels[i];
                        // Each channel is linked to the point's model identifier, which is passed
                        // as its point setting ID.
                        CreateChannelMeta(apfData.Meta.Point.ModelProperties.Identifier, ref channelDesc);
                    }
                }

                // The identifier returned for the new measurement record is handed back through
                // the out parameter, and the caller later uses it in CommitEvent.
                measurementID = AddMeasureRecord2DB(apfData);

                // The data-written flag is set and success is reported whenever no exception was
                // raised above.
                m_DataWrited = true;
                return true;
            }

            /// <summary>
            /// Gives the channel a new GUID, fills the reusable channel-settings insert command
            /// with the channel's fields and the owning point setting, sets ANGLE from the
            /// direction, and runs the insert.
            /// </summary>
            private void CreateChannelMeta(System.Guid pointSettingsID, ref ChannelProperties channelProperties)
            {
                channelProperties.Identifier = System.Guid.NewGuid();
                InitCreateChannelSettingsQuery();
                m_sqlCreateChannelSettings.Parameters["ChannelSettingId"].Value = channelProperties.Identifier;
                m_sqlCreateChannelSettings.Parameters["ChannelName"].Value = channelProperties.Name;
                m_sqlCreateChannelSettings.Parameters["DirectionTypeId"].Value = channelProperties.Direction;
                m_sqlCreateChannelSettings.Parameters["SyncroGroupId"].Value = channelProperties.SyncroId;
                m_sqlCreateChannelSettings.Parameters["ChannelNumber"].Value = channelProperties.OrderNumer;
                m_sqlCreateChannelSettings.Parameters["PointSettingId"].Value = pointSettingsID;

                // Direction sets the angle in degrees: horizontal and axial give 0, vertical gives
                // 90, dr45 gives 45 and dr135 gives 135. Any other direction leaves ANGLE
                // untouched here.
                switch (channelProperties.Direction)
                {
                    case DirectionTypes.drHorizontal:
                        m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 0;
                        break;
                    case DirectionTypes.drVertical:
                        m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 90;
                        break;
                    case DirectionTypes.drAxial:
                        m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 0;
                        break;
                    case DirectionTypes.dr45:
                        m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 45;
                        break;
                    case DirectionTypes.dr135:
                        m_sqlCreateChannelSettings.Parameters["ANGLE"].Value = 135;
                        break;
                    default:
                        break;
                }

                m_sqlCreateChannelSettings.ExecuteNonQuery();
            }

            /// <summary>
            /// If the base commit fails, this returns false and no file row is written. Otherwise
            /// it inserts the file row on the same transaction connection and then commits it.
            /// </summary>
            public bool CommitEvent(bool inspectionDataExists, string fileName, System.Guid measurementID)
            {
                if (CommitEvent(inspectionDataExists))
                {
                    using (var sqlCommand = m_DBTransactConnection.CreateCommand(
                        @"INSERT  INTO TMEASUREMENT_FILES_INFO (FILE_INFO_ID, MEASUREMENT_ID, FILENAME)
                        VALUES (NEWID(), @MEASUREMENT_ID, @FILENAME)"))
                    {
                        // FILE_INFO_ID comes from NEWID() on the server; only the measurement and
                        // the bare file name are passed in.
                        sqlCommand.Parameters.AddWithValue("@MEASUREMENT_ID", measurementID);
                        sqlCommand.Parameters.AddWithValue("@FILENAME", fileName);

                        sqlCommand.ExecuteNonQuery();

                        m_DBTransactConnection.Commit();
                        return true;
                    }
                }

                return false;
            }
        }
}
