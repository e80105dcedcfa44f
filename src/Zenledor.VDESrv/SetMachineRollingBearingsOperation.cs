/*
 * Replaces the rolling bearings linked to one measuring point of one machine, as a single SQL
 * transaction. The point is found from the machine ID, the point setting ID and the element ID.
 * The existing bearing links of that point are deleted first. Then one batch runs per bearing in
 * the list. Each batch finds or creates the rotation setting, the manufacturer, the bearing type,
 * the bearing and its bearing setting, and then inserts or updates the link row. Nothing is
 * committed until all batches succeed. Any exception is reported with the client and database
 * names and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEConnectivity;
using System.Data.SqlClient;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// A structural write operation run through BaseOperation, which supplies the SQL connection,
    /// the context object and the current client handler used here.
    /// </summary>
    internal sealed class SetMachineRollingBearingsOperation : BaseOperation
    {
        #region private members
        
        private readonly Guid m_MachineID;
        private readonly Guid m_MachineElementID;
        private readonly Guid m_PointSettingID;
        /// <summary>
        /// The full new set of bearings for the point; when it is null or empty, the operation only
        /// removes the point's existing links.
        /// </summary>
        private readonly List<RollingBearingDO> m_RollingBearings;
        /// <summary>
        /// Wraps the base class's SQL connection so the delete and all inserts share one
        /// transaction; it is created in DoExecute and disposed there.
        /// </summary>
        private SQLTransactConnection m_TrsConnection;

        #endregion

        #region C'tor

        /// <summary>
        /// Stores the target and the bearing list unchanged; the settings made here tell the base
        /// operation to request a structure-write block and rights E, and to open an SQL
        /// connection.
        /// </summary>
        public SetMachineRollingBearingsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Guid machineID, Guid machineElementID, Guid pointSettingID, List<RollingBearingDO> rollingBearings)

            : base (parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetMachineRollingBearingsOperation");
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            // DoExecute builds its transaction on m_SQLConnection, which it expects the base class
            // to provide because this flag is set.
            m_UseSQL = true;
            m_MachineID = machineID;
            m_MachineElementID = machineElementID;
            m_PointSettingID = pointSettingID;
            m_RollingBearings = rollingBearings;
        }

        #endregion

        #region Access methods

        /// <summary>
        /// Runs the delete batch once, then the insert batch once per bearing, all on
        /// m_TrsConnection. Commit comes only after the last bearing, so an error in any batch
        /// skips the commit. The error is reported and rethrown.
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand sqlCommand = null;
            try
            {
                //creating transact connection
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);
                //star transaction
                m_TrsConnection.BeginTransaction();

                #region Delete rolling bearings

                // Finds the point through machine, then machine model setting, then element model
                // in that setting (which must equal m_MachineElementID), then point links, then
                // point with the given point setting. If no row matches, @POINT_ID stays NULL and
                // the DELETE removes nothing, because a comparison with NULL is never true.
                sqlCommand = m_TrsConnection.CreateCommand(
@"
                    -- ИЩЕМ ТОЧКУ 
                    DECLARE @POINT_ID UNIQUEIDENTIFIER
                    SELECT @POINT_ID = P.POINT_ID
                    FROM TMACHINES M
	                    INNER JOIN TMACHINE_MODEL_SETTINGS MMS ON MMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                        -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                        INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                        INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                        INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID 
                    WHERE
	                    M.MACHINE_ID = @MACHINE_ID AND
	                    P.POINT_SETTING_ID = @POINT_SETTING_ID AND 
	                    EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID

                    DELETE FROM TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                        WHERE MACHINE_ID = @MACHINE_ID AND POINT_ID = @POINT_ID");

                sqlCommand.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                sqlCommand.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", m_MachineElementID);
                sqlCommand.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointSettingID);
                sqlCommand.ExecuteNonQuery();
                
                #endregion

                #region Insert rolling bearings

                // Each bearing gets its own command holding the whole batch text, so every bearing
                // repeats the lookups and the point search.
                if (m_RollingBearings != null && m_RollingBearings.Count > 0)
                {
                    for (int i = 0; i < m_RollingBearings.Count; i++)
                    {
                        RollingBearingDO rollingBearingDO = m_RollingBearings[i];

                        // Each find-or-create step reuses a row when its key matches and otherwise
                        // inserts one. Manufacturer and type IDs are MAX plus one over their whole
                        // table, starting at 1 when the table is empty; with a highest
                        // manufacturer ID of 7, a new manufacturer gets 8. A bearing is matched on
                        // manufacturer, name and source only, so an existing bearing keeps its
                        // stored frequencies and dimensions. The parameters below are used only
                        // when a new row is inserted.
                        sqlCommand = m_TrsConnection.CreateCommand(
@"
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TROTATION_SETTINGS
                    WHERE
	                    ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
	                    AND ROTATION_NUMBER = @ROTATION_NUMBER

                    IF @ROTATION_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROTATION_SETTING_ID = NEWID()
	                    INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
	                    VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПРОИЗВОДИТЕЛЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @MANUFACTURER_ID INTEGER_TYPE
                    SELECT @MANUFACTURER_ID = MANUFACTURER_ID FROM TROLLING_BEARING_MANUFACTURERS  
                        WHERE MANUFACTURER_NAME = @MANUFACTURER_NAME

                    IF @MANUFACTURER_ID IS NULL
                    BEGIN
                        DECLARE @MAX_MANUFACTURER_ID INTEGER_TYPE
                        SET @MAX_MANUFACTURER_ID = (SELECT MAX(MANUFACTURER_ID)
                            FROM TROLLING_BEARING_MANUFACTURERS)

                        IF @MAX_MANUFACTURER_ID IS NULL
                        BEGIN
                            SET @MAX_MANUFACTURER_ID = 0
                        END

	                    SET @MANUFACTURER_ID = @MAX_MANUFACTURER_ID + 1
	                    INSERT INTO TROLLING_BEARING_MANUFACTURERS (MANUFACTURER_ID, MANUFACTURER_NAME)
	                    VALUES (@MANUFACTURER_ID, @MANUFACTURER_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ТИПА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                    SELECT @ROLLING_BEARING_TYPE_ID = ROLLING_BEARING_TYPE_ID FROM TROLLING_BEARING_TYPES  
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND 
                        ROLLING_BEARING_TYPE_NAME = @ROLLING_BEARING_TYPE_NAME

                    IF @ROLLING_BEARING_TYPE_ID IS NULL
                    BEGIN
                        DECLARE @MAX_ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                        SET @MAX_ROLLING_BEARING_TYPE_ID = (SELECT MAX(ROLLING_BEARING_TYPE_ID)
                            FROM TROLLING_BEARING_TYPES)

                        IF @MAX_ROLLING_BEARING_TYPE_ID IS NULL
                        BEGIN
                            SET @MAX_ROLLING_BEARING_TYPE_ID = 0
                        END

	                    SET @ROLLING_BEARING_TYPE_ID = @MAX_ROLLING_BEARING_TYPE_ID + 1
	                    INSERT INTO TROLLING_BEARING_TYPES (ROLLING_BEARING_TYPE_ID, MANUFACTURER_ID, ROLLING_BEARING_TYPE_NAME)
	                    VALUES (@ROLLING_BEARING_TYPE_ID, @MANUFACTURER_ID, @ROLLING_BEARING_TYPE_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_ID = ROLLING_BEARING_ID FROM TROLLING_BEARINGS   
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND NAME = @NAME AND SOURCE = @SOURCE

                    IF @ROLLING_BEARING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS (ROLLING_BEARING_ID, NAME, ADDITIONAL_NAME, MANUFACTURER_ID, 
                        ROLLING_BEARING_TYPE_ID, SOURCE, COMMENT, BPFI, BPFO, BSF, FTF, INNER_RING_DIAMETER, 
                        OUTER_RING_DIAMETER, CONTACT_ANGLE, ROLLING_ELEMENTS_DIAMETER, ROLLING_ELEMENTS_NUMBER)
	                    VALUES (@ROLLING_BEARING_ID, @NAME, @ADDITIONAL_NAME, @MANUFACTURER_ID, 
                        @ROLLING_BEARING_TYPE_ID, @SOURCE, @COMMENT, @BPFI, @BPFO, @BSF, @FTF, @INNER_RING_DIAMETER, 
                        @OUTER_RING_DIAMETER, @CONTACT_ANGLE, @ROLLING_ELEMENTS_DIAMETER, @ROLLING_ELEMENTS_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ СЕТТИНГА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID FROM TROLLING_BEARINGS_SETTINGS    
                        WHERE ROLLING_BEARING_ID = @ROLLING_BEARING_ID

                    IF @ROLLING_BEARING_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_SETTING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS_SETTINGS (ROLLING_BEARING_SETTING_ID, ROLLING_BEARING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @ROLLING_BEARING_ID)
                    END

                    -- ИЩЕМ ТОЧКУ 
                    DECLARE @POINT_ID UNIQUEIDENTIFIER
                    SELECT @POINT_ID = P.POINT_ID
                    FROM TMACHINES M
	                    INNER JOIN TMACHINE_MODEL_SETTINGS MMS ON MMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                        -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                        INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                        INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                        INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID 
                    WHERE
	                    M.MACHINE_ID = @MACHINE_ID AND
	                    P.POINT_SETTING_ID = @POINT_SETTING_ID AND 
	                    EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID
                    
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ЛИНКА НА ПОДШИПНИК
                    DECLARE @TMACHINE_ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @TMACHINE_ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID
                    FROM TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS
                        WHERE MACHINE_ID = @MACHINE_ID AND POINT_ID = @POINT_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID

                    IF @TMACHINE_ROLLING_BEARING_SETTING_ID IS NOT NULL
                    BEGIN
                        UPDATE TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS SET ROTATION_SETTING_ID = @ROTATION_SETTING_ID 
                        WHERE MACHINE_ID = @MACHINE_ID AND POINT_ID = @POINT_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID
                    END
                    ELSE BEGIN
	                    INSERT INTO TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                        (ROLLING_BEARING_SETTING_ID, MACHINE_ID, POINT_ID, ROTATION_SETTING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @MACHINE_ID, @POINT_ID, @ROTATION_SETTING_ID)
                    END");
					
						sqlCommand.Parameters.Clear();

                        // The point-search values are bound again for each bearing, because the
                        // batch finds the point itself before it writes the link.
                        sqlCommand.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                        sqlCommand.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", m_MachineElementID);
                        sqlCommand.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointSettingID);
                        // Name and Comments are read through the Description view of Properties,
                        // while the other fields come straight from Properties.
                        sqlCommand.Parameters.AddWithValue("@NAME", ((Description)rollingBearingDO.Properties).Name);
                        // A missing additional name is stored as an empty string instead of NULL.
                        if (rollingBearingDO.Properties.AdditionalName != null)
                        {
                            sqlCommand.Parameters.AddWithValue("@ADDITIONAL_NAME", rollingBearingDO.Properties.AdditionalName);
                        }
                        else
                        {
                            sqlCommand.Parameters.AddWithValue("@ADDITIONAL_NAME", string.Empty);
                        }
                        sqlCommand.Parameters.AddWithValue("@MANUFACTURER_NAME", rollingBearingDO.Properties.BearingManufacturer);
                        sqlCommand.Parameters.AddWithValue("@ROLLING_BEARING_TYPE_NAME", rollingBearingDO.Properties.BearingType);
                        sqlCommand.Parameters.AddWithValue("@SOURCE", rollingBearingDO.Source);
                        // A missing comment becomes a database NULL, so the parameter still
                        // carries a value.
                        sqlCommand.Parameters.AddWithValue("@COMMENT", (object)((Description)rollingBearingDO.Properties).Comments ?? DBNull.Value);
                        sqlCommand.Parameters.AddWithValue("@BPFI", rollingBearingDO.Properties.BPFI);
                        sqlCommand.Parameters.AddWithValue("@BPFO", rollingBearingDO.Properties.BPFO);
                        sqlCommand.Parameters.AddWithValue("@BSF", rollingBearingDO.Properties.BSF);
                        sqlCommand.Parameters.AddWithValue("@FTF", rollingBearingDO.Properties.FTF);
                        sqlCommand.Parameters.AddWithValue("@INNER_RING_DIAMETER", rollingBearingDO.Properties.InnerRingDiameter);
                        sqlCommand.Parameters.AddWithValue("@OUTER_RING_DIAMETER", rollingBearingDO.Properties.OuterRingDiameter);
                        sqlCommand.Parameters.AddWithValue("@CONTACT_ANGLE", rollingBearingDO.Properties.ContactAngle);
                        sqlCommand.Parameters.AddWithValue("@ROLLING_ELEMENTS_DIAMETER", rollingBearingDO.Properties.RollingElementsDiameter);
                        sqlCommand.Parameters.AddWithValue("@ROLLING_ELEMENTS_NUMBER", rollingBearingDO.Properties.RollingElementsNumber);
                        // Selects the rotation setting of the point's element model; a rotation
                        // number not yet known for that element model creates a new rotation
                        // setting.
                        sqlCommand.Parameters.AddWithValue("@ROTATION_NUMBER", rollingBearingDO.RotationNumber);
                        
                        // If the same bearing appears twice in the list, the second batch finds
                        // the link made by the first one. It only updates that link's rotation
                        // setting, so the later entry's rotation number wins.
                        sqlCommand.ExecuteNonQuery();
                    }
                }
                #endregion

                //save transaction
                m_TrsConnection.Commit();
            }
            catch (Exception exception)
            {
                // Reports the error with the client's name and the context database name; the bare
                // throw keeps the original stack trace for the caller.
                VDException.Report(exception, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Only the command from the last executed batch is still referenced here when the
                // method ends.
                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }

                // Disposed on success and on failure; after a failure, the transaction has not
                // been committed.
                if (m_TrsConnection != null)
                {
                    m_TrsConnection.Dispose();
                }
            }
        }

        #endregion
    }
}
