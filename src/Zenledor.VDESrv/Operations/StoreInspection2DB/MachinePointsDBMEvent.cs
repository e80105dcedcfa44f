/*
 * Records a machine's inspection points in the database, using the transactional connection and
 * base-class state from DBMEvent. MachinePointsDBMEvent builds parameterised INSERT commands the
 * first time they are needed and reuses them. CreatePointMeta gives a point fresh GUIDs and writes
 * its settings row, its point row and a row in a link table whose name each subclass supplies.
 * BumpTestDBMEvent creates the machine event and then the point in its constructor, stores
 * measurements as they arrive, and on commit adds a file-name row before committing the
 * connection. CreatePointMeta reads m_CurrentMachine, so in the subclass it runs after
 * CreateMachineEvent.
 */
using System;

using System.Data;
using System.Data.SqlClient;


using Zenledor.DomainObjects;

using Zenledor.VDEDataArrayFilesManager;
using Zenledor.Astd3DataFiles;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// класс описывающий события, которые меняют конечные точки измерений
    /// </summary>
    internal abstract class MachinePointsDBMEvent : DBMEvent
    {
     
        /// <summary>
        /// Set once by the constructor and inserted into the SQL text with string.Format rather
        /// than passed as a parameter, so it must be a plain table name. It is fixed per subclass,
        /// for example TBUMPTESTPOINT_MACHINE_LINKS.
        /// </summary>
        private readonly string m_LinkTableName = string.Empty;

        /// <summary>
        /// The event time goes into the base field m_eventTime. The link table name is stored for
        /// the point and link queries that are built later.
        /// </summary>
        protected MachinePointsDBMEvent(SQLTransactConnection dbConnection, DateTime eventTime, DBMetaProvider dbMetaProvider, MessageWriter mWriter, IFloatDataArrayFileManager waveDataManager, string linkTableName)
            : base(dbConnection, dbMetaProvider, mWriter, waveDataManager)
        {
            m_eventTime = eventTime;
            m_LinkTableName = linkTableName;
        }

        #region operations with inspection point

        /// <summary>
        /// Set by CreatePointMeta and replaced on every call, so they always hold the most recently
        /// created point and its settings row.
        /// </summary>
        protected Guid m_CurrentPoint = Guid.Empty;
        protected Guid m_CurrentPointSettings = Guid.Empty;

        /// <summary>
        /// The channel, vibro and parameter identifiers start as Guid.Empty, and nothing in this
        /// class assigns them.
        /// </summary>
        protected Guid m_CurrentChannel = Guid.Empty;

        protected Guid m_CurrentVibro = Guid.Empty;

        protected Guid m_CurrentParameter = Guid.Empty;

        /// <summary>
        /// Each call generates new GUIDs, so two calls create two separate points, even for the
        /// same data. The settings row is inserted first because the point row refers to it. The
        /// point row is inserted before its link row, so its POINT_NUMBER is computed from the
        /// machine's existing points only.
        /// </summary>
        protected void CreatePointMeta(ref InspPointDO inspectionPointData)
        {
            //Generate new identificators 
            m_CurrentPoint = Guid.NewGuid();
            m_CurrentPointSettings = Guid.NewGuid();

            // The new identifiers are written back into the caller's point object, so later steps
            // can refer to the stored rows.
            inspectionPointData.Properties.Identifier = m_CurrentPoint;
            inspectionPointData.ModelProperties.Identifier = m_CurrentPointSettings;

            //init queries
            InitCreatePointSettingsQuery();
            InitCreatePointQuery();
            InitCreatePointToMachineLinkQuery();

            //and write to DB
            //Point Settings entry creating 
            m_sqlCreatePointSettings.Parameters["PointSettingId"].Value = inspectionPointData.ModelProperties.Identifier;
            m_sqlCreatePointSettings.Parameters["PointName"].Value = inspectionPointData.ModelProperties.Name;
            m_sqlCreatePointSettings.Parameters["PointSuffix"].Value = inspectionPointData.ModelProperties.Suffix;
            m_sqlCreatePointSettings.Parameters["PointComment"].Value = inspectionPointData.ModelProperties.Comments;
            m_sqlCreatePointSettings.Parameters["PointOrderId"].Value = inspectionPointData.ModelProperties.PointOrderNumber;
            m_sqlCreatePointSettings.ExecuteNonQuery();

            //Create Point.
            m_sqlCreatePoint.Parameters["PointId"].Value = inspectionPointData.Properties.Identifier;
            m_sqlCreatePoint.Parameters["ShortPointId"].Value = inspectionPointData.Properties.OrderNumer;
            m_sqlCreatePoint.Parameters["PointSettingsId"].Value = inspectionPointData.ModelProperties.Identifier;
            // m_CurrentMachine comes from the base class and must already identify the machine. It
            // drives both the point numbering and the link row.
            m_sqlCreatePoint.Parameters["MachineId"].Value = m_CurrentMachine;
            m_sqlCreatePoint.Parameters["Comment"].Value = inspectionPointData.Properties.Comments;
            m_sqlCreatePoint.ExecuteNonQuery();


            //create point - to - machine link 
            m_sqlCreatePointToMachineLink.Parameters["PointId"].Value = inspectionPointData.Properties.Identifier;
            m_sqlCreatePointToMachineLink.Parameters["MachineId"].Value = m_CurrentMachine;
            m_sqlCreatePointToMachineLink.ExecuteNonQuery();
        }

        /// <summary>
        /// The command is built once per instance and then reused; later calls return straight
        /// away. A CommandTimeout of 0 lets the command wait without a time limit.
        /// </summary>
        protected void InitCreatePointSettingsQuery()
        {
         
              if (m_sqlCreatePointSettings != null) return;

            m_sqlCreatePointSettings = m_DBTransactConnection.CreateCommand(
                @"INSERT INTO TPOINT_SETTINGS (POINT_SETTING_ID, NAME, SUFFIX, COMMENT, ORDER_ID)
                VALUES (@PointSettingId, @PointName, @PointSuffix, @PointComment, @PointOrderId)");

            m_sqlCreatePointSettings.Parameters.Add("PointSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePointSettings.Parameters.Add("PointName", SqlDbType.NVarChar, 128);
            m_sqlCreatePointSettings.Parameters.Add("PointSuffix", SqlDbType.NVarChar, 128);
            m_sqlCreatePointSettings.Parameters.Add("PointComment", SqlDbType.NVarChar, 1024);
            m_sqlCreatePointSettings.Parameters.Add("PointOrderId", SqlDbType.Int);
            m_sqlCreatePointSettings.Prepare();
            m_sqlCreatePointSettings.CommandTimeout = 0;        
            
        }

        protected void InitCreatePointQuery()
        {
           
          
            if (m_sqlCreatePoint != null) return;

            // The join goes through the subclass's link table, so numbering counts only points
            // linked through that table and not points in other link tables.
            string query = string.Format(@"INSERT INTO
                                                TPOINT( POINT_ID, 
                                                        SHORT_POINT_ID, 
                                                        POINT_SETTING_ID, 
                                                        POINT_NUMBER, 
                                                        COMMENT )
                                             SELECT @PointId,@ShortPointId,@PointSettingsId,
                                                     ISNULL(MAX(TPOINT.POINT_NUMBER),0)+1,@Comment FROM TPOINT,{0} WHERE  
                                                     TPOINT.POINT_ID = {0}.POINT_ID AND 
                                                     {0}.MACHINE_ID = @MachineId", m_LinkTableName);

            m_sqlCreatePoint = m_DBTransactConnection.CreateCommand(query);

            m_sqlCreatePoint.Parameters.Add("PointId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePoint.Parameters.Add("ShortPointId", SqlDbType.Int);
            m_sqlCreatePoint.Parameters.Add("PointSettingsId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePoint.Parameters.Add("MachineId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePoint.Parameters.Add("Comment", SqlDbType.NVarChar, 1024);
            m_sqlCreatePoint.Prepare();
            m_sqlCreatePoint.CommandTimeout = 0;
        }
        
        /// <summary>
        /// Prepares the insert for one parameter-settings row. IsCalculated is sent as a SmallInt,
        /// and the other type, unit, size and signal columns are sent as integer ids. Like the
        /// other Init methods, it builds the command only once.
        /// </summary>
        protected void InitCreateParameterSettingsQuery()
        {              
                   
            if (m_sqlCreateParameterSettings != null) return;

            m_sqlCreateParameterSettings = m_DBTransactConnection.CreateCommand(
                @"INSERT INTO TPARAMETER_SETTINGS (PARAMETER_SETTING_ID, VALUE_TYPE_ID, UNIT_TYPE_ID,
                                                   NAME, COMMENT, ORDER_ID, DATA_TYPE_ID,
                                                   DATA_SIZE_ID, SIGNAL_TYPE_ID, IS_CALCULATED)
                VALUES (@ParameterSettingId,@ValueTypeId,@UnitTypeId,
                        @ParameterName, @ParameterComment, @OrderId, @DataTypeId,
                        @DataSizeId, @SignalTypeId,@IsCalculated )");

            m_sqlCreateParameterSettings.Parameters.Add("ParameterSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateParameterSettings.Parameters.Add("ValueTypeId", SqlDbType.Int);
            m_sqlCreateParameterSettings.Parameters.Add("UnitTypeId", SqlDbType.Int);
            m_sqlCreateParameterSettings.Parameters.Add("ParameterName", SqlDbType.NVarChar, 128);
            m_sqlCreateParameterSettings.Parameters.Add("ParameterComment", SqlDbType.NVarChar, 1024);
            m_sqlCreateParameterSettings.Parameters.Add("OrderId", SqlDbType.Int);
            m_sqlCreateParameterSettings.Parameters.Add("DataTypeId", SqlDbType.Int);
            m_sqlCreateParameterSettings.Parameters.Add("DataSizeId", SqlDbType.Int);
            m_sqlCreateParameterSettings.Parameters.Add("SignalTypeId", SqlDbType.Int);
            m_sqlCreateParameterSettings.Parameters.Add("IsCalculated", SqlDbType.SmallInt);
            m_sqlCreateParameterSettings.Prepare();
            m_sqlCreateParameterSettings.CommandTimeout = 0;
        }

        /// <summary>
        /// Links a channel setting to a parameter setting in TPARENT_CHANNEL_PARAMETER_LINKS. It
        /// has the same two-column shape as the TCHANNEL_PARAMETER_LINKS command but writes to a
        /// different table.
        /// </summary>
        protected void InitCreateParentChannelToParameterLinkQuery()
        {
            if (m_sqlCreateParentChannelToParameterLink != null) return;

            m_sqlCreateParentChannelToParameterLink = m_DBTransactConnection.CreateCommand(
                @"INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS ( CHANNEL_SETTING_ID, PARAMETER_SETTING_ID )
                VALUES (@ChannelSettingId, @ParameterSettingId )");

            m_sqlCreateParentChannelToParameterLink.Parameters.Add("ChannelSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateParentChannelToParameterLink.Parameters.Add("ParameterSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateParentChannelToParameterLink.Prepare();
            m_sqlCreateParentChannelToParameterLink.CommandTimeout = 0;
        }

        /// <summary>
        /// The target table is the subclass's link table, so each subclass records machine-to-point
        /// links in its own table.
        /// </summary>
        protected void InitCreatePointToMachineLinkQuery()
        {
            if (m_sqlCreatePointToMachineLink != null) return;

            string query = string.Format(@"INSERT INTO {0} (MACHINE_ID, POINT_ID)
                VALUES (@MachineId, @PointId)", m_LinkTableName);

            m_sqlCreatePointToMachineLink = m_DBTransactConnection.CreateCommand(query);
            m_sqlCreatePointToMachineLink.Parameters.Add("PointId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePointToMachineLink.Parameters.Add("MachineId", SqlDbType.UniqueIdentifier);
            m_sqlCreatePointToMachineLink.Prepare();
            m_sqlCreatePointToMachineLink.CommandTimeout = 0;
        }


        /// <summary>
        /// Prepares the insert into TCHANNEL_PARAMETER_LINKS, which pairs a channel setting with a
        /// parameter setting by their GUIDs.
        /// </summary>
        protected void InitCreateChannelToParameterLinkQuery()
        {
            
            if (m_sqlCreateChannelToParameterLink != null) return;

            m_sqlCreateChannelToParameterLink =
                m_DBTransactConnection.CreateCommand(
                @"INSERT INTO TCHANNEL_PARAMETER_LINKS ( CHANNEL_SETTING_ID, PARAMETER_SETTING_ID )
                VALUES ( @ChannelSettingId, @ParameterSettingId )");
            m_sqlCreateChannelToParameterLink.Parameters.Add("ChannelSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateChannelToParameterLink.Parameters.Add("ParameterSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateChannelToParameterLink.Prepare();
            m_sqlCreateChannelToParameterLink.CommandTimeout = 0;
            
        }

        /// <summary>
        /// A channel-settings row refers to its point's settings row through POINT_SETTING_ID and
        /// carries the channel number, direction, sync group and ANGLE as integers.
        /// </summary>
        protected void InitCreateChannelSettingsQuery()
        {
            if (m_sqlCreateChannelSettings != null) return;

            m_sqlCreateChannelSettings = m_DBTransactConnection.CreateCommand(
                @"INSERT INTO TCHANNEL_SETTINGS
                    (CHANNEL_SETTING_ID, NAME, DIRECTION_TYPE_ID, SYNCRO_GROUP_ID,
                     CHANNEL_NUMBER, POINT_SETTING_ID, ANGLE)
                VALUES
                    (@ChannelSettingId, @ChannelName, @DirectionTypeId, @SyncroGroupId,
                     @ChannelNumber, @PointSettingId, @ANGLE)");
          
            m_sqlCreateChannelSettings.Parameters.Add("ChannelSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateChannelSettings.Parameters.Add("ChannelName", SqlDbType.NVarChar, 128);
            m_sqlCreateChannelSettings.Parameters.Add("DirectionTypeId", SqlDbType.Int);
            m_sqlCreateChannelSettings.Parameters.Add("SyncroGroupId", SqlDbType.Int);
            m_sqlCreateChannelSettings.Parameters.Add("ChannelNumber", SqlDbType.Int);
            m_sqlCreateChannelSettings.Parameters.Add("PointSettingId", SqlDbType.UniqueIdentifier);
            m_sqlCreateChannelSettings.Parameters.Add("ANGLE", SqlDbType.Int);
            m_sqlCreateChannelSettings.Prepare();
            m_sqlCreateChannelSettings.CommandTimeout = 0;
        }
        
        #endregion
    }

    /// <summary>
    /// Handles a bump-test event: its points are linked through TBUMPTESTPOINT_MACHINE_LINKS, and
    /// each measurement can have a file name recorded against it.
    /// </summary>
    internal sealed class BumpTestDBMEvent : MachinePointsDBMEvent
    {

        public BumpTestDBMEvent(SQLTransactConnection dbConnection, Guid machineId, DateTime eventTime, InspPointDO inspPoint, DBMetaProvider dbMetaProvider, MessageWriter mWriter, IFloatDataArrayFileManager waveDataManager)
            : base(dbConnection, eventTime, dbMetaProvider, mWriter, waveDataManager, "TBUMPTESTPOINT_MACHINE_LINKS")
        {
            // The machine event must be created before the point, because CreatePointMeta reads
            // m_CurrentMachine for the point's number and its link row.
            CreateMachineEvent(machineId, MachineEventTypes.AccelerometerIn , MachineRegimeTypes.AccelerometerDefault);
            CreatePointMeta(ref inspPoint);
        }

        /// <summary>
        /// Адаптирует данные для записи в БД и записывает.
        /// </summary>
        public bool AddBumpTestDataToDB(Astd3BumpDeviceDataFile bumpTestFile, InspMeasurement msr, out Guid measurementID)
        {
            //Adaptation
            measurementID = AddMeasureRecord2DB(msr);

            // Marks that this event has written data. The method then reports success, since a
            // failure would surface as an exception rather than a false result.
            m_DataWrited = true;

            return true;
        }

        /// <summary>
        /// Runs the base CommitEvent first. Only when that returns true does it insert the
        /// file-info row and commit the connection, so a file name is recorded only for an event
        /// whose commit succeeded.
        /// </summary>
        public bool CommitEvent(bool inspectionDataExists, string fileName, Guid measurementID)
        {
            if (CommitEvent(inspectionDataExists))
            {
                SqlCommand m_sqlInsertMeasurementFile = null;
                try
                {
                    // FILE_INFO_ID is generated on the server by NEWID(), so each call adds a new
                    // row even for the same measurement and file name.
                    m_sqlInsertMeasurementFile = m_DBTransactConnection.CreateCommand(@"INSERT  INTO TMEASUREMENT_FILES_INFO (FILE_INFO_ID, MEASUREMENT_ID, FILENAME)
                        VALUES (NEWID(), @MEASUREMENT_ID, @FILENAME)");
                    m_sqlInsertMeasurementFile.Parameters.AddWithValue("@MEASUREMENT_ID", measurementID);
                    m_sqlInsertMeasurementFile.Parameters.AddWithValue("@FILENAME", fileName);
                    m_sqlInsertMeasurementFile.ExecuteNonQuery();
                    // Committing after the insert makes the file-info row part of what the
                    // transactional connection persists.
                    m_DBTransactConnection.Commit();
                    return true;
                }
                finally
                {
                    // The command is disposed whether the insert succeeds or throws. Any exception
                    // still propagates to the caller.
                    if (m_sqlInsertMeasurementFile != null)
                    {
                        m_sqlInsertMeasurementFile.Dispose();
                    }
                }
            }
            // Reached when the base CommitEvent returns false; no file-info row is written.
            return false;
        }
    }

}
